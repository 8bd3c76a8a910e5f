// Stand-in for the Unity engine: resources, audio, camera, rigidbody, particles and legacy animation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static partial class Resources
    {
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // The game assembly's embedded files, named by their path below Resources/ with extension.
        public static Object Load(string _path)
        {
            Object o;
            if (loaded.TryGetValue(_path, out o)) return o;
            var asm = typeof(Resources).Assembly;
            foreach (var res in asm.GetManifestResourceNames())
            {
                var n = res.Replace('\\', '/');
                var dot = n.LastIndexOf('.');
                if ((dot > n.LastIndexOf('/') ? n.Substring(0, dot) : n) != _path) continue;
                var file = System.IO.Path.GetFileNameWithoutExtension(n);
                // Only a .wav gives an AudioClip, and it holds no sound; any other file becomes a
                // TextAsset, whereas Unity loads each asset as its own type.
                if (n.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)) o = new AudioClip { name = file };
                else using (var r = new StreamReader(asm.GetManifestResourceStream(res))) o = new TextAsset { name = file, text = r.ReadToEnd() };
                break;
            }
            if ((object)o != null) loaded[_path] = o;
            return o;
        }
    }

    public partial class TextAsset : Object { public string text { get; internal set; } }
    public partial class AudioClip : Object { }

    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// No sound plays here, unlike Unity; the call only reports to Engine.onAudio.
        /// </summary>
        public void Play() { Raise("Play"); }
        public void Pause() { Raise("Pause"); }
        void Raise(string _what) => Engine.Audio(this, _what);
    }

    public partial class Camera : Behaviour
    {
        public float orthographicSize = 1, aspect = 1.5f;

        // The first active camera tagged MainCamera, else the first active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled) { if (c.tag == "MainCamera") return c; if (first == null) first = c; }
                // With no enabled camera tagged MainCamera, this gives the first enabled camera,
                // whereas Unity gives null.
                return first;
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 _p)
        {
            var c = transform.position;
            return new Vector3((_p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (_p.y - c.y) / (2 * orthographicSize) + 0.5f, _p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 _v)
        {
            var c = transform.position;
            return new Vector3((_v.x - 0.5f) * 2 * orthographicSize * aspect + c.x, (_v.y - 0.5f) * 2 * orthographicSize + c.y, _v.z + c.z);
        }
    }

    public partial class Rigidbody : Component { public bool isKinematic; }

    public partial class ParticleSystem : Component
    {
        public void Play() { }
    }

    public partial class AnimationClip : Object { }

    public partial class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool Play() { return clip != null; }
    }
}
