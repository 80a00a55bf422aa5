/*
 * Runs one capsule-toy machine. It loads weighted items from CSV, draws a random item on each
 * play, and keeps this device's counters in save data. Start restores the play, overlap and
 * completion counters and then registers the device with GameManager. CreateCapsule draws the
 * item, animates the machine and, 0.25 s later, calls the overload that updates ownership and
 * counters and spawns the capsule. Fever mode, switched on once per new day or by an accepted
 * dialog, removes C-rarity weight from the draw while pushLife is zero. Dialog callbacks switch
 * modes on or off.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using TMPro;
using DG.Tweening;

public class Device : MonoBehaviour
{
    [SerializeField]
    private TextAsset capsuleData;

	[SerializeField]
	private RectTransform capsuleObject;

	[SerializeField]
	private RectTransform inner;

	[SerializeField]
	private GameObject subCanvas;

    [SerializeField]
	private RectTransform door;

	[SerializeField]
	private RectTransform handle;

	[SerializeField]
	private AddCollectionItem addCollectionItem;

    [SerializeField]
	private int deviceIndex;

    [SerializeField]
    private bool isActive = true;

    private List<Item> items = new List<Item>();

	private TextMeshProUGUI info;

	[SerializeField]
	private ZoomAnimation feverPop;

	private int playCount;

	private int completeRate;

	private Capsule capsule;

	private bool isFeverMode;

	private int pushLife;

	private int overlapCount;

	/// <summary>
	/// Threshold for the number of draws since the last new item. Start lowers it by a random
	/// amount of up to 50.
	/// </summary>
	private int overlapLimit = 100;

    private int reviewCount;

    private int lastOutputIndex;

    private bool isComplete;

	/// <summary>
	/// Counts down plays before the next chance at an ad capsule.
	/// </summary>
	private int unityAdWait = 10;

    // Use this for initialization
	void Awake()
	{
		if(isActive)
        {
            //フィーバー確認
            if (CheckLastPlayDay())
			{
				isFeverMode = true;
				feverPop.Show();
			}
			else
			{
				feverPop.Close();
			}
        }
	}

    void Start()
    {
		LoadFile();
        playCount = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("playCount_" + deviceIndex, 0);
        overlapCount = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("overlapCount_" + deviceIndex, 0);
        completeRate = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("completeRate_" + deviceIndex, 0);
        info = transform.Find("Body/Info").GetComponent<TextMeshProUGUI>();
        UpdateInfo();
        // The random limit ranges from about 51 to 100 and is picked again on each start.
        overlapLimit = overlapLimit - (int)(50f * Random.value);

        MySingletonMonoBehaviour<GameManager>.Instance.AddDevice(deviceIndex, this);
        MySingletonMonoBehaviour<GameManager>.Instance.SetPlayedCallback(CheckHaveQty);
    }

    void Update()
	{
        // Sizes door, inner and handle as fractions of the device rect less a 30-unit margin. The
        // handle stays square because both of its sides use the width.
        Rect rect = gameObject.GetComponent<RectTransform>().rect;

        rect.width -= 30;
        rect.height -= 30;

        door.anchoredPosition = new Vector2(rect.width * 0.2162f, rect.height * -0.1687f);
        door.sizeDelta = new Vector2(rect.width * 0.3055f, rect.height * 0.2419f);

        inner.anchoredPosition = new Vector2(rect.width * 0.2162f, rect.height * -0.2856f);
        inner.sizeDelta = new Vector2(rect.width * 0.3f, rect.height * 0.26f);

        handle.anchoredPosition = new Vector2(rect.width * -0.2291f, rect.height * -0.3199f);
        handle.sizeDelta = new Vector2(rect.width * 0.25f, rect.width * 0.25f);
    }

	private void LoadFile()
	{
		// Skips the first CSV row as a header. Columns: 1-based index, stock weight, rarity
		// letter, name, note, phonetic, whether it has original art. Unknown letters default to C.
		int headerLength = 1;
		if (capsuleData != null)
		{
			StringReader reader = new StringReader(capsuleData.text);
			while (reader.Peek() > -1)
			{
				string line = reader.ReadLine();
				string[] values = line.Split(',');

				if (headerLength > 0)
				{
					headerLength--;
				}
				else
				{
					// The item index is the CSV value minus one. GetRandomIndex's result is used
					// directly as a list position, so rows must be in index order. int.Parse
					// throws on a malformed row.
					int itemIndex = int.Parse(values[0]) - 1;
					int stockQty = int.Parse(values[1]);
					RarityType rarity = RarityType.CRare;

					if (values[2] == "C")
					{
						rarity = RarityType.CRare;
					}

					if (values[2] == "B")
					{
						rarity = RarityType.BRare;
					}

					if (values[2] == "A")
					{
						rarity = RarityType.ARare;
					}

                    if (values[2] == "S")
                    {
                        rarity = RarityType.SRare;
                    }

					string itemName = values[3];
					string note = values[4];
					string phonetic = values[5];
                    // Convert.ToBoolean accepts only "true" or "false" in any case and throws on
                    // other text.
                    bool hasOriginalSprite = System.Convert.ToBoolean(values[6]);

					Item item = new Item(this.deviceIndex, itemIndex, stockQty, rarity, itemName, phonetic, note, hasOriginalSprite);
					items.Add(item);
				}
			}
		}
	}

    public int DeviceIndex
    {
        get
        {
            return deviceIndex;
        }
    }

	private bool CheckLastPlayDay()
	{
		bool retValue = false;

		int day = PlayerPrefs.GetInt("lastPlayDay_" + deviceIndex, 0);

		if (day != TotalDay)
		{
			retValue = true;
		}

		return retValue;
	}

	private int TotalDay
	{
		get
		{
			int year = System.DateTime.Now.Year;
			int month = System.DateTime.Now.Month;
			int day = System.DateTime.Now.Day;

			// Folds the current date into one integer so that two dates can be compared for
			// equality.
			int totalDay = (year * 365) + (month * 31) + day;

			return totalDay;
		}
	}

    public void CheckHaveQty(int index)
    {
        if (MySingletonMonoBehaviour<GameManager>.Instance.SelectDeviceIndex == deviceIndex)
        {
            // Fires on the play that brings an item with original art to exactly 10 copies, the
            // point where CollectionItem shows its star.
            if (items[lastOutputIndex].HasOriginalSprite && items[lastOutputIndex].HaveQty == 10)
            {
                MySingletonMonoBehaviour<MyDialog>.Instance.Show("おめでとうございます！\nこのアイテムは記念すべき１０個目です！\nコレクションで原画が見られるようになりました！！");
            }
        }
	}


    public bool IsActive
    {
        get
        {
            return isActive;
        }
    }
    
	public bool IsFeverMode
	{
		get
		{
			return isFeverMode;
		}

		// Turning fever off stores today's day number, so Awake won't turn it on again until the
		// date changes.
		set
		{
			if (isFeverMode != value)
			{
				isFeverMode = value;

				if (!isFeverMode)
				{
					MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("lastPlayDay_" + deviceIndex, TotalDay);
				}
			}
		}
	}

	public int PushLife
	{
		get
		{
			return pushLife;
		}

		set
		{
			pushLife = value;
		}
	}

	public void CreateCapsule()
	{
        int outputIndex = GetRandomIndex();
        bool adFlag = false;

		// Redraws up to five times to avoid giving the same item as the last draw. A repeat can
		// still happen.
		for (int i = 0; i < 5; i++)
		{
			if (outputIndex == lastOutputIndex)
			{
				outputIndex = GetRandomIndex();
			}
			else
			{
				break;
			}	
		}

		if (!IsFeverMode)
		{
			// An ad capsule is possible only outside fever mode, once the countdown has reached
			// zero and a reward movie is ready. Each check resets the countdown to 10, whatever
			// the 20% roll gives.
			if (unityAdWait <= 0 && MySingletonMonoBehaviour<GameManager>.Instance._AdfurikunMastor.IsPreparedMovieReward())
			{
				if (UnityEngine.Random.Range(0, 100) < 20)
				{
					adFlag = true;
				}

				unityAdWait = 10;
			}
		}

		if (unityAdWait > 0)
		{
			unityAdWait--;
		}

		if (!adFlag)
		{
			// Once the draws since the last new item pass the limit, up to 50 redraws are made
			// while the current pick is already owned. This pushes the result toward missing
			// items.
			if (overlapCount > overlapLimit)
			{
				for (int j = 0; j < 50; j++)
				{
					if (items[outputIndex].HaveQty > 0)
					{
						outputIndex = GetRandomIndex();
					}
				}
			}
		}

        lastOutputIndex = outputIndex;

		MySingletonMonoBehaviour<GameManager>.Instance.IsShowCapsule = true;

		Sequence sequence = DOTween.Sequence();
		sequence.Append(transform.DOScale(new Vector3(1.05f, 1.06f, 1.0f), 0.2f).SetEase(Ease.Linear));
		sequence.Append(transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.1f).SetEase(Ease.Linear));

		// Waits for the press animation to play before the capsule appears. outputIndex and adFlag
		// are captured by the closure.
		DOVirtual.DelayedCall(0.25f, () => CreateCapsule(outputIndex, adFlag));
	}

	public void CreateCapsule(int outputIndex, bool adFlag)
	{
		MySingletonMonoBehaviour<GameManager>.Instance.IsShowCapsule = true;

		int itemCount = 0;
		bool isFirstGet = false;

		if (!adFlag)
		{
			// A first copy resets the draw counter that drives the bias toward missing items.
			if (items[outputIndex].HaveQty == 0)
			{
				isFirstGet = true;
				overlapCount = 0;
			}

			items[outputIndex].AddHaveQty(1);

			foreach (var item in items)
			{
				if (item.HaveQty > 0)
				{
					itemCount++;
				}
			}

			// Completion is the truncated percent of owned items. For example, 7 of 30 owned gives
			// 23. Once it reaches 100 it is no longer computed, and isComplete stays set for
			// UpdateInfo's one-time dialog.
			if (completeRate < 100)
			{
                this.completeRate = (int)((float)itemCount / items.Count * 100);

                if(completeRate >= 100)
                {
                    isComplete = true;
                }
            }

			playCount++;
            overlapCount++;
            reviewCount++;

            // Capped at 100 so the review prompt counter can't grow without limit.
            if (reviewCount > 100)
			{
				reviewCount = 100;
			}

            MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("completeRate_" + deviceIndex, completeRate);
			MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("playCount_" + deviceIndex, playCount);
			MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("overlapCount_" + deviceIndex, overlapCount);
		}

		// Each capsule is a new instance under inner. An ad capsule uses the Show overload that
		// takes no item.
		RectTransform capsuleObject = Instantiate(this.capsuleObject);
		capsuleObject.SetParent(inner.transform, false);

		capsule = capsuleObject.GetComponent<Capsule>();

		if (adFlag)
		{
			capsule.Show(this, subCanvas, this.door);
		}
		else
		{
			capsule.Show(this, isFirstGet, items[outputIndex], subCanvas, this.door);
		}

		feverPop.Close();
	}

	public bool CheckItem(int index)
	{
		if (index >= 0 && index < items.Count)
		{
			if (items[index].HaveQty > 0)
			{
				return true;
			}
		}
		return false;
	}

	public Item GetItem(int index)
	{
		// Clamps out-of-range indices to the first or last item instead of throwing, unless the
		// list is empty.
		if (index < 0)
		{
			index = 0;
		}
		if (index >= items.Count)
        {
            index = items.Count - 1;
        }
		return items[index];
	}

	public int GetItemsLength()
	{
		return items.Count;
	}

	public int GetCompleteRate()
	{
		return completeRate;
	}

    public void ShowDialog()
    {
        bool isReview = false;

        // A review prompt needs a 50% roll, no earlier review and more than 15 plays since the
        // last prompt. Every other call offers the reward video.
        if (UnityEngine.Random.value > 0.5f && !MySingletonMonoBehaviour<GameManager>.Instance.IsReviewed && reviewCount > 15)
        {
            MySingletonMonoBehaviour<MyDialog>.Instance.Show("いつもありがとうございます！\n宜しければ無限ガチャのレビューをお願いします！！", ShowReviewSite, DialogType.OK_CANCEL);
            reviewCount =  0;
            isReview = true;
        }

        if (!isReview)
        {
            MySingletonMonoBehaviour<MyDialog>.Instance.Show("おめでとうございます！\n今なら動画を見ている間にハンドルを魔改造できます！\n動画をみますか？", DialogCallbackMethod, DialogType.OK_CANCEL);
        }
    }

	private void ShowReviewSite(bool result)
	{
		if (result == true)
		{
            MySingletonMonoBehaviour<GameManager>.Instance.ShowReviewSite();
                
            // Accepting the review prompt also grants fever mode.
            IsFeverMode = true;
        	feverPop.Show();
		}
	}

    private void DialogCallbackMethod(bool result)
	{
        if (result == true)
		{
			MySingletonMonoBehaviour<GameManager>.Instance._AdfurikunMastor.PlayMovieReward(HandleShowResult);
        }

        // Clears the capsule display flag whether the video prompt was accepted or declined.
        MySingletonMonoBehaviour<GameManager>.Instance.IsShowCapsule = false;
    }

	private void HandleShowResult(bool result)
	{
		if (result)
		{
			IsFeverMode = true;
			// A watched video gives fever mode with PushLife 10. GetRandomIndex excludes C items
			// only while pushLife is zero.
			PushLife = 10;
		}
	}

	/// <summary>
	/// Picks a weighted random item from StockQty. Without fever, weights C5, B3, A2 give total 10.
	/// A pivot of 7 goes to 2 after C and to -1 after B, so B wins. In fever with pushLife zero, C
	/// weight goes into cCount and the pivot is offset by it. With C listed first, the pivot range
	/// 6..10 passes C and lands on B or A.
	/// </summary>
	private int GetRandomIndex()
	{
		int total = 0;
		int pivot = 0;
		int retValue = 0;
		int cCount = 0;

		foreach (var item in items)
		{
			if (pushLife == 0 && isFeverMode)
			{
				if (item.Rarity != RarityType.CRare)
				{
					total += item.StockQty;
				}
				else
				{
					cCount += item.StockQty;
				}
			}
			else
			{
				total += item.StockQty;
			}


		}

		pivot = UnityEngine.Random.Range(1, total + 1) + cCount;

		foreach (var item in items)
		{
			pivot -= item.StockQty;

			if (pivot <= 0)
			{
				retValue = item.ItemIndex;
				break;
			}
		}

		return retValue;
	}

	public void UpdateInfo()
	{
		// Play count is zero-padded to five digits and the rate space-padded to three.
		string nStr = playCount.ToString().PadLeft(5, '0');
		string pStr = completeRate.ToString().PadLeft(3, ' ');

		info.SetText("ガチャ数 " + nStr + "回  収集率 " + pStr + "% ");

        int totalPlayCount = MySingletonMonoBehaviour<GameManager>.Instance.TotalPlayCount;
        string moneyStr = FormatMoney(totalPlayCount);
        string dialogText = "タダでガチャを" + totalPlayCount + " 回まわせたよ！ってことは。。。" + moneyStr + "くらい節約したって事！？";

        if (isComplete)
        {
            isComplete = false;
            MySingletonMonoBehaviour<MyDialog>.Instance.Show("この台の全アイテムを手に入れました！！\n" + dialogText);
        }
	}
    
    private static string FormatMoney(int number)
    {
        string retStr = string.Empty;

        // Values each play at 300 yen and splits the total into 10,000-yen units plus a remainder.
        // For example, 45 plays give 13500, shown as "1万3500円". Zero plays give "0円".
        int num = (int)(number * 300 / 10000f);
        int restNum = (int)(number * 300 % 10000f);

        if (num > 0)
        {
            retStr += num.ToString() + "万";
        }

        if (restNum > 0)
        {
            retStr += restNum.ToString();
        }

        if (retStr.Length == 0)
        {
            retStr = "0";
        }

        retStr += "円";

        return retStr;
    }

	private void ShowMugenGachaSite(bool result)
	{
        if (result)
        {
		    string url = "https://play.google.com/store/apps/details?id=com.nornevik.mugengacha&hl=ja";
		    Application.OpenURL(url);
        }
	}

	public void ShowCollection()
	{	
		MySingletonMonoBehaviour<CollectionManager>.Instance.Show(items);
	}
}
