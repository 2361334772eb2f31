/*
 * Trigger zone that fires for any Car-tagged collider. It shows the input-practice tutorial toast,
 * reports the step to analytics and deactivates itself, so it fires once.
 */
using UnityEngine;

namespace galveLix {
	public class InputTutorial : MonoBehaviour {
		public void OnTriggerEnter(Collider collider) {
			Console.trace("InputTutorial::OnTriggerEnter(): " + collider.name);
			if(collider.CompareTag("Car")) {
				var key = SettingData.TutorialSlide.InputPractise;
				var control = SettingManager.data.control;
				var toast = (Level.instance as GrandPrix).gameMenu.tutorialToast;
				// The toast key also carries the control setting, as tutorial_<slide>_<control>,
				// so each control scheme gets its own text.
				toast.show("tutorial_" + key + "_" + control, 0, 5.0f);
				AnalyticsDecorator.instance.proceedTutorial(key, true);
				
				gameObject.SetActive(false);
			}
		}
	}
}
