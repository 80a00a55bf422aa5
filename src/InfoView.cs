/*
 * Shows a popup for one item: it starts at zero scale, pops in after a short delay, and on close
 * flattens and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoView : MonoBehaviour {

	[SerializeField]
	Text nameText, phoneticText, noteText, qtyText;

	// Use this for initialization
	void Start () {
		gameObject.transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Show(){
		iTween.ScaleTo (gameObject, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "easeType", iTween.EaseType.easeOutBack, "time", 0.5f, "delay", 0.5f));
	}
	public void Close(){
		// Stopping the scale tween first keeps a delayed pop-in from restarting after the collapse
		// begins.
		iTween.Stop (gameObject, "scale");
		iTween.ScaleTo (gameObject, iTween.Hash("scale", new Vector3(1f, 0f, 1f), "easeType", iTween.EaseType.linear, "time", 0.2f));
		// The object is destroyed 0.5 seconds from now, after the 0.2-second collapse has
		// finished.
		Destroy(gameObject, 0.5f);
	}
	public void UpdateText(Item item){
		nameText.text = item.Name;
		phoneticText.text = item.Phonetic;
		noteText.text = item.Note;
		// The label reads "Owned:" and the count is left-padded to three characters, so 7 shows as
		// "  7".
		qtyText.text = "所持数：" + item.HaveQty.ToString().PadLeft(3,' ');
	}
}
