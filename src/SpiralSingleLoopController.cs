/*
 * Spins this object at 100 degrees per second around z only after Animate, which also resets its
 * scale and shows it; DisableObject stops the spin and hides it.
 */
using UnityEngine;
using DG.Tweening;

public class SpiralSingleLoopController : MonoBehaviour {
    private bool stopAnimation = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(stopAnimation){
			return;
		}
		this.transform.Rotate (new Vector3 (0,0,1) * 100 * Time.deltaTime);
	}

	public void Animate(){
		transform.localScale = new Vector3(1,1,1);
		gameObject.SetActive(true);
		stopAnimation = false;
	}

	void BlockAnimation(){
		stopAnimation = true;
	}

	public void DisableObject(){
		stopAnimation = true;
		gameObject.SetActive(false);
	}
}
