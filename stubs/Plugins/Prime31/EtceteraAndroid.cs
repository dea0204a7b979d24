// Stand-in for Prime31's Etcetera plug-in (native Android alerts and the e-mail composer): an alert is printed and stays
// open until the host's `alert TEXT` answers it with one of its buttons; the composer is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        static string[] openButtons;

        public static bool IsAlertOpen { get { return openButtons != null; } }

        public static void showAlert(string title, string message, string positiveButton)
        {
            Show(title, message, positiveButton);
        }
        public static void showAlert(string title, string message, string positiveButton, string negativeButton)
        {
            Show(title, message, positiveButton, negativeButton);
        }
        static void Show(string title, string message, params string[] buttons)
        {
            openButtons = buttons;
            Console.WriteLine("[alert] " + title + ": " + message.Replace("\n", " ") + " [" + string.Join("] [", buttons) + "]");
        }

        /// The host's `alert TEXT`: presses the open alert's button of that text.
        public static string Answer(string button)
        {
            if (openButtons == null) return "no alert is open";
            if (!openButtons.Contains(button)) return "the alert has no button \"" + button + "\" (it has: " + string.Join(", ", openButtons) + ")";
            openButtons = null;
            EtceteraAndroidManager.RaiseAlertButtonClicked(button);
            return "answered the alert: " + button;
        }

        public static void showEmailComposer(string toAddress, string subject, string text, bool isHTML)
        {
            Console.WriteLine("[email] to \"" + toAddress + "\" subject \"" + subject + "\": " + text.Replace("\n", " "));
        }
    }

    public static class EtceteraAndroidManager
    {
        public static event Action<string> alertButtonClickedEvent;
        internal static void RaiseAlertButtonClicked(string button) { alertButtonClickedEvent?.Invoke(button); }
    }
}
