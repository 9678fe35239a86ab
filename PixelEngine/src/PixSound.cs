/*
 * Pairs a name with a loaded sound effect. Play fires the effect once and gives no handle to
 * control it. CreateInstance wraps a new instance that can loop, stop and change volume.
 */
using Microsoft.Xna.Framework.Audio;

namespace PixelEngine
{
    public class PixSound
    {
        private string name;
        private SoundEffect soundEffect;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public SoundEffect SoundEffect
        {
            get { return soundEffect; }
            set { soundEffect = value; }
        }

        public PixSound(string name, SoundEffect soundEffect)
        {
            this.name = name;
            this.soundEffect = soundEffect;        
        }

        public void Play()
        {
            soundEffect.Play();
        }

        public PixSoundInstance CreateInstance()
        {
            return new PixSoundInstance(soundEffect.CreateInstance());
        }
    }
}
