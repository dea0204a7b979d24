// Scene "Settings": SettingsManager's tabs (controls, tutorials, instructor), audio, revive and manual switches, links and back;
// opened over the Menu or, additive, over a paused level.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class SettingsBuilder
    {
        /// <summary>
        /// Creates one canvas carrying SettingsManager and fills the manager's fields by hand. Its
        /// methods are wired as click and value listeners. Every panel made with false starts
        /// hidden, so only the tab buttons and the root-level audio, link and back controls show
        /// until a Show method switches a panel on.
        /// </summary>
        public static void Build()
        {
            var root = Ui.Canvas("Settings");
            var s = root.AddComponent<SettingsManager>();

            // The Controls and Tutorials tab buttons are kept on the manager. The Instructor tab
            // is not kept; its listener calls ShowInstructorSelect with true.
            s.ControlPanelButton = Ui.Button(root, "ControlsTab", s.ShowControlsPanel);
            s.TutorialPanelButton = Ui.Button(root, "TutorialsTab", s.ShowTutorials);
            Ui.Button(root, "InstructorTab", () => s.ShowInstructorSelect(true));
            s.SelectInstructor_p1 = Ui.Text(root, "InstructorTabText", "SELECT");
            s.SelectInstructor_p2 = Ui.Text(root, "InstructorTabText2", "INSTRUCTOR");

            // Controls: the type (steering, buttons, tilt), the flip toggle for the left-hand layout, tilt sensitivity, ABS, manual.
            var controls = s.controlsPanel = Ui.Panel(root, "ControlsPanel", false);
            s.RHC = Ui.Button(controls, "Steering", s.SelectRHC);
            s.RightHandButtonSelect = Ui.Button(controls, "Buttons", s.SelectButtonsRight);
            s.RHCTilt = Ui.Button(controls, "Tilt", s.SelectAccelerometer);
            s.steeringCongrolImage = s.RHC.image;
            s.buttonControlsImage = s.RightHandButtonSelect.image;
            s.tiltCongrolImage = s.RHCTilt.image;
            // The older left-hand selectors: the flip toggle now picks the side, so they are not on screen.
            var left = Ui.Panel(controls, "LeftHandSelectors", false);
            s.LHC = Ui.Button(left, "SteeringLeft", s.SelectLHC);
            s.LeftHandButtonSelect = Ui.Button(left, "ButtonsLeft", s.SelectButtons);
            // Both tilt buttons, left and right, call the same SelectAccelerometer.
            s.LHCTilt = Ui.Button(left, "TiltLeft", s.SelectAccelerometer);
            s.flipControlsToggle = Ui.Toggle(controls, "FlipControls");
            // The toggle's new value is discarded, so FlipControls runs on every change in either
            // direction.
            s.flipControlsToggle.onValueChanged.AddListener(on => s.FlipControls());
            // The range is 0 to sensitivity.Length - 1, and wholeNumbers makes each step an index
            // into that array. With ten entries, the slider spans 0 to 9 and starts at 5. With
            // fewer than six entries, the start of 5 is clamped to the top index.
            s.tiltSensitivitySlider = Ui.Slider(controls, "TiltSensitivity", 0, RALVENIXGameConstants.sensitivity.Length - 1, 5);
            s.tiltSensitivitySlider.wholeNumbers = true;
            s.tiltSensitivitySlider.onValueChanged.AddListener(v => s.ChangeSensitivity());
            // The ABS toggle gets no listener here; only its ABSToggle component, with Screenname
            // set to "settings", is attached.
            Ui.Toggle(controls, "ABS").gameObject.AddComponent<ABSToggle>().Screenname = "settings";
            var manual = Ui.Button(controls, "ManualTransmission", s.MaultransmissionBtn).gameObject;
            // Both labels are children of the manual button and are created active; the manager
            // holds them so it can show one of them.
            s.Manual_on = Ui.Text(manual, "On", "MANUAL ON").gameObject;
            s.Manual_off = Ui.Text(manual, "Off", "MANUAL OFF").gameObject;

            // Tutorials: the paged help and the night-driving (headlights) tutorial.
            var tutorials = s.tutorialsPanel = Ui.Panel(root, "TutorialsPanel", false);
            var pages = Ui.Panel(tutorials, "Tutorials").AddComponent<Tutorials>();
            pages.tutorialPages = new[] { Ui.Text(pages.gameObject, "Page1", "TUTORIAL 1: PEDALS").gameObject,
                Ui.Text(pages.gameObject, "Page2", "TUTORIAL 2: STEERING").gameObject, Ui.Text(pages.gameObject, "Page3", "TUTORIAL 3: PARKING").gameObject };
            // Only page 1 stays active at first.
            pages.tutorialPages[1].SetActive(false);
            pages.tutorialPages[2].SetActive(false);
            pages.prevButton = Ui.Button(pages.gameObject, "Prev", pages.ShowPrevTutorial);
            // Prev starts disabled because the first page is showing.
            pages.prevButton.interactable = false;
            pages.nextButton = Ui.Button(pages.gameObject, "Next", pages.ShowNextTutorial);
            var night = Ui.Panel(tutorials, "NightTutorial").AddComponent<NightTutorial>();
            // The two notices start hidden, and each gets its own Text below.
            night.panel1 = Ui.Panel(night.gameObject, "LeftHandNotice", false);
            night.panel2 = Ui.Panel(night.gameObject, "RightHandNotice", false);
            night.instructionsText = Ui.Text(night.panel1, "Text");
            night.instructionsText2 = Ui.Text(night.panel2, "Text");
            Ui.Button(night.gameObject, "Headlights", night.UpdateText);

            // The instructor group, picked with InstructorScreen's segmented control as in InstructorScene.
            s.selectInstructorPanel = Ui.Panel(root, "InstructorPanel", false);
            var instructor = s.selectInstructorPanel.AddComponent<InstructorScreen>();
            // The segments are Classic and Modern, in that order.
            instructor.InstructorControl = Ui.Segmented(s.selectInstructorPanel, "InstructorControl", "Classic", "Modern");

            s.audioPanel = Ui.Panel(root, "AudioPanel", false);
            s.audioButton = Ui.Button(root, "Mute", s.ShowAudioPanel);
            // The volume and music sliders run from 0 to 1 and start at full. Each change calls
            // its manager method, which reads the slider itself.
            s.volumeController = Ui.Slider(root, "Volume", 0, 1, 1);
            s.volumeController.onValueChanged.AddListener(v => s.ChangeAudioVolume());
            s.musicSlider = Ui.Slider(root, "Music", 0, 1, 1);
            s.musicSlider.onValueChanged.AddListener(v => s.UpdateMusic());
            s.sfxSlider = Ui.Slider(root, "Sound", 0, 1, 1);
            s.switchButton = Ui.Button(root, "Revive", s.SwitchRevive);
            s.restoreButton = Ui.Button(root, "RestorePurchases").gameObject;

            Ui.Button(root, "Facebook", s.OnFacebook);
            Ui.Button(root, "Twitter", s.OnTwitter);
            Ui.Button(root, "Whatsapp", s.WhatsappShare);
            Ui.Button(root, "Email", s.ShowEmailComposer);
            Ui.Button(root, "MoreGames", s.MoreGames);
            Ui.Button(root, "Achievements", s.OnGameCenter);
            Ui.Button(root, "Privacy", s.PrivacyPolicyPressed);
            Ui.Button(root, "Back", s.GoBack);
            // Root is active, so HoldsBackKey's OnEnable runs as soon as it is added, and the back
            // key is held from the moment Settings is built.
            root.AddComponent<HoldsBackKey>();
        }

        // SettingsManager answers Android's back itself: while Settings is open, the screen under it (its BackButtonFunction,
        // through RALVENIXBackButtonHelper) does not take the same key press; it gets it back as Settings closes.
        public class HoldsBackKey : MonoBehaviour
        {
            /// <summary>
            /// Holds the event the screen underneath had, so it can be put back.
            /// </summary>
            UnityEvent under;

            /// <summary>
            /// Saves the current event and installs an empty one. Listeners the underlying screen
            /// registered stop firing, and anything that subscribes while Settings is open
            /// subscribes to the new event.
            /// </summary>
            void OnEnable()
            {
                under = RALVENIXBackButtonHelper.BackButtonPressed;
                RALVENIXBackButtonHelper.BackButtonPressed = new UnityEvent();
            }

            /// <summary>
            /// Restores the saved event. Listeners added to the temporary event while Settings was
            /// open are dropped with it.
            /// </summary>
            void OnDisable()
            {
                RALVENIXBackButtonHelper.BackButtonPressed = under;
            }
        }
    }
}
