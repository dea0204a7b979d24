// The host's shorthand for building scene UI: canvases, panels, texts, buttons, toggles, sliders and segmented controls.
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;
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
            // The RectTransform is given at creation, and the canvas has no parent.
            var go = new GameObject(name, typeof(RectTransform));
            go.AddComponent<Canvas>();
            return go;
        }

        public static GameObject Panel(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // Parenting with worldPositionStays false keeps the local layout, and a null parent
            // leaves a root object. A panel made inactive also hides every child built under it.
            if (parent != null) go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public static Text Text(GameObject parent, string name, string text = "")
        {
            // Texts are built on a panel left active; only the parent decides whether they show.
            var t = Panel(parent, name).AddComponent<Text>();
            t.text = text;
            return t;
        }

        public static Button Button(GameObject parent, string name, UnityAction onClick = null)
        {
            var b = Panel(parent, name).AddComponent<Button>();
            // With no onClick the button has no listener, and callers may add one later.
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Button Label(Button button, string text)
        {
            Text(button.gameObject, "Text", text);
            return button;
        }

        public static LocalisableText Plain(string text) { return new LocalisableText(false, text); }

        // A dialog prefab as DialogInstance shows it: its child "Dialog" with Title, Text and OkButton.
        public static GameObject Dialog(string name, string title = "", string text = "")
        {
            var popup = new GameObject(name);
            var dialog = Panel(popup, "Dialog");
            Text(dialog, "Title", title);
            Text(dialog, "Text", text);
            Label(Button(dialog, "OkButton"), "OK");
            popup.AddComponent<DialogInstance>();
            return popup;
        }

        public static Toggle Toggle(GameObject parent, string name, bool isOn = false, ToggleGroup group = null)
        {
            var t = Panel(parent, name).AddComponent<Toggle>();
            // The group is set before isOn, so a toggle that starts on is already in its group.
            t.group = group;
            t.isOn = isOn;
            return t;
        }

        public static Slider Slider(GameObject parent, string name, float min, float max, float value = 0)
        {
            var s = Panel(parent, name).AddComponent<Slider>();
            s.minValue = min;
            s.maxValue = max;
            // The value is set after min and max, so it is clamped to the new range rather than to
            // the slider's default 0 to 1.
            s.value = value;
            return s;
        }

        public static SegmentedControl Segmented(GameObject parent, string name, params string[] segments)
        {
            var go = Panel(parent, name);
            // One plain child button per name, in the given order and with no listeners; the
            // SegmentedControl is added only after they exist.
            foreach (var s in segments) Button(go, s);
            return go.AddComponent<SegmentedControl>();
        }
    }
}
