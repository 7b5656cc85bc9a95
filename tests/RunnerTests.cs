using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests : RunnerScene
{
    static bool Wrong(StaticObjectController i) => i.gameObject.tag == "Letter" && i.GetLetter() != PlayerPrefs.GetString("LetterToPlay", "");

    // The tutorial shows the letter, spawning starts, a tap jumps (not again in the air); ten right
    // letters win. After t the assessment game opens and nothing is unlocked; otherwise FeedbackPos opens with
    // the next letter unlocked.
    [Theory]
    [InlineData("s", "FeedbackPos", "a", "s")]
    [InlineData("t", "AssestmentGame", "t", "none")]
    public void TenRightLettersWin(string letter, string scene, string unlocked, string mapPos)
    {
        PlayerPrefs.SetString("LastUnlockedLetter", letter);
        LoadRunner(letter);

        Run(4f);
        Assert.Equal(letter, GameObject.Find("LetterTutorial").GetComponent<Text>().text);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.clip == Resources.Load<AudioClip>("Audio/letters/" + letter));
        Assert.Equal("jump", sema.state);
        Assert.DoesNotContain(letters.Cast<Transform>(), t => t.GetComponent<StaticObjectController>().isMoving);
        Run(3.5f);
        Assert.Equal("run", sema.state);
        Assert.Contains(letters.Cast<Transform>(), t => t.GetComponent<StaticObjectController>().isMoving);

        // The jump rises 300 with an ease-out (three quarters at half its 0.4 s) and falls with an ease-in.
        sema.OnScreenClick();
        Run(0.2f);
        Assert.Equal(465, sema.transform.position.y, 0);
        Run(0.5f);
        Assert.Equal(452, sema.transform.position.y, 0);
        Assert.Equal("Sema_jump", sema.transform.GetChild(0).GetComponent<Animator>().state);
        sema.OnScreenClick();
        Run(0.4f);
        Assert.Equal(240, sema.transform.position.y, 3);
        Assert.Equal("run", sema.state);
        Assert.Equal("Sema_Run", sema.transform.GetChild(0).GetComponent<Animator>().state);

        Assert.True(Play(Wrong, 60) > 0);
        Assert.Equal(10, score);
        Run(1f);
        Assert.Equal(scene, ActiveScene);
        Assert.Equal(unlocked, PlayerPrefs.GetString("LastUnlockedLetter", ""));
        Assert.Equal(mapPos, PlayerPrefs.GetString("SemaMapLetterPos", "none"));
    }

    // Jumping clears obstacles; wrong letters cost points; three obstacles hit lose the round (FeedbackNeg).
    [Fact]
    public void ThreeObstaclesLose()
    {
        PlayerPrefs.SetString("LastUnlockedLetter", "p");
        PlayerPrefs.SetString("LetterToHighlightInMap", "n");
        LoadRunner("p");
        Run(7.5f);

        Assert.True(Play(i => i.gameObject.tag == "Obstacle", 25) > 0);
        Assert.Equal(0, Count(lives, "icon_life_lost"));
        Play(i => false, 60);
        Assert.Equal(3, Count(lives, "icon_life_lost"));
        Assert.Equal("Sema_inciampo", sema.transform.GetChild(0).GetComponent<Animator>().state);
        Run(1f);
        Assert.Equal("FeedbackNeg", ActiveScene);
        Assert.Equal("", PlayerPrefs.GetString("LetterToHighlightInMap", "none"));
        Assert.Equal("p", PlayerPrefs.GetString("SemaMapLetterPos", ""));
        Assert.Equal("p", PlayerPrefs.GetString("LastUnlockedLetter", ""));
    }

    // A turbo item starts the jet for 10 s: obstacles are ignored, letters sent show the right letter and the
    // held pointer drags Sema sideways; then Sema returns to its place, cannot be dragged and jumps again.
    [Fact]
    public void TurboFliesForTenSeconds()
    {
        LoadRunner("c");
        Run(7.5f);
        // The player takes the turbo only with an obstacle coming behind it.
        Play(i => i.gameObject.tag != "Turbo" || !obstacles.Cast<Transform>().Any(o => o.gameObject.tag == "Obstacle"
            && o.GetComponent<StaticObjectController>().isMoving && o.position.x > i.transform.position.x), 300, () => sema.state == "turbo");
        var animator = sema.transform.GetChild(0).GetComponent<Animator>();
        Assert.Equal("Sema_jet", animator.state);
        Assert.True(sema.transform.GetChild(1).gameObject.activeSelf);
        Assert.Contains(obstacles.Cast<Transform>(), t => t.gameObject.tag == "Turbo" && t.GetComponent<AudioSource>().isPlaying);

        float start = Time.time;
        Input.SetMouse(new Vector3(1000, 100, 0), true);
        Engine.Frame(0.02f);
        Assert.Equal(new Vector3(1000, 240, 0), sema.transform.position);
        var body = sema.GetComponent<CircleCollider2D>();
        bool hit = false;
        var sent = new List<string>();
        Play(i => false, 12, () =>
        {
            hit |= obstacles.Cast<Transform>().Any(o => o.gameObject.tag == "Obstacle" && o.GetComponent<CircleCollider2D>().IsTouching(body));
            sent.AddRange(letters.Cast<Transform>().Concat(obstacles.Cast<Transform>())
                .Where(l => l.localPosition.x > 1385 && l.GetComponent<StaticObjectController>().isMoving)
                .Select(l => l.childCount > 0 ? l.GetComponent<StaticObjectController>().GetLetter() : l.name));
            return sema.state == "run";
        });
        Assert.InRange(Time.time - start, 10.4f, 10.6f);
        Assert.True(hit);
        Assert.Equal(0, Count(lives, "icon_life_lost"));
        Assert.NotEmpty(sent);
        Assert.All(sent, l => Assert.Equal("c", l));
        Assert.Equal(new Vector3(160, 240, 0), sema.transform.position);
        Assert.Equal("Sema_Run", animator.state);
        Assert.False(sema.transform.GetChild(1).gameObject.activeSelf);

        Input.SetMouse(new Vector3(1500, 100, 0), true);
        Engine.Frame(0.02f);
        Assert.Equal(160, sema.transform.position.x, 3);
        sema.OnScreenClick();
        Assert.Equal("jump", sema.state);
    }

    // Spawner: a spawn while every letter tile is crossing (skin 1 sends only letters) sends nothing; the
    // next one, once the tiles are back, sends one.
    [Fact]
    public void SpawnWithEveryItemMovingSendsNothing()
    {
        LoadRunner("a");
        Run(7.5f);
        foreach (Transform tile in letters) tile.GetComponent<StaticObjectController>().StartMove();
        Run(2.5f);
        Assert.All(letters.Cast<Transform>(), t => Assert.True(t.GetComponent<StaticObjectController>().isMoving));
        Run(2.5f);
        Assert.Single(letters.Cast<Transform>(), t => t.GetComponent<StaticObjectController>().isMoving);
    }

    // GuiManager: a wrong letter at zero costs nothing; icon n is full while n <= points, lit while n <= lives.
    [Fact]
    public void CountersNeverGoBelowZero()
    {
        LoadRunner("s");
        Engine.Frame(0.02f);
        var gui = sema.guiManager;
        foreach (bool right in new[] { false, true, true, false }) gui.OnLetterCatched(right);
        gui.OnObstacleCatched();
        Assert.Equal(new[] { "punto_pieno", "punto_vuoto" }, new[] { 0, 1 }.Select(i => points.GetChild(i).GetComponent<Image>().sprite.name));
        Assert.Equal(9, Count(points, "punto_vuoto"));
        Assert.Equal(new[] { "icon_life", "icon_life", "icon_life_lost" }, lives.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name));
    }

    // GuiManager's win: checked before the loss (y, after all lives are gone); the unlock moves forward only
    // (a with p unlocked), clamps at z and then marks all letters unlocked; the next letter is highlighted.
    [Theory]
    [InlineData("s", "s", 0, "a", "a", null)]
    [InlineData("a", "p", 0, "p", "t", null)]
    [InlineData("y", "y", 3, "z", "z", null)]
    [InlineData("z", "z", 0, "z", "z", "true")]
    public void WinUnlocksForwardOnly(string letter, string unlocked, int hits, string unlockedAfter, string highlight, string all)
    {
        PlayerPrefs.SetString("LastUnlockedLetter", unlocked);
        LoadRunner(letter);
        Engine.Frame(0.02f);
        for (int i = 0; i < hits; i++) sema.guiManager.OnObstacleCatched();
        for (int i = 0; i < 10; i++) sema.guiManager.OnLetterCatched(true);
        Assert.Equal(unlockedAfter, PlayerPrefs.GetString("LastUnlockedLetter", ""));
        Assert.Equal(highlight, PlayerPrefs.GetString("LetterToHighlightInMap", ""));
        Assert.Equal(all, PlayerPrefs.GetString("UnlockedAllLetters", null));
    }

    // StaticObjectController's roll: about 30 of 100 tiles show a wrong letter, taken from the unlocked letters
    // other than the one played (with s or a unlocked, the other of the two).
    [Theory]
    [InlineData("s", "s", "as")]
    [InlineData("a", "a", "as")]
    [InlineData("i", "p", "aipst")]
    [InlineData("p", "p", "aipst")]
    public void WrongLettersComeFromTheUnlockedOnes(string letter, string unlocked, string shown)
    {
        PlayerPrefs.SetString("LetterToPlay", letter);
        PlayerPrefs.SetString("LastUnlockedLetter", unlocked);
        Load("Runner", () =>
        {
            for (int i = 0; i < 200; i++) Make("Text", Make("Letter", null, typeof(StaticObjectController)).transform, typeof(Text));
        });
        Engine.Frame(0.02f);
        var rolled = Object.FindObjectsOfType<StaticObjectController>().Select(c => c.GetLetter()).ToList();
        Assert.Equal(shown, string.Concat(rolled.Distinct().OrderBy(l => l)));
        Assert.InRange(rolled.Count(l => l == letter), 120, 160);
    }

    // ScrollingBackground's skins, and Spawner's obstacle pool for each (turbos from skin 4 on).
    [Theory]
    [InlineData("a", 1, "")]
    [InlineData("S", 1, "")]
    [InlineData("i", 2, "2_ostacolo_basso_A 8_ostacolo_basso")]
    [InlineData("n", 3, "3_ostacolo_lungo 7_ostacolo_basso")]
    [InlineData("b", 4, "4_ostacolo_lungo Ostacolo_scimmia turbo_basso turbo_alto")]
    [InlineData("r", 5, "Ostacolo_cinghiale 5_ostacolo_alto turbo_basso turbo_alto")]
    [InlineData("g", 6, "5_ostacolo_alto turbo_basso turbo_alto")]
    [InlineData("l", 7, "1_ostacolo_basso_B turbo_basso turbo_alto")]
    [InlineData("j", 8, "9_ostacolo_basso Ostacolo_uccello_alto turbo_basso turbo_alto")]
    [InlineData("w", 9, "Ostacolo_uccello_basso 8_ostacolo_lungo turbo_basso turbo_alto")]
    [InlineData("z", 10, "10_ostacolo_lungo Ostacolo_armadillo Ostacolo_uccello_alto turbo_basso turbo_alto")]
    public void SkinsFollowTheLetterGroups(string letter, int skin, string pool)
    {
        LoadRunner(letter);
        Engine.Frame(0.02f);
        Assert.Equal(Sprite("RunnerGame/bg/" + skin + "/A"), background.GetChild(0).GetComponent<Image>().sprite);
        Assert.Equal(Sprite("RunnerGame/bg/" + skin + "/B"), background.GetChild(1).GetComponent<Image>().sprite);
        Assert.Equal(pool, string.Join(" ", obstacles.Cast<Transform>().Select(t => t.name.Replace("(Clone)", "")).Distinct()));
    }
}
