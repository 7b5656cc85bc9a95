// Stand-in for Unity's data components (AudioSource, Animator, Camera), uGUI (Image, Text, RawImage, CanvasScaler), UnityEvent and the event-system interface.
using System.Linq;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        // Plays over what is playing; the source's own clip stays as it is.
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;

        // Host part: the last clip that PlayOneShot played.
        public AudioClip lastOneShot { get; private set; }

        // As in Unity: a temporary object plays the clip and goes when the clip ends.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            go.AddComponent<OneShotAudio>().life = clip == null ? 0 : clip.length;
        }
    }

    internal class OneShotAudio : MonoBehaviour
    {
        internal float life;
        void Start() => Invoke("End", life);
        void End() => Destroy(gameObject);
    }

    public class Animator : Behaviour
    {
        // Host part: the state that Play started last.
        public string state { get; private set; }

        public void Play(string stateName) => state = stateName;
    }

    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }
    }

    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        event UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public class PointerEventData { }
}
