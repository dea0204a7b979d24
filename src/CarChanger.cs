using UnityEngine;

public class CarChanger : MonoBehaviour
{
    public GameObject[] cars;
    // Start is called before the first frame update
    void Start()
    {
        // The saved index must be inside the array, or the lookup throws.
        cars[PlayerPrefs.GetInt("Car", 0)].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
