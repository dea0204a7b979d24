// The driving parts of a car model (CarPrefabs.Model): the body (Rigidbody on the flat ground: no gravity, no climbing or
// tipping), its "Car"-tagged collider two levels down as the rules expect, VehicleControl, Cars with the steering wheel,
// the driver's and bonnet views, indicator lamps and headlights, the crash damage (CustomPlayerController) and the engine sound.
using UnityEngine;

namespace Host.Scenes
{
    public static class CarDriving
    {
        public static void Add(GameObject car, float width, float height, float length)
        {
            var body = car.AddComponent<Rigidbody>();
            body.useGravity = false;
            body.mass = 1200f;
            body.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
            car.AddComponent<AudioSource>();

            var collider = Child(car, "Colliders/BodyCollider").AddComponent<BoxCollider>();
            collider.gameObject.tag = "Car";
            collider.center = new Vector3(0, height / 2, 0);
            collider.size = new Vector3(width, height, length);

            var control = car.AddComponent<VehicleControl>();
            var cars = car.AddComponent<Cars>();
            cars.myCar = control;
            cars.body = car.transform.Find("Body").GetComponent<Renderer>();
            cars.interior = Child(car, "Interior");
            cars.interior.transform.localPosition = new Vector3(-0.35f, height * 0.6f, 0.2f);
            cars.steeringWheel = Child(car, "Interior/SteeringWheel").transform;
            cars.interiorPoint = Child(car, "Interior/DriverView").transform;
            cars.bonetPoint = Child(car, "BonnetView").transform;
            cars.bonetPoint.localPosition = new Vector3(0, height + 0.2f, length * 0.3f);
            cars.leftBlinkers = Child(car, "Lights/LeftBlinkers", false);
            cars.rightBlinkers = Child(car, "Lights/RightBlinkers", false);
            cars.headlights = Child(car, "Lights/Headlights", false);
            car.AddComponent<CustomPlayerController>();
        }

        static GameObject Child(GameObject root, string path, bool active = true)
        {
            var t = root.transform;
            foreach (var name in path.Split('/'))
            {
                var next = t.Find(name);
                if (next == null)
                {
                    next = new GameObject(name).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            t.gameObject.SetActive(active);
            return t.gameObject;
        }
    }
}
