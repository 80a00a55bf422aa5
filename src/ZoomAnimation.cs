using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pops its object in and shrinks it away. Needs nothing from Awake or Start, so it can be called
/// before they have run.
/// </summary>
public class ZoomAnimation : MonoBehaviour
{
    public void Show()
    {
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    public void Close()
    {
        transform.DOKill();
        transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.Linear);
    }
}
