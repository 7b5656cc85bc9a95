/*
 * Base for tweened animation components: subclasses implement Animate with the shared timing,
 * easing and loop fields, and call AnimationComplete to run the inspector-wired completion
 * listeners.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationCompleteEvent : UnityEvent { }

public abstract class AnimateObject : MonoBehaviour
{
    public bool startOnAwake;
    public bool loop;
    public Ease easing = Ease.Linear;
    public float duration;
    public float delay;

    public AnimationCompleteEvent OnAnimationCompleteEvent;

    public abstract void Animate();

    protected void AnimationComplete()
    {
        OnAnimationCompleteEvent?.Invoke();
    }
}
