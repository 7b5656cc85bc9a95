/*
 * Loads the Start scene with its handler, tracker and music player, and checks that a single frame
 * reaches Home with the Facebook, Branch and scene-open messages logged in that order.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    // The Start scene boots through Facebook init and the Branch session into Home.
    [Fact]
    public void StartSceneInitialisesFacebookAndBranchThenOpensHome()
    {
        Load("Start", () =>
        {
            Make("StartSceneHandler", null, typeof(StartSceneHandler));
            Make("Tracker", null, typeof(Tracker));
            Make("BackgroundMusicPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(BackgroundMusicPlayer));
        });
        Assert.Equal("Start", ActiveScene);

        // One 0.02 s frame is enough for the whole chain to finish.
        Engine.Frame(0.02f);

        Assert.Equal("Home", ActiveScene);
        string log = Output;
        Assert.True(log.IndexOf("FB: init completed") < log.IndexOf("Branch: session started"));
        Assert.True(log.IndexOf("Branch: session started") < log.IndexOf("open Home Scene"));
        Assert.True(Facebook.Unity.FB.IsInitialized);
        // Tracker must outlive the switch to Home, while StartSceneHandler must be gone.
        Assert.NotNull(GameObject.Find("Tracker"));
        Assert.Null(GameObject.Find("StartSceneHandler"));
    }
}
