/*
 * Keeps two lists of cars, a catalogue read from a JSON asset named "cars" and the player's owned
 * cars, and moves cars between them as they are unlocked, saved, restored and upgraded. LoadCars
 * parses a file through JSONSaver and reorders its entries to follow EnumCar declaration order.
 * GetCarIndexByName and FindCarSlotByCarName load the catalogue on first use, while
 * FindPlayerCarSlotByCarName, NextSlot, PrevSlot and the save methods expect both lists to be
 * loaded already. Each stat has a list of UpgradePoint tiers and a counter of how many are bought,
 * and CalcUpgradeParametrs adds those tiers' points onto the initial values. The static Instance
 * property creates one shared manager on first access.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class CarManager
{
    /// <summary>
    /// Catalogue in EnumCar order. It is null until LoadCarsBase runs, and it stays null if the
    /// "cars" file is missing.
    /// </summary>
    public List<CarSlot> allCarsSlots; 
    /// <summary>
    /// Owned cars. These can be the same objects as catalogue entries, because UnlockCar and
    /// SetSaveData(Dictionary) add catalogue instances directly.
    /// </summary>
    public List<CarSlot> playerCarsSlots;

    private EnumCar enumCar;

    /// <summary>
    /// Sets data to null when the file gives no CarsBase, so callers can test for null to detect a
    /// missing file.
    /// </summary>
    void LoadCars(string fileName, out List<CarSlot> data)
    {
        data = null;
        CarsBase carsBase =  JsonUtility.FromJson<CarsBase>(JSONSaver.LoadFromAssets(fileName));

        if (carsBase == null)
        {
            Debug.Log("No Cars file found");
            return;
        }

        // Slots are indexed by the enum's int value, so enum members must be numbered 0..n-1.
        // Example: for enum A,B,C and a file listing C,A, the table becomes [A,null,C].
        CarSlot[] carsSlotsTable = new CarSlot[Enum.GetValues(typeof(EnumCar)).Length];
        foreach (EnumCar car in Enum.GetValues(typeof(EnumCar)))
        {
            foreach (CarSlot carSlot in carsBase.carsSlots)
            {
                // If a name appears twice in the file, the later entry overwrites the earlier one.
                if (carSlot.name == car.ToString())
                {
                    carsSlotsTable[(int)car] = carSlot;
                }
            }
        }

        // Entries whose names match no enum member never reach the table, and enum members missing
        // from the file are dropped here. The list can therefore be shorter than the enum, e.g.
        // [A,C] above.
        data = carsSlotsTable.Where(h => h != null).ToList();
    }

    public void LoadCarsBase()
    {
        Console.trace("LoadCarsBase from >>> " + Application.persistentDataPath);
        LoadCars("cars", out allCarsSlots);
    }

    public void LoadPlayerCars()
    {        
        // The save file is filtered through the same enum matching. A missing file gives an empty
        // list, so later Add and Count calls have a list to work on.
        LoadCars(GlobalSettings.File_save, out playerCarsSlots);
        if (playerCarsSlots == null)
            playerCarsSlots = new List<CarSlot>();
        Console.trace("LoadPlayerCars: " + playerCarsSlots.Count);
    }

    public void AddPlayerCar(CarSlot carSlot)
    {
        // Does not check for duplicates. GetSaveData later keeps only the first slot with each
        // name.
        playerCarsSlots.Add(carSlot);
    }

    public void UnlockCar(string carName)
    {
        // carName must exist in the catalogue, because a null result would be dereferenced on the
        // next line. The catalogue object itself is changed and added, so both lists share it
        // afterwards.
        CarSlot carSlot = FindCarSlotByCarName(carName);
        carSlot.locked = false;
        carSlot.hidden = false;
        AddPlayerCar(carSlot);
    }

    public Dictionary<string, CarSlot> GetSaveData()
    {
        ResetAllPurchase();//перед сохранением сбрасываем флаги покупки в 0
        // The values are the live owned objects, not copies, so the caller holds the same
        // instances that remain in playerCarsSlots.
        Dictionary<string, CarSlot> carSlots = new Dictionary<string, CarSlot>();
        foreach (CarSlot carSlot in playerCarsSlots)
        {
            if(!carSlots.ContainsKey(carSlot.name))
                carSlots.Add(carSlot.name, carSlot);
        }
        return carSlots;
    }

    public void SetSaveData(Dictionary<string, CarSlot> data)
    {
        // playerCarsSlots must already be non-null. allCarsSlots must also be loaded, because the
        // loop below reads it without loading it first.
        playerCarsSlots.Clear();

        foreach (CarSlot carSlot in data.Values)
            playerCarsSlots.Add(carSlot);

        // add base cars
        foreach (CarSlot carSlot in allCarsSlots)
        {
            // Adds catalogue cars flagged bought that the save lacks, so cars that start out owned
            // in the catalogue data still appear as owned.
            if (FindPlayerCarSlotByCarName(carSlot.name) == null)
                if (carSlot.bought)
                    playerCarsSlots.Add(carSlot);
        }

    }

    /// <summary>
    /// Rebuilds the owned list from compact records that hold only a name and the four upgrade
    /// counts.
    /// </summary>
    public void SetSaveData(List<CarSlotSaver> list)
    {
        playerCarsSlots = new List<CarSlot>();

        if (allCarsSlots == null)
            Instance.LoadCarsBase();

        foreach (CarSlotSaver savedCar in list)
        {
            // Saved names that are not in the catalogue are skipped.
            if (FindCarSlotByCarName(savedCar.name) == null)
                continue;
            CarSlot tmpCarSlot = new CarSlot();
            // Clone copies the tier lists element by element, so upgrading this car does not
            // change the catalogue entry.
            tmpCarSlot.Clone(FindCarSlotByCarName(savedCar.name));
            tmpCarSlot.bought = true;
            tmpCarSlot.curHandlingUpgardePoint = savedCar.handlingUpgrade;
            // Each count must not exceed its tier list's length. Example: handlingUpgrade 2 marks
            // tiers 0 and 1 as bought.
            for (int i = 0; i < savedCar.handlingUpgrade; ++i)
                tmpCarSlot.handlingUpgrades[i].bought = true;
            tmpCarSlot.curAccelerationUpgardePoint = savedCar.accelerationUpgrade;
            for (int i = 0; i < savedCar.accelerationUpgrade; i++)
                tmpCarSlot.accelerationUpgrades[i].bought = true;
            tmpCarSlot.curSpeedUpgradePoint = savedCar.speedUpgrade;
            for (int i = 0; i < savedCar.speedUpgrade; ++i)
                    tmpCarSlot.speedUpgrades[i].bought = true;
            tmpCarSlot.curRobustnessUpgradePoint = savedCar.robustnessUpgrade;
            for (int i = 0; i < savedCar.robustnessUpgrade; ++i)
                    tmpCarSlot.robustnessUpgrades[i].bought = true;
            // The counters were restored directly, so current stats and max flags are recomputed
            // from them here.
            tmpCarSlot = CalcUpgradeParametrs(tmpCarSlot);
            playerCarsSlots.Add(tmpCarSlot);
        }
    }

    /// <summary>
    /// Collects the catalogue cars flagged bought, keyed by name with the first match winning. The
    /// values are the catalogue objects themselves.
    /// </summary>
    public Dictionary<string, CarSlot> CreatePlayerSaveData()
    {
        Dictionary<string, CarSlot> carSlots = new Dictionary<string, CarSlot>();
        foreach (CarSlot carSlot in allCarsSlots)
        {
            if (!carSlots.ContainsKey(carSlot.name) && carSlot.bought)
                carSlots.Add(carSlot.name, carSlot);
        }
        return carSlots;
    }

    /// <summary>
    /// Created on first access and kept in _instance for the rest of the run.
    /// </summary>
    public static CarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                return _instance = new CarManager();
            }
            return _instance;
        }
    }
    private static CarManager _instance = null;

    /// <summary>
    /// Resets each current stat to its initial value and adds the points of the first N tiers,
    /// where N is that stat's counter. Example: initialSpeed 100, tier points [5,10,15] and counter
    /// 2 give 115. With counter 3 the result is 130 and isMaxSpeed is set. The flags are only ever
    /// set here, never cleared. The same object is changed and returned.
    /// </summary>
    public CarSlot CalcUpgradeParametrs(CarSlot carSlot)
    {
        carSlot.curHandling = carSlot.initialHandling;
        if (carSlot.curHandlingUpgardePoint != 0)
        {
            for (int i = 0; i < carSlot.curHandlingUpgardePoint; ++i)
            {
                carSlot.curHandling += carSlot.handlingUpgrades[i].points;
                if (i == carSlot.handlingUpgrades.Count - 1)
                    carSlot.isMaxHandling = true;
            }
        }

        carSlot.curAcceleration = carSlot.initialAcceleration;
        if (carSlot.curAccelerationUpgardePoint != 0)
        {
            for (int i = 0; i < carSlot.curAccelerationUpgardePoint; ++i)
            {
                carSlot.curAcceleration += carSlot.accelerationUpgrades[i].points;
                if (i == carSlot.accelerationUpgrades.Count - 1)
                    carSlot.isMaxAcceleration = true;
            }
        }

        carSlot.curSpeed = carSlot.initialSpeed;
        if (carSlot.curSpeedUpgradePoint != 0)
        {
            for (int i = 0; i < carSlot.curSpeedUpgradePoint; ++i)
            {
                carSlot.curSpeed += carSlot.speedUpgrades[i].points;
                if (i == carSlot.speedUpgrades.Count - 1)
                    carSlot.isMaxSpeed = true;
            }
        }

        carSlot.curRobustness = carSlot.initialRobustness;
        if (carSlot.curRobustnessUpgradePoint != 0)
        {
            for (int i = 0; i < carSlot.curRobustnessUpgradePoint; ++i)
            {
                carSlot.curRobustness += carSlot.robustnessUpgrades[i].points;
                if (i == carSlot.robustnessUpgrades.Count - 1)
                    carSlot.isMaxRobustness = true;
            }
        }
        return carSlot;
    }

    /// <summary>
    /// Marks the next tier as bought and as purchase, then moves the counter forward. It does not
    /// update curHandling, so CalcUpgradeParametrs must run before the new value is shown. Example:
    /// with 3 tiers and counter 2, tier 2 is bought, the counter becomes 3 and isMaxHandling turns
    /// true.
    /// </summary>
    public void AddHandling(CarSlot slot) {
        if (!slot.isMaxHandling)
        {
            slot.handlingUpgrades[slot.curHandlingUpgardePoint].bought = true;
            slot.handlingUpgrades[slot.curHandlingUpgardePoint].purchase = true;
            slot.curHandlingUpgardePoint++;
        }
        // This check runs even when no tier was bought, so a counter that is already at the end
        // still sets the flag.
        if (slot.curHandlingUpgardePoint == slot.handlingUpgrades.Count)
            slot.isMaxHandling = true;
    }

    /// <summary>
    /// Same steps as AddHandling, applied to the acceleration tiers.
    /// </summary>
    public void AddAcceleration(CarSlot slot)
    {
        if (!slot.isMaxAcceleration) 
        {
            slot.accelerationUpgrades[slot.curAccelerationUpgardePoint].bought = true;
            slot.accelerationUpgrades[slot.curAccelerationUpgardePoint].purchase = true;
            slot.curAccelerationUpgardePoint++;
        }
        if (slot.curAccelerationUpgardePoint == slot.accelerationUpgrades.Count)
            slot.isMaxAcceleration = true;
    }

    /// <summary>
    /// Same steps as AddHandling, applied to the robustness tiers.
    /// </summary>
    public void AddRobustness(CarSlot slot)
    {
        if (!slot.isMaxRobustness)
        {
            slot.robustnessUpgrades[slot.curRobustnessUpgradePoint].bought = true;
            slot.robustnessUpgrades[slot.curRobustnessUpgradePoint].purchase = true;
            slot.curRobustnessUpgradePoint++;
        }
        if (slot.curRobustnessUpgradePoint == slot.robustnessUpgrades.Count)
            slot.isMaxRobustness = true;
    }

    /// <summary>
    /// Same steps as AddHandling, applied to the speed tiers.
    /// </summary>
    public void AddSpeed(CarSlot slot)
    {
        if (!slot.isMaxSpeed)
        {
            slot.speedUpgrades[slot.curSpeedUpgradePoint].bought = true;
            slot.speedUpgrades[slot.curSpeedUpgradePoint].purchase = true;
            slot.curSpeedUpgradePoint++;
        }
        if (slot.curSpeedUpgradePoint == slot.speedUpgrades.Count)
            slot.isMaxSpeed = true;
    }

    /// <summary>
    /// Routes a stat type to its Add method. Types not listed here leave the slot unchanged.
    /// </summary>
    public void AddUpgrade(CarUpgradeType type, CarSlot slot)
    {
        switch (type)
        {
            case CarUpgradeType.Handling:
                AddHandling(slot);
                break;
            case CarUpgradeType.Acceleration:
                AddAcceleration(slot);
                break;
            case CarUpgradeType.Speed:
                AddSpeed(slot);
                break;
            case CarUpgradeType.Robustness:
                AddRobustness(slot);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Returns the position in the filtered catalogue, which can differ from the EnumCar value when
    /// enum members are missing from the file. Returns -1 when the name is not found.
    /// </summary>
    public int GetCarIndexByName(string carName)
    {
        if (allCarsSlots == null)
            LoadCarsBase();
        for (int i = 0; i < allCarsSlots.Count; ++i)
        {
            if (allCarsSlots[i].name == carName)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Returns the catalogue instance itself, so changes made to it affect every holder, including
    /// the owned list where it is shared.
    /// </summary>
    public CarSlot FindCarSlotByCarName(string carName)
    {
        if (allCarsSlots == null)
            LoadCarsBase();
        for (int i = 0; i < allCarsSlots.Count; ++i)
        {
            if (allCarsSlots[i].name == carName)
                return allCarsSlots[i];
        }
        return null;
    }

    /// <summary>
    /// Does not load anything itself, so playerCarsSlots must be set first.
    /// </summary>
    public CarSlot FindPlayerCarSlotByCarName(string carName)
    {
        for (int i = 0; i < playerCarsSlots.Count; ++i)
        {
            if (playerCarsSlots[i].name == carName)
                return playerCarsSlots[i];
        }
        return null;
    }

    /// <summary>
    /// Clears only the purchase flags of one car's tiers. The bought flags and counters stay as
    /// they are.
    /// </summary>
    public void ResetPurchase(CarSlot carSlot)
    {
        for (int i = 0; i < carSlot.handlingUpgrades.Count; ++i)
            carSlot.handlingUpgrades[i].purchase = false;
        for (int i = 0; i < carSlot.accelerationUpgrades.Count; ++i)
            carSlot.accelerationUpgrades[i].purchase = false;
        for (int i = 0; i < carSlot.speedUpgrades.Count; ++i)
            carSlot.speedUpgrades[i].purchase = false;
        for (int i = 0; i < carSlot.robustnessUpgrades.Count; ++i)
            carSlot.robustnessUpgrades[i].purchase = false;
    }

    /// <summary>
    /// Applies the same clearing to every owned car. GetSaveData runs this before building the
    /// save.
    /// </summary>
    public void ResetAllPurchase()
    {
        foreach (CarSlot carSlot in playerCarsSlots)
        {
            for (int i = 0; i < carSlot.handlingUpgrades.Count; ++i)
                carSlot.handlingUpgrades[i].purchase = false;
            for (int i = 0; i < carSlot.accelerationUpgrades.Count; ++i)
                carSlot.accelerationUpgrades[i].purchase = false;
            for (int i = 0; i < carSlot.speedUpgrades.Count; ++i)
                carSlot.speedUpgrades[i].purchase = false;
            for (int i = 0; i < carSlot.robustnessUpgrades.Count; ++i)
                carSlot.robustnessUpgrades[i].purchase = false;
        }
    }

    /// <summary>
    /// Finds the current car's catalogue index by name. If the name is not found the index stays 0,
    /// so the search starts from index 1.
    /// </summary>
    public CarSlot NextSlot(CarSlot carslot)
    {
        int indexslot = 0;
        for (int i = 0; i < allCarsSlots.Count; ++i)
        {
            if (allCarsSlots[i].name == carslot.name)
            {
                indexslot = i;
                break;
            }
        }

        indexslot++;
        if (indexslot > allCarsSlots.Count - 1)
            indexslot = 0;

        // Skips hidden cars and wraps past the end. Example: 4 cars, current at index 3 and index
        // 0 hidden, so index 0 is skipped and index 1 is chosen.
        while (allCarsSlots[indexslot].hidden)
        {
            indexslot++;
            if (indexslot > allCarsSlots.Count - 1)
                indexslot = 0;
        }


        // Prefers the player's owned object, so its upgrades show, and falls back to the catalogue
        // entry.
        carslot = FindPlayerCarSlotByCarName(allCarsSlots[indexslot].name);
        if (carslot == null)
            carslot = allCarsSlots[indexslot];

        return carslot;
    }

    /// <summary>
    /// Mirrors NextSlot going backwards. An unknown name starts at 0, steps to -1 and wraps to the
    /// last car.
    /// </summary>
    public CarSlot PrevSlot(CarSlot carslot)
    {
        int indexslot = 0;
        for (int i = 0; i < allCarsSlots.Count; ++i)
        {
            if (allCarsSlots[i].name == carslot.name)
            {
                indexslot = i;
                break;
            }
        }

        indexslot--;
        if (indexslot < 0)
            indexslot = allCarsSlots.Count - 1;

        while (allCarsSlots[indexslot].hidden)
        {
            indexslot--;
            if (indexslot < 0)
                indexslot = allCarsSlots.Count - 1;
        }

        carslot = FindPlayerCarSlotByCarName(allCarsSlots[indexslot].name);
        if (carslot == null)
            carslot = allCarsSlots[indexslot];

        return carslot;
    }

    /// <summary>
    /// upgradeLvl01 scales each stat's tier count, and the cast truncates the result. Example: 5
    /// tiers at 0.5 give 2.5, which becomes 2 tiers counted. Returns null for an unknown name.
    /// </summary>
    public CarSlot CreateAICarSlot(string carName, float upgradeLvl01)
    {
        CarSlot tmpCarSlot = FindCarSlotByCarName(carName);
        if (tmpCarSlot == null)
            return null;

        CarSlot carSlot = new CarSlot();
        carSlot.name = tmpCarSlot.name;
        carSlot.initialHandling = tmpCarSlot.initialHandling;
        carSlot.initialAcceleration = tmpCarSlot.initialAcceleration;
        carSlot.initialSpeed = tmpCarSlot.initialSpeed;
        carSlot.initialRobustness = tmpCarSlot.initialRobustness;
        carSlot.curHandlingUpgardePoint = (int)(tmpCarSlot.handlingUpgrades.Count * upgradeLvl01);
        carSlot.curAccelerationUpgardePoint = (int)(tmpCarSlot.accelerationUpgrades.Count * upgradeLvl01);
        carSlot.curSpeedUpgradePoint = (int)(tmpCarSlot.speedUpgrades.Count * upgradeLvl01);
        carSlot.curRobustnessUpgradePoint = (int)(tmpCarSlot.robustnessUpgrades.Count * upgradeLvl01);

        // The catalogue's tier lists are shared rather than copied. CalcUpgradeParametrs only
        // reads their points, so the catalogue is left unchanged.
        carSlot.handlingUpgrades = tmpCarSlot.handlingUpgrades;
        carSlot.accelerationUpgrades = tmpCarSlot.accelerationUpgrades;
        carSlot.speedUpgrades = tmpCarSlot.speedUpgrades;
        carSlot.robustnessUpgrades = tmpCarSlot.robustnessUpgrades;
        carSlot = CalcUpgradeParametrs(carSlot);
        return carSlot;
    }
}

[System.Serializable]
public class CarsBase
{
    /// <summary>
    /// The root shape of the JSON file. JsonUtility matches the carsSlots field name to the file's
    /// key.
    /// </summary>
    public List<CarSlot> carsSlots = new List<CarSlot>();
}

[System.Serializable]
public class UpgradePoint
{
    /// <summary>
    /// The amount this tier adds to its stat.
    /// </summary>
    public float points;
    public int price;
    /// <summary>
    /// Ownership that survives saving. SetSaveData(List) rebuilds it from the saved counts.
    /// </summary>
    public bool bought;
    /// <summary>
    /// Set together with bought by the Add methods and cleared by ResetPurchase and
    /// ResetAllPurchase. Clone does not copy it.
    /// </summary>
    public bool purchase;
}

[System.Serializable]
public class CarSlot
{
    public string name = "Car_Name";

    public string prefabName;

    public int price = 10000;
    public bool bought = false;
    public bool locked = true;
    public bool hidden = false;
    public string lockDescription = "LockDescription";
    public string description = "description";

    public float initialHandling;
    public float initialAcceleration;
    public float initialSpeed;
    public float initialRobustness;

    /// <summary>
    /// Derived values. Only CalcUpgradeParametrs fills them, and loading from JSON does not
    /// recompute them.
    /// </summary>
    public float curHandling;
    public float curAcceleration;
    public float curSpeed;
    public float curRobustness;

    public List<UpgradePoint> handlingUpgrades;
    public List<UpgradePoint> accelerationUpgrades;
    public List<UpgradePoint> speedUpgrades;
    public List<UpgradePoint> robustnessUpgrades;

    /// <summary>
    /// The number of tiers bought from the front of each list, which is also the index of the next
    /// tier to buy.
    /// </summary>
    public int curHandlingUpgardePoint;
    public int curAccelerationUpgardePoint;
    public int curSpeedUpgradePoint;
    public int curRobustnessUpgradePoint;

    public bool isMaxHandling;
    public bool isMaxAcceleration;
    public bool isMaxSpeed;
    public bool isMaxRobustness;

    /// <summary>
    /// Starts with four empty tier lists, so Clone and the Add methods can iterate and index them.
    /// </summary>
    public CarSlot()
    {
        handlingUpgrades = new List<UpgradePoint>();
        accelerationUpgrades = new List<UpgradePoint>();
        speedUpgrades = new List<UpgradePoint>();
        robustnessUpgrades = new List<UpgradePoint>();
    }


    /// <summary>
    /// Leaves the four tier lists null. Clone and the upgrade methods need those lists set before
    /// they can be used on this slot.
    /// </summary>
    public CarSlot(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Copies the source's values into this slot and gives it new tier objects. Purchase flags are
    /// not copied, so they start false, and the cur stat values are not copied either. Callers such
    /// as SetSaveData(List) run CalcUpgradeParametrs afterwards.
    /// </summary>
    public void Clone(CarSlot carSlot)
    {
        this.name = carSlot.name;
        this.prefabName = carSlot.prefabName;

        this.initialHandling = carSlot.initialHandling;
        this.initialAcceleration = carSlot.initialAcceleration;
        this.initialSpeed = carSlot.initialSpeed;
        this.initialRobustness = carSlot.initialRobustness;

        this.price = carSlot.price;
        this.bought = carSlot.bought;
        this.locked = carSlot.locked;
        this.hidden = carSlot.hidden;
        this.lockDescription = carSlot.lockDescription;
        this.description = carSlot.description;

        this.handlingUpgrades = new List<UpgradePoint>();
        foreach (UpgradePoint item in carSlot.handlingUpgrades)
        {
            UpgradePoint newItem = new UpgradePoint();
            newItem.points = item.points;
            newItem.price = item.price;
            newItem.bought = item.bought;
            this.handlingUpgrades.Add(newItem);
        }

        this.accelerationUpgrades = new List<UpgradePoint>();
        foreach (UpgradePoint item in carSlot.accelerationUpgrades)
        {
            UpgradePoint newItem = new UpgradePoint();
            newItem.points = item.points;
            newItem.price = item.price;
            newItem.bought = item.bought;
            this.accelerationUpgrades.Add(newItem);
        }

        this.speedUpgrades = new List<UpgradePoint>();
        foreach (UpgradePoint item in carSlot.speedUpgrades)
        {
            UpgradePoint newItem = new UpgradePoint();
            newItem.points = item.points;
            newItem.price = item.price;
            newItem.bought = item.bought;
            this.speedUpgrades.Add(newItem);
        }

        this.robustnessUpgrades = new List<UpgradePoint>();
        foreach (UpgradePoint item in carSlot.robustnessUpgrades)
        {
            UpgradePoint newItem = new UpgradePoint();
            newItem.points = item.points;
            newItem.price = item.price;
            newItem.bought = item.bought;
            this.robustnessUpgrades.Add(newItem);
        }

        this.curHandlingUpgardePoint = carSlot.curHandlingUpgardePoint;
        this.curAccelerationUpgardePoint = carSlot.curAccelerationUpgardePoint;
        this.curSpeedUpgradePoint = carSlot.curSpeedUpgradePoint;
        this.curRobustnessUpgradePoint = carSlot.curRobustnessUpgradePoint;

        this.isMaxHandling = carSlot.isMaxHandling;
        this.isMaxAcceleration = carSlot.isMaxAcceleration;
        this.isMaxSpeed = carSlot.isMaxSpeed;
        this.isMaxRobustness = carSlot.isMaxRobustness;
    }
}

/// <summary>
/// A data holder with no behaviour. Being [System.Serializable], it can be stored as a field of a
/// Unity-serialized object.
/// </summary>
[System.Serializable]
public class Wheel
{
    public float radius;
    public bool isDriveWheel;
    public Transform _transform;
    public Vector3 rotate;
}
