/*
 * Tweens the world position by an offset of deltaX, deltaY, scaled by screen height through
 * SizeUtils. With isFrom it starts from that point and ends where the object was. Otherwise it
 * moves toward the point, offset from the current position when relative is set.
 */
using DG.Tweening;
using UnityEngine;

public class MoveObject2 : AnimateObject
{
    public bool isFrom = true;
    public bool relative = true;
    public float deltaX;
    public float deltaY;

    public override void Animate()
    {
        if (isFrom)
        {
            // With loop set, SetLoops(-1) repeats forever, so OnComplete and the completion event
            // never fire.
            transform.DOMove(new Vector3(SizeUtils.GetSize(deltaX), SizeUtils.GetSize(deltaY)), duration)
                .From(relative).SetDelay(delay).SetEase(easing).SetLoops(loop ? -1 : 1)
                .OnComplete(AnimationComplete);
        }
        else
        {
            transform.DOMove(new Vector3(SizeUtils.GetSize(deltaX), SizeUtils.GetSize(deltaY)), duration)
                .SetRelative(relative).SetDelay(delay).SetEase(easing).SetLoops(loop ? -1 : 1)
                .OnComplete(AnimationComplete);
        }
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
