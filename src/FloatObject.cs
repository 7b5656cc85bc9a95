/*
 * Moves the object back and forth in local space around its position after delay, either on a sine
 * curve or by reversing direction at fixed bounds. Start derives speeds from the full delta,
 * halves delta when bidirectional and starts the wait if startOnAwake is set. WaitForDelay then
 * re-records the origin and sets started. Update does nothing until started is set.
 */
using System.Collections;
using UnityEngine;

public class FloatObject : MonoBehaviour
{
    public float duration;
    public float delay;
    public Vector2 delta;
    public bool bidirectional;
    public bool startOnAwake;
    public bool useSine;

    private bool started;
    private bool goingUp;
    private bool goingRight;

    private float speedX;
    private float speedY;
    private float origX;
    private float origY;

    private float timePassed;

    public void Animate()
    {
        StartCoroutine(WaitForDelay());
    }

    private void Start()
    {
        timePassed = 0;
        // Speeds come from the unhalved delta, so delta.x 100 and duration 2 give speedX 50 even
        // when bidirectional later halves delta.x to 50.
        speedX = delta.x / duration;
        speedY = delta.y / duration;
        if (bidirectional)
        {
            // Halving keeps the total travel near delta, because both modes move to either side of
            // the origin by delta.
            delta.x /= 2;
            delta.y /= 2;
        }
        origX = transform.localPosition.x;
        origY = transform.localPosition.y;
        goingUp = delta.y > 0;
        goingRight = delta.x > 0;
        if(startOnAwake) StartCoroutine(WaitForDelay());
    }

    private void RecordInitialPos()
    {
        origX = transform.localPosition.x;
        origY = transform.localPosition.y;
    }
    
    private IEnumerator WaitForDelay()
    {
        yield return new WaitForSeconds(delay);
        // The origin is read again after the delay, so any movement before this point becomes the
        // new centre.
        RecordInitialPos();
        started = true;
        yield return new WaitForEndOfFrame();
    }

    private void Update()
    {
        if (!started) return;
        if (useSine)
        {
            Sine();
        }
        else
        {
            Normal();
        }
    }

    private void Sine()
    {
        timePassed += Time.deltaTime;
        // The period is 2 × duration: with duration 2 the offset peaks at delta at t = 1, is back
        // at the origin at t = 2, and peaks at −delta at t = 3.
        var calcX = delta.x * Mathf.Sin((Mathf.PI/duration) * timePassed);
        var calcY = delta.y * Mathf.Sin((Mathf.PI/duration) * timePassed);
        transform.localPosition = new Vector3(origX + calcX, origY + calcY);
    }

    private void Normal()
    {
        if (started)
        { 
            var directionVector = new Vector3((goingRight ? 1 : -1) * speedX * Time.deltaTime, (goingUp ? 1 : -1) * speedY * Time.deltaTime);
            // Lerp with t = deltaTime moves the object by directionVector × deltaTime, so the
            // frame step is speed × deltaTime².
            transform.localPosition =
                Vector3.Lerp(transform.localPosition, transform.localPosition + directionVector, Time.deltaTime);
            // Bounds are origin ± delta on each axis, and each axis reverses on its own.
            if (transform.localPosition.x >= (origX + delta.x))
            {
                goingRight = false;
            }
            else if (transform.localPosition.x <= (origX - delta.x))
            {
                goingRight = true;
            }

            if (transform.localPosition.y >= (origY + delta.y))
            {
                goingUp = false;
            }
            else if (transform.localPosition.y <= (origY - delta.y))
            {
                goingUp = true;
            }
        }
    }
}
