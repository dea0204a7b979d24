// Scene "Intro", its consent part: the consent popup (ShowG2WGDPRPopup on its DialogInstance).
using GameFramework.UI.Dialogs.Components;

namespace Host.Scenes
{
    public static class IntroConsentBuilder
    {
        public static void Build()
        {
            var canvas = Ui.Canvas("ConsentCanvas");
            var popup = Ui.Panel(canvas, "GDPRPopup");
            // Components go on the popup, while the buttons are nested one level down under
            // Dialog.
            var dialog = Ui.Panel(popup, "Dialog");
            Ui.Text(dialog, "Title", "YOUR PRIVACY");
            Ui.Text(dialog, "Text", "We use your data to show ads and to improve the game. Do you agree?");
            // YesButton is created without a handler.
            Ui.Button(dialog, "YesButton");
            popup.AddComponent<DialogInstance>();
            // The consent component is added before the three buttons below because their handlers
            // are bound to this instance's methods.
            var consent = popup.AddComponent<ShowG2WGDPRPopup>();
            Ui.Button(dialog, "TermsOfServiceButton", consent.TermsOfService);
            Ui.Button(dialog, "PrivacyPolicyButton", consent.PrivacyPolicy);
            Ui.Button(dialog, "CloseButton", consent.ClosePopUp);
        }
    }
}
