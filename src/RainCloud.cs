/*
 * Slides a cloud into view and pulses it vertically for a given lifetime; Hide slides it back up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RainCloud : MonoBehaviour {

	private RectTransform rectTransform;

	private Sequence sequence;

	// Use this for initialization
	void Start () {
		rectTransform = GetComponent<RectTransform>();
		sequence = DOTween.Sequence();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show(float life)
	{
		rectTransform.DOAnchorPos(new Vector2(0f, 0f), 0.8f).SetEase(Ease.OutQuart);
		// Each one-second yoyo step stretches or relaxes; life 10 gives 11 loops, about 11
		// seconds.
		rectTransform.DOScale(new Vector2(1f, 1.05f), 1.0f)
			.SetEase(Ease.Linear)
			.SetLoops((int)(life + 1f), LoopType.Yoyo);
	}

	public void Hide()
	{
		rectTransform.DOAnchorPos(new Vector2(0f, 200f), 0.5f);
	}
}
