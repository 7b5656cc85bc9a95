/*
 * Tracks the runner round's letter score and lives, and decides how the round ends. Outside
 * callers report catches through OnLetterCatched or OnObstacleCatched; each one changes a counter,
 * plays a sound, redraws the matching row of icons and then runs CheckGameStatus. Ten correct
 * letters end the round as a win and zero lives end it as a loss. Both outcomes switch the
 * background music and fade to another scene. A win on a letter outside the assessment list also
 * writes progress keys to PlayerPrefs, derived from LetterToPlay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GuiManager : MonoBehaviour {

    public Transform livesContainer;
    public Transform lettersContainer;

    private int livesCounter;
    private int lettersCounter;
    /// <summary>
    /// Fixed letter order shared with SemaMapController. A letter's index here is its place in the
    /// progression, so the next letter is index + 1, capped at the last entry, 25.
    /// </summary>
    private string[] portals = new string[]{"s","a","t","i","p","n","c","b","e","h","r","m","d","g","o","u","l","f","k","j","q","v","w","x","y","z"};

    void Start() {
        // Lives start at three, so three obstacle hits end the round, and the letter score starts
        // empty.
        livesCounter = 3;
        lettersCounter = 0;
    }

    void Update() {

    }

    public void OnLetterCatched(bool isCorrect){
        if(isCorrect){

            lettersCounter ++;
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/runnergame/star_full"), new Vector3(0, 0, -10));

        } else {

            // A wrong letter takes a point back, but the score never drops below zero: a wrong
            // catch at 0 stays at 0.
            lettersCounter --;
            if(lettersCounter < 0){
                lettersCounter = 0;
            }
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/runnergame/star_emp"), new Vector3(0, 0, -10));

        }

        // Icons are redrawn before the status check, so the final point is set on screen even when
        // the check starts a scene change.
        UpdateLettersCounter();
        CheckGameStatus();
    }

    public void OnObstacleCatched(){
        livesCounter --;
        if(livesCounter < 0){
            livesCounter = 0;
        }
        
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/runnergame/feed_neg"), new Vector3(0, 0, -10));
        // An obstacle plays two sounds together: the fixed negative cue above and one of three
        // random hit clips.
        PlayRandomHitAudio();

        UpdateLivesCounter();
        CheckGameStatus();
    }

    private void UpdateLettersCounter(){

        // aggiorna icone
        foreach (Transform child in lettersContainer){
            // Each icon's number is the text after the first underscore in its name, and icons
            // numbered up to the score are filled. A score of 4 fills _1 to _4 and empties the
            // rest. A name without a number there makes int.Parse throw.
            if(int.Parse(child.transform.name.Split('_')[1]) <= lettersCounter){
                child.GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/Gui/punto_pieno");
            }
            else{
                child.GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/Gui/punto_vuoto");
            }
        }

    }

    private void UpdateLivesCounter(){
        // aggiorna icone
        foreach (Transform child in livesContainer){
            // Uses the same naming rule as the letter icons: with livesCounter 2, icons numbered 1
            // and 2 show a life and higher ones show it lost.
            int counter = int.Parse(child.transform.name.Split('_')[1]);
            if(livesCounter >= counter){
                child.GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/Gui/icon_life");

            }
            else{
                child.GetComponent<Image>().sprite = Resources.Load<Sprite>("RunnerGame/Gui/icon_life_lost");
            }
        }
    }

    /// <summary>
    /// The win test runs first and compares for equality, so it fires on the catch that moves the
    /// score from 9 to 10.
    /// </summary>
    private void CheckGameStatus(){
        // 10 lettere raccolte
        if(lettersCounter == 10){
            // riproduco audio portale
            GameObject bgMusicPlayer = GameObject.Find("BackgroundMusicPlayer");
            if(bgMusicPlayer != null){
                bgMusicPlayer.GetComponent<BackgroundMusicPlayer>().PlayCommonBgMusic();
            }

            string letterCheck = PlayerPrefs.GetString("LetterToPlay","");
            // check per gioco assestamento
            if(HasAssestmentGameToPlay(letterCheck)){
                Initiate.Fade("AssestmentGame", Color.white, 2.2f);
            }
            else{
                OpenFeedbackScene(true);
            }
            
        }
        else if(livesCounter == 0){
            // riproduco audio portale
            GameObject bgMusicPlayer = GameObject.Find("BackgroundMusicPlayer");
            if(bgMusicPlayer != null){
                bgMusicPlayer.GetComponent<BackgroundMusicPlayer>().PlayCommonBgMusic();
            } 
            OpenFeedbackScene(false);
        }
    }
    
    // open next scene
    private void OpenFeedbackScene(bool isFeedbackPositive){
        // salvo pos x per riposizionamento in mappa
        string letter = PlayerPrefs.GetString("LetterToPlay","");
        // The played letter becomes the map position, which SemaMapController reads to place the
        // character at that portal.
        PlayerPrefs.SetString("SemaMapLetterPos",letter);
        PlayerPrefs.Save();

        if(isFeedbackPositive){
            UpdateLastUnlockedLetter();
            SetLetterToHighlightInMap();
            Initiate.Fade("FeedbackPos", Color.white, 2.2f);
        }
        else{
            // Clearing the highlight after a loss means CheckInitialJump on the map finds nothing
            // to jump to.
            PlayerPrefs.SetString("LetterToHighlightInMap","");
            PlayerPrefs.Save();
            Initiate.Fade("FeedbackNeg", Color.white, 2.2f);
        }
    }

    private void SetLetterToHighlightInMap(){
        
        string letter = PlayerPrefs.GetString("LetterToPlay","");
        // Highlights the letter after the one just played: 't' (index 2) gives 'i' (index 3). 'z'
        // stays 'z' through the cap, and a letter missing from the array gives -1 + 1 = 0, which
        // is 's'.
        int letterIndex = System.Array.IndexOf(portals,letter);
        
        letterIndex ++;
        if(letterIndex > 25)
        {
            letterIndex = 25;
        }

        PlayerPrefs.SetString("LetterToHighlightInMap",portals[letterIndex]);
        PlayerPrefs.Save();

    }

    private void UpdateLastUnlockedLetter(){

        string currentLastUnlockedLetter = PlayerPrefs.GetString("LastUnlockedLetter","s");
        // Falls back to 's', index 0, when no progress has been saved yet.
        int currentLastUnlockedIndex = System.Array.IndexOf(portals,currentLastUnlockedLetter);

        string letter = PlayerPrefs.GetString("LetterToPlay","");
        int letterIndex = System.Array.IndexOf(portals,letter);
        letterIndex ++;

        // Progress only moves forward, so replaying an earlier letter leaves LastUnlockedLetter
        // unchanged. Playing 't' (2) while 'a' (1) is unlocked gives 3 > 1, so 'i' is stored.
        if(letterIndex > currentLastUnlockedIndex)
        {
            // A win on 'z' gives index 26, which is capped to 25 and also sets UnlockedAllLetters.
            if(letterIndex > 25)
            {
                letterIndex = 25;

                PlayerPrefs.SetString("UnlockedAllLetters","true");
            }

            PlayerPrefs.SetString("LastUnlockedLetter",portals[letterIndex]);
            PlayerPrefs.Save();
        }
    }

    private bool HasAssestmentGameToPlay(string letter){
        if(letter == "t") return true;
        if(letter == "n") return true;
        if(letter == "e") return true;
        if(letter == "m") return true;
        if(letter == "o") return true;
        if(letter == "f") return true;
        if(letter == "q") return true;
        if(letter == "x") return true;
        return false;
    }

    private void PlayRandomHitAudio(){

        AudioClip audioClip;

        // Random.Range on ints excludes the upper bound, giving 1 to 99. Values 1–32 pick clip 1,
        // 33–65 pick clip 2 and 66–99 pick clip 3, roughly a third each.
        int randomNumber = Random.Range(1, 100);
        if(randomNumber < 33){
            audioClip = Resources.Load<AudioClip>("Audio/runnergame/hitGeneric1");
        }
        else if(randomNumber < 66){
            audioClip = Resources.Load<AudioClip>("Audio/runnergame/hitGeneric2");
        }
        else{
            audioClip = Resources.Load<AudioClip>("Audio/runnergame/hitGeneric3");
        }

        AudioSource.PlayClipAtPoint(audioClip, new Vector3(0, 0, -10));
    }

}
