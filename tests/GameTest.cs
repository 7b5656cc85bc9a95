using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the engine's part for a test: a fresh engine, the printed output, scenes built in code,
/// objects with components, and frames.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Engine.Reset();
        Console.SetOut(output);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>What the scripts and the services printed.</summary>
    protected string Output => output.ToString();

    /// <summary>Loads a scene whose objects the builder makes, as Unity would load it, at the end of a frame.</summary>
    protected static void Load(string scene, Action builder)
    {
        Engine.RegisterScene(scene, builder);
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Engine.Frame(0.02f);
    }

    protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>An object with the given components, under a parent when one is given.</summary>
    protected static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>Sets a field that the scene would serialize.</summary>
    protected static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);

    /// <summary>Runs frames of 1/50 s for the given time.</summary>
    protected static void Run(float seconds, float frame = 0.02f)
    {
        for (float t = 0; t < seconds - 1e-4f; t += frame) Engine.Frame(frame);
    }
}
