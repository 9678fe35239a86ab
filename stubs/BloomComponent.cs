// Stand-in for the bloom post-process renderer (it needs effect shaders that cannot be built
// here): the settings are kept, and the scene is drawn unchanged.
using Microsoft.Xna.Framework;

namespace KungFuFight
{
    public class BloomSettings
    {
        public float BloomThreshold;
        public float BlurAmount;
        public float BloomIntensity;
        public float BaseIntensity;
        public float BloomSaturation;
        public float BaseSaturation;
    }

    public class BloomComponent : DrawableGameComponent
    {
        public BloomSettings Settings { get; private set; } = new BloomSettings();

        public BloomComponent(Game game)
            : base(game)
        {
        }

        /// <summary>
        /// Called before the scene is drawn; the scene goes straight to the back buffer.
        /// </summary>
        public void BeginDraw()
        {
        }
    }
}
