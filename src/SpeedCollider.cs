using UnityEngine;

public class SpeedCollider : MonoBehaviour
{
    /// <summary>
    /// A single reference, set in the editor; nothing in this class reads it.
    /// </summary>
    public GameObject SpeedColliders;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
