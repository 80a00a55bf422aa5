/*
 * Drives one cell of the collection grid and the enlarged zoom view for a single Item. One of the
 * two Show overloads binds the item, loads its normal sprite and its "_Before" sprite, and makes
 * the cell visible. The grid overload pops in instantly, while the other scales in with a tween
 * and a sound. Update then polls the bound item every frame, so changes made elsewhere to
 * IsFirstLook or ShowOriginalSprite reach the display without another Show call. ChangeImage is
 * the one place that picks which of the two loaded sprites is shown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class CollectionItem : MonoBehaviour
{
	[SerializeField]
	private Image newImage;

	[SerializeField]
	private Image itemImage;

	[SerializeField]
	private Image baseImage;

	[SerializeField]
	private Image starImage;

    [SerializeField]
    private BaseAspect baseAspect;

    private Item item;

	private Sprite itemSprite_Before;

	private Sprite itemSprite_After;

	private bool isFirstLook;

	private bool showOriginalSprite;

	void Awake()
	{
		// Starts collapsed so the cell stays invisible until a Show overload sets its scale.
		this.transform.localScale = Vector3.zero;

        if (starImage != null)
        {
            starImage.color = new Color(1f, 1f, 1f,0f);
        }
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The cached flag lets the badge be hidden exactly once, on the frame the item stops being
		// a first look.
		if (isFirstLook && !item.IsFirstLook)
		{
			isFirstLook = false;
			newImage.transform.localScale = Vector3.zero;
		}

		// Only reloads the sprite when the item's flag differs from the cached copy, so repeated
		// frames cost nothing.
		if (item != null && showOriginalSprite != item.ShowOriginalSprite)
		{
			showOriginalSprite = item.ShowOriginalSprite;
			ChangeImage();
		}
	}

	public void Show(bool isNew, Item item)
	{
		this.item = item;
		newImage.transform.localScale = Vector3.zero;

		// Items not yet owned keep a fully transparent image, so only the rarity base shows.
		if (item.HaveQty > 0)
		{
			itemImage.color = new Color(1f, 1f, 1f, 1f);
			itemSprite_After = MySingletonMonoBehaviour<SpritesManager>.Instance.LoadSprite(item.SpriteName);
            itemSprite_Before = MySingletonMonoBehaviour<SpritesManager>.Instance.LoadSprite(item.SpriteName + "_Before");
            itemImage.sprite = itemSprite_After;
			isFirstLook = item.IsFirstLook;
			if (isFirstLook)
			{
                // A first-look item shows the badge at 30% size; ZoomIn and Update collapse it
                // again.
                newImage.transform.localScale = Vector3.one * 0.3f;

            }

            // The star appears only for items with original art once at least 10 copies are owned,
            // the same threshold Device.CheckHaveQty announces.
            if (item.HasOriginalSprite && item.HaveQty >= 10)
            {
                starImage.color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                starImage.color = new Color(1f, 1f, 1f, 0f);
            }
        }
		else
		{
			itemImage.color = new Color(1f, 1f, 1f, 0f);
		}

        // The base sprite depends only on rarity, so it is set even for unowned items.
        baseImage.sprite = MySingletonMonoBehaviour<GameManager>.Instance.GetBaseSprite(item.Rarity);

        this.transform.localScale = Vector3.one;

		ChangeImage();
	}

	public void Show(Item item)
	{
		this.item = item;

		if (item.HaveQty > 0)
		{
			itemImage.color = new Color(1f, 1f, 1f, 1f);
			itemSprite_After = MySingletonMonoBehaviour<SpritesManager>.Instance.LoadSprite(item.SpriteName);
            itemSprite_Before = MySingletonMonoBehaviour<SpritesManager>.Instance.LoadSprite(item.SpriteName + "_Before");
            itemImage.sprite = itemSprite_After;
		}
		else
		{
			itemImage.color = new Color(1f, 1f, 1f, 0f);
		}

		baseImage.sprite = MySingletonMonoBehaviour<GameManager>.Instance.GetBaseSprite(item.Rarity);
        if (baseAspect != null)
        {
            baseAspect.UpdateSourceImage();
        }
		// Scales from whatever size the cell has now up to full size over one second, overshooting
		// slightly because of easeOutBack.
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("scale", Vector3.one);
		tweenArgs.Add("easeType", iTween.EaseType.easeOutBack);
		tweenArgs.Add("time", 1.0f);
		iTween.ScaleTo(gameObject, tweenArgs);

        MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");

        ChangeImage();
	}

	/// <summary>
	/// Shows the "_Before" sprite while the item asks for its original art, otherwise the normal
	/// sprite. Both come from the last Show call.
	/// </summary>
	public void ChangeImage()
	{
		if (item.ShowOriginalSprite)
		{
			itemImage.sprite = itemSprite_Before;
		}
		else
		{
			itemImage.sprite = itemSprite_After;
		}
	}

	public void CloseZoomView()
	{
		Hashtable tweenArgs = new Hashtable();
		tweenArgs.Add("scale", Vector3.zero);
		tweenArgs.Add("easeType", iTween.EaseType.linear);
		tweenArgs.Add("time", 0.3f);
		iTween.ScaleTo(gameObject, tweenArgs);

        MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");
	}

    public void ZoomIn()
	{
		// Unowned items cannot be zoomed, so a tap on an empty silhouette does nothing.
		if (item.HaveQty > 0)
		{
			newImage.transform.localScale = Vector3.zero;
			MySingletonMonoBehaviour<CollectionManager>.Instance.ShowZoomView(item);
		}
	}
}
