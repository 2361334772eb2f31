/*
 * Serializable data describing a Compaing, which holds cups; each Cup holds tracks, and each Track
 * holds the Spawn entries for its race. Compaing, Cup and Track each carry their own lock flag,
 * cash prize and car prizes. Fields hidden from the inspector hold runtime progress such as wins
 * and best times. Every Clone builds a deep copy by cloning each child object and copying every
 * array element by element, so a clone can change without touching its source. Any null array
 * makes Clone throw when it reads Length.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Stuff;

[Serializable]
public class Spawn
{
    public EnumCar spawnCar;
    /// <summary>
    /// [Range] only limits the inspector slider; values assigned from code are not clamped.
    /// </summary>
    [Range(1, 10)]
    public int upgradeLvl;

    [Range(0f, 1f)]
    public float aiDifficult = 1f;

    public Spawn Clone()
    {
        // A member-wise copy is enough here because every field is an enum or number.
        return new Spawn {spawnCar = spawnCar, upgradeLvl = upgradeLvl, aiDifficult = aiDifficult};
    }
}

[Serializable]
public class Compaing
{
    public string name = string.Empty;
    public string image;
    public string description = string.Empty;
    [HideInInspector]
    public int curCup = 0;
    public int curTrack = 0;
    public Cup[] cups;

    public bool isLocked = true;

    [HideInInspector]
    public bool isWin = false;

    //prize
    public int cashPrize;
    public EnumCar[] carsPrize;

    public Compaing Clone()
    {
        Compaing compaing = new Compaing();
        compaing.name = name;
        compaing.image = image;
        compaing.description = description;
        compaing.curCup = curCup;
        compaing.curTrack = curTrack;
        // The new array keeps the same length, and each element is a separate Cup clone.
        compaing.cups = new Cup[cups.Length];
        for (int i = 0; i < cups.Length; i++)
        {
            compaing.cups[i] = cups[i].Clone();
        }
        compaing.isLocked = isLocked;
        compaing.isWin = isWin;
        compaing.cashPrize = cashPrize;
        // The prize array is copied into a fresh array so the clone never shares it with the
        // source.
        compaing.carsPrize = new EnumCar[carsPrize.Length];
        for (int i = 0; i < carsPrize.Length; i++)
        {
            compaing.carsPrize[i] = carsPrize[i];
        }

        return compaing;
    }
}

[Serializable]
public class Cup
{
    public string name = string.Empty;
    public string image;
    public string description = string.Empty;
    public Track[] tracks;

    public bool isLocked = true;

    [HideInInspector]
    public bool IsAwardReceived;

    [HideInInspector]
    public bool isWin = false;

    //physic params
    [Range(0f, 1f)]
    public float traction = 1f;
    [Range(0f, 200f)]
    public float viscosity = 3f;

    //prize
    public int cashPrize;
    public EnumCar[] carsPrize;

    public Color tintColor;

    [Header("AI Cheat: x: distance, y: minFactor, z: maxFactor")]
    public Vector3 aiCheatFactor = new Vector3(350f, .8f, 1.25f);

    public Cup Clone()
    {
        Cup cup = new Cup();
        cup.name = name;
        cup.image = image;
        cup.description = description;
        // Each Track is cloned rather than shared, which in turn clones its spawns.
        cup.tracks = new Track[tracks.Length];
        for (int i = 0; i < tracks.Length; i++)
        {
            cup.tracks[i] = tracks[i].Clone();
        }
        cup.isLocked = isLocked;
        cup.IsAwardReceived = IsAwardReceived;
        cup.isWin = isWin;
        cup.cashPrize = cashPrize;
        cup.carsPrize = new EnumCar[carsPrize.Length];
        for (int i = 0; i < carsPrize.Length; i++)
        {
            cup.carsPrize[i] = carsPrize[i];
        }
        cup.traction = traction;
        cup.viscosity = viscosity;
        cup.tintColor = tintColor;
        cup.aiCheatFactor = aiCheatFactor;
        return cup;
    }
}

[Serializable]
public class Track
{
    public string name;
    public string scene_name;

    [Range(1, 15)]
    public int lapsCount = 3;

    public Spawn[] spawns;
    public string description;
    public string fullscreen_image;
    public string thumbnail_image;

    /// <summary>
    /// Starts as an empty array rather than null, so Clone can read its Length on a Track that
    /// never had opponents set.
    /// </summary>
    [HideInInspector]
    public int[] opponents = new int[0];

    [HideInInspector]
    public int finishPosition;
    [HideInInspector]
    public bool isWin = false;

    [HideInInspector]
    public float bestLapTime;

    [HideInInspector]
    public float bestRaceTime;

    //prize
    public int cashPrize;
    public EnumCar[] carsPrize;
    public bool isLocked;

    public Track Clone()
    {
        Track track = new Track();
        track.name = name;
        track.scene_name = scene_name;
        track.lapsCount = lapsCount;
        // Each Spawn is cloned, so the two tracks' spawn lists can be edited separately.
        track.spawns = new Spawn[spawns.Length];
        for (int i = 0; i < spawns.Length; i++)
        {
            track.spawns[i] = spawns[i].Clone();
        }
        track.description = description;
        track.fullscreen_image = fullscreen_image;
        track.thumbnail_image = thumbnail_image;
        track.bestLapTime = bestLapTime;
        track.bestRaceTime = bestRaceTime;
        track.finishPosition = finishPosition;
        track.isWin = isWin;
        track.opponents = new int[opponents.Length];
        for (int i = 0; i < opponents.Length; i++)
        {
            track.opponents[i] = opponents[i];
        }
        track.cashPrize = cashPrize;
        track.carsPrize = new EnumCar[carsPrize.Length];
        for (int i = 0; i < carsPrize.Length; i++)
        {
            track.carsPrize[i] = carsPrize[i];
        }
        track.isLocked = isLocked;
      
        return track;
    }
}
