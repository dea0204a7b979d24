/*
 * Handles the shared back-pressed event for a screen and undoes one step per press. Enabling
 * clears the event's earlier listeners before adding its own, so the most recently enabled screen
 * answers alone. Disabling clears all of them. GoBack tries these steps in order: close the first
 * active pop-up, close the shop scene, ignore the press on Interim or GameOver scenes, and finally
 * load SceneName or, if that is empty, the previous scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonFunction : MonoBehaviour
{
    public static BackButtonFunction instance;
    public GameObject[] PopupsToDisable;
    [Tooltip("If empty previous scene will load")]
    public string SceneName;

    public void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        RALVENIXBackButtonHelper.BackButtonPressed.RemoveAllListeners();
        RALVENIXBackButtonHelper.BackButtonPressed.AddListener(() => { GoBack(); });
    }

    private void OnDisable()
    {
        RALVENIXBackButtonHelper.BackButtonPressed.RemoveAllListeners();
    }

    public virtual void GoBack()
    {
        foreach (GameObject go in PopupsToDisable)
        {
            if(go.activeSelf)
            {
                go.SetActive(false);
                return;
            }
        }
        if (RALVENIXGameConstants.MainMenuState == MENUSTATE.Shop_Menu)
        {
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.UnloadSceneAsync(MENUSTATE.Shop_Menu.ToString());
            return;
        }

        if (RALVENIXGameConstants.CurrentScene.Contains("Interim") || RALVENIXGameConstants.CurrentScene.Contains("GameOver")) // we dont want User to go back after finishing
        {
            return;
        }

        if (string.IsNullOrEmpty(SceneName))
        {
            // Settings and Profile go back to Menu in the academy state, not to their own previous
            // scene.
            if (RALVENIXGameConstants.PreviousScene == "Settings" || RALVENIXGameConstants.PreviousScene == "Profile")
            {
                RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
                SceneManager.LoadScene("Menu");
                return;
            }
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
