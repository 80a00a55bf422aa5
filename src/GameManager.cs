/*
 * Acts as the single scene-wide hub for the gacha screen. On Awake it loads the play count, level,
 * capsule count and review flag from SaveDataManager, and it keeps the level slider and capsule
 * counter text in step as plays are added. Devices register under their page index, and item
 * lookups, the collection view and played callbacks all use the page currently shown by
 * scrollRectSnap. Each play goes through AddTotalPlayCount, which saves the counts, may raise the
 * level with a dialog, notifies callbacks and shows an interstitial every tenth play. A coroutine
 * adds elapsed seconds to a saved time counter in steps of ten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MySingletonMonoBehaviour<GameManager> {

	// Use this for initialization
	public void Awake () {
		//二重生成防止
		if(this != Instance){
			// Destroying only this component leaves the duplicate's GameObject in place, and
			// returning here keeps a second Initialize from overwriting the shared state.
			UnityEngine.Object.Destroy(this);
			return;
		}
		Initialize();
	}
	void Start() {
		StartCoroutine(TimerA());
	}

	// Update is called once per frame
	void Update () {
	}

	[SerializeField]
	ScrollRectSnap scrollRectSnap;
	[SerializeField]
	SettingMenu settingMenu;
	bool isShowCapsule;
	[SerializeField]
	MyDialog myDialog;
	/// <summary>
	/// The UI lookups must come first, because the HasCapsuleQty setter below writes to
	/// hasCapsuleQtyText, and the slider needs the level worked out from totalPlayCount.
	/// </summary>
	public void Initialize(){
		lvSlider = GameObject.Find("LvSlider").GetComponent<Slider>();
		lvText = GameObject.Find("LvText").GetComponent<TMPro.TextMeshProUGUI>();
		hasCapsuleQtyText = GameObject.Find("HasQtyText").GetComponent<TMPro.TextMeshProUGUI>();
		isShowCapsule = false;
		isReviewed = SaveDataManager.Instance.GetBool("isReviewed", false);

		gachaLv = SaveDataManager.Instance.GetInt("gachaLv", 1);
		totalPlayCount = SaveDataManager.Instance.GetInt("totalPlayCount", 0);
		gachaTime = SaveDataManager.Instance.GetInt("gachaTime", 0);

		int umaBaseHasQty = 0;
		// The play count becomes the default capsule count only while the saved umaLv is 1 or
		// missing; otherwise the default is 0. Either default applies only when no hasCapsuleQty
		// value is saved.
		if(SaveDataManager.Instance.GetInt("umaLv", 1) == 1){
			umaBaseHasQty = totalPlayCount;
		}
		HasCapsuleQty = SaveDataManager.Instance.GetInt("hasCapsuleQty", umaBaseHasQty);
		UpdateGachaLv();
		UpdateLvSlider();

		// Saves the level just recomputed from the play count, so the stored value matches the
		// count.
		SaveDataManager.Instance.SetInt("gachaLv", gachaLv);

		adfurikunMastor = gameObject.GetComponent<AdfurikunMastor>();
	}
	[SerializeField]
	Image smoke;
	[SerializeField]
	Sprite base_CRare;
	[SerializeField]
	Sprite base_BRare;
	[SerializeField]
	Sprite base_ARare;
	[SerializeField]
	Sprite base_SRare;
	[SerializeField]
	TweetButton mainTweetButton;
	[SerializeField]
	TweetButton collectionTweetButton;
	/// <summary>
	/// The first step runs at Start, before any wait, so gachaTime gains 10 at launch and 10 more
	/// every ten seconds after that.
	/// </summary>
	IEnumerator TimerA () {
		float waitTime = 10.0f;
        while(true) {
			gachaTime+=10;
			SaveDataManager.Instance.SetInt("gachaTime", gachaTime);
            yield return new WaitForSeconds(waitTime);
		}
	}
	Slider lvSlider;
	TMPro.TextMeshProUGUI lvText;
	TMPro.TextMeshProUGUI hasCapsuleQtyText;
	int selectDeviceIndex = 0;
	public delegate void PlayedCallback(int index);
	List<PlayedCallback> playedCallbackMethods = new List<PlayedCallback>();
	public D2 playedCallbackMethod;
	public delegate void D2(bool result);
	AdfurikunMastor adfurikunMastor;
	public AdfurikunMastor _AdfurikunMastor {
		get{
			return adfurikunMastor;
		}
	}
	bool isShowCollection;
	bool isReviewed;
	int gachaLv = 1;
	int totalPlayCount;
	int gachaTime;
	int hasCapsuleQty;
	public int SelectDeviceIndex {
		get {
			// Each read takes the page scrollRectSnap is showing, so a value set earlier lasts
			// only until the next read.
			selectDeviceIndex = scrollRectSnap.HorizontalCurrentPage;
			return selectDeviceIndex;
		}
		set {
			selectDeviceIndex = value;
		}
	}
	bool useJaanSe;
	public bool UseJaanSe {
		get {
			return useJaanSe;
		}
		set {
			useJaanSe = value;
		}
	}
	[SerializeField]
	AppType appType;
	public AppType GetAppType() {
		return appType;
	}
	/// <summary>
	/// Items come from the device registered under the current page, and the Dictionary indexer
	/// throws if no device is registered there.
	/// </summary>
	public int GetItemsLength() {
		return devices[SelectDeviceIndex].GetItemsLength();
	}
	public Item GetItem(int index) {
		return devices[SelectDeviceIndex].GetItem(index);
	}
	int interstitialChangeCount;
	public void ShowInterstitial() {
		interstitialChangeCount++;
		// The count must go above 10, so every eleventh call plays the movie interstitial and
		// resets the count; every other call shows the normal one.
		if(interstitialChangeCount > 10) {
			interstitialChangeCount = 0;
			adfurikunMastor.PlayMovieInterstitial();
		}else{
			adfurikunMastor.ShowInterstitial();
		}
	}
	public void ShowSettingMenu() {
		settingMenu.Show();
	}
	public void ShowReviewSite() {
		string AosLink = "https://play.google.com/store/apps/details?id=ANDROID_APP_ID_NOROIGACHA&hl=ja";
		if(appType == AppType.mugengacha) {
			AosLink = "https://play.google.com/store/apps/details?id=ANDROID_APP_ID_MUGENGACHA&hl=ja";
		}
		Application.OpenURL(AosLink);
		IsReviewed = true;
	}

	public bool IsReviewed {
		get {
			return isReviewed;
		}
		set {
			isReviewed = value;
			SaveDataManager.Instance.SetBool("isReviewed", isReviewed);
		}
	}
	public int GachaLv {
		get {
			return gachaLv;
		}
	}
	public int TotalPlayCount {
		get {
			return totalPlayCount;
		}
	}
	public int HasCapsuleQty {
		get {
			return hasCapsuleQty;
		}
		set {
			hasCapsuleQty = value;
			// Setting the value also updates the counter text and saves it right away, so every
			// change persists.
			hasCapsuleQtyText.SetText(hasCapsuleQty.ToString());
			SaveDataManager.Instance.SetInt("hasCapsuleQty", hasCapsuleQty);
		}
	}
	void UpdateLvSlider() {
		// Level L covers play counts from (L-1)(8+L) up to L(9+L). For example, at level 2 with 15
		// plays, max = 22-10 = 12 and current = 15-10 = 5, so the slider shows about 0.42.
		int maxValue = gachaLv*(9+gachaLv);
		int currentValue = totalPlayCount;
		if(gachaLv > 1) {
			maxValue = maxValue-((gachaLv-1)*(9+gachaLv-1));
			currentValue = currentValue-((gachaLv-1)*(9+gachaLv-1));
		}
		float val = 0f;
		if(currentValue > 0){
			val = (float)currentValue/maxValue;
		}
		
		lvSlider.value = val;
		lvText.SetText(gachaLv.ToString());
	}
	void UpdateGachaLv() {
		//1^2+(1*9)=10
		for(int i=0; i<100; i++) {
			if(i*(9+i) > totalPlayCount) {
				gachaLv = i;
				break;
			}
		}
		if(gachaLv <= 0) {
			gachaLv = 1;
		}
	}
	public void AddTotalPlayCount() {
		totalPlayCount++;
		HasCapsuleQty++;
		SaveDataManager.Instance.SetInt("totalPlayCount", totalPlayCount);
		SaveDataManager.Instance.SetInt("horizontalCurrentPage", scrollRectSnap.HorizontalCurrentPage);
		// The level-up check runs before the increment, so the dialog shows gachaLv+1. For
		// example, the 10th play at level 1 reaches 1*(9+1) and moves the player to level 2.
		if(gachaLv < 100 && totalPlayCount == gachaLv * (9 + gachaLv)) {
			myDialog.Show("ガチャレベルが"+(gachaLv+1)+"になりました！\nハンドルを少し早く回せるようになりました。");
			gachaLv++;
			SaveDataManager.Instance.SetInt("gachaLv", gachaLv);
		}
		PlayPlayedCallbackMethod();
		UpdateLvSlider();
		// Adds an interstitial on every tenth play, on top of the ones shown when the collection
		// closes.
		if(totalPlayCount % 10 == 0){
			ShowInterstitial();
		}
	}
	public void PlayPlayedCallbackMethod() {
		foreach(PlayedCallback callback in playedCallbackMethods){
			// Every registered callback receives the page index as it is at the moment of the
			// call.
			callback(SelectDeviceIndex);
		}
	}
	public void SetPlayedCallback(PlayedCallback callback) {
		playedCallbackMethods.Add(callback);
	}
	Dictionary<int, Device> devices = new Dictionary<int, Device>();
	public void AddDevice(int index, Device device) {
		devices.Add(index, device);
	}
	public void ShowCollection() {
		if(!isShowCollection){
			// Opens only when the collection is not already shown and the device count is greater
			// than the current page index, and isShowCollection stays set until CloseCollection.
			if(devices.Count > SelectDeviceIndex){
				isShowCollection = true;
				devices[SelectDeviceIndex].ShowCollection();
				AudioManager.Instance.PlaySound("se_enter");
			}
		}
	}
	public void CloseCollection() {
		if(isShowCollection) {
			isShowCollection = false;
			// The interstitial runs only when a shown collection actually closes, so repeated
			// close calls add no extra counts.
			ShowInterstitial();
		}
	}
	public bool IsShowCapsule {
		get {
			return isShowCapsule;
		}
		set {
			isShowCapsule = value;
		}
	}
	public Image Smoke {
		get {
			return smoke;
		}
	}
	public void ShowTweetButton() {
		mainTweetButton.Show();
		collectionTweetButton.Show();
	}
	public void CloseTweetButton() {
		mainTweetButton.Close();
		collectionTweetButton.Close();
	}

	/// <summary>
	/// Any rarity other than these four returns null.
	/// </summary>
	public Sprite GetBaseSprite(RarityType rarity) {
		Sprite sprite = null;
		if(rarity == RarityType.CRare){
			sprite = base_CRare;
		}else if(rarity == RarityType.BRare){
			sprite = base_BRare;
		}else if(rarity == RarityType.ARare){
			sprite = base_ARare;
		}else if(rarity == RarityType.SRare){
			sprite = base_SRare;
		}
		return sprite;
	}
}
