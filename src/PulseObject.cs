/*
 * Scales the object up by pulseScale and back down, each step taking duration. The isAnimating
 * guard drops calls to Animate during a pulse, so the captured original scale is never a mid-pulse
 * value.
 */
using DG.Tweening;
using UnityEngine;

public class PulseObject : AnimateObject
{
    public float pulseScale = 1f;
    private bool isAnimating = false;

    public override void Animate()
    {
        if (isAnimating)
        {
            return;
        }
        isAnimating = true;
        
        var originalScale = transform.localScale;
        // For example, pulseScale 1.2 on scale (1,1,1) peaks at (1.2,1.2,1.2).
        var peakScale = originalScale * pulseScale;

        var mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(peakScale, duration))
            .Append(transform.DOScale(originalScale, duration))
            .SetLoops(loop ? -1 : 1).OnComplete(AnimationComplete);
        mySequence.Play();
        
        // The guard clears when the two-step sequence ends; a looping pulse never ends.
        if (!loop)
            Invoke("SetAnimatingFalse", duration * 2);
    }

    /// <summary>
    /// This is called only by name through Invoke, so renaming it means changing the string in
    /// Animate.
    /// </summary>
    private void SetAnimatingFalse()
    {
        isAnimating = false;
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
