// The host's commands that reach the plug-in stand-ins: native alerts, push notifications and segmented controls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Host
{
    /// <summary>
    /// Static entry points that Program calls for commands aimed at the plug-ins and at segmented
    /// controls; each returns a string for the user, and a null from Select means the selection was
    /// made.
    /// </summary>
    public static class HostHooks
    {
        /// <summary>
        /// The consent dialog gets the answer only when it is open and no EtceteraAndroid alert is;
        /// in every other case the alert side answers, even when neither is open.
        /// </summary>
        public static string AnswerAlert(string button) { return !Prime31.EtceteraAndroid.IsAlertOpen && MoPubAndroid.IsConsentDialogOpen ? MoPubAndroid.AnswerConsentDialog(button) : Prime31.EtceteraAndroid.Answer(button); }

        /// <summary>
        /// Hands the parsed key/value pairs to OpenPush and passes its returned text back for
        /// Program to print.
        /// </summary>
        public static string Push(Dictionary<string, string> data) { return Firebase.Messaging.FirebaseMessaging.OpenPush(data); }

        // The user picks segment INDEX (-1 clears the selection, which only a control that allows switching off permits).
        public static string Select(GameObject go, int index)
        {
            var control = go.GetComponent<SegmentedControl>();
            if (control == null) return "no segmented control";
            if (!control.isActiveAndEnabled) return "the segmented control is disabled";
            var segments = control.segments;
            // Valid indexes run from -1 to Length-1: with three segments, 3 is refused as "no
            // segment 3 (it has 3)".
            if (index < -1 || index >= segments.Length) return "no segment " + index + " (it has " + segments.Length + ")";
            if (index == -1 && !control.allowSwitchingOff) return "this segmented control does not allow switching off";
            if (index >= 0 && !segments[index].IsInteractable()) return "segment " + index + " is not interactable";
            control.selectedSegmentIndex = index;
            return null;
        }

        public static string Segmented(GameObject go)
        {
            var control = go.GetComponent<SegmentedControl>();
            // Null for a missing or disabled control lets HasHandler and Describe treat the object
            // as having no segmented control; otherwise the result reads e.g. "segmented none of
            // [A, B]".
            if (control == null || !control.isActiveAndEnabled) return null;
            int i = control.selectedSegmentIndex;
            return "segmented " + (i < 0 ? "none" : i.ToString()) + " of [" + string.Join(", ", control.segments.Select(s => s.gameObject.name)) + "]";
        }
    }
}
