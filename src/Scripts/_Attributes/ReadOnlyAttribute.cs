using UnityEngine;

/// <summary>
/// Use this attribute above any var to make it visible in inspector but not changeable
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
