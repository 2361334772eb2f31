/*
 * Serializable records for cars, tracks and seasons make up one Save, which the static GameSaver
 * keeps in memory. It turns the Save into JSON with JsonUtility and stores it at
 * GlobalSettings.File_save through JSONSaver. The first read of GameSave loads that file, or
 * creates it when BinarySaver reports it missing. Loading passes the data on to CarManager and
 * CompaingControl. SaveTrack, SaveSeason and SaveCar only change the in-memory save, so a SaveGame
 * call must follow before anything reaches the file.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;
using System.Collections.Generic;

[Serializable]
public class CarSlotSaver
{
	public string name;
	public int handlingUpgrade;
	public int accelerationUpgrade;
	public int speedUpgrade;
	public int robustnessUpgrade;
}

[Serializable]
public class TrackSaver
{
	public string name;
	public float bestLapTime;
	public float raceTime;
	public int finishPosition;
	public int[] opponents;
}

[Serializable]
public class SeasonSaver
{
	public string name;
	public bool IsAwardReceived;
}

[Serializable]
public class Save
{
	public List<CarSlotSaver> cars = new List<CarSlotSaver>();
	public List<TrackSaver> tracks;
	public List<SeasonSaver> seasons;
	public int progressCompaing;
	public int progressCup;
	public int progressTrack;
	public string car;
}

public class GameSaver : MonoBehaviour
{
	/// <summary>
	/// The cached save. It stays null until the first GameSave read or an explicit LoadGame or
	/// CreateSave.
	/// </summary>
	public static Save _gameSave; 

	public static Save GameSave
	{
		get
		{

                
			// A missing file creates a new save; an existing one loads CarManager's car base
			// before the JSON. If anything throws, only a warning is logged, the returned value
			// may be null, and the next read tries again.
			if (_gameSave == null)
			{
				try
				{
					if (!BinarySaver.FileExist (GlobalSettings.File_save))
					{
						CreateSave();
					}
					else
					{
						CarManager.Instance.LoadCarsBase();
						LoadGame();	
					}
				}
				catch(System.Exception e)
				{
					Debug.LogWarning("Game wasn't loaded!        "+ e);
				}
			}
			return _gameSave;
		}
	}

	public static void CreateSave()
	{
		InitSave();
	}

	public static void LoadGame()
	{
		// Replaces the cached save with the parsed file. The cars reach CarManager only when the
		// list is present, while CompaingControl always gets the whole save.
		_gameSave = JsonUtility.FromJson<Save>(JSONSaver.Load(GlobalSettings.File_save));

		if(_gameSave.cars != null)
			CarManager.Instance.SetSaveData(_gameSave.cars);

		CompaingControl.Instance.SetSaveData( _gameSave );
	}

	public static void SaveGame ()
	{
		// Writes the cached instance directly and does not trigger the lazy load in GameSave.
		JSONSaver.Save( JsonUtility.ToJson( _gameSave ), GlobalSettings.File_save );
	}

	public static void SaveGame(Save data)
	{
		JSONSaver.Save( JsonUtility.ToJson( data ), GlobalSettings.File_save );
	}

	static void InitSave()
	{
		// The fresh save is written and read straight back, so it goes through the same LoadGame
		// path that hands data on. Garage checks the empty car name to skip restoring a car.
		_gameSave = new Save() { car = string.Empty };

		SaveGame (_gameSave);
		LoadGame ();
		Debug.Log ( "Create SaveGame" );
	}

	public static void SaveTrack(Track track)
	{
		// Upsert keyed by track name. Note that raceTime is filled from the track's bestRaceTime.
		TrackSaver ts = GameSave.tracks.Find((TrackSaver t) => { return t.name == track.name; });

		if(ts == null)
		{
			TrackSaver n_ts = new TrackSaver();
			n_ts.name = track.name;
			n_ts.bestLapTime = track.bestLapTime;
			n_ts.raceTime = track.bestRaceTime;
			n_ts.finishPosition = track.finishPosition;
			n_ts.opponents = track.opponents;
			GameSave.tracks.Add(n_ts);
		}
		else
		{
			ts.finishPosition = track.finishPosition;
			ts.bestLapTime = track.bestLapTime;
			ts.raceTime = track.bestRaceTime;
			ts.opponents = track.opponents;
		}
	}

	public static void SaveSeason(Cup cup)
	{
		SeasonSaver ss = GameSave.seasons.Find((SeasonSaver s) => { return s.name == cup.name; });

		if(ss == null)
		{
			SeasonSaver n_ss = new SeasonSaver();
			n_ss.name = cup.name;
			n_ss.IsAwardReceived = cup.IsAwardReceived;
			GameSave.seasons.Add(n_ss);
		}
		else
		{
			ss.IsAwardReceived = cup.IsAwardReceived;
		}
	}

	public static void SaveCar(CarSlot carSlot)
	{
		// Same upsert, keyed by slot name. An existing record keeps its name and only gets the
		// four upgrade levels.
		CarSlotSaver cs = GameSave.cars.Find((CarSlotSaver c) => { return c.name == carSlot.name; });

		if(cs == null)
		{
			CarSlotSaver n_cs = new CarSlotSaver();
			
			n_cs.name = carSlot.name;
			n_cs.handlingUpgrade = carSlot.curHandlingUpgardePoint;
			n_cs.accelerationUpgrade = carSlot.curAccelerationUpgardePoint;
			n_cs.speedUpgrade = carSlot.curSpeedUpgradePoint;
			n_cs.robustnessUpgrade = carSlot.curRobustnessUpgradePoint;
	
			GameSave.cars.Add(n_cs);
		}
		else
		{
			cs.handlingUpgrade = carSlot.curHandlingUpgardePoint;
			cs.accelerationUpgrade = carSlot.curAccelerationUpgardePoint;
			cs.speedUpgrade = carSlot.curSpeedUpgradePoint;
			cs.robustnessUpgrade = carSlot.curRobustnessUpgradePoint;
		}
	}
}
