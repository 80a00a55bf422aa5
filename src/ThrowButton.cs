/*
 * A button that throws a capsule through UmaManager while HasCapsuleQty is above zero, and hides
 * itself once it has no more use. Start makes the image transparent and clears the label if the
 * count is already zero. OnClick either plays a sound, throws and hides the button, or flashes a
 * message on the label.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class ThrowButton : MonoBehaviour
{
    TextMeshProUGUI text;

    void Start()
    {
        var textTransform = transform.Find("Text");

        text = textTransform.GetComponent<TextMeshProUGUI>();

        if (MySingletonMonoBehaviour<UmaManager>.Instance.HasCapsuleQty == 0)
        {
            transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

            if (text != null)
            {
                text.SetText(string.Empty);
            }
        }
    }

    void Update()
    {
        
    }

    public void OnClick()
    {
        if (MySingletonMonoBehaviour<UmaManager>.Instance.HasCapsuleQty > 0)
        {
            MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_throw");

            MySingletonMonoBehaviour<UmaManager>.Instance.Throw();
            transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 0);

            if (text != null)
            {
                text.SetText(string.Empty);
            }
        }
        else
        {
            // The label fades in over 0.2 seconds, then fades out over 0.5 seconds after a 0.5
            // second delay.
            text.SetText("カプセルがありません");
            text.DOFade(1.0f, 0.2f);
            text.DOFade(0.0f, 0.5f).SetDelay(0.5f);
        }
    }
}
