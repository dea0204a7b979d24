// Shows or hides a passenger figure's meshes.
using UnityEngine;

public class CharacterToggleMesh : MonoBehaviour
{
    public void Toggle(bool show)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.enabled = show;
        }
    }
}
