// Stand-in of Unity's UI, events and scene manager, not Unity's code: only what DM's Handtools' scripts call,
// plus Button and Dropdown.options, which the example wires as Unity's editor did.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
                try { listener(); }
                catch (Exception e) { Engine.Report(e); }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray())
                try { listener(arg0); }
                catch (Exception e) { Engine.Report(e); }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Toggle : Component
    {
        /// <summary>
        /// Only a field here: Unity's Toggle also has onValueChanged and calls it whenever isOn
        /// changes.
        /// </summary>
        public bool isOn = true;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Dropdown : Component
    {
        public class DropdownEvent : UnityEvent<int> { }

        public List<string> options = new List<string>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        int selected;

        public int value
        {
            get => selected;
            set
            {
                value = Mathf.Clamp(value, 0, options.Count - 1);
                if (value == selected)
                    return;
                selected = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Component
    {
        public class SubmitEvent : UnityEvent<string> { }

        /// <summary>
        /// Setting text calls no listener here; Unity's InputField calls onValueChanged when its
        /// text changes.
        /// </summary>
        public string text = "";
        public bool interactable = true;
        public SubmitEvent onEndEdit = new SubmitEvent();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.Scene };

        /// <summary>Takes effect when the current frame ends.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}
