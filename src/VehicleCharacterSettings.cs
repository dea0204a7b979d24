/*
 * Places a character relative to its vehicle and starts the character's entry, parking-entry and
 * exit animations. InitialPos drops a ray from the local offset to take the ground height. Its x
 * is mirrored unless a CharacterManager exists with start side RIGHT. DoorPos shifts that point
 * along local x by distanceToDoor, and DoorWorldPos turns it into world space.
 * InstantiateCharacterInGame must run before the animation methods, because they use the
 * _characterManager it assigns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VehicleCharacterSettings : MonoBehaviour
{
    public static VehicleCharacterSettings instance;

    public float radius;
    [Tooltip("x - entry point distance from vehicle \n y - for character vertical position\n z - for adjusting to door position of vehicle")]
    public Vector3 initialPos;
    public Bounds vehicleBound;
    public float distanceToDoor;

    GameObject Character_InGame;
    public InGameCharacterSettings _characterManager;

    public Vector3 InitialPos
    {
        get {
            Vector3 pos;
            RaycastHit hit;
            if (Physics.Raycast(transform.TransformPoint(initialPos), Vector3.down, out hit))
            {
                Debug.DrawRay(transform.TransformPoint(initialPos), hit.point - transform.TransformPoint(initialPos));
                // The hit point goes back into local space so that only its height replaces
                // initialPos.y; a local hit y of -0.4 gives (initialPos.x, -0.4, initialPos.z).
                float yPos = transform.InverseTransformPoint(hit.point).y;
                pos = new Vector3(initialPos.x, yPos, initialPos.z);
            }
            else
                pos = initialPos;
            if (CharacterManager.instance && CharacterManager.instance.StartVehicleSide == VehicleSide.RIGHT)
                return pos;    
            return new Vector3(-pos.x,pos.y,pos.z);
        }
    }

    public Vector3 DoorPos
    {
        get
        {
            // With initialPos.x 2 and distanceToDoor 0.5, the RIGHT side gives door x 1.5 and the
            // mirrored side gives -2 + 0.5 = -1.5.
            if (CharacterManager.instance && CharacterManager.instance.StartVehicleSide == VehicleSide.RIGHT)
                return InitialPos + Vector3.left * distanceToDoor;
            return InitialPos + Vector3.right * distanceToDoor;
        }
    }

    public Vector3 DoorWorldPos
    {
        get { return transform.TransformPoint(DoorPos); }
    }

    public float VehicleAspect
    {
        get {
            // Depth over height of the bounds, so a size of (2, 1.5, 4.5) gives 3; a zero height
            // yields infinity or NaN rather than an exception.
            return vehicleBound.size.z / vehicleBound.size.y;
        }
    }


    private void Awake()
    {
        // The most recently awakened vehicle replaces any earlier static instance.
        instance = this;
        Cars car = GetComponent<Cars>();
        if(car)
            vehicleBound = car.body.bounds;
    }

    void Start()
    {
        Cars car = GetComponent<Cars>();
        if(car)
            vehicleBound = car.body.bounds;
    }

    void OnDrawGizmos()
    {
    }

    #region animations
    public void InstantiateCharacterInGame()
    {
        // The character is spawned as a child of the vehicle, so it moves with it.
        Character_InGame = Instantiate(CharacterManager.instance.InGameCharacter, transform);
        _characterManager = Character_InGame.GetComponentInChildren<InGameCharacterSettings>();
    }

    public void StartCharacterEntryAnim(bool iscamera = true, float delayAnim = .3f)
    {
        _characterManager.gameObject.SetActive(true);
        _characterManager.ToggleMesh(CharacterManager.instance.isCharacterVisibleatStart);
        _characterManager.SetStartEntryPositons();
        if (iscamera)
            _characterManager.Invoke("StartCharacterCamera", delayAnim);
        StartCoroutine(_characterManager.VehicleEnter(2 * delayAnim));
    }

    public void StartCharacterParkingEntryAnim()
    {
        // The settings object's parent's parent becomes this vehicle, so the whole character
        // hierarchy follows it.
        _characterManager.transform.parent.transform.parent = transform;
        _characterManager.StartCharacterCamera();
        StartCoroutine(_characterManager.VehicleEnter(.2f));
    }

    public void StartCharacterExitAnim()
    {
        _characterManager.gameObject.SetActive(true);
        _characterManager.SetParkingEndPositions();
        _characterManager.StartCharacterCamera();
        StartCoroutine(_characterManager.VehicleExit());
    }

    public void CheckAfterAnim()
    {
        StartCoroutine(CheckAfterAnimationEnd());
    }

    public IEnumerator CheckAfterAnimationEnd()
    {
        // After 1.5 s the game ends if the parking type is EXIT and the level flag is set;
        // otherwise the car camera returns and the character is reset.
        yield return new WaitForSeconds(1.5f);
        if (CharacterManager.instance.currentSettingsFromParking.parkType == ParkingType.EXIT && RALVENIXGameConstants.Level_win_lose)
        {
            instance._characterManager.CallGameOver();
            yield break;
        }
        instance._characterManager.StartCarCamera(1f);
        instance._characterManager.ResetCharacter();
    }
    #endregion

    void DrawPlane(Vector3 normal, Vector3 position)
    {
        Vector3 v3;

        // The cross product with forward is zero when the normal is forward, so up is used instead
        // to get a usable in-plane direction.
        if (normal.normalized != Vector3.forward)
            v3 = Vector3.Cross(normal, Vector3.forward).normalized * normal.magnitude;
        else
            v3 = Vector3.Cross(normal, Vector3.up).normalized * normal.magnitude;

        var corner0 = position + v3;
        var corner2 = position - v3;
        // Rotating the first half-diagonal by 90° about the normal gives the second one, so the
        // four corners form a square around position.
        var q = Quaternion.AngleAxis(90.0f, normal);
        v3 = q * v3;
        var corner1 = position + v3;
        var corner3 = position - v3;

        Debug.DrawLine(corner0, corner2, Color.green);
        Debug.DrawLine(corner1, corner3, Color.green);
        Debug.DrawLine(corner0, corner1, Color.green);
        Debug.DrawLine(corner1, corner2, Color.green);
        Debug.DrawLine(corner2, corner3, Color.green);
        Debug.DrawLine(corner3, corner0, Color.green);
        Debug.DrawRay(position, normal, Color.red);
    }
}
