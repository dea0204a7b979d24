// The player car's controller: speed from the pedals up to the car's top speed, the gears (reverse, manual or automatic),
// steering, and which indicator is on. speed (km/h) is what the road rules compare with their limits.
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    // Top speed in km/h; GamePlayManager sets it from the car's data when it spawns the car.
    public float maxSpeed = 120f;
    // Pedals, in m/s²: full throttle, full brake, and the slowing when neither is pressed.
    public float acceleration = 5f;
    public float brakeDeceleration = 10f;
    public float rollingDeceleration = 1f;
    // Reverse tops out at this share of maxSpeed.
    public float reverseSpeedShare = 0.3f;
    public float maxSteerAngle = 35f;
    public float wheelBase = 2.6f;

    // -1 full left .. 1 full right.
    [HideInInspector]
    public float steer;
    // km/h, forward or backward.
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public bool reverseGearActive;
    [HideInInspector]
    public bool isLeftBlinkerOn, isRightBlinkerOn;

    float throttle, brake;
    Rigidbody body;

    void Awake()
    {
        body = GetComponent<Rigidbody>();
    }

    // The accelerator. With the automatic gearbox it puts the car back in drive.
    public void CarAccelForward(float amount)
    {
        throttle = Mathf.Clamp01(amount);
        if (throttle > 0f && !RALVENIXGameConstants.IsManualTransmission)
        {
            reverseGearActive = false;
        }
    }

    // The brake. With the automatic gearbox, pressing it again once the car stands still engages reverse, and it then
    // drives the car backward.
    public void CarAccelBack(float amount)
    {
        if (amount > 0f && brake == 0f && speed < 0.5f && !RALVENIXGameConstants.IsManualTransmission)
        {
            reverseGearActive = true;
        }
        brake = Mathf.Clamp01(amount);
    }

    public void CarSteer(float amount)
    {
        steer = Mathf.Clamp(amount, -1f, 1f);
    }

    public void StartLeftBlinker(bool on)
    {
        isLeftBlinkerOn = on;
    }

    public void StartRightBlinker(bool on)
    {
        isRightBlinkerOn = on;
    }

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        // Signed speed along the car's heading, m/s: whatever stopped or slowed the body (a crash, the lose freeze) counts.
        float v = Vector3.Dot(body.velocity, transform.forward);
        bool manual = RALVENIXGameConstants.IsManualTransmission;
        float drive = manual || !reverseGearActive ? throttle : brake;
        float braking = manual || !reverseGearActive ? brake : 0f;

        v += (reverseGearActive ? -1f : 1f) * drive * acceleration * dt;
        if (braking > 0f)
        {
            v = Mathf.MoveTowards(v, 0f, braking * brakeDeceleration * dt);
        }
        else if (drive == 0f)
        {
            v = Mathf.MoveTowards(v, 0f, rollingDeceleration * dt);
        }
        float top = maxSpeed / 3.6f;
        v = Mathf.Clamp(v, -top * reverseSpeedShare, top);

        // A bicycle model: the turn rate grows with speed and the steering angle, and turns the other way in reverse.
        float yaw = v * Mathf.Tan(steer * maxSteerAngle * Mathf.Deg2Rad) / wheelBase * Mathf.Rad2Deg * dt;
        transform.rotation = Quaternion.AngleAxis(yaw, Vector3.up) * transform.rotation;
        body.velocity = transform.forward * v + Vector3.up * body.velocity.y;
        speed = Mathf.Abs(v) * 3.6f;
    }
}
