/*
 * Makes a sprite act as a button. Pressing tints and shrinks it, releasing restores its color and
 * scale, and an optional sound plays on press. A non-momentary button toggles between the normal
 * and pressed sprites on each press. A momentary one shows the pressed sprite only while held.
 * IsPressed lets other code read or force the state.
 */
using UnityEngine;

public class MyButton : MonoBehaviour
{
    [SerializeField]
    private Vector2 defaultScale = Vector2.one;

    [SerializeField]
    private Vector2 pressingScale = Vector2.one * 0.95f;

    [SerializeField]
    private Color downColor = Color.gray;

    [SerializeField]
    private Color upColor = Color.white;

    [SerializeField]
    private AudioClip audioClip;

    [SerializeField]
    private Sprite normalSprite;

    [SerializeField]
    private Sprite pressedSprite;

    [SerializeField]
    private bool isMomentarySwitch;

    private AudioSource audioSource;

    private SpriteRenderer spriteRenderer;

    private bool isPressed;

    [SerializeField]
    private bool playSe = true;

	void Awake()
    {
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

		// The AudioSource exists only when playSe is set, and PlaySound needs it, so OnMouseDown
		// checks playSe as well.
		if(playSe)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }
	}

	// Use this for initialization
	void Start ()
    {
	    // Without a pressed sprite the normal one is used, so the sprite is never swapped to null.
	    if(pressedSprite == null)
        {
            pressedSprite = normalSprite;
        }
	}

    // Update is called once per frame
    void Update ()
    {
    }

	void OnMouseDown ()
    {
        spriteRenderer.color = downColor;
        transform.localScale = pressingScale;

        // Toggle rule: the next press releases a pressed non-momentary button; every other case
        // becomes pressed.
        if( !isMomentarySwitch && isPressed)
        {
            isPressed = false;
            spriteRenderer.sprite = normalSprite;
        }
        else
        {
            isPressed = true;
            spriteRenderer.sprite = pressedSprite;
        }

        if(playSe)
        {
            PlaySound();
        }
	}

	void OnMouseUp ()
    {
        spriteRenderer.color = upColor;
        transform.localScale = defaultScale;

        // Only momentary switches revert on release; toggles keep their state.
        if( isMomentarySwitch)
        {
            isPressed = false;
            spriteRenderer.sprite = normalSprite;
        }
	}

    //サウンドを再生します。
    void PlaySound() { audioSource.PlayOneShot(audioClip); }
    
    //タッチされているか取得、設定します。
    public bool IsPressed
    { 
        get{return isPressed;}

        // The setter also swaps the sprite, so callers need not touch the renderer.
        set
        {
            isPressed = value;

            if(!isPressed)
            {
                spriteRenderer.sprite = normalSprite;
            }
            else
            {
                spriteRenderer.sprite = pressedSprite;
            }
        }
    }
}
