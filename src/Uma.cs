/*
 * Drives a wandering creature sprite that chases queued ThrowCapsule objects, eats them for
 * experience and levels up. Awake restores the level and exp from SaveDataManager, and Start
 * begins the TimerA coroutine. Every 0.1 s, TimerA locks onto the nearest queued capsule, steps
 * the eating sprite frames, and starts a new DOTween sequence once the last one has finished.
 * StartDOScale picks the sequence from lvUpFlag and eatingStep: the level-up show, a random wander
 * hop, a hop toward the target, or an idle squash. The final callback of each sequence clears
 * isPlayedAnimation, and that is what lets TimerA start the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.SocialPlatforms;

public class Uma : MonoBehaviour
{
    /// <summary>
    /// Movement mode read by StartDOScale and TimerA: Haikai wanders randomly, LockOn hops toward
    /// target, and Eating plays the mouth frames until the capsule is consumed.
    /// </summary>
    private enum EatingStep
    {
        Haikai,
        LockOn,
        Eating,
    }

    [SerializeField]
    private GameObject evolveEffectObject;

    [SerializeField]
    private GameObject lvUpPopup;

    /// <summary>
    /// The three frames of the current level, loaded by UpdateStatus; index selects which one
    /// UpdateSprite shows.
    /// </summary>
    Sprite[] sprites = new Sprite[3];

    bool isActive;
    bool isPlayedAnimation;
    Vector2 fieldSize = Vector2.zero;
    SpriteRenderer spriteRenderer;
    int index;
    Sequence sequence;
    ThrowCapsule target = null;
    /// <summary>
    /// Capsules waiting to be eaten, filled through AddTarget and drained one at a time by TimerA.
    /// </summary>
    List<ThrowCapsule> targets = new List<ThrowCapsule>();
    EatingStep eatingStep = EatingStep.Haikai;
    /// <summary>
    /// Tick counter that makes each eating frame last two TimerA ticks, about 0.2 s.
    /// </summary>
    int animationWait = 0;

    int lv = 0;
    int exp = 0;
    int maxLv;
    UmaData umaData;

    /// <summary>
    /// Set by UpdateExp when the exp bar fills, and consumed by the next StartDOScale to play the
    /// level-up sequence instead of a normal hop.
    /// </summary>
    bool lvUpFlag;

    float lvSliderValue;

    void Awake()
    {
        MySingletonMonoBehaviour<UmaManager>.Instance._Uma = this;
        // Saved values default to level 1 and 0 exp on a first run; umaData must match lv before
        // UpdateExp uses its Exp threshold.
        lv = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("umaLv", 1);
        exp = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetInt("umaExp", 0);
        umaData = MySingletonMonoBehaviour<UmaManager>.Instance.GetUmadata(lv);
        maxLv = MySingletonMonoBehaviour<UmaManager>.Instance.MaxUmaLv;

        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The creature always starts at the origin; StartDOScale keeps later hops inside half of
        // fieldSize horizontally.
        fieldSize = MySingletonMonoBehaviour<UmaManager>.Instance.FieldSize;
        transform.position = Vector3.zero;
        UpdateSortingOrder();
        UpdateExp();
        UpdateStatus(lv);
        isActive = true;
        StartCoroutine(TimerA());
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// True once lv reaches or passes maxLv, for example lv 10 with maxLv 10.
    /// </summary>
    public bool IsLvMax
    {
        get
        {
            if (lv < maxLv)
            {
                return false;
            }
            return true;
        }
    }
    public int Lv
    {
        get
        {
            return lv;
        }
    }
    public float LvSliderValue
    {
        get
        {
            return lvSliderValue;
        }
    }
    /// <summary>
    /// Resetting Exp through the property runs UpdateExp again; by this point UpdateStatus(lv + 1)
    /// has already loaded the new level's umaData, so the new threshold applies.
    /// </summary>
    public void LvUP()
    {
        lv++;
        MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("umaLv", lv);
        Exp = 0;
    }
    public int Exp
    {
        get
        {
            return exp;
        }
        set
        {
            exp = value;
            UpdateExp();
        }
    }
    /// <summary>
    /// Fraction of the level range reached, e.g. lv 3 with maxLv 10 gives 0.3.
    /// </summary>
    public float CompleteRate
    {
        get
        {
            return (float)lv / maxLv;
        }
    }
    void UpdateExp()
    {
        // Exp is clamped to the level's threshold, so extra points gained after the bar fills are
        // dropped.
        if (exp >= umaData.Exp)
        {
            exp = umaData.Exp;
        }
        // Below max level a full bar triggers the level-up, and EatLockFlag stops TimerA from
        // locking onto new capsules meanwhile.
        if (maxLv > lv)
        {
            if (exp == umaData.Exp)
            {
                lvUpFlag = true;
                MySingletonMonoBehaviour<UmaManager>.Instance.EatLockFlag = true;
                index = 0;
            }
            // Bar fill as a fraction, e.g. exp 4 of a threshold of 10 gives 0.4; at max level the
            // bar is shown full.
            lvSliderValue = (float)exp / umaData.Exp;
        }
        else
        {
            lvSliderValue = 1;
        }
        MySingletonMonoBehaviour<SaveDataManager>.Instance.SetInt("umaExp", exp);
    }
    public void AddTarget(ThrowCapsule target)
    {
        targets.Add(target);
    }
    void UpdateSortingOrder()
    {
        // Order follows the y position, so objects lower on screen draw in front, with an offset
        // of 5 below the manager's value.
        spriteRenderer.sortingOrder = MySingletonMonoBehaviour<UmaManager>.Instance.SortingOrder(transform.position.y) - 5;
    }
    /// <summary>
    /// Runs for the object's lifetime at 0.1 s per tick, handling target selection, the eating
    /// frames and restarting finished animations.
    /// </summary>
    IEnumerator TimerA()
    {
        while (true)
        {
            if (isActive)
            {
                // A new target is chosen only when none is held, eating is not locked and the
                // level is below max.
                if (target == null && !MySingletonMonoBehaviour<UmaManager>.Instance.EatLockFlag && Lv < maxLv)
                {
                    if (targets.Count > 0)
                    {
                        // Starting at 1000 means nearestIndex stays 0 when every capsule is
                        // farther away, so the first queued one is taken.
                        float distance = 1000;
                        int nearestIndex = 0;
                        for (int i = 0; i < targets.Count; i++)
                        {
                            Vector2 value = targets[i].transform.position - transform.position;
                            if (distance > value.magnitude)
                            {
                                distance = value.magnitude;
                                nearestIndex = i;
                            }
                        }
                        target = targets[nearestIndex];
                        targets.RemoveAt(nearestIndex);
                        eatingStep = EatingStep.LockOn;
                        // The running hop is killed so the LockOn sequence starts at once instead
                        // of waiting for the wander to finish.
                        sequence.Kill();
                        StartDOScale();
                    }
                }
                else if (eatingStep == EatingStep.Eating)
                {
                    // Trace from index 0: the sprite goes 0, 2, 1, 2 on every second tick, and the
                    // capsule is finished on the third frame change, about 0.5 s after eating
                    // starts.
                    if (animationWait > 0)
                    {
                        animationWait--;
                    }
                    else
                    {
                        animationWait = 1;
                        if (index == 0)
                        {
                            //口を開ける
                            index = 2;
                        }
                        else if (index == 2)
                        {
                            //口を閉じる
                            index = 1;
                        }else
                        {
                            //口をもぐもぐする
                            index = 2;

                            //何かを食べ終わった
                            int expInc = 1;
                            MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_eat");
                            // Going back to Haikai makes the next StartDOScale reset the sprite to
                            // frame 0 and wander again.
                            eatingStep = EatingStep.Haikai;
                            Exp += expInc;
                            MySingletonMonoBehaviour<UmaManager>.Instance.CreateNumbersEffect(expInc, "exp",transform.position);
                            MySingletonMonoBehaviour<UmaManager>.Instance.AddEatCount();
                            target.Destroy();
                            target = null;
                        }
                        UpdateSprite();
                    }

                }
                // A new sequence starts only after the previous one's last OnComplete has cleared
                // the flag.
                if (!isPlayedAnimation)
                {
                    StartDOScale();
                }
                UpdateSortingOrder();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    void StartDOScale()
    {
        isPlayedAnimation = true;
        sequence = DOTween.Sequence();
        // A random unit step for the wander hop; the LockOn and Eating branches replace it.
        Vector2 deltaValue = new Vector2(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f);
        deltaValue = deltaValue.normalized;
        Vector3 pos = transform.position;
        // Each axis is mirrored if the step would leave the field, e.g. x 2.8 plus 0.5 with a
        // field width of 6 exceeds 3, so the step becomes -0.5.
        if (fieldSize.x / 2 < deltaValue.x + pos.x)
        {
            deltaValue.x *= -1;
        }
        if (fieldSize.x / 2 * -1 > deltaValue.x + pos.x)
        {
            deltaValue.x *= -1;
        }
        //上部のMax
        if (5 < deltaValue.y + pos.y)
        {
            deltaValue.y *= -1;
        }
        //下部Max
        if (-8 > deltaValue.y + pos.y)
        {
            deltaValue.y *= -1;
        }
        // A zero scale is grown back to full size before any other motion.
        if (transform.localScale == Vector3.zero)
        {
            sequence.Append(
                transform.DOScale(new Vector3(1, 1, 1), 0.3f)
                .SetEase(Ease.Linear));
        }
        // The level-up plays as a walk to the origin followed by two 1.5 s shakes, with the sprite
        // swap at the midpoint and the level change at the end.
        if (lvUpFlag)
        {
            lvUpFlag = false;
            sequence.Append(transform.DOMove(Vector2.zero, 0.5f).SetEase(Ease.Linear));
            sequence.Append(
                transform.DOShakeScale(1.5f, 0.5f, 10, 90, true)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Loads the next level's frames and umaData before lv itself is incremented in
                    // the second shake.
                    UpdateStatus(lv + 1);
                    Instantiate(lvUpPopup);
                    MySingletonMonoBehaviour<AudioManager>.Instance.PlaySound("se_fanfare");
                }));
            sequence.Append(
                transform.DOShakeScale(1.5f, 0.5f, 10, 90, true)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // The BookMenu lookups happen only after the level has changed, so StepJump
                    // receives the new lv.
                    LvUP();
                    if (maxLv == Lv)
                    {
                        MySingletonMonoBehaviour<MyDialog>.Instance.Show("おめでとうございます!!\n進化LvがMAXになりました。\n次回アップデートまでカプセルをためてお待ちください。");
                    }
                    MySingletonMonoBehaviour<UmaManager>.Instance.LvUP();
                    Book book = GameObject.Find("BookMenu").GetComponent<Book>();
                    Menu menu = GameObject.Find("BookMenu").GetComponent<Menu>();
                    if (book)
                    {
                        book.StepJump(lv);
                    }
                    if (book)
                    {
                        book.IsActiveNewImage = true;
                    }
                    if (menu)
                    {
                        menu.Show();
                    }
                    isPlayedAnimation = false;
                }));
        }
        else if (eatingStep == EatingStep.Haikai)
        {
            // Leaves any eating frame and returns to frame 0 before wandering.
            if (index != 0)
            {
                index = 0;
                UpdateSprite();
            }
            // A Y rotation of 180 faces the sprite right when the hop goes right.
            if (deltaValue.x > 0)
            {
                sequence.Append(transform.DORotate(new Vector3(0, 180, 0), 0.2f));
            }
            else
            {
                sequence.Append(transform.DORotate(new Vector3(0, 0, 0), 0.2f));
            }
            // A one-second pause, then a squash and stretch before the hop.
            sequence.Append(transform.DOScale(new Vector3(1.1f, 0.9f, 1f), 0.2f).SetEase(Ease.Linear).SetDelay(1));
            sequence.Append(transform.DOScale(new Vector3(1f, 1.1f, 1f), 0.2f).SetEase(Ease.Linear));
            sequence.Append(transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.Linear));
            sequence.Append(
                transform.DOMove(deltaValue, 0.5f)
                .SetEase(Ease.Linear).SetRelative(true)
                .OnComplete(() =>
                {
                    isPlayedAnimation = false;
                }));
        }
        else
        {
            if (target != null)
            {
                deltaValue = target.transform.position - pos;
            }
            else
            {
                deltaValue = Vector2.zero;
            }
            // Each hop is capped at length 1, so a target 2.5 away is reached in hops of 1, 1 and
            // 0.5.
            Vector2 moveDeltaValue = deltaValue;
            if (moveDeltaValue.magnitude > 1)
            {
                moveDeltaValue = deltaValue.normalized * 1;
            }
            if (eatingStep == EatingStep.LockOn)
            {
                if (index != 0)
                {
                    index = 0;
                    UpdateSprite();
                }
                //目標に向かってモジモジする
                if (deltaValue.x > 0)
                {
                    sequence.Append(transform.DORotate(new Vector3(0, 180, 0), 0.1f));
                }
                else
                {
                    sequence.Append(transform.DORotate(new Vector3(0, 0, 0), 0.1f));
                }
                sequence.Append(transform.DOScale(new Vector3(1.1f, 0.9f, 1f), 0.1f).SetEase(Ease.Linear).SetDelay(0.1f));
                sequence.Append(transform.DOScale(new Vector3(1f, 1.1f, 1f), 0.1f).SetEase(Ease.Linear));
                sequence.Append(
                    transform.DOMove(moveDeltaValue, 0.2f)
                    .SetEase(Ease.Linear).SetRelative(true)
                    .OnComplete(() =>
                    {
                        isPlayedAnimation = false;
                        // deltaValue is the distance measured before this hop, so Eating begins on
                        // the round after arrival, when the measured distance is 0.1 or less.
                        if (deltaValue.magnitude <= 0.1f)
                        {
                            eatingStep = EatingStep.Eating;
                            transform.Rotate(new Vector3(0, 0, 0));
                        }
                    }));
            }
            else if (eatingStep == EatingStep.Eating)
            {
                // While eating, the body only squashes in place; TimerA advances the frames and
                // ends the meal.
                sequence.Append(transform.DOScale(new Vector3(1.1f, 0.9f, 1f), 0.2f).SetEase(Ease.Linear).SetDelay(1));
                sequence.Append(transform.DOScale(new Vector3(1f, 1.1f, 1f), 0.2f).SetEase(Ease.Linear));
                sequence.Append(
                    transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    isPlayedAnimation = false;
                }));
            }
        }
    }
    void UpdateStatus(int lv)
    {
        index = 0;
        // Sprite names are built from level and frame, e.g. level 2 loads Uma_Lv2_00000 through
        // Uma_Lv2_00002.
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = MySingletonMonoBehaviour<SpritesManager>.Instance.LoadSprite("Uma_Lv" + lv + "_0000" + i);
        }
        CreateEffectInstance();
        UpdateSprite();

        // umaData follows the level passed in, which can be one ahead of lv during the level-up
        // show.
        umaData = MySingletonMonoBehaviour<UmaManager>.Instance.GetUmadata(lv);
    }
    void UpdateSprite()
    {
        // index must stay between 0 and 2 to match the three loaded frames.
        spriteRenderer.sprite = sprites[index];
    }

    public void CreateEffectInstance()
    {
        //エフェクトを再生
        GameObject effect = Instantiate(evolveEffectObject);
        Vector3 pos = base.gameObject.transform.position;
        // The effect is placed a third of the sprite's height above its pivot.
        pos.y += spriteRenderer.bounds.size.y / 3;
        effect.transform.position = pos;
    }




}
