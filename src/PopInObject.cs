/*
 * Whenever the component is enabled with startOnAwake set, the object snaps to zero scale and
 * grows back to its prior scale over duration.
 */
using DG.Tweening;
using UnityEngine;

public class PopInObject : AnimateObject
{
    public override void Animate()
    {
        // The target is read before zeroing, so calling Animate mid-tween keeps the partial scale
        // as the final size.
        var originalScale = transform.localScale;
        
        transform.localScale = Vector3.zero;
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(originalScale, duration)).SetEase(easing)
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
