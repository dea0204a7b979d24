// A blueprint spot of a level: BlueprintCollector on a trigger that the car drives through (with the hourly events
// that it reports to, GameEventsManager, added to the level as well).
using UnityEngine;

namespace Host.Scenes
{
    public static class BlueprintSpotBuilder
    {
        public static BlueprintCollector Add(Vector3 at)
        {
            var go = new GameObject("Blueprint");
            go.transform.position = at;
            var box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 2, 2);
            go.AddComponent<Pickup>();
            RewardsBuilder.AddGameEventsManager();
            return go.AddComponent<BlueprintCollector>();
        }

        // Stands in for the spot's pickup, wired in the scene: the car collects the blueprint and it goes.
        public class Pickup : MonoBehaviour
        {
            void OnTriggerEnter(Collider col)
            {
                if (col.gameObject.tag != "Car") return;
                GetComponent<BlueprintCollector>().CollectBluePrint();
                gameObject.SetActive(false);
            }
        }
    }
}
