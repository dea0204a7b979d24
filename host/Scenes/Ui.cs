// The host's shorthand for building scene UI: canvases, panels, texts, buttons, toggles, sliders and segmented controls.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host.Scenes
{
    public static class Ui
    {
        public static GameObject Canvas(string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.AddComponent<Canvas>();
            return go;
        }

        public static GameObject Panel(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public static Text Text(GameObject parent, string name, string text = "")
        {
            var t = Panel(parent, name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Button(GameObject parent, string name, UnityAction onClick = null)
        {
            var b = Panel(parent, name).AddComponent<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Toggle Toggle(GameObject parent, string name, bool isOn = false, ToggleGroup group = null)
        {
            var t = Panel(parent, name).AddComponent<Toggle>();
            t.group = group;
            t.isOn = isOn;
            return t;
        }

        public static Slider Slider(GameObject parent, string name, float min, float max, float value = 0)
        {
            var s = Panel(parent, name).AddComponent<Slider>();
            s.minValue = min;
            s.maxValue = max;
            s.value = value;
            return s;
        }

        public static SegmentedControl Segmented(GameObject parent, string name, params string[] segments)
        {
            var go = Panel(parent, name);
            foreach (var s in segments) Button(go, s);
            return go.AddComponent<SegmentedControl>();
        }
    }
}
