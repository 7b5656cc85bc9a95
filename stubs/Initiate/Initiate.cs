// Replacement for the scene fader Initiate: only time passes (no renderer), faster for a larger speed, then the scene loads.
// While a fade is on, until its scene has loaded, another fade is not started.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Initiate
{
    // The fade that is on; it is destroyed as its scene loads, and by Engine.Reset, as a new run would.
    static Fader fader;

    public static void Fade(string scene, Color col, float multiplier)
    {
        if (fader != null) return;
        fader = new GameObject("Fader").AddComponent<Fader>();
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
