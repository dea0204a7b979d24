using UnityEngine;

/// <summary>
/// Holds only two Inspector flags.
/// </summary>
public class PlayAnim : MonoBehaviour {

    public bool isCheckpoint;
    public bool isParkticket;
    // Use this for initialization
    void Start () {
	}

}
