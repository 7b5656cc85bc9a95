/*
 * Records level results in PlayerPrefs and then fades to the Map scene. The portals array sets the
 * unlock order. A win advances the last unlocked letter and highlights the next letter; a loss
 * clears the highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System;

public class TestGameScript : MonoBehaviour
{

    private string[] portals = { "s", "a", "t", "i", "p", "n", "c", "b", "e", "h", "r", "m", "d", "g", "o", "u", "l", "f", "k", "j", "q", "v", "w", "x", "y", "z" };     

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void WinGameAndBackToMap ()
    {
        UpdateLastUnlockedLetter();
        SetLetterToHighlightInMap();
        Initiate.Fade("Map", Color.white, 2.2f);
    }

    public void LoseGameAndBackToMap ()
    {        
        PlayerPrefs.SetString("LetterToHighlightInMap", "");
        PlayerPrefs.Save();
        Initiate.Fade("Map", Color.white, 2.2f);
    }

    private void SetLetterToHighlightInMap ()
    {
        string currentLetter = PlayerPrefs.GetString("LetterToPlay", "");
        // An unknown or missing letter gives -1, so after the increment the highlight falls back
        // to "s".
        int currentIndex = Array.IndexOf(portals, currentLetter);
            
        currentIndex++;
        // Finishing the last letter keeps "z" highlighted instead of indexing past the end.
        if (currentIndex > portals.Length - 1) {
            currentIndex = portals.Length - 1;
        }

        PlayerPrefs.SetString("LetterToHighlightInMap", portals[currentIndex]);
        PlayerPrefs.Save();
    }

    private void UpdateLastUnlockedLetter ()
    {
        string lastUnlockedLetter = PlayerPrefs.GetString("LastUnlockedLetter", "s");
        string currentLetter = PlayerPrefs.GetString("LetterToPlay", "");
        int lastUnlockedIndex = Array.IndexOf(portals, lastUnlockedLetter);
        int currentIndex = Array.IndexOf(portals, currentLetter);

        currentIndex++;
        // Progress only moves forward. With "t" (2) unlocked, replaying "a" gives index 2, which
        // is not above 2, so nothing changes. Finishing "t" gives 3 and saves "i".
        if (currentIndex > lastUnlockedIndex) {
            // Finishing "z" gives 26; this is clamped to 25 and marks all letters as unlocked.
            if (currentIndex > portals.Length - 1) {
                currentIndex = portals.Length - 1;
                PlayerPrefs.SetString("UnlockedAllLetters", "true");
            }
            PlayerPrefs.SetString("LastUnlockedLetter", portals[currentIndex]);
            PlayerPrefs.Save();
        }
    }
}
