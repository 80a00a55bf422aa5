using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fits the base image's shape to its sprite: the width stays and the height follows the sprite's
/// aspect.
/// </summary>
public class BaseAspect : MonoBehaviour
{
    [SerializeField]
    private Image image;

    public void UpdateSourceImage()
    {
        if (image.sprite == null)
        {
            return;
        }
        Vector2 size = image.sprite.rect.size;
        RectTransform rectTransform = image.rectTransform;
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, rectTransform.sizeDelta.x * size.y / size.x);
    }
}
