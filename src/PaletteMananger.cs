using UnityEngine;


public class PaletteMananger : MonoBehaviour {

	/// <summary>
	/// Static handle set in Awake. The last instance to wake overwrites it.
	/// </summary>
	public static PaletteMananger palette;
	public GameObject[] allPalettes;

	void Awake()
	{
		palette = this;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
