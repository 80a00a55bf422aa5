/*
 * Grabs a centered part of the screen and shares it with a message built from the saved play
 * count. Setting IsTake arms a one-shot capture that OnPostRender performs after the camera
 * renders, so ReadPixels sees the finished frame. GetScreenCapture writes the PNG to the temporary
 * cache and stores its path, which Share then passes along with the text.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering;
using SocialConnector;

public class ScreenCapture : MonoBehaviour 
{
	private bool isTake = false;
	private Texture2D photoTexture;
	private float passedTime = 0f;
	[SerializeField]
	private Vector2 captureSize = Vector2.one;

	private string path = string.Empty;
	private void Start ()
	{
		
	}
	
	private void Update ()
	{
		if (photoTexture)
		{       
			passedTime += Time.deltaTime;
            if (passedTime > 5f)
			{
				passedTime = 0f;
			}
		}

	}
	
	private void OnPostRender()
	{
        if (isTake)
		{
			// Cleared before capturing so only one frame is captured per request.
			isTake = false;
			GetScreenCapture();
			Share();
		}
	}

	public bool IsTake
	{
		get
		{
			return this.isTake;
		}
		set
		{
			this.isTake = value;
		}
	}

	public void GetScreenCapture()
	{
        // With captureSize (0.8, 0.8) on a 1080x1920 screen this gives height 1536, width 864, and
        // gaps of 192 at the top and 108 at the left.
        int height = (int)(Screen.height * captureSize.x);
        int width = (int)(Screen.width * captureSize.y);
        int gapToTop = (Screen.height - height) / 2;
        int gapToLeft = (Screen.width - width) / 2;
        if (photoTexture)
        {
            // Releases the previous capture before allocating a new texture.
            Destroy(photoTexture);
        }
        this.photoTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
        photoTexture.ReadPixels(new Rect(gapToLeft, gapToTop, width, height), 0, 0, true);
		photoTexture.Apply();

		byte[] pngData = photoTexture.EncodeToPNG();
        File.WriteAllBytes(Application.temporaryCachePath + "/ScreenCapture.png", pngData);
		path = Application.temporaryCachePath + "/ScreenCapture.png";
	}

	public void Share()
	{
		int totalPlayCount = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("totalPlayCount", 0);
		string saveMoney = FormatMoney(totalPlayCount);

		string text = "タダでガチャを" + totalPlayCount + " 回まわせたよ！ってことは。。。" + saveMoney + "くらい節約したって事！？"; 
		string appUrl = "\nAndroid: https://app.example/android\niOS: https://app.example/ios";
		SocialConnector.SocialConnector.Share(text, appUrl, path);
	}

	public void UpdateInfo()
	{
		
	}

	private static string FormatMoney(int number)
	{
		string container = string.Empty;

		// Example: 50 plays gives 15000, so 1 in 万 units and 5000 remainder, formatted "1万5000円";
		// 100 plays gives "3万円" because a zero remainder is dropped, and 0 plays gives "0円".
		int numMan = (int)((number * 300) / 10000f);
		int numEn = (int)((number * 300) % 10000f);

		if(numMan > 0){
			container = container + numMan + "万";
		}
		if(numEn > 0){
			container = container + numEn;
		}

		if(container.Length == 0)
		{
			container = "0";
		}

		container = container + "円"; 

		return container; 
	}

	private void SetTexture(Texture2D texture)
	{
		float Range_Scale = Screen.height / 32f; //スプライトをスクリーンサイズに合わせるためにスケール値を取ってくる
		Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f), Range_Scale);//カメラの画像をSpriteに変換
		GameObject.Find("ScreenCapture").GetComponent<SpriteRenderer>().sprite = sprite;
	}
}
