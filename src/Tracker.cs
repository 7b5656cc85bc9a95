/*
 * Sends analytics events to both Unity Analytics and Facebook app events through one shared
 * helper. The object survives scene loads, so other scenes can keep calling it. Every payload
 * carries a UTC time string and the app version. Events guarded by PlayerPrefs flags are logged
 * once per install.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tracker : MonoBehaviour
{
    private void Awake()
    {
        // Keeping this object across scene changes avoids setting up a tracker in every scene.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The same dictionary goes to both services, so each event name and its keys match in both.
    /// </summary>
    void TrackEvent(string eventName, Dictionary<string, object> dict)
    {
        // Track event for Unity Analytics
        UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);

        // Track event for fb analytics
        Facebook.Unity.FB.LogAppEvent(
            eventName,
            parameters: dict
        );
    }


    // This is an overall function to track who event just in case need to use it 
    public void LogEvent (string eventName)
    {
        Debug.Log(">Log event: " + eventName);

        // Use timestamp & app version as common values
        Dictionary<string, object> dict = new Dictionary<string, object>();
        // The time is formatted as hour:minute, then day, month name and year, using the current
        // culture for the month name.
        dict.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));
        dict.Add("App_Version", Application.version);

        TrackEvent(eventName, dict);
    }

    // User finish level
    public void LogUserCompletesLevel (string letterCompleted)
    {
        string objectName = "User_Completes_Level";
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("Letter", letterCompleted);
        dict.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));
        dict.Add("App_Version", Application.version);
        TrackEvent(objectName, dict);
    }

    /* Track a scene is opened */
    public void LogSceneOpened()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        /* Track first time opened */
        if (PlayerPrefs.GetString(sceneName + "_FirstTime", "") == "")
        {
            // The flag is saved before tracking, so a failing call later in this method won't make
            // the first-time event repeat.
            PlayerPrefs.SetString(sceneName + "_FirstTime", "false");
            PlayerPrefs.Save();

            string firstTimeObjectName = "SceneOpened_FirstTime";
            Dictionary<string, object> firstTimeDictionary = new Dictionary<string, object>();
            firstTimeDictionary.Add("Scene", sceneName);
            firstTimeDictionary.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));
            firstTimeDictionary.Add("App_Version", Application.version);
            TrackEvent(firstTimeObjectName, firstTimeDictionary);
        }



        string objectName = "SceneOpened";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("Scene", sceneName);
        dictionary.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));
        dictionary.Add("App_Version", Application.version);
        TrackEvent(objectName, dictionary);
    }

    public void UserPassedFirstScreen ()
    {
        // Log only once
        if (PlayerPrefs.GetString("UserPassedFirstScreen", "false") == "true") {
            return;
        }

        PlayerPrefs.SetString("UserPassedFirstScreen", "true");
        PlayerPrefs.Save();

        LogEvent("UserPassedFirstScreen");
    }

    public void UserPassedStoryline ()
    {
        // Log only once
        if (PlayerPrefs.GetString("UserPassedStoryline", "false") == "true") {
            return;
        }

        PlayerPrefs.SetString("UserPassedStoryline", "true");
        PlayerPrefs.Save();

        LogEvent("UserPassedStoryline");
    }

    // User finish level
    public void LogWritingGameCompleted(string letterCompleted)
    {
        // Same payload shape as LogUserCompletesLevel, but under a separate event name so
        // writing-game completions are counted apart.
        string objectName = "User_Completes_WritingGame";
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("Letter", letterCompleted);
        dict.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));
        dict.Add("App_Version", Application.version);
        TrackEvent(objectName, dict);
    }
}
