/*
 * Garage holds the selected car slot. Init loads or creates the save and restores the saved car,
 * looking in owned slots first and then in the full list. Prev and Next step through CarManager's
 * slots. SelectCar records the name in the save but writes the file only for a bought car. BuyCar
 * registers the purchase, reports achievements and analytics, and writes the save.
 */
using UnityEngine;
using galveLix;

public class Garage : MonoBehaviour
{
	[HideInInspector]
	public CarSlot garageSlot;

	public void Init()
	{
		// The load or create is done explicitly here, so calling Init after the save is already
		// loaded replaces the cached copy with the file's contents.
		if(!BinarySaver.FileExist( GlobalSettings.File_save))
		{
			GameSaver.CreateSave();
		}
		else
		{
			CarManager.Instance.LoadCarsBase();
			GameSaver.LoadGame();
		}             
             
		if(GameSaver.GameSave.car!=string.Empty)
		{
			Console.trace ( "LOAD " + GameSaver.GameSave.car);
			// If the player doesn't own the saved car, the full car list is the fallback.
			garageSlot = CarManager.Instance.FindPlayerCarSlotByCarName(GameSaver.GameSave.car) ?? CarManager.Instance.FindCarSlotByCarName(GameSaver.GameSave.car);
		}

		if(garageSlot !=null)
		{
			// Car_Name is treated as a placeholder slot and swapped for FormulaOne.
			if(garageSlot.name == "Car_Name")
			{
				Debug.Log("USE default cars");
				garageSlot = CarManager.Instance.FindCarSlotByCarName("FormulaOne");
			}
			SelectCar();
		}


	}

	public void Prev()
	{
		garageSlot = CarManager.Instance.PrevSlot(garageSlot);
		SelectCar();
	}

	public void Next()
	{
		garageSlot = CarManager.Instance.NextSlot(garageSlot);
		SelectCar();
	}

	public void SelectCar()
	{
		// The name is always stored in memory but written here only for a bought car. A later
		// SaveGame elsewhere still writes whatever is stored.
		GameSaver.GameSave.car = garageSlot.name;
		if (garageSlot.bought)
		{
			GameSaver.SaveGame();
		}
	}

	/// <summary>
	/// Level.instance must be a Showroom, because the tutorial call below reaches it through an
	/// as-cast.
	/// </summary>
	public void BuyCar()
	{
		CarManager.Instance.AddPlayerCar(garageSlot);
		garageSlot.bought = true;
		GameSaver.SaveCar(garageSlot);

        (Level.instance as Showroom).tutorial.vehiclePurchaseComplete();

		switch (garageSlot.name)
		{
		case "Tractor":
			SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_TRACTOR" );
			break;
		case "Cart":
			SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_CART" );
			break;
		case "Bobsleigh":
		case "SnowScooter":
			SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_WINTER_VEHICLE" );
			break;
		case "Police":
			SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_POLICE" );
			break;
		default:
			break;
		}
		
		SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_VEHICLE_BOUGHT" );
		// AddPlayerCar has already run, so the count includes this purchase. The achievement fires
		// when this car is the second one owned.
		if (CarManager.Instance.playerCarsSlots.Count == 2)
		{
			SocialDecorator.instance.reportProgress( "ACHIEVEMENT_ID_SECOND_VEHICLE" );
		}

		int track_index = 0;
		Track track = CompaingControl.Instance.GetTrackByNum( GameSaver.GameSave.progressCompaing,
		                                                       GameSaver.GameSave.progressCup,
		                                                       GameSaver.GameSave.progressTrack );
		// The track found by the progress numbers is looked up again by name only to get its index
		// for analytics.
		track = CompaingControl.Instance.GetTrackByName( track.name, out track_index );
		AnalyticsDecorator.instance.unlockVehicle( CarManager.Instance.GetCarIndexByName( garageSlot.name ),
		                                     track_index,
		                                     SettingManager.data.coinsOverall,
		                                     SettingManager.data.beadsOverall );

		GameSaver.SaveGame();
	}

}
