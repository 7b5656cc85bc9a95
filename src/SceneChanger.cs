using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public string sceneToLoad;
    public bool playAudio = true;

    public AudioClip audioClip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeScene()
    {
        if (playAudio)
        {
            if (audioClip == null)
            {
                // The fallback clip is stored in the field, so it is loaded only once.
                audioClip = Resources.Load<AudioClip>("Audio/audio_back");
            }
            // Uses the same clip path and position as the story skip sound.
            AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, -10));
        }
        Initiate.Fade(sceneToLoad, Color.white, 3.5f);
    }
}
