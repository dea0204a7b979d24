/*
 * Shows the shared skillLevel text in upper case on the attached Text. It refreshes in Start and
 * on every enable, so changes made while the object is disabled appear on its next enable.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
public class ShowXPSkilllevel : MonoBehaviour
{
    #region Private data members

    private Text _text;
    
    #endregion

    #region Mono Methods

    // Use this for initialization
    void Awake()
    {
        _text = GetComponent<Text>();
    }
    void Start()
    {
        _text.text = RALVENIXGameConstants.skillLevel.ToUpper();
    }

    private void OnEnable()
    {
        _text.text = RALVENIXGameConstants.skillLevel.ToUpper();
    }
    #endregion
}
