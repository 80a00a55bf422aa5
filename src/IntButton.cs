/*
 * Makes a button that cycles through a fixed list of labelled integer settings. It restores the
 * chosen index under saveKey when a key is set, and it sends the selected value to its UnityEvent
 * at start and on each click, so listeners get the current setting without waiting for a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class SettingItem {
    public string text;
    public int value;
}

public class IntButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if(saveKey.Length > 0) {
			index = SaveDataManager.Instance.GetInt(saveKey, 0);
		}

		UpdateValue();
		if (onClickMethod != null) {
			// A saved index must still be less than items.Length, or this lookup throws.
			onClickMethod.Invoke(items[index].value);
		}
	}
	
	[SerializeField]
	Text text;
	[SerializeField]
	SettingItem[] items;
	int index = 0;
	[System.Serializable]
	public class OnClick : UnityEvent<int>{ }
	[SerializeField]
	OnClick onClickMethod = new OnClick();
	[SerializeField] string saveKey = string.Empty;

	// Update is called once per frame
	void Update () {

	}
	public void ChangeValue() {
		index++;
		// Wraps around, so with three items the index goes 0, 1, 2, 0.
		if(index >= items.Length) {
			index = 0;
		}
		UpdateValue();
		if (onClickMethod != null) {
			onClickMethod.Invoke(items[index].value);
		}
		SaveDataManager.Instance.SetInt(saveKey, index);
		AudioManager.Instance.PlaySound("se_click");
	}
	public void UpdateValue() {
		if(text != null) {
			text.text = items[index].text;
		}
	}
}
