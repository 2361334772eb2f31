/*
 * Base input scheme shared by the keyboard, wheel, swipe and touch controls. It holds the car, the
 * option flags and the action button rect. Init must run after car is set, because it caches the
 * car's transform. The base OutputControl only fires the action booster and returns a zero vector,
 * so subclasses call it first and then build their own steering vector.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix;

public class Control {
    public Control() { }

	public bool autoGas = false;
	public bool flipControl = false;

	public RectTransform _action; // Container for action icon
	/// <summary>
	/// Write-only. A value of 1 shows Bevel, a value above 1 shows BevelBadge with the number, and
	/// 0 or less hides both.
	/// </summary>
	public int countAction {
		set {
			Transform bevel = _action.Find("Bevel");
			Transform bevelBadge = _action.Find("BevelBadge");
			bevel.gameObject.SetActive(value == 1);
			bevelBadge.gameObject.SetActive(value > 1);
			if (value > 1) {
				Text text = bevelBadge.Find("Text").GetComponent<Text>();
				text.text = string.Empty + value;
			}
		}
	}

	public Car car;
	public Transform carTransform;
	public bool canUseAction = false;

	private Vector2 _touchPosition;

	public virtual void Init() {
		carTransform = car.transform;
	}

	public virtual void InputUpdate() {

	}

	public virtual Vector3 OutputControl() {
		if (Input.touchCount > 0) {
			for (int i = 0; i < Input.touches.Length; i++) {
				_touchPosition = Input.touches[i].position;
				// Only a touch in its Began phase fires, so a finger held on the button does not
				// trigger the booster again on later frames.
				if (RectTransformUtility.RectangleContainsScreenPoint(_action, _touchPosition) && Input.touches[i].phase == TouchPhase.Began && car.actionBooster != null && canUseAction) {
					car.ActivateActionBooster();
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Space) && car.actionBooster != null && canUseAction) {
			car.ActivateActionBooster();
		}

		return Vector3.zero;
	}

	public virtual void DrawGUI() {

	}

	public virtual void ShowControls(bool val) {
	}

}
