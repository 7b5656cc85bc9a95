using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

public class VideoStoryHandler : MonoBehaviour
{
    public VideoPlayer player;
    public RawImage image;
    private RenderTexture renderTexture;
    // Start is called before the first frame update
    void Start()
    {
        // The render texture matches the clip's pixel size and has no depth buffer; player.clip
        // must be set before Start.
        renderTexture = new RenderTexture((int)player.clip.width, (int)player.clip.height, 0);
        player.targetTexture = renderTexture;
        image.texture = renderTexture;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
