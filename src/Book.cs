/*
 * Shows one page per level, numbered 1 to maxLv from UmaManager, and pages through them with
 * wrap-around. UpdateBook redraws the name, note, page counter and picture for lv, and reveals
 * more of a page the closer it is to UmaManager.Instance._Uma.Lv. The forward and back properties
 * are driven by button press and release: holding a button repeats steps in Update, and releasing
 * it takes one more step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Book : MonoBehaviour
{
    /// <summary>
    /// Current page, 1-based. StepJump clamps it, while StepForward and StepBack wrap it, so it
    /// stays within 1..maxLv once Start has read maxLv.
    /// </summary>
    private int lv = 1;
    private Image image;
    private TextMeshProUGUI nameText;
    private TextMeshProUGUI noteText;
    private TextMeshProUGUI pageText;
    private Image newImage;
    /// <summary>
    /// Frame 0 is the resting picture and frames 1 and 2 alternate in TimerA. UpdateSprite reloads
    /// all three for the current page.
    /// </summary>
    private Sprite[] sprites = new Sprite[3];  // アニメーション用

    private int maxLv;
    private bool isActiveForward;
    private bool isActiveBack;
    /// <summary>
    /// Set when the New image is shown and cleared only by Close.
    /// </summary>
    private bool isLvUpView;

    private float passedTime;

    private void Awake()
    {
        this.image = GameObject.Find("UmaImage").GetComponent<Image>();
        this.nameText = GameObject.Find("NameText").GetComponent<TextMeshProUGUI>();
        this.noteText = GameObject.Find("BookNoteText").GetComponent<TextMeshProUGUI>();
        this.pageText = GameObject.Find("PageText").GetComponent<TextMeshProUGUI>();
        this.newImage = GameObject.Find("NewImage").GetComponent<Image>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        maxLv = UmaManager.Instance.MaxUmaLv;
        this.newImage.color = new Color(1, 1, 1, 0);
        this.UpdateBook();
    }

    // Update is called once per frame
    private void Update()
    {
        if (isActiveForward || isActiveBack)
        {
            this.passedTime += Time.deltaTime;
            // Auto-repeat: the first step comes after holding for over 1 s. passedTime then
            // restarts at 0.9, so each further step follows about 0.1 s later.
            if (this.passedTime > 1.0f)
            {
                this.passedTime = 0.9f;
                if (this.isActiveForward)
                {
                    this.StepForward();
                }
                if (this.isActiveBack)
                {
                    this.StepBack();
                }
            }
        }
        else
        {
            // Resetting here makes the next hold wait a full second again.
            this.passedTime = 0.0f;
        }
    }


    public bool IsActiveNewImage
    {
        set
        {
            if (value)
            {
                this.newImage.color = new Color(1, 1, 1, 1);
                this.isLvUpView = true;
            }
            else
            {
                this.newImage.color = new Color(1, 1, 1, 0);
            }
        }
    }


    /// <summary>
    /// Clamps instead of wrapping: with maxLv 10, a request for 12 shows page 10 and a request for
    /// 0 shows page 1. Unlike stepping, it plays no sound and leaves the New image as it is.
    /// </summary>
    public void StepJump(int lv)
    {
        if (lv < 1)
        {
            lv = 1;
        }
        if (lv > maxLv)
        {
            lv = maxLv;
        }
        this.lv = lv;
        this.UpdateBook();
    }

    public bool IsActiveForward
    {

        get
        {
            return isActiveForward;
        }
        set
        {
            this.isActiveForward = value;
            // Every assignment of false takes one step, so a tap (true then false) advances one
            // page, and releasing after auto-repeat adds one more.
            if (!this.isActiveForward)
            {
                this.StepForward();
            }
        }
    }

    public bool IsActiveBack
    {
        get
        {
            return isActiveBack;
        }
        set
        {
            this.isActiveBack = value;
            if (!this.isActiveBack)
            {
                this.StepBack();
            }
        }
    }
    private void StepBack()
    {
        AudioManager.Instance.PlaySound("se_click");
        if (this.lv > 1)
        {
            this.lv--;
        }
        else
        {
            this.lv = maxLv;
        }
        this.IsActiveNewImage = false;
        this.UpdateBook();
    }

    private void StepForward()
    {
        AudioManager.Instance.PlaySound("se_click");
        if (this.lv < maxLv)
        {
            this.lv++;
        }
        else
        {
            this.lv = 1;
        }
        this.IsActiveNewImage = false;
        this.UpdateBook();
    }

    public void StartAnimation()
    {
        // Animates only unlocked pages, whose frames UpdateBook has already loaded.
        if (this.lv <= UmaManager.Instance._Uma.Lv)
        {
            StartCoroutine(TimerA());
        }
    }

    public void Close()
    {
        this.IsActiveNewImage = false;
        // Releases the lock only if the New image was shown since the last Close.
        if (this.isLvUpView)
        {
            UmaManager.Instance.EatLockFlag = false;
        }
        this.isLvUpView = false;
    }

    /// <summary>
    /// Plays frames 1 and 2 three times at 0.2 s each, with one sound per cycle, then returns to
    /// frame 0. That is seven waits, about 1.4 s in all.
    /// </summary>
    IEnumerator TimerA()
    {
        for (int j = 0; j < 3; j++)
        {
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(0.2f);
                this.image.sprite = this.sprites[i + 1];
            }
            AudioManager.Instance.PlaySound("se_eat");
        }
        yield return new WaitForSeconds(0.2f);
        this.image.sprite = this.sprites[0];
    }

    private void UpdateBook()
    {
        UmaData umaData = UmaManager.Instance.GetUmadata(this.lv);
        this.nameText.SetText(umaData.Name);
        this.noteText.SetText("？？？？？？");
        this.pageText.SetText(lv + "/" + maxLv);
        // With _Uma.Lv at 3, pages 1 to 3 show the note and the picture in colour. Page 4 shows a
        // black silhouette with the note still hidden, and pages 5 and on show no picture.
        if (this.lv <= UmaManager.Instance._Uma.Lv)
        {
            this.noteText.SetText(umaData.Note);
            this.UpdateSprite();
            this.image.sprite = this.sprites[0];
            this.image.color = Color.white;
        }
        else if (this.lv <= UmaManager.Instance._Uma.Lv + 1)
        {
            this.UpdateSprite();
            this.image.sprite = this.sprites[0];
            this.image.color = Color.black;
        }
        else
        {
            this.image.sprite = null;
        }


        // Sprites wider than 128 px are shown at full scale and smaller ones at 0.6. With no
        // sprite, the image is scaled to zero.
        if (this.image.sprite)
        {
            float scale = 0.6f;
            if (this.sprites[0].rect.size.x > 128)
            {
                scale = 1.0f;
            }
            this.image.transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            this.image.transform.localScale = Vector3.zero;
        }

    }

    private void UpdateSprite()
    {
        for (int i = 0; i < this.sprites.Length; i++)
        {
            // For page 4 this loads Uma_Lv4_00000, Uma_Lv4_00001 and Uma_Lv4_00002.
            this.sprites[i] = SpritesManager.Instance.LoadSprite("Uma_Lv" + this.lv + "_0000" + i);
        }

    }

}
