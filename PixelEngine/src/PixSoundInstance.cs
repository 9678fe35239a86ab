/*
 * A thin wrapper over one sound effect instance that offers looped or single playback, stopping,
 * volume and a check for whether it is playing.
 */
using Microsoft.Xna.Framework.Audio;

namespace PixelEngine
{
    public class PixSoundInstance
    {
        public bool IsPlaying
        {
            get { return instance.State == SoundState.Playing; }
        }

        private SoundEffectInstance instance;

        public PixSoundInstance(SoundEffectInstance instance)
        {
            this.instance = instance;
        }

        public void Play(bool loop)
        {
            // Looping is set before every Play, so each call can switch the mode.
            instance.IsLooped = loop;
            instance.Play();
        }

        public void Stop()
        {
            instance.Stop();
        }

        public void SetVolume(float volume)
        {
            instance.Volume = volume;
        }
    }
}
