/*
 * Moves one pooled runner item, a letter tile or an obstacle, left until it passes x = -1400, then
 * snaps it back to wait for the next StartMove from Spawner. Objects with children are treated as
 * letters: child 0 holds the shown Text, and children 1 and 2 are the effects turned on by
 * PlayPositiveEffect. After each pass a letter is re-rolled as the correct letter or, about 30% of
 * the time, a wrong one from the letters already unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StaticObjectController : MonoBehaviour
{
    public float Speed = 700;
    public bool taken;
    private Vector3 initalPos;
    private bool doMove;
    /// <summary>
    /// Becomes true on the first Update after StartMove and false after the reset. Spawner reads it
    /// to avoid sending an object that is mid-pass.
    /// </summary>
    public bool isMoving;
    private bool isLetter;
    // Start is called before the first frame update
    void Awake()
    {
        initalPos = transform.localPosition;
        doMove = false;
        if (gameObject.transform.childCount > 0)
        {
            isLetter = true;
        } else
        {
            isLetter = false;
        }
    }

    private void Start()
    {
        if (isLetter)
        {
            SetLetterText();
        }
    }

    public void StartMove()
    {        
        doMove = true;
        if (isLetter)
        {
            // During turbo the tile always shows the correct letter, replacing the roll made at
            // the last reset.
            if (GameObject.Find("Sema").GetComponent<SemaRunController>().state == "turbo")
                transform.GetChild(0).GetComponent<Text>().text = PlayerPrefs.GetString("LetterToPlay", "s");
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (doMove)
        {
            // Past -1400 the object returns to its recorded position at scale 1, which undoes any
            // scaling done during the pass. A letter also gets a new roll and has its visuals
            // restored.
            if (transform.localPosition.x < -1400)
            {
                doMove = false;
                isMoving = false;
                this.transform.localPosition = initalPos;
                gameObject.transform.localScale = new Vector3(1, 1, 1);
                if (isLetter)
                {
                    SetLetterText();
                    ReEnableLetter();
                }
            } else
            {
                isMoving = true;
                // Moves left by Speed times the frame time, so its speed does not depend on frame
                // rate.
                transform.Translate(new Vector2(Time.deltaTime * Speed * -1, 0));
            }
        }  
    }

    public string GetLetter()
    {
        return transform.GetChild(0).GetComponent<Text>().text;
    }

    public void FadeAwayLetter()
    {
    }

    private void ReEnableLetter()
    {
        // Restores the Image and text child and hides children 1 and 2, which PlayPositiveEffect
        // shows, so the tile looks fresh on its next pass.
        gameObject.GetComponent<Image>().enabled = true;
        gameObject.transform.GetChild(0).gameObject.SetActive(true);
        gameObject.transform.GetChild(1).gameObject.SetActive(false);
        gameObject.transform.GetChild(2).gameObject.SetActive(false);
        this.taken = false;
    }

    private void SetLetterText()
    {
        string correctLetter = PlayerPrefs.GetString("LetterToPlay", "s");
        // Random.Range(0, 100) gives 0–99, so 30 of 100 rolls show a wrong letter.
        if (Random.Range(0, 100) < 30)
        {
            correctLetter = GetRandomWrongLetter();
        }
        transform.GetChild(0).GetComponent<Text>().text = correctLetter;
    }

    private string GetRandomWrongLetter()
    {
        string[] letters = { "s", "a", "t", "i", "p", "n", "c", "b", "e", "h", "r", "m", "d", "g", "o", "u", "l", "f", "k", "j", "q", "v", "w", "x", "y", "z" };
        string lastUnlocked = PlayerPrefs.GetString("LastUnlockedLetter", "s");
        string currentLetter = PlayerPrefs.GetString("LetterToPlay", "");

        int lastUnlockedIndex = System.Array.IndexOf(letters, lastUnlocked);

        // With only s or a unlocked, the wrong letter is simply the other one.
        if (lastUnlocked == "s")
            return "a";
        else if (lastUnlocked == "a")
            return "s";
        else
        {
            List<string> possibleResults = new List<string>();
            possibleResults.AddRange(letters);
            possibleResults.Remove(currentLetter);
            // Keeps the letters up to the last unlocked one, minus the current letter. Example:
            // with p unlocked (index 4) and i current, removing i leaves 25 items, and
            // RemoveRange(4, 21) drops indexes 4–24, leaving s, a, t, p.
            possibleResults.RemoveRange(lastUnlockedIndex, letters.Length - lastUnlockedIndex - 1);
            int result = Random.Range(0, possibleResults.Count);
            return possibleResults[result];
        }
    }

    public void PlayPositiveEffect()
    {
        GetComponent<ScaleToAnimation>().Animate();
        gameObject.transform.GetChild(1).gameObject.SetActive(true);
        gameObject.transform.GetChild(2).gameObject.SetActive(true);
    }

    public void PlayNegativeEffect()
    {
        GetComponent<ScaleToAnimation2>().Animate();
    }
}
