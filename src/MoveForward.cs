using UnityEngine;

/// <summary>
/// Walks this object forward except while the Animator is in the state with the given hash.
/// </summary>
public class MoveForward : MonoBehaviour {
    public float speed;
    Animator anim;
    /// <summary>
    /// walkState is not used by Update.
    /// </summary>
    static int walkState = Animator.StringToHash("Base.walk");

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update() {
        if (anim.GetCurrentAnimatorStateInfo(0).nameHash != 533282942)
        {
            transform.Translate( Vector3.forward * Time.deltaTime * speed);

        }

    }
}
