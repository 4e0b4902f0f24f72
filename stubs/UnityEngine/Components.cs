// Stand-in for the Unity engine: camera, animation, sound and rendering components that record what they are told.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2 * orthographicSize / pixelHeight;
            var center = transform.position;
            return new Vector3(center.x + (position.x - pixelWidth / 2f) * unitsPerPixel,
                center.y + (position.y - pixelHeight / 2f) * unitsPerPixel, center.z + position.z);
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>Keeps the states it was told to play and the triggers set, in order.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public readonly List<string> played = new List<string>();
        public readonly List<string> triggers = new List<string>();

        public void Play(string stateName) => played.Add(stateName);

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) =>
            played.Add(stateName);

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps its settings, whether it plays, and the one-shot clips it was given.</summary>
    public class AudioSource : Behaviour
    {
        public bool loop;
        public float pitch = 1;
        public float volume = 1;
        public float time;
        public bool isPlaying { get; private set; }
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class Shader : Object
    {
        private static readonly List<string> Names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!Names.Contains(name))
                Names.Add(name);
            return Names.IndexOf(name);
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, Vector4> _vectors = new Dictionary<int, Vector4>();

        public void SetVector(int nameID, Vector4 value) => _vectors[nameID] = value;
        public Vector4 GetVector(int nameID) => _vectors.TryGetValue(nameID, out var value) ? value : default;
    }
}
