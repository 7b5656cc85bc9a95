/*
 * Shrinks the object to zero scale over duration each time it is enabled with startOnAwake set,
 * then raises the completion event.
 */
using DG.Tweening;
using UnityEngine;

public class PopOutObject : AnimateObject
{
    public override void Animate()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(Vector3.zero, duration)).SetEase(easing)
            .SetLoops(loop ? -1 : 1).OnComplete(AnimationComplete);
        mySequence.Play();
    }

    private void OnEnable()
    {
        if (startOnAwake)
        {
            Animate();
        }
    }
}
