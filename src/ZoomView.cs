/*
 * Opens and closes a zoomed detail view for one item. Show fades in an overlay, pops in an info
 * panel and two arrow buttons, fills them from the item and records its index; Close reverses
 * this. The arrow handlers walk the GameManager item list from that index to the nearest item with
 * a positive HaveQty and show it. Each fade writes alpha only while isActive matches its
 * direction, so a fade left over from an earlier Show or Close stops touching the overlay once the
 * other is called.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ZoomView : MonoBehaviour
{
    [SerializeField]
    private Image smokeImage;

    [SerializeField]
    private GameObject rightButton;

    [SerializeField]
    private GameObject leftButton;

    [SerializeField]
    private InfoView infoView;

    [SerializeField]
    private CollectionItem collectionItem;

    [SerializeField]
    private ImageChangeButton imageChangeButton;

    private int itemIndex;

    // Closeが途中で行われ上書きされないように
    private bool isActive;

    // Start is called before the first frame update
    void Start()
    {
        // Start sets the closed state that Close tweens to: a transparent overlay that takes no
        // raycasts, an info panel flattened to zero height, and arrows scaled to zero.
        smokeImage.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        smokeImage.raycastTarget = false;
        infoView.gameObject.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
        rightButton.transform.localScale = new Vector3(0, 0, 0);
        leftButton.transform.localScale = new Vector3(0, 0, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Show(Item item)
    {
        // itemIndexが指しているアイテムがzoomViewにて表示される
        isActive = true;

        item.IsFirstLook = false;

        // The tween drives a local copy that starts from the current alpha, so reopening during a
        // fade-out continues from the overlay's present value instead of jumping.
        float valListener = smokeImage.color.a;
        DOTween.To(() => valListener,
                            (float n) => valListener = n,
                            0.6f, 1.0f).OnUpdate(() =>
                            {
                                if (isActive)
                                {
                                    SetAlphaValue(valListener);
                                }
                            });

        smokeImage.raycastTarget = true;
        // Killing running scale tweens first keeps a half-finished Close from fighting the new
        // grow tweens.
        infoView.transform.DOKill();
        rightButton.transform.DOKill();
        leftButton.transform.DOKill();

        infoView.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f)
            .SetEase(Ease.OutBack);
        rightButton.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f)
            .SetEase(Ease.OutBack);
        leftButton.transform.DOScale(Vector3.one, 0.5f).SetDelay(0.5f)
            .SetEase(Ease.OutBack);

        collectionItem.Show(item);
        infoView.UpdateText(item);

        GameManager.Instance.ShowTweetButton();
        // This index is where the arrow searches start.
        itemIndex = item.ItemIndex;

        if (item.HasOriginalSprite == true)
        {
            imageChangeButton.Show(item);
        }
        else
        {
            imageChangeButton.Close();
        }
    }

    public void Close()
    {
        isActive = false;
        float valListener = smokeImage.color.a;
        smokeImage.raycastTarget = false;
        DOTween.To(() => valListener,
                            (float n) => valListener = n,
                            0.0f, 0.5f).OnUpdate(() =>
                            {
                                if (!isActive)
                                {
                                    SetAlphaValue(valListener);
                                }
                            });

        infoView.transform.DOKill();
        rightButton.transform.DOKill();
        leftButton.transform.DOKill();

        infoView.transform.DOScale(new Vector3(1.0f, 0.0f, 1.0f), 0.2f)
            .SetEase(Ease.OutBack);
        rightButton.transform.DOScale(Vector3.zero, 0.5f)
            .SetEase(Ease.OutBack);
        leftButton.transform.DOScale(Vector3.zero, 0.5f)
            .SetEase(Ease.OutBack);

        collectionItem.CloseZoomView();
        GameManager.Instance.CloseTweetButton();
        imageChangeButton.Close();
    }

    public void OnClickRightButton()
    {
        // Stops at the first item to the right with a positive HaveQty; if there is none, nothing
        // happens and the current item stays shown.
        for (int i = itemIndex + 1; i < GameManager.Instance.GetItemsLength(); i++)
        {
            Item item = GameManager.Instance.GetItem(i);
            if (item.HaveQty > 0)
            {
                Show(item);
                return;
            }
        }
    }

    public void OnClickLeftButton()
    {
        // Mirrors the right-hand search, walking down to index 0.
        for (int i = itemIndex - 1; i > -1; i--)
        {
            Item item = GameManager.Instance.GetItem(i);
            if (item.HaveQty > 0)
            {
                Show(item);
                return;
            }
        }
    }

    private void SetAlphaValue(float alpha)
    {
        // RGB stays fixed at white and only alpha varies.
        smokeImage.color = new Color(1.0f, 1.0f, 1.0f, alpha);// Image.color は struct のため 書き方が特殊
    }
}
