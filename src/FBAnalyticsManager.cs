using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FBAnalyticsManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// FB.LogAppEvent needs the SDK initialised, so InitFB has to finish before LogOpenSceneEvent
    /// is called.
    /// </summary>
    void InitFB()
    {
        FB.Init(OnFBInitComplete);
        Debug.Log("FB.Init() called with " + FB.AppId);
    }
	
    private void OnFBInitComplete()
    {
        string previousMessage = string.Format(
            "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
            FB.IsLoggedIn,
            FB.IsInitialized);

        if (AccessToken.CurrentAccessToken != null) {
            Debug.Log(AccessToken.CurrentAccessToken.ToString());
        }
    }

    private void LogOpenSceneEvent()
    {
        // An event with a float parameter
        var valueToSum = new Nullable<float>();    
        // Scene is the active scene's name; Time is UTC formatted as hours:minutes, day, full
        // month name, year.
        var parameters = new Dictionary<string, object>
        {
            { "Scene", SceneManager.GetActiveScene().name }, 
            { "Time", DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy") }
        };
        // log the event.
        FB.LogAppEvent(
            "SceneOpenedFB", // Event name (an enum of predefined events can also be used)
            valueToSum, // A numeric value to be associated with this event. For example, this could represent the amount of in-game currency purchased.
            parameters
            );
        
        Debug.Log("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
    }
}
