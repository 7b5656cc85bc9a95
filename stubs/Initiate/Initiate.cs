// Replacement for the scene fader Initiate: only time passes (no renderer), faster for a larger speed, then the scene loads.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    public static void Fade(string scene, Color col, float multiplier)
    {
        var fader = new GameObject("Fader").AddComponent<Fader>();
        Object.DontDestroyOnLoad(fader.gameObject);
        fader.scene = scene;
        fader.speed = multiplier;
    }
}

internal class Fader : MonoBehaviour
{
    internal string scene;
    internal float speed;
    float alpha;

    // The screen fades to the colour (alpha 0 to 1 at the given speed per second), then the
    // scene loads.
    void Update()
    {
        alpha += Time.deltaTime * speed;
        if (alpha < 1) return;
        SceneManager.LoadScene(scene);
        Destroy(gameObject);
    }
}
