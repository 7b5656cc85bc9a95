using UnityEngine;

public class RayRotator : MonoBehaviour {
	public bool doRotation;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// It spins at 100 degrees per second around Z on every frame.
		this.transform.Rotate (new Vector3 (0,0,1) * 100 * Time.deltaTime);
	}
}
