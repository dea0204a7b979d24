using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CameraTests
    {
        internal static float Bearing(Transform from, Vector3 to)
        {
            Vector3 d = to - from.position, f = from.forward;
            return Vector3.Angle(new Vector3(f.x, 0, f.z), new Vector3(d.x, 0, d.z));
        }

        [Fact]
        public void TheCameraButtonCyclesInteriorBonnetAndBackViewsAndTheCompassPointsAtTheSpot()
        {
            GameConstants.camCounter = 0;
            var play = new Play();
            RALVENIXGameConstants.CurrentCar = "Jeep";
            play = FreeDriveTests.InLevel(GameMode.Academy, 1, play);
            var cam = CarCameras.instance;
            play.Do("hold Accelerator", "wait 1", "release Accelerator");
            // Behind the car, at the distance and height of its type's preset (Resources/CarTypeData/SUV).
            Assert.Equal(new[] { 7f, 1.8f }, new[] { cam.distance, cam.height });
            Assert.True(cam.transform.position.z < GamePlayManager.gameManager.myCar.transform.position.z);
            var compass = GamePlayManager.gameManager.tempCompass.transform;
            Assert.True(Bearing(compass, GamePlayManager.gameManager.currentParkingspot.transform.position) < 5f);

            // Each view after a short drive: the driver's seat and the bonnet ride with the car, the chase view follows it.
            var car = GamePlayManager.gameManager.myCar.transform;
            var views = new System.Collections.Generic.List<string>();
            for (int i = 0; i < 3; i++)
            {
                play.Do("tap CameraButton", "hold Accelerator", "wait 0.5", "release Accelerator");
                var mount = cam.transform.parent;
                views.Add(Cars.instance.currentCamPos + " " + (mount == null ? "" : mount.name) + " " + car.InverseTransformPoint(cam.transform.position).z.ToString("0.0"));
            }
            Assert.Equal(new[] { "interior Jeep(Clone) -0.2", "bonet BonnetView 1.3", "normal  -6.9" }, views);
            Assert.Equal(0, GameConstants.camCounter);

            // The time trial's next car: the camera leaves the parked car (hidden 2 s on), and the next press seats it in the car now driven.
            play = FreeDriveTests.InLevel(GameMode.Academy, 6, play);
            play.Do("tap CameraButton");
            play.Do(FreeDriveTests.Leg);
            play.Do("release Brake", "wait 6");
            Assert.Null(CarCameras.instance.transform.parent);
            play.Do("tap CameraButton");
            Assert.Equal("Hatchback(Clone)", CarCameras.instance.transform.parent.name);
        }
    }
}
