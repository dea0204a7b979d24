// The free-drive levels "Open_World_Level_<n>": no parking target, an open road north of the start on flat ground with
// the stars' spawn points along it every 20 m (tagged "Star"; the StarSpawn scene's spawner picks those ahead of the car).
// Level 2 is raining: the rain (WeatherParticles "Rain") goes under the car when it spawns; it stops in a zone at 100 m
// and starts again at 200 m (StartStopParticles).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host.Scenes
{
    public static class FreeDriveLevelBuilder
    {
        public const float StarSpacing = 20f, RainStopZ = 100f, RainStartZ = 200f;

        public static void Build()
        {
            var gm = LevelSceneBuilder.Base(Vector3.zero);
            // No spot to hover over.
            Engine.LeaveEmpty(gm, "arrow");
            // CarCameras knows a free level by this marker.
            new GameObject("free");
            var ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.center = new Vector3(0f, -0.5f, 500f);
            ground.size = new Vector3(200f, 1f, 1200f);
            var points = new GameObject("StarPoints");
            for (int i = 1; i <= 40; i++)
            {
                var point = new GameObject("StarPoint" + i) { tag = "Star" };
                point.transform.SetParent(points.transform, false);
                point.transform.position = new Vector3(0f, 0.5f, i * StarSpacing);
                point.AddComponent<BoxCollider>().isTrigger = true;
            }
            if (SceneManager.GetActiveScene().name == "Open_World_Level_2")
            {
                gm.isRaining = true;
                var rain = new GameObject("Rain").AddComponent<WeatherParticles>();
                rain.myParticles = new ParticleEmitter[2];
                for (int i = 0; i < rain.myParticles.Length; i++)
                {
                    var drops = new GameObject("Drops" + (i + 1));
                    drops.transform.SetParent(rain.transform, false);
                    rain.myParticles[i] = drops.AddComponent<ParticleEmitter>();
                }
                RainZone("RainStops", RainStopZ).stop = true;
                RainZone("RainStarts", RainStartZ).start = true;
            }
        }

        static StartStopParticles RainZone(string name, float z)
        {
            var zone = new GameObject(name);
            zone.transform.position = new Vector3(0f, 1f, z);
            var box = zone.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(40f, 4f, 2f);
            return zone.AddComponent<StartStopParticles>();
        }
    }
}
