/*
 * Maps sound and music ids to clips through a ScriptableObject library and plays them on two
 * channels owned by a singleton manager. The library finds the first entry with the id and picks
 * one of its clips at random; the manager hands that ClipData to the sound or music channel. Awake
 * builds both channels and starts main menu music at once, so the library must be assigned before
 * Awake runs. Mute methods flip a stored flag on each call, and the sound toggle also sets the MM
 * sound manager's sfx volume to 0 or 1.
 */
using UnityEngine;
using Utilites;


namespace Game.Scripts.Audio
{
    [CreateAssetMenu]
    public class AudioLibrary : ScriptableObject
    {
        public System.Collections.Generic.List<AudioSound> Sounds;
        public System.Collections.Generic.List<AudioMusic> Music;

        public ClipData GetSound(Sound id)
        {
            // Only the first entry with the id is used; an id with no entry makes Find return
            // null, so the call throws.
            return Sounds.Find(x => x.SoundID == id).GetRandomClip();
        }

        public ClipData GetMusic(Music id)
        {
            return Music.Find(x => x.MusicID == id).GetRandomClip();
        }
    }

    [System.Serializable]
    public class ClipData
    {
        public AudioClip Clip;

        [Range(0, 1)] public float Volume = 1f;
    }

    [System.Serializable]
    public class AudioItem
    {
        public ClipData[] ClipsData;

        public ClipData GetRandomClip()
        {
            // The int overload of Random.Range excludes its upper bound, so three clips give index
            // 0, 1 or 2; an empty array gives index 0 and throws.
            return ClipsData[Random.Range(0, ClipsData.Length)];
        }
    }

    [System.Serializable]
    public class AudioSound : AudioItem
    {
        public Sound SoundID;
    }

    [System.Serializable]
    public class AudioMusic : AudioItem
    {
        public Music MusicID;
    }

    public class AudioManager : Singleton<AudioManager>
    {
        private ISoundChannel _soundChannel;
        private IMusicChannel _musicChannel;

        private bool isSoundMuted;
        private bool isMusicMuted;

        [SerializeField] private AudioLibrary _audioLibrary;
        [SerializeField] private MoreMountains.Tools.MMSoundManager _mmSoundManager;

        private void Awake()
        {
            _soundChannel = new SoundChannel();
            _musicChannel = new MusicChannel();

            Play(Music.MainMenu);
        }

        public void Play(Sound sound)
        {
            var audioData = _audioLibrary.GetSound(sound);
            _soundChannel.Play(audioData);
        }

        public void StopSound()
        {
            _soundChannel.Stop();
        }

        public void MuteSoundsState()
        {
            // The flag starts false, so the first call mutes and the next unmutes.
            isSoundMuted = !isSoundMuted;
            _soundChannel.Mute(isSoundMuted);
            _mmSoundManager.SetVolumeSfx(isSoundMuted ? 0 : 1);
        }

        public void Play(Music music)
        {
            var audioData = _audioLibrary.GetMusic(music);

            _musicChannel.Play(audioData);
        }

        public void StopMusic()
        {
            _musicChannel.Stop();
        }

        public void MuteMusicState()
        {
            isMusicMuted = !isMusicMuted;
            _musicChannel.Mute(isMusicMuted);
        }

        public void SetMusicVolume(float volume)
        {
            _musicChannel.SetVolume(volume);
        }

        public void SetSoundVolume(float volume)
        {
            // Only stored on the channel; it takes effect on the next one-shot, while music volume
            // is applied to the playing source at once.
            _soundChannel.Volume = volume;
        }
    }
}
