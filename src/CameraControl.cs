/*
 * Follows a target car from fixed Euler angles, zooming out as it speeds up. Awake publishes the
 * component as instance. SetTargetCar snaps the camera behind the car and resets zoom, and
 * FixedUpdate then eases field of view, orthographic size and distance toward speed-based values
 * while leading the car along its direction of travel. SetIntroCamera copies another camera's view
 * and stops following until SetTargetCar runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraControl : MonoBehaviour
{
    public static CameraControl instance { get; private set; }
    public Transform target;
    [HideInInspector]
    public bool followed = true;
    public Car targetCar;
    public bool isOrthoGraphic;

    public float size = 10;
    public float distance = 70;
    public Vector3 angles = new Vector3(35, 45, 0);

    private float _curOrthographicSize;
    private float _curFov;

    private float _wantedOrthographicSize;
    private float _wantedFov;
    private float _wantedDistance;

    private List<Camera> cameras = new List<Camera>();
    Camera mainCamera;

    private void Awake()
    {
        instance = this;

        AudioListener al = GetComponent<AudioListener>();
        Destroy(al);
    }

    void Start()
    {
        mainCamera = transform.GetComponent<Camera>();
        // Renders only layers 8 through 13.
        mainCamera.cullingMask = 1 << 8 | 1 << 9 | 1 << 10 | 1 << 11 | 1 << 12 | 1 << 13;
        mainCamera.orthographic = isOrthoGraphic;
        mainCamera.fieldOfView = GlobalSettings.CAMERA_MIN_FOV;
        if (targetCar != null)
        {
            SetTargetCar(targetCar);
        }
    }

    /// <summary>
    /// Stops following and copies the given camera's pose and lens onto the main camera and each
    /// listed camera.
    /// </summary>
    public void SetIntroCamera(Camera camera)
    {
        followed = false;
        mainCamera.transform.position = camera.transform.position;
        mainCamera.transform.rotation = camera.transform.rotation;
        mainCamera.fieldOfView = camera.fieldOfView;
        mainCamera.orthographic = camera.orthographic;
        mainCamera.orthographicSize = camera.orthographicSize;

        foreach (Camera cam in cameras)
        {
            cam.transform.position = camera.transform.position;
            cam.transform.rotation = camera.transform.rotation;
            cam.fieldOfView = camera.fieldOfView;
            cam.orthographic = camera.orthographic;
            cam.orthographicSize = camera.orthographicSize;
        }
    }

    /// <summary>
    /// Zoom is scaled against the top upgrade speed rather than this car's own maximum.
    /// </summary>
    public void SetTargetCar(Car car)
    {
        followed = true;

        target = car.transform;
        transform.rotation = Quaternion.Euler(this.angles);
        distance = GlobalSettings.CAMERA_MIN_DISTANCE;

        // Places the camera distance units back along its view direction from the target.
        transform.position = transform.rotation * new Vector3(0, 0, -distance) + target.position;
        _curOrthographicSize = GlobalSettings.CAMERA_MIN_ORTHOGRAPHICSIZE;
        _curFov = GlobalSettings.CAMERA_MIN_FOV;
        _targetMaxSpeed = GlobalSettings.UPGRADE_MAX_SPEED;
    }

    /// <summary>
    /// Copies the main camera's lens and pose onto camera.
    /// </summary>
    public void UpdatePaparazzoCamera(Camera camera)
    {
        camera.orthographicSize = mainCamera.orthographicSize;
        camera.fieldOfView = mainCamera.fieldOfView;
        camera.transform.position = mainCamera.transform.position;
        camera.transform.rotation = mainCamera.transform.rotation;

    }

    float targetSpeed = 0;

    Vector3 dirAdd;
    Vector3 wDirAdd;
    Vector3 dir;
    float _targetMaxSpeed;

    Vector3 _lastTargetPosition;

    void FixedUpdate()
    {
        if (target == null || !followed)
            return;

        // The zoom factor below is 1 when stopped and 0 at top speed, so values run from the
        // minimums to the maximums. Above top speed the factor is negative and Lerp clamps it to
        // 0.
        float speed = target.GetComponent<Car>().GetSpeed();

        // dir points from the car's current position back to its previous one, so -dir is the
        // horizontal movement.
        dir = _lastTargetPosition - target.position;
        dir.y = 0;
        targetSpeed = dir.magnitude;

        _wantedOrthographicSize = Mathf.Lerp(GlobalSettings.CAMERA_MAX_ORTHOGRAPHICSIZE, GlobalSettings.CAMERA_MIN_ORTHOGRAPHICSIZE, (_targetMaxSpeed - speed) / _targetMaxSpeed);
        _wantedFov = Mathf.Lerp(GlobalSettings.CAMERA_MAX_FOV, GlobalSettings.CAMERA_MIN_FOV, (_targetMaxSpeed - speed) / _targetMaxSpeed);
        _wantedDistance = Mathf.Lerp(GlobalSettings.CAMERA_MAX_DISTANCE, GlobalSettings.CAMERA_MIN_DISTANCE, (_targetMaxSpeed - speed) / _targetMaxSpeed);


        // Current values move only while more than 2.5 or 0.5 off target, so small speed changes
        // don't cause constant zoom. Distance eases in both blocks, so twice when both apply.
        if (Mathf.Abs(_curOrthographicSize - _wantedOrthographicSize) > 2.5f)
        {
            _curOrthographicSize = Mathf.Lerp(_curOrthographicSize, _wantedOrthographicSize, Time.deltaTime * 2);
            distance = Mathf.Lerp(distance, _wantedDistance, Time.deltaTime * 2);
        }
        if (Mathf.Abs(_curFov - _wantedFov) > 0.5f)
        {
            _curFov = Mathf.Lerp(_curFov, _wantedFov, Time.deltaTime * 2);
            distance = Mathf.Lerp(distance, _wantedDistance, Time.deltaTime * 2);
        }

        mainCamera.orthographicSize = _curOrthographicSize;
        mainCamera.fieldOfView = _curFov;

        transform.rotation = Quaternion.Euler(this.angles);

        // Above speed 100 the camera leads the car along its movement, by CAMERA_MOVE_OFFSET_POWER
        // units at top speed, shrinking toward 1 unit at lower speeds.
        if (speed > 100)
            dirAdd = Vector3.Lerp(-dir.normalized * GlobalSettings.CAMERA_MOVE_OFFSET_POWER, -dir.normalized, (_targetMaxSpeed - speed) / _targetMaxSpeed);
        else
            dirAdd = Vector3.zero;

        wDirAdd = Vector3.Lerp(wDirAdd, dirAdd, Time.deltaTime * 4);

        // Position eases toward the offset point by fixedDeltaTime * 6 of the gap each step.
        transform.position = Vector3.Lerp(transform.position, transform.rotation * new Vector3(0, 0, -distance) + target.transform.position + wDirAdd, Time.fixedDeltaTime * 6);

        _lastTargetPosition = target.transform.position;



        foreach (Camera cam in cameras)
        {
            cam.orthographicSize = _curOrthographicSize;
            cam.fieldOfView = _curFov;
        }
    }
}
