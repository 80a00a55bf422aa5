/*
 * Runs a character across the field once every 300 seconds; tapping it during a run plays a short
 * defeat animation, fades it out and awards 15 capsules. Update counts down while idle and Loop
 * moves it leftward frame by frame. isActive gates both OnTouched and the countdown, so a new run
 * starts only after Loop ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Sito : MonoBehaviour {

	[SerializeField] private Sprite[] runSprites = new Sprite[2];
	[SerializeField] private Sprite[] desSprites = new Sprite[3];

	private SpriteRenderer spriteRenderer;
	private Vector2 defaultPosition;

	private float waitTime = 300f;
	private bool isActive = false;
	private bool isTouched = false;
	private int index = 0;

	private float deltaX = 0f;
	private float life = 10f;
	private int addPoint = 15;

	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		defaultPosition = transform.position;
		SetDefaultPositionAndColor();

		Vector2 fieldSize = MySingletonMonoBehaviour<UmaManager>.Instance.FieldSize;
		// Starts 6 units past the right edge of the field; deltaX is twice that, so a full run
		// ends the same distance past the left edge.
		defaultPosition.x = fieldSize.x / 2f + 6f;
		deltaX = defaultPosition.x * 2f;
		transform.position = defaultPosition;
		spriteRenderer.sortingOrder = MySingletonMonoBehaviour<UmaManager>.Instance.SortingOrder(transform.position.y);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isActive && waitTime > 0f)
		{
			waitTime -= Time.deltaTime;
			if (waitTime <= 0f)
			{
				isActive = true;
				waitTime = 300f;
				StartAnimation();
			}
		}
	}

	private void SetDefaultPositionAndColor()
	{
		this.transform.position = defaultPosition;
		spriteRenderer.color = new Color(1f, 1f, 1f, 1f);
	}

	private void StartAnimation()
	{
		SetDefaultPositionAndColor();
		StartCoroutine(Loop(life));
	}

	public void OnTouched()
	{
		if (isActive && !isTouched)
		{
			MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_ban");
			MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_coin", 0.5f);
			isTouched = true;
			// Restarts the frame index so the defeat frames play from the first.
			index = 0;
		}
	}

	IEnumerator Loop(float life)
	{
		var waitTime = 0.2f;
		// With life 10 and a step of 0.2 this is 50 steps over 10 seconds; the bound is re-read
		// each step, so it grows once a touch drops the step to 0.1.
		for(var i = 0; i < (int)(life / waitTime); i++)
		{
			if (isTouched)
			{
				waitTime = 0.1f;
				spriteRenderer.sprite = desSprites[index];
				index++;

				if(index >= desSprites.Length)
				{
					isTouched = false;
					spriteRenderer.DOColor(new Color(1f, 1f, 1f, 0f), 2f)
						.OnComplete(
							() =>
							{
								SetDefaultPositionAndColor();
							}
						);
					index = 0;

					MySingletonMonoBehaviour<UmaManager>.Instance.HasCapsuleQty += addPoint;
					MySingletonMonoBehaviour<UmaManager>.Instance.CreateNumbersEffect(
						addPoint, 
						"c", 
						this.transform.position,
						2f);
					MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_coin");
					break;
				}
			}
			else
			{
				spriteRenderer.sprite = runSprites[index];
				// Each step moves deltaX / life per second times the step, so 50 steps of 0.2
				// cover exactly deltaX.
				this.transform.position = new Vector3(this.transform.position.x - (deltaX / life) * waitTime, this.transform.position.y, this.transform.position.z);
				index++;
				if(index >= runSprites.Length)
				{
					index = 0;
				}
			}
			yield return new WaitForSeconds(waitTime);
		}

		isActive = false;
	}
}
