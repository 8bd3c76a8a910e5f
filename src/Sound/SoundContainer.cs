/*
 * Groups the Sounds loaded by SoundManager under one id and plays one at random; ids with no clip
 * are skipped when added, so an empty container plays nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SoundEffects
{
    /// <summary>
    /// Variants of one sound, of which PlayRandom plays one.
    /// </summary>
    public class SoundContainer
    {
        public readonly string id;

        private readonly List<Sound> _sounds = new List<Sound>();

        public SoundContainer(string _id)
        {
            id = _id;
        }

        public void AddSound(string _soundId)
        {
            var sound = SoundManager.GetInstance().Load(_soundId);
            if (sound != null) _sounds.Add(sound);
        }

        public void PlayRandom()
        {
            if (_sounds.Count < 1) return;
            // Random.Range with ints excludes the maximum, so the index runs from 0 to Count-1.
            _sounds[Random.Range(0, _sounds.Count)].Play();
        }
    }
}
