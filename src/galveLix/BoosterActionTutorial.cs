/*
 * Trigger zone that reacts when the player's car enters. It shows the booster-practice tutorial
 * toast, reports the step to analytics and deactivates itself, so it fires once.
 */
using UnityEngine;

namespace galveLix {
	public class BoosterActionTutorial : MonoBehaviour {
		public void OnTriggerEnter(Collider collider) {
			Console.trace("BoosterActionTutorial::OnTriggerEnter(): " + collider.name);
			if(collider.CompareTag("Car")) {
				var controller = collider.gameObject.GetComponent<AI>();
				// Only a Car-tagged collider whose AI component is marked as the player counts;
				// other tagged cars pass through.
				if(controller != null && controller.isPlayer) {
					var key = SettingData.TutorialSlide.BoosterPractise;
					var toast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
					toast.show("tutorial_" + key, 0, 5.0f);
					AnalyticsDecorator.instance.proceedTutorial(key, true);
					
					gameObject.SetActive(false);
				}
			}
		}
	}
}
