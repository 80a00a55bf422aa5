/*
 * Toggles an item's view between a replica and an original sprite, unlocked once the item's
 * HaveQty reaches 10. Show must run before OnClick, because OnClick and UpdateImage read the item
 * that Show stores. Each unlocked click flips item.ShowOriginalSprite, updates this button's
 * sprite and asks collectionItem to redraw. Close hides the button and resets it to onReplica.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageChangeButton : MonoBehaviour
{
    [SerializeField]
    private Image image;

    [SerializeField]
    private Sprite onReplica;

    [SerializeField]
    private Sprite onOriginal;

    [SerializeField]
    private MyDialog myDialog;

    [SerializeField]
    private CollectionItem collectionItem;

    private Item item;

    /// <summary>
    /// Starts locked, so a click before any Show only opens the dialog.
    /// </summary>
    private bool isLock = true;

    void Start()
    {
        // Hidden by zero alpha and zero scale until Show makes it visible.
        image.color = new Color(1, 1, 1, 0);
        image.transform.localScale = Vector3.zero;
    }

    void Update()
    {

    }

    public void Show(Item item)
    {
        this.item = item;
        image.transform.localScale = Vector3.one;
        // HaveQty 9 stays locked and is drawn at half brightness; HaveQty 10 unlocks at full
        // color.
        if (item.HaveQty >= 10)
        {
            isLock = false;
            image.color = new Color(1, 1, 1, 1);
        }
        else
        {
            isLock = true;
            image.color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
        collectionItem.ChangeImage();
        UpdateImage();
    }

    public void Close()
    {
        image.color = new Color(1, 1, 1, 0);
        image.transform.localScale = Vector3.zero;
        image.sprite = onReplica;
    }

    public void OnClick()
    {
        if (isLock)
        {
            // A locked click only shows this message; ShowOriginalSprite is left unchanged.
            myDialog.Show("コレクションが10個以上タブったら原画がみられるよ！");
        }
        else
        {
            if (item.ShowOriginalSprite)
            {
                item.ShowOriginalSprite = false;
            }
            else
            {
                item.ShowOriginalSprite = true;
            }
            UpdateImage();
            collectionItem.ChangeImage();
            AudioManager.Instance.PlaySound("se_click");
        }



    }

    private void UpdateImage()
    {
        if (item.ShowOriginalSprite)
        {
            image.sprite = onOriginal;
        }
        else
        {
            image.sprite = onReplica;
        }
    }
}
