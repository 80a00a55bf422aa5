/*
 * Shows a promotional dialog that reuses the shared dialog camera and canvas background. It pops
 * up on repeated Show calls with index 5, and only when MyDialog has no messages queued. Start
 * registers Show with GameManager. Ok opens a store page and Cancel just closes, and both ignore
 * clicks for half a second after opening, tracked by waitCounter and counted down in Update.
 * iTween drives the fades and calls SetAlphaValue by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyAD : MonoBehaviour
{
    public delegate void DialogCallback(bool result);

    private Camera dialogCamera;
    private Image backgroundImage;
    private GraphicRaycaster graphicRaycaster;
    private float waitCounter;
    private int count;
    private int countLimit = 5;

    // Use this for initialization
    void Awake ()
    {
        dialogCamera = GameObject.Find("DialogCamera").GetComponent<Camera>();
        backgroundImage = GameObject.Find("DialogCanvas/Background").GetComponent<Image>();
        graphicRaycaster = GameObject.Find("DialogCanvas").GetComponent<GraphicRaycaster>();

        backgroundImage.color = new Color(0,0,0,0);
        // Starts at zero scale, so it is invisible until FadeIn scales it up.
        transform.localScale = Vector3.zero;

    }

    // Use this for initialization
    void Start ()
    {
        GameManager.Instance.SetPlayedCallback(Show);
    }

    // Update is called once per frame
    void Update ()
    {
        if(waitCounter > 0)
        {
            waitCounter -= Time.deltaTime;
        }
    }

    public void Show(int index)
    {
        if(index == 5)
        {
            count ++;
            // count must exceed 10, so the dialog appears on the 11th qualifying call and then
            // resets. While MyDialog is busy the count keeps growing, so the dialog shows on the
            // first call after that.
            if(!MyDialog.Instance.IsActive() && count > 10)
            {
                count = 0;
                countLimit ++;
                // Blocks Ok and Cancel for 0.5 s so the click that caused the dialog cannot close
                // it.
                waitCounter = 0.5f;

                FadeIn();
            }
        }
    }

    public void Ok()
    {
        if(waitCounter <= 0)
        {
            AudioManager.Instance.PlaySound("se_click");
    
            string googlePlayUrl = "https://play.google.com/store/apps/details?id=com.example.app&hl=ja";
            Application.OpenURL(googlePlayUrl);

            FadeOut();
        }
    }

    public void Cancel()
    {
        if(waitCounter <= 0)
        {
            AudioManager.Instance.PlaySound("se_cancell");
            FadeOut();
        }
    }

    private void FadeIn()
    {
        dialogCamera.enabled = true;
        graphicRaycaster.enabled = true;
        // Stopping this object's running tweens keeps a pending fade-out from fighting the new
        // fade-in.
        iTween.Stop(gameObject);

        // iTween calls SetAlphaValue with each value from 0 to 0.7 over 0.2 s.
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0f,
            "to", 0.7f,
            "time", 0.2f,
            "onupdate", "SetAlphaValue"
        ));

        iTween.ScaleTo (gameObject, iTween.Hash (
                       "scale", new Vector3 (1, 1, 1),
                       "time", 0.5f,
                       "delay", 0.1f
                   ));

    }

    private void FadeOut()
    {
        // Turning off the raycaster first stops further clicks while the close animation runs.
        graphicRaycaster.enabled = false;
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash(
            "from", 0.7f,
            "to", 0.0f,
            "time", 0.5f,
            "onupdate", "SetAlphaValue"
        ));

        iTween.ScaleTo (gameObject, iTween.Hash (
                       "scale", new Vector3 (0, 0, 0),
                       "time", 0.5f
                   ));

    }

    void SetAlphaValue(float alpha)
    {
        backgroundImage.color = new Color(0,0,0,alpha);
    }

}
