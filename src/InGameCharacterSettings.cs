/*
 * Controls a group of animated characters who walk to and from a parked vehicle. Awake collects
 * the child Animators and may drop some of them at random. Start and ResetCharacter keep the
 * animators off for half a second, then turn them on and put the group at the vehicle's initial
 * position. Setting EntryPositionFromParking moves the group to the parking spot, and Update turns
 * each character toward the vehicle door while isWaitingAtPark holds. VehicleEnter and VehicleExit
 * raise the "Enter" and "GetOut" animator flags. StartCarCamera then chains through Invoke to
 * ShowArrow and, two seconds later, to ShowHUD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Game;
using UnityEngine.SceneManagement;

public class InGameCharacterSettings : MonoBehaviour
{

    public  List<Animator> Characters;
    Vector3 _entryPositionFromParking;
    bool isGettingIn;
    bool isGettingOut;
    [SerializeField]
    bool isRandomNoCharacters;
    bool isWaitingAtPark;

    /// <summary>
    /// Setting this does more than store the value: it marks the group as waiting, detaches the
    /// parent object, moves it to the given world point with no rotation, and shows the characters
    /// with their animators rewound.
    /// </summary>
    public Vector3 EntryPositionFromParking
    {
        get
        {
            return _entryPositionFromParking;
        }
        set
        {
            _entryPositionFromParking = value;
            isWaitingAtPark = true;
            // The parent is unparented first so that the world position and rotation set next do
            // not follow the vehicle it was attached to.
            transform.parent.transform.parent = null;
            transform.parent.transform.position = _entryPositionFromParking;
            transform.parent.transform.rotation = Quaternion.identity;
            gameObject.SetActive(true);
            ToggleMesh(true);
            ResetAnimators();
        }
    }

    Vector3 ExitPositonFromParking
    {
        get
        {
            return VehicleCharacterSettings.instance.DoorPos;
        }
    }

    void Awake()
    {
        InitialiseCharacter();
    }

    void InitialiseCharacter()
    {
        Characters = new List<Animator>(GetComponentsInChildren<Animator>());
        // The loop starts at index 2, so the first two characters are always kept, and each later
        // one is dropped on a 1-in-2 roll. For example, 5 animators leave between 2 and 5
        // characters.
        if (isRandomNoCharacters)
        {
            for (int i = 2; i < Characters.Count; i++)
            {
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    Characters[i].gameObject.SetActive(false);
                    // The character that moves into this slot is checked next.
                    Characters.Remove(Characters[i]);
                    i--;
                }
            }
        }
    }

    void EnableAnimators(bool enable)
    {
        foreach (Animator item in Characters)
        {
            item.enabled = enable;
        }
    }

    /// <summary>
    /// The animators stay off until EnableCharacters turns them on 0.5 seconds later and puts the
    /// group at its start position.
    /// </summary>
    void Start()
    {
        EnableAnimators(false);
        StartCoroutine(EnableCharacters());

    }

    public void SetStartEntryPositons()
    {
        transform.parent.transform.localPosition = VehicleCharacterSettings.instance.InitialPos;
    }

    public void SetParkingEndPositions()
    {
        transform.parent.transform.localPosition = ExitPositonFromParking;
        transform.localPosition = Vector3.zero;
        for (int i = 0; i < Characters.Count; i++)
        {
            // Characters are spaced 0.5 units apart along local forward, so character i = 2 sits
            // 1.0 units out.
            Characters[i].transform.localPosition = Vector3.forward * i * 0.5f;
            // LookAt(2p − q) makes each character face directly away from q. Here q is the
            // entry/exit point, shifted by the same 0.5·i on x and z and kept at the character's
            // own height.
            Characters[i].transform.LookAt(2 * Characters[i].transform.position - new
                                           Vector3(CharacterManager.instance.currentSettingsFromParking.EntryExitPos.x + i * 0.5f,
                                           Characters[i].transform.position.y,
                                           CharacterManager.instance.currentSettingsFromParking.EntryExitPos.z + i * 0.5f));
        }

        // For a left-side exit, the exit position is mirrored across x.
        if (CharacterManager.instance.currentSettingsFromParking.Entry_Exit_side == VehicleSide.LEFT)
        {
            transform.parent.transform.localPosition = new Vector3(-ExitPositonFromParking.x, ExitPositonFromParking.y, ExitPositonFromParking.z);
        }
    }

   /// <summary>
   /// Only active characters are cleared. Rebind returns each animator to its default state, so a
   /// later Enter or GetOut plays from the start.
   /// </summary>
   public void ResetAnimators()
    {
        foreach (Animator item in Characters)
        {
            if (item.gameObject.activeSelf)
            {
                item.SetBool("Enter", false);
                item.SetBool("GetOut", false);
                item.Rebind();
            }
        }
    }

    /// <summary>
    /// Invoke finds the method by its name string, so renaming ResetCharacter breaks this call
    /// silently.
    /// </summary>
    public void ResetCharacterDelayed(float duration)
    {
        Invoke("ResetCharacter", duration);
    }

    public void ResetCharacter()
    {
        EnableAnimators(false);
        StartCoroutine(EnableCharacters());
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.Euler(new Vector3(0, -90f, 0));
        ToggleMesh(false);
        ResetAnimators();
    }

    public Vector3 GetCharacterPosition()
    {
        // Characters[0] stands for the whole group's position. Random removal never drops index 0,
        // but the list is empty if there are no child Animators.
        return Characters[0].transform.position;
    }

    public void GettingIn()
    {
        isWaitingAtPark = false;
        transform.parent.transform.localRotation = Quaternion.identity;
        // This uses the default 0.5-second delay, so the HUD comes back about 2.5 seconds later.
        StartCarCamera();
    }

    public void GettingOut()
    {
    }

    void Update()
    {
        if (isWaitingAtPark)
        {
            for (int i = 0; i < Characters.Count; i++)
            {
                // The target uses the character's own height, so each character turns only around
                // the vertical axis.
                Characters[i].transform.LookAt(new Vector3(VehicleCharacterSettings.instance.DoorWorldPos.x,
                                                Characters[i].transform.position.y,
                                                VehicleCharacterSettings.instance.DoorWorldPos.z), Vector3.up);
            }
        }
    }

    IEnumerator EnableCharacters()
    {
        yield return new WaitForSeconds(0.5f);
        EnableAnimators(true);
        SetStartEntryPositons();
    }

    /// <summary>
    /// After the delay, the game-over step loads "InterimScreen".
    /// </summary>
    public void LevelEnd(float delay_GameOver)
    {
        Invoke("CallGameOver", delay_GameOver);
    }

    public void StartCharacterCamera()
    {
        CarCameras.instance.RefreshVehicle();
        GamePlayManager.gameManager.myCar.CarAccelBack(0f);
        GamePlayManager.gameManager.myCar.CarAccelForward(0f);
        GamePlayManager.gameManager.myCar.reverseGearActive = false;
        if (UIManager.ui)
        {
            UIManager.ui.onScreenUIPanel.SetActive(false);
        }
        if (GamePlayManager.gameManager)
        {
            GamePlayManager.gameManager.tempCompass.gameObject.SetActive(false);
        }
        CarCameras.instance.CharacterCam();
    }

    public void StartCarCamera(float delay = 0.5f)
    {
        Invoke("ShowArrow", delay);
    }

    public void ToggleMesh(bool show)
    {
        for (int i = 0; i < Characters.Count; i++)
        {
            Characters[i].GetComponent<CharacterToggleMesh>().Toggle(show);
        }
        // Records the whole seconds since level load, truncated. For example, 12.7 seconds becomes
        // 12.
        GamePlayManager.gameManager.timeToStartGame = (int)Time.timeSinceLevelLoad;
    }

    public void CallGameOver()
    {
        SceneManager.LoadScene("InterimScreen");
    }

    private void ShowArrow()
    {
        GamePlayManager.gameManager.myCar.CarAccelBack(0f);
        GamePlayManager.gameManager.myCar.CarAccelForward(0f);
        GamePlayManager.gameManager.myCar.reverseGearActive = false;
        CarCameras.instance.CamReady();
        Invoke("ShowHUD", 2);
    }

    public void ShowHUD()
    {

        if (UIManager.ui)
        {
            UIManager.ui.onScreenUIPanel.SetActive(true);
        }

        // The compass is not brought back in Open_World mode.
        if (GamePlayManager.gameManager && RALVENIXGameConstants.gameMode != GameMode.Open_World)
        {
            GamePlayManager.gameManager.tempCompass.gameObject.SetActive(true);
        }
    }

    public IEnumerator VehicleExit()
    {


        yield return new WaitForSeconds(0.2f);
        foreach (Animator item in Characters)
        {
            if (item.gameObject.activeSelf)
            {
                item.SetBool("GetOut", true);
            }
        }
    }

    public IEnumerator VehicleEnter(float delay = 0.2f)
    {
        // Characters face the door only during the delay. Once Enter is set on the animators, the
        // facing stops.
        isWaitingAtPark = true;
        yield return new WaitForSeconds(delay);
        foreach (Animator item in Characters)
        {
            if (item.gameObject.activeSelf)
            {
                item.SetBool("Enter", true);
            }
        }
        isWaitingAtPark = false;
    }
}
