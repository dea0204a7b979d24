/*
 * Moves its parent with the player's vehicle so that its trigger gathers Star-tagged points near
 * the car into stars. Every starRespawnTime, SpawnRandomStar places a copy of starToSpawn at one
 * of those points. At most three spawned copies are tracked at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarSpawner : MonoBehaviour
{
    public Transform target;
    public List<GameObject> stars;
    public GameObject starToSpawn;
    /// <summary>
    /// These three slots limit how many stars exist at once. A slot counts as empty again once its
    /// object is destroyed, because Unity's == null is true for destroyed objects.
    /// </summary>
    GameObject[] spawnedStars;
    GameObject lastStarSpawner;
    private float range = 0.3f;
    
    /// <summary>
    /// Only SpawnRandomStar is scheduled, first after one interval and then once per interval.
    /// </summary>
    void Start()
    {
        spawnedStars = new GameObject[3];
        InvokeRepeating("SpawnRandomStar", RALVENIXGameConstants.starRespawnTime, RALVENIXGameConstants.starRespawnTime);
    }

    // Update is called once per frame
    void Update()
    {
        if (target == null)
        {
            if (FindObjectOfType<VehicleControl>())
            {
                target = FindObjectOfType<VehicleControl>().transform;
            }
            // Returns even when a vehicle was found, so following starts on the next frame.
            return;
        }
        // Moves and turns the parent rather than this object, so the trigger travels with the car;
        // a car yaw of 30 gives the parent a yaw of -60.
        transform.parent.position = target.position;
        var dir = target.eulerAngles;
        dir.y -= 90;
        transform.parent.eulerAngles = dir;
    }

    /// <summary>
    /// Variant that jitters x and z by up to range and raises y by 1. Because lastStarSpawner is
    /// reset to stars[0] on each call, picking index 0 returns without spawning. With an empty
    /// list, Random.Range(0, 0) gives 0, which is greater than -1, so it returns early.
    /// </summary>
    void SpawnRandomStarOld()
    {
        if (stars.Count > 0)
        {
            lastStarSpawner = stars[0];
        }
        int randomStar = Random.Range(0, stars.Count);

        if (randomStar > stars.Count - 1)
        {
            return;
        }
        if (lastStarSpawner == stars[randomStar] || lastStarSpawner == null)
        {
            return;
        }
        lastStarSpawner = stars[randomStar];
        if (stars.Count > 0)
        {
            if (spawnedStars[0] == null)
            {
                spawnedStars[0] = Instantiate(starToSpawn, new Vector3(
                    stars[randomStar].transform.position.x + Random.Range(-range, range),
                     stars[randomStar].transform.position.y + 1,
                      stars[randomStar].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
            }
            else if (spawnedStars[1] == null)
            {
                spawnedStars[1] = Instantiate(starToSpawn, new Vector3(
                   stars[randomStar].transform.position.x + Random.Range(-range, range),
                    stars[randomStar].transform.position.y + 1,
                     stars[randomStar].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
            }
            else if (spawnedStars[2] == null)
            {
                spawnedStars[2] = Instantiate(starToSpawn, new Vector3(
                   stars[randomStar].transform.position.x + Random.Range(-range, range),
                    stars[randomStar].transform.position.y + 1,
                     stars[randomStar].transform.position.z + Random.Range(-range, range)), Quaternion.identity);
            }
        }
    }

    void SpawnRandomStar()
    {
        // With no points, Random.Range(0, 0) gives 0, and the Count check below skips the
        // indexing.
        int randomStar = Random.Range(0, stars.Count);
        
        if (stars.Count > 0)
        {
            // Fills the first empty slot in the order 0, 1, 2, so each call spawns at most one
            // star; with all slots full it does nothing.
            if (spawnedStars[0] == null)
            {
                spawnedStars[0] = Instantiate(starToSpawn, new Vector3(
                    stars[randomStar].transform.position.x,
                     stars[randomStar].transform.position.y,
                      stars[randomStar].transform.position.z), Quaternion.identity);
            }
            else if (spawnedStars[1] == null)
            {
                spawnedStars[1] = Instantiate(starToSpawn, new Vector3(
                    stars[randomStar].transform.position.x,
                     stars[randomStar].transform.position.y,
                      stars[randomStar].transform.position.z), Quaternion.identity);
            }
            else if (spawnedStars[2] == null)
            {
                spawnedStars[2] = Instantiate(starToSpawn, new Vector3(
                    stars[randomStar].transform.position.x,
                     stars[randomStar].transform.position.y,
                      stars[randomStar].transform.position.z), Quaternion.identity);
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Star")
        {
            // Together with OnTriggerExit, keeps stars as the Star-tagged objects inside the
            // moving trigger, so spawns stay near the car.
            stars.Add(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.tag == "Star")
        {
            stars.Remove(col.gameObject);
        }
    }

}
