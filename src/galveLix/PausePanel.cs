/*
 * Controls pausing during a race. On Start it hides the pause button and runs the traffic-light
 * countdown, and the end of that countdown starts the race. The pause setter either freezes time
 * or, on resume, reruns the countdown before restoring the time scale. The quit and retire buttons
 * hide the lights and open confirmation panels. Declining fades out and logs a failed race, then
 * loads the Garage or, for retire, reloads the scene while charge remains. An unscaled 0.65 s
 * cooldown throttles the quit, retire and resume buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using branoren;

namespace galveLix
{
	public class PausePanel : MonoBehaviour
	{
		private TrafficLights _trafficLights;
		private Transform _pauseTransform;
		private ConfirmationPanel _quitConfirmation;
		private ConfirmationPanel _retireConfirmation;
		/// <summary>
		/// It starts at float.MaxValue so the first button press passes the cooldown check; adding
		/// deltaTime keeps the value finite.
		/// </summary>
		private float _eventInvalidateInterval=float.MaxValue;

		private void invalidateInputAction()
		{
			// Unscaled time keeps the cooldown counting while timeScale is 0 during a pause.
			_eventInvalidateInterval+=Time.unscaledDeltaTime;
		}

		/// <summary>
		/// Returns true and restarts the cooldown when more than 0.65 s have passed since the last
		/// accepted press. For example, a resume tap 0.3 s after a quit tap is dropped.
		/// </summary>
		protected bool invalidateEvent()
		{
			if(_eventInvalidateInterval>0.65f)
			{
				_eventInvalidateInterval=0.0f;
				return true;
			}
			return false;
		}

		public bool visible	{
			get
			{
				return (gameObject.activeSelf);
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		/// <summary>
		/// Runs when the resume countdown ends. It unsubscribes itself, because the pause setter
		/// ignores requests while any handler is attached, and then restores normal time.
		/// </summary>
		private void onPauseComplete()
		{
			_trafficLights.onCompleteEvent-=onPauseComplete;
			_trafficLights.deactivate();
			_pauseTransform.gameObject.SetActive(true);

			Time.timeScale=1.0f;
		}

		/// <summary>
		/// Runs once when the opening countdown ends. Unsubscribing lets later pause and resume
		/// requests through the setter's handler check.
		/// </summary>
		private void onStartComplete()
		{
			_trafficLights.onCompleteEvent-=onStartComplete;
			_trafficLights.deactivate();
			_pauseTransform.gameObject.SetActive(true);

			(Level.instance as GrandPrix).levelRace.StartRace();
		}

		private void onQuitConfirmationEvent(ConfirmationPanel.ActionType actionType)
		{
			Console.trace("PausePanel::onQuitConfirmationEvent(): "+actionType);
			// DECLINE is the branch that leaves the race. Any other result shows the traffic
			// lights again, which quitButtonClick had hidden.
			if(actionType==ConfirmationPanel.ActionType.DECLINE)
			{
				ScreenOverlay.instance.addEventListener("complete", onScreenFadeQuitComplete);
				ScreenOverlay.instance.fadeIn(0.35f);

				AnalyticsDecorator.instance.failRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
			}
			else
			{
				_trafficLights.gameObject.SetActive(true);
			}
		}

		private void onRetireConfirmationEvent(ConfirmationPanel.ActionType actionType)
		{
			Console.trace("PausePanel::onRetireConfirmationEvent(): "+actionType);
			if(actionType==ConfirmationPanel.ActionType.DECLINE)
			{
				ScreenOverlay.instance.addEventListener("complete", onScreenFadeRetireComplete);
				ScreenOverlay.instance.fadeIn(0.35f);

				AnalyticsDecorator.instance.failRace(ShareData.curSeason.name, ShareData.loadedTrack.scene_name);
			}
			else
			{
				_trafficLights.gameObject.SetActive(true);
			}
		}

		public void quitButtonClick()
		{
			if(invalidateEvent()==false)return;

			Console.trace("quitButtonClick()");

			// The lights stay hidden while the confirmation is open and come back if the player
			// stays in the race.
			_trafficLights.gameObject.SetActive(false);

			_quitConfirmation.open();

			SoundPlayer.instance.play("ButtonClick");
		}

		public void retireButtonClick()
		{
			if(invalidateEvent()==false)return;

			Console.trace("retireButtonClick()");

			_trafficLights.gameObject.SetActive(false);

			_retireConfirmation.open();

			SoundPlayer.instance.play("ButtonClick");
		}

		private void onScreenFadeQuitComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeQuitComplete);
			Loader.loadScene("Garage");
		}

		/// <summary>
		/// Unlike quit, retire and resume, this button is not throttled by invalidateEvent.
		/// </summary>
		public void pauseButtonClick()
		{
			Console.trace("pauseButtonClick()");

			(Level.instance as GrandPrix).pauseGame=true;

			SoundPlayer.instance.play("ButtonClick");
		}

		public void resumeButtonClick()
		{
			if(invalidateEvent()==false)return;

			Console.trace("resumeButtonClick()");

			(Level.instance as GrandPrix).pauseGame=false;

			SoundPlayer.instance.play("ButtonClick");
		}

		private void onScreenFadeRetireComplete(CustomEvent customEvent)
		{
			ScreenOverlay.instance.removeEventListener("complete", onScreenFadeRetireComplete);

			// Retry reloads the current scene by build index only while charge is above 0; at 0,
			// the player goes to the Garage instead.
			if(SettingManager.data.charge>0)
			{
				int buildIndex=SceneManager.GetActiveScene().buildIndex;
				SceneManager.LoadScene(buildIndex);
			}
			else Loader.loadScene("Garage");
		}

		public bool pause
		{
			set
			{
				// Requests are ignored while a countdown has a handler attached or a confirmation
				// is open. This keeps a second resume from stacking handlers and keeps pausing
				// from interfering with an open dialog.
				if(_trafficLights.onCompleteEvent!=null)return;
				if(_quitConfirmation.isOpened || _retireConfirmation.isOpened)return;

				_trafficLights.pause();

				if(value)
				{
					_pauseTransform.gameObject.SetActive(false);
					// With timeScale at 0, scaled time stops, but the button cooldown still
					// advances.
					Time.timeScale=0.0f;
				}
				else
				{
					// timeScale stays 0 here; onPauseComplete sets it back to 1 when the countdown
					// reports completion.
					_trafficLights.onCompleteEvent+=onPauseComplete;
					_trafficLights.activate();
				}
			}
		}

		#region MONO
		public void Awake()
		{
			_pauseTransform=transform.Find("PauseButton");
			_trafficLights=transform.Find("TrafficLights").GetComponent<TrafficLights>();
			_quitConfirmation=transform.Find("QuitConfirmation").GetComponent<ConfirmationPanel>();
			_retireConfirmation=transform.Find("RetireConfirmation").GetComponent<ConfirmationPanel>();
		}

		public void Start()
		{
			_pauseTransform.gameObject.SetActive(false);

			_trafficLights.onCompleteEvent+=onStartComplete;
			_trafficLights.activate();

			// Both confirmation panels report the player's choice through onCloseEvent.
			_quitConfirmation.onCloseEvent+=onQuitConfirmationEvent;
			_retireConfirmation.onCloseEvent+=onRetireConfirmationEvent;

			_quitConfirmation.gameObject.SetActive(false);
			_retireConfirmation.gameObject.SetActive(false);
		}

		public void Update()
		{
			invalidateInputAction();
			// Escape, which is also the Android back key, requests a pause through the level on
			// every press, even while the game is already paused.
			if(Input.GetKeyDown(KeyCode.Escape))(Level.instance as GrandPrix).pauseGame=true;
		}
		#endregion
	}
}
