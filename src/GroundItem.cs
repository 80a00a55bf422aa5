using UnityEngine;

public class GroundItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		// The order is set once from the y position at Start; later moves do not change it.
		sr.sortingOrder = UmaManager.Instance.SortingOrder(transform.position.y);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
