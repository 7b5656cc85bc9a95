/*
 * Runs one runner round for the letter stored under the LetterToPlay preference. On start it
 * builds a pool of obstacle objects for the letter's skin, shows the letter, and uses Invoke to
 * play a spoken instruction followed twice by the letter's own sound. When that timer ends, it
 * sets the shared SemaRunController state to run. From then on, every 2.3 seconds it sends one
 * idle child of the letter or obstacle container across the screen by calling its
 * StaticObjectController.StartMove. Nothing is created or destroyed during play: the same pooled
 * children are reused, so both containers must already hold children before spawning starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour
{


    /// <summary>
    /// Parent of the pooled obstacles built in CreateAllObstacles. SpawnObject picks among its
    /// children at random, so every child needs a StaticObjectController.
    /// </summary>
    public GameObject obstaclesContainer;
    /// <summary>
    /// This class never creates children here, so they must exist before the first SpawnObject
    /// call, and each needs a StaticObjectController.
    /// </summary>
    public GameObject lettersContainer;

    /// <summary>
    /// Shared runner controller. This class writes its state (jump during the tutorial, run once
    /// spawning starts) and reads state and turboTaken to decide what to send next.
    /// </summary>
    public SemaRunController sema;

    /// <summary>
    /// When true, Start skips the tutorial and starts spawning at once, and SpawnObject sends only
    /// obstacles outside turbo for skins 3 and up.
    /// </summary>
    private bool isTest = false;

    // Start is called before the first frame update
    void Start()
    {
        // Obstacles are built first on both paths so the pool exists before the first SpawnObject
        // call.
        CreateAllObstacles();
        if (!isTest)
        {
            // The state stays jump for the whole tutorial and only becomes run in StartSpawing.
            sema.state = "jump";
            PlayTutorialVisual();
            PlayTutorialAudio();
        } else
        {
            StartSpawing();
        }
    }

    private void PlayTutorialVisual()
    {
        string requiredLetter = PlayerPrefs.GetString("LetterToPlay", "");

        // GameObject.Find needs an active object named LetterTutorial with a Text component in the
        // loaded scene; otherwise GetComponent is called on null.
        GameObject.Find("LetterTutorial").GetComponent<Text>().text = requiredLetter;
    }

    private void PlayTutorialAudio()
    {
        string requiredLetter = PlayerPrefs.GetString("LetterToPlay", "");
        float audioWait = 0.1f;
        AudioClip toPlay;
        // Random.Range with ints excludes the upper bound, so randomNumber is 1 to 99.
        // Values 1–32 pick avoid, 33–65 the middle branch and 66–99 jump, roughly a third each.
        int randomNumber = Random.Range(1, 100);
        if (randomNumber < 33)
        {
            toPlay = Resources.Load<AudioClip>("Audio/instructions/game/avoid");
            audioWait = 2.8f;
        }
        else if (randomNumber < 66)
        {
            // For s the middle third is split again: 1–49 of 99 give avoid and 50–99 give jump.
            // Every other letter gets remember here.
            if (requiredLetter == "s")
            {
                if (Random.Range(1, 100) < 50)
                {
                    toPlay = Resources.Load<AudioClip>("Audio/instructions/game/avoid");
                    audioWait = 2.8f;
                }
                else
                {
                    toPlay = Resources.Load<AudioClip>("Audio/instructions/game/jump");
                    audioWait = 3.8f;
                }
            } else
            {
                toPlay = Resources.Load<AudioClip>("Audio/instructions/game/remember");
                audioWait = 2.4f;
            }
            
        }
        else
        {
            toPlay = Resources.Load<AudioClip>("Audio/instructions/game/jump");
            audioWait = 3.8f;
        }

        audioWait = 3.8f;
        // PlayClipAtPoint creates a temporary audio source at that position and removes it when
        // the clip ends, so this object needs no AudioSource.
        AudioSource.PlayClipAtPoint(toPlay, new Vector3(0, 0, -10));
        // Timeline from the moment the instruction starts: with audioWait at 3.8, the letter sound
        // plays at 3.8 s and again at 5.3 s, and spawning begins at 7.3 s. Invoke finds methods by
        // name, so renaming PlayAudioCorrectLetter or StartSpawing without changing these strings
        // stops them from running.
        Invoke("PlayAudioCorrectLetter", audioWait);
        audioWait = audioWait + 1.5f;
        Invoke("PlayAudioCorrectLetter", audioWait);
        audioWait = audioWait + 2f;
        Invoke("StartSpawing", audioWait);


    }

    void PlayAudioCorrectLetter()
    {
        string requiredLetter = PlayerPrefs.GetString("LetterToPlay", "");
        // The clip path is Audio/letters/ plus the lowercased letter, so a clip must exist under
        // that name in a Resources folder.
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/letters/" + requiredLetter.ToLower()), new Vector3(0, 0, -10));

    }

    // Update is called once per frame
    void Update()
    {

    }

    void CreateAllObstacles()
    {
        // Skin 1 creates no obstacles. Skins 2–10 each instantiate three copies of every obstacle
        // prefab they use, so up to three of one kind can be on screen at once, because
        // MoveRandomObject only sends idle children.
        int skinNumber = GetSkin();



        switch (skinNumber)
        {
            case 1:
                Debug.Log("non ci sono ostacoli");
                break;
            case 2:
                // Passing false for worldPositionStays keeps the prefab's own local position under
                // the container. StaticObjectController.Awake records that position as the spot
                // the object returns to after each pass.
                Instantiate(Resources.Load("RunnerGame/obstacles/2_ostacolo_basso_A", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/2_ostacolo_basso_A", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/2_ostacolo_basso_A", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 3:
                Instantiate(Resources.Load("RunnerGame/obstacles/3_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/3_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/3_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/7_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/7_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/7_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 4:
                Instantiate(Resources.Load("RunnerGame/obstacles/4_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/4_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/4_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_scimmia", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_scimmia", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_scimmia", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 5:
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_cinghiale", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_cinghiale", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_cinghiale", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 6:
                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/5_ostacolo_alto", typeof(GameObject)), obstaclesContainer.transform, false);

                break;
            case 7:
                Instantiate(Resources.Load("RunnerGame/obstacles/1_ostacolo_basso_B", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/1_ostacolo_basso_B", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/1_ostacolo_basso_B", typeof(GameObject)), obstaclesContainer.transform, false);


                break;
            case 8:
                Instantiate(Resources.Load("RunnerGame/obstacles/9_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/9_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/9_ostacolo_basso", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 9:
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_basso", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_basso", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/8_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                break;
            case 10:
                Instantiate(Resources.Load("RunnerGame/obstacles/10_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/10_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/10_ostacolo_lungo", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_armadillo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_armadillo", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_armadillo", typeof(GameObject)), obstaclesContainer.transform, false);

                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);
                Instantiate(Resources.Load("RunnerGame/obstacles/Ostacolo_uccello_alto", typeof(GameObject)), obstaclesContainer.transform, false);

                break;
        }

        // Skins 4 and up also get one low and one high turbo object. MoveRandomObject skips any
        // child tagged Turbo once sema.turboTaken is set.
        if (skinNumber > 3)
        {
            Instantiate(Resources.Load("RunnerGame/obstacles/turbo_basso", typeof(GameObject)), obstaclesContainer.transform, false);
            Instantiate(Resources.Load("RunnerGame/obstacles/turbo_alto", typeof(GameObject)), obstaclesContainer.transform, false);
            
        }
    }

    void StartSpawing()
    {
        sema.state = "run";
        // The first spawn comes 0.1 s after the state turns to run, then one every 2.3 s.
        InvokeRepeating("SpawnObject", 0.1f, 2.3f);

    }

    void SpawnObject()
    {
        // GetSkin re-reads the preference on every spawn, so the letter and skin follow the stored
        // value at the time of each call.
        int skinNumber = GetSkin();
        // Only letters are sent while in turbo or for skins 1 and 2. Otherwise Random.Range(0,
        // 100) gives 0–99, so 70 of 100 draws send a letter and 30 send an obstacle.
        if (sema.state == "turbo" || skinNumber < 3)
            MoveRandomObject(lettersContainer);
        else
        {
            if (isTest)
                MoveRandomObject(obstaclesContainer);
            else
            {
                if (Random.Range(0, 100) < 70)
                {
                    MoveRandomObject(lettersContainer);
                }
                else
                {
                    MoveRandomObject(obstaclesContainer);
                }
            }
        }
    }

    void MoveRandomObject(GameObject container)
    {
        // With no eligible child (all moving, or only Turbo-tagged ones after the turbo was taken)
        // nothing is sent this time.
        bool anyEligible = false;
        foreach (Transform child in container.transform)
            if (!child.GetComponent<StaticObjectController>().isMoving && !(sema.turboTaken && child.gameObject.tag == "Turbo"))
                anyEligible = true;
        if (!anyEligible)
            return;

        int howMany = container.transform.childCount;
        // Any child index from 0 to childCount - 1, since the int upper bound is excluded.
        int chosenOne = Random.Range(0, howMany);
        GameObject objectToMove = container.transform.GetChild(chosenOne).gameObject;
        // A child already crossing the screen is skipped and a new pick is drawn by recursion, as
        // is a Turbo-tagged child after the turbo was taken. Each retry is a fresh random draw, so
        // the call returns once an eligible child is hit.
        if (!objectToMove.GetComponent<StaticObjectController>().isMoving)
        {
            if (sema.turboTaken && objectToMove.tag == "Turbo")
                MoveRandomObject(container);
            else
                objectToMove.GetComponent<StaticObjectController>().StartMove();
        }
        else
            MoveRandomObject(container);

    }



    /// <summary>
    /// Maps the lowercase letter to a skin number 1–10 in groups of two or three, following the
    /// same order as the letter list in StaticObjectController.GetRandomWrongLetter. Any unlisted
    /// value, including an uppercase letter, falls to skin 1.
    /// </summary>
    int GetSkin()
    {
        string requiredLetter = PlayerPrefs.GetString("LetterToPlay", "");

        if (requiredLetter == "s")
            return 1;
        else if (requiredLetter == "a")
            return 1;

        else if (requiredLetter == "t")
            return 2;
        else if (requiredLetter == "i")
            return 2;

        else if (requiredLetter == "p")
            return 3;
        else if (requiredLetter == "n")
            return 3;

        else if (requiredLetter == "c")
            return 4;
        else if (requiredLetter == "b")
            return 4;

        else if (requiredLetter == "e")
            return 5;
        else if (requiredLetter == "h")
            return 5;
        else if (requiredLetter == "r")
            return 5;

        else if (requiredLetter == "m")
            return 6;
        else if (requiredLetter == "d")
            return 6;
        else if (requiredLetter == "g")
            return 6;

        else if (requiredLetter == "o")
            return 7;
        else if (requiredLetter == "u")
            return 7;
        else if (requiredLetter == "l")
            return 7;

        else if (requiredLetter == "f")
            return 8;
        else if (requiredLetter == "k")
            return 8;
        else if (requiredLetter == "j")
            return 8;

        else if (requiredLetter == "q")
            return 9;
        else if (requiredLetter == "v")
            return 9;
        else if (requiredLetter == "w")
            return 9;

        else if (requiredLetter == "x")
            return 10;
        else if (requiredLetter == "y")
            return 10;
        else if (requiredLetter == "z")
            return 10;
        else
            return 1;
    }





}
