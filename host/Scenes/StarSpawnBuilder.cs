// Scene "StarSpawn", loaded over a free-drive level: the star spawner that follows the car (a trigger reaching 70 m ahead
// that gathers the level's "Star" spawn points), the collectible star it spawns ("StarSpawn/Star": StarObj with its
// StarPickup trigger) and the HUD coin (FreeDriveCoin) that shows what a star paid.
using UnityEngine;

namespace Host.Scenes
{
    public static class StarSpawnBuilder
    {
        public static void Build()
        {
            var follower = new GameObject("StarSpawner");
            var spawner = new GameObject("Spawner");
            spawner.transform.SetParent(follower.transform, false);
            // The follower is turned so that its x axis is the car's heading: the zone lies ahead of the car.
            spawner.transform.localPosition = new Vector3(40f, 0f, 0f);
            var body = spawner.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            var zone = spawner.AddComponent<BoxCollider>();
            zone.isTrigger = true;
            zone.size = new Vector3(60f, 4f, 20f);
            var starSpawner = spawner.AddComponent<StarSpawner>();
            Engine.LeaveEmpty(starSpawner, "target");
            Engine.RegisterPrefab("StarSpawn/Star", Star);
            starSpawner.starToSpawn = Engine.LoadPrefab("StarSpawn/Star");

            var canvas = Ui.Canvas("FreeDriveHUD");
            var coin = Ui.Panel(canvas, "FreeDriveCoin").AddComponent<FreeDriveCoin>();
            coin.coinText = Ui.Text(coin.gameObject, "Coins");
            coin.coinAnimator = coin.gameObject.AddComponent<Animator>();
        }

        static GameObject Star()
        {
            var star = new GameObject("Star");
            var obj = star.AddComponent<StarObj>();
            obj.myStar = new GameObject("StarMesh");
            obj.myStar.transform.SetParent(star.transform, false);
            obj.myStar.AddComponent<MeshRenderer>();
            var pickup = new GameObject("Pickup");
            pickup.transform.SetParent(star.transform, false);
            var trigger = pickup.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.size = new Vector3(2f, 3f, 2f);
            pickup.AddComponent<StarPickup>();
            return star;
        }
    }
}
