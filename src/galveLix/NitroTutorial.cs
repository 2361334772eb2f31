/*
 * Trigger zone that fires for any Car-tagged collider. It shows the nitro-practice tutorial toast,
 * reports the step to analytics and deactivates itself, so it fires once.
 */
using UnityEngine;

namespace galveLix {
	public class NitroTutorial : MonoBehaviour {
		public void OnTriggerEnter(Collider collider) {
			Console.trace("NitroTutorial::OnTriggerEnter(): " + collider.name);
			if(collider.CompareTag("Car")) {
				var key = SettingData.TutorialSlide.NitroPractise;
				var toast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
				toast.show("tutorial_" + key, 0, 5.0f);
				AnalyticsDecorator.instance.proceedTutorial(key, true);
				
				gameObject.SetActive(false);
			}
		}
	}
}
