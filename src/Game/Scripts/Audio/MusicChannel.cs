/*
 * Plays one looping music clip on the channel's source, at clip gain times channel volume.
 * currenClipData keeps the last played clip so SetVolume can reapply its gain; SetVolume before
 * any Play finds it null. Mute flips the source's mute flag and leaves volume alone.
 */
using UnityEngine;

namespace Game.Scripts.Audio
{
    public class MusicChannel : global::Audio.AudioChannel, IMusicChannel
    {
        public ClipData currenClipData;
             
        public void Play(ClipData clip)
        {
            if (_source != null)
            {
                currenClipData = clip;
                _source.clip = clip.Clip;
                // Example: clip gain 0.8 and channel volume 0.5 give a source volume of 0.4.
                _source.volume = clip.Volume * Volume;
                // Loop is set before Play so the track repeats until Stop.
                SourceLoop();
                _source.Play();
            }
        }

        public void SetVolume(float volume)
        {
            if (_source != null)
            {
                // Stores the slider value as the channel volume; the source plays it times the clip
                // gain, as Play does.
                Volume = volume;
                _source.volume = currenClipData.Volume * volume;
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

        public void SourceLoop()
        {
            _source.loop = true;
        }
    }
}
