/*
 * Sets up a level's shared gameplay state and builds cars from prefabs. Init applies the current
 * season's traction and viscosity to the red-channel road surface and collects every Obstacle in
 * the scene into one list. SpawnCar loads and instantiates the prefab named by the car slot,
 * derives the car's driving parameters with CalculateParametrs, registers the car as an obstacle
 * and then calls its Init. Subclasses override Init, SpawnCar, Spawn and DrawGUI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Базовый класс для всех уровней, отвечает за общую игровую логику
/// </summary>
public class LevelBase : MonoBehaviour {
    
    // пока список со всеми объектами на поле для AI и столкновений
    public List<Obstacle> obstacles = new List<Obstacle>();

    public List<Transform> spawnPoints;

    public Transform levelTransform;

    [HideInInspector]
    public LevelInfo levelInfo;


    /// <summary>
    /// Requires levelTransform to carry a LevelInfo component, because its red surface is written
    /// right after the lookup.
    /// </summary>
    public virtual void Init() {
        QualitySettings.shadowDistance = 100f;
        var curSeason = ShareData.curSeason;
        
        levelInfo = levelTransform.gameObject.GetComponent<LevelInfo> ();

        levelInfo.redChanelSurface.traction = curSeason.traction;
        levelInfo.redChanelSurface.viscosity = curSeason.viscosity;

        // The obstacles list is not cleared first, and List.Add does not skip repeats, so a second
        // Init call adds every found obstacle again.
        Obstacle[] foundOstacles = FindObjectsOfType<Obstacle>();
        foreach (var obs in foundOstacles)
            AddObstacle(obs);
        Debug.Log("LevelBase.Init();");
    }
    
    // Добавляет тачку в массив
    public virtual void AddCar(Car car) {
        AddObstacle(car);
    }

    // Добавляет препятствие в массив
    public virtual void AddObstacle(Obstacle obstacle) {
        obstacles.Add(obstacle);
    }

    // Удаляет препятствие из массива
    public virtual void RemoveObstacle(Obstacle obstacle) {
        // List.Remove drops only the first matching entry, so an obstacle added twice stays listed
        // once.
        obstacles.Remove(obstacle);
    }

    // Возвращает список препятствий
    public List<Obstacle> Obsatcles {
        get { return obstacles; }

    }



    // Спавн объектов виде машинок в точке данной позиции                  
    public virtual Car SpawnCar(Vector3 position, Quaternion rotation, string carName, int raceNameID, float upgradeLvl, int playerID = -1, float difficult = 1) {
        var prefab = CarManager.Instance.FindCarSlotByCarName(carName).prefabName;
        UnityEngine.Object carPrefab = ResourceLoader.LoadRes(prefab);

        // When the prefab resource cannot be loaded, nothing is instantiated or registered and the
        // caller receives null.
        if (carPrefab == null)
            return null;

        GameObject go = Instantiate(ResourceLoader.LoadRes(prefab), position, rotation) as GameObject;

        Car car = go.GetComponent<Car>();

        CarSlot carSlot = CarManager.Instance.FindCarSlotByCarName(carName);
        car.carslot = carSlot;
        
        car.name = "vehicle_" + prefab;

        // A playerID of 0 or more marks the player's car; its parameters come from the saved
        // player slot for GameSave.car, not from carName. AI cars get a new slot built from
        // carName and upgradeLvl, which replaces car.carslot.
        if (playerID >= 0) {
            CalculateParametrs(car, CarManager.Instance.CalcUpgradeParametrs(CarManager.Instance.FindPlayerCarSlotByCarName(GameSaver.GameSave.car)));
        } else {
            var carslotAI = CarManager.Instance.CreateAICarSlot(carName, upgradeLvl);
            car.carslot = carslotAI;
            CalculateParametrs(car, carslotAI);
        }

        // The car is added to the obstacle list before car.Init runs.
        AddCar(car);
        car.Init();
        return car;
    }

    /// <summary>
    /// Each slot value is the Lerp factor, and Mathf.Lerp clamps it to 0..1. For example, curSpeed
    /// 0.5 gives the midpoint between the minimum and maximum speed. Handling drives traction,
    /// torque and tilt.
    /// </summary>
    public void CalculateParametrs(Car car, CarSlot carSlot) {
        
        car.traction = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_HANDLING, GlobalSettings.UPGRADE_MAX_HANDLING, carSlot.curHandling);
        car.acceleration = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ACCELERATION, GlobalSettings.UPGRADE_MAX_ACCELERATION, carSlot.curAcceleration);
        
        car.maxSpeed = Mathf.Clamp(Mathf.Lerp(GlobalSettings.UPGRADE_MIN_SPEED, GlobalSettings.UPGRADE_MAX_SPEED, carSlot.curSpeed), 0, GlobalSettings.UPGRADE_MAX_SPEED);
        
        car.torqueAcceleration = Mathf.Lerp(GlobalSettings.CAR_MIN_TORQUE, GlobalSettings.CAR_MAX_TORQUE, carSlot.curHandling);
        
        car.robustness = Mathf.Lerp(GlobalSettings.UPGRADE_MIN_ROBUSTNESS, GlobalSettings.UPGRADE_MAX_ROBUSTNESS, carSlot.curRobustness);

        // Interpolates from the MAX angle towards the MIN angle, so a higher curHandling gives
        // less body tilt; only x and z are set.
        car.blank.x = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.x,
            GlobalSettings.CAR_MIN_SLOPE_ANGLES.x, carSlot.curHandling);

        car.blank.z = Mathf.Lerp(GlobalSettings.CAR_MAX_SLOPE_ANGLES.z,
            GlobalSettings.CAR_MIN_SLOPE_ANGLES.z, carSlot.curHandling);

    }

    // Вызов спавна объекта в указанной данной позиции
    public virtual void Spawn(int num) {
    }
    
    public virtual void DrawGUI() {
        
    }
}
