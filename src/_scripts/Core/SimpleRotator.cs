/*
 * Spins the object endlessly around its local Z axis with a linear DOTween, one full turn every
 * 100 / speed seconds.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleRotator : MonoBehaviour 
{
	public float speed = 1f;
	
	// Use this for initialization
	void Start () 
	{
        transform.DOLocalRotate(new Vector3(0f, 0f, 1f * 360f), 100f / speed, RotateMode.LocalAxisAdd)
                 .SetEase(Ease.Linear)
                 .SetRelative()
                 .SetLoops(-1);
	}
}
