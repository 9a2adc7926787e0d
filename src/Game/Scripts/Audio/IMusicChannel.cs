/*
 * Music channel contract: play, stop, mute, and a volume that SetVolume applies at once.
 */
namespace Game.Scripts.Audio
{
    public interface IMusicChannel
    {
        float Volume { get; set; }
        void Play(ClipData clip);
        void Stop();
        void Mute(bool state);
        void SetVolume(float volume);
    }
}
