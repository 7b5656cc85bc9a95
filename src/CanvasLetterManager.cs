using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a tracing level's intro: letter-down sound, tutorial hand placement, then markers coming
/// in.
/// </summary>
public class CanvasLetterManager : MonoBehaviour
{
    LineDrawer lineDrawer;

    void Awake()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {        
        // LineDrawer must be on this same GameObject. SetHandPosition uses it within this Start.
        lineDrawer = GetComponent<LineDrawer>();

        // S: Play letter audio
        Invoke("PlayLetterComesDownAudio", 0.5f);

        // Set position of hand tutorial
        SetHandPosition();

        // S: Different start times for 1st time and next times
        if (PlayerPrefs.GetString("UseFastEnter", "true") == "true")
        {
            // Use this one to speed up when user opens a level (after completing the first time)
            Invoke("DoMarkerComeIn", 0f);
        } else
        {
            // Use this one when entering level for the first time (pleasure time visualization of markers)
            Invoke("DoMarkerComeIn", 0.7f);
        }
    }

    void PlayLetterComesDownAudio ()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/Effects/lettera_scende"), new Vector3(0, 0, -10));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // check pos of markers
    // return pos of first marker and place the tutorial hand on it
    void SetHandPosition()
    {
        Vector3 pos = lineDrawer.GetFirstMarkerPostion();
        

        // The hand is optional and found by name anywhere in the scene. It sits 100 right of and
        // 100 below the first marker.
        GameObject handTut = GameObject.Find("Hand");
        if (handTut != null)
        {
            handTut.transform.localPosition = new Vector3(pos.x + 100, pos.y - 100, pos.z);
        }
    }

    // S: To improve feedback to user, make markers grow and then creat
    void DoMarkerComeIn()
    {
        lineDrawer.DoMarkersComeIn();
    }

    // Buest practice - using coroutine to do things after a moment 
    void DoLetterComeIn ()
    {
        StartCoroutine(PlayLetterComeInAnimCoroutine());
    }

    IEnumerator PlayLetterComeInAnimCoroutine ()
    {

        yield return AlphaLerp(1.5f);
    }

    // Afcer inputing letter opacity, the pririoty is to write down the letter (input) and not watch the letter itself
    public void SetLetterHalfOpacity ()
    {
        // Child 1 must hold the letter's GameLetterController, otherwise nothing fades. AlphaLerp
        // expects a Text on child 0.
        if (transform.GetChild(1).GetComponent<GameLetterController>() != null)
        {
            transform.GetChild(1).GetComponent<GameLetterController>().DoFadeAnim("out");
        }
        
    }

    // Assitant for doing fadein of letter's opacity
    IEnumerator AlphaLerp (float time)
    {
        float i = 0.0f;
        // rate = 1/time. For 1.5 s, i reaches 1 after about 1.5 s, and Lerp clamps any overshoot
        // so alpha ends at 1.
        float rate = 1.0f / time;

        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;

            float a = Mathf.Lerp(0f, 1f, i);
            this.transform.GetChild(0).GetComponent<Text>().color = new Color(1, 1, 1, a);

            yield return null;
        }
    }

}
