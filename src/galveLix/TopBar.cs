/*
 * Drives the showroom top bar by toggling the back and settings buttons according to whether a
 * panel is open, animating the beads and coins counters, and routing button clicks to panels on
 * the showroom menu. Awake caches the child transforms and texts that the property setters and
 * Update rely on, so those setters must not run before Awake. An increase in currency eases toward
 * the new total in Update, while a decrease or the first assignment jumps to it directly. Each
 * click handler first asks the InputInvalidator to accept the event, and Update calls
 * invalidateInputAction every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class TopBar : MonoBehaviour
	{
		Transform _backTransform;
		Transform _settingsTransform;

		InputInvalidator _inputInvalidator;

		Panel _currentPanel;
		/// <summary>
		/// A non-null panel shows the back button and hides both the settings button and the
		/// showroom navigation bar, and null restores them. Level.instance must be a Showroom when
		/// this is set.
		/// </summary>
		public Panel currentPanel
		{
			get
			{
				return _currentPanel;
			}
            set
            {
                _currentPanel = value;

                _backTransform.gameObject.SetActive(value != null);
                _settingsTransform.gameObject.SetActive(value == null);
                ((Level.instance as Showroom).showroomMenu.navigationBar).gameObject.SetActive(value == null);
            }
        }

		Text _beadsText;
		/// <summary>
		/// A value of -1 in _beads means no value has been shown yet, and -1 in _beadsLerp means no
		/// animation is running. _beadsThreshold is the target being eased toward.
		/// </summary>
		float _beadsThreshold;
		float _beadsLerp = -1;
		float _beads = -1;
		public int beads
		{
			set
			{
				// The first value, or a value that is lower or equal, is displayed immediately and
				// cancels any running animation.
				if (_beads == -1 || _beads >= value)
				{
					_beads 			= value;
					_beadsLerp 		= -1;
					_beadsText.text 	= NumberFormatter.format(value);
				}
				else
				{
					// If an animation is still running, the displayed value jumps to its old
					// target so the new ease starts from there. Example: while 100 is easing
					// toward 150, a new value of 200 restarts the ease from 150 toward 200.
					if (_beadsLerp != -1)
					{
						_beads = _beadsThreshold;
					}

					_beadsThreshold 	= value;
					_beadsLerp 			= 0;
					
					SoundPlayer.instance.play("CurrencyAdd");
				}
			}
		}

		Text _coinsText;
		float _coinsThreshold;
		float _coinsLerp = -1;
		float _coins = -1;
		public int coins
		{
			set
			{
				// Coins follow the same rules as beads.
				if (_coins == -1 || _coins >= value)
				{
					_coins 			= value;
					_coinsLerp 		= -1;
					_coinsText.text = NumberFormatter.format(value);
				}
				else
				{
					if (_coinsLerp != -1)
					{
						_coins = _coinsThreshold;
					}

					_coinsThreshold 	= value;
					_coinsLerp 			= 0;
					
					SoundPlayer.instance.play("CurrencyAdd");
				}
			}
		}
        
		public string title
		{
			set
			{
				transform.Find("CarName").GetComponent<Text>().text = value;
			}
		}

		public bool isVisible
		{
			get
			{
				return gameObject.activeSelf;
			}
		}

		public void applyLocale() 
		{
			_backTransform.Find("Label").GetComponent<Text>().text = LocaleManager.getString("button_back", true);
			_settingsTransform.Find("Label").GetComponent<Text>().text = LocaleManager.getString("button_settings", true);
			                                                                                  		
            // While a panel is open, the title shows the settings label instead of the car name.
            if (_currentPanel != null)
            {
                transform.Find("CarName").GetComponent<Text>().text = LocaleManager.getString("settings_label", true);
            }
        }

		void hide()
		{
			gameObject.SetActive(false);
		}

		public void show()
		{
			gameObject.SetActive(true);
		}

		public void backButtonClick()
		{
			// A rejected event returns early, so no panel changes and no sound plays.
			if (!_inputInvalidator.invalidateEvent())
			{
				return;
			}
			
			if (currentPanel != null)
			{
                currentPanel.close();
			}
			
			SoundPlayer.instance.play("ButtonClick");
		}

		public void beadsButtonClick()
		{
			if (!_inputInvalidator.invalidateEvent())
			{
				return;
			}

			if (currentPanel != null)
			{
                currentPanel.close();
			}
            (Level.instance as Showroom).showroomMenu.beadsBankPanel.open();

            SoundPlayer.instance.play("ButtonClick");
		}

		public void coinsButtonClick()
		{
			if (!_inputInvalidator.invalidateEvent())
			{
				return;
			}
			
			if (currentPanel != null)
			{
				currentPanel.close();
			}
            (Level.instance as Showroom).showroomMenu.coinsBankPanel.open();

			SoundPlayer.instance.play("ButtonClick");
		}

		public void settingsButtonClick()
		{
			if (!_inputInvalidator.invalidateEvent())
			{
				return;
			}

            (Level.instance as Showroom).showroomMenu.settingsPanel.open();            

            SoundPlayer.instance.play("ButtonClick");
		}

		public void Awake()
		{
			_backTransform 	= transform.Find("BackButton");
			_settingsTransform	= transform.Find("SettingsButton");

			_beadsText 		= transform.Find("BeadsButton").Find("Text").GetComponent<Text>();
			_coinsText 		= transform.Find("CoinsButton").Find("Text").GetComponent<Text>();

			_backTransform.gameObject.SetActive(false);			
			_settingsTransform.gameObject.SetActive(true);

			_inputInvalidator = GetComponent<InputInvalidator >();
		}

		public void Update()
		{
			_inputInvalidator.invalidateInputAction();	

			if (_beadsLerp != -1)
			{
				// Each frame lerps from the already-moved value, so the motion eases out. The
				// factor grows by 0.25 per second and reaches 1 after 4 seconds, when _beads
				// equals the target and the animation ends.
				_beadsLerp 		= Mathf.Clamp01(_beadsLerp + 0.25F * Time.deltaTime);
				_beads 			= Mathf.Lerp(_beads, _beadsThreshold, _beadsLerp);
				_beadsText.text = NumberFormatter.format(Mathf.RoundToInt(_beads));

				if (_beadsLerp == 1)
				{
					_beadsLerp = -1;
				}
			}

			if (_coinsLerp != -1)
			{
				_coinsLerp 		= Mathf.Clamp01(_coinsLerp + 0.25F * Time.deltaTime);
				_coins 			= Mathf.Lerp(_coins, _coinsThreshold, _coinsLerp);
				_coinsText.text = NumberFormatter.format(Mathf.RoundToInt(_coins));

				if (_coinsLerp == 1)
				{
					_coinsLerp = -1;
				}
			}
		}
	}
}
