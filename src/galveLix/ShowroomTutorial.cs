/*
 * Runs the showroom tutorial. Start reads saved flags and shows one toast: the purchase step while
 * the race-finish tutorial is not done, or the upgrade step once it is. vehiclePurchaseComplete
 * and vehicleUpgradeComplete each mark their step done, report it and hide the toast, only on the
 * first call.
 */
using UnityEngine;

namespace galveLix {
	public class ShowroomTutorial : MonoBehaviour {
		private TutorialToast _tutorialToast;
		
		public void vehiclePurchaseComplete() {
			// The saved flag makes every call after the first do nothing, so repeat purchases do
			// not report or hide again.
			if(!SettingManager.data.tutorialVehiclePurchase) {
				SettingManager.data.tutorialVehiclePurchase = true;
				
				AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.VehiclePurchase, true);
				_tutorialToast.hide();
			}
		}
		
		public void vehicleUpgradeComplete() {
			if(!SettingManager.data.tutorialVehicleUpgrade) {
				SettingManager.data.tutorialVehicleUpgrade = true;
				
				AnalyticsDecorator.instance.proceedTutorial(SettingData.TutorialSlide.VehicleUpgrade, true);
				_tutorialToast.hide();
			}
		}
		
		public void Start() {
			_tutorialToast = (Level.instance as Showroom).showroomMenu.tutorialToast;
			
			if(!SettingManager.data.tutorialRaceFinish && !SettingManager.data.tutorialVehiclePurchase) {
				var key = SettingData.TutorialSlide.VehiclePurchase;
				// This toast gets 1.5 and -1.0 where the race tutorials pass 0 and 5.0; it is
				// closed by the matching completion method.
				_tutorialToast.show("tutorial_" + key, 1.5f, -1.0f);
				AnalyticsDecorator.instance.proceedTutorial(key, false);
			} else
			if(SettingManager.data.tutorialRaceFinish && !SettingManager.data.tutorialVehicleUpgrade) {
				var key = SettingData.TutorialSlide.VehicleUpgrade;
				_tutorialToast.show("tutorial_" + key, 1.5f, -1.0f);
				AnalyticsDecorator.instance.proceedTutorial(key, false);
			}
		}
	}
}
