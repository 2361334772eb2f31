/*
 * When the car or its AI raises OnHelpMe, lifts the car two units straight up. It then glides and
 * turns the car to a point two units above the next waypoint, facing along the track, and hands
 * control back. ReturnStart freezes the car, and FixedUpdate advances _phaseTimer while
 * ReturnProgress runs phase 1 (lift over Phase1Time), phase 2 (move and rotate over Phase2Time)
 * and phase 3 (re-enable and reset). A new request is ignored while _phaseNum is above zero.
 */
using UnityEngine;

public class ReturnToRace : MonoBehaviour {
    private Car _car;
    private CarView _carView;
    private AI _ai;
    private int _phaseNum;
    private Vector3 _fromPos;
    private Vector3 _toPos;
    private Quaternion _fromRot;
    private Quaternion _toRot;
    private float _phaseTimer = 0;

    public float Phase1Time = 0.5f;
    public float Phase2Time = 0.8f;
    private bool _returnInProgress;
    private int _restoreWp;

    void Start () {
        _car = GetComponent<Car>();
        _carView = GetComponent<CarView>();
        _ai = GetComponent<AI>();
        _car.OnHelpMe += ReturnStart;
        _ai.OnHelpMe += ReturnStart;
    }

	void FixedUpdate () {
        if (_phaseNum>0)
        {
            ReturnProgress();
            // The timer advances after ReturnProgress runs, so the first frame of each phase runs
            // with a progress of zero.
            _phaseTimer += Time.deltaTime;
        }
    }

    private void ReturnProgress()
    {
        // This runs once per return. It takes the waypoint after the AI's current one as the
        // restore target and points the AI at it, and it sets isLap on the racer when that target
        // is index 0.
        if (!_returnInProgress)
        {
            _restoreWp = _car.GetAI().path.NextWaypoint(_car.GetAI().currentPathWaypoint);
            _car.GetAI().SetWaypointIndex(_restoreWp);
            if (_restoreWp==0)
            {
                _car.racer.isLap = true;
            }
            _returnInProgress = true;
        }
        switch (_phaseNum)
        {
            case 1:
                _car._onGround = false;
                // SmoothStep eases the lift in and out. With Phase1Time 0.5 and a timer of 0.25, t
                // is 0.5 and the car is halfway up.
                Vector3 wayPointPos = Vector3.Lerp(_fromPos, _toPos, Mathf.SmoothStep(0,1,Mathf.Clamp01(_phaseTimer / Phase1Time)));
                _car._rigidbody.MovePosition(wayPointPos);
                if (_phaseTimer>=Phase1Time)
                {
                    _phaseNum = 2;
                    _phaseTimer = 0;
                    _fromPos = _car._transform.position;
                    _toPos = _ai.path.WaypointPosition(_restoreWp)+Vector3.up*2;
                    _fromRot = _car._transform.rotation;
                    // lookDir points from the restore waypoint back to its predecessor, so the
                    // negated direction faces the car forward along the path.
                    Vector3 lookDir = _ai.path.WaypointPosition(_ai.path.PreWaypoint(_restoreWp)) - _ai.path.WaypointPosition(_restoreWp);
                    _toRot = Quaternion.LookRotation(-lookDir,Vector3.up);
                }
            break;
            case 2:
                Vector3 wayPointPos2 = Vector3.Lerp(_fromPos, _toPos, Mathf.SmoothStep(0,1,Mathf.Clamp01(_phaseTimer / Phase2Time)));
                _car._rigidbody.MovePosition(wayPointPos2);
                Quaternion wayPointRot2 = Quaternion.Lerp(_fromRot, _toRot, Mathf.SmoothStep(0,1,Mathf.Clamp01(_phaseTimer / Phase2Time)));
                _car._rigidbody.MoveRotation(wayPointRot2);
                if (_phaseTimer >= Phase2Time)
                {
                    _phaseNum = 3;
                    _phaseTimer = 0;
                }
            break;
            case 3:
                // Driving, the view and gravity are restored, and Reset sets the phase back to 0
                // so FixedUpdate stops calling ReturnProgress.
                _car.enabled = true;
                _carView.enabled = true;
                _car._rigidbody.useGravity = true;
                _car.enabled = true;
                Reset();
                _returnInProgress = false;
            break;
            }
    }
    private void ReturnStart()
    {
        if (_phaseNum > 0)
            return;
        _phaseNum = 1;
        _fromPos = _car._transform.position;
        _toPos = _car._transform.position+Vector3.up*2;
        _fromRot = _car._transform.rotation;
        _toRot = _car._transform.rotation;
        // Disabling Car and gravity and zeroing the velocity keeps driving and physics from acting
        // against the MovePosition steps that follow.
        _car.enabled = false;
        _carView.enabled = false;
        _car._rigidbody.useGravity = false;
        _car._rigidbody.velocity = Vector3.zero;
    }
    private void Reset()
    {
        _phaseNum = 0;
        _phaseTimer = 0;
    }

}
