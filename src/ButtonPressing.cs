/*
 * Pulse quickly scales the object uniformly to scale and then to 1, each step taking 0.05 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonPressing : MonoBehaviour
{
    public float scale;

    public void Pulse()
    {
        Sequence mySequence = DOTween.Sequence();
        
        mySequence.Append(transform.DOScale(scale, 0.05f));
        mySequence.Append(transform.DOScale(1, 0.05f));
        mySequence.Play();
    }
}
