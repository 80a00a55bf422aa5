using UnityEngine;
using UnityEngine.UI;

public class ShowAppStore : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void OnClick()
	{
		// Only the Android store page is opened on every platform.
		string androidUrl = "https://play.google.com/store/apps/details?id=com.sampledev.uma&hl=ja";

		Application.OpenURL(androidUrl);
	}
}
