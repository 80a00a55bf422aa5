/*
 * Moves a sprite figure slowly across the screen at intervals. The figure starts 600 units right
 * of its layout position, waits 140 seconds, then glides to 600 units left of it over 30 seconds.
 * During the glide it switches sprite every half second and shakes the screen each time the sprite
 * cycle wraps, and the countdown begins again once the glide ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Giant : MonoBehaviour {

	// Use this for initialization
	void Start () {
		image = GetComponent<Image>();
		rectTransform = GetComponent<RectTransform>();
		// The layout position is captured before the first move, so both offsets are measured from
		// where the figure was placed.
		defaultPosition = rectTransform.anchoredPosition;
		SetDefaultPosition();
	}
	
	// Update is called once per frame
	float waitTime = 140f;
	void Update () {
		// The countdown runs only while no glide is active; Loop clears isActive when it finishes,
		// which lets the 140-second wait start again.
		if(!isActive && waitTime > 0){
			waitTime -= Time.deltaTime;
			if(waitTime <= 0) {
				isActive = true;
				waitTime = 140f;
				StartAnimation();
			}
		}
	}
	bool isActive = false;
	[SerializeField]
	ShakeManager shakeManager;
	[SerializeField]
	Sprite[] sprites = new Sprite[4];
	Image image;
	RectTransform rectTransform;
	Vector2 defaultPosition;
	void SetDefaultPosition() {
		rectTransform.anchoredPosition = new Vector2(defaultPosition.x + 600f, defaultPosition.y);
	}
	void StartAnimation() {
		float life = 30f;
		SetDefaultPosition();
		rectTransform.DOAnchorPos(new Vector2(defaultPosition.x - 600f, defaultPosition.y), life).SetEase(Ease.Linear);
		StartCoroutine(Loop(life));
	}

	IEnumerator Loop (float life) {
		int index = 0;
		float waitTime = 0.5f;
		// With life 30 and a 0.5-second step this runs 60 frames, so four sprites give 15 shakes
		// per pass.
		for(int i = 0; i < (int)(life/waitTime); i++) {
			image.sprite = sprites[index];
			index++;
			if(index >= sprites.Length) {
				index = 0;
				shakeManager.Shake();
			}
			yield return new WaitForSeconds(waitTime);
		}
		isActive = false;
	}
}
