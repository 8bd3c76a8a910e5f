using UnityEngine;

namespace SoundEffects
{
    /// <summary>
    /// Makes a Sound for each clip in Resources/Sounds, on this object's audio sources.
    /// </summary>
    public class SoundManager : MonoSingletonPersistent<SoundManager>
    {
        public Sound Load(string _id)
        {
            return Load(_id, Sound.Tag.Effect);
        }

        /// <summary>Null when the game ships no clip of that id.</summary>
        public Sound Load(string _id, Sound.Tag _tag)
        {
            var clip = Resources.Load("Sounds/" + _id) as AudioClip;
            if (clip == null) return null;

            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            return new Sound(_id, _tag, source);
        }
    }
}
