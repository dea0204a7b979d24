/*
 * When a Car-tagged collider enters, sets emit on every entry of the scene's WeatherParticles, to
 * true if start is set and to false if stop is set. With both flags set, stop runs last and wins.
 */
using UnityEngine;

public class StartStopParticles : MonoBehaviour 
{
	public bool start,stop;
	WeatherParticles particles;

	void Start () 
	{
		particles = FindObjectOfType<WeatherParticles>();
	}
	
	void Update () 
	{
		
	}

	void OnTriggerEnter (Collider col) 
	{
		if(col.gameObject.tag == "Car" && start)
		{
			for(int i=0;i<particles.myParticles.Length;i++)
			{
				particles.myParticles[i].emit = true;
			}
		}

		if(col.gameObject.tag == "Car" && stop)
		{
			for(int i=0;i<particles.myParticles.Length;i++)
			{
				particles.myParticles[i].emit = false;
			}
		}
	}
}
