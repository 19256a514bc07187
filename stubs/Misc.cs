// Stand-in for the rest of the Unity engine that the game's scripts call (UnityEngine): a camera looking
// straight down, animation kept so that it can be read, renderers, sound, the cursor, quitting and
// PlayerPrefs kept in a file. What the player would see or hear is printed as a screen line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The screen is 800 x 600 pixels, 40 pixels to a unit, its centre straight below the camera.
        const float Width = 800, Height = 600, PixelsPerUnit = 40;

        public static Camera main => UnityStub.Engine.Live<Camera>().FirstOrDefault();

        public Ray ScreenPointToRay(Vector3 pos)
            => new Ray(transform.position + new Vector3((pos.x - Width / 2) / PixelsPerUnit, 0, (pos.y - Height / 2) / PixelsPerUnit), new Vector3(0, -1, 0));
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> state;

        public void SetBool(string name, bool value) => Keep(name, value);
        public void SetTrigger(string name) => Keep(name, true);
        public void SetLayerWeight(int layerIndex, float weight) => Keep("layer " + layerIndex, weight);

        // Made on first use, so that a prefab's copies never share one.
        void Keep(string name, object value) => (state ??= new Dictionary<string, object>())[name] = value;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states;

        public AnimationState this[string name]
        {
            get
            {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }
    }

    public class AnimationState
    {
        public readonly List<Transform> mixingTransforms = new List<Transform>();
        public void AddMixingTransform(Transform mix) => mixingTransforms.Add(mix);
    }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        readonly Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        /// <summary>Straight lines between the keys, level before the first and after the last.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0;
            for (int i = 1; i < keys.Length; i++)
                if (time < keys[i].time)
                    return time <= keys[i - 1].time ? keys[i - 1].value
                        : keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class Renderer : Component
    {
        bool _enabled = true;
        Material[] _materials = { null };

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled != value && gameObject.live) UnityStub.Engine.Show((value ? "show " : "hide ") + UnityStub.Engine.Path(gameObject));
                _enabled = value;
            }
        }

        public Material material
        {
            get => _materials[0];
            set => materials = new[] { value };
        }

        /// <summary>Read as a copy; setting it shows the new look.</summary>
        public Material[] materials
        {
            get => (Material[])_materials.Clone();
            set
            {
                if (gameObject.live && !value.SequenceEqual(_materials))
                    UnityStub.Engine.Show(UnityStub.Engine.Path(gameObject) + " looks " + string.Join(", ", value.Select(m => m?.name)));
                _materials = (Material[])value.Clone();
            }
        }
    }

    public class MeshRenderer : Renderer { }
    public class Material : Object { }
    public class Texture2D : Object { }
    public class ScriptableObject : Object { }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => UnityStub.Engine.Show("sound " + clip?.name);
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Application
    {
        public static void Quit() => UnityStub.Engine.quit = true;
    }

    public static class PlayerPrefs
    {
        // Host side: the file that keeps the values between runs, one key=value a line.
        public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }
}
