/*
 * Drives the chase camera around the player's vehicle. Update starts at the target, steps back
 * along a damped yaw by a damped distance, eases its height, and looks at a point shifted by a
 * damped pitch. Per-type tuning for this comes from a CarTypeData asset chosen by RefreshVehicle.
 * LateUpdate eases field of view with speed. SetCamPos, BackCam, NormalCam and ResetCamPos turn
 * the shared GameConstants.camCounter into a Cars.allCamPos mode and notify listeners through
 * Cars.instance.OnCamPosSet. Start runs SetCamPos one second later, and StartCam or StartFreeCam
 * schedule CamReady, which then re-shows the on-screen panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarCameras : MonoBehaviour
{
    /// <summary>
    /// Update copies pitch, height and distance from this every frame, reloading it first when it
    /// is missing.
    /// </summary>
    private CarTypeData carTypeData;
    public Cameras mycamera;
    private Transform target;
    public float distance;
    public float height;
    public float yawAngle;
    public float pitchAngle;
    public float rotationDamping;
    public float heightDamping;

    [HideInInspector]
    public bool dampFixedCamera;
    [HideInInspector]
    public bool mouseOrbitFixedCamera;
    [HideInInspector]
    public bool driverView;
    private float yMinLimit;
    [HideInInspector]
    public float x;
    [HideInInspector]
    public float y;
    /// <summary>
    /// Smoothed values kept between frames; each Update moves them a fraction of the way toward
    /// their wanted value.
    /// </summary>
    float currentYawRotationAngle;
    float wantedYawRotationAngle;
    float currentHeight;
    float wantedHeight;
    float currentDistance;
    float currentPitchAngle;
    Vector3 deltaMovement;
    Vector3 oldVelocity;
    Vector3 deltaVelocity;
    Vector3 velocity;
    Vector3 accel;
    float centrifugalAccel;
    float resetCam;
    Vector3 newpos;
    Vector3 oldpos;
    bool isFreeLevel;
    [HideInInspector]
    public Transform myTransform;
    [HideInInspector]
    public Transform mtarget;
    Quaternion rotation;
    public bool isBackCam;
    public CameraPoses curPos;
    public float distanceDamping = .75f;
    public float wantedFOV = 50f;
    public bool isDynamicFOV = true;
    public float FOVDamping = .1f;
    /// <summary>
    /// At or above this speed LateUpdate eases field of view toward FOVRange.y, below it toward
    /// FOVRange.x.
    /// </summary>
    public float FOVSpeedThreshold = 50;
    public Vector2 FOVRange = new Vector2(45, 60);
    bool longVehicle;
    RaycastHit hit;
    float distanceTowall;
    public float wallDistanceOffset;
    public bool canUseFrontCamera;
    public bool reverthecam;
    public bool demoCam;
    public bool overrideCam;
    [HideInInspector]
    public bool allowMovement;
    private float startTime;
    [HideInInspector]
    public bool isWaiting = true;
    float waitTime = 1.0f;
    private bool cameraReset;

    /// <summary>
    /// Assigned in Awake with no check for an existing one, so the last instance to wake is the one
    /// other scripts reach.
    /// </summary>
    public static CarCameras instance;
    private Camera MainCam;
    public Camera cam { get { return MainCam; } }

   

    /// <summary>
    /// When unset, falls back to the first VehicleControl in the scene; while none exists the
    /// search repeats on every read and null is returned.
    /// </summary>
    public Transform Target
    {
        get
        {
            if (target == null && FindObjectOfType<VehicleControl>())
            {
                target = FindObjectOfType<VehicleControl>().transform;
            }
            return target;
        }
        set { target = value; }
    }

    private Cars _car;
    /// <summary>
    /// Searched for lazily and cached once found; the log line marks each read that had to search.
    /// </summary>
    public Cars car
    {
        get
        {
            if(_car == null)
            {
                _car = FindObjectOfType<Cars>();
                Debug.Log("Car is null");
            }
            return _car;
        }
    }
    public bool enableAutocam;
    private float xSpeed = 10.00f;
    private float ySpeed = 10.00f;
    float yMaxLimit = 50f;
    [HideInInspector]
    public float distanceMin = 4f;
    [HideInInspector]
    public float distanceMax = 30f;
    float mouseDamping = 10f;
    float dampingTime = 1.0f;
    Vector3 delta = Vector3.zero;
    Vector3 lastPos = Vector3.zero;

    private bool _backcam;
    private float offset;
    private bool isBigVehicle;
    private VehicleTypes currentCarType;
    public bool startUpdatingCamera;
    bool startDamping;
    void Awake()
    {
        // Removes disabled VehicleControl components so the Target fallback search lands on an
        // enabled one.
        VehicleControl[] vc = FindObjectsOfType<VehicleControl>();
        foreach (VehicleControl v in vc)
        {
            if (!v.enabled)
                Destroy(v);
        }

        instance = this;
    }

    /// <summary>
    /// False from Start until CamReady runs.
    /// </summary>
    [SerializeField]
    private bool isCamReady;

    public void Start()
    {
        // RefreshVehicle runs first so carTypeData is loaded before any Update reads it.
        isCamReady = false;
        RefreshVehicle();
        // These fixed values replace whatever was set in the inspector, including FOVRange, which
        // becomes 55 to 75.
        FOVDamping = 0.15f;
        rotationDamping = 2;
        heightDamping = 5;
        distanceDamping = 0.75f;
      
        FOVRange = new Vector2(55, 75);
        isBackCam = true;
        distance = 6;
        MainCam = Camera.main;
       
            MainCam.nearClipPlane = 0.5f;
        if (GameObject.Find("free") != null)
        {
            isFreeLevel = true;
        }
        MainCam.fieldOfView = 60;
        canUseFrontCamera = false;
        // Set and consumed at once, so Start always leaves yawAngle at 160 (near the front,
        // looking back) and isBackCam false.
        reverthecam = true;
        if (reverthecam)
        {
            reverthecam = false;
            yawAngle = 160;
            isBackCam = false;
        }
        if (canUseFrontCamera)
        {
            curPos = CameraPoses.reverse;
        }
        // Only outside time-trial and multi-parking modes are the orbit angles x and y seeded from
        // the current rotation.
        if (GamePlayManager.gameManager.isTimetrial == false && GamePlayManager.gameManager.multiParkingLevel == false)
        {
            Vector3 angles = transform.localEulerAngles;
            x = angles.y;
            y = angles.x;
        }

        myTransform = transform;
        // Invoke calls by method name, so SetCamPos runs one second later and renaming it breaks
        // this call without a compile error.
        Invoke("SetCamPos", 1f);
        // The arrow is parented at the camera's origin with no local rotation, so it moves and
        // turns with the camera.
        if(GamePlayManager.gameManager.Arrow)
        {
            GamePlayManager.gameManager.Arrow.transform.parent = transform;
            GamePlayManager.gameManager.Arrow.transform.localPosition = Vector3.zero;
            GamePlayManager.gameManager.Arrow.transform.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Loads Resources/CarTypeData/&lt;carType&gt;. When no such asset exists, a new instance set
    /// up by Init is used instead, so carTypeData is non-null afterward.
    /// </summary>
    private void LoadCarTypeData (string carType)
    {
        string path = "CarTypeData/" + carType;
        carTypeData = Resources.Load<CarTypeData> (path);
        if(carTypeData == null)
        {
            carTypeData = ScriptableObject.CreateInstance <CarTypeData>();
            carTypeData.Init();
        }
    }

    private void FogActive(bool isOn)
    {
    }
    /// <summary>
    /// Cached by BackCam from the first object tagged Fog.
    /// </summary>
    GameObject fogScreen;
    /// <summary>
    /// Schedules CamReady after 1 s, adds the HUD scene to the loaded ones, and hides the on-screen
    /// panel until LoadingHUD_button shows it again.
    /// </summary>
    public void StartCam()
    {
        Invoke("CamReady", 1f);
        Application.LoadLevelAdditive("HUD");

        if ((UIManager.ui != null))
            UIManager.ui.onScreenUIPanel.SetActive(false);

    }
    /// <summary>
    /// Same readiness path as StartCam but with a 2 s delay, no HUD load and no panel hiding.
    /// </summary>
    public void StartFreeCam()
    {
        Invoke("CamReady", 2f);
    }
    /// <summary>
    /// Maps camCounter to a mode. 0 and 3 give normal behind the car, 1 gives interior with
    /// overrideCam on, 2 gives bonnet, and 4 gives normal facing the front. Any other value leaves
    /// the mode as it was.
    /// </summary>
    void SetCamPos()
    {
        if (car != null)
        {
            if (GameConstants.camCounter == 1)
            {
                car.currentCamPos = Cars.allCamPos.interior;
                overrideCam = true;
                isBackCam = false;
            }
            else if (GameConstants.camCounter == 2)
            {
                overrideCam = false;
              
               
                car.currentCamPos = Cars.allCamPos.bonet;
            }
            else if (GameConstants.camCounter == 3)
            {
                car.currentCamPos = Cars.allCamPos.normal;
                overrideCam = false;
                isBackCam = true;
            }
            else if (GameConstants.camCounter == 4)
            {
                car.currentCamPos = Cars.allCamPos.normal;
                overrideCam = false;
                isBackCam = false;
            }
            else if (GameConstants.camCounter == 0)
            {
                car.currentCamPos = Cars.allCamPos.normal;
                overrideCam = false;

                isBackCam = true;
            }
          


        }
        // Listeners are notified whichever branch ran.
        Cars.instance.OnCamPosSet.Invoke();
    }
    /// <summary>
    /// Yaw 0 places the camera straight behind the target once Update next runs.
    /// </summary>
    public void CamReady()
    {
        isCamReady = true;
        yawAngle = 0.0f;
        Invoke("LoadingHUD_button", 1f);
    }

    void LoadingHUD_button()
    {
        if ((UIManager.ui))
            UIManager.ui.onScreenUIPanel.SetActive(true);

    }
    bool isFarCam;
    [HideInInspector]
    public bool headlightsOn;
    /// <summary>
    /// Finds RALVENIXGameConstants.CurrentCar in SortedDynamicCars and loads the tuning named after
    /// its _CarType. If several match, the last wins; if none match, the previous data and type
    /// stay in place.
    /// </summary>
    public void RefreshVehicle()
    {
        for (int carsCount = 0; carsCount < CarDynamicData.carDynamicData.DynamicCars.Length; carsCount++)
        {
            if (CarDynamicData.carDynamicData.SortedDynamicCars[carsCount]._CarName == RALVENIXGameConstants.CurrentCar)
            {
                _DynamicCarProperties currentPlayer = CarDynamicData.carDynamicData.SortedDynamicCars[carsCount];
                LoadCarTypeData (currentPlayer._CarType.ToString());
                currentCarType = CarDynamicData.carDynamicData.SortedDynamicCars[carsCount]._CarType;
            }
        }
        if(UIManager.ui && UIManager.ui.carTypetext)
        {
            UIManager.ui.carTypetext.text = currentCarType.ToString() + " " + RALVENIXGameConstants.CurrentCar;
        }
    }
    public void stopAnim(GameObject obj)
    {
        obj.GetComponent<Animator>().Play("Empty");
    }
    /// <summary>
    /// Target-local point height above and distance behind the car, expressed in world space.
    /// </summary>
    Vector3 CameraPointRelativeToCar { get { return Target.TransformPoint(new Vector3(0, height, -distance)); } }
    float _cameraupdistance;
    /// <summary>
    /// Extra lift equal to currentDistance times the tangent of the target's x angle, with 0.0174
    /// converting degrees to radians. For distance 6 and 10°, that is 6 × tan(0.174) ≈ 1.05. Angles
    /// with a negative tangent, such as 350°, clamp to 0. Each read eases the stored value again,
    /// and Update reads it twice per frame.
    /// </summary>
    float CameraUpDistance
    {
        get
        {
            _cameraupdistance = Mathf.Lerp(_cameraupdistance, currentDistance * Mathf.Tan(Target.eulerAngles.x * 0.0174f), heightDamping * Time.deltaTime);
            if (_cameraupdistance > 0)
            {
                return _cameraupdistance;
            }
            else
            {
                _cameraupdistance = 0;
                return 0;
            }
        }
    }
    public bool stopCameraUpdate;
    /// <summary>
    /// Parents the camera to the target at a fixed seat offset; BackCam later switches mycamera
    /// back to SmoothLookAt.
    /// </summary>
    public void InteriorCam()
    {
        transform.parent = Target.transform;
        mycamera = Cameras.Interior;
        transform.localPosition = new Vector3(-0.299f, 0.5655f, -0.199f);
        transform.localEulerAngles = new Vector3(-1.081f, 0, 0);
    }
    void Update()
    {
        if (Target == null)
        {
            return;

        }
        // Because && binds tighter than ||, interior mode stops Update only when the car has an
        // interior object, while bonnet mode stops it every time.
        if (Cars.instance.currentCamPos == Cars.allCamPos.interior && Cars.instance.interior || Cars.instance.currentCamPos == Cars.allCamPos.bonet)
        {
            return;
        }

        // With stopCameraUpdate set, Update leaves the transform untouched this frame.
        if (!stopCameraUpdate)
        {
            // Begins at the target's position; the lines below offset back and up from it.
            transform.position = Target.position;

            isBigVehicle = false;

            if (isBigVehicle == false)
            {
                // RefreshVehicle, then the generic "CAR" data, so the reads below always have an
                // asset.
                if (!carTypeData)
                {
                    RefreshVehicle();
                }
                if (!carTypeData)
                {
                    LoadCarTypeData("CAR");
                }
                // Overwritten every frame here, so distance, height and pitch set elsewhere last
                // only until the next Update.
                pitchAngle = carTypeData._pitchAngle;
                height = carTypeData._height;
                distance = carTypeData._distance;
            }
            else
            {
                pitchAngle = 0.0f;
            }
        }
        else
        {
            return;
        }

        // Yaw is relative to the car's heading: 0 puts the camera behind, 180 in front looking
        // back.
        wantedYawRotationAngle = Target.eulerAngles.y + yawAngle;

        // LerpAngle takes the short way across 0/360. With rotationDamping 2 at 60 fps, each frame
        // closes about 3% of the gap.
        currentYawRotationAngle = Mathf.LerpAngle(currentYawRotationAngle, wantedYawRotationAngle, rotationDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentYawRotationAngle, 0);

        currentDistance = Mathf.Lerp(currentDistance, distance, distanceDamping * Time.deltaTime);
        // Subtracting the rotated forward vector moves the camera behind the point the yaw faces.
        transform.position -= currentRotation * Vector3.forward * currentDistance;

        // Only the vertical part of height along the car's up axis counts, so a car tipped onto
        // its side adds almost no height.
        wantedHeight = Target.position.y + (height * Target.up).y + CameraUpDistance;

        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Vector3 newPos = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.position = newPos;

        // Eased at the same rate as yaw.
        currentPitchAngle = Mathf.Lerp(currentPitchAngle, pitchAngle, rotationDamping * Time.deltaTime);

        // Aims at the target's x and z, at a height pitch above the camera's own. With pitch -0.5
        // and no lift, the aim is half a unit below the camera.
        transform.LookAt(new Vector3(
            Target.position.x,
            currentHeight + currentPitchAngle - CameraUpDistance,
            Target.position.z));

    }
    /// <summary>
    /// Raises rotationDamping from 2 to 5 once speed reaches 25; nothing shown lowers it again.
    /// Field of view changes only while car.myCar exists.
    /// </summary>
    void LateUpdate()
    {
        if (car == null)
            return;
        //Dynamic camera
        if (car.myCar && car.myCar.speed >= 25 && rotationDamping < 5)
        {
            Debug.Log("Rot Damp");
            rotationDamping = 5;
        }
        if (!isDynamicFOV) return;
        if (car.myCar)
        {
            // wantedFOV starts from its serialized value, so this replaces the 60 set in Start.
            // Each frame it then moves FOVDamping × deltaTime of the way toward the range end.
            if (car.myCar.speed >= FOVSpeedThreshold)
            {
                wantedFOV = Mathf.Lerp(wantedFOV, FOVRange.y, FOVDamping * Time.deltaTime);
            }
            else
            {
                wantedFOV = Mathf.Lerp(wantedFOV, FOVRange.x, FOVDamping * Time.deltaTime);
            }
            MainCam.fieldOfView = wantedFOV;
        }
    }

    /// <summary>
    /// Yellow cube at the target's x and z and the camera's smoothed height.
    /// </summary>
    void OnDrawGizmos()
    {

        Gizmos.color = Color.yellow;
        if (Target)
            Gizmos.DrawCube(new Vector3(Target.position.x, currentHeight, Target.position.z), Vector3.one * 1);

    }

    /// <summary>
    /// Moves height from its current value, not from, by a tenth of the from–to gap every 0.025 s
    /// until it passes to. It may overshoot by up to one step, and does nothing when the two are
    /// equal. For 1 to 2, that is steps of 0.1 over about a quarter second.
    /// </summary>
    public IEnumerator LerpHeight(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;
        if (to > from)
        {
            while (height < to)
            {
                height += step;
                yield return new WaitForSeconds(.025f);
            }
        }
        else if (to < from)
        {
            while (height > to)
            {
                height -= step;
                yield return new WaitForSeconds(.025f);
            }
        }

    }
    /// <summary>
    /// Same stepping as LerpHeight for distance, but waits 0.1 s per step, so ten steps take about
    /// one second.
    /// </summary>
    public IEnumerator LerpDistance(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;
        if (to > from)
        {
            while (distance < to)
            {
                distance += step;
                yield return new WaitForSeconds(.1f);
            }
        }
        else if (to < from)
        {
            while (distance > to)
            {
                distance -= step;
                yield return new WaitForSeconds(.1f);
            }
        }

    }
    /// <summary>
    /// Same stepping as LerpHeight, applied to pitchAngle every 0.025 s.
    /// </summary>
    public IEnumerator LerpPitch(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;
        if (to > from)
        {
            while (pitchAngle < to)
            {
                pitchAngle += step;
                yield return new WaitForSeconds(.025f);
            }
        }
        else if (to < from)
        {
            while (pitchAngle > to)
            {
                pitchAngle -= step;
                yield return new WaitForSeconds(.025f);
            }
        }

    }
    /// <summary>
    /// Orbiting look-around shot timed from level load. From 2 to 5 s it slerps toward the target;
    /// after 5 s it snaps to look at it. In both phases it drifts toward newpos.
    /// </summary>
    public void RotateCamAround()
    {
        transform.LookAt(Target);
        if (Time.timeSinceLevelLoad > 5)
        {
            transform.LookAt(Target);
            transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);

        }
        else if (Time.timeSinceLevelLoad > 2)
        {

            Quaternion newRotation = Quaternion.LookRotation(Target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * 0.5f);
            transform.position = Vector3.Lerp(transform.position, newpos, 0.05f * Time.deltaTime);
        }
        // resetCam starts at 0, so the first jump comes after 5 s and then about every 5 s.
        if (Time.timeSinceLevelLoad > resetCam + 5)
        {
            // Integer Random.Range excludes its max, so offsets are -7 to 6 on x and z and 2 to 4
            // up (1 to 4 for newpos).
            oldpos = new Vector3(Target.position.x + Random.Range(-7, 7), Target.position.y + Random.Range(2, 5), Target.position.z + Random.Range(-7, 7));
            transform.position = oldpos;
            newpos = new Vector3(Target.position.x + Random.Range(-7, 7), Target.position.y + Random.Range(1, 5), Target.position.z + Random.Range(-7, 7));
            resetCam = Time.timeSinceLevelLoad;
        }
    }
    /// <summary>
    /// Wraps at most once by 360 before clamping: -370 becomes -10, then is clamped to min and max.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    bool saveFrontCamPos;
    // Back behind the car, with the camera button's next press starting its cycle again at the driver's seat.
    public void ResetCamPos()
    {
        // Clearing this sends the next BackCam into its cycling branch.
        saveFrontCamPos = false;
        GameConstants.camCounter = 0;
        Cars.instance.currentCamPos = Cars.allCamPos.normal;
        Cars.instance.OnCamPosSet.Invoke();
    }
    /// <summary>
    /// Sets camCounter to 3 and applies normal mode through SetCamPos. The first call then faces
    /// the front (yaw 180), the next puts the camera behind (yaw 0), and so on alternately.
    /// BackCam's cycle later maps counter 3 to 0.
    /// </summary>
    public void NormalCam()
    {
        saveFrontCamPos = true;
        GameConstants.camCounter = 3;
        SetCamPos();
        overrideCam = false;
        // isForcedBackCam flips on every call and decides isBackCam; BackCam clears it.
        if (!isForcedBackCam)
        {
            isForcedBackCam = true;
            isBackCam = false;
        }
        else
        {
            isForcedBackCam = false;
            isBackCam = true;
        }
        print("cam state " + GameConstants.camCounter);
        if (isBackCam)
        {
            yawAngle = 0;
        }
        else if (stopCameraUpdate)
        {
            yawAngle = 180;
        }
        else
        {
            yawAngle = 180;
        }
    }

    /// <summary>
    /// Advances the view on each press. The chosen mode is applied through camCounter and
    /// Cars.instance, then yaw is set from isBackCam and listeners are notified.
    /// </summary>
    public void BackCam()
    {
        isFarCam = false;
        if (fogScreen == null && GameObject.FindGameObjectWithTag("Fog") != null)
        {
            fogScreen = GameObject.FindGameObjectWithTag("Fog");
        }
        if (mycamera == Cameras.Interior)
        {
            mycamera = Cameras.SmoothLookAt;
        }
        // Front-camera cycle is back → reverse → front → back; front parents the camera to the
        // object named "Front view".
        if (canUseFrontCamera)
        {
            if (curPos == CameraPoses.back)
            {
                Debug.Log("is came");
                isBackCam = true;
                curPos = CameraPoses.reverse;
                transform.parent = null;
            }
            else if (curPos == CameraPoses.reverse)
            {
                GameObject frontCam = GameObject.Find("Front view");
                transform.parent = frontCam.transform;
                transform.position = frontCam.transform.position;
                transform.localRotation = frontCam.transform.localRotation;
                curPos = CameraPoses.front;
            }
            else
            {
                curPos = CameraPoses.back;
                isBackCam = false;
                transform.parent = null;
            }
        }
        else
        {
            print("working here ++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++ " + GameConstants.camCounter);
            isForcedBackCam = false;
            if (Cars.instance.interiorPoint != null)
            {
                // Restores the mode matching camCounter without advancing it; the counter 3 set by
                // NormalCam skips this branch.
                if (saveFrontCamPos && GameConstants.camCounter != 3)
                {
                    saveFrontCamPos = false;
                    if (GameConstants.camCounter == 1)
                    {
                        Cars.instance.currentCamPos = Cars.allCamPos.interior;
                        overrideCam = true;
                        isBackCam = false;
                    }
                    else if (GameConstants.camCounter == 2)
                    {
                        overrideCam = false;
                        Cars.instance.currentCamPos = Cars.allCamPos.bonet;
                    }
                    else if (GameConstants.camCounter == 0)
                    {
                        Cars.instance.currentCamPos = Cars.allCamPos.normal;
                        overrideCam = false;
                        isBackCam = true;
                    }
                }
                else
                {
                    saveFrontCamPos = false;
                    // Counter 3 is folded to 0 so the cycle restarts at the interior view.
                    if (GameConstants.camCounter == 3)
                    {
                        GameConstants.camCounter = 0;
                    }
                    print("working here ===============================================================" + GameConstants.camCounter);

                    // Cycle with an interior point: 0 → interior (counter 1), 1 → bonnet (counter
                    // 2), 2 → normal behind (counter 0).
                    if (GameConstants.camCounter == 0)
                    {
                        Cars.instance.currentCamPos = Cars.allCamPos.interior;
                        overrideCam = true;
                        isBackCam = false;
                        GameConstants.camCounter++;
                        if (Cars.instance.interiorPoint == null)
                        {
                            Cars.instance.currentCamPos = Cars.allCamPos.normal;
                            overrideCam = false;
                            isBackCam = false;
                            GameConstants.camCounter = 1;
                        }
                    }
                    else if (GameConstants.camCounter == 1)
                    {
                        overrideCam = false;
                        Cars.instance.currentCamPos = Cars.allCamPos.bonet;
                        GameConstants.camCounter++;
                        if (Cars.instance.interiorPoint == null)
                        {
                            Cars.instance.currentCamPos = Cars.allCamPos.normal;
                            overrideCam = false;
                            isBackCam = true;
                            GameConstants.camCounter = 2;
                        }
                    }
                    else if (GameConstants.camCounter == 2)
                    {
                        Cars.instance.currentCamPos = Cars.allCamPos.normal;
                        overrideCam = false;
                        isBackCam = true;
                        GameConstants.camCounter = 0;
                        if (Cars.instance.interiorPoint == null)
                        {
                            Cars.instance.currentCamPos = Cars.allCamPos.bonet;
                            overrideCam = false;
                            isBackCam = false;
                            GameConstants.camCounter = 0;
                        }
                    }
                }



            }
            else
            {
                // Without an interior point, the same counter cycle runs, but the first step keeps
                // overrideCam off and sets yaw 30, which the code below may replace.
                print("shoudl show side view from here " + GameConstants.camCounter);

                if (GameConstants.camCounter == 3)
                {
                    GameConstants.camCounter = 0;
                }
                print("working here ===============================================================" + GameConstants.camCounter);

                // Trace from 0: interior with yaw 30, then isBackCam is false. If stopCameraUpdate
                // is off and Cars.instance.interior exists, yaw becomes 0 below.
                if (GameConstants.camCounter == 0)
                {
                    Cars.instance.currentCamPos = Cars.allCamPos.interior;
                    overrideCam = false;
                    isBackCam = false;
                    GameConstants.camCounter++;
                    yawAngle = 30;
                }
                else if (GameConstants.camCounter == 1)
                {
                    overrideCam = false;
                    Cars.instance.currentCamPos = Cars.allCamPos.bonet;
                    GameConstants.camCounter++;
                }
                else if (GameConstants.camCounter == 2)
                {
                    Cars.instance.currentCamPos = Cars.allCamPos.normal;
                    overrideCam = false;
                    isBackCam = true;
                    GameConstants.camCounter = 0;
                }
            }
        }
        // Final yaw: 0 when behind. Under stopCameraUpdate it is 180 if an interior exists, with
        // distance eased toward 7 or 5 by mode.
        if (isBackCam)
        {
            yawAngle = 0;
        }
        else if (stopCameraUpdate)
        {
            // Yaw 180 only applies when an interior object exists; otherwise yaw keeps its earlier
            // value.
            if (Cars.instance.interior != null)
            {
                print("stop camera update");
                yawAngle = 180;
            }
            if (GameConstants.constants.currentMode == GameConstants.Modes.City_test || GameConstants.constants.currentMode == GameConstants.Modes.Snow
                || GameConstants.constants.currentMode == GameConstants.Modes.Rain)
            {
                StartCoroutine(LerpDistance(0.67f, 7));
                pitchAngle = 0;
            }
            else
            {
                StartCoroutine(LerpDistance(0.67f, 5));
                pitchAngle = -1.5f;
            }
            // Height ends at 1.8 and pitch at -0.5, whichever mode branch ran above.
            height = 1.8f;
            pitchAngle = -0.5f;
        }
        else if (Cars.instance.interior != null)
        {
            print("stop camera update");
            yawAngle = 0;
        }
        // Notifies listeners after every BackCam, whichever branch ran.
        Cars.instance.OnCamPosSet.Invoke();
    }

    public bool isCharacterCam;
    /// <summary>
    /// Side view for the start: yaw from carTypeData's initial side value, loading the "CAR" data
    /// first if none is present.
    /// </summary>
    public void InitialCam()
    {
        isCharacterCam = false;
        isBackCam = false;
        if (!carTypeData)
        {
            LoadCarTypeData("CAR");
        }
        yawAngle = carTypeData._yawAngle_side_initial;
    }
    /// <summary>
    /// Keeps the current counter in GameConstants.tempCamCounter, then applies counter 0 (normal,
    /// behind).
    /// </summary>
    public void CharacterCam()
    {
        GameConstants.tempCamCounter = GameConstants.camCounter;
        GameConstants.camCounter = 0;
        SetCamPos();
        isCharacterCam = true;

    }
   [HideInInspector] public bool isForcedBackCam;

    /// <summary>
    /// BackCam's front-camera cycle uses back, reverse and front in that order.
    /// </summary>
    public enum CameraPoses
    {
        back,
        reverse,
        front,
        near
    }

    /// <summary>
    /// mycamera is set to Interior by InteriorCam and back to SmoothLookAt by BackCam.
    /// </summary>
    public enum Cameras
    {
        SmoothLookAt,
        MouseOrbit,
        FixedTo,
        Map,
        Temp,
        Interior,
        Near,
        Interior2
    }
}
