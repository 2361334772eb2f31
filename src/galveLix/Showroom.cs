/*
 * Drives the garage scene on top of Level. The player drags with touch or mouse to spin the car
 * platform, with velocity smoothing and decay, and the top bar shows beads and coins. Race
 * winnings are added to saved coins in Awake, but the bar first shows the old balance and switches
 * to the new one when the screen fade completes. The scene also starts Facebook, the store and
 * first-session social sign-in, and reselects the current car at each battery check.
 */
using branoren;

using System;

using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

namespace galveLix
{
	public class Showroom : Level
	{
		private ShowroomMenu _showroomMenu;

		private ShowroomTutorial _tutorial;

		private Transform _standTransform;

		/// <summary>
		/// Covers the whole screen at the size it had when the object was created; drags outside it
		/// are ignored.
		/// </summary>
		private readonly Rect scrollRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);

		private Vector2 _mouseVelocity = Vector2.zero;

		private Vector2 _lastPosition = Vector2.zero;

		/// <summary>
		/// Current platform angle in degrees about the down axis; it starts at 155.
		/// </summary>
		private float _scroll = 155.0f;

		/// <summary>
		/// The winnings that Awake added to coins, still to be shown when the fade completes.
		/// </summary>
		private int _winning;

		public ShowroomMenu showroomMenu
		{
			get
			{
				if (_showroomMenu == null)
				{
					_showroomMenu = transform.Find("GarageMenu").GetComponent<ShowroomMenu>();
				}
				return _showroomMenu;
			}
		}

		public ShowroomTutorial tutorial
		{
			get
			{
				if (_tutorial == null)
				{
					_tutorial = transform.GetComponent<ShowroomTutorial>();
				}
				return _tutorial;
			}
		}

		public override int beads
		{
			set
			{
				showroomMenu.topBar.beads = value;
			}
		}

		public override int coins
		{
			set
			{
				showroomMenu.topBar.coins = value;
			}
		}

		public override void applySettings()
		{
			base.applySettings();
			environment.applySettings();
			showroomMenu.applyLocale();
		}

		protected override void chargeBatteryInvoker()
		{
			base.chargeBatteryInvoker();
			GarageView navigationBar = showroomMenu.navigationBar;
			navigationBar.OnSelectCar(navigationBar.garage.garageSlot);
		}

		/// <summary>
		/// Android and iPhone use only the first touch, and other platforms use the left mouse
		/// button. A zero last position means there is no previous sample, so a drag's first frame
		/// only records its point. After that, velocity eases toward the per-frame movement with
		/// weight 15 × deltaTime.
		/// </summary>
		private void updateInput()
		{
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (Input.touchCount > 0)
				{
					Touch touch = Input.GetTouch(0);
					if (scrollRect.Contains(touch.position)
						&& (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary))
					{
						Vector2 mousePosition = touch.position;
						if (_lastPosition.sqrMagnitude != 0f)
						{
							_mouseVelocity = Vector2.Lerp(_mouseVelocity, mousePosition - _lastPosition, 15.0f * Time.deltaTime);
						}
						_lastPosition = mousePosition;
					}
					else
					{
						_lastPosition = Vector2.zero;
					}
					return;
				}
				_lastPosition = Vector2.zero;
				return;
			}
			if (scrollRect.Contains(Input.mousePosition) && Input.GetMouseButton(0))
			{
				Vector2 mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
				if (_lastPosition.sqrMagnitude != 0f)
				{
					_mouseVelocity = Vector2.Lerp(_mouseVelocity, mousePosition - _lastPosition, 15.0f * Time.deltaTime);
				}
				_lastPosition = mousePosition;
			}
			else
			{
				_lastPosition = Vector2.zero;
			}
		}

		/// <summary>
		/// Runs every frame even while input is off, so a flick keeps the car spinning as it slows.
		/// At 60 fps the angle moves a quarter of the way toward 0.35 × velocity.x each frame, and
		/// velocity shrinks by 1%.
		/// </summary>
		private void updateRotation()
		{
			_scroll = Mathf.Lerp(_scroll, _scroll + _mouseVelocity.x * 0.35f, 15.0f * Time.smoothDeltaTime);
			_mouseVelocity *= 1.0f - 0.6f * Time.smoothDeltaTime;
			_standTransform.localRotation = Quaternion.AngleAxis(_scroll, Vector3.down);
		}

		public override void Awake()
		{
			base.Awake();
			// Adds the last race winnings to coins and clears them at once, so they are credited
			// only once; the bar shows them when the fade completes.
			if (SettingManager.data.winning > 0)
			{
				AnalyticsDecorator.instance.sourceCoins("Reward", SettingManager.data.winning, "Gameplay");
				SettingManager.data.coins += SettingManager.data.winning;
				_winning = SettingManager.data.winning;
				SettingManager.data.winning = 0;
			}
			if (!FBLogin.isInitialized)
			{
				FBLogin.init(null);
			}
			else
			{
				FB.ActivateApp();
			}
			_standTransform = transform.Find("CarPlatform");
		}

		public override void OnApplicationPause(bool pause)
		{
			base.OnApplicationPause(pause);

			if (IsInvoking("socialPauseDelay"))
			{
				CancelInvoke("socialPauseDelay");
			}

			if (pause)
			{
				SocialDecorator.instance.pause = true;
			}
			else
			{
				Invoke("socialPauseDelay", 0.25f);
				if (FB.IsInitialized)
				{
					FB.ActivateApp();
				}
			}
		}

		private void socialPauseDelay()
		{
			SocialDecorator.instance.pause = false;
		}

		public override void Start()
		{
			base.Start();
			Console.trace("SettingManager.data.coins = " + SettingManager.data.coins + ", SettingManager.data.winning = " + SettingManager.data.winning);
			if (!StoreKitDecorator.instance.isInitialized)
			{
				StoreKitDecorator.instance.initialize();
			}
			Console.warning("SettingManager.data.gameSessionCount = " + SettingManager.data.gameSessionCount);
			if (SettingManager.data.gameSessionCount == 0)
			{
				Console.warning("SocialDecorator.instance.isAuthenticated = " + SocialDecorator.instance.isAuthenticated);
				if (!SocialDecorator.instance.isAuthenticated)
				{
					SocialDecorator.instance.authenticate(null, false);
				}
			}
			beads = SettingManager.data.beads;
			// Shows the balance without winnings. With 100 saved coins and 20 winnings, Awake made
			// 120; the bar shows 100 here and 120 after the fade.
			coins = SettingManager.data.coins - _winning;
			AnalyticsDecorator.instance.startShowroom();
			// An empty battery opens the charge panel straight away.
			if (SettingManager.data.charge == 0)
			{
				showroomMenu.chargePanel.open();
			}
			ScreenOverlay.instance.addEventListener("complete", onScreenFadeComplete);
		}

		private void onScreenFadeComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeComplete);
			if (_winning > 0)
			{
				coins = SettingManager.data.coins;
				_winning = 0;
			}
		}

		public void Update()
		{
			// Drag input is read only when no top-bar panel is open.
			if (showroomMenu.topBar.currentPanel == null)
			{
				updateInput();
			}
			updateRotation();
		}
	}
}
