// Stand-in for Unity's built-in assets and components (UnityEngine): Sprite, Texture2D, AudioClip,
// AudioSource, Animator, SpriteRenderer, CanvasGroup and an orthographic Camera on a fixed screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Placeholder art: a name and nothing else.</summary>
    public sealed class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name };
    }

    /// <summary>Playing a clip prints its name.</summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Engine.Output("Sound: " + clip?.name);
    }

    /// <summary>Keeps its parameters and triggers; it has no states to play.</summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> _names = new Dictionary<int, string>();

        [NonSerialized] private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();

        public float speed = 1f;

        /// <summary>Host side: the parameters set, by name; a trigger's value is "trigger".</summary>
        public IReadOnlyDictionary<string, object> parameters => _parameters;

        public static int StringToHash(string name)
        {
            var hash = StringComparer.Ordinal.GetHashCode(name);
            _names[hash] = name;
            return hash;
        }

        public void SetBool(int id, bool value) => _parameters[_names[id]] = value;
        public bool GetBool(string name) => _parameters.TryGetValue(name, out var value) && value is true;
        public void SetTrigger(string name) => _parameters[name] = "trigger";
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    /// <summary>Orthographic, on a fixed screen of 1920 by 1080; Camera.main is the first active
    /// camera.</summary>
    public class Camera : Behaviour
    {
        private const float Width = 1920, Height = 1080;

        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public static Camera main => Engine.Live<Camera>(false).FirstOrDefault(camera => camera.enabled);

        public Vector3 ViewportToWorldPoint(Vector3 viewport)
        {
            var origin = transform.position;
            return new Vector3(origin.x + (viewport.x - 0.5f) * 2 * orthographicSize * Width / Height,
                origin.y + (viewport.y - 0.5f) * 2 * orthographicSize, origin.z + viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen) => ViewportToWorldPoint(new Vector3(screen.x / Width, screen.y / Height, screen.z));

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var origin = transform.position;
            return new Vector3(((world.x - origin.x) / (2 * orthographicSize * Width / Height) + 0.5f) * Width,
                ((world.y - origin.y) / (2 * orthographicSize) + 0.5f) * Height, world.z - origin.z);
        }
    }
}
