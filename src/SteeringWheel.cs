// The HUD's steering wheel: dragged sideways it turns (one degree a point, up to maximumSteeringAngle either way); let go,
// it turns back to the centre. GetAngle is its turn as a share of the maximum, -1 (left) to 1 (right).
using UnityEngine;
using UnityEngine.EventSystems;

public class SteeringWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float maximumSteeringAngle = 200f;
    // Degrees a second back to the centre once released.
    public float wheelReleasedSpeed = 400f;
    float wheelAngle;
    bool wheelBeingHeld;

    public float GetAngle()
    {
        return wheelAngle / maximumSteeringAngle;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        wheelBeingHeld = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        wheelAngle = Mathf.Clamp(wheelAngle + eventData.delta.x, -maximumSteeringAngle, maximumSteeringAngle);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        wheelBeingHeld = false;
    }

    void Update()
    {
        if (!wheelBeingHeld)
        {
            wheelAngle = Mathf.MoveTowards(wheelAngle, 0f, wheelReleasedSpeed * Time.deltaTime);
        }
        transform.localEulerAngles = new Vector3(0f, 0f, -wheelAngle);
    }
}
