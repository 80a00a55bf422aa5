/*
 * Slides the panel in to anchored position (0,0) over 0.8s and out to (0,-600) over 0.5s, with a
 * click sound each time; the RectTransform is cached in Start, so Show and Close must not run
 * before it.
 */
using UnityEngine;
using DG.Tweening;

public class Menu : MonoBehaviour
{
    private RectTransform rectTransform;
    void Start()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }

    void Update()
    {

    }

    public void Show()
    {
        rectTransform.DOAnchorPos(new Vector2(0, 0), 0.8f).SetEase(Ease.OutQuart);
        AudioManager.Instance.PlaySound("se_click");

    }

    public void Close()
    {
        rectTransform.DOAnchorPos(new Vector2(0, -600), 0.5f);
        AudioManager.Instance.PlaySound("se_click");
    }
}
