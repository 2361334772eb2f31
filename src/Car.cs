/*
 * Simulates a physics-driven race car on a Rigidbody. Update raycasts for the road and eases grip
 * toward the current surface. FixedUpdate turns the stored move vector into steering torque, drive
 * or nitro force, sideways grip, downforce and skidmarks. Collisions and Hit either pass damage to
 * the destructible body or, below a health threshold, explode the car and freeze its physics until
 * the factory-restore callback turns it back on. Other code steers through SetMoveVector and
 * listens through the public Action events. Update and FixedUpdate use fields that Init sets, so
 * Init has to run first.
 */
using UnityEngine;
using System.Collections.Generic;
using galveLix;

public class Car : ObstacleRigid
{
	[HideInInspector]
	public Racer racer = null;

    [HideInInspector]
    public float robustness = 1.0f;
    [HideInInspector]
    public float acceleration = 30.0f;
    [HideInInspector]
    public float torqueAcceleration = 30.0f;
    [HideInInspector]
    public float torqueSpeed = 20.0f;
    // grip on the road
    [HideInInspector]
    public float traction = 1.0f;
    /// <summary>
    /// Multiplier on sideways grip: 1 when not sliding, 0.25 to 1 while sliding. It also drives the
    /// slip braking force, which scales with 1 minus this value.
    /// </summary>
    private float skidTraction = 1;
    // Distance until car leaves the ground
    public float suspensionDist = 3.0f;

    [HideInInspector]
    public Color curSkidmarkColor = Color.black;
    /// <summary>
    /// Position of the skidmark anchor when marks were last laid; new marks need
    /// SKIDMARKS_MIN_DISTANCE from it.
    /// </summary>
    private Vector3 _lastSkidMarkPosition = Vector3.zero;
    /// <summary>
    /// Rate at which curSurfaceTraction eases toward the surface's traction; SetSurface recomputes
    /// it on each change of surface.
    /// </summary>
    public float calcSurfaceViscosity = 1.0f;
    // minimum velocity for skidmarks to spawn
    [HideInInspector]
    public float curSkidmarksMinVelocity = 0.5f;

    public CarSlot carslot;

    public System.Action<Car, Vector3> OnHit;
    public System.Action<Car> OnDestroy;
    public System.Action<Car> OnRestore;
    public System.Action<bool> OnNitro;
    public System.Action OnSlowDown;
    public System.Action OnRepair;
    public System.Action OnOil;
    public System.Action OnHelpMe;
    public System.Action<bool> OnAddBooster;
    public System.Action<bool, float> OnGround;
    public System.Action<float> OnAir;
    public System.Action<galveLix.BoosterAction, bool> OnBoosterAction;

    /// <summary>
    /// Maps a booster title to the race time after which that title becomes available again.
    /// </summary>
    private Dictionary<string, float> boosters = new Dictionary<string, float>();

    DestructibleVehicle destructibleVehicle= null;

    /// <summary>
    /// After this many seconds tipped over in the air, OnHelpMe fires; _helpMeTimer counts toward
    /// it.
    /// </summary>
    private float _helpMeTime = 2.0f;
    private float _helpMeTimer = 0;

    public string name;

	public bool isDestroyed = false;
	[HideInInspector]
    
    public float maxSpeed = 0.0f;
    /// <summary>
    /// Speed cap recomputed on every grounded physics step from handling and surface grip; it
    /// clamps speed and tapers acceleration.
    /// </summary>
    public float _curMaxSpeed = 0.0f;
	[HideInInspector]
    public Vector3 blank = Vector3.zero;
    private Vector3 _moveVector = Vector3.zero;
    private Vector3 _moveVectorForTorque = Vector3.zero;
    /// <summary>
    /// Input multiplier from 0 to 1: SlowDown sets it to 0 and Update regenerates it toward 1.
    /// </summary>
    private float _slowDown = 1; public float GetSlowDown () { return _slowDown; } 
    public bool _onGround = false;
    public Vector3 _blank = Vector3.zero;
    private Vector3 _lastVelocity = Vector3.zero;
    /// <summary>
    /// Local-space velocity from the last grounded step; its x is then rescaled into the sideways
    /// grip force.
    /// </summary>
    public Vector3 _fD = Vector3.zero;
    private Vector3 _fR = Vector3.zero;
    private float _mass = 0;
    [HideInInspector]
	public Transform _transform = null;
    public Vector3 _forward;
	[HideInInspector]
    public RaycastHit hit = new RaycastHit();
    private Skidmarks _globalSkidmarks = null;
    /// <summary>
    /// Index per anchor returned by AddSkidMark and passed back to extend the same strip; -1 starts
    /// a new strip.
    /// </summary>
    private int[] lastSkidmarkIndices;
    private Transform _skidmarkTransform = null;
    private Transform[] skidmarksTransform = null;
    private float _curSpeed = 0;
    private float _curSpeedClamped = 0;
    private float _lastSpeed = 0;
    private Vector3 _lastTransformPosition = Vector3.zero;
    /// <summary>
    /// Previous position minus current position, which is the negated displacement of the last
    /// physics step.
    /// </summary>
    public Vector3 _dirVelFromUpdate = Vector3.zero;
    private float _blankAccelLerp = 0;
    public float blankDot = 0;
    private float _torque = 0;
    private Vector3 _rigidBodyVelocityFromUpdate = Vector3.zero;
    private Vector3 _lastRigidBodyVelocity = Vector3.zero;
    private float _distFromGround = 0;
    private RoadSurface surface = null;
    public float curSurfaceTraction = 0; // current
    private float _angle360 = 0.0f;
    private float _accelArrive = 0;
    // NITROUS
    public bool isNitro = false;
    private float _nitroArrive = 0;
    /// <summary>
    /// Nitro charges, clamped to 0..CAR_NITRO_COUNT; each NitroStart spends one.
    /// </summary>
    public float _curNitro = 0;
    /// <summary>
    /// Seconds of nitro left; the nitro force fades in proportion to this value.
    /// </summary>
    public float _delayNitro = 0;
    private AI _ai = null;
    private galveLix.BoosterAction _boosterAction = null;

	public void Init()
	{
		_curNitro = 0;
		_mass = GetComponent<Rigidbody>().mass;
		_transform = transform;
        // Each child of this anchor is one wheel point that lays its own skidmark strip.
        _skidmarkTransform = _transform.Find("SkidmarksTransform");
        if (_skidmarkTransform != null)
		{
            skidmarksTransform = new Transform[_skidmarkTransform.childCount];
            for (int i= 0; i<_skidmarkTransform.childCount; i++){
               skidmarksTransform[i]= _skidmarkTransform.GetChild(i);
            }

            // The index array exists only when the global skidmark manager is found; later loops
            // check _globalSkidmarks before they touch it.
            _globalSkidmarks = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
			if (_globalSkidmarks != null)
                lastSkidmarkIndices = new int[skidmarksTransform.Length];
		}

        Transform body = _transform.Find("Body");
        destructibleVehicle = body.GetComponent<DestructibleVehicle>();

        // Mass comes from the body's weight and replaces the Rigidbody's own value.
        _rigidbody.mass = destructibleVehicle.weight;    
        _rigidbody.centerOfMass = Vector3.zero + Vector3.up * 0.30f + Vector3.forward * 0.0f;
        _rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;

        // Starts with nitro off and sends OnNitro(false) to listeners.
        NitroEnd();
	}

    public AI GetAI()
    {
        if(_ai == null)
        {
            _ai = GetComponent<AI>();
        }

        return _ai;
    }

    /// <summary>
    /// One-second cooldown per title in race time. Example: a first call at 10.0 stores 11.0 and
    /// returns true; a call at 10.5 returns false; a call at 11.2 returns true and stores 12.2.
    /// </summary>
    public bool isBoosterAvailable(string title)
    {
        if (!boosters.ContainsKey(title))
        {
            boosters.Add(title, racer.allRaceTime + 1);
            return true;
        }

        if(boosters[title] < racer.allRaceTime)
        {
            boosters[title] = racer.allRaceTime + 1;
            return true;
        }

        return false;
    }

    public void AdjNitro(float value)
    {
        _curNitro += value;
        _curNitro = Mathf.Clamp(_curNitro, 0, GlobalSettings.CAR_NITRO_COUNT);
    }

    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();
        Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position + _rigidbody.centerOfMass, 0.1f);
    }

    /// <summary>
    /// Callers decide whether a charge exists; AdjNitro(-1) clamps at zero, so starting with no
    /// charge still runs the timer.
    /// </summary>
    public void NitroStart()
    {
        if (OnNitro != null)
        {
            OnNitro(true);
        }

		isNitro = true;
        _delayNitro = GlobalSettings.CAR_NITRO_TIME;
        AdjNitro (-1f);
    }
    public void NitroEnd()
    {
        if (OnNitro != null)
        {
            OnNitro(false);
        }

		isNitro = false;
    }

    public float GetDistFromGround()
    {
        return _distFromGround;
    }

    /// <summary>
    /// A repeat of the same surface is ignored. On a switch, viscosity becomes new squared divided
    /// by old. Example: old 2, new 4 gives 4/2*4 = 8. The first surface leaves viscosity unchanged.
    /// </summary>
    public void SetSurface(RoadSurface surf)
    {
        if (surface != null)
        {
           if(surface == surf)
            {
                return;
            }

            calcSurfaceViscosity = surf.viscosity / surface.viscosity * surf.viscosity;
        }

        surface = surf;
    }

    public RoadSurface GetSurface()
    {
        return surface;
    }

    void Update()
    {
        if(isDestroyed)
        {
            return;
        }

		if(surface != null)
        {
            // Grip eases toward the surface value instead of jumping, at a rate of
            // calcSurfaceViscosity per second.
            curSurfaceTraction = Mathf.Lerp(curSurfaceTraction, surface.traction, Time.deltaTime * calcSurfaceViscosity);
		}

        CheckGround();

        // Regenerates input strength; from 0 it reaches full after 1/CAR_SPEED_REGENERATION_SPEED
        // seconds.
        _slowDown = Mathf.Clamp01(_slowDown + Time.deltaTime * GlobalSettings.CAR_SPEED_REGENERATION_SPEED);
    }

    void FixedUpdate()
    {
        if(isDestroyed)
        {
            return;
        }

        _rigidbody.WakeUp();
        _dirVelFromUpdate = _lastTransformPosition - _transform.position;
        _rigidBodyVelocityFromUpdate = _lastRigidBodyVelocity - GetComponent<Rigidbody>().velocity;
        Vector3 localV = GetComponent<Rigidbody>().velocity;
        float fastModificator = Vector3.Dot(_transform.forward, localV);
        // The dot product is not normalised, so speed grows with the square of forward velocity
        // and is negative in reverse. Example: 5 straight ahead gives 5*10*5 = 250.
        _curSpeed = localV.magnitude * 10.0f * fastModificator;
        // Uses _curMaxSpeed from the previous grounded step, because the cap is recomputed further
        // down.
        _curSpeedClamped = Mathf.Clamp(localV.magnitude * 10.0f * fastModificator, 0, _curMaxSpeed);
        _forward = _transform.forward;
        _forward.y = 0.0f;
        _blank = Vector3.zero;
        blankDot = 0.0f;
        // Without nitro, charge refills at one per CAR_NITRO_REGENERATION_TIME seconds.
        // Acceleration tapers linearly within 500 of the cap. Example: cap 1000 and speed 800 give
        // 200/500 = 0.4.
        if (!isNitro)
        {
            AdjNitro(Time.deltaTime / GlobalSettings.CAR_NITRO_REGENERATION_TIME);
            _accelArrive = 1.0f;
            float fastTest = _curMaxSpeed - _curSpeedClamped;
            if(fastTest < 500){
                _accelArrive = fastTest / 500;
            }
        }else{
            _delayNitro -= Time.deltaTime;
            // When nitro runs out, the step returns early and skips torque, forces and the stored
            // last-step values.
            if(_delayNitro <= 0)
            {
                NitroEnd();
                return;
            }
            _nitroArrive = 1.0f;
            // Nitro aims at twice the cap and tapers within 100 of it. Example: cap 600 and speed
            // 1150 give 50/100 = 0.5.
            float fastTest = Mathf.Clamp(_curMaxSpeed * 2 - _curSpeed, 0, _curMaxSpeed * 2);
            if(fastTest < 100){
                _nitroArrive = fastTest / 100;
            }
        }
        _moveVectorForTorque = _moveVector;
        _moveVectorForTorque.y = 0;
        // torque rotation of rigidbody
        if (_moveVector.magnitude > 0)
        {
            // Leads the heading by rotating forward around the spin axis in proportion to the
            // current spin. This brakes steering before it overshoots.
            Vector3 _torqueDirectionfG = Quaternion.AngleAxis(_rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * 200 / torqueAcceleration, _rigidbody.angularVelocity) * _forward;
            // Signed angle around world up from the predicted heading to the input direction; the
            // transform round trip leaves the input vector unchanged.
            float angle = VectorsUtils.Angle180(_torqueDirectionfG, _transform.TransformDirection(_transform.InverseTransformDirection(_moveVectorForTorque)), Vector3.up);
            // Below 5 degrees, torque is proportional (angle/12); otherwise it is full strength by
            // sign. In the air it is a tenth. Example: torqueAcceleration 30, mass 1000, grounded,
            // 3 degrees gives 3*1000*0.25 = 750.
            if (Mathf.Abs(angle) < 5.0f)
            {
                if (_onGround)
                    _torque = ((torqueAcceleration / 10.0f) * _rigidbody.mass) * (angle / 12f);
                else
                    _torque = (((torqueAcceleration / 10.0f) / 10.0f) * _rigidbody.mass) * (angle / 12f);
            }
            else
            {
                if (_onGround)
                    _torque = ((torqueAcceleration / 10.0f) * _rigidbody.mass) * Mathf.Sign(angle);
                else
                    _torque = (((torqueAcceleration / 10.0f) / 10.0f) * _rigidbody.mass) * Mathf.Sign(angle);
            }
            _rigidbody.AddTorque(-_transform.up * _torque);
        }

        // ground mechanics..
        if (_onGround)
        {
            Stabilize(6.6f, 12f);
            // Cap is maxSpeed times the mean of normalised handling and surface grip. Example:
            // handling 5 of 10 and surface 0.8 give 0.65 of maxSpeed.
            _curMaxSpeed = Mathf.Clamp((maxSpeed * ((traction / GlobalSettings.UPGRADE_MAX_HANDLING + curSurfaceTraction) / 2f)), 0f, maxSpeed);
            _rigidbody.angularDrag = 0.15f;

            if (!isNitro)
            {
                if (_lastVelocity.sqrMagnitude > 0){
                    // Drive force along forward, scaled by throttle and by how upright the car is.
                    // It is skipped until a grounded step has stored a nonzero local velocity.
                    _rigidbody.AddForce(((Vector3.Dot(Vector3.up, _transform.up) * _transform.forward) * _moveVector.y) * ( Mathf.Clamp(acceleration * _accelArrive * ((traction / GlobalSettings.UPGRADE_MAX_HANDLING + curSurfaceTraction) / 2f), 0.0f, acceleration)), ForceMode.Acceleration);
                }
                // Coasting drag against the previous forward local speed: zero at full throttle,
                // twice the speed at zero throttle.
                _rigidbody.AddForce((Vector3.Dot(Vector3.up, _transform.up) * _transform.forward) * ((-_fD.z) * (2.0f * (1 - _moveVector.y))), ForceMode.Acceleration);
            }else{
                if(_lastVelocity.sqrMagnitude > 0)
                {
                    // Nitro force of up to five times acceleration, independent of throttle,
                    // fading as the remaining nitro time runs down.
                    _rigidbody.AddForce(_transform.forward * Mathf.Clamp(acceleration * 5 * _nitroArrive * ((traction / GlobalSettings.UPGRADE_MAX_HANDLING + curSurfaceTraction) / 2f), 0.0f, acceleration * 5) * (_delayNitro/GlobalSettings.CAR_NITRO_TIME), ForceMode.Acceleration);
                }
            }
            // Slip braking: zero when not sliding (skidTraction 1); applied as plain force, so it
            // depends on mass.
            _rigidbody.AddForce((Vector3.Dot(Vector3.up, _transform.up) * _transform.forward) * ((-(_fD.z * 1.0f)) * ((1.0f - skidTraction) * 30)));
            _fD = _transform.InverseTransformDirection (_rigidbody.velocity);
            _blank = _fD - _lastVelocity;
            if(Mathf.Abs(_blank.z) < 0.3f)
            {
                _blank.z = 0.0f;
            }
            _lastVelocity = _fD;
            // Sideways grip opposes lateral velocity, scaled by handling, slip, surface grip/10
            // and mass; the force is applied along right further down.
            _fD.x *= -traction * skidTraction;
            _fD.x *= (curSurfaceTraction / 10f * _rigidbody.mass);
            _fD.y = 0;
            // sliping.. / skidmarks..
            if( Mathf.Abs(_lastVelocity.x) > Mathf.Abs(_lastVelocity.z * curSkidmarksMinVelocity) )
            {
                // Example: traction 2 and |x| 3 give |2-3|/2 = 0.5 grip.
                skidTraction = Mathf.Clamp( Mathf.Abs(traction - Mathf.Abs(_lastVelocity.x)) / traction, 0.25f, 1);
				if(surface != null && surface.skidmarksColor.a > 0.01f && _globalSkidmarks != null)
				{
					if( (_lastSkidMarkPosition - _skidmarkTransform.position).magnitude >= GlobalSettings.SKIDMARKS_MIN_DISTANCE )
					{
                        for (int i = 0; i < skidmarksTransform.Length; i++)
                        {
                            // Marks are placed where each anchor will be after this step, and each
                            // continues its own strip.
                            lastSkidmarkIndices[i] = _globalSkidmarks.AddSkidMark(skidmarksTransform[i].position + _rigidbody.velocity * Time.deltaTime, this.hit.normal, curSkidmarkColor, GlobalSettings.SKIDMARKS_MARK_WIDTH, lastSkidmarkIndices[i]);
                        }
                        _lastSkidMarkPosition = _skidmarkTransform.position;
					}
                }
            }else{
                // Grip is restored and strips are broken, so the next slide starts new marks.
                skidTraction = 1.0f;
                if (_globalSkidmarks != null)
                {
                    for (int i = 0; i < skidmarksTransform.Length; i++)
                    {
                        lastSkidmarkIndices[i] = -1;
                    }
                }
            }
            _rigidbody.AddForce( Vector3.Dot(Vector3.up, _transform.up) * _transform.right * _fD.x);
            blankDot = Vector3.Dot(_transform.right, _dirVelFromUpdate);
        }
        else
        {
            // In the air, steadier settings level the car toward world up.
            Stabilize(10.0f, 15.0f);
            _rigidbody.angularDrag = 0.15f;

            if (_globalSkidmarks != null)
            {
                for (int i = 0; i < skidmarksTransform.Length; i++)
                {
                    lastSkidmarkIndices[i] = -1;
                }
            }

            // A dot below 0.6 means the car's up is tilted more than about 53 degrees from
            // vertical.
            if (Vector3.Dot(_transform.up, Vector3.up) < 0.6f)
            {
                _helpMeTimer += Time.deltaTime;
                if(_helpMeTimer >= _helpMeTime)
                {
                    OnGround -= OnAirHandler;
                    _onGround = false;
                    if (OnHelpMe != null)
                    {
                        OnHelpMe();
                        // The negative reset makes the next OnHelpMe wait twice as long; without a
                        // listener the timer is not reset.
                        _helpMeTimer = -_helpMeTime;
                    }
                }
            }
            else{
                _helpMeTimer = 0;
            }
        }

		// special forces..
		if(_onGround)
        {
			// Grounded downforce grows with the speed fraction. The world-vertical term runs from
			// -1 at rest to +2 at UPGRADE_MAX_SPEED.
			_rigidbody.AddForce(_transform.up * -3.0f * (_curSpeedClamped / GlobalSettings.UPGRADE_MAX_SPEED), ForceMode.Acceleration);
            _rigidbody.AddForce(Vector3.up * (-1f + 3f * (_curSpeedClamped / GlobalSettings.UPGRADE_MAX_SPEED)), ForceMode.Acceleration);
        }else{
            // Extra downward acceleration in the air shortens jumps.
            _rigidbody.AddForce(Vector3.up * -30, ForceMode.Acceleration);
        }

		// Stored for the next step's deltas.
		_lastSpeed = _curSpeedClamped;
        _lastRigidBodyVelocity = GetComponent<Rigidbody>().velocity;
        _lastTransformPosition = _transform.position;
    }

    public void ActivateActionBooster()
    {
        if (isDestroyed || _boosterAction.isActivated)
            return;

        // On the last use, the AI behaviour is switched off before activation.
        if (_boosterAction.count == 1)
        {
            AIBehaviour aiBehaviour = gameObject.GetComponent<AIBehaviour>();
            if (aiBehaviour != null)
            {
                aiBehaviour.deactivate();
            }
        }

        _boosterAction.activate(this, null);
    }

    public BoosterAction actionBooster
    {
        get
        {
            return _boosterAction;
        }
    }

    private void OnAirHandler(bool onGround, float time)
    {
        if (!onGround && OnAir != null)
            OnAir(time);
    }

    /// <summary>
    /// Takes a pooled instance with the quantity given by the factory. Non-player racers also get a
    /// matching AI behaviour, which starts immediately.
    /// </summary>
    public void AddActionBooster(string name)
    {
        GameObject go = branoren.ObjectPool.getInstance(name, false);
        _boosterAction = go.GetComponent<BoosterAction>();
        _boosterAction.count = ActionFactory.getBoosterQuantity(name);

        // add AI Behaviour
        if(racer.ai.isPlayer == false)
        {
            AIBehaviour aiBehaviour = gameObject.AddComponent(ActionFactory.getBoosterAIBehaviour(name)) as galveLix.AIBehaviour;
            aiBehaviour.activate(this);
        }

        if (OnBoosterAction != null)
        {
            OnBoosterAction(_boosterAction, false);
        }

        if (OnAddBooster != null)
        {
			OnAddBooster(true);
		}
    }

    public void RemoveActionBooster()
    {
        // Counts down uses; at the last one the reference is cleared and listeners receive null.
        if (_boosterAction.count > 1) {
            _boosterAction.count--;
            if (OnBoosterAction != null)
            {
                OnBoosterAction(_boosterAction, true);
            }
        } else {
            _boosterAction = null; // remove booster
            if (OnBoosterAction != null)
            {
                OnBoosterAction(_boosterAction, false);
            }
        }
    }

    public void AdjHealth(int val)
    {
        destructibleVehicle.restore(val);
        if (OnRepair != null)
        {
            OnRepair();
        }
    }

    public void Oil(RoadSurface surface)
    {
        // Goes through SetSurface, so viscosity is recomputed for the oil surface.
        SetSurface(surface);
        if (OnOil != null)
        {
            OnOil();
        }
    }

    public void SlowDown()
    {
        if (_boosterAction is ShieldAction && _boosterAction.isActivated)
            return;

        NitroEnd();
        // Zero takes effect at the next SetMoveVector, and the input then regenerates in Update.
        _slowDown = 0.0f;
        if (OnSlowDown != null)
        {
            OnSlowDown();
        }
    }

    public int GetHealth()
    {
        return destructibleVehicle.health;
    }

    public int GetMaxHealth()
    {
        return destructibleVehicle.maxHealth;
    }

    public override void OnCollisionEnter(Collision collision)
    {
        base.OnCollisionEnter(collision);

        // Direction is impulse/100 plus an upward kick of 0.6 to 0.8 of its size, clamped to 30.
        // Example: a sideways impulse of 1000 gives a magnitude of roughly 9.2 to 12.8.
        Vector3 direction = Vector3.ClampMagnitude(Vector3.up * (collision.impulse / 100).magnitude * Random.Range(0.6f, 0.8f) + (collision.impulse / 100) * Random.Range(0.7f, 1.0f), 30.0f);
        if (_boosterAction is ElectricRayAction && _boosterAction.isActivated)
        {
            Collider col = collision.collider;
            if (col.CompareTag("Car") || col.CompareTag("Obstacle"))
            {
                (_boosterAction as ElectricRayAction).discharge(col.GetComponent<Obstacle>(), collision.contacts[0].point, direction);
            }
        }

        // The first contact point is the hit location.
        Hit(collision.contacts[0].point, direction);
    }

    public void Hit(Vector3 point, Vector3 direction)
    {
        if (_boosterAction != null && _boosterAction is ShieldAction && _boosterAction.isActivated)
            return;

        float comparationValue = direction.magnitude;

        // global lerp (hp lose)
        if (comparationValue < GlobalSettings.CAR_MIN_DAMAGE_POWER)
            return;
        float clamped = Mathf.Clamp(comparationValue, GlobalSettings.CAR_MIN_DAMAGE_POWER, GlobalSettings.CAR_MAX_DAMAGE_POWER);
        // Damage goes from 1 to 13 by strength fraction times (1 - robustness). Example: max 30,
        // strength 15 and robustness 0.5 give t 0.25 and damage 4; robustness 1 always gives 1.
        float dmgFloat = Mathf.Lerp(1, 13, clamped / GlobalSettings.CAR_MAX_DAMAGE_POWER * (1.0f - robustness));
        int dmgInt = Mathf.RoundToInt(dmgFloat);

        int healthLeft = destructibleVehicle.health - dmgInt;
        // Health below 45% of max explodes the car instead. Example: max 100 gives 45, so 48 minus
        // 4 explodes.
        int minHp = Mathf.RoundToInt(destructibleVehicle.maxHealth * 0.45f);

        if ( healthLeft < minHp && !isDestroyed)
        {
            // Subscribed here and removed in onFactoryRestore, so each explosion holds one pair of
            // handlers.
            destructibleVehicle.onExplodeCompleteEvent += onExplodeComplete;
            destructibleVehicle.onFactoryRestoreEvent += onFactoryRestore;
            destructibleVehicle.explode(_rigidbody.velocity);

            active = false;
            isDestroyed = true;
            _slowDown = 1.0f; // fix freezing...
            if (surface != null)
                curSurfaceTraction = surface.traction;

            // check discharge boosted object
            if (_boosterAction is ElectricRayAction && _boosterAction.isActivated)
            {
                (_boosterAction as ElectricRayAction).dispose();
            }

            NitroEnd();
            OnGround -= OnAirHandler;
            _onGround = false;

            if (OnDestroy != null)
            {
				OnDestroy(this);
            }

			// Physics stays frozen until onFactoryRestore makes the body dynamic again.
			_rigidbody.velocity = Vector3.zero;
			_rigidbody.angularVelocity = Vector3.zero;
			_rigidbody.isKinematic = true;
			_collider.enabled = false;
			SetMoveVector(Vector3.zero);
                

        }else{

            if (OnHit != null)
            {
				OnHit(this, direction);
			}

            destructibleVehicle.hit(point, direction, Mathf.RoundToInt(dmgFloat));
        }
    }

    private void onExplodeComplete()
    {
        if (OnRestore != null)
        {
            OnRestore(this);
        }
    }

    private void onFactoryRestore()
    {
        destructibleVehicle.onExplodeCompleteEvent -= onExplodeComplete;
        destructibleVehicle.onFactoryRestoreEvent -= onFactoryRestore;

        // _onGround stays false until the next CheckGround finds the road.
        active = true;
        isDestroyed = false;
        _rigidbody.isKinematic = false;
        _collider.enabled = true;
    }

    public void SetMoveVector(Vector3 vec)
    {
        // Scaled by the slowdown at the time of the call.
        _moveVector = vec * _slowDown;
    }

    public void SetMoveVectorSmooth(Vector3 vec)
    {
        // Exponential smoothing at 12 per second; at 60 fps it moves 20% per frame.
        _moveVector = Vector3.Lerp (_moveVector, vec * _slowDown, 12 * Time.deltaTime);
    }

    public Vector3 GetMoveVector()
    {
        return _moveVector;
    }

    public float GetSpeed()
    {
        return _curSpeed;
    }

    public float GetClumpedSpeed()
    {
        return _curSpeedClamped;
    }

    public float GetSpeed01()
    {
        // Reduces to clamped speed divided by cap, between 0 and 1; 0 when the cap is zero.
        return _curMaxSpeed > 0f ? Mathf.Clamp((1.0f - ((_curMaxSpeed - _curSpeedClamped) / _curMaxSpeed)), 0.0f, 1.0f) : 0f;
    }

    public void CheckGround()
    {
        // Starts 0.2 above the car and casts 30 units along the car's down, ignoring layer 0.
        Ray rayG = new Ray(_transform.position + _transform.up * 0.2f, -_transform.up);
        if (Physics.Raycast(rayG, out hit, 30.0f, ~(1 << 0)))
        {
            // The 0.2 origin offset is added back, so suspensionDist is measured from the car's
            // origin.
            if (hit.distance < suspensionDist + 0.2f)
            {
                if (!_onGround)
                {
                    // OnAirHandler is attached on takeoff and removed on landing, so OnAir
                    // receives the frame time on each airborne frame.
                    OnGround -= OnAirHandler;
                }

                _onGround = true;

                if (OnGround != null)
                {
                    OnGround(true, Time.deltaTime);
                }

                _distFromGround = hit.distance;
            }
            else
            {
                if (_onGround)
                {
                    OnGround += OnAirHandler;
                }

                _onGround = false;

                if (OnGround != null)
                {
                    OnGround(false, Time.deltaTime);
                }
            }
        }
        else {
            // With no hit, distance -1 marks that the ground was not found.
            hit.distance = -1.0f;
            _distFromGround = -1.0f;
            if (_onGround)
            {
                OnGround += OnAirHandler;
            }
            _onGround = false;

            if (OnGround != null)
            {
                OnGround(false, Time.deltaTime);
            }
        }
    }

    public void Stabilize(float stabilityY = 0.3f, float stabilitySpeed = 0.9f)
    {
        if (_onGround)
        {
            // Predicts the up vector ahead by the current spin. Its cross with the target (hit
            // normal on ground, world up in air) gives a torque that tilts up toward the target,
            // scaled by speed squared.
            Vector3 _stabYGF = Quaternion.AngleAxis(GetComponent<Rigidbody>().angularVelocity.magnitude * Mathf.Rad2Deg * stabilityY / stabilitySpeed, GetComponent<Rigidbody>().angularVelocity) * this.transform.up;
            Vector3 _stabTorqueYGF = Vector3.Cross(_rigidbody.mass * (_stabYGF / 10.0f), hit.normal);
            _rigidbody.AddTorque(_stabTorqueYGF * stabilitySpeed * stabilitySpeed);
        }
        else
        {
            Vector3 _stabYGF = Quaternion.AngleAxis(GetComponent<Rigidbody>().angularVelocity.magnitude * Mathf.Rad2Deg * stabilityY / stabilitySpeed, GetComponent<Rigidbody>().angularVelocity) * this.transform.up;
            Vector3 _stabTorqueYGF = Vector3.Cross(_rigidbody.mass * (_stabYGF / 10.0f), Vector3.up);
            _rigidbody.AddTorque(_stabTorqueYGF * stabilitySpeed * stabilitySpeed);
        }
    }
}
