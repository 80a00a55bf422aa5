/*
 * A spotlight image that turns slowly and fades in or out. Show and Close drive SetAlphaValue from
 * 0 to 1 or back through iTween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TurnLight : MonoBehaviour
{
    [SerializeField]
    Image image;

    void Start()
    {
        image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    }

    void Update()
    {
        transform.Rotate(new Vector3(0.0f, 0.0f, 2.0f * Time.deltaTime));
    }

    // 引数の秒数待機してからスポットライトを出現させる
    public void Show(float delay)
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1.0f, "onupdate", "SetAlphaValue", "delay", delay));
    }

    public void Close()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 1.0f, "to", 0.0f, "time", 0.2f, "onupdate", "SetAlphaValue"));
    }

    void SetAlphaValue(float value)
    {
        // The tween value is scaled so alpha peaks at 0.6. A value of 0.5 gives 0.3.
        float alpha = 0.6f * value;

        image.color = new Color(1.0f, 1.0f, 1.0f, alpha);
    }
}
