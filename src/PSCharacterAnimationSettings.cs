/*
 * Places a parking spot on the ground and works out where characters get into and out of the
 * vehicle beside it. Start drops the spot onto the ground and shows the car or bus parking object
 * based on CurrentCarCategory. It enables the character collider only for ENTER spots and sets
 * MainParker's two direction flags to opposite values. EntryExitPos offsets a point along local
 * forward or back by the category's distance, drops it to the ground, moves CharCollider there and
 * returns the world point. OnDrawGizmos repeats this in the editor, using isBUS in place of the
 * category.
 */
using UnityEngine;

public class PSCharacterAnimationSettings : MonoBehaviour
{
    public VehicleSide Entry_Exit_side;
    public ParkingType parkType = ParkingType.NONE;
    float distanceFromSpot;
    [Tooltip("For visualization Only")]
    [SerializeField]
    float CAR_distanceFromSpot = 1.5f;
    [SerializeField]
    float BUS_distanceFromSpot = 3f;
    [SerializeField]
    float UpDistance = 0.1f;
    [SerializeField]
    bool isBUS;
    public GameObject CarParking;
    public GameObject BusParking;
    public Collider CharCollider;
    Vector3 _entryExitPos;
    [SerializeField]
    LayerMask mask;

    /// <summary>
    /// Each read also moves CharCollider, so reading this property changes the scene.
    /// </summary>
    public Vector3 EntryExitPos
    {
        get
        {
            // A "BUS" category puts the point 3 units from the spot by default. Any other category
            // uses 1.5 units.
            distanceFromSpot = RALVENIXGameConstants.CurrentCarCategory == "BUS"
                ? BUS_distanceFromSpot
                : CAR_distanceFromSpot;

            if (Entry_Exit_side == VehicleSide.LEFT)
            {
                _entryExitPos = GetGroundHitPoint(-Vector3.forward * distanceFromSpot + Vector3.up * UpDistance);
            }
            else
            {
                _entryExitPos = GetGroundHitPoint(Vector3.forward * distanceFromSpot + Vector3.up * UpDistance);
            }
            CharCollider.transform.localPosition = _entryExitPos;
            return transform.TransformPoint(_entryExitPos);
        }
    }
        /// <summary>
        /// The point is taken from local to world space, and a ray is cast down from 5 units above
        /// it for 10 units, so only ground within 5 units above or below counts. A hit returns the
        /// ground point raised 0.1, in local space. A miss returns the unchanged point.
        /// </summary>
        Vector3 GetGroundHitPoint(Vector3 point)
    {
         point = transform.TransformPoint(point);
        RaycastHit hit;
        if (Physics.Raycast(point + Vector3.up * 5f, Vector3.down, out hit, 10, mask,QueryTriggerInteraction.Ignore))
        {
            Debug.DrawRay(point, hit.point - point, Color.red);
            return transform.InverseTransformPoint(hit.point + Vector3.up * 0.1f);
        }
        return transform.InverseTransformPoint(point);
    }

    void Start()
    {
        SetOnGround();
        SetParkingByCategory();
        CharCollider.enabled = parkType == ParkingType.ENTER;
        GetComponent<MainParker>().CheckDirection = RALVENIXGameConstants.CurrentCarCategory == "BUS";
        GetComponent<MainParker>().checkDirection2 = RALVENIXGameConstants.CurrentCarCategory != "BUS";
    }

    void SetParkingByCategory()
    {
        CarParking.SetActive(RALVENIXGameConstants.CurrentCarCategory != "BUS");
        BusParking.SetActive(RALVENIXGameConstants.CurrentCarCategory == "BUS");
    }

    private void SetOnGround()
    {
        RaycastHit hit;
        // The ray follows the spot's own down axis, not world down, so a tilted spot casts at a
        // slant.
        if (Physics.Raycast(transform.position + Vector3.up * 5f, -transform.up, out hit, 10, mask, QueryTriggerInteraction.Ignore))
        {
            transform.position = hit.point + Vector3.up * 0.1f;
        }
    }

    private void OnDrawGizmos()
    {
        // In the editor, isBUS decides the distance, because the runtime car category may not be
        // set.
        distanceFromSpot = isBUS ? BUS_distanceFromSpot : CAR_distanceFromSpot;
        if (parkType == ParkingType.NONE)
        {
            return;
        }

        if (Entry_Exit_side == VehicleSide.LEFT)
        {
            _entryExitPos = GetGroundHitPoint(-Vector3.forward * distanceFromSpot + Vector3.up * UpDistance);
        }
        else
        {
            _entryExitPos = GetGroundHitPoint(Vector3.forward * distanceFromSpot + Vector3.up * UpDistance);
        }
        CharCollider.transform.localPosition = _entryExitPos;
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(transform.TransformPoint(_entryExitPos), Vector3.one * 0.5f);
        Gizmos.color = Color.green;
        // The sphere always marks 1.5 units to the local left, whichever side is chosen.
        Gizmos.DrawSphere(transform.TransformPoint(Vector3.left * 1.5f), 0.5f);
    }
}
