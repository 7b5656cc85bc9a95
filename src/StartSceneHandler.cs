using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Start scene bootstrap. Facebook init runs first, Branch starts from its completion callback, and
/// Home opens after that, so each step waits on the one before.
/// </summary>
public class StartSceneHandler : MonoBehaviour {

    void Awake()
    {
        InitFB();
    }

    
    void InitBranch()
    {
        Debug.Log("Start init branch");

        // No callback is passed here, so Home opens straight away without waiting for the session
        // result or any deep-link data.
        Branch.initSession();

        OpenHome();
    }

    // S: You can use this function to test use of Branch
    void TestBranch()
    {
        // Set Branch Object to test a deep link
        BranchUniversalObject buo = new BranchUniversalObject();
        buo.contentIndexMode = 1;
        buo.canonicalIdentifier = "id12345";
        buo.title = "Test Title for Branch";
        buo.contentDescription = "Description OG";
        buo.metadata.AddCustomMetadata("TestParameterName", "ValueParameterName");

        // Register the view
        Branch.registerView(buo);

        Branch.sendEvent(new BranchEvent("Example Event For Branch"));
    }

    //  Test scene to open after init Branch
    void CallbackWithBranchUniversalObject(BranchUniversalObject buo, BranchLinkProperties linkProps, string error) {
        Debug.Log(">>CallbackWithBranchUniversalObject");
        // An error takes priority. Deep-link data is logged only when there is no error and at
        // least one control parameter. Home opens in every case.
        if (error != null) {
            Debug.Log("Branch Error : " + error);

        } else if (linkProps.controlParams.Count > 0) {
            //handle the deep link + data
            Debug.Log("Deeplink params : " + buo.ToJsonString() + linkProps.ToJsonString());

        }

        OpenHome();
    }




    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void InitFB()
    {
        // Home is reached only through this callback, so the scene stays here until Facebook init
        // completes.
        Facebook.Unity.FB.Init(this.OnFBInitComplete, null, null);

        Debug.Log("FB.Init() called with " + Facebook.Unity.FB.AppId);
    }

    void OnFBInitComplete()
    {  
        string log = string.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
                                    Facebook.Unity.FB.IsLoggedIn,
                                    Facebook.Unity.FB.IsInitialized);
        if (Facebook.Unity.AccessToken.CurrentAccessToken != null)
        {
            Debug.Log(Facebook.Unity.AccessToken.CurrentAccessToken.ToString());
        }

        Debug.Log("Facebook init completed. You may see results showing up at https://www.facebook.com/analytics/" + Facebook.Unity.FB.AppId);


        // Init Branch
        InitBranch();
    }




    // Use Unity analytics to track app usage
    public void LogUnityAnalyticsExample()
    {
        string eventName = "SceneOpened";

        Dictionary<string, object> eventObject = new Dictionary<string, object>();
        eventObject.Add("AppStart", SceneManager.GetActiveScene().name);
        // UTC time as hour:minute, then day, full month name and year. It is text, so it does not
        // sort by time.
        eventObject.Add("Time", System.DateTime.UtcNow.ToString("HH:mm dd MMMM, yyyy"));

        UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventObject);
    }

    // Open Home Scene
    void OpenHome()
    {
        Debug.Log("open Home Scene");
        SceneManager.LoadScene("Home");
    }
}
