/*
 * Checks the scene-level scripts: analytics logging, the persistent background music player, the
 * story video, the back, win and loss paths to the map, the letter unlock rules, scene buttons,
 * one-shot audio, canvas scaling by aspect and the camera permission request. The services' calls
 * are printed to the console, which GameTest captures, so logging is checked by counting text in
 * Output. Progress is read from PlayerPrefs, and scene changes from the active scene name after
 * enough frames for fades and timers. The music player keeps two AudioSources: index 0 is the
 * common music and index 1 the game music.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class SceneTests : GameTest
{
    /// <summary>
    /// Regex.Escape is needed because the expected texts contain braces, which regex syntax would
    /// otherwise treat as quantifier markup. The count is of non-overlapping matches in everything
    /// printed so far in this test.
    /// </summary>
    int Count(string text) => Regex.Matches(Output, Regex.Escape(text)).Count;

    /// <summary>
    /// Returns both AudioSources in the order the object was made with them: [0] is played by
    /// PlayCommonBgMusic and [1] by PlayGameBgMusic.
    /// </summary>
    static AudioSource[] Music() => GameObject.Find("BackgroundMusicPlayer").GetComponents<AudioSource>();

    /// <summary>
    /// Only sources currently playing count, and their clip must be the one loaded from that
    /// Resources path.
    /// </summary>
    static bool SoundPlayed(string clip) =>
        Object.FindObjectsOfType<AudioSource>().Any(a => a.isPlaying && a.clip == Resources.Load<AudioClip>(clip));

    /// <summary>
    /// Adds the tracker and a music player with its two AudioSources, since the scenes under test
    /// look both up by name or type.
    /// </summary>
    static void AddMusicAndTracker()
    {
        Make("Tracker", null, typeof(Tracker));
        Make("BackgroundMusicPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(BackgroundMusicPlayer));
    }

    // Events reach both services with their parameters; first openings and passed screens are logged once.
    [Fact]
    public void TrackerLogsEventsToBothServicesAndOnceOnlyEventsOnce()
    {
        Load("Home", () =>
        {
            AddMusicAndTracker();
            Make("OpenedSceneTracker", null, typeof(OpenedSceneTracker));
            Make("StartSceneHandler", null, typeof(StartSceneHandler));
        });
        var opened = GameObject.Find("OpenedSceneTracker").GetComponent<OpenedSceneTracker>();
        var tracker = GameObject.Find("Tracker").GetComponent<Tracker>();

        opened.LogSceneOpened();
        opened.LogSceneOpened();
        tracker.UserPassedFirstScreen();
        tracker.UserPassedFirstScreen();
        tracker.UserPassedStoryline();
        tracker.UserPassedStoryline();
        GameObject.Find("StartSceneHandler").GetComponent<StartSceneHandler>().LogUnityAnalyticsExample();

        // LogSceneOpened was called twice. The first-time event reaches each service once, while
        // the plain SceneOpened event is counted twice on the FB side.
        Assert.Equal(1, Count("Analytics.CustomEvent SceneOpened_FirstTime {Scene=Home, Time="));
        Assert.Equal(1, Count("FB.LogAppEvent SceneOpened_FirstTime {Scene=Home, Time="));
        Assert.Equal(2, Count("FB.LogAppEvent SceneOpened {Scene=Home, Time="));
        // The two counts are summed, so the test fixes the total of two UserPassedFirstScreen
        // events without fixing how they split between the services.
        Assert.Equal(2, Count("FB.LogAppEvent UserPassedFirstScreen {Time=") + Count("Analytics.CustomEvent UserPassedFirstScreen {Time="));
        Assert.Equal(1, Count("FB.LogAppEvent UserPassedStoryline {Time="));
        Assert.Contains("App_Version=1.0}", Output);
        Assert.Equal(1, Count("Analytics.CustomEvent SceneOpened {AppStart=Home, Time="));

        // Engine state is reset only in the constructor, so the once-only records survive this
        // load. Map still logs its own first-time event because the record is kept per scene.
        Load("Map", () => Make("OpenedSceneTracker", null, typeof(OpenedSceneTracker)));
        GameObject.Find("OpenedSceneTracker").GetComponent<OpenedSceneTracker>().LogSceneOpened();
        Assert.Equal(1, Count("FB.LogAppEvent SceneOpened_FirstTime {Scene=Map"));
    }

    // The first player survives scene loads (a scene's own player is dropped), switches tracks and sets the volume.
    [Fact]
    public void BackgroundMusicPlayerSurvivesLoadsAndSwitchesTracks()
    {
        Load("Start", AddMusicAndTracker);
        var first = GameObject.Find("BackgroundMusicPlayer").GetComponent<BackgroundMusicPlayer>();
        Assert.True(Music()[0].isPlaying);

        // Home brings its own player. The extra frame lets the duplicate go, leaving the player
        // from Start as the only one.
        Load("Home", () => Make("BackgroundMusicPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(BackgroundMusicPlayer)));
        Engine.Frame(0.02f);
        Assert.Same(first, Object.FindObjectsOfType<BackgroundMusicPlayer>().Single());

        first.PlayGameBgMusic();
        Assert.False(Music()[0].isPlaying);
        Assert.True(Music()[1].isPlaying);
        first.PlayCommonBgMusic();
        Assert.True(Music()[0].isPlaying);
        Assert.False(Music()[1].isPlaying);
        // Low volume is 0.1 and normal volume is 0.7 on the common track.
        first.SetLowVolumeForCommonBgMusic();
        Assert.Equal(0.1f, Music()[0].volume);
        first.SetNormalVolumeForCommonBgMusic();
        Assert.Equal(0.7f, Music()[0].volume);
    }

    /// <summary>
    /// The clip is 1920 by 1080 so the handler can size its target texture from it. The extra frame
    /// after Load lets the scripts start.
    /// </summary>
    static void LoadStory()
    {
        Load("Storytelling", () =>
        {
            AddMusicAndTracker();
            var story = Make("Story", null, typeof(StotytellingHandler), typeof(VideoPlayer), typeof(VideoStoryHandler));
            story.GetComponent<VideoPlayer>().clip = new VideoClip { width = 1920, height = 1080 };
            var video = story.GetComponent<VideoStoryHandler>();
            video.player = story.GetComponent<VideoPlayer>();
            video.image = Make("RawImage", story.transform, typeof(RawImage)).GetComponent<RawImage>();
        });
        Engine.Frame(0.02f);
    }

    // The story plays its video, lowers the music and opens the map after 29.5 s.
    [Fact]
    public void StoryOpensTheMapAfterItsTimer()
    {
        LoadStory();
        var player = GameObject.Find("Story").GetComponent<VideoPlayer>();
        // Opening the story lowers the common music to 0.1. The player's render texture takes the
        // clip's width and is shown through the RawImage.
        Assert.Equal(0.1f, Music()[0].volume);
        Assert.Equal(1920, player.targetTexture.width);
        Assert.Same(player.targetTexture, GameObject.Find("RawImage").GetComponent<RawImage>().texture);

        // The two runs bracket the 29.5 s timer: the story is still open at 29.4 s, and the map is
        // open by 29.9 s.
        Run(29.4f);
        Assert.Equal("Storytelling", ActiveScene);
        Run(0.5f);
        Assert.Equal("Map", ActiveScene);
        Assert.Equal("yes", PlayerPrefs.GetString("storytellingSeen", ""));
        Assert.Contains("FB.LogAppEvent User_completes_watching_story", Output);
        Assert.Contains("FB.LogAppEvent UserPassedStoryline", Output);
    }

    // Skipping opens the map at once, without marking the story as seen.
    [Fact]
    public void SkippingTheStoryOpensTheMapWithoutMarkingItSeen()
    {
        LoadStory();
        GameObject.Find("Story").GetComponent<StotytellingHandler>().OnSkipButtonPressed();
        Assert.True(SoundPlayed("Audio/audio_back"));
        // 0.4 s covers the fade before the map opens.
        Run(0.4f);
        Assert.Equal("Map", ActiveScene);
        // An empty result is the default, so storytellingSeen was never written.
        Assert.Equal("", PlayerPrefs.GetString("storytellingSeen", ""));
        Assert.Contains("FB.LogAppEvent User_skips_story", Output);
        Assert.DoesNotContain("User_completes_watching_story", Output);
    }

    // Leaving the runner puts Sema on the played letter, highlights nothing and plays the common music.
    [Fact]
    public void RunnerBackButtonSavesSemaAndOpensTheMap()
    {
        PlayerPrefs.SetString("LetterToPlay", "p");
        PlayerPrefs.SetString("LetterToHighlightInMap", "n");
        Load("RunnerGame", () => { AddMusicAndTracker(); Make("Back", null, typeof(RunnerBackButtonHandler)); });
        // Switching to the game track first lets the test see the back button bring back the
        // common track.
        GameObject.Find("BackgroundMusicPlayer").GetComponent<BackgroundMusicPlayer>().PlayGameBgMusic();

        GameObject.Find("Back").GetComponent<RunnerBackButtonHandler>().ChangeScene();

        Assert.Equal("p", PlayerPrefs.GetString("SemaMapLetterPos", ""));
        // The default "x" tells an unwritten key apart from one written as empty.
        Assert.Equal("", PlayerPrefs.GetString("LetterToHighlightInMap", "x"));
        Assert.True(Music()[0].isPlaying && !Music()[1].isPlaying);
        Assert.True(SoundPlayed("Audio/audio_back"));
        Run(0.4f);
        Assert.Equal("Map", ActiveScene);
    }

    // A win unlocks and highlights the next letter, a loss clears the highlight; both open the map.
    [Fact]
    public void TestGameWinAndLossBackToMap()
    {
        PlayerPrefs.SetString("LetterToPlay", "a");
        Load("TestGame", () => Make("Test", null, typeof(TestGameScript)));
        GameObject.Find("Test").GetComponent<TestGameScript>().WinGameAndBackToMap();
        // In the map's letter order s, a, t, i, p, n, c, ..., the letter after a is t. It becomes
        // both the unlock and the highlight.
        Assert.Equal("t", PlayerPrefs.GetString("LastUnlockedLetter", ""));
        Assert.Equal("t", PlayerPrefs.GetString("LetterToHighlightInMap", ""));
        Run(0.5f);
        Assert.Equal("Map", ActiveScene);

        Load("TestGame", () => Make("Test", null, typeof(TestGameScript)));
        GameObject.Find("Test").GetComponent<TestGameScript>().LoseGameAndBackToMap();
        Assert.Equal("", PlayerPrefs.GetString("LetterToHighlightInMap", "x"));
        Run(0.5f);
        Assert.Equal("Map", ActiveScene);
    }

    // The unlock moves forward only, clamps at z (all unlocked); the highlight clamps at z.
    [Theory]
    [InlineData("p", "s", "n", "n", "")]
    [InlineData("a", "c", "c", "t", "")]
    [InlineData("z", "y", "z", "z", "true")]
    public void TestGameUnlockRules(string played, string unlocked, string expectedUnlocked, string expectedHighlight, string all)
    {
        // With p played and s unlocked, the unlock moves forward to n, the letter after p. With a
        // played and c unlocked, c is already further on, so it stays while t is still
        // highlighted. With z, both clamp at z and UnlockedAllLetters becomes "true".
        PlayerPrefs.SetString("LetterToPlay", played);
        PlayerPrefs.SetString("LastUnlockedLetter", unlocked);
        Load("TestGame", () => Make("Test", null, typeof(TestGameScript)));
        GameObject.Find("Test").GetComponent<TestGameScript>().WinGameAndBackToMap();
        Assert.Equal(expectedUnlocked, PlayerPrefs.GetString("LastUnlockedLetter", ""));
        Assert.Equal(expectedHighlight, PlayerPrefs.GetString("LetterToHighlightInMap", ""));
        Assert.Equal(all, PlayerPrefs.GetString("UnlockedAllLetters", ""));
    }

    // A scene button plays the click sound and opens its scene once after the fade, tapped twice.
    [Fact]
    public void SceneChangerPlaysTheClickAndOpensItsScene()
    {
        int built = 0;
        // Registered before Home loads, so each build of Storytelling increments built, which
        // counts how many times it opened.
        Engine.RegisterScene("Storytelling", () => built++);
        Load("Home", () => Make("Button", null, typeof(SceneChanger)));
        var changer = GameObject.Find("Button").GetComponent<SceneChanger>();
        changer.sceneToLoad = "Storytelling";
        changer.ChangeScene();
        Assert.True(SoundPlayed("Audio/audio_back"));
        Run(0.2f);
        // The second tap lands during the fade and must not start a second load: Home stays active
        // at 0.2 s, Storytelling opens by 0.4 s, and built ends at 1.
        changer.ChangeScene();
        Assert.Equal("Home", ActiveScene);
        Run(0.2f);
        Assert.Equal("Storytelling", ActiveScene);
        Run(0.4f);
        Assert.Equal(1, built);
    }

    // The button's clip plays on the main camera's AudioSource.
    [Fact]
    public void PlayAudioOneShotPlaysOnTheMainCamera()
    {
        var clip = Resources.Load<AudioClip>("Audio/click");
        Load("Home", () =>
        {
            // Tagged MainCamera so that Camera.main finds this object and its AudioSource.
            Make("Main Camera", null, typeof(Camera), typeof(AudioSource)).tag = "MainCamera";
            // toPlayClip is set by reflection, as the scene would serialize it, because the test
            // cannot assign it directly.
            Set(Make("Button", null, typeof(PlayAudioOneShot)).GetComponent<PlayAudioOneShot>(), "toPlayClip", clip);
        });
        GameObject.Find("Button").GetComponent<PlayAudioOneShot>().PlayAudio();
        Assert.Same(clip, GameObject.Find("Main Camera").GetComponent<AudioSource>().lastOneShot);
    }

    // The canvas matches width on a taller screen and height on a wider one, swapped when inverted.
    [Theory]
    [InlineData(1080, 2400, false, 0f)]
    [InlineData(1440, 1920, false, 1f)]
    [InlineData(1080, 2400, true, 1f)]
    [InlineData(1440, 1920, true, 0f)]
    public void SizeScalerAdapterMatchesByAspect(int width, int height, bool inverse, float expected)
    {
        // The reference is 1080 by 1920, with a width-to-height ratio of 0.5625. 1080 by 2400
        // (0.45) is taller, so it matches width (0). 1440 by 1920 (0.75) is wider, so it matches
        // height (1). useInverseLogic swaps the two.
        Screen.SetResolution(width, height, true);
        Load("Home", () =>
        {
            var canvas = Make("Canvas", null, typeof(CanvasScaler), typeof(SizeScalerAdapter));
            canvas.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
            canvas.GetComponent<SizeScalerAdapter>().useInverseLogic = inverse;
        });
        Assert.Equal(expected, GameObject.Find("Canvas").GetComponent<CanvasScaler>().matchWidthOrHeight);
    }

    // The camera is asked for only while it is not yet allowed.
    [Fact]
    public void CameraPermissionIsRequestedOnlyOnce()
    {
        // The scene is loaded twice with a fresh requester each time. After the first request the
        // camera counts as allowed, so only one request line is printed.
        Load("Camera", () => Make("Requester", null, typeof(CameraPermissionRequester)));
        Engine.Frame(0.02f);
        Load("Camera", () => Make("Requester", null, typeof(CameraPermissionRequester)));
        Engine.Frame(0.02f);
        Assert.Equal(1, Count("Permission requested: android.permission.CAMERA"));
    }
}
