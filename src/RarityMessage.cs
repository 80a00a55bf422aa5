/*
 * Pops up a rarity banner: Show picks the sprite for the given rarity, bounces the object in from
 * zero scale, then floats it upward while fading it out, all offset by the delay argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class RarityMessage : MonoBehaviour 
{	
	[SerializeField]
	private Image rarityImage;

	[SerializeField]
	private Sprite message_CRare;

	[SerializeField]
	private Sprite message_BRare;

	[SerializeField]
	private Sprite message_ARare;

	[SerializeField]
	private Sprite message_SRare;

	private void Start ()
	{
		// Hidden at zero scale until Show scales it up to one.
		this.gameObject.transform.localScale = Vector3.zero;
	}
	
	private void Update ()
	{
		
	}

	public void Show(RarityType rarity, float delay)
	{
		this.transform.position = new Vector3(0f, 1f, 0f);
		// A rarity outside these four leaves whatever sprite was set before.
		if (rarity == RarityType.CRare)
		{
			rarityImage.sprite = message_CRare;
		}
		else if (rarity == RarityType.BRare)
		{
			rarityImage.sprite = message_BRare;
		}
		else if (rarity == RarityType.ARare)
		{
			rarityImage.sprite = message_ARare;
		}
		else if (rarity == RarityType.SRare)
		{
			rarityImage.sprite = message_SRare;
		}
		Vector3 endPos = new Vector3(0f, 10f, 0f);
		iTween.ScaleTo(
            this.gameObject,
            iTween.Hash(
                new object[]
                { "scale", Vector3.one, 
                    "easeType", iTween.EaseType.easeOutBounce, 
                    "time", 0.6f, 
                    "delay", delay
                }
            )
        );
		// Starts at delay + 0.7, just after the 0.6-second pop finishes, and runs alongside the
		// fade below over 1.8 seconds.
		iTween.MoveTo(
            this.gameObject,
            iTween.Hash(
                new object[]
                { "position", endPos, 
                    "easeType", iTween.EaseType.linear, 
                    "time", 1.8f, 
                    "delay", delay + 0.7f
                }
            )
        );
		iTween.ValueTo(
			this.gameObject, 
			iTween.Hash(
				new object[]
				{ "from", 1f, 
					"to", 0f, 
					"time", 1.8f,
					"onupdate", "SetAlphaValue",
					"delay", delay + 0.7f
				}
			)
		);
	}

	/// <summary>
	/// Called by name by the iTween value tween on each update; resets the tint to white with the
	/// given alpha.
	/// </summary>
	private void SetAlphaValue(float value)
	{
		this.rarityImage.color = new Color(1f, 1f, 1f, value);
	}
}
