/*
 * Moves this UI element around four corners in a loop with DOTween, as a DOKill test. Start caches
 * the RectTransform and starts TimerA. TimerA tweens the world position to (1,1), (-1,1), (-1,-1)
 * and (1,-1) in turn. Each move takes 1.5 seconds and is followed by a 2-second wait, so each move
 * finishes before the next begins. When testFlag is set, TestMtd kills the running tweens before
 * each move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TweenTest : MonoBehaviour
{
    private RectTransform rectTransform;
    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        StartCoroutine(TimerA());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //回る場所指示タイマー
    private IEnumerator TimerA()
    {
        //コントロールに使う変数
        bool testFlag = false;
        float runTime = 1.5f;
        float waitTime = 2.0f;
        // 1000 rounds of four 2-second waits come to about 8000 seconds before the loop breaks.
        int life = 1000;

        //コルーチンをぶん回してくよ
        while (true)
        {
            //DOKillテスト
            if (testFlag)
            {
                TestMtd();
            }


            //ポジションの変更と方向転換
            rectTransform.DOMove(new Vector2(1.0f, 1.0f), runTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(waitTime);


            //DOKillテスト
            if (testFlag)
            {
                TestMtd();
            }

            //ポジションの変更と方向転換
            rectTransform.DOMove(new Vector2(-1.0f, 1.0f), runTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(waitTime);


            //DOKillテスト
            if (testFlag)
            {
                TestMtd();
            }

            //ポジションの変更と方向転換
            rectTransform.DOMove(new Vector2(-1.0f, -1.0f), runTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(waitTime);


            //DOKillテスト
            if (testFlag)
            {
                TestMtd();
            }

            //ポジションの変更と方向転換
            rectTransform.DOMove(new Vector2(1.0f, -1.0f), runTime).SetEase(Ease.Linear);
            yield return new WaitForSeconds(waitTime);


            //ライフを減らす
            life -= 1;

            //ライフが尽きたらブレイクさせる
            if (life <= 0)
            {
                break;
            }
        }
    }

    //DOTweenのスクリプトに直でキルトをかけるテストメソッド
    private void TestMtd()
    {
        // Passing false leaves a killed tween where it stopped, instead of jumping to its end
        // value.
        rectTransform.DOKill(false);
    }
}
