/*
 * Shakes the object for half a second with fading strength, then snaps it back to its position
 * recorded in Start.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeManager : MonoBehaviour
{

	private Vector3 defaultPosition;

	// Use this for initialization
	void Start ()
	{
		defaultPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Shake()
	{
        transform.DOShakePosition(
            0.5f, 
            2f, 
            10, 
            90, 
            false,
            true
        ).OnComplete(
            ()=> {
				// Removes any leftover offset the shake ends with.
				transform.position = this.defaultPosition;
            }
            );
	}
}
