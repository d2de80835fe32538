// Stand-in for the game engine (Unity), which cannot be had here: assets, renderers, sound, UI canvas,
// the console and the inspector's attributes. Nothing is drawn: each keeps what is set on it.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class Texture2D : Object { }

    public class AnimationClip : Object { }

    public class ScriptableObject : Object { }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    /// <summary>
    /// Writes what it plays on the console, in place of the speakers.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine($"[sound] {clip.name}");
        public void Play() => Console.WriteLine($"[music] {clip.name}");

        public void Stop()
        {
            if (clip != null) Console.WriteLine($"[music stops] {clip.name}");
        }
    }

    public class Animator : Behaviour
    {
        internal string trigger;

        public void SetTrigger(string name) => trigger = name;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Active<Camera>().FirstOrDefault();
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) => this.header = header;
    }

    public sealed class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) => this.tooltip = tooltip;
    }

    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    /// <summary>
    /// AddComponent adds the components that it names first, when the object lacks them.
    /// </summary>
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;
        public RequireComponent(Type requiredComponent, Type requiredComponent2) => types = new[] { requiredComponent, requiredComponent2 };
    }
}
