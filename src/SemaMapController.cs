/*
 * Places the map character on a portal and animates its jumps between portals. Start reads
 * SemaMapLetterPos to place the character and the map. After 1.2 seconds, CheckInitialJump
 * compares that letter with LetterToHighlightInMap and starts a jump if they differ. Each finished
 * jump saves the reached letter, then asks GetNextLetterForJump for one more step toward
 * PortalFinalLetter, so jumps chain until the two match.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SemaMapController : MonoBehaviour {

    public bool isJumping;
    private string[] portals = new string[]{"s","a","t","i","p","n","c","b","e","h","r","m","d","g","o","u","l","f","k","j","q","v","w","x","y","z"};

    private string portalLetterRef;

    void Start() {
        // Unity ignores targetFrameRate while vSyncCount is non-zero, so both lines are needed for
        // the 30 fps cap.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 30;

        SetInitialSemaPosition();
        SetInitialMapPosition();

        Invoke("CheckInitialJump", 1.2f);

        // riproduco audio
        GameObject bgMusicPlayer = GameObject.Find("BackgroundMusicPlayer");
        if(bgMusicPlayer != null){
            bgMusicPlayer.GetComponent<BackgroundMusicPlayer>().SetNormalVolumeForCommonBgMusic();
        }

        // resetto UseFastEnter
        PlayerPrefs.SetString("UseFastEnter","false");
        PlayerPrefs.Save();
    }

    void Update() {

    }

    private void SetInitialMapPosition(){

        string initialLetter = PlayerPrefs.GetString("SemaMapLetterPos","s");
        int letterIndex = System.Array.IndexOf(portals,initialLetter);

        int quadranteOffset;
        GameObject canvas =  GameObject.Find("Canvas");
        if(canvas.GetComponent<CanvasScaler>().matchWidthOrHeight == 0){
            Debug.Log("caso ipad");
            quadranteOffset = 1280;
        }
        else{
            Debug.Log("caso normale");
             // Integer math that multiplies first: a 1920x1080 screen gives 720*1920/1080 = 1280,
             // and a 2340x1080 screen gives 1560.
             quadranteOffset = 720*Screen.width/Screen.height;
        }
            
        // With the 3840 span used here, a quadranteOffset of 1280 gives offsetX = 1920 - 640 =
        // 1280.
        int offsetX = 3840/2 - quadranteOffset/2;
        int newX = offsetX;

        // The index thresholds match GetMapQuadrante: 0–7 keep offsetX, 8–16 give 0, and 17 or
        // more give -offsetX. A letter missing from portals (-1) keeps offsetX.
        if(letterIndex > 7){
            newX = 0;
        }

        if(letterIndex > 16){
            newX = -offsetX;
        }

        Debug.Log("SetInitialMapPosition! newX = "+newX);
        GameObject.Find("Map").transform.localPosition = new Vector3(newX, 0,0);

    }

    private void CheckInitialJump(){

        string initialLetter = PlayerPrefs.GetString("SemaMapLetterPos","s");
        string letterToMove = PlayerPrefs.GetString("LetterToHighlightInMap","");

        // Nothing happens when no letter is highlighted (after a loss or the back button) or when
        // the character already stands on it.
        if(letterToMove != "" && initialLetter != letterToMove){
            PlayerPrefs.SetString("PortalFinalLetter",letterToMove);
            PlayerPrefs.Save();

            // From 'e' or 'k', the map is animated first and the jump waits 0.6 seconds.
            // JumpToHighlightedLetter rereads the key because Invoke passes no arguments.
            if(initialLetter == "e" || initialLetter == "k"){
                MoveMapForTransition();
                Invoke("JumpToHighlightedLetter",0.6f); // delay
            }
            else{
                JumpToLetter(letterToMove);
            }
        }
    }

    private void MoveMapForTransition(){
        GameObject.Find("Map").GetComponent<MoveObject>().Animate();
    }

    private void JumpToHighlightedLetter(){
        
        string letterToMove = PlayerPrefs.GetString("LetterToHighlightInMap","");

        JumpToLetter(letterToMove);
    }

    private void SetInitialSemaPosition(){

        string initialLetter = PlayerPrefs.GetString("SemaMapLetterPos","s");
        
        // get portale
        GameObject portal = GameObject.Find("Portal_"+initialLetter);
        float x = portal.transform.localPosition.x;
        float y = portal.transform.localPosition.y;
        
        x -= 6f;
        y += 60f;
        
        this.transform.localPosition = new Vector3(x, y, 1);

    }

    public void JumpToLetter(string portalLetter){
        // Calls made while a jump is running are dropped, not queued.
        if(isJumping) return;
        isJumping = true;
        portalLetterRef = portalLetter;

        Debug.Log("----JumpToLetter "+portalLetter);

        // get portale
        GameObject portal = GameObject.Find("Portal_"+portalLetter);
        float x = portal.transform.localPosition.x;
        float y = portal.transform.localPosition.y;
        
        // start animation
        GetComponent<Animator>().Play("SemaJumpAnimation");

        // posizione finale
        y += 60f;
        // Facing follows direction: moving left lands 12 to the right of the portal with x scale
        // -1.3, and moving right lands 12 to its left with 1.3.
        if(transform.localPosition.x > x){
            x += 12;
            // change scale
            transform.localScale = new Vector3(-1.3f, transform.localScale.y, transform.localScale.z);
        }
        else{
            x -= 12;
            // change scale
            transform.localScale = new Vector3(1.3f, transform.localScale.y, transform.localScale.z);
        }

        // move
        Sequence s = DOTween.Sequence();
        s.Append(transform.DOLocalJump(new Vector3(x,y,1), 100f, 1, 0.6f, false)).OnComplete(OnJumpCompleted).SetEase(Ease.Linear);
        s.Play();

    }

    private void OnJumpCompleted(){
        Debug.Log("OnJumpCompleted");
        isJumping = false;

        // portalLetterRef was set in JumpToLetter, so the saved position is the letter of the jump
        // that just ended.
        PlayerPrefs.SetString("SemaMapLetterPos",portalLetterRef);
        PlayerPrefs.Save();

        string nextLetter = GetNextLetterForJump();
        if(nextLetter != ""){
            JumpToLetter(nextLetter);
        }
    }

    public string GetNextLetterForJump(){

        string initialLetter = PlayerPrefs.GetString("SemaMapLetterPos","s");
        string finalLetter = PlayerPrefs.GetString("PortalFinalLetter","s");

        int initialIndex = System.Array.IndexOf(portals, initialLetter);
        int finalIndex = System.Array.IndexOf(portals, finalLetter);

        // Steps one neighbour toward the target: at 't' (2) with final 'p' (4), it returns 'i'
        // (3). Equal indices return an empty string, which ends the chain in OnJumpCompleted.
        if (initialIndex == finalIndex){
            return "";
        }
        else if(initialIndex < finalIndex){
            initialIndex ++;
        }
        else if(initialIndex > finalIndex){
            initialIndex --;
        }

        if(initialIndex > 25){
            initialIndex = 25;
        }
        return portals[initialIndex];
    }

    private int GetMapQuadrante(string letter){
        
        int index = System.Array.IndexOf(portals, letter);

        if(index <= 7){
            return 1;
        }
        else if(index <= 16){
            return 2;
        }
        else{
            return 3;
        }

    }

}
