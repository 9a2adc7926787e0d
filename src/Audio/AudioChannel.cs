using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Base channel that owns one AudioSource on a new GameObject.
    /// </summary>
    public class AudioChannel
    {
        protected AudioSource _source;
        private int _settingsIndex;

        private float _volume = 1;

        public AudioChannel()
        {
            GameObject go = new GameObject();
            go.name = "AudioChannel";
            _source = go.AddComponent<AudioSource>();
            // Passing the component keeps its whole GameObject loaded across scene changes.
            UnityEngine.Object.DontDestroyOnLoad(_source);
        }

        public float Volume
        {
            get { return _volume; }
            // Only stored: each channel applies it with the clip's gain when it plays.
            set { _volume = value; }
        }
    }
}
