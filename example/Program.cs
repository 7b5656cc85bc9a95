// The start: does the host's part for the game's first scene, as Unity would load it, and prints what happened.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

Engine.RegisterScene("Start", () =>
{
    new GameObject("StartSceneHandler", typeof(StartSceneHandler));
    new GameObject("Tracker", typeof(Tracker));
    new GameObject("BackgroundMusicPlayer", typeof(AudioSource), typeof(AudioSource), typeof(BackgroundMusicPlayer));
});

Console.WriteLine("-- loading scene Start");
// LoadScene only records the name; the scene is built and its objects awakened at the end of the
// first Engine.Frame, and Start reaches them a frame later.
SceneManager.LoadScene("Start");
int frames = 0;
// At most 600 frames of 1/60 s, ten seconds of game time, are run; the loop ends as soon as the
// game has switched to Home.
while (SceneManager.GetActiveScene().name != "Home" && frames < 600)
{
    Engine.Frame(1f / 60);
    frames++;
}

var music = GameObject.Find("BackgroundMusicPlayer").GetComponents<AudioSource>();
Console.WriteLine("-- after " + frames + " frame(s) the active scene is " + SceneManager.GetActiveScene().name);
Console.WriteLine("-- kept across the load: Tracker " + (GameObject.Find("Tracker") != null) + ", BackgroundMusicPlayer " + (music.Length == 2));
Console.WriteLine("-- common music playing " + music[0].isPlaying + ", game music playing " + music[1].isPlaying);
