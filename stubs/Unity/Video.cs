// Stand-in for Unity's video player: a clip of a size that the player renders into its target texture.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public VideoClip clip { get; set; }
        public RenderTexture targetTexture { get; set; }
    }

    public class VideoClip : Object
    {
        public uint width { get; set; }
        public uint height { get; set; }
    }
}
