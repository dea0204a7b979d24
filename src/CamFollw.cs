/*
 * Each LateUpdate moves this object to the CarCameras instance's x and z and keeps its own height.
 * With isCompass set, it also copies that camera's rotation.
 */
using UnityEngine;

public class CamFollw : MonoBehaviour
{
    private Transform _target;
    public bool isCompass;
    // Use this for initialization
    void Start()
    {
        _target = CarCameras.instance.transform;
    }

    // Update is called once per frame
    void LateUpdate()
    {

        if (!isCompass)
            transform.position = new Vector3(_target.position.x, transform.position.y, _target.position.z);
        else
        {
            transform.position = new Vector3(_target.position.x, transform.position.y, _target.position.z);
            transform.rotation = _target.rotation;
        }
    }
}
