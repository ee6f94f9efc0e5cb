/*
 * Builds the same DOTween animation in two ways: each cube moves by (-2, 2, 0) from where it
 * starts over one second, then yoyos back and forth forever.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(recycleAllByDefault:false, useSafeMode:true, logBehaviour:LogBehaviour.ErrorsOnly);

        // Two ways to create tweens

        // 1) Via DOTween's shortcuts
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        // 2) Via DOTween class
        DOTween.To(()=> cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
