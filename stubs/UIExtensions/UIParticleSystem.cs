// Stand-in for Unity UI Extensions' UIParticleSystem: it draws a ParticleSystem on a canvas; here it only keeps its textures.
namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : Behaviour
    {
        public Texture particleTexture;
        public Sprite particleSprite;
    }
}
