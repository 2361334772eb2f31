/*
 * Static gateway to data: GetCompaings returns the campaign list stored on the DB resource, and
 * GetCars reloads the car base through CarManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoBehaviour {

	public List<Compaing> compaings;

	public static List<Compaing> GetCompaings()
	{
		DataManager db = Resources.Load<DataManager>("DB");
		return db.compaings;
	}

	public static List<CarSlot> GetCars()
	{
		CarManager.Instance.LoadCarsBase();
		return CarManager.Instance.allCarsSlots;
	}

	
}
