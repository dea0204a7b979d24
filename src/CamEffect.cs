using UnityEngine;

/// <summary>
/// Holds a camera reference and does nothing per frame.
/// </summary>
public class CamEffect : MonoBehaviour {
    public GameObject cam;

    // Update is called once per frame
    void Update() {
    }
}
