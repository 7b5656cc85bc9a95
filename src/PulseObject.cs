using DG.Tweening;
using UnityEngine;

public class PulseObject : AnimateObject
{
    public float pulseScale = 1f;
    private bool isAnimating = false;

    public override void Animate()
    {
        // Calls made while a pulse is running are ignored until SetAnimatingFalse runs.
        if (isAnimating)
        {
            return;
        }
        isAnimating = true;
        
        var originalScaleX = transform.localScale.x;
        var originalScaleZ = transform.localScale.x;
        // pulseScale is a multiplier; for example scale 2 with pulseScale 1.2 peaks at 2.4.
        var additionScaleX = originalScaleX * pulseScale;
        var additionScaleZ = originalScaleZ * pulseScale;

        var mySequence = DOTween.Sequence();
        mySequence.Append(transform.DOScale(new Vector3(additionScaleX, additionScaleZ), duration))
            .Append(transform.DOScale(new Vector3(originalScaleX, originalScaleZ), duration))
            .SetLoops(loop ? -1 : 1).OnComplete(AnimationComplete);
        mySequence.Play();
        
        // The guard clears after one duration, but the sequence lasts two.
        Invoke("SetAnimatingFalse", duration);
    }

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
