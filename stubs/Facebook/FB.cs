// Stand-in for the Facebook SDK for Unity: init completes and calls back, nobody is logged in, app events are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public sealed class FB
    {
        public static string AppId => "";
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            // Init calls back before it returns; the SDK calls back later, once its native side
            // has started.
            IsInitialized = true;
            Debug.Log("FB: init completed");
            onInitComplete?.Invoke();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) =>
            Debug.Log("FB.LogAppEvent " + logEvent + " {" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");

        internal static void Reset() => IsInitialized = false;
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken => null;
    }
}
