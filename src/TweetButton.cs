/*
 * A button that bobs up and down forever and, when clicked, plays a sound and sets IsTake on the
 * assigned ScreenCapture component. Start hooks the click, starts a 5-unit yoyo loop on the
 * anchored position, and hides the button when playOnShow is false. Show and Close scale it in or
 * out.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TweetButton : MonoBehaviour
{
    [SerializeField]
    ScreenCapture screenCapture;

    Button button;

    RectTransform rectTransform;

    [SerializeField]
    bool playOnShow = true;

    private void Start()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(onClick);

        rectTransform = GetComponent<RectTransform>();
        Vector2 rectPos = rectTransform.anchoredPosition;
        rectTransform.DOAnchorPos(new Vector2(rectPos.x, rectPos.y + 5.0f), 1.0f, false).SetEase(Ease.InCirc).SetLoops(-1, LoopType.Yoyo);

        // Close shrinks the button to zero over 0.5 seconds, while the bobbing loop keeps running.
        if (!playOnShow) { Close(); }
    }
    private void Update()
    {
    }

    public void onClick()
    {
        MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_click");

        screenCapture.IsTake = true;
    }

    public void Show()
    {
        rectTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.5f);
    }
    
    public void Close()
    {
        rectTransform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.Linear);
    }


}
