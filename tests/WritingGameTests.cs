using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class WritingGameTests : GameTest
{
    /// <summary>The player picked a letter on the map, which left UseFastEnter "false"; the scene opens.</summary>
    static void Open(string letter)
    {
        PlayerPrefs.SetString("LetterToPlay", letter);
        PlayerPrefs.SetString("UseFastEnter", "false");
        LoadWritingGame(letter);
    }

    static Transform Markers(int path) => GameObject.Find("Letter(Clone)").transform.GetChild(1).GetChild(path - 1);

    static void AssertFirstPathIn()
    {
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(Paths[0][i], Markers(1).GetChild(i).position);
            Assert.True(Markers(1).GetChild(i).GetComponent<Image>().enabled);
        }
    }

    static Vector3[] Points(float[] xy) => Enumerable.Range(0, xy.Length / 2).Select(i => P(xy[2 * i], xy[2 * i + 1])).ToArray();

    // The letter comes in, the hand shows both paths, two rounds of correct strokes unlock
    // and highlight the next letter and open FeedbackPos.
    [Fact]
    public void TracingTheLetterTwiceUnlocksTheNextLetterAndOpensFeedback()
    {
        PlayerPrefs.SetString("LastUnlockedLetter", "n");
        Open("n");
        Run(0.1f);
        Assert.Equal("bg3", GameObject.Find("Background").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { "animal_3(Clone)", "animal_3(Clone)" }, GameObject.Find("Animals").transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(Vector3.zero, GameObject.Find("Text").transform.position);

        var hand = GameObject.Find("Hand").transform;
        var seen = new List<Vector3>();
        for (int f = 0; f < 400; f++)
        {
            Engine.Frame(0.02f);
            seen.Add(hand.localPosition);
        }
        foreach (var point in Paths.SelectMany(p => p))
            Assert.Contains(seen, h => Vector3.Distance(h, point + P(50, -50)) < 6);
        AssertFirstPathIn();

        Stroke(Paths[0]);
        Run(1);
        Assert.NotNull(GameObject.Find("Path2"));
        Assert.True(GameObject.Find("Spiral").transform.rotation.eulerAngles.z > 90);
        Stroke(Paths[1]);
        Assert.NotNull(GameObject.Find("SemaPos"));
        Run(6.5f);
        Assert.Equal(0, GameObject.Find("Strokes").transform.childCount);
        Assert.Null(GameObject.Find("Path2"));

        Stroke(Paths[0]);
        Run(1);
        Stroke(Paths[1]);
        Assert.NotNull(GameObject.Find("FinalSpiral"));
        Assert.True(GameObject.Find("FinalParticles6").GetComponent<ParticleSystem>().isPlaying);
        Run(9.5f);
        Assert.Equal("FeedbackPos", ActiveScene);
        Assert.Equal("c", PlayerPrefs.GetString("LastUnlockedLetter", ""));
        Assert.Equal("c", PlayerPrefs.GetString("LetterToHighlightInMap", ""));
        Assert.Contains("User_Completes_WritingGame {Letter=n", Output);
    }

    // A wrong stroke on either path is shrunk away within a second and the letter starts
    // again from its first path, where a correct stroke is accepted.
    [Theory]
    [InlineData(1, 300f, 620f, 300f, 500f, 300f, 300f)]               // starts off marker 1
    [InlineData(1, 300f, 700f, 300f, 500f, 300f, 300f, 300f, 150f)]   // ends off the last marker
    [InlineData(1, 300f, 700f, 450f, 500f, 300f, 300f)]               // misses marker 2
    [InlineData(2, 500f, 600f, 500f, 400f, 700f, 600f)]               // crosses the avoid area
    public void WrongStrokeIsErasedAndTheLetterRestartsFromItsFirstPath(int path, params float[] xy)
    {
        Open("n");
        Run(8);
        if (path == 2) { Stroke(Paths[0]); Run(1); }
        Stroke(Points(xy));
        Run(0.5f);
        var strokes = GameObject.Find("Strokes").transform;
        var particles = strokes.Cast<Transform>().SelectMany(s =>
        {
            var system = s.GetComponent<ParticleSystem>();
            var all = new ParticleSystem.Particle[system.particleCount];
            system.GetParticles(all);
            return all;
        }).ToList();
        Assert.Contains(particles, p => p.size == 0.01f);
        Assert.Contains(particles, p => p.size == 1);
        Run(0.6f);
        Assert.Equal(0, strokes.childCount);
        Assert.Null(GameObject.Find("Path2"));
        Assert.Equal(1, GameObject.Find("Hand").GetComponent<Image>().color.a);
        Assert.All(Markers(1).Cast<Transform>(), m => Assert.Equal(1, m.GetComponent<Image>().color.a));

        Stroke(Paths[0]);
        Assert.NotNull(GameObject.Find("Path2"));
    }

    // A tap on Sema's head reloads the level with fast enter (the markers are in place within
    // half a second); the back button saves Sema's place, clears the highlight and opens the map.
    [Fact]
    public void SemaHeadRestartsTheLevelAndTheBackButtonOpensTheMap()
    {
        PlayerPrefs.SetString("LetterToHighlightInMap", "c");
        Open("n");
        Run(8);
        var letter = GameObject.Find("Letter(Clone)");
        Stroke(Head);
        Assert.True(letter == null);
        Assert.Equal("true", PlayerPrefs.GetString("UseFastEnter", ""));
        Run(0.5f);
        AssertFirstPathIn();

        Run(8);
        Stroke(Back);
        Run(0.5f);
        Assert.Equal("Map", ActiveScene);
        Assert.Equal("n", PlayerPrefs.GetString("SemaMapLetterPos", ""));
        Assert.Equal("", PlayerPrefs.GetString("LetterToHighlightInMap", "c"));
    }

    // WritingGameManager's skin groups: the background and both animals by letter (skin 10 uses the
    // animals of 5); no letter chosen gives skin 1 and the letter s.
    [Theory]
    [InlineData(null, "bg1", "animal_1")]
    [InlineData("t", "bg2", "animal_2")]
    [InlineData("r", "bg5", "animal_5")]
    [InlineData("w", "bg9", "animal_9")]
    [InlineData("x", "bg10", "animal_5")]
    public void BackgroundAndAnimalsFollowTheLettersSkin(string letter, string background, string animal)
    {
        if (letter != null) PlayerPrefs.SetString("LetterToPlay", letter);
        LoadWritingGame(letter ?? "s");
        Engine.Frame(0.02f);
        Assert.Equal(background, GameObject.Find("Background").GetComponent<Image>().sprite.name);
        Assert.Equal(new[] { animal + "(Clone)", animal + "(Clone)" }, GameObject.Find("Animals").transform.Cast<Transform>().Select(t => t.name));
        Assert.NotNull(GameObject.Find("Letter(Clone)"));
    }

    // LineDrawer's stroke rules: the first path ends on its last marker (p also on 2, o also on 1);
    // later paths end anywhere, except f and t on marker 2; on later paths of i and j a tap on marker
    // 1 passes without covering the markers. Accepted strokes bring or keep the second path.
    [Theory]
    [InlineData("s", 1, false, 300f, 700f, 300f, 300f, 300f, 500f)]
    [InlineData("p", 1, true, 300f, 700f, 300f, 300f, 300f, 500f)]
    [InlineData("s", 1, false, 300f, 700f, 300f, 300f, 300f, 700f)]
    [InlineData("o", 1, true, 300f, 700f, 300f, 300f, 300f, 700f)]
    [InlineData("n", 2, true, 500f, 600f, 700f, 600f, 700f, 800f)]
    [InlineData("t", 2, false, 500f, 600f, 700f, 600f, 700f, 800f)]
    [InlineData("t", 2, true, 500f, 600f, 700f, 600f)]
    [InlineData("i", 2, true, 500f, 600f)]
    [InlineData("n", 2, false, 500f, 600f)]
    public void StrokeRulesByLetterAndPath(string letter, int path, bool accepted, params float[] xy)
    {
        Open(letter);
        Run(8);
        if (path == 2) { Stroke(Paths[0]); Run(1); }
        Stroke(Points(xy));
        Assert.Equal(accepted, GameObject.Find("Path2") != null);
    }

    // LineDrawer in a letter without an avoid area container, which Start allows: a correct stroke is accepted.
    [Fact]
    public void CorrectStrokePassesWithoutAnAvoidArea()
    {
        Open("n");
        Run(8);
        GameObject.Find("Letter(Clone)").GetComponent<LineDrawer>().avoidAreaContainer = null;
        Stroke(Paths[0]);
        Assert.NotNull(GameObject.Find("Path2"));
    }
}
