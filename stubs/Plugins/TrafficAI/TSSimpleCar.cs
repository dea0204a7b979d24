// Stand-in for the traffic system's TSSimpleCar: a plain car body that drives its rigidbody forward at speed, turning by
// steering degrees a second; while disabled it drives nothing and stops.
using UnityEngine;

public class TSSimpleCar : MonoBehaviour
{
    public float speed = 8f;
    public float steering;
    Rigidbody body;

    public Rigidbody _body
    {
        get
        {
            if (!body) body = GetComponent<Rigidbody>();
            return body;
        }
    }

    void FixedUpdate()
    {
        if (!_body) return;
        if (steering != 0f) transform.Rotate(0f, steering * Time.fixedDeltaTime, 0f);
        Vector3 forward = transform.forward;
        _body.velocity = new Vector3(forward.x * speed, _body.velocity.y, forward.z * speed);
    }

    void OnDisable()
    {
        if (_body) _body.velocity = new Vector3(0f, _body.velocity.y, 0f);
    }
}
