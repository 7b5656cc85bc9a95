/*
 * Builds the WritingGame scene, its letter prefab and its shape and animal prefabs, and feeds
 * simulated touch strokes to them. LoadWritingGame registers every prefab before loading the
 * scene, and BuildScene then wires the WritingGameManager fields. The letter's markers and guide
 * points both take their positions from the shared Paths table, so a Stroke through a Paths row
 * passes over that path's markers. Circle gives objects a 50-pixel CircleCollider2D, and Stroke
 * moves the mouse one frame at a time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The WritingGame scene and its prefabs as the tests build them: a Screen Space Overlay canvas at the
/// origin (a canvas object's world position is its screen pixel), a letter with two paths of markers,
/// the stroke shapes and the animals.
/// </summary>
public partial class WritingGameTests
{
    // Path 1 (marker 2 holds the particles and the spiral), path 2, an avoid area, Sema's head, the back button.
    static readonly Vector3[][] Paths = { new[] { P(300, 700), P(300, 500), P(300, 300) }, new[] { P(500, 600), P(700, 600) } };
    /// <summary>
    /// Avoid lies between the two paths, and a stroke from (500,600) through it crosses the area;
    /// Head and Back are where taps land on SemaHead and ButtonBackMap.
    /// </summary>
    static readonly Vector3 Avoid = P(500, 400), Head = P(100, 950), Back = P(100, 100);

    static Vector3 P(float x, float y) => new Vector3(x, y, 0);

    /// <summary>Registers the letter prefab (under the given letter), the shapes and the animals, then loads the scene.</summary>
    static void LoadWritingGame(string letter)
    {
        // The prefab is registered under the passed letter; the tests pass the letter they stored
        // as LetterToPlay, or s when none is stored.
        Engine.RegisterPrefab("WritingGame/Letters/" + letter, LetterPrefab());
        for (int i = 1; i <= 10; i++)
        {
            var shape = Make("shape" + i, null, typeof(ParticleSystem));
            var emission = shape.GetComponent<ParticleSystem>().emission;
            // The emission module writes through to its system without being reassigned; 0.2 per
            // unit gives one particle for every 5 pixels of stroke.
            emission.rateOverDistance = 0.2f;
            Engine.RegisterPrefab("WritingGame/Shapes/shape" + i, shape);
            // The i < 10 check leaves out animal_10, so there are nine animal prefabs for ten
            // shapes.
            if (i < 10) Engine.RegisterPrefab("WritingGame/Animals/prefabs/animal_" + i, Make("animal_" + i, null, typeof(AnimalController)));
        }
        Load("WritingGame", BuildScene);
    }

    static GameObject LetterPrefab()
    {
        var root = Make("Letter", null, typeof(LineDrawer), typeof(CanvasLetterManager));
        var text = Make("Text", root.transform, typeof(Text), typeof(MoveObject), typeof(GameLetterController));
        var move = text.GetComponent<MoveObject>();
        // The text's MoveObject starts on awake with deltaY 1000 over 1.5 s, which the tests wait
        // past with Run(8).
        move.startOnAwake = true;
        move.deltaY = 1000;
        move.duration = 1.5f;
        var markers = Make("Markers", root.transform);
        var guide = Make("GuideContainer", root.transform);
        for (int p = 0; p < Paths.Length; p++)
        {
            var path = Make("Path" + (p + 1), markers.transform);
            // Only Path1 starts active, so Path2 turning up is the sign that a first stroke was
            // accepted.
            path.SetActive(p == 0);
            // Guide folders are numbered from 0 while marker paths are numbered from 1.
            var guidePath = Make("Guide" + p, guide.transform);
            for (int i = 0; i < Paths[p].Length; i++)
            {
                var marker = Circle("Marker", path.transform, Paths[p][i], typeof(Image), typeof(MarkerController));
                Make("Point", guidePath.transform).transform.localPosition = Paths[p][i];
                // Only the second marker of path 1 (p 0, i 1) gets the Particles and the inactive
                // Spiral.
                if (p > 0 || i != 1) continue;
                Make("Particles", marker.transform, typeof(ParticleSystem), typeof(UIParticleSystem));
                Make("Spiral", marker.transform, typeof(SpiralSingleLoopController)).SetActive(false);
            }
        }
        Circle("Area", Make("AvoidAreaContainer", root.transform).transform, Avoid);
        var drawer = root.GetComponent<LineDrawer>();
        // Stroke particles are parented under Strokes, whose child count the tests read to see
        // strokes erased.
        drawer.markersContainer = markers.transform;
        drawer.particlesContainer = Make("Strokes", root.transform).transform;
        return root;
    }

    static void BuildScene()
    {
        var canvas = Make("Canvas").transform;
        var bg = Make("CanvasBg", canvas, typeof(WritingGameManager));
        Make("Background", bg.transform, typeof(Image));
        var manager = bg.GetComponent<WritingGameManager>();
        manager.semaPos = Make("SemaPos", canvas, typeof(MoveObject));
        manager.semaPos.SetActive(false);
        manager.spiral = Make("FinalSpiral", canvas);
        manager.spiral.SetActive(false);
        manager.animalsContainer = Make("Animals", canvas);
        var hand = Make("Hand", canvas, typeof(Image), typeof(ScaleToAnimation), typeof(FloatObject), typeof(PointsFollower));
        hand.GetComponent<FloatObject>().duration = 1;
        for (int i = 0; i < 3; i++) Make("Trail", hand.transform, typeof(ParticleSystem), typeof(UIParticleSystem)).SetActive(false);
        // MouseMarker is the only circle shrunk to radius 5; all others keep Circle's 50.
        Circle("MouseMarker", canvas, Vector3.zero).GetComponent<CircleCollider2D>().radius = 5;
        Circle("SemaHead", canvas, Head);
        Circle("ButtonBackMap", canvas, Back);
        Make("Bongolala", canvas, typeof(MoveObject), typeof(AudioSource));
        foreach (int n in new[] { 1, 2, 6 })
        {
            var final = Make("FinalParticles" + n, canvas, typeof(UIParticleSystem), typeof(ParticleSystem));
            // FinalParticles 1, 2 and 6 start neither rendering nor playing.
            final.GetComponent<UIParticleSystem>().enabled = false;
            final.GetComponent<ParticleSystem>().playOnAwake = false;
        }
        var likeIn = Make("LikeInContainer", canvas);
        Make("Word", likeIn.transform);
        Make("Sticker", likeIn.transform, typeof(Image)).SetActive(false);
        Make("Tracker", null, typeof(Tracker));
    }

    static GameObject Circle(string name, Transform parent, Vector3 at, params Type[] components)
    {
        var go = Make(name, parent, components);
        go.AddComponent<CircleCollider2D>().radius = 50;
        // Position is set as localPosition under the parent.
        go.transform.localPosition = at;
        return go;
    }

    /// <summary>A finger put down on the first point, drawn through the others 10 pixels a frame and lifted on the last.</summary>
    static void Stroke(params Vector3[] points)
    {
        // The press gets its own frame before any movement, so it is registered on the first
        // point.
        Input.SetMouse(points[0], true);
        Engine.Frame(0.02f);
        for (int i = 1; i < points.Length; i++)
        {
            // Each segment is cut into ceil(length / 10) steps: (300,700) to (300,500) is 200
            // long, giving 20 frames of 10 pixels that end exactly on the end point when k equals
            // steps; a repeated point gives 0 steps and adds no frames.
            int steps = (int)Math.Ceiling(Vector3.Distance(points[i - 1], points[i]) / 10);
            for (int k = 1; k <= steps; k++)
            {
                Input.SetMouse(Vector3.Lerp(points[i - 1], points[i], k / (float)steps), true);
                Engine.Frame(0.02f);
            }
        }
        // The release comes on the last point with one more frame, so the lift is read there.
        Input.SetMouse(points[points.Length - 1], false);
        Engine.Frame(0.02f);
    }
}
