using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Horizontal scroll of pages that snaps to a page after a drag. Opens on the page saved as
/// "horizontalCurrentPage".
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private RectTransform content;

    private int horizontalCurrentPage;

    private float dragDistance;

    void Start()
    {
        horizontalCurrentPage = Mathf.Clamp(SaveDataManager.Instance.GetInt("horizontalCurrentPage", 0), 0, content.childCount - 1);
        content.anchoredPosition = new Vector2(-PageWidth * horizontalCurrentPage, content.anchoredPosition.y);
    }

    private float PageWidth
    {
        get
        {
            return GetComponent<RectTransform>().rect.width;
        }
    }

    public int HorizontalCurrentPage
    {
        get
        {
            return horizontalCurrentPage;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        dragDistance += eventData.delta.x;
        content.anchoredPosition = new Vector2(content.anchoredPosition.x + eventData.delta.x, content.anchoredPosition.y);
    }

    /// <summary>
    /// A drag of a tenth of a page or more turns to the next page in its direction.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (dragDistance <= -PageWidth * 0.1f && horizontalCurrentPage < content.childCount - 1)
        {
            horizontalCurrentPage++;
        }
        else if (dragDistance >= PageWidth * 0.1f && horizontalCurrentPage > 0)
        {
            horizontalCurrentPage--;
        }
        dragDistance = 0f;
        content.DOAnchorPos(new Vector2(-PageWidth * horizontalCurrentPage, content.anchoredPosition.y), 0.3f);
    }
}
