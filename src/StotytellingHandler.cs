/*
 * Runs the story scene. Start lowers the persistent common background music and schedules OpenMap
 * after 29.5 seconds. OpenMap reports completion to the Tracker, saves a seen flag and fades to
 * Map. The skip button logs a skip, plays a back sound and fades to Map.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StotytellingHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Find returns null when no object has this name, for example when the scene is started
        // without the persistent music player.
        GameObject music = GameObject.Find("BackgroundMusicPlayer");
        if (music != null)
        {
            music.GetComponent<BackgroundMusicPlayer>().SetLowVolumeForCommonBgMusic();    
        }
        
        // OpenMap is invoked by name, so renaming it means changing this string.
        Invoke("OpenMap", 29.5f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OpenMap()
    {
        var tracker = GameObject.Find("Tracker");
        if (tracker != null)
        {
            tracker.GetComponent<Tracker>().UserPassedStoryline();
        }
        
        if (tracker != null)
        {
            tracker.GetComponent<Tracker>().LogEvent("User_completes_watching_story");
        }
        // Only the timed path writes this flag; the skip path leaves it unset.
        PlayerPrefs.SetString("storytellingSeen", "yes");
        PlayerPrefs.Save();
        Initiate.Fade("Map", Color.white, 3.5f);
    }

    public void OnSkipButtonPressed()
    {
        var tracker = GameObject.Find("Tracker");
        if (tracker != null)
        {
            tracker.GetComponent<Tracker>().LogEvent("User_skips_story");
        }
        // The sound is loaded from Resources each time the button is pressed.
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/audio_back"), new Vector3(0, 0, -10));
        Initiate.Fade("Map", Color.white, 3.5f);
    }
}
