/*
 * Scales each non-player car's stats by how far the player is ahead of or behind it. Start
 * computes the race length as one lap's path length times the lap count. About every 238 unpaused
 * frames, until the player finishes, Update rebuilds each AI car's stats from its upgrade levels
 * and multiplies them by a coefficient from CalcCoefficient.
 */
using UnityEngine;

public class AICheatController : MonoBehaviour {

    RaceManager _raceManager;
    private float _curTime;
    
    private int _counter;
    private float _raceLenght;

    void Start()
    {
        _raceManager = GetComponent<RaceManager>();

        TrackPath trackPath = new TrackPath();
        trackPath.SetWaypoints(_raceManager.GraphPath.GetLapPath(false, true));
        _raceLenght = trackPath.GetLenghtPath() * _raceManager.LapsCount();
    }
    float dist;

    void Update()
    {

        if (Time.deltaTime == 0)
            return;

        _counter++;

        Stats.setValue("_counter", _counter, Color.yellow );

        // The counter resets to 1, so after the first pass at 239 each later pass comes 238 frames
        // on.
        if (_counter != 239)
            return;
        _counter = 1;

        if (_raceManager.playerRacer.finished)
            return;

        foreach ( Racer racer in _raceManager.racers)
        {
            if (_raceManager.playerRacer == racer)
                continue;

            CalculateParametrs(racer.ai.GetCar(), CalcCoefficient(racer));
        }
    }

    float CalcCoefficient(Racer AIRacer)
    {
        // Each fraction times _raceLenght is distance covered, so dist is the player's lead over
        // this car, clamped to plus or minus aiCheatFactor.x.
        float distTRPlayer = (_raceLenght - _raceManager.GetDistToEndRace(_raceManager.playerRacer)) / _raceLenght;
        float DistTRRacer = (_raceLenght - _raceManager.GetDistToEndRace(AIRacer)) / _raceLenght;

        Vector3 aiCheatFactor = ShareData.curSeason.aiCheatFactor;        

        dist = Mathf.Clamp(distTRPlayer * _raceLenght - DistTRRacer * _raceLenght, -aiCheatFactor.x, aiCheatFactor.x);
        
        // Maps the clamped lead linearly from aiCheatFactor.y at -x to aiCheatFactor.z at +x; for
        // example x 100, y 0.9, z 1.1 and a 50-unit lead sit 0.75 along, giving 1.05.
        return (dist  + aiCheatFactor.x) / (aiCheatFactor.x * 2) * (aiCheatFactor.z - aiCheatFactor.y) + aiCheatFactor.y;
    }

    void CalculateParametrs(Car car, float coefficient)
    {
        Stats.setValue(car.name + " dist / coef", dist.ToString("0.00") + " / " + coefficient.ToString("0.00"));

        // Stats are rebuilt from upgrade levels before scaling, so repeated passes don't compound
        // the coefficient. The slope angles are not scaled, and traction gets an extra 1.225
        // factor.
        car.traction            = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_HANDLING, GlobalSettings.UPGRADE_MAX_HANDLING, car.carslot.curHandling);
        car.acceleration        = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ACCELERATION, GlobalSettings.UPGRADE_MAX_ACCELERATION, car.carslot.curAcceleration);
        car.maxSpeed            = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_SPEED, GlobalSettings.UPGRADE_MAX_SPEED, car.carslot.curSpeed);
        car.torqueAcceleration  = Mathf.Lerp(GlobalSettings.CAR_MIN_TORQUE, GlobalSettings.CAR_MAX_TORQUE, car.carslot.curHandling);
        car.robustness          = Mathf.Lerp( GlobalSettings.UPGRADE_MIN_ROBUSTNESS, GlobalSettings.UPGRADE_MAX_ROBUSTNESS, car.carslot.curRobustness);

        car.blank.x             = Mathf.Lerp( GlobalSettings.CAR_MAX_SLOPE_ANGLES.x, GlobalSettings.CAR_MIN_SLOPE_ANGLES.x, car.carslot.curHandling);
        car.blank.z             = Mathf.Lerp( GlobalSettings.CAR_MAX_SLOPE_ANGLES.z, GlobalSettings.CAR_MIN_SLOPE_ANGLES.z, car.carslot.curHandling);

        car.traction *= coefficient * 1.225f;
        car.acceleration *= coefficient;
        car.maxSpeed *= coefficient;
        car.torqueAcceleration *= coefficient;
        car.robustness *= coefficient;
    }
}
