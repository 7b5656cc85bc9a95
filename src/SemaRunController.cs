using UnityEngine;
using DG.Tweening;

public class SemaRunController : MonoBehaviour {

    /// <summary>
    /// The states are "run", "jump" and "turbo", compared as exact strings.
    /// </summary>
    public string state = "run";
    private string correctLetter;
    public GuiManager guiManager;
    
    private Animator animator;
    public bool turboTaken;

    private Vector3 startPosRef;
    private Vector3 jumpPosRef;

    void Start() {
        // Child 1, the turbo visual, stays hidden until a turbo is caught. Child 0 holds the
        // animator.
        transform.GetChild(1).gameObject.SetActive(false);
        correctLetter = PlayerPrefs.GetString("LetterToPlay","s");
        animator = transform.GetChild(0).GetComponent<Animator>();

        // setto la posizione di start e jump
        startPosRef = GameObject.Find("SemaRefPoint_Start").transform.position;
        jumpPosRef  = GameObject.Find("SemaRefPoint_Jump").transform.position;

        turboTaken = false;
    }

    void Update() {

    }

    private void OnTriggerEnter2D(Collider2D other){
        if(other.gameObject.tag == "Letter"){
            // The taken flag makes a letter count only once, even if the trigger fires again while
            // it fades.
            if(true != other.GetComponent<StaticObjectController>().taken){
                // imposto taken nella lettera
                other.GetComponent<StaticObjectController>().taken = true;

                // aggiorno counter
                string letter = other.GetComponent<StaticObjectController>().GetLetter();
                bool isCorrect = false;
                if(letter == correctLetter){
                    isCorrect = true;
                }
                guiManager.OnLetterCatched(isCorrect);

                // Letter clips are looked up by their lower-case name.
                AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/letters/"+letter.ToLower()), new Vector3(0, 0, -10));
                
                if(isCorrect){
                    other.GetComponent<StaticObjectController>().PlayPositiveEffect();
                }
                else{
                    other.GetComponent<StaticObjectController>().PlayNegativeEffect();
                }

                // animo effetto e fade
                other.GetComponent<StaticObjectController>().FadeAwayLetter();
            }
        }
        else if(other.gameObject.tag == "Obstacle"){

            // controllo se in turbo, nel caso passo avanti
            if(state == "turbo"){
                return;
            }

            // aggiorno counter
            guiManager.OnObstacleCatched();
            
            // riproduco animazione caduta
            animator.Play("Sema_inciampo");
        }
        else if(other.gameObject.tag == "Turbo"){

            // controllo se non in turbo, nel caso allora posso fare il turbo
            if(state == "turbo"){
                return;
            }

            OnTurboCatched(other.gameObject);
            other.GetComponent<StaticObjectController>().PlayNegativeEffect();

        }
    }

    public void OnScreenClick(){

        // controllo se in turbo, nel caso non faccio nulla
        if(state == "turbo"){
            return;
        }

        Jump();
    }

    private void Jump(){

        // A second tap while in the air is ignored. The state only returns to "run" in
        // OnJumpEnded.
        if(state == "jump"){
            return;
        }

        state = "jump";

        //con il metodo Append() una TWEEN si aggiunge in fila all'altra. Oppure con il metodo Join() 2 o più TWEEN vengono fatte partire assieme. 

        Sequence s = DOTween.Sequence();
        // The jump takes 0.4 s up and 0.6 s down, 1.0 s in total. The run animation starts at 0.9
        // s, just before landing.
        s.Append(transform.DOMove(jumpPosRef, 0.4f, false).SetEase(Ease.OutQuad));
        s.Append(transform.DOMove(startPosRef, 0.6f, false).SetEase(Ease.InSine)).OnComplete(OnJumpEnded);
        s.Play();

        // riproduco animazione salto
        animator.Play("Sema_jump");

        Invoke("PlayRunAnimation",0.9f);

        // riproduco audio salto
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/runnergame/jump"), new Vector3(0, 0, -10));
    }
    
    private void PlayRunAnimation(){

        // controllo se in turbo, nel caso non faccio nulla
        if(state == "turbo"){
            return;
        }

        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/runnergame/atterra"), new Vector3(0, 0, -10));
        animator.Play("Sema_Run");
    }

    private void OnJumpEnded(){
        // controllo se non passo allo stato turbo, imposto stato run
        if(state != "turbo"){
            state = "run";
        }
    }

    private void OnTurboCatched(GameObject turboObj){

        // controllo se in turbo, nel caso non faccio nulla
        if(state == "turbo"){
            return;
        }

        // imposto stato turbo
        state = "turbo";
        turboTaken = true;

        // play turbo sound
        turboObj.GetComponent<AudioSource>().Play();

        // play animation
        animator.Play("Sema_jet");

        // abilito il drag orizzontale
        GetComponent<SemaDrag>().canDrag = true;
        transform.GetChild(1).gameObject.SetActive(true);

        // attivo timer
        Invoke("DoEndTurbo",10);
    }

    private void DoEndTurbo(){
        // torno alla posizione di partenza sull'asse x
        transform.DOMove(startPosRef, 0.5f, false).OnComplete(OnTurboFinishAnim);

        // disabilito il drag orizzontale
        GetComponent<SemaDrag>().canDrag = false;
        transform.GetChild(1).gameObject.SetActive(false);
    }

    private void OnTurboFinishAnim(){
        state = "run";
        PlayRunAnimation();
    }

}
