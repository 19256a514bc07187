// Stand-ins for the Unity plug-ins that the game's scripts use: the Input System (fed by action name from
// the host), TextMeshPro and UI text and images, DOTween's tweens (which really move their transform, frame
// by frame) and EasyButtons' attribute.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStub;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        static readonly List<InputAction> enabled = new List<InputAction>();
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public readonly string name;
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name) => this.name = name;

        public T ReadValue<T>() where T : struct => values.TryGetValue(name.ToLowerInvariant(), out var v) ? (T)v : default;

        public void Enable()
        {
            if (!enabled.Contains(this)) enabled.Add(this);
        }

        /// <summary>
        /// Only drops the action from the list of enabled ones; the Input System also cancels an
        /// action that is in progress when it is disabled, firing canceled, which this stub never
        /// does.
        /// </summary>
        public void Disable() => enabled.Remove(this);

        static InputAction[] Named(string name) => enabled.Where(a => a.name.Equals(name, StringComparison.OrdinalIgnoreCase)).ToArray();

        /// <summary>Host side: a button pressed, for every enabled action of that name.</summary>
        public static void Press(string name)
        {
            foreach (var a in Named(name))
            {
                a.started?.Invoke(default);
                a.performed?.Invoke(default);
            }
        }

        /// <summary>Host side: a button released.</summary>
        public static void Release(string name)
        {
            foreach (var a in Named(name)) a.canceled?.Invoke(default);
        }

        /// <summary>Host side: the value that actions of that name read, such as a stick or the pointer.</summary>
        public static void Set(string name, object value) => values[name.ToLowerInvariant()] = value;

        public struct CallbackContext { }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        string _text;

        public string text
        {
            get => _text;
            set
            {
                _text = value;
                Engine.Show(name + ": " + value);
            }
        }

        public void SetText(string sourceText) => text = sourceText;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        /// <summary>
        /// A plain field in this stub, so values outside 0 to 1 are kept as given, unlike Unity's
        /// Image, which clamps fillAmount into that range.
        /// </summary>
        public float fillAmount;
    }
}

namespace DG.Tweening
{
    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal Action begin;
        internal Action<float> apply;
        float elapsed;
        bool begun;

        /// <summary>Moves on by the frame's time; true once done.</summary>
        internal virtual bool Step(float deltaTime)
        {
            if (!begun) begin();
            begun = true;
            elapsed += deltaTime;
            apply(duration > 0 ? Math.Min(1, elapsed / duration) : 1);
            return elapsed >= duration;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();

        public Sequence Append(Tween t)
        {
            Engine.tweens.Remove(t);
            parts.Add(t);
            return this;
        }

        internal override bool Step(float deltaTime)
        {
            if (parts.Count > 0 && parts[0].Step(deltaTime)) parts.RemoveAt(0);
            return parts.Count == 0;
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => Engine.Play(new Sequence());
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = 0;
            return Engine.Play(new Tween
            {
                target = target, duration = duration, begin = () => from = target.position.y,
                apply = t => target.position = new Vector3(target.position.x, from + (endValue - from) * t, target.position.z)
            });
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = default, to = Quaternion.Euler(endValue);
            return Engine.Play(new Tween
            {
                target = target, duration = duration, begin = () => from = target.localRotation,
                apply = t => target.localRotation = Quaternion.Lerp(from, to, t)
            });
        }
    }
}

namespace EasyButtons
{
    public class ButtonAttribute : Attribute { }
}
