// The host's commands that reach the plug-in stand-ins: native alerts, push notifications and segmented controls.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class HostHooks
    {
        public static string AnswerAlert(string button) { return Prime31.EtceteraAndroid.Answer(button); }
        public static string Push(Dictionary<string, string> data) { return "nothing listens for push notifications"; }
        public static string Select(GameObject go, int index) { return "no segmented control"; }
        public static string Segmented(GameObject go) { return null; }
    }
}
