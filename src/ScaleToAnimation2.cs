/*
 * Tweens the scale to the serialized targetScale over duration after delay, starting each time the
 * component is enabled with startOnAwake set. It raises the completion event when the tween ends.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleToAnimation2 : AnimateObject
{
    [SerializeField]
    private Vector3 targetScale;
    
    public override void Animate()
    {
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(targetScale, duration)).SetEase(easing).SetDelay(delay)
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
