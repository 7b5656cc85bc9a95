using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Runner scene as the scripts look it up: a canvas (world units are screen pixels) with Sema at
/// x 160, the reference points, the tutorial letter, the GUI icons, four pooled letter tiles and the
/// spawner; the obstacle and turbo prefabs. Items wait at x 2360 and cross at Sema's height.
/// </summary>
public abstract class RunnerScene : GameTest
{
    protected SemaRunController sema;
    protected Transform letters, obstacles, points, lives, background;

    static readonly string[] Prefabs = { "2_ostacolo_basso_A", "8_ostacolo_basso", "3_ostacolo_lungo", "7_ostacolo_basso",
        "4_ostacolo_lungo", "Ostacolo_scimmia", "Ostacolo_cinghiale", "5_ostacolo_alto", "1_ostacolo_basso_B", "9_ostacolo_basso",
        "Ostacolo_uccello_alto", "Ostacolo_uccello_basso", "8_ostacolo_lungo", "10_ostacolo_lungo", "Ostacolo_armadillo", "turbo_basso", "turbo_alto" };

    /// <summary>Loads the Runner scene for the letter the player chose.</summary>
    protected void LoadRunner(string letter)
    {
        PlayerPrefs.SetString("LetterToPlay", letter);
        foreach (string p in Prefabs)
            Engine.RegisterPrefab("RunnerGame/obstacles/" + p, p.StartsWith("turbo")
                ? Item(p, null, "Turbo", typeof(AudioSource), typeof(ScaleToAnimation2)) : Item(p, null, "Obstacle"));
        Load("Runner", Build);
    }

    void Build()
    {
        var canvas = Make("Canvas").transform;
        canvas.localPosition = new Vector3(960, 540, 0);
        background = Make("Background", canvas, typeof(ScrollingBackground)).transform;
        Make("A", background, typeof(Image));
        Make("B", background, typeof(Image));
        Make("SemaRefPoint_Start", canvas).transform.localPosition = new Vector3(-800, -300, 0);
        Make("SemaRefPoint_Jump", canvas).transform.localPosition = new Vector3(-800, 0, 0);
        Make("LetterTutorial", canvas, typeof(Text));

        var gui = Make("Gui", canvas, typeof(GuiManager)).GetComponent<GuiManager>();
        gui.livesContainer = lives = Make("Lives", canvas).transform;
        gui.lettersContainer = points = Make("Points", canvas).transform;
        for (int i = 1; i <= 3; i++) Make("life_" + i, lives, typeof(Image));
        for (int i = 1; i <= 10; i++) Make("point_" + i, points, typeof(Image));

        var go = Make("Sema", canvas, typeof(SemaRunController), typeof(SemaDrag), typeof(CircleCollider2D));
        go.transform.localPosition = new Vector3(-800, -300, 0);
        go.GetComponent<CircleCollider2D>().radius = 50;
        Make("Body", go.transform, typeof(Animator));
        Make("Jet", go.transform);
        sema = go.GetComponent<SemaRunController>();
        sema.guiManager = gui;

        letters = Make("Letters", canvas).transform;
        for (int i = 0; i < 4; i++)
        {
            var tile = Item("Letter", letters, "Letter", typeof(Image), typeof(ScaleToAnimation), typeof(ScaleToAnimation2)).transform;
            Make("Text", tile, typeof(Text));
            Make("Stars", tile).SetActive(false);
            Make("Sparks", tile).SetActive(false);
        }
        obstacles = Make("Obstacles", canvas).transform;
        var spawner = Make("Spawner", canvas, typeof(Spawner)).GetComponent<Spawner>();
        spawner.lettersContainer = letters.gameObject;
        spawner.obstaclesContainer = obstacles.gameObject;
        spawner.sema = sema;
    }

    static GameObject Item(string name, Transform parent, string tag, params Type[] types)
    {
        var go = Make(name, parent, types.Concat(new[] { typeof(StaticObjectController), typeof(CircleCollider2D) }).ToArray());
        go.tag = tag;
        go.transform.localPosition = new Vector3(1400, -300, 0);
        go.GetComponent<CircleCollider2D>().radius = 40;
        return go;
    }

    protected int score;

    /// <summary>
    /// Plays as a child would, until the time is up, the round ends (the fader starts) or `until` holds: taps
    /// when an item to dodge comes near Sema, and after each catch checks that the point icons show the score
    /// (a right letter +1, a wrong one -1, never below zero). Returns the jumps made.
    /// </summary>
    protected int Play(Func<StaticObjectController, bool> dodge, float seconds, Func<bool> until = null)
    {
        string letter = PlayerPrefs.GetString("LetterToPlay", "");
        var tiles = letters.Cast<Transform>().Select(t => t.GetComponent<StaticObjectController>()).ToArray();
        int jumps = 0;
        for (float t = 0; t < seconds && GameObject.Find("Fader") == null && until?.Invoke() != true; t += 0.02f)
        {
            var near = letters.Cast<Transform>().Concat(obstacles.Cast<Transform>()).Select(i => i.GetComponent<StaticObjectController>())
                .Where(i => i.isMoving && Math.Abs(i.transform.position.x - sema.transform.position.x - 355) < 60);
            if (sema.state == "run" && near.Any(dodge)) { sema.OnScreenClick(); jumps++; }
            bool[] taken = tiles.Select(i => i.taken).ToArray();
            Engine.Frame(0.02f);
            for (int i = 0; i < tiles.Length; i++)
                if (tiles[i].taken && !taken[i])
                {
                    score = tiles[i].GetLetter() == letter ? score + 1 : Math.Max(0, score - 1);
                    Assert.Equal(score, Count(points, "punto_pieno"));
                }
        }
        return jumps;
    }

    protected static Sprite Sprite(string path) => Resources.Load<Sprite>(path);

    protected static int Count(Transform icons, string sprite) =>
        icons.Cast<Transform>().Count(t => t.GetComponent<Image>().sprite == Sprite("RunnerGame/Gui/" + sprite));
}
