/*
 * Keeps a UI toggle and the shared RALVENIXGameConstants.ABSOn setting in step. On enable the
 * toggle shows the stored value and gains a listener, which OnDisable removes again. Each change
 * writes the new state back and logs an analytics event tagged with Screenname.
 */
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class ABSToggle : MonoBehaviour
{
    private Toggle absToggle;

    public string Screenname = string.Empty;
    // Start is called before the first frame update
    void Awake()
    {
        absToggle = GetComponent<Toggle>();
    }

    private void OnEnable()
    {
        if (absToggle)
        {
            // The value is set before the listener is added, so restoring it here does not run
            // ToggleABS or log an event.
            absToggle.isOn = RALVENIXGameConstants.ABSOn;
            absToggle.onValueChanged.AddListener(delegate(bool a)
            {
                this.ToggleABS();
            });
        }
    }
    private void OnDisable()
    {
        if (absToggle)
        {
            absToggle.onValueChanged.RemoveAllListeners();
        }
    }

    public void ToggleABS()
    {

        RALVENIXGameConstants.ABSOn = absToggle.isOn;

        if (RALVENIXGameConstants.ABSOn)
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap","abs_on",Screenname);
        }
        else
        {
            RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap","abs_off",Screenname);
        }
    }
}
