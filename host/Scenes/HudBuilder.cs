// Scene "HUD", loaded over a level when its intro ends (CarCameras.StartCam): UIManager's on-screen controls (pedals, the
// steering sets of each control type and hand side, the manual gear, indicators, headlights, camera and pause buttons),
// the speed, health, stars, timer and car type, the notices, the revive offer (RevivePopUp) and the level's end screen.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the whole HUD tree in one pass and wires each control straight to a method of an
    /// object it creates or finds: UIManager, CarCameras, Blinkers or RevivePopUp. The class holds
    /// no fields, so nothing is kept once Build returns.
    /// </summary>
    public static class HudBuilder
    {
        /// <summary>
        /// The order of steps matters wherever a later step reads a reference set earlier. The gear
        /// text goes under ui.gearButton only after that field is assigned, each steering wheel
        /// goes into ui.steeringRight or ui.steeringLeft after those exist, and the two blinkers
        /// are paired only once both are built.
        /// </summary>
        public static void Build()
        {
            var root = Ui.Canvas("HUD");
            // UIManager is added before any control because every handler passed below
            // (ui.Accelerator, ui.Brake, ui.ToggleGear, ui._Pause, ...) is a method group bound to
            // this one instance, and its fields receive the objects built here.
            var ui = root.AddComponent<UIManager>();

            var controls = ui.onScreenUIPanel = Ui.Panel(root, "OnScreenUI");
            Pedal(controls, "Accelerator", "ACCELERATOR", ui.Accelerator);
            var brake = Pedal(controls, "Brake", "BRAKE", ui.Brake);
            // Besides the hold and release entries from Pedal, the brake also gets an Image and a
            // Button, kept in ui.brakeButton. No click listener is added to that Button, so brake
            // input still arrives only through the EventTrigger entries.
            brake.AddComponent<Image>();
            ui.brakeButton = brake.AddComponent<Button>();
            ui.gearButton = Ui.Button(controls, "Gear", ui.ToggleGear).gameObject;
            ui.gearText = Ui.Text(ui.gearButton, "Text", "D");
            ui.steeringRight = Ui.Panel(controls, "SteeringRight");
            ui.steeringLeft = Ui.Panel(controls, "SteeringLeft");
            // A wheel is built for each hand side, but only the right one is stored in
            // ui.steering. The left wheel is reachable only as a child of ui.steeringLeft.
            ui.steering = Ui.Text(ui.steeringRight, "SteeringWheel", "STEERING WHEEL").gameObject.AddComponent<SteeringWheel>();
            Ui.Text(ui.steeringLeft, "SteeringWheel", "STEERING WHEEL").gameObject.AddComponent<SteeringWheel>();
            // Both button sets call the same ui.SteerButton, so the left-hand and right-hand
            // layouts feed one steering value.
            ui.buttonsRight = SteerButtons(controls, "ButtonsRight", ui);
            ui.buttonsLeft = SteerButtons(controls, "ButtonsLeft", ui);
            ui.tiltRight = Ui.Text(controls, "TiltRight", "TILT TO STEER").gameObject;
            ui.tiltLeft = Ui.Text(controls, "TiltLeft", "TILT TO STEER").gameObject;
            var left = Indicator(controls, "LeftIndicator", Blinkers.BlinkerType.Left);
            var right = Indicator(controls, "RightIndicator", Blinkers.BlinkerType.Right);
            // Each blinker is given the other only here, because when Indicator builds the first
            // one the second does not exist yet.
            left.otherBlinker = right;
            right.otherBlinker = left;
            Ui.Button(controls, "Headlights", ui.Headlights);
            // When no CarCameras is loaded, the camera button is skipped. Binding cameras.BackCam
            // on a null reference would throw a NullReferenceException.
            var cameras = Object.FindObjectOfType<CarCameras>();
            if (cameras != null) Ui.Button(controls, "CameraButton", cameras.BackCam);
            Ui.Button(controls, "PauseButton", ui._Pause);

            ui.speedText = Ui.Text(root, "Speed", "0 KM/H");
            ui.healthBar = Ui.Panel(root, "Health").AddComponent<Image>();
            // A Filled image draws only its fillAmount fraction (0 to 1) of the sprite, so setting
            // that value shows the remaining health.
            ui.healthBar.type = Image.Type.Filled;
            ui.starsText = Ui.Text(root, "Stars", "0");
            ui.timerText = Ui.Text(root, "Timer");
            ui.carTypetext = Ui.Text(root, "CarType");

            ui.goodText = Ui.Text(root, "GoodText", "GOOD!").gameObject;
            ui.goodText.SetActive(false);
            ui.notificationPanel = Ui.Panel(root, "Notification", false);
            ui.instructor = Ui.Panel(ui.notificationPanel, "Instructor").AddComponent<Image>().gameObject;
            ui.notificationText = Ui.Text(ui.notificationPanel, "Message");
            ui.rewardPenaltyPanel = Ui.Panel(root, "RewardPenalty", false);
            ui.rewardPenaltyAmount = Ui.Text(ui.rewardPenaltyPanel, "Coins");
            ui.rewardPenaltyReason = Ui.Text(ui.rewardPenaltyPanel, "Reason");

            var revive = Ui.Panel(root, "RevivePopUp").AddComponent<RevivePopUp>();
            revive.panel = Ui.Panel(revive.gameObject, "Panel");
            Ui.Text(revive.panel, "Title", "REVIVE?");
            revive.countdownText = Ui.Text(revive.panel, "Countdown");
            Ui.Button(revive.panel, "WatchVideo", revive.WatchVideo);
            Ui.Button(revive.panel, "NoThanks", revive.Decline);

            // LevelEnd's lose screen gets four texts named Title, Subtitle, Icon and Message with
            // no initial string, and no reference to any of them is kept here.
            var end = Ui.Panel(root, "LevelEnd").AddComponent<LevelEnd>();
            end.loseScreen = Ui.Panel(end.gameObject, "LoseScreen", false);
            foreach (var name in new[] { "Title", "Subtitle", "Icon", "Message" }) Ui.Text(end.loseScreen, name);
        }

        // A pedal: pressed while held (hold/release), with the amount 1 and then 0.
        static GameObject Pedal(GameObject parent, string name, string label, UnityAction<float> press)
        {
            // The label text object itself receives the pointer events. Pressing calls press(1)
            // and lifting calls press(0), so the pedal is either full on or off with no value in
            // between.
            var pedal = Ui.Text(parent, name, label).gameObject;
            var trigger = pedal.AddComponent<EventTrigger>();
            Entry(trigger, EventTriggerType.PointerDown, () => press(1f));
            Entry(trigger, EventTriggerType.PointerUp, () => press(0f));
            return pedal;
        }

        static GameObject SteerButtons(GameObject parent, string name, UIManager ui)
        {
            var set = Ui.Panel(parent, name);
            // SteerLeft is paired with -1 and SteerRight with 1, and the label follows the sign.
            // The foreach variable is fresh on each pass, so each lambda captures its own
            // direction: SteerLeft sends -1 on press and 0 on release.
            foreach (var (button, direction) in new[] { ("SteerLeft", -1f), ("SteerRight", 1f) })
            {
                var trigger = Ui.Text(set, button, direction < 0 ? "LEFT" : "RIGHT").gameObject.AddComponent<EventTrigger>();
                Entry(trigger, EventTriggerType.PointerDown, () => ui.SteerButton(direction));
                Entry(trigger, EventTriggerType.PointerUp, () => ui.SteerButton(0f));
            }
            return set;
        }

        static Blinkers Indicator(GameObject parent, string name, Blinkers.BlinkerType type)
        {
            // The button is made without a handler because StartBlinker can be bound only after
            // the Blinkers component exists on it.
            var button = Ui.Button(parent, name);
            var blinker = button.gameObject.AddComponent<Blinkers>();
            blinker.myType = type;
            blinker.myChild = Ui.Panel(button.gameObject, "On", false);
            button.onClick.AddListener(blinker.StartBlinker);
            return blinker;
        }

        static void Entry(EventTrigger trigger, EventTriggerType id, UnityAction action)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            // The BaseEventData argument is dropped so callers can pass plain actions. Entries are
            // appended, so one trigger can hold several events.
            entry.callback.AddListener(data => action());
            trigger.triggers.Add(entry);
        }
    }
}
