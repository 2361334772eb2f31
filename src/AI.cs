/*
 * Steers a racing car along a waypoint track and tracks its race progress. Update runs
 * NavigateTowardsWaypoint on every second unpaused frame of a controlled car. For an AI car the
 * returned vector becomes the car's move input, while for the player it only advances progress and
 * raises events. NavigateTowardsWaypoint projects the car's current and velocity-predicted
 * positions onto track segments, moves several separate waypoint indices forward, raises
 * wrong-way, right-way and checkpoint notifications, and blends a look-ahead target with steering
 * from Avoid. path must be set, by SetPath or directly, before a controlled Update, and
 * SetAiDifficalt fills tuning fields that otherwise stay zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AI : MonoBehaviour
{
    public event EventHandler<EventArgs> OnWrongWay;
    public event EventHandler<EventArgs> OnRightWay;
    public Action<AI> OnCheckPoint;
    public Action OnHelpMe;

    /// <summary>
    /// Time counted since the car last reached a waypoint; when it reaches _helpTime an AI car asks
    /// for help and its indices are snapped forward.
    /// </summary>
    private float _helpTimer;
    private float _helpTime = 4;
    public float difficult;

    private float _avoidDistance;
    /// <summary>
    /// Start of the look-ahead segment; it is rebuilt from currentPathAIWaypoint on each navigation
    /// pass and is what CurentWaypoint reports.
    /// </summary>
    public int currentAIWaypoint;
    public int tempCurrentPathWaypoint;

    /// <summary>
    /// currentPathWaypoint is the progress index used for lap distances and OnCheckPoint;
    /// currentPathAIWaypoint ends the segment the car's real position is projected onto;
    /// currentCarWaypoint ends the segment for the predicted position; wrongWayWaypoint can move
    /// both ways to follow a car driving backwards.
    /// </summary>
    public int currentPathWaypoint;
    public int wrongWayWaypoint;
    public int currentCarWaypoint;
    public int currentPathAIWaypoint;

    private float temDist;

    private Vector3 relativeAIWaypointPosition;
    private Vector3 relativeCarPosition;
    private Vector3 relativePathWaypointPosition;

    private Vector3 curentAIWaypointPosition;
    private Vector3 curentPathWaypointPosition;
    private Vector3 relativePathAIWaypointPosition;

    private Vector3 relativeCarPositionWrongWay;

    private Car car;
    public TrackPath path;
    public Racer racer;
    private Vector3 carPosition;
    private float _wpos;
    private float _wposPath;
    private float _rotatePowerABS;
    public bool isPlayer;
    public bool isControlled;
    /// <summary>
    /// Obstacles that Avoid tests against; when null, Avoid returns the direction unchanged.
    /// </summary>
    public List<Obstacle> neighbors;

    private Obstacle curObstacle;
    Vector3 _moveVector;
    float distAINext;
    float distAIPre;
    float distPathNext;
    float distPathPre;
    float distPathAINext;
    float distPathAIPre;

    float distCarNext;
    float distCarPre;
    float distWrongWayNext;
    float distWrongWayPre;
    float curFollowDist;
    Vector3 _dirMoveVector;
    Vector3 _wantedDirMoveVector;
    Vector3 _pathSide;
    float correctTime;
    bool block;

    bool _wrongWay;
    int _lastWrongWayWaypoint;    

    float _aiDashingDriver;
    float _aiPathFollowDistance;
    float _aiPathFollowMinDistance;
    float _aiPathFollowMaxDistance;
    float _aiPathFollowPower;
    float _aiAvoidCarsDistance;
    float _aiAvoidObstaclePower;
    float _aiAvoidObstacleDistance;
    float _aiArriveObstaclePower;
    float _aiArriveObstacleDistance;

    /// <summary>
    /// The first call creates the path and leaves all indices as they are; later calls replace the
    /// waypoints and reset every index to the given waypoint, or to waypoint 0 when none is given.
    /// If the waypoint is not in the list, FindIndex yields -1 and that value is passed on.
    /// </summary>
    public void SetPath( List< Waypoint > waypointsList, Waypoint waypoint = null )
    {
        if(path == null)
        {
            path = new TrackPath();
            path.SetWaypoints( waypointsList);            
        }
        else
        {
            path.SetWaypoints( waypointsList);
            
            int index = 0;
            if ( waypoint == null ) waypoint = path.waypoints[0];
            else {
                index = path.waypoints.FindIndex(wp => wp == waypoint);
            }
            SetWaypointIndex(index);
        }
    }

    /// <summary>
    /// Puts all progress indices on one waypoint. checkPointNum is one less, so placing a car at
    /// waypoint 3 counts checkpoint 2 as passed; index 0 raises no OnCheckPoint.
    /// </summary>
    public void SetWaypointIndex( int index)
    {
        currentPathWaypoint = index;
        wrongWayWaypoint = index;
        currentCarWaypoint = index;
        racer.checkPointNum = index - 1;

        currentPathAIWaypoint = index;
        

        if(OnCheckPoint != null && index != 0 )  OnCheckPoint(this);

        _helpTimer = 0;
    }

    /// <summary>
    /// val is a Lerp factor between the easy and hard settings, so values outside 0 to 1 act as 0
    /// or 1, and 0.5 gives each range's midpoint. The dashing-driver threshold is the same at every
    /// level, and the arrive power of 0.4 to 0.6 is an angle in radians used by Avoid.
    /// </summary>
    public void SetAiDifficalt( float val )
    {
        difficult = val;
        _aiDashingDriver            = GlobalSettings.AI_DASHING_DRIVER_01;
        _aiPathFollowMinDistance    = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_MIN_DISTANCE, GlobalSettings.AI_MAX_PATH_FOLLOW_MIN_DISTANCE, difficult);
        _aiPathFollowMaxDistance    = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_MAX_DISTANCE, GlobalSettings.AI_MAX_PATH_FOLLOW_MAX_DISTANCE, difficult);
        _aiPathFollowPower          = Mathf.Lerp(GlobalSettings.AI_MIN_PATH_FOLLOW_POWER, GlobalSettings.AI_MAX_PATH_FOLLOW_POWER, difficult);
        _aiAvoidCarsDistance        = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_CARS_DISTANCE, GlobalSettings.AI_MAX_AVOID_CARS_DISTANCE, difficult);
        _aiAvoidObstacleDistance    = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_OBSTACLE_DISTANCE, GlobalSettings.AI_MAX_AVOID_OBSTACLE_DISTANCE, difficult);
        _aiAvoidObstaclePower       = Mathf.Lerp(GlobalSettings.AI_MIN_AVOID_OBSTACLE_POWER, GlobalSettings.AI_MAX_AVOID_OBSTACLE_POWER, difficult);
        _aiArriveObstacleDistance   = Mathf.Lerp(GlobalSettings.AI_MIN_ARRIVE_OBSTACLE_DISTANCE, GlobalSettings.AI_MAX_ARRIVE_OBSTACLE_DISTANCE, difficult);
        _aiArriveObstaclePower      = Mathf.Lerp(0.4f, 0.6f, difficult);
    }

    /// <summary>
    /// True only when the look-ahead target lies within 10 degrees of the current segment's
    /// direction and within 10 degrees of the car's forward. It reads relativeAIWaypointPosition
    /// from the last NavigateTowardsWaypoint call.
    /// </summary>
    public bool CanUseNitro
    {
        get
        {
            float angle = Vector3.Angle(relativeAIWaypointPosition - carPosition, path.WaypointPosition(currentPathWaypoint) - path.WaypointPosition(path.PreWaypoint(currentPathWaypoint)));
            float carAngle = Vector3.Angle(relativeAIWaypointPosition - car._transform.position, car._transform.forward);

            if ( carAngle < 10 && angle < 10 )
                return true;

            return false; 
        }
    }

    /// <summary>
    /// The Obstacle on the same object is the car's own entry, which Avoid skips and whose radius
    /// it adds to each neighbour's.
    /// </summary>
    void Awake()
    {
        
        car = GetComponent<Car>();
        curObstacle = GetComponent<Obstacle>();

    }

    void Start()
    {
        
    }

    int _counter;

    void Update()
    {
        // A zero deltaTime means the game is paused; cars that are not controlled are neither
        // driven nor tracked.
        if (Time.deltaTime == 0 || !isControlled )
            return;

        // Only even counts pass, so navigation runs on every second frame.
        _counter++;
        if (_counter % 2 != 0)
            return;

        if ( !isPlayer)
        {
            _helpTimer += Time.deltaTime * 2; // Update drives the car every other frame
            car.SetMoveVector(NavigateTowardsWaypoint());
            // After 4 seconds without reaching a waypoint, OnHelpMe fires and the
            // predicted-position and look-ahead indices jump to currentPathAIWaypoint. Setting the
            // timer to -4 gives 8 seconds before the next call, unless reaching a waypoint resets
            // it to 0 first.
            if(_helpTimer >= _helpTime)
            {
                if (OnHelpMe != null)
                    OnHelpMe();
                currentCarWaypoint = currentPathAIWaypoint;
                currentAIWaypoint = currentPathAIWaypoint;
                _helpTimer = -_helpTime;
            }
        } else
        {
            // No move vector is set for the player here, so the result is dropped; the call still
            // keeps progress, checkpoints and wrong-way events current.
            NavigateTowardsWaypoint();
        }
            

        
    }    

    public Car GetCar()
    {
        return car;
    }
   
    public int CurentWaypoint
    {
        get { return currentAIWaypoint; }
    }
    
    /// <summary>
    /// At progress waypoint 0 the result is the whole lap length plus the straight-line distance to
    /// waypoint 0; otherwise distPathNext from the last navigation pass is subtracted from the
    /// path's DistanceToEnd value.
    /// </summary>
    public float DistToEndLap()
    {
        float dist = 0;
        if (currentPathWaypoint == 0)
            dist = path.GetLenghtPath() + Vector3.Distance(transform.position, path.waypoints[0].transform.position);
        else
            dist = path.DistanceToEnd(currentPathWaypoint) - distPathNext;
        return dist;
    }

    public float DistToStartLap()
    {
        return path.DistanceToStart(currentPathWaypoint) - distPathNext;
    }

    /// <summary>
    /// Bends dirMoveVector away from, or toward, nearby obstacles that lie in a corridor ahead of
    /// the car.
    /// </summary>
    public Vector3 Avoid(Vector3 dirMoveVector)
    {
        if ( neighbors == null )
            return dirMoveVector;

        for ( int i = 0; i < neighbors.Count; ++i )
        {
            Obstacle obstacle = neighbors[i];

            if ( obstacle == curObstacle || !obstacle.active)
                continue;

            if (obstacle == null)
            {
                neighbors.Remove(obstacle);
            } else
            {
                Vector3 AVelocity = transform.forward;
                Vector3 relative = obstacle.GetPosition - transform.position;

                // Cars, obstacles with isPositive false, and isPositive obstacles each have their
                // own difficulty-scaled look-ahead range.
                if (obstacle is Car)
                    _avoidDistance = this._aiAvoidCarsDistance;
                else if (!obstacle.isPositive)
                    _avoidDistance = this._aiAvoidObstacleDistance;
                else
                    _avoidDistance = this._aiArriveObstacleDistance;

                // Obstacles whose surface lies beyond that range are skipped, and the positive dot
                // below keeps only those ahead of the car.
                if (relative.magnitude - obstacle.GetRadius > _avoidDistance)
                    continue;

                float dot = Vector3.Dot(relative, AVelocity);

                if (dot > 0)
                {
                
                    // Projecting the offset onto a forward ray of length _avoidDistance splits it
                    // into a distance along the ray and a sideways gap. The obstacle is in the way
                    // when the gap is less than both radii added and it lies within the ray.
                    Vector3 AUnit = AVelocity * _avoidDistance;
                    Vector3 BProjOnAUnit = Vector3.Project(relative, AUnit);
                    float DistB = (BProjOnAUnit - relative).magnitude;
                    float distA = BProjOnAUnit.magnitude;
                    float distAUnit = AUnit.magnitude;

                    if (DistB < obstacle.GetRadius + curObstacle.GetRadius && distA < distAUnit)
                    {
                        Debug.DrawLine(transform.position + Vector3.up, obstacle.GetPosition + Vector3.up, Color.magenta);

                        // local.x is positive when the obstacle is to the car's right.
                        Vector3 local = transform.InverseTransformPoint(obstacle.GetPosition).normalized;


                        // With isPositive false the angle takes the sign of -local.x, so an
                        // obstacle on the right gives a negative x change and the car turns left,
                        // away from it. isPositive obstacles use local.x and pull the car toward
                        // them. The angle is the power value in radians.
                        if (!obstacle.isPositive)
                        {
                            float sin = Mathf.Sin(_aiAvoidObstaclePower * Mathf.Sign(-local.x));
                            float cos = Mathf.Cos(_aiAvoidObstaclePower * Mathf.Sign(-local.x));
                            dirMoveVector.x = cos * dirMoveVector.x + sin * dirMoveVector.z;
                            dirMoveVector.z = cos * dirMoveVector.z - sin * dirMoveVector.x;
                        }
                        else
                        {
                            float sin = Mathf.Sin(_aiArriveObstaclePower * Mathf.Sign(local.x));
                            float cos = Mathf.Cos(_aiArriveObstaclePower * Mathf.Sign(local.x));
                            dirMoveVector.x = cos * dirMoveVector.x + sin * dirMoveVector.z;
                            dirMoveVector.z = cos * dirMoveVector.z - sin * dirMoveVector.x;                            
                        }

                    }
                }
            }
        }

        return dirMoveVector;
    }

    Vector3 carPathPos;

    /// <summary>
    /// Returns the desired move: x and z are the smoothed, normalized steering direction, and y is
    /// throttle from 0 to 1.
    /// </summary>
    public Vector3 NavigateTowardsWaypoint()
    {
        // A point ahead along the velocity; for example 20 units/s, fixedDeltaTime 0.02 and follow
        // power 2 place it 0.8 units ahead.
        carPosition = car._transform.position + car._rigidbody.velocity * Time.fixedDeltaTime * _aiPathFollowPower;

        _moveVector.z = 1;

        // Look-ahead grows from the minimum to the maximum as speed goes from 0 to 8000, with
        // speed capped at maxSpeed.
        curFollowDist = Mathf.Lerp(_aiPathFollowMinDistance, _aiPathFollowMaxDistance, Mathf.Clamp( car.GetSpeed(), 0, car.maxSpeed) / 8000f);

        // relativeCarPosition still holds the previous pass's projection here. The predicted
        // point's offset from it, up to 8 units, pulls the look-ahead back toward the minimum, so
        // 4 units off the path halves the gap to it.
        curFollowDist = Mathf.Clamp(Mathf.Lerp(curFollowDist, _aiPathFollowMinDistance, Mathf.Clamp( Vector3.Distance( relativeCarPosition, carPosition), 0, 8) / 8f), _aiPathFollowMinDistance, _aiPathFollowMaxDistance);


        // The real position is projected onto the segment ending at currentPathAIWaypoint, and
        // that result drives waypoint arrival and checkpoints.
        relativePathWaypointPosition = VectorsUtils.ProjectPointLine(car._transform.position, path.WaypointPosition(path.PreWaypoint(currentPathAIWaypoint)), path.WaypointPosition(currentPathAIWaypoint));

        // Uses the previous pass's currentAIWaypoint, because that index is reset only after this
        // projection.
        relativePathAIWaypointPosition = VectorsUtils.ProjectPointLine(carPosition, path.WaypointPosition(path.PreWaypoint(currentAIWaypoint)), path.WaypointPosition(currentAIWaypoint));

        relativeCarPosition = VectorsUtils.ProjectPointLine(carPosition, path.WaypointPosition(path.PreWaypoint(currentCarWaypoint)), path.WaypointPosition(currentCarWaypoint));

        relativeCarPositionWrongWay = VectorsUtils.ProjectPointLine(car._transform.position, path.WaypointPosition(path.PreWaypoint(wrongWayWaypoint)), path.WaypointPosition(wrongWayWaypoint));


        // The look-ahead starts one waypoint past currentPathAIWaypoint, and temDist is what
        // remains of the predicted projection's segment. The rest of the follow distance,
        // |curFollowDist - temDist|, goes with the next two waypoints to
        // MiddlePositionBeetwenTwoPoint to place the target; for example, follow 15 with 5 left
        // gives 10.
        currentAIWaypoint = currentPathAIWaypoint;
        temDist = Vector3.Distance(relativePathAIWaypointPosition, path.WaypointPosition(currentAIWaypoint));
        currentAIWaypoint = path.NextWaypoint(currentAIWaypoint);

        relativeAIWaypointPosition = VectorsUtils.MiddlePositionBeetwenTwoPoint(Mathf.Abs(curFollowDist - Mathf.Abs(temDist)), path.WaypointPosition(currentAIWaypoint), path.WaypointPosition(path.NextWaypoint(currentAIWaypoint)));


        _pathSide = Vector3.Cross(carPosition - relativeCarPosition, relativeCarPosition - relativePathAIWaypointPosition);

        // Sums the offset to the look-ahead target with a pull toward the path: the predicted
        // projection is moved opposite the predicted point's sideways offset, scaled by follow
        // power times 0.1. The later normalize keeps only the direction, so these sizes just
        // weight the two parts.
        _dirMoveVector = relativeAIWaypointPosition - car._transform.position;
        _dirMoveVector += relativeCarPosition - (carPosition - relativeCarPosition) * _aiPathFollowPower * 0.1f - car._transform.position;
        Debug.DrawLine(car._transform.position, relativePathWaypointPosition, Color.blue);
        Debug.DrawLine(car._transform.position, relativeCarPositionWrongWay, Color.red);

        // Each distance runs from a projection to an end of its segment; under 1.1 units counts as
        // reaching that end.
        distPathNext = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(currentPathWaypoint));
        distPathPre = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(path.PreWaypoint(currentPathWaypoint)));

        distPathAINext = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(currentPathAIWaypoint));
        distPathAIPre = Vector3.Distance(relativePathWaypointPosition, path.WaypointPosition(path.PreWaypoint(currentPathAIWaypoint)));


        distCarNext = Vector3.Distance(relativeCarPosition, path.WaypointPosition(currentCarWaypoint));
        distCarPre = Vector3.Distance(relativeCarPosition, path.WaypointPosition(path.PreWaypoint(currentCarWaypoint)));

        distWrongWayNext = Vector3.Distance(relativeCarPositionWrongWay, path.WaypointPosition(wrongWayWaypoint));
        distWrongWayPre = Vector3.Distance(relativeCarPositionWrongWay, path.WaypointPosition(path.PreWaypoint(wrongWayWaypoint)));

        // wrongWayWaypoint steps forward near its segment's end and back near its start, so it
        // keeps up with a car driving either way.
        if (distWrongWayNext < 1.1f)
            wrongWayWaypoint = path.NextWaypoint(wrongWayWaypoint);
        else if (distWrongWayPre < 1.1f)
            wrongWayWaypoint = path.PreWaypoint(wrongWayWaypoint);

        // Using the projection's height makes distToPath a horizontal distance.
        carPathPos = new Vector3(car._transform.position.x, relativeCarPositionWrongWay.y, car._transform.position.z);
        float distToPath = Vector3.Distance(carPathPos, relativeCarPositionWrongWay);

        // A dot below -0.3 means the car faces more than about 107 degrees away. Ten or more units
        // from the path, facing away from the path is wrong way. Nearer than that, it is wrong way
        // when facing away from the path while wrongWayWaypoint is behind currentPathWaypoint, or
        // when facing against the segment's direction.
        bool wrongWay = false;
        if (distToPath >= 10 && Vector3.Dot(car._transform.forward, (relativeCarPositionWrongWay - carPathPos).normalized) < -0.3f)
            wrongWay = true;
        else if (distToPath <= 10 && wrongWayWaypoint < currentPathWaypoint && Vector3.Dot(car._transform.forward, (relativeCarPositionWrongWay - carPathPos).normalized) < -0.3f)
            wrongWay = true;
        else if (distToPath <= 10 && Vector3.Dot(car._transform.forward, (path.WaypointPosition(wrongWayWaypoint) - path.WaypointPosition(path.PreWaypoint(wrongWayWaypoint))).normalized) < -0.3f)
            wrongWay = true;

        // One of the two events fires on every processed frame, not only when the state changes.
        if (wrongWay)
        {
            if (OnWrongWay != null)
                OnWrongWay(this, EventArgs.Empty);
        }
        else if (OnRightWay != null)
            OnRightWay(this, EventArgs.Empty);

        if (distCarNext < 1.1f)
        {            
            currentCarWaypoint = path.NextWaypoint(currentCarWaypoint);
        }

        
        // Reaching the end of the real-position segment moves progress there and fires
        // OnCheckPoint if that waypoint is ahead of progress or is waypoint 0. The segment then
        // advances and the help timer restarts.
        if (distPathAINext < 1.1f)
        {
            if (currentPathWaypoint < currentPathAIWaypoint || currentPathAIWaypoint == 0)
            {
                currentPathWaypoint = currentPathAIWaypoint;
                if (OnCheckPoint != null)
                    OnCheckPoint(this);
            }
            currentPathAIWaypoint = path.NextWaypoint(currentPathAIWaypoint);
            _helpTimer = 0;
        }

        // For the player only: if the car is nearer the look-ahead waypoint than to its own
        // projection, every index moves to currentPathAIWaypoint, advanced one further when it is
        // not ahead of progress, and a checkpoint is raised.
        if (isPlayer && Vector3.Distance(car.GetPosition, path.WaypointPosition(currentAIWaypoint)) < Vector3.Distance(car.GetPosition, relativePathWaypointPosition))
        {
            if (currentPathWaypoint < currentPathAIWaypoint || currentPathAIWaypoint == 0)
            {
                currentPathWaypoint = currentPathAIWaypoint;

            }
            else
            {
                currentPathAIWaypoint = path.NextWaypoint(currentPathAIWaypoint);
            }

            currentPathWaypoint = currentPathAIWaypoint;
            wrongWayWaypoint = currentPathAIWaypoint;
            currentCarWaypoint = currentPathAIWaypoint;
            racer.checkPointNum = currentPathAIWaypoint - 1;
            if (OnCheckPoint != null)
                OnCheckPoint(this);
            _helpTimer = 0;
        }

        _dirMoveVector = Avoid(_dirMoveVector);
        _dirMoveVector = _dirMoveVector.normalized;

        // Blending at Time.deltaTime * 6 smooths turns; at 60 frames per second about a tenth of
        // the gap closes per pass.
        _wantedDirMoveVector = Vector3.Lerp(_wantedDirMoveVector, _dirMoveVector, Time.deltaTime * 6f);

        // Angle to the wanted direction scaled to 0..1. Above the dashing threshold it is
        // subtracted from throttle, so a 90 degree turn gives 0.5 and throttle 0.5.
        _rotatePowerABS = Vector3.Angle(car._transform.forward, _wantedDirMoveVector) / 180;

        if (_rotatePowerABS > _aiDashingDriver)
            return new Vector3(_wantedDirMoveVector.x, Mathf.Clamp( _moveVector.z - _rotatePowerABS, 0f, 1f), _wantedDirMoveVector.z);
        else
            return new Vector3(_wantedDirMoveVector.x, _moveVector.z, _wantedDirMoveVector.z);
    }

    

    /// <summary>
    /// Draws the path in the editor 2 units above the waypoints; no line joins the last waypoint
    /// back to the first.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (path == null || path.waypoints.Count < 2)
            return;
        
        for (int i = 1; i < path.waypoints.Count; i++)
        {
            Gizmos.DrawLine(path.waypoints[i - 1].transform.position + Vector3.up * 2, path.waypoints[i].transform.position + Vector3.up * 2);

        }
    }
}
