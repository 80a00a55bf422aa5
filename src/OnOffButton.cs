/*
 * A toggle button that keeps a bool, shows the matching sprite, color and label for it, and
 * reports it through a UnityEvent. When a save key is set, Start loads the value from saved data
 * and each click writes it back. The event fires once at startup with the current value and again
 * on every toggle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class OnOffButton : MonoBehaviour
{
	[Serializable]
	public class OnClick : UnityEngine.Events.UnityEvent<bool>
	{
	}

	[SerializeField]
	private Image image;

	[SerializeField]
	private Sprite onImage;

	[SerializeField]
	private Sprite offImage;

	[SerializeField]
	private Text text;

	[SerializeField]
	private string saveKey = string.Empty;

	[SerializeField]
	private string onText = "ON";

	[SerializeField]
	private string offText = "OFF";

	[SerializeField]
	private Color onColor = Color.white;

	[SerializeField]
	private Color offColor = Color.gray;

	private bool value = true;

	[SerializeField]
	private OnClick onClickMethod = new OnClick();

	// Use this for initialization
	void Start()
	{
		if (saveKey.Length > 0)
		{
			// A missing key reads as true, matching the field's default of on.
			value = (MySingletonMonoBehaviour<SaveDataManager>.Instance.GetBool(saveKey, true));
		}

		UpdateValue();
		if (onClickMethod != null)
		{
			onClickMethod.Invoke(this.value);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ChangeValue()
	{

		if (value == true)
		{
			value = false;
		}
		else
		{
			value = true;
		}
		UpdateValue();

		if (onClickMethod != null)
		{
			onClickMethod.Invoke(this.value);
		}
		// Stored as an int, with true as 1 and false as 0, and read back in Start through GetBool.
		MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt(saveKey, System.Convert.ToInt32(value));
		MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");
	}

	public void UpdateValue()
	{
		if (value == true)
		{
			if (onImage != null)
			{
				image.sprite = onImage;
			}
			if (image != null)
			{
				image.color = onColor;
			}
			if (text != null)
			{
				text.text = onText;
			}
		}
		else
		{
			if (offImage != null)
			{
				image.sprite = offImage;
			}
			if (image != null)
			{
				image.color = offColor;
			}
			if (text != null)
			{
				text.text = offText;
			}
		}
	}
}
