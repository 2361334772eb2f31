/*
 * Chooses and drives the active input scheme for the player's car. Init(car) must run before
 * Update, since InitControl builds curControl from the platform and the control setting and wires
 * the UI rects into it. Each Update passes curControl's output vector to the car. It also listens
 * to the car's booster events, spinning the action icon through random sprites before showing the
 * real one.
 */
using UnityEngine;
using System.Collections;
using galveLix;
using UnityEngine.UI;

public class ControlController : MonoBehaviour {
	public Transform steeringWheel;
	public Transform swipe;
	public Transform touch;
	public Transform	joystick;

	public bool	autoGas	= false;
	public bool	flipControl	= false;

	public Car car; 

	public Sprite[] actions;
	private Image _actionIcon;

	private Control curControl;

	/// <summary>
	/// Draws a random index different from the last one returned, so successive spin frames show
	/// different sprites. _actionIndex starts at -1, so the first draw is unrestricted.
	/// </summary>
	public Sprite GetActionSprite() {
		int newIndex = Random.Range(0, actions.Length);
		while (newIndex == _actionIndex) {
			newIndex = Random.Range(0, actions.Length);
		}
		_actionIndex = newIndex;

		return actions [newIndex];
	}

	public void SetActionSprite(Sprite sprite) {
		// Get cached reference to action icon
		if (_actionIcon == null) {
			_actionIcon = curControl._action.Find ("Icon").GetComponent<Image> ();
		}
		// If sprite isn't null - show it, else - hide it
		if (sprite != null) {
			_actionIcon.gameObject.SetActive (true);
			_actionIcon.sprite = sprite;
		} else {
			_actionIcon.gameObject.SetActive (false);
			_actionIcon.sprite = null;
		}
	}

	/// <summary>
	/// Sprites must be named "action_" plus the booster name. Any other name throws rather than
	/// returning null.
	/// </summary>
	public Sprite GetActionSpriteByName(string name) {
		for (int i = 0; i < actions.Length; i++) {
			Sprite action = actions[i];
			if (action.name == "action_" + name) {
				return action;
			}
		}
		throw new UnityException("Cannot find sprite for action 'action_" + name + "'.");
	}

	public void Init(Car car) {
		this.car = car;
		InitControl();
	}

	///Init input control
	public void InitControl(){
		// On Android and iPhone the saved setting picks the panel and scheme. Other platforms use
		// KeyboardControl with the Touch panel's Action button.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			switch (SettingManager.data.control) {
			case SettingData.ControlType.SteeringWheel:
				steeringWheel.gameObject.SetActive (true);
				swipe.gameObject.SetActive (false);
				touch.gameObject.SetActive (false);
				joystick.gameObject.SetActive (false);

				RuderControl ruderControl = new RuderControl ();
				ruderControl._rudder = steeringWheel.Find ("Rudder") as RectTransform;
				ruderControl._gas = steeringWheel.Find ("Nitro") as RectTransform;
				ruderControl._nitro = steeringWheel.Find ("Nitro") as RectTransform;
				ruderControl._action = steeringWheel.Find ("Action") as RectTransform;

				curControl = ruderControl;
				break;

			case SettingData.ControlType.Joystick:
				steeringWheel.gameObject.SetActive (false);
				swipe.gameObject.SetActive (false);
				touch.gameObject.SetActive (false);
				joystick.gameObject.SetActive (true);

				TouchControl touchControl = new TouchControl ();
				touchControl._left = joystick.Find ("Left") as RectTransform;
				touchControl._right = joystick.Find ("Right") as RectTransform;
				touchControl._action = joystick.Find ("Action") as RectTransform;
				curControl = touchControl;
				break;

			case SettingData.ControlType.Touch:
				steeringWheel.gameObject.SetActive (false);
				swipe.gameObject.SetActive (false);
				touch.gameObject.SetActive (true);
				joystick.gameObject.SetActive (false);

				TouchControl touchControl2 = new TouchControl ();
				touchControl2._left = touch.Find ("Left") as RectTransform;
				touchControl2._right = touch.Find ("Right") as RectTransform;
				touchControl2._action = touch.Find ("Action") as RectTransform;
				curControl = touchControl2;
				break;
			}
		} else {
			curControl = new KeyboardControl ();
			curControl._action = touch.Find ("Action") as RectTransform;
		}

		//set the control properties
		curControl.car = this.car;
		// autoGas is forced on for every scheme; this component's own autoGas and flipControl
		// fields are not passed on.
		curControl.autoGas = true;
		// On these two tracks the action button is hidden and no booster subscription is made, so
		// the icon never changes there.
		if (ShareData.loadedTrack.name == "01-tutorial" || ShareData.loadedTrack.name == "02-summer_days")
			curControl._action.gameObject.SetActive (false);
		else
			this.car.OnBoosterAction += OnBoosterAction;
		
		// Runs last because Init reads car.transform and, in several schemes, the rects assigned
		// above.
		curControl.Init ();
	}

	/// <summary>
	/// Ignores cars that are not player-controlled. A quantity update only refreshes the badge.
	/// Otherwise the button is disabled and either the spin starts or, for a null booster, the icon
	/// is cleared.
	/// </summary>
	private void OnBoosterAction(BoosterAction boosterAction, bool isQuantityUpdate) {
		if (!this.car.GetAI().isPlayer) {
			return;
		}
		if (isQuantityUpdate) {
			curControl.countAction = boosterAction.count;
		} else {
			curControl.canUseAction = false;
			if (boosterAction != null) {
				StartCoroutine(SetActionSpriteCoroutine (boosterAction));
				SoundPlayer.instance.play("BoosterSpin", 0f);
			} else {
				SetActionSprite(null);
			}
		}
	}

	/// <summary>
	/// Shows 5 random sprites 0.2 seconds apart, about one second, before the real sprite. Use is
	/// re-enabled only at the end.
	/// </summary>
	private IEnumerator SetActionSpriteCoroutine(BoosterAction boosterAction) {
		float step = 0.2f;
		for (int i = 0; i < 5; i++) {
			SetActionSprite(GetActionSprite());
			yield return new WaitForSeconds(step);
		}
		SetActionSprite(GetActionSpriteByName(boosterAction.name));
		curControl.canUseAction = true;
		curControl.countAction = boosterAction.count;
	}

	/// <summary>
	/// Unsubscribes from the old car before swapping, so that car's booster events no longer reach
	/// this controller. It re-subscribes under the same track rule and re-runs Init so the control
	/// caches the new car's transform.
	/// </summary>
	public void SetCar(Car car) {
		this.car.OnBoosterAction -= OnBoosterAction;
		this.car = car;
		if (ShareData.loadedTrack.name != "01-tutorial" && ShareData.loadedTrack.name != "02-summer_days")
			this.car.OnBoosterAction += OnBoosterAction;
		curControl.car = car;
		curControl.Init ();
	}

	private bool _moveInterfaceEnabled = true;
	public bool MoveInterfaceEnabled {
		get { return _moveInterfaceEnabled; }
		set { _moveInterfaceEnabled = value; }
	}

	private bool _moveControlEnabled = true;
	public bool MoveControlEnabled {
		get { return _moveControlEnabled; }
		set { _moveControlEnabled = value; }
	}

	private int _actionIndex = -1;

	void Update() {
		// Pause skips both output and InputUpdate. Level.instance is cast to GrandPrix, so this
		// needs that level type.
		if ((Level.instance as GrandPrix).pauseGame == true)
			return;
		if (_moveControlEnabled) {
	
			// With move control off, the booster button in OutputControl is not polled either,
			// while InputUpdate still runs.
			car.SetMoveVectorSmooth(curControl.OutputControl());
		}
		curControl.InputUpdate();
	}

	public void ShowControls(bool val) {
		// Deactivating this GameObject also stops Update until it is shown again.
		gameObject.SetActive(val);
		Console.trace("ShowControls " + val);
		curControl.ShowControls(val);
	}
}
