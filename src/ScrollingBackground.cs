/*
 * Scrolls a two-panel background to the left without end, and sets up its look and music when the
 * runner scene loads. Awake loads both children's sprites for the skin that LetterToPlay maps to,
 * starts game music and logs a start event. Update then moves the parent each frame; once it has
 * travelled one panel width, it snaps the parent back and swaps which child sits in front.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollingBackground : MonoBehaviour {

    /// <summary>
    /// Speed in units per second: at 700, a 1280-wide panel passes in about 1.83 seconds.
    /// </summary>
    private float Speed = 700;
    private int loopCounter;

    void Awake(){
         // riproduco audio runner
        GameObject bgMusicPlayer = GameObject.Find("BackgroundMusicPlayer");
        if(bgMusicPlayer != null){
            bgMusicPlayer.GetComponent<BackgroundMusicPlayer>().PlayGameBgMusic();
        }

        // log event user starts game
        GameObject tracker = GameObject.Find("Tracker");
        if(tracker != null){
            tracker.GetComponent<Tracker>().LogEvent("User_Starts_Game");
        }

        SetBackgrounds();
    }

    void Start() {
        loopCounter = 0;
    }

    void Update() {

        // devo switchare gli sprite e ripristinare la posizione perchè sono completamente usciti dalla scena
        if(transform.localPosition.x <= -1280){
            // porto il background alla posizione iniziale
            transform.localPosition = new Vector2(0,0);

            //alterno gli sprite
            if(loopCounter%2 == 0){
                transform.GetChild(0).transform.localPosition = new Vector3(1280,0,0);
                transform.GetChild(1).transform.localPosition = new Vector3(0,0,0);
            }
            else{
                transform.GetChild(0).transform.localPosition = new Vector3(0,0,0);
                transform.GetChild(1).transform.localPosition = new Vector3(1280,0,0);
            }

            loopCounter ++;
        }

        transform.Translate(new Vector2(Time.deltaTime * Speed  * -1, 0));
    }

    private void SetBackgrounds(){
        int skin = GetSkin();
        transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/bg/"+skin+"/A");
        transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/bg/"+skin+"/B");
    }

    private int GetSkin(){
        
        string letter = PlayerPrefs.GetString("LetterToPlay","");

        // Letters share skins in groups of two or three, following the portals order: 'e', 'h' and
        // 'r' all load bg/5. Any other value, including an empty one, falls back to skin 1.
        if(letter == "s") return 1;
        if(letter == "a") return 1;
        if(letter == "t") return 2;
        if(letter == "i") return 2;
        if(letter == "p") return 3;
        if(letter == "n") return 3;
        if(letter == "c") return 4;
        if(letter == "b") return 4;
        if(letter == "e") return 5;
        if(letter == "h") return 5;
        if(letter == "r") return 5;
        if(letter == "m") return 6;
        if(letter == "d") return 6;
        if(letter == "g") return 6;
        if(letter == "o") return 7;
        if(letter == "u") return 7;
        if(letter == "l") return 7;
        if(letter == "f") return 8;
        if(letter == "k") return 8;
        if(letter == "j") return 8;
        if(letter == "q") return 9;
        if(letter == "v") return 9;
        if(letter == "w") return 9;
        if(letter == "x") return 10;
        if(letter == "y") return 10;
        if(letter == "z") return 10;

        // default value
        return 1;

    }

}
