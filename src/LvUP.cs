/*
 * Shows a level-up badge that pops from zero scale, drifts upward while fading out, and destroys
 * itself after the fade.
 */
using UnityEngine;
using DG.Tweening;

public class LvUP : MonoBehaviour {

	void Awake(){
		// Zero scale set in Awake keeps the badge hidden until the Start tween grows it.
		transform.localScale = Vector3.zero;
	}
	// Use this for initialization
	void Start () {
		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack);
		// This is an absolute local target, not an offset. The move starts at 0.5 seconds and the
		// fade at 0.6, so the object is removed about 2.6 seconds after Start.
		transform.DOLocalMove(new Vector3(0, 6, 0), 2f).SetDelay(0.5f).SetEase(Ease.Linear);
		sr.material.DOFade(0f, 2f).SetDelay(0.6f).OnComplete(DestroyObject);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void DestroyObject(){
		Destroy(gameObject, 0);
	}
}
