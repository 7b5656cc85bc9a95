/*
 * Slides the object along local x from its starting position to finalXPos over animTime seconds,
 * starting 0.5 seconds after Start. When sceneToOpenAtEnd is not empty, it loads that scene once
 * the slide has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StripMover : MonoBehaviour
{
    public float finalXPos;
    public float animTime;
    private Vector3 startPos;
    public string sceneToOpenAtEnd = "";

    // Start is called before the first frame update
    void Start()
    {
        // Every run lerps from this captured start, so calling PlayStoryAnimation again jumps back
        // to it rather than continuing from the current position.
        startPos = transform.localPosition;
        PlayStoryAnimation(0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void PlayStoryAnimation(float initialSecondsDelay)
    {
        StartCoroutine(PlayEnterAnimCoroutine(initialSecondsDelay));
    }

    private IEnumerator PlayEnterAnimCoroutine(float initialSecondsDelay)
    {
        yield return new WaitForSeconds(initialSecondsDelay);
        // Yielding the nested iterator runs the whole slide before OnAnimationEnd.
        yield return MoveLerp();
        OnAnimationEnd();
    }
    
    private IEnumerator MoveLerp()
    {
        var i = 0.0f;
        // i is normalized progress. With animTime 2 at 60 fps each frame adds about 1/120, so it
        // reaches 1 after about 2 seconds. Lerp clamps any overshoot, so the object ends exactly
        // on finalXPos.
        var rate = 1.0f / animTime; 
        while (i < 1.0f) 
        {
            i += Time.deltaTime * rate;
            transform.localPosition = Vector3.Lerp(startPos, new Vector3(finalXPos, startPos.y, startPos.z), i);
            yield return null;
        }
    }

    private void OnAnimationEnd()
    {
        // An empty name keeps the current scene; LoadScene switches at once, with no fade.
        if (sceneToOpenAtEnd != "")
        {
            SceneManager.LoadScene(sceneToOpenAtEnd);
        }
    }
}
