/*
 * A singleton message dialog that queues requests and shows them one at a time. Each Show overload
 * appends to four parallel lists (message, callback, type, delay) and calls UpdateMessage, which
 * shows the entry at index only while no dialog is open. Ok and Cancel call the current callback
 * with true or false, then FadeOut schedules UpdateMessage 0.7 s later. That call shows the next
 * entry or, when none remain, clears the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class MyDialog : MySingletonMonoBehaviour<MyDialog>
{
    public delegate void DialogCallback(bool result);

    private Camera dialogCamera;
    private GameObject okButton;
    private GameObject cancelButton;
    private TextMeshProUGUI messageText;
    private Image backgroundImage;
    private GameObject dialogObject;
    private GraphicRaycaster graphicRaycaster;

    //ダイアログにコールバックメソッドを設定するための変数
    public DialogCallback callbackMethod;

    private HorizontalLayoutGroup layoutGroup;

    /// <summary>
    /// Entry i in each of these lists belongs to the same request, so they are always added and
    /// cleared together.
    /// </summary>
    List<string> messages = new List<string>();
    List<DialogCallback> callbackMethods = new List<DialogCallback>();
    List<DialogType> types = new List<DialogType>();
    List<float> delayTimes = new List<float>();

    bool isActive;

    /// <summary>
    /// The next entry to show. Earlier entries have already been shown but stay in the lists until
    /// the whole queue drains.
    /// </summary>
    int index;

    private float waitCounter;

    void Awake ()
    {
        // Only the singleton instance keeps this component.
        if(this != MyDialog.Instance){
            Destroy(this);
            return;
        }

        // Objects are found by fixed names and paths, so the scene hierarchy must contain them
        // exactly.
        dialogCamera = GameObject.Find("DialogCamera").GetComponent<Camera>();
        messageText = GameObject.Find("MessageField/MessageText").GetComponent<TextMeshProUGUI>();
        okButton = GameObject.Find("Dialog/Buttons/OkButton").gameObject;
        cancelButton = GameObject.Find("Dialog/Buttons/CancelButton").gameObject;
        backgroundImage = GameObject.Find("DialogCanvas/Background").GetComponent<Image>();
        graphicRaycaster = GameObject.Find("DialogCanvas").GetComponent<GraphicRaycaster>();
        dialogObject = GameObject.Find("Dialog").gameObject;

        layoutGroup = GameObject.Find("Dialog/Buttons").GetComponent<HorizontalLayoutGroup>();

        // The dialog starts hidden: transparent background, zero scale and no raycasts.
        backgroundImage.color = new Color(0,0,0,0);
        dialogObject.transform.localScale = Vector3.zero;
        graphicRaycaster.enabled = false;

        isActive = false;
        index = 0;
    }

    // Use this for initialization
    void Start ()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        if(waitCounter > 0)
        {
            waitCounter -= Time.deltaTime;
        }
    }

    /// <summary>
    /// True from the first Show until the queue is cleared after the last dialog closes, including
    /// the gap between dialogs.
    /// </summary>
    public bool IsActive()
    {
        if(messages.Count > 0)
        {
            return true;
        }
        return false;
    }

    public void Show(string message)
    {
        Show(message, null, DialogType.OK_ONLY, 0f);
    }

    public void Show(string message, float delayTime)
    {
        Show(message, null, DialogType.OK_ONLY, delayTime);
    }

    public void Show(string message, DialogCallback callback, DialogType type)
    {
        Show(message, callback, type, 0.0f);
    }

    public void Show(string message, DialogCallback callback, DialogType type, float delayTime)
    {
        this.messages.Add(message);
        this.callbackMethods.Add(callback);
        this.types.Add(type);
        this.delayTimes.Add(delayTime);
        UpdateMessage();
    }

    public void UpdateMessage ()
    {
        // While a dialog is open, new requests only queue up; the delayed call from FadeOut picks
        // them up.
        if(!isActive)
        {
            if(messages.Count > index)
            {
                messageText.SetText(this.messages[index]);
                this.callbackMethod = callbackMethods[index];

                if(types[index] == DialogType.OK_ONLY)
                {
                    okButton.SetActive(true);
                    cancelButton.SetActive(false);
                }
                else
                {
                    okButton.SetActive(true);
                    cancelButton.SetActive(true);
                }

                // Toggling the layout group makes it lay out the buttons again after one is shown
                // or hidden.
                layoutGroup.enabled = false;
                layoutGroup.enabled = true;

                var delayTime = delayTimes[index];

                index ++;
                // Buttons ignore clicks for 0.5 s after opening; Update counts this down.
                waitCounter = 0.5f;

                FadeIn(delayTime);
            }
            else
            {
                // The queue has drained, so everything resets for the next batch.
                index = 0;
                messages.Clear();
                callbackMethods.Clear();
                types.Clear();
                delayTimes.Clear();
            }
        }
    }

    public void Ok()
    {
        if(waitCounter <= 0)
        {
            AudioManager.Instance.PlaySound("se_click");

            if(callbackMethod != null)
            {
                callbackMethod(true);
            }
    
            // Cleared so a second press cannot call the callback again.
            callbackMethod = null;

            FadeOut();
        }
    }

    public void Cancel()
    {
        if(waitCounter <= 0)
        {
            AudioManager.Instance.PlaySound("se_cancell");

            if(callbackMethod != null)
            {
                callbackMethod(false);
            }

            callbackMethod = null;

            FadeOut();
        }
    }

    private void FadeIn(float delayTime)
    {
        dialogCamera.enabled = true;
        graphicRaycaster.enabled = true;
        isActive = true;

        // The dialog starts growing 0.1 s after the background starts fading, on top of the
        // caller's delay.
        dialogObject.transform
            .DOScale(new Vector3 (1, 1, 1), 0.5f)
            .SetEase(Ease.OutBack)
            .SetDelay(delayTime + 0.1f);

        backgroundImage.material
            .DOFade(1f, 0.2f)
            .SetDelay(delayTime);

        // The background fades to 70% opacity over 0.2 s.
        backgroundImage
            .DOFade(0.7f, 0.2f)
            .SetDelay(delayTime);
    }

    private void FadeOut()
    {
        graphicRaycaster.enabled = false;
        isActive = false;

        dialogObject.transform
            .DOScale(new Vector3 (0, 0, 0), 0.5f)
            .SetEase(Ease.OutBack);

        backgroundImage
            .DOFade(0f, 0.5f);
               
        // The 0.7 s wait covers the 0.5 s close animation before the next queued message opens.
        Invoke("UpdateMessage", 0.7f);
    }

    void SetAlphaValue(float alpha)
    {
        backgroundImage.color = new Color(0,0,0,alpha);
    }

}
