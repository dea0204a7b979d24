/*
 * Overrides the shared back action for the academy level-select screen so that each press does one
 * thing, in order: hide an open vehicle pop-up, or close the Shop_Menu scene and return the menu
 * state to Academy_Menu, or load SceneName or else the previous scene.
 */
using GameFramework.GameObjects.Components;
using UnityEngine;
using UnityEngine.SceneManagement;


public class AcademyLevelSelectBackButtonFunction : BackButtonFunction
{

    public override void GoBack()
    {

        if(ShowVehiclePopUp.Instance && ShowVehiclePopUp.Instance.PopUp.IsShown)
        {
            ShowVehiclePopUp.Instance.Hide();
            return;
        }

        if (RALVENIXGameConstants.MainMenuState == MENUSTATE.Shop_Menu)
        {
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.UnloadSceneAsync(MENUSTATE.Shop_Menu.ToString());
            return;
        }

        if (string.IsNullOrEmpty(SceneName))
        {
            // With no SceneName and a previous scene of MainScene, the press does nothing.
            if (RALVENIXGameConstants.PreviousScene != "MainScene")
            {
                SceneManager.LoadScene(RALVENIXGameConstants.PreviousScene);
            }
        }
        else
        {
            SceneManager.LoadScene(SceneName);
        }
    }
}
