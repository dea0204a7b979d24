// The car models the game loads: "CarsPrefab/<name>" (the garage and the levels) and the bundle car's asset (its bundle names it).
// Also the car list (BuildCarData). A model is a root tagged "Car" with a "Body" renderer of the car's size; the driving parts are added by the levels' issue.
using UnityEngine;

namespace Host.Scenes
{
    public static class CarPrefabs
    {
        // Name, width, height, length (m).
        static readonly (string name, float w, float h, float l)[] Cars =
        {
            ("Sedan", 1.8f, 1.4f, 4.6f), ("Hatchback", 1.7f, 1.5f, 3.9f), ("Coupe", 1.8f, 1.3f, 4.4f), ("Roadster", 1.8f, 1.2f, 4.2f),
            ("Supercar", 1.9f, 1.1f, 4.5f), ("Jeep", 1.9f, 1.9f, 4.3f), ("Pickup", 1.9f, 1.8f, 5.3f), ("Van", 2.0f, 2.2f, 5.0f), ("Limo", 1.9f, 1.5f, 6.5f),
        };

        // The car list (CarDynamicData, read from Resources/CarDynamicData by CarData), kept through the run: built in Intro.
        public static void BuildCarData()
        {
            var data = ScriptableObject.CreateInstance<CarData>();
            data.txtCD = Resources.Load<TextAsset>("CarDynamicData");
            new GameObject("CarDynamicData").AddComponent<CarDynamicData>().carData = data;
        }

        public static void RegisterAll()
        {
            foreach (var c in Cars) Engine.RegisterPrefab("CarsPrefab/" + c.name, () => Model(c.name, c.w, c.h, c.l));
            // Only in the bundle "Monster" that the garage downloads.
            Engine.RegisterPrefab("Monster", () => Model("Monster", 2.4f, 2.6f, 4.8f));
        }

        public static GameObject Model(string name, float width, float height, float length)
        {
            var car = new GameObject(name) { tag = "Car" };
            var body = new GameObject("Body");
            body.transform.SetParent(car.transform, false);
            body.transform.localPosition = new Vector3(0, height / 2, 0);
            body.transform.localScale = new Vector3(width, height, length);
            body.AddComponent<MeshRenderer>();
            CarDriving.Add(car, width, height, length);
            return car;
        }
    }
}
