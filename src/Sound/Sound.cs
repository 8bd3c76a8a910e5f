using UnityEngine;

namespace SoundEffects
{
    /// <summary>
    /// One loaded clip on its own audio source.
    /// </summary>
    public class Sound
    {
        public enum Tag
        {
            Effect,
            Ambient
        }

        public readonly string id;
        public readonly Tag tag;

        private readonly AudioSource _source;

        public Sound(string _id, Tag _tag, AudioSource _source)
        {
            id = _id;
            tag = _tag;
            this._source = _source;
        }

        public void Play() { _source.Play(); }

        public void Pause() { _source.Pause(); }

        public void SetLooping(bool _loop) { _source.loop = _loop; }

        /// <summary>Starts it on the next GameController.Play, as the game starts.</summary>
        public void SetPlayOnGameStart()
        {
            GameController.OnPlay += PlayOnGameStart;
        }

        private void PlayOnGameStart()
        {
            GameController.OnPlay -= PlayOnGameStart;
            if (_source != null) Play();
        }
    }
}
