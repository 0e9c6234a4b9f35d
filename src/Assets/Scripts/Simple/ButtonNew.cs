/*
 * On mouse press, immediately invokes the named method on control.
 */
using UnityEngine;

public class ButtonNew : MonoBehaviour {
public MonoBehaviour control;
public string methodToCall;

	void OnMouseDown(){
		control.Invoke(methodToCall, 0);
	}
}
