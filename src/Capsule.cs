/*
 * Animates a prize capsule through a click-driven sequence. Show drops it into place, and the
 * first click lifts it out through a door onto subCanvas. The second click shakes it and then
 * cracks it open, revealing either an item with rarity effects or, for the ad overload, a dialog
 * on the owning Device. The third click closes it and destroys it. isActive blocks clicks while a
 * step is animating, and delayed EndAction calls clear it. The subCanvas, door and device given to
 * Show are kept for the later steps.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;

public class Capsule : MonoBehaviour
{
    [SerializeField]
    private Image upperBack;
    [SerializeField]
    private Image upperFront;
    [SerializeField]
    private Image bottomBack;
    [SerializeField]
    private Image bottomFront;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Image baseImage;

    /// <summary>
    /// Both arrays are indexed with one random index sized from bottomBackSprites, so the front
    /// array must be at least as long.
    /// </summary>
    [SerializeField]
    private Sprite[] bottomBackSprites = new Sprite[4];
    [SerializeField]
    private Sprite[] bottomFrontSprites = new Sprite[4];

    [SerializeField]
    private TurnLight turnLight;  // 光
    [SerializeField]
    private ParticleSystem lightParticle;
    [SerializeField]
    private BaseAspect baseAspect;
    private ParticleSystem confettiParticle;  // 紙吹雪エフェクト

    [SerializeField]
    private GameObject newEffect;  // New!のエフェクト
    private ZoomAnimation newPop;  // ポップ

    [SerializeField]
    private RectTransform infoViewObject;  // 説明view
    private RectTransform infoViewInstance;

    private bool isActive;
    private bool isNew;

    private GameObject subCanvas;  // カプセルを移動させる用
    /// <summary>
    /// 0 runs Take, 1 runs Shake and 2 runs Close; any later value ignores clicks.
    /// </summary>
    private int stepNo;  // どこまで動いたか
    private RectTransform door;  // カプセルに被さる上側
    private RarityType rarity;
    private Vector3 defaultPosition;
    private RarityMessage rarityMessage;
    private Vector2 itemDefaultSize;
    private Device device;  // 親

    private bool adFlag;

    private RectTransform rectTransform;

    void Awake()
    {
        this.isActive = false;
        defaultPosition = transform.localPosition;
        // Starts 150 units above its resting place so Show can drop it down.
        transform.localPosition = new Vector3(defaultPosition.x, defaultPosition.y + 150, defaultPosition.z);

        // Item and base begin black; SetCapsuleAlphaValue later brightens them as the shell fades.
        itemImage.color = new Color(0, 0, 0, 1);
        baseImage.color = new Color(0, 0, 0, 1);
        rarityMessage = GameObject.Find("RarityMessage").GetComponent<RarityMessage>();
        confettiParticle = GameObject.Find("ConfettiParticle").GetComponent<ParticleSystem>();
        newPop = GameObject.Find("NewPop").GetComponent<ZoomAnimation>();

        // Reference size for SetItemScaleValue, measured before any tween resizes the images.
        itemDefaultSize = itemImage.rectTransform.rect.size;

        stepNo = 0;

        rectTransform = GetComponent<RectTransform>();

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// This overload skips item, rarity and info view, so Shake continues with OpenAd rather than
    /// OpenItem.
    /// </summary>
    public void Show(Device device, GameObject subCanvas, RectTransform door)
    {
        this.adFlag = true;

        this.isActive = true;
        this.device = device;
        this.subCanvas = subCanvas;
        this.door = door;

        float duration = 1.0f;

        // Random.Range with ints excludes the upper bound, so this gives 0 to Length-1.
        int random = Random.Range(0, this.bottomBackSprites.Length);
        bottomBack.sprite = bottomBackSprites[random];
        bottomFront.sprite = bottomFrontSprites[random];

        rectTransform.DOLocalMove(defaultPosition, duration).SetEase(Ease.OutBounce);
        // EndAction fires when the drop tween ends, so clicks wait until the capsule has landed.
        Invoke("EndAction", duration);

        // The ad variant never sets an item, rarity or info view, so nothing may read them on this
        // path.
        baseImage.enabled = false;
        // 効果音
        DarkTonic.MasterAudio.MasterAudio.PlaySound("se_fall");
    }

    public void Show(Device device, bool isNew, Item item, GameObject subCanvas, RectTransform door)
    {
        this.adFlag = false;

        this.isActive = true;
        this.device = device;
        this.isNew = isNew;
        this.subCanvas = subCanvas;
        this.door = door;
        this.rarity = item.Rarity;

        float duration = 1.0f;

        int random = Random.Range(0, this.bottomBackSprites.Length);
        bottomBack.sprite = bottomBackSprites[random];
        bottomFront.sprite = bottomFrontSprites[random];

        rectTransform.DOLocalMove(defaultPosition, duration).SetEase(Ease.OutBounce);
        Invoke("EndAction", duration);

        this.itemImage.sprite = SpritesManager.Instance.LoadSprite(item.SpriteName);
        this.baseImage.sprite = GameManager.Instance.GetBaseSprite(this.rarity);

        // ハート付きだったらハートをつける
        if (baseAspect)
        {
            baseAspect.UpdateSourceImage();
        }

        // 効果音
        DarkTonic.MasterAudio.MasterAudio.PlaySound("se_fall");

        // アイテムの情報View
        this.infoViewInstance = Instantiate(this.infoViewObject);
        // Passing false keeps the prefab's local layout under subCanvas.
        this.infoViewInstance.SetParent(subCanvas.transform, false);
        InfoView infoView = this.infoViewInstance.GetComponent<InfoView>();
        infoView.UpdateText(item);

    }

    void Take()
    {
        this.isActive = true;

        float duration = 0.8f;
        float time1 = duration * 0.1f;  // ドアが開いてる時間
        float time2 = duration * 0.9f;  // カプセルを拾う時間
        float time3 = duration * 0.1f;  // ドアが閉まる

        // Target is the grandparent's world position, read before ChangeParent moves the capsule.
        Vector3 position = transform.parent.transform.parent.transform.position;

        // ドアが開く
        Sequence seq = DOTween.Sequence();
        // Door squashes to 0.1 height over 0.08 s, then after a further 0.08 s delay reopens over
        // 0.08 s. The capsule travels and grows to 2.5x over 0.72 s after the 0.08 s delay.
        seq.Append(door.DOScale(new Vector3(1.0f, 0.1f, 1.0f), time1).SetEase(Ease.Linear));
        seq.Append(door.DOScale(new Vector3(1.0f, 1.0f, 1.0f), time3).SetEase(Ease.Linear).SetDelay(time1));

        // カプセルを手でつかんで常設画面の中央へ移動
        rectTransform.DOMove(position, time2).SetEase(Ease.Linear).SetDelay(time1);
        rectTransform.DOScale(Vector3.one * 2.5f, time2).SetEase(Ease.Linear).SetDelay(time1);

        // Reparents at 0.08 s, just as the travel starts; EndAction at 0.8 s allows the next
        // click.
        Invoke("ChangeParent", time1);
        Invoke("EndAction", duration);

        // 効果音
        AudioManager.Instance.PlaySound("se_take");
    }

    void ChangeParent()
    {
        // 親を変更
        transform.SetParent(subCanvas.transform, true);
        // First sibling draws behind the other subCanvas children, such as the info view made in
        // Show.
        transform.SetAsFirstSibling();
    }

    void Shake()
    {
        float duration = 1.4f;

        this.isActive = true;

        // ドキドキするSE
        if (GameManager.Instance.UseJaanSe)
        {
            AudioManager.Instance.PlaySound("se_shake");
        }

        // カプセルを振動
        rectTransform.DOShakePosition(duration - 0.5f, 20.0f);

        // カプセルを何回か大きくなったり小さくなったりさせる
        rectTransform.DOPunchScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f, 3, 1.0f).SetDelay(duration - 0.5f);

        if (adFlag)
        {
            Invoke("OpenAd", duration);
        }
        else
        {
            Invoke("OpenItem", duration);
        }
    }

    void OpenItem()
    {

        // Recentres horizontally at 10% of the parent's height, because Take and Shake leave it
        // displaced.
        float height = transform.parent.GetComponent<RectTransform>().rect.height;
        gameObject.transform.localPosition = new Vector3(
           0,
           height * 0.1f,
           0
       );

        // With 1.4 s: halves separate over 0.56 s, the flash and smoke start at 0.7 s, and the
        // shell fade begins at 1.4 s and lasts 0.84 s.
        float duration = 1.4f;
        float upperMoveForward = duration * 0.8f;
        float capsuleFadeout = duration * 0.6f;
        float flashTime = duration * 0.5f;
        float bottomMoveForward = duration * 0.4f;

        Vector3 upDir = new Vector3(0, 512, defaultPosition.z);
        Vector3 downDir = new Vector3(0, -512, defaultPosition.z);

        // 蓋が上にずれる
        RectTransform urt = this.upperBack.gameObject.GetComponent<RectTransform>();
        RectTransform urt2 = this.upperFront.gameObject.GetComponent<RectTransform>();
        RectTransform brt = this.bottomBack.gameObject.GetComponent<RectTransform>();
        RectTransform brt2 = this.bottomFront.gameObject.GetComponent<RectTransform>();
        // Halves move to fixed local offsets of ±512, so they leave the capsule whatever its
        // current scale.
        urt.DOLocalMove(upDir, bottomMoveForward).SetEase(Ease.Linear);
        urt2.DOLocalMove(upDir, bottomMoveForward).SetEase(Ease.Linear);
        brt.DOLocalMove(downDir, bottomMoveForward).SetEase(Ease.Linear);
        brt2.DOLocalMove(downDir, bottomMoveForward).SetEase(Ease.Linear);

        float value = 1.0f;
        // Grows the base image from 1x to 3x its reference size over 0.56 s, starting at 0.7 s and
        // ending at 1.26 s.
        DOTween.To(() => value, n => value = n, 3.0f, bottomMoveForward)
        .SetDelay(flashTime)
        .OnUpdate(() =>
        {
            SetItemScaleValue(value);
        });
        // アイテムの説明画面を表示
        this.infoViewInstance.GetComponent<InfoView>().Show();
        // 光
        this.turnLight.Show(flashTime);
        // Fading the shell from 1 to 0 also turns the item and base from black to white.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", capsuleFadeout, "onupdate", "SetCapsuleAlphaValue", "delay", duration));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", flashTime, "onupdate", "SetSmokeAlphaValue", "delay", flashTime));
        this.lightParticle.Play();

        // こんふぉてぃ
        if (this.rarity == RarityType.CRare)
        {
        }
        else if (this.rarity == RarityType.BRare)
        {
            this.confettiParticle.Play();
        }
        else if (this.rarity == RarityType.ARare)
        {
            this.confettiParticle.Play();
        }
        else if (this.rarity == RarityType.SRare)
        {
            this.confettiParticle.Play();
        }

        // newのエフェクト
        if (this.isNew)
        {
            GameObject explosionObj = Instantiate(this.newEffect);
            explosionObj.transform.position = this.gameObject.transform.position;
            this.newPop.Show();
        }

        // 効果音
        DarkTonic.MasterAudio.MasterAudio.PlaySound("se_new", 1.0f, 1.0f, upperMoveForward);

        // レア度を表示
        this.rarityMessage.Show(rarity, flashTime);

        // ツイートボタンを表示
        GameManager.Instance.ShowTweetButton();

        // Third click becomes possible at 2.4 s, after the shell fade ends at 2.24 s.
        Invoke("EndAction", duration + 1.0f);

        // 効果音
        if (GameManager.Instance.UseJaanSe)
        {
            AudioManager.Instance.PlaySound("se_fanfare", upperMoveForward);
        }
        else
        {
            AudioManager.Instance.PlaySound("se_paca");
        }
    }

    void OpenAd()
    {

        // Halves separate over 0.56 s and the base image shrinks to zero over 0.28 s.
        float duration = 1.4f;
        float moveForward = duration * 0.4f;
        float fadeout = duration * 0.2f;

        Vector3 upDir = new Vector3(0, 512, defaultPosition.z);
        Vector3 downDir = new Vector3(0, -512, defaultPosition.z);

        // 蓋が上にずれてどっかに消える
        iTween.MoveTo(this.upperBack.gameObject, iTween.Hash("position", upDir, "easeType", iTween.EaseType.linear, "time", moveForward, "isLocal", true));
        iTween.MoveTo(this.upperFront.gameObject, iTween.Hash("position", upDir, "easeType", iTween.EaseType.linear, "time", moveForward, "isLocal", true));
        iTween.MoveTo(this.bottomBack.gameObject, iTween.Hash("position", downDir, "easeType", iTween.EaseType.linear, "time", moveForward, "isLocal", true));
        iTween.MoveTo(this.bottomFront.gameObject, iTween.Hash("position", downDir, "easeType", iTween.EaseType.linear, "time", moveForward, "isLocal", true));

        // カタログの詳細情報が徐々に消える
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", fadeout, "easeType", iTween.EaseType.linear, "onupdate", "SetItemScaleValue"));

        // The object is destroyed after 2.5 s, before this 2.9 s EndAction can clear isActive, so
        // the third click never reaches Close on this path.
        Invoke("EndAction", duration + 1.5f);
        GameManager.Instance.IsShowCapsule = false;

        device.ShowDialog();
        Destroy(this.gameObject, 2.5f);
    }

    void Close()
    {

        // isActive is never cleared again, so no click is handled after Close.
        this.isActive = true;

        float duration = 1.0f;

        this.turnLight.Close();
        // Shrinks to zero over 0.8 s after 0.2 s, finishing at 1 s, before the 1.5 s Destroy.
        iTween.ScaleTo(this.gameObject,
        iTween.Hash("scale", Vector3.zero, "time", duration * 0.8f, "delay", duration * 0.2f)
        );

        if (this.isNew)
        {
            this.newPop.Close();
        }

        // Runs the smoke value from 0 to 1, fading its alpha from 0.5 back to 0 over 1 s.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", duration, "onupdate", "SetSmokeAlphaValue"));

        // アイテムの説明viewを徐々に消す
        this.infoViewInstance.GetComponent<InfoView>().Close();

        // 光
        this.lightParticle.startLifetime = 0.1f;
        // Particles get a 0.1 s lifetime before stopping, and the particle object is removed after
        // 0.2 s.
        this.lightParticle.Stop();
        Destroy(this.lightParticle.gameObject, 0.2f);

        // こんふぉてぃ
        this.confettiParticle.Stop();

        GameManager.Instance.IsShowCapsule = false;
        Destroy(this.gameObject, 1.5f);

        this.device.UpdateInfo();
        GameManager.Instance.AddTotalPlayCount();
        GameManager.Instance.CloseTweetButton();

        // 効果音
        AudioManager.Instance.PlaySound("se_take");
    }

    // カプセルをクリックした時の処理
    public void OnClick()
    {
        // Clicks during any running step are dropped rather than queued.
        if (!this.isActive)
        {
            if (this.stepNo == 0)
            {  // 1回目

                stepNo++;
                this.Take();
            }
            else if (this.stepNo == 1)
            {
                stepNo++;
                this.Shake();
            }
            else if (this.stepNo == 2)
            {
                stepNo++;
                this.Close();
            }
        }
    }

    public void EndAction()
    {
        this.isActive = false;
    }

    private void SetCapsuleAlphaValue(float value)
    {
        // At value 0.25 the shell alpha is 0.25 and the item and base are grey at 0.75. At 0 the
        // shell is invisible and the item is full white.
        float reversedValue = 1.0f - value;

        Color capsuleColor = new Color(1.0f, 1.0f, 1.0f, value);  // カプセルは最後からだんだん透過させる
        this.upperBack.color = capsuleColor;
        this.upperFront.color = capsuleColor;
        this.bottomBack.color = capsuleColor;
        this.bottomFront.color = capsuleColor;
        this.itemImage.color = new Color(reversedValue, reversedValue, reversedValue, 1.0f);
        this.baseImage.color = new Color(reversedValue, reversedValue, reversedValue, 1.0f);
    }

    private void SetSmokeAlphaValue(float value)
    {
        // Value 0 gives smoke alpha 0.5 and value 1 gives 0.
        float smokeValue = 0.5f - (0.5f * value);
        GameManager.Instance.Smoke.color = new Color(0.0f, 0.0f, 0.0f, smokeValue);
    }

    private void SetItemScaleValue(float value)
    {
        // Resizes baseImage, not itemImage, relative to itemImage's size from Awake.
        this.baseImage.rectTransform.sizeDelta = this.itemDefaultSize * value;
    }
}
