/*
 * Shakes the object by moving its local x left by deltaX and back, each half taking duration / 2.
 * For example, x 100 with deltaX 15 goes to 85 and returns to 100.
 */
using DG.Tweening;
using UnityEngine;

public class VibrateObject : AnimateObject
{
    public float deltaX = 15f;

    public override void Animate()
    {
        // The start x is read on each call, so calling Animate mid-shake makes the shifted x the
        // new resting point.
        var origPosX = transform.localPosition.x;
        var additionalPos = origPosX - deltaX;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOLocalMoveX(additionalPos, duration / 2f))
            .Append(transform.DOLocalMoveX(origPosX, duration / 2f))
            .SetEase(easing).SetLoops(loop ? -1 : 1).OnComplete(AnimationComplete);
        mySequence.Play();
    }

    private void Start()
    {
        if (startOnAwake)
        {
            Animate();
        }
    }

    private void Update()
    {
    }
}
