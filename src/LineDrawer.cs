/*
 * Drives a letter-tracing game in which the player drags a particle trail through numbered
 * markers. The markers are grouped into paths, one child of markersContainer per stroke, and each
 * release is judged against the current path. Each frame, Update moves a pointer collider, asks
 * GetMarkerNumTouchIsOn which marker it touches and logs visits in markersVisited while the
 * pointer is held. On release it checks the end marker and AreParticlesPassedInMarkers, then
 * advances to the next path, finishes the letter, or erases everything through EraseDraw. canDraw
 * gates Update; it is switched off during animations and back on by Invoke callbacks such as
 * EnableDraw and ResetAndRestart. phase goes from 0 (hand guide) to 1 in
 * OnEndCompleteGuideTutorial and to 2 in BlowAwayRight; finishing every path in phase 2 plays the
 * finale, saves progress in PlayerPrefs and changes scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Expects markersContainer and particlesContainer to be assigned, and its own first child to carry
/// a GameLetterController, which several methods reach through transform.GetChild(0).
/// </summary>
public class LineDrawer : MonoBehaviour 
{
    /// <summary>
    /// Particle system of the stroke in progress. A new instance replaces it on every press, and
    /// ResetAndRestart sets it to null, which stops Update from moving it.
    /// </summary>
    public ParticleSystem particleSystemComponent;
    /// <summary>
    /// Parent of every stroke's particle system. Completion checks, erasing and the end-of-letter
    /// effects iterate all of its children, so strokes from earlier paths stay in play until
    /// ResetAndRestart destroys them.
    /// </summary>
    public Transform particlesContainer;
    /// <summary>
    /// Each child is one path in drawing order and holds that path's markers; the path numbered
    /// currentPath sits at child index currentPath - 1.
    /// </summary>
    public Transform markersContainer;
    /// <summary>
    /// Children are circles that must not be crossed. Start replaces this with the object found by
    /// name; when the scene has no such object, the Inspector value is kept.
    /// </summary>
    public Transform avoidAreaContainer;
    /// <summary>
    /// Overwritten in Awake by the object named GuideContainer, so the scene must contain one or
    /// Awake throws.
    /// </summary>
    public Transform guideContainer;

    /// <summary>
    /// True between a press handled by Update and the matching release; a release without it is
    /// ignored.
    /// </summary>
    private bool isMousePressed;
    /// <summary>
    /// Gate for Update: while it is false, no input is read. It is cleared during animations and
    /// erasing, and set again by EnableDraw, ResetAndRestart or OnEndCompleteGuideTutorial.
    /// </summary>
    private bool canDraw;
    /// <summary>
    /// Set when a stroke starts anywhere other than marker 1; EraseDraw clears it.
    /// </summary>
    private bool drawMustBeErased;

    /// <summary>
    /// When true, AreParticlesPassedInMarkers skips the marker-coverage test, though avoid areas
    /// are still checked. It is only set for letters i and j on a later path when marker 1 is
    /// touched, and EraseDraw clears it.
    /// </summary>
    private bool canPassControl;

    /// <summary>
    /// Visit log for the current stroke, starting as [-1]. Positive entries are marker numbers; -1
    /// marks leaving the markers and is only added when the last entry differs; -2 is added for
    /// each frame spent on an avoid area. Example: pressing on marker 1, sliding to 2, then moving
    /// off gives [-1, 1, 2, -1].
    /// </summary>
    private List<int> markersVisited;
    /// <summary>
    /// 1-based number of the path being drawn; EraseDraw resets it to 1.
    /// </summary>
    private int currentPath;

    /// <summary>
    /// Shown and animated from a fixed local position by PlayPositiveFeedback.
    /// </summary>
    public GameObject semaPos;
    /// <summary>
    /// Activated by PlayFinalFeedback.
    /// </summary>
    public GameObject spiral;

    /// <summary>
    /// Marker count of each path, indexed by path number minus one, so its Count is the number of
    /// paths.
    /// </summary>
    private List<int> totalMarkersForPieces;

    /// <summary>
    /// 0 while the hand guide runs, 1 for the first free attempt, 2 for the second attempt. Marker
    /// spirals and marker particle effects only play in phase 1, and path fade-outs only happen
    /// below phase 2.
    /// </summary>
    private int phase;

    /// <summary>
    /// Picks the stroke prefab WritingGame/Shapes/shape{skin}; the value comes from GetSkin.
    /// </summary>
    private int skin;
    /// <summary>
    /// Letter being played, read from the PlayerPrefs key LetterToPlay; several rules in Update
    /// branch on it.
    /// </summary>
    private string letter;

    private List<int> lastMarkers; // per ogni path corrispondono dei marker che devono essere per forza raggiunti

    /// <summary>
    /// Accepted end markers on later paths for letters f and t. Every other letter accepts any
    /// release point on a later path.
    /// </summary>
    private List<int> lastMarkersSecondPath;

    /// <summary>
    /// Object that follows the pointer. Its circle collider is what markers, avoid areas and
    /// buttons are tested against.
    /// </summary>
    private GameObject mouseMarker;
    private Collider2D mouseCollider;

    /// <summary>
    /// Resets the visit log and the path, counts the markers and caches scene objects by name.
    /// markersContainer must be assigned, and objects named GuideContainer and MouseMarker must
    /// exist, or these lookups throw.
    /// </summary>
    void Awake()
    {
        markersVisited = new List<int>();
        markersVisited.Add(-1);
        currentPath = 1;

        // Must run here, before Start reads totalMarkersForPieces[0]; at least one path is
        // required.
        PopulateMarkersForPiecesList();

        guideContainer = GameObject.Find("GuideContainer").transform;

        mouseMarker = GameObject.Find("MouseMarker");
        mouseCollider = mouseMarker.GetComponent<CircleCollider2D>();
    }

    /// <summary>
    /// Builds the per-letter end-marker rules. letter is read before GetSkin because GetSkin
    /// depends on it.
    /// </summary>
    void Start()
    {
        if (GameObject.Find("AvoidAreaContainer") != null)
        {
            avoidAreaContainer = GameObject.Find("AvoidAreaContainer").transform;
        }

        letter = PlayerPrefs.GetString("LetterToPlay", "");
        skin = GetSkin();
        lastMarkers = new List<int>();
        lastMarkersSecondPath = new List<int>();

        // The first path ends on the marker whose number equals that path's marker count, for
        // example 4 for a path of four markers.
        lastMarkers.Add(totalMarkersForPieces[currentPath - 1]);

        if (letter == "p")
        {
            lastMarkers.Add(2); // rispondo la mano sullpestello
            lastMarkers.Add(3);
        }

        if (letter == "f" || letter == "t")
        {
            lastMarkersSecondPath.Add(2); // rispondo la mano sul pestello
        }
    }

    /// <summary>
    /// Records each path's child count in container order; a path with no markers gives 0.
    /// </summary>
    private void PopulateMarkersForPiecesList()
    {
        totalMarkersForPieces = new List<int>();
        foreach (Transform child in markersContainer.transform)
        {
            totalMarkersForPieces.Add(child.childCount);
        }
    }

    /// <summary>
    /// Places the pointer marker at the current screen pointer position, as Update also does every
    /// frame.
    /// </summary>
    private void ResetMouseMarkerPosition()
    {
        mouseMarker.transform.position = Input.mousePosition;
    }

    /// <summary>
    /// Reports whether the pointer collider touches the object named SemaHead, which must have a
    /// CircleCollider2D. Returns false when no such object exists.
    /// </summary>
    private bool TouchIsOnSemaHead()
    {
        GameObject go = GameObject.Find("SemaHead");
        if (go == null)
        {
            return false;
        }

        CircleCollider2D col = go.GetComponent<CircleCollider2D>();
        if (col.IsTouching(mouseCollider))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same test as TouchIsOnSemaHead, for the object named ButtonBackMap.
    /// </summary>
    private bool TouchIsOnBackButton()
    {
        GameObject go = GameObject.Find("ButtonBackMap");
        if (go == null)
        {
            return false;
        }

        CircleCollider2D col = go.GetComponent<CircleCollider2D>();
        if (col.IsTouching(mouseCollider))
        {
            return true;
        }

        return false;
    }

    // Update is called once per frame
    void Update () 
	{
        // No input is read while drawing is disabled, including button taps, which are only
        // checked here on release.
        if (!canDraw)
        {
            return;
        }

        // The collider is moved before the marker test, but IsTouching reports contacts from the
        // last physics step, so the result can trail the pointer.
        mouseMarker.transform.position = Input.mousePosition;

        // -1 means no marker, -2 an avoid area, and any other value is a marker number on the
        // current path.
        int markerNumIsOn = GetMarkerNumTouchIsOn(Input.mousePosition);

        // Press: start a new stroke with its own particle system under particlesContainer.
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            Debug.Log("mouse down");
            isMousePressed = true;
            
            // The prefab is loaded from Resources by skin number and placed at the screen pointer
            // position.
            GameObject particleGO = (GameObject)Instantiate(Resources.Load("WritingGame/Shapes/shape" + skin, typeof(GameObject)), Input.mousePosition, Quaternion.identity, particlesContainer);

            particleSystemComponent = particleGO.GetComponent<ParticleSystem>();

            var emission = particleSystemComponent.emission;
            emission.enabled = false;
            emission.enabled = true;

            // Narrow screens get fewer particles per unit of distance moved.
            if (Screen.width < 1000)
            {
                emission.rateOverDistance = 0.08f;
            }

            // A press on a marker is logged. A press anywhere other than marker 1, on or off a
            // marker, flags the stroke with drawMustBeErased.
            if (markerNumIsOn > 0)
            {
                markersVisited.Add(markerNumIsOn);

                if (letter == "i" || letter == "j")
                {
                    emission.rateOverTime = 2;
                }

                // For i and j on a later path, starting on marker 1 sets canPassControl.
                if (markerNumIsOn == 1)
                {
                    if ((letter == "i" || letter == "j") && currentPath > 1)
                    {
                        canPassControl = true;
                    }
                }
                else
                {
                    drawMustBeErased = true;
                }
            }
            else
            {
                drawMustBeErased = true;
            }
        } 

        // Release: forward taps on the head or back button first, then judge the stroke.
        if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            // A release with no tracked press leaves Update entirely.
            if (!isMousePressed)
            {
                return;
            }


            if (TouchIsOnSemaHead())
            {
                Debug.Log("========= SEMA HEAD tap");
                GameObject.Find("CanvasBg").GetComponent<WritingGameManager>().OnSemaHeadTap();
            }
            if (TouchIsOnBackButton())
            {
                Debug.Log("========= BACK BUTTON tap");
                GameObject.Find("CanvasBg").GetComponent<WritingGameManager>().BackMapButtonHandler();
            }

            isMousePressed = false;

            bool lastTouchCorrectMarker = false;

            Debug.Log("-----------------qui boh ma markerNumIsOn = " + markerNumIsOn);
            // Same i/j rule as on press, so ending on marker 1 also relaxes the coverage test.
            if (markerNumIsOn > 0)
            {
                if (markerNumIsOn == 1)
                {
                    if (letter == "i" || letter == "j")
                    {
                        if (currentPath > 1)
                        {
                            canPassControl = true;
                        }
                    }
                }
            }

            // Decides whether the release point is an accepted end. On the first path it must be
            // in lastMarkers, which for p also includes 2 and 3. On later paths f and t need
            // marker 2, and every other letter passes.
            if (currentPath > 1)
            {
                // se sono al secondo path di qualche lettera edge case
                if (letter == "f" || letter == "t")
                {
                    if (lastMarkersSecondPath.IndexOf(markerNumIsOn) >= 0)
                    {
                        lastTouchCorrectMarker = true;
                    }
                }
                else
                {
                    lastTouchCorrectMarker = true;
                }
            }
            else
            {
                if (lastMarkers.IndexOf(markerNumIsOn) >= 0)
                {
                    lastTouchCorrectMarker = true;
                }
            }

            // For o, ending on marker 1 is accepted whatever the path rules say.
            if (letter == "o" && markerNumIsOn == 1)
            {
                lastTouchCorrectMarker = true;
            }

            // Both the end marker and the particle coverage must pass; otherwise the drawing is
            // erased.
            if (lastTouchCorrectMarker)
            {
                if (AreParticlesPassedInMarkers())
                {
                    canDraw = false;

                    Debug.Log("OK Path completato bene!");

                    // Last path done. In phase 2 the letter is finished, and counting from this
                    // release the like-in sequence starts at 2.5 s and the feedback scene at 8.5
                    // s. Otherwise praise plays, the Bongolala animation at 1.5 s, and
                    // BlowAwayRight at 2.6 s, which moves phase 1 to phase 2.
                    if (currentPath == totalMarkersForPieces.Count)
                    {
                        FadeOutLastPath();

                        if (phase == 2)
                        {
                            // finita lettera
                            transform.GetChild(0).GetComponent<GameLetterController>().DoFadeAnim("in");

                            PlayFinalFeedback();

                            Invoke("ShowFinalLikeIn", 2.5f);

                            Invoke("OpenFeedbackScene", 8.5f);

                        }
                        else
                        {
                            PlayPositiveFeedback();

                            Invoke("PlayBongolalaAnimation", 1.5f);

                            Invoke("BlowAwayRight", 2.6f);
                        }

                    }
                    else
                    {
                        Debug.Log("ho finito un pezzo!");
                        // Keeps the particles drawn so far and brings in the next path's markers.
                        HandleSinglePieceFinished();
                    }
                }
                else
                {
                    EraseDraw();
                }
            }
            else
            {
                if (!lastTouchCorrectMarker)
                {
                    Debug.Log("non mi sono fermato sull'utimo marker");
                }

                if (drawMustBeErased)
                {
                    Debug.Log("non sono partito dal primo marker");
                }

                EraseDraw();
            }
        }
        else if (isMousePressed && particleSystemComponent != null) 
		{
			// While the pointer is held, the stroke's particle system follows it, so it emits
			// along the drawn line.
			particleSystemComponent.transform.position = Input.mousePosition;

            if (markerNumIsOn > 0)
            {
                // Only a change of marker is logged, so resting on one marker adds a single entry.
                if (markersVisited[markersVisited.Count - 1] != markerNumIsOn)
                {
                    // The spiral plays only in phase 1, and only on the first visit to a marker
                    // within this stroke.
                    if (phase == 1 && markersVisited.IndexOf(markerNumIsOn) == -1)
                    {
                        PlaySpiralOnMarker(markerNumIsOn);
                    }

                    // For o, once both 1 and 6 have been logged, further arrivals at marker 1 are
                    // not logged. IndexOf(x) <= 0 means x is absent, because index 0 always holds
                    // the -1 sentinel.
                    if (letter != "o") {
                        markersVisited.Add(markerNumIsOn);
                    }
                    else if (markersVisited.IndexOf(1) <= 0 || markersVisited.IndexOf(6) <= 0 || markerNumIsOn != 1)
                    {
                        // se non ho già messo 1, 6 e poi 1 di nuovo, mi muovo dove voglio
                        markersVisited.Add(markerNumIsOn);
                    }

                    // Reaching any new marker hides the guide hand.
                    SetHandVisibility(false);
                }

                // In phase 1 the marker effect is retriggered on every frame the pointer stays on
                // the marker.
                if (phase == 1)
                {
                    PlayParticleEffectOnMarker(markerNumIsOn);
                }
            }
            else
            {
                // Every frame on an avoid area appends another -2, while leaving the markers
                // appends a single -1.
                if (markerNumIsOn == -2)
                {
                    markersVisited.Add(-2);

                    Debug.Log("--metto " + markerNumIsOn);
                }
                else
                {
                    if (markersVisited[markersVisited.Count - 1] != -1)
                    {
                        markersVisited.Add(-1);
                    }
                }
            }
		}
	}

    /// <summary>
    /// Local position of the first marker of the first path; OnEndCompleteGuideTutorial uses it to
    /// place the hand.
    /// </summary>
    public Vector3 GetFirstMarkerPostion()
    {
        return markersContainer.GetChild(0).GetChild(0).transform.localPosition;
    }

    /// <summary>
    /// Shows the current path's markers with staggered enter animations and schedules when drawing,
    /// the hand and the guide resume. The delay grows by 0.5 s after each marker that has children.
    /// Example: markers with, without and with children start at 0, 0.5 and 0.5 s, leaving
    /// delayTime at 1.0, so drawing returns at 1.5 s. In phase 0 drawing is not re-enabled here.
    /// </summary>
    public void DoMarkersComeIn()
    {
        // disabilito il draw
        canDraw = false;

        markersContainer.GetChild(currentPath - 1).gameObject.SetActive(true);

        Transform markersAnimGroup = markersContainer.GetChild(currentPath - 1).transform;
        float delayTime = 0;
        foreach (Transform child in markersAnimGroup)
        {
            child.GetComponent<MarkerController>().PlayEnterAnimation(delayTime);

            if (child.childCount > 0)
            {
                delayTime += 0.5f;
            }
        }

        if (phase != 0) // se sono al tutorial lascio che lo anim della mano sia finita prima di attivare il drar
        {
            // riabilito il draw ma più tardi (divido l'else if perchè non ha senso che le mani compaiano solo alla seconda lettera)
            Invoke("EnableDraw", delayTime + 0.5f);
        }

        // The hand reappears after the markers on the first path of phase 1, and always in phase
        // 0, where the guide follows 1.5 s later.
        if (phase == 1 && currentPath == 1)
        {
            Invoke("SetInitialHandVisibility", delayTime);
        }
        else if (phase == 0)
        {
            Invoke("SetInitialHandVisibility", delayTime);

            Invoke("PlayGuideTutorial", delayTime + 1.5f);
        }
    }

    private void EnableDraw()
    {
        canDraw = true;
    }

    /// <summary>
    /// Parameterless wrapper so that Invoke can call SetHandVisibility(true).
    /// </summary>
    private void SetInitialHandVisibility()
    {
        SetHandVisibility(true);
    }

    /// <summary>
    /// Moves to the next path. It clears the visit log, fades out the finished path while its index
    /// is still currentPath - 1, activates the next group (child currentPath), then increments. A
    /// next path must exist; Update only calls this when currentPath is below the path count.
    /// </summary>
    private void HandleSinglePieceFinished()
    {
        markersVisited.Clear();
        markersVisited.Add(-1);

        FadeOutLastPath();
        markersContainer.GetChild(currentPath).gameObject.SetActive(true);
        currentPath++;

        // faccio entrare i marker con un effetto
        DoMarkersComeIn();
    }

    /// <summary>
    /// Fades the first path's markers back in after they were faded out on completion.
    /// </summary>
    private void FadeInFirstPath()
    {
        Transform markersAnimGroup = markersContainer.GetChild(0).transform;

        foreach (Transform child in markersAnimGroup)
        {
            child.GetComponent<MarkerController>().DoFadeAnim("in");
        }
    }

    /// <summary>
    /// In phase 2 markers are left as they are.
    /// </summary>
    private void FadeOutLastPath()
    {
        if (phase > 1)
        {
            return;
        }

        Transform markersAnimGroup = markersContainer.GetChild(currentPath - 1).transform;

        foreach (Transform child in markersAnimGroup)
        {
            child.GetComponent<MarkerController>().DoFadeAnim("out");
        }
    }

    private void HideAllPaths()
    {
        foreach (Transform child in markersContainer.transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Checks the visit log rather than the particles. Any -2 fails, and every number from 1 to the
    /// current path's marker count must appear, in any order. Example: with 3 markers, [-1, 1, 3,
    /// -1, 2] passes, while [-1, 1, 3] fails on 2.
    /// </summary>
    private bool isPathCompletedCorrectly()
    {
        // cerco i markers in ordine: metto in sequenza corretta i numeri dei punti visitati, ovvero
        // cerco nella lista di markers il numero 1, 2, 3, ... totais 

        if (markersVisited.IndexOf(-2) >= 0)
        {
            Debug.Log("---------avevo aggiunto -2 ");
            return false;
        }

        int totalMarkersToVisit = totalMarkersForPieces[currentPath - 1];
        for (int i = 1; i <= totalMarkersToVisit; i++)
        {
            if (markersVisited.IndexOf(i) < 0)
            {
                Debug.Log("---------non ho visitato il punto " + i);
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Marker n is taken as child n - 1 of the current path group, so marker numbers must follow
    /// child order.
    /// </summary>
    private void PlayParticleEffectOnMarker(int markerNum)
    {
        // il marker con indice markerNum - 1 del path corrente
        Transform marker = markersContainer.GetChild(currentPath - 1).GetChild(markerNum - 1);
        marker.GetComponent<MarkerController>().PlayFeedbackAnim();
    }

    /// <summary>
    /// Uses the same lookup as PlayParticleEffectOnMarker; the sound plays only for markers that
    /// have children.
    /// </summary>
    private void PlaySpiralOnMarker(int markerNum)
    {
        // il marker con indice markerNum - 1 del path corrente
        Transform marker = markersContainer.GetChild(currentPath - 1).GetChild(markerNum - 1);
        marker.GetComponent<MarkerController>().PlaySpiralAnim();

        if (marker.childCount > 0)
        {
            AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/Effects/marker_pos"), new Vector3(0, 0, -10));
        }
    }

    /// <summary>
    /// Returns the number of a current-path marker that the pointer collider touches, picked at
    /// random if several overlap. Otherwise it returns -2 if the collider touches any avoid area,
    /// else -1. Avoid areas are only checked when no marker is touched, so a marker wins over an
    /// overlapping avoid area.
    /// </summary>
    private int GetMarkerNumTouchIsOn(Vector3 touchPos)
    {
        List<int> markersHit = new List<int>();

        foreach (Transform child in markersContainer.GetChild(currentPath - 1).transform)
        {
            CircleCollider2D collider = child.GetComponent<CircleCollider2D>();
            if (collider.IsTouching(mouseCollider))
            {
                markersHit.Add(child.GetComponent<MarkerController>().markerNumber);
            }
        }

        if (markersHit.Count > 0)
        {
            return markersHit[UnityEngine.Random.Range(0, markersHit.Count)];
        }
        else
        {
            if (avoidAreaContainer != null)
            {
                // controllo anche all'interno dell'avoir area
                foreach (Transform child in avoidAreaContainer.transform)
                {
                    CircleCollider2D collider = child.GetComponent<CircleCollider2D>();
                    if (collider.IsTouching(mouseCollider))
                    {
                        return -2;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Stops drawing and gives every live particle a random velocity of up to 100 in each of x and
    /// y. The array has one spare slot; GetParticles returns how many particles it copied, and only
    /// that many are written back.
    /// </summary>
    private void MakeParticlesExplode() 
	{
        Debug.Log("==explode");
        canDraw = false;

        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();

            var Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            for (int i = 0; i < num; i++)
            {
                Particles[i].velocity = new Vector3(UnityEngine.Random.Range(-100f, 100f), UnityEngine.Random.Range(-100f, 100f), 0);
            }

            thisParticleSystem.SetParticles(Particles, num);
        }

    }

    /// <summary>
    /// Same scheme as MakeParticlesExplode, but pushes particles to the right (x 400 to 1500, y
    /// -400 to 400). It then starts the background letter's fade animation and, in phase 1, moves
    /// to phase 2 and schedules the second-phase reset 2.5 s later.
    /// </summary>
    private void BlowAwayRight()
    {
        Debug.Log("explode");
        canDraw = false;

        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();

            var Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            for (int i = 0; i < num; i++)
            {
                Particles[i].velocity = new Vector3(UnityEngine.Random.Range(400f, 1500f), UnityEngine.Random.Range(-400f, 400f), 0);
            }

            thisParticleSystem.SetParticles(Particles, num);
        }

        // trovo la lettera a fondo scena e la fade out
        transform.GetChild(0).GetComponent<GameLetterController>().DoFadeAnim("in");

        if (phase == 1)
        {
            phase++;

            Invoke("PrepareSecondPhase", 2.5f);
            PlayAudioTutorial2();
        }
    }

    /// <summary>
    /// Cancels the whole letter, not only the current stroke. Drawing stops, the flags and visit
    /// log are reset, only the first path is shown again, and currentPath returns to 1. Particles
    /// are then shrunk one by one over one second and removed by ResetAndRestart, which re-enables
    /// drawing.
    /// </summary>
    private void EraseDraw()
    {
        Debug.Log("EraseDraw");

        canDraw = false;
        drawMustBeErased = false;
        canPassControl = false;

        // reset del current path
        markersVisited.Clear();
        markersVisited.Add(-1);

        foreach (Transform child in markersContainer) // nascondo tutti i path / tutti i markers
        {
            child.gameObject.SetActive(false);
        }
        markersContainer.GetChild(0).gameObject.SetActive(true); // mantengo attivo solo il primo path

        // In phase 1 a completed first path was faded out, so it is brought back before
        // currentPath is reset.
        if (phase == 1 && currentPath != 1)
        {
            FadeInFirstPath();
        }

        currentPath = 1; // resetto il percorso

        EraseDraw_Backward();
    }

    /// <summary>
    /// Spreads the removal over totalTime. It counts the live particles, gives each an equal slot,
    /// and starts one coroutine per particle with its 1-based position, taken in reverse order
    /// within each system. Example: 200 particles give waitTime 0.005 s, so the first shrinks at
    /// 0.005 s and the last at 1 s. With no particles waitTime becomes float infinity, but no
    /// coroutine starts.
    /// </summary>
    private void EraseDraw_Backward()
    {
        float totalTime = 1;
        int count = 0;

        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();
            ParticleSystem.Particle[] Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            count += num;
        }

        float waitTime = totalTime / count;
        count = 0;

        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();

            ParticleSystem.Particle[] Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            for (int i = num - 1; i >= 0; i--)
            {
                count++;

                StartCoroutine(RemoveSingleParticle(waitTime, count));
            }
        }

        // The stroke objects are destroyed at totalTime, the same second the last shrink is
        // scheduled.
        Invoke("ResetAndRestart", totalTime);
    }

    /// <summary>
    /// After its delay, walks the particles that exist at that moment, in the same order as
    /// EraseDraw_Backward, and shrinks the counterOut-th one to size 0.01. Because the particles
    /// are read again, a position refers to whichever particle holds that place now.
    /// </summary>
    IEnumerator RemoveSingleParticle(float waitTime, int counterOut)
    {
        yield return new WaitForSeconds(waitTime * counterOut);

        int count = 0;
        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();
            var main = thisParticleSystem.main;

            ParticleSystem.Particle[] Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            for (int i = num - 1; i >= 0; i--)
            {
                count++;

                if (count == counterOut)
                {
                    Particles[i].size = 0.01f;    
                }
            }

            thisParticleSystem.SetParticles(Particles, num);
        }
    }

    
    /// <summary>
    /// Another way to erase: gives every stroke a random gravity modifier between 30 and 40 so the
    /// particles fall, then resets after 2 s.
    /// </summary>
    private void EraseDraw_WithGravity()
    {
        Invoke("ResetAndRestart", 2);

        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();
            var main = thisParticleSystem.main;

            main.gravityModifier = new ParticleSystem.MinMaxCurve(30, 40);
        }
    }

    /// <summary>
    /// Destroys all stroke objects, clears the pressed state and the current system so Update stops
    /// moving it, enables drawing and shows the hand. Destroy takes effect at the end of the frame.
    /// </summary>
    private void ResetAndRestart()
    {
        foreach (Transform child in particlesContainer) 
        {
            Destroy(child.gameObject);
        }

        particleSystemComponent = null;
        canDraw = true;
        isMousePressed = false;

        SetHandVisibility(true);
    }

    /// <summary>
    /// Logs completion through the Tracker object when one exists, saves the unlock and highlight
    /// letters, then calls Initiate.Fade for the FeedbackPos scene with white.
    /// </summary>
    private void OpenFeedbackScene()
    {
        if (GameObject.Find("Tracker") != null) 
		{
			GameObject.Find("Tracker").GetComponent<Tracker> ().LogWritingGameCompleted (letter);
		}

        UpdateLastUnlockedLetter();
        SetLetterToHighlightInMap();

        Initiate.Fade("FeedbackPos", Color.white, 3.5f);
    }


    /// <summary>
    /// Showing makes the hand opaque and replays its scale-up from near zero with no delay. Hiding
    /// only sets alpha to 0 and leaves scale and animations untouched. Does nothing when no object
    /// named Hand exists.
    /// </summary>
    private void SetHandVisibility(bool setVisible)
    {
        GameObject hand = GameObject.Find("Hand");
        if (hand == null)
        {
            return;
        }

        if (setVisible)
        {
            hand.GetComponent<Image>().color = new Vector4(1, 1, 1, 1);
            hand.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
            hand.GetComponent<ScaleToAnimation>().delay = 0;
            hand.GetComponent<ScaleToAnimation>().Animate();
        }
        else
        {
            hand.GetComponent<Image>().color = new Vector4(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// Runs 2.5 s after BlowAwayRight: fades the background letter out and erases the first
    /// attempt. EraseDraw switches drawing straight back off, so it is ResetAndRestart, a second
    /// later, that actually enables drawing.
    /// </summary>
    private void PrepareSecondPhase()
    {
        Debug.Log("PrepareSecondPhase");

        transform.GetChild(0).GetComponent<GameLetterController>().DoFadeAnim("out");

        canDraw = true;

        EraseDraw();
    }

    /// <summary>
    /// Needs an object named Bongolala with MoveObject and AudioSource components.
    /// </summary>
    private void PlayBongolalaAnimation()
    {
        GameObject.Find("Bongolala").GetComponent<MoveObject>().Animate();
        GameObject.Find("Bongolala").GetComponent<AudioSource>().Play();
    }

    public void PlayPositiveFeedback()
    {
        Debug.Log("PlayPositiveFeedback");

        // semaPos is activated and placed at local (-490, -210) before its move animation starts.
        semaPos.SetActive(true);
        semaPos.transform.localPosition = new Vector3(-490, -210, 0);
        semaPos.GetComponent<MoveObject>().Animate();
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/Effects/feedPos_primo_step"), new Vector3(0, 0, -10));
        PlayFeedbackPosAudio();
    }

    private void PlayRandomAudioPositive()
    {
        AudioClip clip;

        // Integer Random.Range(1, 100) yields 1 to 99, so the bands hold 24, 25, 25 and 25 values,
        // making amazing slightly less likely than the others.
        int r = UnityEngine.Random.Range(1, 100);
        if (r < 25)
        {
            clip = Resources.Load<AudioClip>("Audio/feedback/amazing");
        }
        else if (r >= 25 && r < 50)
        {
            clip = Resources.Load<AudioClip>("Audio/feedback/awesome");
        }
        else if (r >= 50 && r < 75)
        {
            clip = Resources.Load<AudioClip>("Audio/feedback/brilliant");
        }
        else
        {
            clip = Resources.Load<AudioClip>("Audio/feedback/welldone");
        }

        AudioSource.PlayClipAtPoint(clip, new Vector3(0, 0, -10));
    }

    /// <summary>
    /// Finale: plays a sound and a random praise, activates the spiral, then enables and plays the
    /// UI particle systems named FinalParticles1, FinalParticles2 and FinalParticles6.
    /// </summary>
    private void PlayFinalFeedback()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/Effects/feedback_finale"), new Vector3(0, 0, -10));
        PlayFeedbackPosAudio();
        spiral.SetActive(true);

        UIParticleSystem particle1 = GameObject.Find("FinalParticles1").transform.GetComponent<UIParticleSystem>();
        particle1.enabled = true;
        particle1.GetComponent<ParticleSystem>().Play();

        UIParticleSystem particle2 = GameObject.Find("FinalParticles2").transform.GetComponent<UIParticleSystem>();
        particle2.enabled = true;
        particle2.GetComponent<ParticleSystem>().Play();

        UIParticleSystem particle6 = GameObject.Find("FinalParticles6").transform.GetComponent<UIParticleSystem>();
        particle6.enabled = true;
        particle6.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Starts the background letter's full fade-out coroutine and sets a very high gravity (random
    /// 200 to 1000) so the drawn particles drop away.
    /// </summary>
    private void FadeOutLettersAndParticles()
    {
        // anim per le lettere scritte e per quella di sfondo

        StartCoroutine(transform.GetChild(0).GetComponent<GameLetterController>().DoCompleteFadeOutAnimCoroutine());
        
        foreach (Transform particles in particlesContainer)
        {
            var main = particles.GetComponent<ParticleSystem>().main;
            main.gravityModifier = new ParticleSystem.MinMaxCurve(200, 1000);
        }
    }

    /// <summary>
    /// Unlocks the letter after the one played in lettersOrder, but only if it lies past the stored
    /// last unlocked letter (default s). Example: after t (index 2) with a stored a (index 1),
    /// index 3 &gt; 1, so i is saved. After z, index 26 is clamped to 25 and UnlockedAllLetters is
    /// set to true.
    /// </summary>
    private void UpdateLastUnlockedLetter()
    {
        string[] lettersOrder = new string[26] { "s", "a", "t", "i", "p", "n", "c", "b", "e", "h", "r", "m", "d", "g", "o", "u", "l", "f", "k", "j", "q", "v", "w", "x", "y", "z"};

        string lastLetterUnlock = PlayerPrefs.GetString("LastUnlockedLetter", "s");
        string letterPlayed = PlayerPrefs.GetString("LetterToPlay", "");

        int lastLetterUnlockIndex = Array.IndexOf(lettersOrder, lastLetterUnlock);
        int letterPlayedIndex = Array.IndexOf(lettersOrder, letterPlayed);

        letterPlayedIndex++;

        if (letterPlayedIndex > lastLetterUnlockIndex)
        {
            if (letterPlayedIndex > 25)
            {
                letterPlayedIndex = 25;
                PlayerPrefs.SetString("UnlockedAllLetters", "true");
            }

            PlayerPrefs.SetString("LastUnlockedLetter", lettersOrder[letterPlayedIndex]);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Maps letters to stroke skins 1 to 10 in groups that follow the unlock order (s and a give 1,
    /// t and i give 2, up to x, y and z giving 10). Any other value gets 1.
    /// </summary>
    private int GetSkin()
    {
        if (letter == "s")
        {
            return 1;
        }
        if (letter == "a")
        {
            return 1;
        }
        if (letter == "t")
        {
            return 2;
        }
        if (letter == "i")
        {
            return 2;
        }
        if (letter == "p")
        {
            return 3;
        }
        if (letter == "n")
        {
            return 3;
        }
        if (letter == "c")
        {
            return 4;
        }
        if (letter == "b")
        {
            return 4;
        }
        if (letter == "e")
        {
            return 5;
        }
        if (letter == "h")
        {
            return 5;
        }
        if (letter == "r")
        {
            return 5;
        }
        if (letter == "m")
        {
            return 6;
        }
        if (letter == "d")
        {
            return 6;
        }
        if (letter == "g")
        {
            return 6;
        }
        if (letter == "o")
        {
            return 7;
        }
        if (letter == "u")
        {
            return 7;
        }
        if (letter == "l")
        {
            return 7;
        }
        if (letter == "f")
        {
            return 8;
        }
        if (letter == "k")
        {
            return 8;
        }
        if (letter == "j")
        {
            return 8;
        }
        if (letter == "q")
        {
            return 9;
        }
        if (letter == "v")
        {
            return 9;
        }
        if (letter == "w")
        {
            return 9;
        }
        if (letter == "x")
        {
            return 10;
        }
        if (letter == "y")
        {
            return 10;
        }
        if (letter == "z")
        {
            return 10;
        }

        return 1;
    }

    private void PlayFeedbackPosAudio()
    {
        // Ten clips share 100-wide bands of a float from 0 to 1000. The float Random.Range can
        // return 1000 itself, which matches no band and keeps the initial awsome, as the 100 to
        // 200 band does.
        float r = UnityEngine.Random.Range(0f, 1000f);

        string audioName = "awsome";
        if (r < 100)
        {
            audioName = "amazing";

        }
        else if (r < 200)
        {
            audioName = "awsome";
        }
        else if (r < 300)
        {
            audioName = "bravo";
        }
        else if (r < 400)
        {
            audioName = "brilliant";
        }
        else if (r < 500)
        {
            audioName = "correct";
        }
        else if (r < 600)
        {
            audioName = "excellent";
        }
        else if (r < 700)
        {
            audioName = "greatjob";
        }
        else if (r < 800)
        {
            audioName = "super";
        }
        else if (r < 900)
        {
            audioName = "well_done";
        }
        else if (r < 1000)
        {
            audioName = "you_did_it";
        }

        PlayAudio("Audio/WritingGame/Feedbacks/Pos/" + audioName);
    }

    private void PlayAudio(string audioPath)
    {
        // Every clip in this component plays at the same fixed point (0, 0, -10).
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>(audioPath), new Vector3(0, 0, -10));
    }

    IEnumerator PlayAudioWithDelay(string audioPath, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        PlayAudio(audioPath);
    }

    /// <summary>
    /// Third step of the finale: starts the spoken sentence, fades the letters and particles at 2.5
    /// s and shows the sticker at 3 s. Counted from the final release that is 2.5, 5.0 and 5.5 s,
    /// ahead of OpenFeedbackScene at 8.5 s.
    /// </summary>
    private void ShowFinalLikeIn()
    {
        PlayLikeInAudio();

        Invoke("FadeOutLettersAndParticles", 2.5f);

        Invoke("PlayLikeInImage", 3f);
    }

    /// <summary>
    /// Loads the sticker for the played letter into the second child of LikeInContainer and shows
    /// it.
    /// </summary>
    private void PlayLikeInImage()
    {
        string letter = PlayerPrefs.GetString("LetterToPlay", "");

        GameObject likeInContainer = GameObject.Find("LikeInContainer");

        GameObject parolaScritta = likeInContainer.transform.GetChild(0).gameObject;
        GameObject parolaDisegnata = likeInContainer.transform.GetChild(1).gameObject;

        parolaDisegnata.GetComponent<Image>().sprite = Resources.Load<Sprite>("Stickers/images/WritingGame/STICKER_WORDS/" + letter);
        parolaDisegnata.SetActive(true);
    }

    /// <summary>
    /// Schedules the spoken sentence: the intro now, the letter name at 2.2 s, like_in at 3.2 s and
    /// the example word at 4.3 s.
    /// </summary>
    private void PlayLikeInAudio()
    {
        PlayAudio("Audio/WritingGame/Feedbacks/thisistheletter");

        string letter = PlayerPrefs.GetString("LetterToPlay", "");

        StartCoroutine(PlayAudioWithDelay("Audio/letters/" + letter, 2.2f));

        StartCoroutine(PlayAudioWithDelay("Audio/WritingGame/Feedbacks/like_in", 3.2f));

        StartCoroutine(PlayAudioWithDelay("Audio/WritingGame/words/" + GetLikeInWord(letter), 4.3f));
    }

    /// <summary>
    /// Example word for each letter, used as a clip name under Audio/WritingGame/words; letters
    /// without an entry get an empty string.
    /// </summary>
    private string GetLikeInWord(string letter)
    {
        if (letter == "a") {
            return "ant";
        }
        if (letter == "b") {
            return "banana";
        }
        if (letter == "c")
        {
            return "carrot";
        }
        if (letter == "d"){
            return "drum";
        }
        if (letter == "e"){
            return "elephant";
        }
        if (letter == "f") {
            return "football";
        }
        if (letter == "g") {
            return "giraffe";
        }
        if (letter == "h") {
            return "hippopotamus";
        }
        if (letter == "i"){
            return "ink";
        }
        if (letter == "j") {
            return "jellyfish";
        }
        if (letter == "k"){
            return "keyboard";
        }
        if (letter == "l"){
            return "lion";
        }
        if (letter == "m") {
            return "monkey";
        }
        if (letter == "n"){
            return "nest";
        }
        if (letter == "o"){
            return "ostrich";
        }
        if (letter == "p"){
            return "pineapple";
        }
        if (letter == "q"){
            return "quack";
        }
        if (letter == "r") {
            return "rabbit";
        }
        if (letter == "s"){
            return "sema";
        }
        if (letter == "t") {
            return "tortoise";
        }
        if (letter == "u") {
            return "umbrella";
        }
        if (letter == "v"){
            return "van";
        }
        if (letter == "x"){
            return "ox";
        }
        if (letter == "w") {
            return "watermelon";
        }
        if (letter == "y") {
            return "yam";
        }
        if (letter == "z") {
            return "zebra";
        }

        return "";
    }

    /// <summary>
    /// Saves the letter after the one played as LetterToHighlightInMap, clamped at z. Unlike
    /// UpdateLastUnlockedLetter it always writes, even when that letter is already unlocked.
    /// </summary>
    private void SetLetterToHighlightInMap()
    {
        string[] lettersOrder = new string[26] { "s", "a", "t", "i", "p", "n", "c", "b", "e", "h", "r", "m", "d", "g", "o", "u", "l", "f", "k", "j", "q", "v", "w", "x", "y", "z"};

        string letterPlayed = PlayerPrefs.GetString("LetterToPlay", "");
        int letterPlayedIndex = Array.IndexOf(lettersOrder, letterPlayed);
        letterPlayedIndex++;

        if (letterPlayedIndex > 25)
        {
            letterPlayedIndex = 25;
        }

        // salvo la nuova lettera
        PlayerPrefs.SetString("LetterToHighlightInMap", lettersOrder[letterPlayedIndex]);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Plays tutorial_2, then PlayAudioLetter speaks the letter 2.5 s later.
    /// </summary>
    private void PlayAudioTutorial2()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/WritingGame/tutorial/tutorial_2"), new Vector3(0, 0, -10));

        Invoke("PlayAudioLetter", 2.5f);
    }

    public void PlayAudioLetter()
    {
        AudioSource.PlayClipAtPoint(Resources.Load<AudioClip>("Audio/letters/" + letter), new Vector3(0, 0, -10));
    }

    /// <summary>
    /// Starts the hand guide on path 1 and sets this object as the follower's callerObj. On narrow
    /// screens the hand's first three child particle systems first get a higher emission rate over
    /// distance and a wider shape radius.
    /// </summary>
    public void PlayGuideTutorial()
    {
        Debug.Log("PlayGuideTutorial");

        GameObject hand = GameObject.Find("Hand");
        if (Screen.width < 1000)
        {
            float rateOverDistance = 3.0f;
            float shapeRadius = 2.0f;

            var emission = hand.transform.GetChild(0).GetComponent<ParticleSystem>().emission;
            emission.rateOverDistance = rateOverDistance;
            var shape = hand.transform.GetChild(0).GetComponent<ParticleSystem>().shape;
            shape.radius = shapeRadius;


            emission = hand.transform.GetChild(1).GetComponent<ParticleSystem>().emission;
            emission.rateOverDistance = rateOverDistance;
            shape = hand.transform.GetChild(1).GetComponent<ParticleSystem>().shape;
            shape.radius = shapeRadius;

            emission = hand.transform.GetChild(2).GetComponent<ParticleSystem>().emission;
            emission.rateOverDistance = rateOverDistance;
            shape = hand.transform.GetChild(2).GetComponent<ParticleSystem>().shape;
            shape.radius = shapeRadius;
        }

        hand.GetComponent<PointsFollower>().callerObj = gameObject;
        hand.GetComponent<PointsFollower>().StartFollow(1);
    }

    /// <summary>
    /// Path the guide hand is tracing, 1-based, beginning with the path that PlayGuideTutorial
    /// starts.
    /// </summary>
    private int guideTutorialStep = 1;
    /// <summary>
    /// Advances the guide to the next path. After the last path it stores UseFastEnter as false and
    /// ends the guide 0.3 s later. Example: with 2 paths, the first call starts path 2 and the
    /// second call ends the guide.
    /// </summary>
    public void OnEndSingleGuideTutorial()
    {
        guideTutorialStep++;
        if (guideTutorialStep <= totalMarkersForPieces.Count)
        {
            GameObject hand = GameObject.Find("Hand");
            hand.GetComponent<PointsFollower>().StartFollow(guideTutorialStep);
        }
        else
        {
            // ho finito fase 1
            PlayerPrefs.SetString("UseFastEnter", "false");
            PlayerPrefs.Save();

            Invoke("OnEndCompleteGuideTutorial", 0.3f); // se no scompare la hend prima che faccia l'anim
        }
    }

    /// <summary>
    /// Ends phase 0. It plays the second tutorial audio, parks the hand 100 units right of and
    /// below the first marker, animates it, then sets phase 1 and enables drawing. DoMarkersComeIn
    /// never enables drawing in phase 0, so this call is what lets the player start.
    /// </summary>
    private void OnEndCompleteGuideTutorial()
    {
        PlayAudioTutorial2();

        Vector3 firstPosition = GetFirstMarkerPostion();

        GameObject hand = GameObject.Find("Hand");
        hand.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        hand.transform.localPosition = new Vector3(firstPosition.x + 100, firstPosition.y - 100, firstPosition.z);
        hand.GetComponent<ScaleToAnimation>().Animate();
        hand.GetComponent<FloatObject>().Animate();

        phase = 1;
        EnableDraw();
    }

    /// <summary>
    /// Judges a stroke by particle positions. It builds a 100 by 100 square centred on each marker
    /// of the current path and on each avoid area, and fails as soon as any particle lies in an
    /// avoid square. Otherwise every marker square must hold at least one particle, unless
    /// canPassControl is set. Example: a marker at (500, 300) covers x 450 to 550 and y 250 to 350,
    /// so a particle at (520, 340) covers it.
    /// </summary>
    public bool AreParticlesPassedInMarkers()
    {
        float rectangleDim = 100;


        int i, j, k;

        // lista di markers
        List<Rect> markerRects = new List<Rect>();

        int markersCount = markersContainer.GetChild(currentPath - 1).childCount;
        for (i = 0; i < markersCount; i++)
        {
            Transform markerTran = markersContainer.GetChild(currentPath - 1).GetChild(i).transform;
            Rect markerRect = new Rect(markerTran.position.x - (rectangleDim / 2), markerTran.position.y - (rectangleDim / 2), rectangleDim, rectangleDim);
            markerRects.Add(markerRect);
        }

        // lista di avoid areas
        List<Rect> avoidAreaRects = new List<Rect>();

        // As in GetMarkerNumTouchIsOn, a scene without an avoid area container has no avoid areas.
        int avoidAreaCount = avoidAreaContainer != null ? avoidAreaContainer.childCount : 0;
        for (i = 0; i < avoidAreaCount; i++)
        {
            Transform avoidAreaTran = avoidAreaContainer.GetChild(i).transform;
            Rect avoidAreaRect = new Rect(avoidAreaTran.position.x - (rectangleDim / 2), avoidAreaTran.position.y - (rectangleDim / 2), rectangleDim, rectangleDim);
            avoidAreaRects.Add(avoidAreaRect);
        }

        // Every stroke under particlesContainer is tested, including strokes kept from earlier
        // paths.
        foreach (Transform particles in particlesContainer) 
        {
            ParticleSystem thisParticleSystem = particles.GetComponent<ParticleSystem>();

            var Particles = new ParticleSystem.Particle[thisParticleSystem.particleCount + 1];
            int num = thisParticleSystem.GetParticles(Particles);

            for (i = 0; i < num; i++)
            {
                // controllo se nell'avoid rect
                for (k = 0; k < avoidAreaRects.Count; k++)
                {
                    if (avoidAreaRects[k].Contains(new Vector2(Particles[i].position.x, Particles[i].position.y)))
                    {
                        Debug.Log("sono entrato in un punto da evitare");
                        return false;
                    }
                }

                // controllo se nel marker rect
                for (j = 0; j < markerRects.Count; j++)
                {
                    if (markerRects[j].Contains(new Vector2(Particles[i].position.x, Particles[i].position.y)))
                    {
                        // A covered marker's square is moved to x = -2000, which the final loop
                        // reads as visited; the moved square can no longer match any particle.
                        markerRects[j] = new Rect(-2000, -2000, 1, 1);
                    }
                }
            }
        }

        // Avoid areas have already been checked by this point, so canPassControl only waives
        // marker coverage.
        if (canPassControl)
        {
            return true;
        }

        for (j = 0; j < markerRects.Count; j++)
        {
            if (markerRects[j].x != -2000)
            {
                Debug.Log("--FALSE----" + markerRects[j].width);
                return false;
            }
        }

        Debug.Log("ok, AreParticlesPassedInMarkers");
        return true;
    }
}
