/*
 * Sets the attached camera's viewport so a fixed width:height aspect fits the screen while leaving
 * a strip for a banner ad. Awake first converts the ad height to pixels for the platform, then
 * CalcAspect letterboxes vertically and places the viewport above or below the strip according to
 * gravity.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    [SerializeField]
    private bool showAds = true;
    [SerializeField]
    private float fixWidth = 2.0f;
    [SerializeField]
    private float fixHeight = 3.0f;
    [SerializeField]
    private float adHeight = 50f;
    [SerializeField]
    private Gravity gravity = Gravity.BOTTOM;

    // Use this for initialization
    void Awake ()
    {
	    if(showAds)
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                // Scales by the density bucket over a 160 baseline, so 50 at the 320 bucket
                // becomes 100 pixels.
                adHeight *= GetDpi() / 160f;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                adHeight *= 2f;
            }
            else
            {
                // Platforms other than Android and iPhone reserve no ad space.
                adHeight = 0f;
            }
        }
        else
        {
            adHeight = 0f;
        }

        var cam = GetComponent<Camera> ();
        cam.rect = CalcAspect (fixWidth, fixHeight);
    }

    void Start ()
    {
    }

    void Update ()
    {
    }

    public Rect CalcAspect(float width, float height)
    {
        var nowh = Screen.height;
        var noww = Screen.width;
        var adj_h = nowh - adHeight;
        var adj_aspect = noww / adj_h;

        var fix_aspect = width / height;
        var rect_h = adj_h / nowh;
        var adh_rate = adHeight / nowh;
        var diff = 0f;
        var rect = new Rect (0, 0, 1, 1);

        // Height shrinks only when the fixed aspect is wider than the space left; otherwise the
        // viewport fills the remaining height. Example: 1080x1920 with 100 ad pixels gives
        // adj_aspect≈0.593 against fix_aspect≈0.667, so adj_h=1620, rect_h≈0.844, adh_rate≈0.052
        // and diff≈0.052.
        if (fix_aspect > adj_aspect)
        {
            adj_h = noww / fix_aspect;
            rect_h = adj_h / nowh;
            diff = (1 - (rect_h + adh_rate)) / 2;
        }
        if(gravity == Gravity.BOTTOM)
        {
            // Bottom gravity lifts the viewport above the reserved ad strip.
            rect.y = diff + adh_rate;
        }
        else
        {
            rect.y = diff;
        }
        rect.height = rect_h;
        return rect;
    }

    /// <summary>
    /// Rounds Screen.dpi up to the next standard density bucket, so 300 becomes 320. A value of 120
    /// or less, including 0, becomes 120.
    /// </summary>
    float GetDpi()
    {
        var dpi = Screen.dpi;
        if (dpi > 320) {
            dpi = 480;
        } else if (dpi > 240) {
            dpi = 320;
        } else if (dpi > 213) {
            dpi = 240;
        } else if (dpi > 160) {
            dpi = 213;
        } else if (dpi > 120) {
            dpi = 160;
        } else {
            dpi = 120;
        }
        return dpi;
    }
}
