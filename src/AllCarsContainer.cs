// The level's car slots: the player's car starts at allCars[0]; the time trial's cars are kept under it.
using UnityEngine;

public class AllCarsContainer : MonoBehaviour
{
    public GameObject[] allCars;
}
