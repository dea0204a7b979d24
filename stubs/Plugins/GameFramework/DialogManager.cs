// Stands in for Game Framework's DialogManager (GameFramework.UI.Dialogs.Components): shows a dialog made from a prefab by name (the host's prefab builders), under its own object, destroyed when closed.
using System;
using GameFramework.GameObjects.Components;
using UnityEngine;

namespace GameFramework.UI.Dialogs.Components
{
    /// <summary>
    /// A prefab missing from Resources gives an empty object of that name and a logged warning, and
    /// a DialogInstance is added, so Show still opens a dialog.
    /// </summary>
    public class DialogManager : Singleton<DialogManager>
    {
        public DialogInstance Create(string prefabName)
        {
            var prefab = Resources.Load<GameObject>(prefabName);
            GameObject go;
            if (prefab != null) go = (GameObject)Instantiate(prefab, transform, false);
            else
            {
                Debug.LogWarning("DialogManager: no prefab " + prefabName + "; showing a plain dialog.");
                go = new GameObject(prefabName);
                go.transform.SetParent(transform, false);
            }
            go.name = prefabName;
            return go.GetComponent<DialogInstance>() ?? go.AddComponent<DialogInstance>();
        }

        public DialogInstance Show(string prefabName, string title = null, string titleKey = null, string text = null, string textKey = null, string text2 = null, string text2Key = null,
            Sprite sprite = null, Action<DialogInstance> doneCallback = null, DialogInstance.DialogButtonsType dialogButtons = DialogInstance.DialogButtonsType.Automatic)
        {
            var dialog = Create(prefabName);
            dialog.Show(title, titleKey, text, textKey, text2, text2Key, sprite, doneCallback, true, dialogButtons);
            return dialog;
        }
    }
}
