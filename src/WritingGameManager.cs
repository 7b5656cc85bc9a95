/*
 * Sets up one writing-game round for the letter stored under LetterToPlay and handles leaving it.
 * Awake maps the letter to a skin number from 1 to 10 and loads the matching background. Start
 * runs after it, so it can use that skin to spawn two animals, instantiate the letter prefab with
 * its scene references, and play the tutorial and then the letter sound. BackMapButtonHandler
 * saves map state and fades to the map, and OnSemaHeadTap reloads the round with fast marker
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WritingGameManager : MonoBehaviour {
	
	public GameObject semaPos;
	public GameObject spiral;
	public GameObject animalsContainer;
	GameObject canvasLetter;
    int skin;

	void Awake () {
		GameObject bgPlayer =  GameObject.Find("BackgroundMusicPlayer");
        if(bgPlayer != null){
            bgPlayer.GetComponent<BackgroundMusicPlayer>().PlayGameBgMusic();
        }
         GameObject trackerObj = GameObject.Find("Tracker");
        if(trackerObj != null){
            trackerObj.GetComponent<Tracker>().LogEvent("User_Starts_Game");
        }

        skin = GetSkin();
        SetBackgroundImage();
	}

	// Use this for initialization
	void Start () {
		PlayAudioTutorial();
        SetLetter();
		AddAnimals();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void SetBackgroundImage(){
        transform.GetChild(0).GetComponent<Image>().sprite = (Resources.Load<Sprite>("WritingGame/BG/bg" + skin));
    }

    void SetLetter(){
        string letter = PlayerPrefs.GetString("LetterToPlay", "s");
        // The letter prefab is loaded from Resources by letter name and placed beside this object
        // under the same parent. With no stored letter, "s" is used.
        canvasLetter = Instantiate (Resources.Load ("WritingGame/Letters/"+ letter, typeof(GameObject)),transform.parent,false) as GameObject;
        canvasLetter.GetComponent<LineDrawer>().semaPos = semaPos;
        canvasLetter.GetComponent<LineDrawer>().spiral = spiral;
        canvasLetter.transform.GetChild(0).GetComponent<MoveObject>().duration = 0.0f;
    }

    void AddAnimals()
    {
        int char_skin = skin;
        // Skin 10 loads animal_5, while its background stays bg10.
        if (char_skin == 10)
        {
            char_skin = 5;
        }
		GameObject animalSx =  Instantiate (Resources.Load("WritingGame/Animals/prefabs/animal_" + (char_skin), typeof(GameObject)),animalsContainer.transform,false) as GameObject;
        // Both animals come from the same prefab and differ only in the side string passed to
        // InitAnimal.
        animalSx.GetComponent<AnimalController>().InitAnimal("sx");
		GameObject animalDx =  Instantiate (Resources.Load("WritingGame/Animals/prefabs/animal_" + (char_skin), typeof(GameObject)),animalsContainer.transform,false) as GameObject;	
        animalDx.GetComponent<AnimalController>().InitAnimal("dx");
    }
    
    int GetSkin()
    {
        // Letters are grouped two or three per skin. An empty or unlisted value gives 1, including
        // a missing key read as "", which matches the "s" that SetLetter falls back to.
        string letter = PlayerPrefs.GetString("LetterToPlay", "");
        if (letter == "s") return 1;
        if (letter == "a") return 1;
        if (letter == "t") return 2;
        if (letter == "i") return 2;
        if (letter == "p") return 3;
        if (letter == "n") return 3;
        if (letter == "c") return 4;
        if (letter == "b") return 4;
        if (letter == "e") return 5;
        if (letter == "h") return 5;
        if (letter == "r") return 5;
        if (letter == "m") return 6;
        if (letter == "d") return 6;
        if (letter == "g") return 6;
        if (letter == "o") return 7;
        if (letter == "u") return 7;
        if (letter == "l") return 7;
        if (letter == "f") return 8;
        if (letter == "k") return 8;
        if (letter == "j") return 8;
        if (letter == "q") return 9;
        if (letter == "v") return 9;
        if (letter == "w") return 9;
        if (letter == "x") return 10;
        if (letter == "y") return 10;
        if (letter == "z") return 10;
        return 1;
    }

	public void BackMapButtonHandler(){
		string letter = PlayerPrefs.GetString("LetterToPlay", "");
		// The current letter is copied to SemaMapLetterPos and the highlight key is emptied. Save
		// writes both before the scene changes.
		PlayerPrefs.SetString("SemaMapLetterPos", letter);
		PlayerPrefs.SetString("LetterToHighlightInMap", "");
        PlayerPrefs.Save();
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/audio_back"), new Vector3(0,0,-10));
       GameObject bgPlayer =  GameObject.Find("BackgroundMusicPlayer");
        if(bgPlayer != null){
            bgPlayer.GetComponent<BackgroundMusicPlayer>().PlayCommonBgMusic();
        }
        
        Initiate.Fade ("Map", Color.white, 3.5f);
	}

	void PlayAudioTutorial(){
        // The letter sound plays 2.8 s after the tutorial clip starts.
        float letterAudioDelay = 2.8f;
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/tutorial/tutorial_1"), new Vector3(0,0,-10));
        // Invoke looks PlayAudioLetter up by name, so this string must match the method.
        Invoke("PlayAudioLetter", letterAudioDelay);
	}

    public void PlayAudioLetter(){
		string letter = PlayerPrefs.GetString("LetterToPlay", "");

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/letters/" +letter), new Vector3(0,0,-10));

    }

    public void OnSemaHeadTap()
    {
        // MarkerController reads this key, so after the reload its entry slide skips the delay and
        // snaps into place.
        PlayerPrefs.SetString("UseFastEnter", "true");
        PlayerPrefs.Save();
        SceneManager.LoadScene("WritingGame");
    }
}
