/*
 * Animates one UI marker: its Image stays hidden until a slide up from below the screen reveals
 * it, then it can pulse in scale with a short particle burst, spin a spiral child and fade its
 * alpha. Each pulse or slide runs as a coroutine behind its own flag, so a repeat call while one
 * plays is ignored. Start caches the resting position that the slide targets.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class MarkerController : MonoBehaviour,  IPointerEnterHandler{
	[HideInInspector] public int markerNumber;
	private bool doFeedbackAnim;
	private bool doEnterAnim;
	private Vector3 pos;

    public bool isVisible = true;

	void Awake () {
		// One-based position among siblings, so the first child under its parent gets 1.
		markerNumber = transform.GetSiblingIndex() + 1;
	}

	// Use this for initialization
	void Start () {
		pos = transform.localPosition;
		GetComponent<Image>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

	}

	void StopParticles(){
		Transform child = transform.GetChild(0);
		child.GetComponent<ParticleSystem>().Stop();
        child.GetComponent<UnityEngine.UI.Extensions.UIParticleSystem>().enabled = false;
	}

	public void PlaySpiralAnim(){
		if(transform.childCount > 1){
			transform.GetChild(1).gameObject.GetComponent<SpiralSingleLoopController>().Animate();
		}
	}

	public void PlayFeedbackAnim(){
		if(doFeedbackAnim){
			return;
		}
		doFeedbackAnim = true;
		StartCoroutine(PlayFeedbackAnimCoroutine());
		if(transform.childCount > 0){
			Transform child = transform.GetChild(0);
            child.GetComponent<UnityEngine.UI.Extensions.UIParticleSystem>().enabled = true;
            child.GetComponent<ParticleSystem>().Play();
			// StopParticles is invoked by name after half a second, so this string must match the
			// method name. It uses child 0, which the check above guarantees.
			Invoke("StopParticles", 0.5f);

            
		}
	}

	IEnumerator PlayFeedbackAnimCoroutine(){
		while(doFeedbackAnim){
			yield return ScaleLerp(1f, 1.2f, 0.5f);
			yield return ScaleLerp(1.2f, 0.8f, 0.5f);
			yield return ScaleLerp(0.8f, 1f, 0.2f);
			doFeedbackAnim = false;
		}
	}

	IEnumerator ScaleLerp(float scaleStart, float scaleEnd, float time){
		float rateMult = 2f;
		float i = 0.0f;
		// rateMult halves each phase, so the pulse takes 0.25 + 0.25 + 0.1 = 0.6 s. The last step
		// overshoots 1, but Lerp clamps, which leaves the exact end scale.
		float rate = 1.0f/time * rateMult;
		while (i < 1.0f){
			i += Time.deltaTime * rate;
			transform.localScale = Vector3.Lerp(new Vector3(scaleStart,scaleStart,scaleStart), new Vector3(scaleEnd,scaleEnd,scaleEnd), i);
			yield return null;
		}
	}

	public void PlayEnterAnimation(float initialSecondsDelay){
		if(doEnterAnim){
			return;
		}
		doEnterAnim = true;
		GetComponent<Image>().enabled = false;
		StartCoroutine(PlayEnterAnimCoroutine(initialSecondsDelay));
	}

	IEnumerator PlayEnterAnimCoroutine(float initialSecondsDelay){

        string useFastEnter = PlayerPrefs.GetString("UseFastEnter", "true");
        if(useFastEnter == "true")
        {
            initialSecondsDelay = 0;
        }

		// The start point lies up to 300 units left or right of the rest x and 1000 below it. For
		// rest (100, 200), x falls in -200..400 and y is -800.
		Vector3 offScreenPos = new Vector3(Random.Range(pos.x - 300f, pos.x + 300f), pos.y - 1000f, pos.z);
		while(doEnterAnim){
			yield return new WaitForSeconds(initialSecondsDelay);
            if(useFastEnter == "true")
            {
                // A time of 0 gives an infinite rate, so the first frame pushes i past 1 and the
                // clamped Lerp lands on pos.
                yield return MoveLerp(offScreenPos, 0f);
            }
            else
            {
                yield return MoveLerp(offScreenPos, 0.5f);
            }
			doEnterAnim = false;
		}
	}

	IEnumerator MoveLerp(Vector3 offScreenPos, float time){
		float i = 0.0f;
		float rate = 1.0f/time;
		GetComponent<Image>().enabled = true;
		while (i < 1.0f){
			i += Time.deltaTime * rate;
			transform.localPosition = Vector3.Lerp(offScreenPos, pos, i);
			yield return null;
        }
	}

    public void DoFadeAnim(string fadeType){
        if(!isVisible) return;
        StartCoroutine(PlayFadeAnimCoroutine(fadeType));
    }

    IEnumerator PlayFadeAnimCoroutine(string fadeType){
        yield return AlphaLerp(1f, fadeType);
    }

	IEnumerator AlphaLerp(float time, string fadeType){
		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f){
            i += Time.deltaTime * rate;
            // Any unknown fadeType gives alpha 0 every frame, and the white color also replaces
            // any tint.
            float alpha = 0;
            if(fadeType == "out"){
                alpha = Mathf.Lerp(1, 0, i);
            }else if(fadeType == "in"){
                alpha = Mathf.Lerp(0, 1, i);
            }
			transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha);
			yield return null;
		}
	}

    public void OnPointerEnter(PointerEventData eventData){
    }
}
