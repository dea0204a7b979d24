// Scene "Pause", additive over a level: Pause's panel (GamePlay's pause panel) with resume, restart, home, level select,
// settings, garage and tilt sensitivity, and its three are-you-sure panels.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class PauseBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("Pause");
            var pause = root.AddComponent<Pause>();
            var gamePlay = root.AddComponent<GamePlay>();

            var panel = pause.pausePanel = gamePlay.pauseScreenPanel = Ui.Panel(root, "PausePanel");
            var resume = Ui.Button(panel, "Resume", pause.Resume);
            resume.onClick.AddListener(gamePlay.ResumeGame);
            Ui.Button(panel, "Restart", pause.Restart);
            Ui.Button(panel, "Home", pause.Home);
            Ui.Button(panel, "LevelSelect", pause.LevelSelect);
            Ui.Button(panel, "Settings", pause.OpenSettings);
            var garage = Ui.Button(panel, "Garage", pause.AskGoToGarage);
            pause.CarOnGarageBtn = Ui.Panel(garage.gameObject, "Car").AddComponent<Image>();
            pause.sensitivitySlider = Ui.Slider(panel, "Sensitivity", 0, RALVENIXGameConstants.sensitivity.Length - 1, 5);
            pause.sensitivitySlider.wholeNumbers = true;
            pause.sensitivitySlider.onValueChanged.AddListener(v => pause.ChangeSensitivity());
            pause.sfxSlider = Ui.Slider(panel, "Sound", 0, 1, 1);
            pause.musicSlider = Ui.Slider(panel, "Music", 0, 1, 1);
            pause.musicSlider.onValueChanged.AddListener(v => pause.UpdateMusic());

            pause.reallyWantToQuitPanel = Confirm(root, "QuitPanel", "DO YOU REALLY WANT TO QUIT?", () => Quit(pause), pause.No);
            pause.reallyWantToRestartPanel = Confirm(root, "RestartPanel", "DO YOU REALLY WANT TO RESTART?", pause.RestartYes, pause.RestartNo);
            pause.reallyWantToGoToGaragePanel = Confirm(root, "GaragePanel", "GO TO THE GARAGE?", pause.GoToGarageYes, pause.GoToGarageNo);
        }

        // The quit panel's Yes: Pause.Yes, then out of the level as the end screen's buttons go, Home to the Menu and Level
        // select to the Menu on the mode's tab (Pause.Yes clears the Home flag, so it is read first).
        static void Quit(Pause pause)
        {
            if (!pause.OnClickedLevelHome)
            {
                RALVENIXGameConstants.MainMenuState = (MENUSTATE)(int)RALVENIXGameConstants.gameMode;
            }
            pause.Yes();
            SceneManager.LoadScene("Menu");
        }

        static GameObject Confirm(GameObject root, string name, string question, UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no)
        {
            var panel = Ui.Panel(root, name, false);
            Ui.Text(panel, "Question", question);
            Ui.Button(panel, "Yes", yes);
            Ui.Button(panel, "No", no);
            return panel;
        }
    }
}
