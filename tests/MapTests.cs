using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    const string Portals = "satipncbehrmdgoulfkjqvwxyz";

    static Vector3 Portal(char letter)
    {
        int i = Portals.IndexOf(letter);
        return new Vector3(150 * i - 1900, 40 * (i % 3), 0);
    }

    GameObject map, sema;

    void LoadMap(string semaPos, string highlight, int width = 1920, int height = 1080, float match = 1)
    {
        PlayerPrefs.SetString("SemaMapLetterPos", semaPos);
        PlayerPrefs.SetString("LetterToHighlightInMap", highlight);
        PlayerPrefs.SetString("UseFastEnter", "true");
        Screen.SetResolution(width, height, false);
        Load("Map", () =>
        {
            Make("Canvas", null, typeof(CanvasScaler)).GetComponent<CanvasScaler>().matchWidthOrHeight = match;
            map = Make("Map", null, typeof(MoveObject));
            var move = map.GetComponent<MoveObject>();
            move.isFrom = false; move.deltaX = -2048; move.duration = 0.5f;
            foreach (char c in Portals) Make("Portal_" + c, map.transform).transform.localPosition = Portal(c);
            sema = Make("Sema", map.transform, typeof(Animator), typeof(SemaMapController));
            Make("BackgroundMusicPlayer", null, typeof(AudioSource), typeof(AudioSource), typeof(BackgroundMusicPlayer));
        });
        Engine.Frame(0.02f);
    }

    // Sema stands on the saved portal, the map shows that portal's third for the screen and
    // CanvasScaler at hand (16:9 matches height, 4:3 "ipad" matches width), music at normal volume,
    // UseFastEnter reset.
    [Theory]
    [InlineData("k", 1920, 1080, 1, -1280)]
    [InlineData("z", 1024, 768, 0, -1280)]
    [InlineData("e", 2048, 1536, 0, 0)]
    [InlineData("p", 2340, 1080, 1, 1140)]
    public void MapOpensOnTheSavedPortalsThird(string letter, int width, int height, float match, float mapX)
    {
        LoadMap(letter, "", width, height, match);

        Assert.Equal(Portal(letter[0]) + new Vector3(-6, 60, 1), sema.transform.localPosition);
        Assert.Equal(new Vector3(mapX, 0, 0), map.transform.localPosition);
        Assert.Equal("false", PlayerPrefs.GetString("UseFastEnter", ""));
        Assert.Equal(0.7f, GameObject.Find("BackgroundMusicPlayer").GetComponents<AudioSource>()[0].volume);
    }

    // After 1.2 s Sema hops to the highlighted letter (in the game always the next portal),
    // arcing up and landing beside the portal, facing the way it goes, and saves its place after each hop. A hop
    // started by JumpToLetter steps on portal by portal toward PortalFinalLetter, either way.
    // Nothing highlighted or already there: no hop. The map stays put.
    [Theory]
    [InlineData("a", "t", "", "t")]
    [InlineData("a", "", "t", "t,i,p")]
    [InlineData("i", "", "t", "t,a")]
    [InlineData("i", "i", "", "")]
    [InlineData("i", "", "", "")]
    public void SemaHopsToTheHighlightedLetterSavingEachPortal(string from, string highlight, string jumpTo, string hops)
    {
        if (hops != "") PlayerPrefs.SetString("PortalFinalLetter", hops[^1..]);
        LoadMap(from, highlight);
        Vector3 mapAt = map.transform.localPosition;
        var saved = new List<string>();
        float top = float.MinValue;
        if (jumpTo != "") sema.GetComponent<SemaMapController>().JumpToLetter(jumpTo);

        for (int i = 0; i < 200; i++)
        {
            Engine.Frame(0.02f);
            top = System.Math.Max(top, sema.transform.localPosition.y);
            string pos = PlayerPrefs.GetString("SemaMapLetterPos", "");
            if (pos == (saved.Count > 0 ? saved[^1] : from)) continue;
            saved.Add(pos);
            float side = Portal(pos[0]).x < Portal(from[0]).x ? 12 : -12;
            Assert.Equal(Portal(pos[0]) + new Vector3(side, 60, 1), sema.transform.localPosition);
            Assert.Equal(-side / 12 * 1.3f, sema.transform.localScale.x, 3);
        }

        Assert.Equal(hops, string.Join(",", saved));
        Assert.Equal(mapAt, map.transform.localPosition);
        if (hops == "") Assert.Equal(Portal(from[0]) + new Vector3(-6, 60, 1), sema.transform.localPosition);
        else Assert.True(top > 150, $"top {top}");
        Assert.Equal(hops == "" ? null : "SemaJumpAnimation", sema.GetComponent<Animator>().state);
    }

    // From e or k the map slides first (its MoveObject) and Sema hops 0.6 s later.
    [Theory]
    [InlineData("e", "h")]
    [InlineData("k", "f")]
    public void FromEOrKTheMapMovesBeforeTheHop(string from, string to)
    {
        LoadMap(from, to);
        float mapX = map.transform.localPosition.x;
        Run(1.5f);

        Assert.True(map.transform.localPosition.x < mapX);
        Assert.Equal(Portal(from[0]) + new Vector3(-6, 60, 1), sema.transform.localPosition);
        Assert.Null(sema.GetComponent<Animator>().state);

        Run(1.2f);
        Assert.Equal(mapX - 1080, map.transform.localPosition.x, 2);
        Assert.Equal(to, PlayerPrefs.GetString("SemaMapLetterPos", ""));
        Assert.Equal("SemaJumpAnimation", sema.GetComponent<Animator>().state);
    }

    // The hop stepping: one portal toward PortalFinalLetter either way, "" once there.
    [Theory]
    [InlineData("a", "i", "t")]
    [InlineData("i", "a", "t")]
    [InlineData("y", "z", "z")]
    [InlineData("i", "i", "")]
    public void NextLetterForJumpStepsTowardTheFinalPortal(string at, string final, string next)
    {
        PlayerPrefs.SetString("SemaMapLetterPos", at);
        PlayerPrefs.SetString("PortalFinalLetter", final);
        Assert.Equal(next, new GameObject("Sema").AddComponent<SemaMapController>().GetNextLetterForJump());
    }
}
