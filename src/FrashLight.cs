/*
 * Makes an image flash. A coroutine ticks once per second. If IsActive was set since the last
 * tick, it clears the flag and plays one pulse: a 5-degree turn, a small scale bump and a fade to
 * full and then half alpha. Otherwise the image is made transparent again. Each setting of
 * IsActive gives at most one pulse.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class FrashLight : MonoBehaviour
{	
	private float alpha;

	private Image image;

    private bool isActive;

	// Use this for initialization
	void Start ()
	{
		image = transform.GetComponent<Image>();
		image.color = new Color(1f,1f,1f, 0f);
		StartCoroutine(TimerA());
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

    public bool IsActive
    {
        set
        {
            isActive = value;
        }
    }

	IEnumerator TimerA()
	{
		float waitTime = 1f;

		while(true)
		{
			if (isActive)
			{
                // Clearing the flag here makes each set produce one pulse, not one on every tick.
                isActive = false;

				float angle = this.transform.rotation.eulerAngles.z;
				Rotate(angle + 5f, waitTime);
			}
			else
			{
				// Only the image colour is reset. The alpha field keeps its last value, so the
				// next pulse tweens up from 0.5.
				image.color = new Color(1f, 1f, 1f,0f);
			}

			yield return new WaitForSeconds(waitTime);
		}
	}

	private void Rotate(float angle, float waitTime)
	{		
		transform.DORotate(new Vector3(0, 0, angle), waitTime, RotateMode.Fast).SetEase(Ease.Linear);

		// Both sequences finish in 0.8 of the tick, before the next coroutine step.
		Sequence sequence = DOTween.Sequence();
		sequence.Append(transform.DOScale(new Vector3(1.05f, 1.05f, 1.0f), waitTime * 0.2f).SetEase(Ease.Linear));
		sequence.Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), waitTime * 0.6f).SetEase(Ease.Linear));

		Sequence alphaSequence = DOTween.Sequence();
		alphaSequence.Append(
			DOTween.To(() => alpha, num => alpha = num, 1.0f, waitTime * 0.2f)
					.SetEase(Ease.Linear)
					.OnUpdate(this.SetAlpha)
		);
		alphaSequence.Append(
			DOTween.To(() => alpha, num => alpha = num, 0.5f, waitTime * 0.6f)
					.SetEase(Ease.Linear)
					.OnUpdate(this.SetAlpha)
		);
	}

	/// <summary>
	/// The tween changes only the alpha field, so the image colour is rebuilt on each tween update.
	/// </summary>
	private void SetAlpha()
	{
		image.color = new Color(1f, 1f, 1f, alpha);
	}
}
