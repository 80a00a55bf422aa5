/*
 * Slides a settings panel down from above the screen into place and back up, playing a click
 * sound. Its parked offset is the height of the grandparent's rect, which Close reads again so a
 * changed layout is followed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SettingMenu : MonoBehaviour
{
	private RectTransform rectTransform;

	private float height = 1500f;
	// Use this for initialization
	void Start ()
	{
		rectTransform = GetComponent<RectTransform>();
		height = transform.parent.parent.GetComponent<RectTransform>().rect.height;
		this.gameObject.transform.localPosition = new Vector3(0f, height, 0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void Show()
	{
		// Opening is blocked while a GameManager exists and reports IsShowCapsule; without a
		// GameManager the panel always opens.
		if (MySingletonMonoBehaviour<GameManager>.Instance != null){
			if (!MySingletonMonoBehaviour<GameManager>.Instance.IsShowCapsule)
			{
				rectTransform.DOAnchorPos(new Vector2(0f, 0f), 0.5f).SetEase(Ease.OutQuart);
				MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");
			}
		}else{
				rectTransform.DOAnchorPos(new Vector2(0f, 0f), 0.5f).SetEase(Ease.OutQuart);
				MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");
		}
	}

	public void Close()
	{
		float height = transform.parent.parent.GetComponent<RectTransform>().rect.height;

		rectTransform.DOAnchorPos(new Vector2(0f, height), 0.5f);
		MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");
	}
}
