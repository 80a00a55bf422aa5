/*
 * Loops two cubes back and forth with DOTween. One uses the DOMove shortcut and the other the
 * generic getter/setter tween, with the same relative yoyo settings.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;
    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // SetRelative turns the target into an offset from the start position, and -1 loops
        // forever.
        cubeA.DOMove(new Vector3(-2, 2, 0f), 1f).SetRelative().SetLoops(-1, LoopType.Yoyo);
        DOTween.To(()=>cubeB.position, x=>cubeB.position = x, new Vector3(-2, 2, 0f), 1f)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }

}
