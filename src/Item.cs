/*
 * Holds one collectible of one device: fixed catalog data plus the owned count, the first-look
 * flag and the original-sprite flag. Each stored value uses a key suffixed with the id
 * "deviceIndex_itemIndex". Setting the owned count also recomputes the stock count from the item
 * total.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item {

	public Item (int deviceIndex, int itemIndex, int itemQty,
		RarityType rarity, string name, string phonetic, string note, bool hasOriginalSprite) {

		this.deviceIndex = deviceIndex;
		this.itemIndex = itemIndex;
		// itemQty must be assigned before HaveQty is set further down, because that setter derives
		// the stock from it.
		this.itemQty = itemQty;
		this.rarity = rarity;
		this.name = name;
		this.phonetic = phonetic;
		this.note = note;
		this.hasOriginalSprite = hasOriginalSprite;

		id = deviceIndex + "_" + itemIndex;
		HaveQty = SaveDataManager.Instance.GetInt("haveQty_" + id, 0);
		// This flag is stored as 1 or 0 through PlayerPrefs, not SaveDataManager, and defaults to
		// true for an item never seen.
		isFirstLook = System.Convert.ToBoolean(PlayerPrefs.GetInt("isFirstLook_"+ id, System.Convert.ToInt32(true)));
		showOriginalSprite = SaveDataManager.Instance.GetBool("showOriginalSprite_"+ id, false);
	}

	//デバイスIndex
	int deviceIndex;
	//アイテムIndex
	int itemIndex;
	//アイテム総数
	int itemQty;
	//所持数
	int haveQty;
	//在庫
	int stockQty;

	//レア度
	RarityType rarity;
	//名前
	string name;
	//かな
	string phonetic;
	//備考
	string note;

	string id;

	public int ItemQty {
		get {
			return itemQty;
		}
	}

	public int HaveQty {
		get {
			return haveQty;
		}
		set {
			haveQty = value;
			// Only AddHaveQty saves the count; setting it here just updates memory and the stock.
			StockQty = itemQty - haveQty;
		}
	}

	public int StockQty {
		get {
			return stockQty;
		}
		set {
			stockQty = value;
			// Stock never goes below 1 unless the total is 0. For example, a total of 5 with 2
			// owned gives 3, and with 5 owned gives 1.
			if(stockQty <= 0){
				stockQty = 1;
			}
			if(itemQty == 0){
				stockQty = 0;
			}
		}
	}

	public int ItemIndex {
		get {
			return itemIndex;
		}
	}

	public RarityType Rarity {
		get {
			return rarity;
		}
	}

	public string Name {
		get {
			return name;
		}
	}

	public string Phonetic {
		get {
			return phonetic;
		}
	}

	public string Note {
		get {
			return note;
		}
	}

	bool isFirstLook;
	bool hasOriginalSprite;
	bool showOriginalSprite;
	public bool HasOriginalSprite {
		get {
			return hasOriginalSprite;
		}
	}
	public bool ShowOriginalSprite {
		get {
			return showOriginalSprite;
		}
		set {
			showOriginalSprite = value;
			SaveDataManager.Instance.SetBool("showOriginalSprite_"+id, showOriginalSprite);
		}
	}

	public string SpriteName {
		get {
			// The sprite number counts from 1, so device 2, item 0 maps to "Device2_Item1".
			return "Device" + deviceIndex + "_Item" + (itemIndex + 1);
		}
	}

	public void AddHaveQty(int addQty) {
		HaveQty = HaveQty + addQty;
		SaveDataManager.Instance.SetInt("haveQty_" + id, haveQty);
	}
	public bool IsFirstLook {
		get {
			return isFirstLook;
		}
		set {
			isFirstLook = value;
			PlayerPrefs.SetInt("isFirstLook_"+ id, System.Convert.ToInt32(isFirstLook));
		}
	}
}
