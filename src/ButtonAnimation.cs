/*
 * Plays small vertical hop tweens on this RectTransform. Every target is an offset from the
 * anchoredPosition captured in Start, so repeated or overlapping calls end at the same resting
 * place. StartAnimation must not run before Start has cached rectTransform.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonAnimation : MonoBehaviour
{
    [SerializeField]
    private bool playOnStart;
    [SerializeField]
    private float delayTime = 0.5f;

    private Vector3 defaultPosition;
    private RectTransform rectTransform;


    // Start is called before the first frame update
    void Start()
    {
        this.rectTransform = GetComponent<RectTransform>();
        this.defaultPosition = rectTransform.anchoredPosition;

        if (playOnStart)
        {
            StartAnimation();
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// After delayTime, dips 5 units over 0.2 s, rises to 15 above rest over 0.3 s, then settles
    /// back over 0.3 s. The whole hop takes 0.8 s plus the delay.
    /// </summary>
    public void StartAnimation()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(
            rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y - 5), 0.2f).
            SetEase(Ease.OutQuad).SetDelay(delayTime)
        );
        sequence.Append(
            rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y + 15), 0.3f).
            SetEase(Ease.OutQuad)
        );
        sequence.Append(
            rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y), 0.3f).
            SetEase(Ease.InQuad)
        );

    }

    public void PointerDown()
    {
        rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y - 8), 0.5f).
        SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Springs to 15 above rest and back, 0.5 s each way, from wherever PointerDown left it.
    /// </summary>
    public void PointerUp()
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(
            rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y + 15), 0.5f).
            SetEase(Ease.OutQuad)
        );
        sequence.Append(
            rectTransform.DOAnchorPos(new Vector2(defaultPosition.x, defaultPosition.y), 0.5f).
            SetEase(Ease.InQuad)
        );
    }

}
