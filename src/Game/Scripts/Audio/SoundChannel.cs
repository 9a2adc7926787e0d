/*
 * Plays short sounds as one-shots on the channel's single source, each at clip gain times channel
 * volume, so several can overlap. The pitched variants set the source pitch, fire the one-shot and
 * put pitch back to 1. PlayLooped instead replaces the source clip and loops it until Stop; it
 * uses the source's own volume, not the clip gain or Volume.
 */
using UnityEngine;

namespace Game.Scripts.Audio
{
    public class SoundChannel : global::Audio.AudioChannel, ISoundChannel
    {
        public float Pitch
        {
            get { return _source.pitch; }
            set { _source.pitch = value; }
        }

        public float VolumeRaw
        {
            get { return _source.volume;}
            set { _source.volume = value;}
        }

        public void Play(ClipData clip)
        {
            if (_source != null)
            {
                _source.PlayOneShot(clip.Clip, clip.Volume * Volume);
            }
        }
        public void Play(ClipData clip, float pitch) 
        {
            if (_source != null)
            {
                // Pitch is changed only for this call and restored to 1 right after it.
                _source.pitch = pitch;
                _source.PlayOneShot(clip.Clip, clip.Volume * Volume);
                _source.pitch = 1;
            }
        }

        public void PlayLooped(ClipData clip)
        {
            // Loop stays true after this call, and nothing here sets it back to false.
            _source.loop = true;
            _source.clip = clip.Clip;
            _source.Play();
        }

        public void PlayRandomPitch(ClipData clip, float minPitch, float maxPitch)
        {
            if (_source != null)
            {
                // The float overload is used, so a range of 0.9 to 1.1 can give any pitch between
                // them.
                _source.pitch = Random.Range(minPitch, maxPitch);
                _source.PlayOneShot(clip.Clip, Volume * clip.Volume);
                _source.pitch = 1;
            }
        }

        public void Stop()
        {
            if (_source != null)
            {
                _source.Stop();
            }
        }

        public void Mute(bool state)
        {
            _source.mute = state;
        }
    }
}
