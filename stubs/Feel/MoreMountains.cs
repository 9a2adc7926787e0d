// Stand-in for Feel (MoreMountains): the feedback player and the sound manager's sound-effect volume.
using UnityEngine;

namespace MoreMountains.Feedbacks
{
    /// <summary>A visual effect player: it records that it played.</summary>
    public class MMFeedbacks : MonoBehaviour
    {
        public int playCount;

        public void PlayFeedbacks()
        {
            playCount++;
        }
    }
}

namespace MoreMountains.Tools
{
    public class MMPersistentSingleton<T> : MonoBehaviour where T : Component
    {
        /// <summary>The one in the scene, else a new one.</summary>
        public static T Instance
        {
            get { return FindObjectOfType<T>() ?? new GameObject(typeof(T).Name).AddComponent<T>(); }
        }
    }

    public class MMSoundManager : MMPersistentSingleton<MMSoundManager>
    {
        public float sfxVolume = 1;

        public void SetVolumeSfx(float newVolume)
        {
            sfxVolume = newVolume;
        }
    }
}
