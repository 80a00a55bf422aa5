/*
 * Drives a gacha handle by polling its Device on a coroutine tick. A drag sets a flag that the
 * next tick uses to turn the handle 30 degrees, so twelve ticks make one full turn and one
 * capsule. When Device.PushLife changes, the handle resets and its button becomes active, and each
 * tap then spends one push to make a capsule. Fever mode and push mode swap the handle sprite
 * behind a shrink-and-bounce animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Handle : MonoBehaviour {
	
	[SerializeField]
	Button button;
	[SerializeField]
	Device device;
	[SerializeField]
	Image image;
	Sprite normalHandle;
	[SerializeField]
	Sprite goldHandle;
	[SerializeField]
	Sprite pushHandle;
	int pushLife;

	// Use this for initialization
	void Start () {
		button.enabled = false;
		// The sprite set in the scene is kept as the normal look before ChangeHandleImage can
		// replace it.
		normalHandle = image.sprite;
		isFeverMode = device.IsFeverMode;
		StartCoroutine(TimerA());
		ChangeHandleImage();
	}

	bool isFeverMode;
	// Update is called once per frame
	void Update () {
	}

	bool isRotation;
	float angle = 360;
	IEnumerator TimerA () {
        while(true) {
			if(isFeverMode != device.IsFeverMode) {
				isFeverMode = device.IsFeverMode;
				ChangeHandle();
			}
			// A new PushLife on the device resets the turn and turns the button on. OnClick writes
			// its decrements back to device.PushLife, so its own taps do not trigger this step.
			if(pushLife != device.PushLife) {
				pushLife = device.PushLife;
				angle = 360;
				transform.rotation = Quaternion.Euler(0f, 0f, angle);
				button.enabled = true;
				ChangeHandle();
			}
			// Any number of drags between two ticks adds up to a single 30-degree step.
			if (isRotation) {
				isRotation = false;
				angle -= 30;
				if (angle <= 0) {
					angle = 360;
					device.CreateCapsule();
					device.IsFeverMode = false;
				}
				
				transform.rotation = Quaternion.Euler(0f, 0f, angle);

				int gachaLv = GameManager.Instance.GachaLv;
			    // Integer division gives 60 degrees for levels 1-33, 90 for 34-67 and 120 for
			    // 68-100. With 60, the sound plays at 300, 240, 180, 120 and 60, plus at 360 after
			    // a reset, so six times per turn.
			    int aps = 60 + (gachaLv/34)*30;
				if(angle % aps == 0){
					DarkTonic.MasterAudio.MasterAudio.PlaySound("se_handle");
				}

			}
			// The tick shortens as the level rises: about 0.119 seconds at level 1 and 0.04
			// seconds at level 100.
			float waitTime = 0.12f - 0.0008f * GameManager.Instance.GachaLv;
            yield return new WaitForSeconds(waitTime);
		}
	}
	void ChangeHandle() {
		iTween.ScaleTo (gameObject, iTween.Hash("scale", Vector3.zero, "easeType", iTween.EaseType.linear, "time", 0.3f));
		// The second tween waits 0.5 seconds so it starts after the 0.3-second shrink, and the
		// sprite swap set for 0.3 seconds happens while the handle is invisible.
		iTween.ScaleTo (gameObject, iTween.Hash("scale", Vector3.one, "easeType", iTween.EaseType.easeOutBounce, "time", 0.3f, "delay", 0.5f));
		Invoke("ChangeHandleImage", 0.3f);
	}
	void ChangeHandleImage() {
		// Push mode takes priority over fever mode, and fever mode over the normal sprite.
		if(pushLife > 0) {
			image.sprite = pushHandle;
		}else if(device.IsFeverMode) {
			image.sprite = goldHandle;
		}else{
			image.sprite = normalHandle;
		}
	}
	public void OnDrag() {
		if(pushLife == 0 && !GameManager.Instance.IsShowCapsule){
			isRotation = true;
		}
	}
	public void OnClick() {
		if(!GameManager.Instance.IsShowCapsule){
			if(pushLife > 0) {
				pushLife--;
				device.PushLife = pushLife;
				device.CreateCapsule();
				DarkTonic.MasterAudio.MasterAudio.PlaySound("se_handle");
			}
			if(pushLife == 0) {
				device.IsFeverMode = false;
				button.enabled = false;
			}
		}
	}
}
