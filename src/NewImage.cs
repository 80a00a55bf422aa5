/*
 * Pulses this UI element forever, easing its x and y scale up to 1.05 and back each second.
 */
using UnityEngine;
using DG.Tweening;

public class NewImage : MonoBehaviour
{
	void Start ()
	{
        RectTransform rectTransform = GetComponent<RectTransform>();

        rectTransform.DOScale(
            new Vector2(1.05f, 1.05f), 1.0f)
            .SetEase(Ease.InCirc)
            .SetLoops(-1, LoopType.Yoyo);

    }

	void Update ()
	{
		
	}
}
