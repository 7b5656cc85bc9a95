/*
 * Animates the alpha of this object's Text over one second, keeping its colour white. A fade "in"
 * runs from 0 to 1 and a fade "out" stops at half opacity. The complete fade then takes the text
 * from that half opacity down to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLetterController : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DoFadeAnim (string fadeType)
    {
        StartCoroutine(PlayFadeAnimCoroutine(fadeType));
    }

    IEnumerator PlayFadeAnimCoroutine (string fadeType)
    {
        yield return AlphaLerp(1f, fadeType);
    }

    IEnumerator AlphaLerp(float time, string fadeType)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;

            // Any fadeType other than "in" or "out" leaves alpha at 0 for the whole run.
            float a = 0;
            if (fadeType == "out")
            {
                a = Mathf.Lerp(1f, 0.5f, i);
            } else if (fadeType == "in")
            {
                a = Mathf.Lerp(0f, 1f, i);
            }
            
            transform.GetComponent<Text>().color = new Color(1, 1, 1, a);

            yield return null;
        }
    }

    /// <summary>
    /// Callers must start this with StartCoroutine or yield it; calling it on its own runs nothing.
    /// </summary>
    public IEnumerator DoCompleteFadeOutAnimCoroutine()
    {
        yield return AlphaLerpComplete(1f);
    }

    IEnumerator AlphaLerpComplete(float time)
    {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;

            float a = Mathf.Lerp(0.5f, 0, i);
            transform.GetComponent<Text>().color = new Color(1, 1, 1, a);

            yield return null;
        }
    }
}
