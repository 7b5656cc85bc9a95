using UnityEngine;

using UnityEngine.SceneManagement;

/// <summary>
/// This class handles background music player.
/// If there are two different players in the project, user intentions regarding music volume get lost
/// </summary>
public class BackgroundMusicPlayer : MonoBehaviour
{
    /// <summary>
    /// Static, so the first instance's claim lasts across scene loads.
    /// </summary>
    private static bool createdBGPlayer;

    private void Awake()
    {
        // Only the first instance is kept across scene loads; a later instance is destroyed before
        // it plays.
        if (!createdBGPlayer)
        {
            DontDestroyOnLoad(gameObject);
            createdBGPlayer = true;
            
            Debug.Log("Awake: " + gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        
        PlayCommonBgMusic();
    }
    
    private void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The object needs at least two AudioSource components; otherwise indexing [1] throws.
    /// </summary>
    public void PlayCommonBgMusic()
    {
        //0 for commonBg, 1 for gameBg 
        GetComponents<AudioSource>()[1].Stop();
        GetComponents<AudioSource>()[0].Play();
    }

    public void PlayGameBgMusic()
    {
        GetComponents<AudioSource>()[0].Stop();
        GetComponents<AudioSource>()[1].Play();
    }

    public void SetLowVolumeForCommonBgMusic()
    {
        // 0.1 and 0.7 are the only two levels set for the common track; the story uses the low
        // one.
        GetComponents<AudioSource>()[0].volume = 0.1f;
    }

    public void SetNormalVolumeForCommonBgMusic()
    {
        GetComponents<AudioSource>()[0].volume = 0.7f;
    }
}
