/*
 * Shows a terms-of-service dialog at start unless the saved flag "isAssented" is already true, and
 * in both cases ends by loading the "Play" scene. Awake finds the dialog camera, canvas raycaster
 * and dialog object by name, then shrinks the dialog to zero scale with input off. Start reads the
 * flag and either calls FadeOut at once or calls Show, which opens the dialog through
 * UpdateMessage and FadeIn. Ok, the agree action, saves the flag and calls FadeOut, which shrinks
 * the dialog and starts ChangeScene. A half-second waitCounter, counted down in Update, makes Ok
 * ignore presses made just after the dialog opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class TermsOfService : MonoBehaviour
{
    /// <summary>
    /// ダイアログのカメラ
    /// </summary>
    private Camera dialogCamera;

    /// <summary>
    /// 同意ボタン
    /// </summary>
    [SerializeField]
    private GameObject okButton;

    /// <summary>
    /// ダイアログオブジェクト
    /// </summary>
    private GameObject dialogObject;

    /// <summary>
    /// レイキャスター
    /// </summary>
    private GraphicRaycaster graphicRaycaster;

    /// <summary>
    /// アクティブかどうか
    /// </summary>
    private bool isActive;

    /// <summary>
    /// インデックス
    /// </summary>
    private int index = 0;

    /// <summary>
    /// 待機カウンター
    /// </summary>
    private float waitCounter = 0.0f;

    public delegate void DialogCallback(bool result);

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // Objects named "DialogCamera", "DialogCanvas" and "Dialog" must exist in the scene when
        // Awake runs, because GameObject.Find returns null for a missing name and these lines then
        // throw.
        dialogCamera = GameObject.Find("DialogCamera").GetComponent<Camera>();
        graphicRaycaster = GameObject.Find("DialogCanvas").GetComponent<GraphicRaycaster>();
        dialogObject = GameObject.Find("Dialog").gameObject;

        // ダイアログのスケールを 0 にしておく
        dialogObject.transform.localScale = Vector3.zero;

        // ダイアログを非アクティブにしておく
        graphicRaycaster.enabled = false;

        // Starting inactive lets the first UpdateMessage call pass its guard and open the dialog.
        isActive = false;
        index = 0;
    }

    /// <summary>
    /// 開始
    /// </summary>
    void Start()
    {
        // セーブされたデータで判定
        bool isAssented = MySingletonMonoBehaviour<SaveDataManager>.Instance.GetBool("isAssented", false);

        // 利用規約に同意してたら
        if (isAssented)
        {
            // On this path the dialog stays at the zero scale set in Awake, so FadeOut in effect
            // only starts the scene change.
            FadeOut();
        }

        // 利用規約に未同意
        else
        {
            // ダイアログ表示
            Show();
        }
    }

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        // 待機カウンターを減算する
        if (this.waitCounter > 0.0f)
        {
            this.waitCounter -= Time.deltaTime;
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    public void Show()
    {
        // 通知表示
        UpdateMessage();
    }

    /// <summary>
    /// ダイアログメッセージの更新
    /// </summary>
    public void UpdateMessage()
    {
        // While the dialog is open, further calls do nothing, so the wait is not reset and the
        // zoom-in is not restarted.
        if (!this.isActive)
        {
            this.okButton.SetActive(true);

            this.index++;
            this.waitCounter = 0.5f;

            FadeIn();
        }
    }

    /// <summary>
    /// 同意した時
    /// </summary>
    public void Ok()
    {
        // A press counts only after Update has brought waitCounter from 0.5 down to zero or below,
        // which takes about half a second of frames.
        if (0 >= this.waitCounter)
        {
            MasterAudio.PlaySound("se_click");

            // セーブデータに保存
            MySingletonMonoBehaviour<SaveDataManager>.Instance.SetBool("isAssented", true);

            // The flag is saved before closing, so the next Start skips the dialog.
            FadeOut();
        }
    }

    /// <summary>
    /// ダイアログを表示する
    /// </summary>
    private void FadeIn()
    {
        // ダイアログのカメラを アクティブにする
        dialogCamera.enabled = true;

        // ダイアログを アクティブにする
        this.graphicRaycaster.enabled = true;
        this.isActive = true;

        // ダイアログの表示をキャンセル
        iTween.Stop(this.gameObject);

        // ダイアログをズームイン
        iTween.ScaleTo(this.dialogObject, iTween.Hash("scale", new Vector3(1.0f, 1.0f, 1.0f), "time", 0.5f, "delay", 0.1f));
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    private void FadeOut()
    {
        // ダイアログを非アクティブにする
        graphicRaycaster.enabled = false;
        // Clearing isActive lets a later UpdateMessage open the dialog again.
        this.isActive = false;

        // ダイアログの表示をキャンセル
        iTween.Stop(this.gameObject);

        // ダイアログをズームアウト
        iTween.ScaleTo(dialogObject, iTween.Hash("scale", new Vector3(0.0f, 0.0f, 0.0f), "time", 0.5f));

        //便宜上遷移処理ここに書いちゃう
        StartCoroutine(ChangeScene());
    }

    //シーン遷移処理だよ
    private IEnumerator ChangeScene()
    {
        //1.5秒待つ
        yield return new WaitForSeconds(1.5f);
        // The 1.5 second wait outlasts the 0.5 second zoom-out, so the dialog has shrunk before
        // the scene fade starts. An object named "MainCamera" with a SceneFade component must
        // exist.
        GameObject.Find("MainCamera").GetComponent<SceneFade>().fadeOut();
        GameObject.Find("MainCamera").GetComponent<SceneFade>().SceneName = "Play";
    }
}
