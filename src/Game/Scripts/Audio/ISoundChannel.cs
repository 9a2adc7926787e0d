/*
 * Interface for an audio channel that sets volume and pitch, plays ClipData once, at a random
 * pitch or looped, and stops or mutes it.
 */
using UnityEngine;

namespace Game.Scripts.Audio
{
    public interface ISoundChannel
    {
        public float Volume { get; set; }
        public float VolumeRaw { get; set; }
        public float Pitch { get; set; }
        public void Play(ClipData clip);
        public void Play(ClipData clip, float pitch);
        public void PlayRandomPitch(ClipData clip, float minPitch, float maxPitch);
        public void PlayLooped(ClipData clip);
        public void Stop();
        public void Mute(bool state);
    }
}
