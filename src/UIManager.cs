// The in-level HUD: the on-screen controls panel with the steering controls of the type and hand side chosen in Settings.
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public static UIManager ui;

    public GameObject onScreenUIPanel;
    // One set of controls a type and hand side; the left-hand sets are the flipped layout.
    public GameObject steeringLeft, steeringRight, buttonsLeft, buttonsRight, tiltLeft, tiltRight;

    void Awake()
    {
        ui = this;
    }

    void Start()
    {
        UpdateDrive();
    }

    public void HideOnScreenUI()
    {
        onScreenUIPanel.SetActive(false);
    }

    public void UpdateDrive()
    {
        ControlType type = RALVENIXGameConstants.CurrentControlType;
        bool left = RALVENIXGameConstants.ControlsFlipped;
        steeringLeft.SetActive(type == ControlType.STEERING && left);
        steeringRight.SetActive(type == ControlType.STEERING && !left);
        buttonsLeft.SetActive(type == ControlType.TOUCHBUTTONS && left);
        buttonsRight.SetActive(type == ControlType.TOUCHBUTTONS && !left);
        tiltLeft.SetActive(type == ControlType.TILTACCELEROMETER && left);
        tiltRight.SetActive(type == ControlType.TILTACCELEROMETER && !left);
    }
}
