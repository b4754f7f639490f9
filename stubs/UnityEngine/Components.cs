// Stand-in for Unity: animator, sound, sprites, camera and UI, keeping what the scripts set so it can be read.
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Keeps each parameter; a bool or a trigger that is set reads 1.</summary>
    public class Animator : Behaviour {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();
        public void SetBool(string name, bool value) => _parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => _parameters[name] = value;
        public void SetTrigger(string name) => _parameters[name] = 1;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => _parameters.TryGetValue(name, out float value) ? value : 0;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    /// <summary>Plays nothing aloud: each clip played is remembered, in order, for all sources.</summary>
    public class AudioSource : Behaviour {
        public static readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip;
        public bool playOnAwake = true;
        public void Play() => played.Add(clip);
    }

    /// <summary>An orthographic 2D camera, 10 units high on an 800x600 screen: a pixel maps to the world point under it.</summary>
    public class Camera : Behaviour {
        private const float OrthographicSize = 5, PixelWidth = 800, PixelHeight = 600;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos) {
            float unit = 2 * OrthographicSize / PixelHeight;
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (pos.x - PixelWidth / 2) * unit, c.y + (pos.y - PixelHeight / 2) * unit, c.z));
        }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Text : Behaviour { }
}
