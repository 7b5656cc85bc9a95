/*
 * Returns from the runner round to the map when ChangeScene is called, without touching progress.
 * It saves the played letter as the map position and clears the highlight, so the map starts no
 * jump.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RunnerBackButtonHandler : MonoBehaviour {

    public bool playAudio = true;
    public AudioClip audioClip;

    void Start() {
        
    }

    void Update() {

    }

    public void ChangeScene(){
        // solve sema pos
        string letter = PlayerPrefs.GetString("LetterToPlay","");
        PlayerPrefs.SetString("SemaMapLetterPos",letter);
        PlayerPrefs.SetString("LetterToHighlightInMap","");
        PlayerPrefs.Save();

        // riproduco audio
        if(playAudio){
            if(audioClip == null){
                // The fallback clip is stored in the field, so later calls reuse it.
                audioClip = Resources.Load<AudioClip>("Audio/audio_back");
            }
            AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, -10));
        }

        // riproduco audio
        GameObject bgMusicPlayer = GameObject.Find("BackgroundMusicPlayer");
        if(bgMusicPlayer != null){
            bgMusicPlayer.GetComponent<BackgroundMusicPlayer>().PlayCommonBgMusic();
        }

        Initiate.Fade("Map", Color.white, 3.5f);
    }

}
