/*
 * Declares a shared constant, the '.' character named SaveSeparator.
 */
using UnityEngine;
using Fabric.Answers;

public class Structs {
	public const char SaveSeparator = '.';
	
}
