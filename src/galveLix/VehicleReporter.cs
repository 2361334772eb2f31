/*
 * Logs one tab-separated line per vehicle placed two levels under this object: group, then car.
 * Each car's transform name finds its CarSlot by prefab name, and its Body child supplies the
 * DestructibleVehicle. The line holds weight, max health, purchase price, total and mean upgrade
 * price, summed initial stats and summed upgrade points.
 */
using UnityEngine;
using System.Collections.Generic;

namespace galveLix {
	public class VehicleReporter : MonoBehaviour {
		private List<CarSlot> _allCars;
		
		public VehicleReporter() {
		}
		
		/// <summary>
		/// Linear search by prefab name. A car transform with no matching slot throws, which stops
		/// the whole report.
		/// </summary>
		private CarSlot getCarSlot(string id) {
			for(int i = 0; i < _allCars.Count; i++) {
				CarSlot carSlot = _allCars[i];
				if(carSlot.prefabName == id) return carSlot;
			}
			throw new UnityException("Cannot find car '"+id+"'.");
		}
		
		private float getUpgradePoints(List<UpgradePoint> upgradeList) {
			float points = 0.0f;
			for (int i = 0; i < upgradeList.Count; i++) {
				UpgradePoint upgradePoint = upgradeList[i];
				points += upgradePoint.points;
			}
			return points;
		}
		
		private float getUpgradePrice(List<UpgradePoint> upgradeList) {
			float price = 0;
			for (int i = 0; i < upgradeList.Count; i++) {
				UpgradePoint upgradePoint = upgradeList[i];
				if(upgradePoint.price < 0) {
					// Negative prices count at 40 times their size: prices 100 and -5 add up to
					// 100 + 200 = 300.
					price += Mathf.Abs(upgradePoint.price) * 40;
				} else {
					price += upgradePoint.price;
				}
			}
			return price;
		}
		
		public void Awake() {
			_allCars = DataManager.GetCars();
		}
		
		public void Start() {
			Console.traceTimeStamp = false;
			Console.warning("Vehicles:");
			
			string output = string.Empty;
			
			// Only direct children are walked: each child of this object is a group, and each of
			// its children is one car named as its prefab.
			foreach(Transform type in this.transform) {
				foreach(Transform car in type) {
					// CHARACTERS
					DestructibleVehicle body = car.Find("Body").GetComponent<DestructibleVehicle>();
					CarSlot carSlot = getCarSlot(car.name);
					
					// INITIALS
					var realInitialRate = carSlot.initialAcceleration + carSlot.initialHandling + carSlot.initialRobustness + carSlot.initialSpeed;
					// PRICES
					var realPrice = getUpgradePrice(carSlot.accelerationUpgrades) +
									getUpgradePrice(carSlot.handlingUpgrades) +
									getUpgradePrice(carSlot.robustnessUpgrades) +
									getUpgradePrice(carSlot.speedUpgrades);
					// RATES
					var realRate = getUpgradePoints(carSlot.accelerationUpgrades) +
									getUpgradePoints(carSlot.handlingUpgrades) +
									getUpgradePoints(carSlot.robustnessUpgrades) +
									getUpgradePoints(carSlot.speedUpgrades);
					
					// MIDS
					var upgradeCounter = carSlot.accelerationUpgrades.Count +
									carSlot.handlingUpgrades.Count +
									carSlot.robustnessUpgrades.Count +
									carSlot.speedUpgrades.Count;
					// Means are taken over the upgrades of all four stats together: points 2, 2
					// and 4 over 3 upgrades give 2.667. These are float divisions, so a car with
					// no upgrades prints NaN rather than throwing.
					var midRate = realRate / upgradeCounter;
					var midPrice = realPrice / upgradeCounter;
					int price = carSlot.price;
					// The car price follows the same ×40 rule for negative values as the upgrade
					// prices.
					if(price < 0) {
						price = Mathf.Abs(price) * 40;
					}
					output += (car.name + "\t" + body.weight + "\t" + body.maxHealth + "\t" + price +
								  			  "\t" + realPrice + "\t" + midPrice.ToString("0.000") +
											  "\t" + realInitialRate  +
											  "\t" + realRate + "\n");
				}
			}
			
			Console.trace(output);
		}
	}
}
