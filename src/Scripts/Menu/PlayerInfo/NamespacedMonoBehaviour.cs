using UnityEngine;

/// <summary>
/// Base of the info bar widgets, which live in a namespace (Menu.PlayerInfo): a plain MonoBehaviour.
/// </summary>
public class NamespacedMonoBehaviour : MonoBehaviour
{
}
