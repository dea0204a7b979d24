// Stands in for Game Framework's DialogInstance (GameFramework.UI.Dialogs.Components): a popup. Its visible part is the child "Dialog" (hidden until Show) holding
// the Texts "Title" and "Text", an optional Image "Image", and the Buttons "OkButton", "CancelButton", "YesButton", "NoButton" and "Custom1".."CustomN",
// made when the scene gave none; a button's tap closes the dialog with its result and calls the done callback.
using System;
using System.Collections.Generic;
using GameFramework.Localisation;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GameFramework.UI.Dialogs.Components
{
    public class DialogInstance : MonoBehaviour
    {
        public enum DialogButtonsType { Automatic, Ok, OkCancel, YesNo, YesNoCancel, Custom }
        public enum DialogResultType { None, Ok, Cancel, Yes, No, Custom }

        static readonly string[] StandardButtons = { "OkButton", "CancelButton", "YesButton", "NoButton" };

        public int CustomButtonCount;   // "Custom1".."Custom<n>" made when missing

        public DialogResultType DialogResult { get; private set; }
        public int DialogResultCustom { get; private set; }
        public bool IsShown { get; private set; }

        GameObject dialog;
        Text title, text;
        readonly Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
        readonly HashSet<string> madeHere = new HashSet<string>();
        readonly List<GameObject> customButtons = new List<GameObject>();
        Action<DialogInstance> doneCallback;
        bool destroyOnClose;

        void Awake() { Build(); }

        void Build()
        {
            if (dialog != null) return;
            var t = transform.Find("Dialog");
            dialog = t != null ? t.gameObject : Child(transform, "Dialog");
            title = TextAt("Title");
            text = TextAt("Text");
            UnityAction[] done = { DoneOk, DoneCancel, DoneYes, DoneNo };
            for (int i = 0; i < StandardButtons.Length; i++)
                buttons[StandardButtons[i]] = Wire(StandardButtons[i], done[i]);
            for (int i = 1; Find("Custom" + i) != null || i <= CustomButtonCount; i++)
            {
                int n = i;
                customButtons.Add(Wire("Custom" + n, () => DoneCustom(n)));
            }
            dialog.SetActive(false);
        }

        Text TextAt(string name)
        {
            var go = Find(name) ?? Child(dialog.transform, name);
            return go.GetComponent<Text>() ?? go.AddComponent<Text>();
        }

        // A listener is added to a button the scene gave too; a second call of a Done… is ignored, the dialog being closed by then.
        GameObject Wire(string name, UnityAction done)
        {
            var go = Find(name);
            if (go == null)
            {
                go = Child(dialog.transform, name);
                Child(go.transform, "Text").AddComponent<Text>().text = name.Replace("Button", "");
                madeHere.Add(name);
            }
            (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(done);
            return go;
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        // Breadth first under "Dialog", not inside buttons, so a button's label "Text" is not taken for the dialog's.
        GameObject Find(string name)
        {
            var queue = new Queue<Transform>();
            queue.Enqueue(dialog.transform);
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                for (int i = 0; i < t.childCount; i++)
                {
                    var c = t.GetChild(i);
                    if (c.gameObject.name == name) return c.gameObject;
                    if (c.GetComponent<Button>() == null) queue.Enqueue(c);
                }
            }
            return null;
        }

        // Texts left null keep what the scene put there; a key goes through GlobalLocalisation.
        public void Show(string title = null, string titleKey = null, string text = null, string textKey = null, string text2 = null, string text2Key = null,
            Sprite sprite = null, Action<DialogInstance> doneCallback = null, bool destroyOnClose = false, DialogButtonsType dialogButtons = DialogButtonsType.Automatic)
        {
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            Build();
            string t = title ?? (titleKey != null ? GlobalLocalisation.GetText(titleKey) : null);
            if (t != null) this.title.text = t;
            string s = text ?? (textKey != null ? GlobalLocalisation.GetText(textKey) : null);
            if (s != null) this.text.text = s;
            string s2 = text2 ?? (text2Key != null ? GlobalLocalisation.GetText(text2Key) : null);
            if (s2 != null)
            {
                var t2 = Find("Text2");
                if (t2 != null && t2.GetComponent<Text>() != null) t2.GetComponent<Text>().text = s2;
                else this.text.text += "\n" + s2;
            }
            var image = Find("Image");
            if (sprite != null && image != null && image.GetComponent<Image>() != null) image.GetComponent<Image>().sprite = sprite;

            DialogResult = DialogResultType.None;
            DialogResultCustom = 0;
            this.doneCallback = doneCallback;
            this.destroyOnClose = destroyOnClose;
            ShowButtons(dialogButtons);
            IsShown = true;
            dialog.SetActive(true);
        }

        // Ok…YesNoCancel show just those standard buttons; Custom shows the custom ones; otherwise a button the scene gave keeps the state it set,
        // one made here is hidden (Automatic shows "OkButton" when the scene gave no standard button).
        void ShowButtons(DialogButtonsType type)
        {
            string[] shown = null;
            if (type == DialogButtonsType.Ok) shown = new[] { "OkButton" };
            else if (type == DialogButtonsType.OkCancel) shown = new[] { "OkButton", "CancelButton" };
            else if (type == DialogButtonsType.YesNo) shown = new[] { "YesButton", "NoButton" };
            else if (type == DialogButtonsType.YesNoCancel) shown = new[] { "YesButton", "NoButton", "CancelButton" };
            foreach (var b in buttons)
                if (shown != null || madeHere.Contains(b.Key)) b.Value.SetActive(shown != null && Array.IndexOf(shown, b.Key) >= 0);
            if (type == DialogButtonsType.Automatic && Array.TrueForAll(StandardButtons, madeHere.Contains)) buttons["OkButton"].SetActive(true);
            foreach (var c in customButtons)
                if (type == DialogButtonsType.Custom || shown != null || madeHere.Contains(c.name)) c.SetActive(type == DialogButtonsType.Custom);
        }

        public void DoneOk() { Done(DialogResultType.Ok, 0); }
        public void DoneCancel() { Done(DialogResultType.Cancel, 0); }
        public void DoneYes() { Done(DialogResultType.Yes, 0); }
        public void DoneNo() { Done(DialogResultType.No, 0); }
        public void DoneCustom(int number) { Done(DialogResultType.Custom, number); }
        // Closes with the result it has (None unless one was set).
        public void DoneFinished() { Done(DialogResult, DialogResultCustom); }

        // Hidden before the callback runs, so the callback may show the dialog again.
        void Done(DialogResultType result, int custom)
        {
            if (!IsShown) return;
            DialogResult = result;
            DialogResultCustom = custom;
            IsShown = false;
            dialog.SetActive(false);
            var callback = doneCallback;
            doneCallback = null;
            callback?.Invoke(this);
            if (destroyOnClose && !IsShown) Destroy(gameObject);
        }
    }
}
