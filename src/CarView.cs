/*
 * Turns a Car's state and events into sound, particles and moving parts. Start finds the child
 * transforms, adds four AudioSource components and routes them to a mixer group that depends on
 * whether the racer is the player. It also spawns booster and surface particle effects and
 * subscribes handlers to the Car's events. Each frame Update samples the road surface under the
 * car and turns the Car's move vector, ground hit, tilt values and normalized speed into wheel
 * rotation, suspension placement, body tilt and engine pitch. The speed-up and slow-down handlers
 * bump the shared _pitchThreshold, which Update then eases back toward a speed-based target.
 */
using Stuff;
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Audio;

public class CarView : MonoBehaviour
{
    /// <summary>
    /// When set, TiltUpdate negates the roll (z) angle it stores before applying it to the body and
    /// avatar.
    /// </summary>
    public bool isMotocycle;
    private Car _car;

    public AudioClip engineSoundClip;
    private AudioSource engineSoundSource;

    public const float minPinch = 1f;
    /// <summary>
    /// Has two roles: it is the impulse magnitude at or above which OnHitHandler plays a hit clip,
    /// and it is the engine pitch that Update targets at full normalized speed.
    /// </summary>
    public const float maxPinch = 1.75f;

    public AudioClip[] lowHitSoundClips;
    public AudioClip[] hardHitSoundClips;
    private AudioSource hitSoundSource;

    public AudioClip boosterActionSoundClip;
    public AudioClip boosterOilSoundClip;
    public AudioClip boosterSpeedDownSoundClip;
    public AudioClip boosterSpeedUpSoundClip;
    private AudioSource boosterSoundSource;

    public AudioClip restoreSoundClip;
    public AudioClip restoreFullSoundClip;
    private AudioSource restoreSoundSource;

    /// <summary>
    /// Filled in the inspector. Their average radius becomes _car.suspensionDist, and each wheel is
    /// spun and steered every frame by WheelsRotateUpdate.
    /// </summary>
    public List<Wheel> _wheels = new List<Wheel>();
    private Transform suspension;
    private Transform _body;
    private Transform _avatar;
    private Transform _spotlights;
    private Transform _backlights;
    private ParticleSystem[] _nitroSystems;
    /// <summary>
    /// Smoothed Euler angles that TiltUpdate writes to both _body and _avatar. Its y component is
    /// forced to 0 every frame.
    /// </summary>
    private Vector3 _blankLerp;
    private LevelInfo _levelInfo;

    /// <summary>
    /// One surface emitter per road channel. Each is created only when the level's surface for that
    /// channel has emitParticles set, and otherwise stays null.
    /// </summary>
    private ParticleSystem redChanelPat;
    private ParticleSystem greenChanelPat;
    private ParticleSystem blueChanelPat;
    private ParticleSystem alphaChanelPat;

    private ParticleSystem _boosterActionPat;
    private ParticleSystem _boosterRepairPat;
    private ParticleSystem _boosterSpeedUpPat;
    private ParticleSystem _boosterSpeedDownPat;
    private ParticleSystem _oilPat;

    /// <summary>
    /// Target engine pitch. Update eases it toward a speed-based value, while NitroStart adds 0.35
    /// and OnSlowDown subtracts 0.5, so those bumps fade back out over the following frames.
    /// </summary>
    private float _pitchThreshold = 1f;

    private void Awake()
    {
        // CarViewInit and Update read _levelInfo without a null check, so the scene must contain a
        // LevelInfo.
        _levelInfo = FindObjectOfType<LevelInfo>();
    }

    private void Start()
    {
        CarViewInit();
        gameObject.AddComponent<ReturnToRace>();
    }

    private void CarViewInit()
    {
        _car = GetComponent<Car>();
        // Children are found by name. If "Body" is missing, _body is null and the next Find
        // throws.
        suspension = _car.transform.Find("Suspension");
        _body = _car.transform.Find("Body");
        _avatar = _body.Find("Avatar");
        _spotlights = _body.Find("Spotlights");
        _backlights = _body.Find("Backlights");
        _backlights.gameObject.SetActive(false);

        Transform nitro = _body.Find("Nitro");
        if (nitro)
        {
            _nitroSystems = new ParticleSystem[nitro.childCount];
            for (int i = 0; i < nitro.childCount; i++)
            {
            }
        }

        // The mixer is loaded from a Resources folder. FindMatchingGroups returns an array, so the
        // [0] index below fails unless the asset has groups at Master/Sound and
        // Master/Sound/AICars.
        AudioMixer audioMixer = Resources.Load("AudioMixer") as AudioMixer;

        /*Sounds*/
        engineSoundSource = _car.gameObject.AddComponent<AudioSource>();
        // The engine source loops and is fully 3D (spatialBlend 1), with logarithmic rolloff
        // between 10 and 75 units. It starts playing at once, and Update drives its pitch
        // afterwards.
        engineSoundSource.clip = engineSoundClip;
        engineSoundSource.loop = true;
        engineSoundSource.rolloffMode = AudioRolloffMode.Logarithmic;
        engineSoundSource.minDistance = 10f;
        engineSoundSource.maxDistance = 75f;
        engineSoundSource.spatialBlend = 1f;
        engineSoundSource.Play();

        // The other three sources are one-shots with linear rolloff over the same 10–75 range.
        // Handlers swap a clip into them before calling Play, so a new event on the same source
        // cuts off whatever it was playing.
        hitSoundSource = _car.gameObject.AddComponent<AudioSource>();
        hitSoundSource.loop = false;
        hitSoundSource.rolloffMode = AudioRolloffMode.Linear;
        hitSoundSource.minDistance = 10f;
        hitSoundSource.maxDistance = 75f;
        hitSoundSource.spatialBlend = 1f;

        boosterSoundSource = _car.gameObject.AddComponent<AudioSource>();
        boosterSoundSource.loop = false;
        boosterSoundSource.rolloffMode = AudioRolloffMode.Linear;
        boosterSoundSource.minDistance = 10f;
        boosterSoundSource.maxDistance = 75f;
        boosterSoundSource.spatialBlend = 1f;

        restoreSoundSource = _car.gameObject.AddComponent<AudioSource>();      
        restoreSoundSource.loop = false;
        restoreSoundSource.rolloffMode = AudioRolloffMode.Linear;
        restoreSoundSource.minDistance = 10f;
        restoreSoundSource.maxDistance = 75f;
        restoreSoundSource.spatialBlend = 1f;

        // The player's car gets an AudioListener parented 15 units above it so the listener
        // follows the car. Player sounds go to Master/Sound, while AI cars use the
        // Master/Sound/AICars subgroup.
        if ((_car.racer.ai.isPlayer))
        {
            var addListenerGameObject = new GameObject("AudioListener");
            addListenerGameObject.AddComponent<AudioListener>();
            addListenerGameObject.transform.SetParent(transform);
            addListenerGameObject.transform.localPosition = Vector3.up * 15;

            engineSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound")[0];
            hitSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound")[0];
            boosterSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound")[0];
            restoreSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound")[0];
        }
        else
        {
            hitSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound/AICars")[0];
            engineSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound/AICars")[0];
            boosterSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound/AICars")[0];
            restoreSoundSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups("Master/Sound/AICars")[0];
        }
       
        

        //booster particles init
        GameObject go = Instantiate<GameObject>(ResourceLoader.LoadRes<GameObject>("BoosterParticles/BoosterRepairParticles"));
        // Each booster effect is parented at the car's origin with identity rotation so it moves
        // with the car. The handle kept is the first ParticleSystem found in the instance's
        // hierarchy.
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        _boosterRepairPat = go.GetComponentInChildren<ParticleSystem>();

        go = Instantiate<GameObject>(ResourceLoader.LoadRes<GameObject>("BoosterParticles/BoosterActionParticles"));
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        _boosterActionPat = go.GetComponentInChildren<ParticleSystem>();

        go = Instantiate<GameObject>(ResourceLoader.LoadRes<GameObject>("BoosterParticles/BoosterSpeedDownParticles"));
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        _boosterSpeedDownPat = go.GetComponentInChildren<ParticleSystem>();

        go = Instantiate<GameObject>(ResourceLoader.LoadRes<GameObject>("BoosterParticles/BoosterSpeedUpParticles"));
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        _boosterSpeedUpPat = go.GetComponentInChildren<ParticleSystem>();

        go = Instantiate<GameObject>(ResourceLoader.LoadRes<GameObject>("BoosterParticles/BoosterOilParticles"));
        go.transform.SetParent(transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        _oilPat = go.GetComponentInChildren<ParticleSystem>();

        //subscribe on events
        _car.OnAddBooster += OnAddBooster;
        // The handlers below run when the Car raises these events.
        _car.OnHit += OnHitHandler;
        _car.OnNitro += OnNitro;
        _car.OnRepair += OnRepair;  
        _car.OnRestore += OnRestore;
        _car.OnSlowDown += OnSlowDown;
        _car.OnOil += OnOil;
        _car.OnDestroy += OnDestroyHandler;

        //car suspension
        if (_wheels.Count > 0)
        {
            // This sets suspensionDist to the average wheel radius, for example (0.4 + 0.4 + 0.5 +
            // 0.5) / 4 = 0.45. With no wheels the Car's own value is left untouched.
            float sd = 0;
            foreach (Wheel w in _wheels)
            {
                sd += w.radius;
            }

            _car.suspensionDist = sd / _wheels.Count; //average wheel radius
        }

        if (_levelInfo.redChanelSurface.emitParticles)
        {
            // The prefab is loaded by the name of the level's configured particles object, so a
            // resource with that name must exist. It is placed one unit above the car origin.
            go = Instantiate(ResourceLoader.LoadRes(_levelInfo.redChanelSurface.particles.transform.name), transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.up;
            redChanelPat = go.GetComponent<ParticleSystem>();
        }

        if (_levelInfo.greenChanelSurface.emitParticles)
        {
            go = Instantiate(ResourceLoader.LoadRes(_levelInfo.greenChanelSurface.particles.transform.name), transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.up;
            greenChanelPat = go.GetComponent<ParticleSystem>();
        }

        if (_levelInfo.blueChanelSurface.emitParticles)
        {
            go = Instantiate(ResourceLoader.LoadRes(_levelInfo.blueChanelSurface.particles.transform.name), transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.up;
            blueChanelPat = go.GetComponent<ParticleSystem>();
        }

        if (_levelInfo.alphaChanelSurface.emitParticles)
        {
            go = Instantiate(ResourceLoader.LoadRes(_levelInfo.alphaChanelSurface.particles.transform.name), transform.position, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.up;
            alphaChanelPat = go.GetComponent<ParticleSystem>();
        }

        // All four channel emitters start at zero emission.
        ParticlesUtils.SetEmissionRate(redChanelPat, 0f);
        ParticlesUtils.SetEmissionRate(greenChanelPat, 0f);
        ParticlesUtils.SetEmissionRate(blueChanelPat, 0f);
        ParticlesUtils.SetEmissionRate(alphaChanelPat, 0f);

        if (_levelInfo.redChanelSurface != null)
        {
            // Gives the car the red-channel surface as its starting surface until Update samples
            // the road.
            _car.SetSurface(_levelInfo.redChanelSurface);
        }
    }

    private void OnHitHandler(Car car, Vector3 impulse)
    {
        // Only impacts whose magnitude is at least maxPinch (1.75) make a sound. Random.Range with
        // int bounds excludes the upper bound, so any index from 0 to Length-1 can be picked.
        // Pitch falls in 0.85–1.15; for example, a Random.value of 0.5 gives 1.0.
        float pinch = impulse.magnitude;
        if (pinch >= maxPinch)
        {
            hitSoundSource.clip = lowHitSoundClips[UnityEngine.Random.Range(0, lowHitSoundClips.Length)];
            hitSoundSource.pitch = .85f + UnityEngine.Random.value * .3f;
            hitSoundSource.Play();
        }
    }

    private void OnRepair()
    {
        if (_boosterRepairPat != null)
        {
            _boosterRepairPat.Play();
        }
        // Shares restoreSoundSource with OnRestore, so a full restore cuts off this clip and the
        // reverse is also true.
        restoreSoundSource.clip = restoreSoundClip;
        restoreSoundSource.Play();
    }

    private void OnRestore(Car car)
    {
        restoreSoundSource.clip = restoreFullSoundClip;
        restoreSoundSource.Play();
    }

    public void OnAddBooster(bool isAdded)
    {
        // Particles play only when a booster is added, but the action sound plays in either case.
        if (isAdded)
        {
            if (_boosterActionPat != null)
            {
                _boosterActionPat.Play();
            }
        }
        boosterSoundSource.clip = boosterActionSoundClip;
        boosterSoundSource.Play();
    }

    private void OnOil()
    {
        if (_oilPat != null)
        {
            _oilPat.Play();
        }
        boosterSoundSource.clip = boosterOilSoundClip;
        boosterSoundSource.Play();
    }

    private void OnSlowDown()
    {
        if (_boosterSpeedDownPat != null)
        {
            _boosterSpeedDownPat.Play();
        }
        boosterSoundSource.clip = boosterSpeedDownSoundClip;
        boosterSoundSource.Play();
        // Lowers the pitch target, for example from 1.2 to 0.7. Update then pulls it back toward
        // the speed pitch at a rate of 0.75 × deltaTime per frame.
        _pitchThreshold -= 0.5f;

    }

    private void OnNitro(bool val)
    {
        if (val)
        {
            NitroStart();
        }
        else
        {
            NitroEnd();
        }
    }

    public void NitroStart()
    {
        if (_boosterSpeedUpPat != null)
        {
            _boosterSpeedUpPat.Play();
        }
        boosterSoundSource.clip = boosterSpeedUpSoundClip;
        boosterSoundSource.Play();
        // Raises the pitch target, for example from 1.2 to 1.55, for Update to ease back down
        // later.
        _pitchThreshold += 0.35f;
    }

    public void NitroEnd()
    {
        if (_nitroSystems != null)
        {
            foreach (ParticleSystem ps in _nitroSystems)
            {
            }
        }
    }

    public void SuspensionUpdate()
    {
        // On the ground, the suspension is placed in world space 0.1 above the ground hit point.
        // In the air it hangs half the average wheel radius below the car origin in local space,
        // for example -0.225 when suspensionDist is 0.45.
        if (_car._onGround)
        {
            suspension.transform.position = _car.hit.point + new Vector3(0f, .1f, 0f);
        }
        else
        {
            suspension.transform.localPosition = new Vector3(0f, -(_car.suspensionDist / 2), 0f);
        }
    }

    private void OnDestroyHandler(Car car)
    {
        // A destroy uses the hard-hit clips with the same 0.85–1.15 random pitch as ordinary hits.
        hitSoundSource.clip = hardHitSoundClips[UnityEngine.Random.Range(0, hardHitSoundClips.Length)];
        hitSoundSource.pitch = .85f + UnityEngine.Random.value * .3f;
        hitSoundSource.Play();

        _boosterActionPat.Stop();
        _boosterRepairPat.Stop();
        _boosterSpeedUpPat.Stop();
        _boosterSpeedDownPat.Stop();
        _oilPat.Stop();

        foreach (Wheel w in _wheels)
        {
            // Clears each wheel's accumulated rotation.
            w.rotate = Vector3.zero;
        }
    }

    private void WheelsRotateUpdate(Vector3 moveVector)
    {
        float rotAngle = 0;
        // Only the horizontal part of the motion counts toward steering.
        moveVector = new Vector3(moveVector.x, 0, moveVector.z);
        // Below a magnitude of 0.01 the steering target stays 0, so near-zero input straightens
        // the wheels.
        if (moveVector.magnitude > 0.01f)
        {
            float angle = Vector3.Angle(moveVector, _car._forward);
            // The angle is scaled so that 90° maps to 2 before the side factor from
            // VectorsUtils.AngleDir is applied. For example, a 45° offset with AngleDir returning
            // 1 gives 45/90 × 1 × 2 = 1.
            rotAngle = (angle / 90) * VectorsUtils.AngleDir(_car._forward, moveVector, _car._transform.up) * 2;
        }

        foreach (Wheel w in _wheels)
        {
            // The steering factor is scaled by CAR_WHEELS_ANGLE and clamped to ±CAR_WHEELS_ANGLE.
            // A factor of 1 gives the full angle, and 2 is clamped back to it.
            float rotY = Mathf.Clamp(rotAngle * GlobalSettings.CAR_WHEELS_ANGLE, -GlobalSettings.CAR_WHEELS_ANGLE, GlobalSettings.CAR_WHEELS_ANGLE);
            if (w.isDriveWheel)
            {

                // Only drive wheels steer, easing toward the target at 16 × deltaTime.
                w.rotate.y = Mathf.Lerp(w.rotate.y, rotY, 16 * Time.deltaTime);
            }
            float rotX = _car._dirVelFromUpdate.magnitude;
            // Projecting the velocity onto the car's backward direction gives the spin a sign, so
            // moving against forward spins the wheel the other way.
            float dot = Vector3.Dot(-_car._forward, _car._dirVelFromUpdate.normalized);
            rotX *= dot;
            // Distance divided by the circumference (6.28 × radius) gives turns, and multiplying
            // by 360 gives degrees. For example, 3.14 / (6.28 × 0.5) × 360 = 360, one full turn.
            w.rotate += new Vector3((rotX / (6.28f * w.radius)) * 360, 0, 0);

            w._transform.localRotation = Quaternion.Euler(w.rotate);
        }
    }

    public void SpotlightsOn(bool val)
    {
        _spotlights.gameObject.SetActive(val);
    }

    private void BackLightsUpdate()
    {
        if (_car.GetMoveVector().y < 1f)
        {
            if (!_car.isNitro)
            {
                if (!_backlights.gameObject.activeSelf)
                {
                    _backlights.gameObject.SetActive(true);
                }
            }
            else
            {
                if (_backlights.gameObject.activeSelf)
                {
                    _backlights.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (_backlights.gameObject.activeSelf)
            {
                _backlights.gameObject.SetActive(false);
            }
        }

    }

    private void TiltUpdate()
    {
        // Pitch (x) target is Clamp(-_blank.z × 3, -1, 1) × blank.z, eased at 4 × deltaTime.
        _blankLerp.x = Mathf.Lerp(_blankLerp.x, Mathf.Clamp(-_car._blank.z * 3, -1f, 1f) * _car.blank.z, 4f * Time.deltaTime);
        if (Mathf.Abs(_car.blankDot) > .2f)
        {
            // Roll (z) follows blankDot only when its magnitude exceeds 0.2. For example, with
            // blankDot 0.5 and blank.x 10, the value 15 is clamped to 10. Otherwise roll eases
            // back to 0.
            _blankLerp.z = Mathf.Lerp(_blankLerp.z, Mathf.Clamp(_car.blankDot * 3f * _car.blank.x, -_car.blank.x, _car.blank.x), Time.deltaTime * 8f);
        }
        else
        {
            _blankLerp.z = Mathf.Lerp(_blankLerp.z, 0, Time.deltaTime * 4f);
        }

        // Yaw is zeroed so the tilt never turns the body about its vertical axis.
        _blankLerp.y = 0;

        if (isMotocycle)
        {
            _blankLerp.z *= -1;
        }

        _body.localEulerAngles = _blankLerp;
        _avatar.localEulerAngles = _blankLerp;
    }

    private void Update()
    {
        // Once the car is destroyed, no per-frame visuals or pitch updates run, so wheels, tilt
        // and engine pitch stay where they were.
        if (_car.isDestroyed)
        {
            return;
        }

        // The cast to Vector2 keeps the position's x and y for the surface lookup.
        _car.SetSurface(RoadController.instance.GetSurfaceByPosition((Vector2)_car.GetPosition, _levelInfo));

        // Skipped when no time has passed, such as when Time.timeScale is 0.
        if (Time.deltaTime > 0)
        {
            WheelsRotateUpdate(_car.GetMoveVector());
        }

        SuspensionUpdate();
        TiltUpdate();

        // Mathf.Lerp clamps its t, so the target pitch ranges from 1 at rest to maxPinch at full
        // speed; for example, 0.5 gives 1.375. A NaN speed leaves the threshold unchanged.
        float pitch = Mathf.Lerp(1f, maxPinch, _car.GetSpeed01());
        if (!float.IsNaN(pitch))
        {
            _pitchThreshold = Mathf.Lerp(_pitchThreshold, pitch, .75f * Time.deltaTime);
        }

        // Two-stage smoothing: the threshold moves slowly (0.75 × deltaTime), and the audible
        // pitch follows it faster (2.5 × deltaTime).
        engineSoundSource.pitch = Mathf.Lerp(engineSoundSource.pitch, _pitchThreshold, 2.5f * Time.deltaTime);
    }

    private void SetSurface(RoadSurface surface)
    {
        if (_car.GetSurface() == surface) return;

        switch (surface.roadChanel)
        {
            case RoadChanel.Red:
                ParticlesUtils.SetEmissionRate(redChanelPat, surface.rate);
                ParticlesUtils.SetEmissionRate(greenChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(blueChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(alphaChanelPat, 0f);
                break;
            case RoadChanel.Green:
                ParticlesUtils.SetEmissionRate(redChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(greenChanelPat, surface.rate);
                ParticlesUtils.SetEmissionRate(blueChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(alphaChanelPat, 0f);
                break;
            case RoadChanel.Blue:
                ParticlesUtils.SetEmissionRate(redChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(greenChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(blueChanelPat, surface.rate);
                ParticlesUtils.SetEmissionRate(alphaChanelPat, 0f);
                break;
            case RoadChanel.Alpha:
                ParticlesUtils.SetEmissionRate(redChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(greenChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(blueChanelPat, 0f);
                ParticlesUtils.SetEmissionRate(alphaChanelPat, surface.rate);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
