/*
 * Makes the attached Button raise the shared back-pressed event, which the enabled
 * BackButtonFunction handles.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BackButton : MonoBehaviour {


    private Button _button;

    void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(() => { RALVENIXBackButtonHelper.BackButtonPressed.Invoke(); });
    }

    void Update()
    {

    }



}
