using UnityEngine;

public class OpenedSceneTracker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LogSceneOpened()
    {
        // The Tracker object is optional; without it the call does nothing.
        if (GameObject.Find("Tracker") != null)
        {
            GameObject.Find("Tracker").GetComponent<Tracker>().LogSceneOpened();
        }
    }
}
