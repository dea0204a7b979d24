// The Menu's bottom bar: toggles that open the tabs named by MENUSTATE, setting RALVENIXGameConstants.MainMenuState.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// A tab is a panel of the Menu (a mode tab also sets the game mode), or for Rewards and Shop_Menu their scene over the Menu.
// The tab that MainMenuState names opens as the Menu loads, and again when another screen changes the state (a back
// that closes the shop).
public class MenuBottomToggle : MonoBehaviour
{
    public static MenuBottomToggle instance;

    // Indexed by MENUSTATE's values: Academy_Menu 0, Extreme_Menu 1, FreeDrive_Menu 2, Rewards 3, Shop_Menu 4, MoreGames_Menu 5.
    public Toggle[] Toggles;
    // The Menu's panels, by the same index; none for Rewards and Shop_Menu.
    public GameObject[] Tabs;

    MENUSTATE openState;

    void Awake()
    {
        instance = this;
        for (int i = 0; i < Toggles.Length; i++)
        {
            MENUSTATE state = (MENUSTATE)i;
            Toggles[i].onValueChanged.AddListener(isOn => { if (isOn) OpenTab(state); });
        }
        SelectTab(RALVENIXGameConstants.MainMenuState);
    }

    void Update()
    {
        if (RALVENIXGameConstants.MainMenuState != openState)
        {
            SelectTab(RALVENIXGameConstants.MainMenuState);
        }
    }

    // Turning the toggle on opens its tab through the toggle's listener.
    void SelectTab(MENUSTATE state)
    {
        if (Toggles[(int)state].isOn)
        {
            OpenTab(state);
        }
        else
        {
            Toggles[(int)state].isOn = true;
        }
    }

    void OpenTab(MENUSTATE state)
    {
        openState = state;
        RALVENIXGameConstants.MainMenuState = state;
        GameObject tab = Tabs[(int)state];
        if (tab != null)
        {
            foreach (GameObject t in Tabs)
            {
                if (t != null) t.SetActive(t == tab);
            }
        }

        switch (state)
        {
            case MENUSTATE.Academy_Menu:
                RALVENIXGameConstants.gameMode = GameMode.Academy;
                break;
            case MENUSTATE.Extreme_Menu:
                RALVENIXGameConstants.gameMode = GameMode.Extreme;
                break;
            case MENUSTATE.FreeDrive_Menu:
                RALVENIXGameConstants.gameMode = GameMode.Open_World;
                break;
            case MENUSTATE.Rewards:
                RALVENIXGameConstants.rewardsystemClickedFrom = "home_screen";
                SceneManager.LoadScene("Rewards", LoadSceneMode.Additive);
                break;
            case MENUSTATE.Shop_Menu:
                SceneManager.LoadScene(MENUSTATE.Shop_Menu.ToString(), LoadSceneMode.Additive);
                break;
        }
    }
}
