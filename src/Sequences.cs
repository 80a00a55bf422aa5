/*
 * Builds a DOTween sequence in which the target rises while turning, then flattens, while a
 * relative X move spans the whole sequence. It plays four yoyo loops.
 */
using DG.Tweening;
using UnityEngine;

public class Sequences : MonoBehaviour
{
    public Transform target;
    void Start()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(target.DOMoveY (2, 1f));
        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1f));
        mySequence.Append(target.DOScaleY(0.2f, 1));
        // Duration() is 2 s here, the two appended 1 s steps, so the X move lasts the full
        // sequence.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());
        mySequence.SetLoops(4, LoopType.Yoyo);
    }

}
