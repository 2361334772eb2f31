/*
 * Root of the showroom interface. It finds the top bar, the showroom page, the tutorial toast, the
 * tracks page and the popup panels by child path, exposes them through read-only properties, and
 * hides the popups at startup. It also owns a static click debounce: Update adds frame time to a
 * shared timer, and invalidateEvent accepts an input only when more than 0.25 s have passed since
 * the last accepted one. applyLocale passes a language change to the top bar, the settings panel
 * when it is open, and the five stat panels.
 */
using UnityEngine;

namespace galveLix
{
	public class ShowroomMenu:MonoBehaviour
    {
        /// <summary>
        /// Seconds since the last accepted input. Starting at float.MaxValue makes the first call
        /// accepted; adding frame time to it leaves it at MaxValue instead of growing further.
        /// </summary>
        private static float _eventInvalidateInterval = float.MaxValue;

        private TopBar _topBar;
        private TutorialToast _tutorialToast;
        private GarageView _navigationBar;
		private Transform _tracksPanelTransform;
        private BankPanel _beadsBankPanel;
        private BankGratitudePanel _beadsBankGratitudePanel;
        private BankPanel _coinsBankPanel;
        private CoinsBankConfirmationPanel _coinsBankConfirmationPanel;
        private BankGratitudePanel _coinsBankGratitudePanel;
        private CoinsBankInsufficientFundsPanel _coinsBankInsufficientFundsPanel;
        private ChargePanel _chargePanel;
        private MultiplayerPanel _multiplayerPanel;
		private SettingsPanel _settingsPanel;
        private SharePanel _sharePanel;

        public ShowroomMenu() { }
        
        // "Hook" functions //--------------------------------------

        public static void invalidateInputAction()
        {
            // The timer is static and shared, and it advances only through Update; every active
            // ShowroomMenu adds one frame's time per frame.
            _eventInvalidateInterval += Time.deltaTime;
        }

        public static bool invalidateEvent()
        {
            // For example, after a click accepted at t=0, one at 0.1 s is rejected and does not
            // reset the timer, while one at 0.3 s is accepted and resets it to 0.
            if (_eventInvalidateInterval > 0.25f)
            {
                _eventInvalidateInterval = 0;
                return true;
            }

            return false;
        }

        /// <summary>
        /// These properties return the references cached in Awake and are null before Awake runs.
        /// </summary>
        public TopBar topBar { get { return _topBar; } }

        public TutorialToast tutorialToast { get { return _tutorialToast; } }

        public GarageView navigationBar { get { return _navigationBar; } }

		public Transform tracksPanel { get { return _tracksPanelTransform; } }
        
        public BankPanel beadsBankPanel { get { return _beadsBankPanel; } }

        public BankGratitudePanel beadsBankGratitudePanel { get { return _beadsBankGratitudePanel; } }

        public BankPanel coinsBankPanel { get { return _coinsBankPanel; } }

        public CoinsBankConfirmationPanel coinsBankConfirmationPanel { get { return _coinsBankConfirmationPanel; } }

        public BankGratitudePanel coinsBankGratitudePanel { get { return _coinsBankGratitudePanel; } }

        public CoinsBankInsufficientFundsPanel coinsBankInsufficientFundsPanel { get { return _coinsBankInsufficientFundsPanel; } }

        public ChargePanel chargePanel { get { return _chargePanel; } }

        public MultiplayerPanel multiplayerPanel { get { return _multiplayerPanel; } }

		public SettingsPanel settingsPanel { get { return _settingsPanel; } }

        public SharePanel sharePanel { get { return _sharePanel;  } }

        // Public functions //--------------------------------------

        public void applyLocale()
        {
            topBar.applyLocale();
            // The settings panel is refreshed only while it is open.
            if (settingsPanel.isOpened)
            {
                settingsPanel.applyLocale();
            }

            navigationBar.accelerationPanel.applyLocale();
            navigationBar.handlingPanel.applyLocale();
            navigationBar.robustnessPanel.applyLocale();
            navigationBar.speedPanel.applyLocale();
            navigationBar.weightPanel.applyLocale();
        }

        // Unity calls //--------------------------------------

        public void Awake()
        {
            // Paths are relative to this object; if a child is missing, Find returns null and the
            // GetComponent call throws a NullReferenceException.
            _topBar = transform.Find("Panel/TopBar").GetComponent<TopBar>();
            _navigationBar = transform.Find("Panel/ShowRoomPage").GetComponent<GarageView>();
            _tutorialToast = transform.Find("Panel/TutorialToast").GetComponent<TutorialToast>();
            _tracksPanelTransform = transform.Find("Panel/TracksPage");
            _beadsBankPanel = transform.Find("Panel/BeadsBankPanel").GetComponent<BankPanel>();
            _beadsBankGratitudePanel = transform.Find("Panel/BeadsBankGratitudePanel").GetComponent<BankGratitudePanel>();
            _coinsBankPanel = transform.Find("Panel/CoinsBankPanel").GetComponent<BankPanel>();
            _coinsBankConfirmationPanel = transform.Find("Panel/CoinsBankConfirmationPanel").GetComponent<CoinsBankConfirmationPanel>();
            _coinsBankGratitudePanel = transform.Find("Panel/CoinsBankGratitudePanel").GetComponent<BankGratitudePanel>();
            _coinsBankInsufficientFundsPanel = transform.Find("Panel/CoinsBankInsufficientFundsPanel").GetComponent<CoinsBankInsufficientFundsPanel>();
            _chargePanel = transform.Find("Panel/ChargePanel").GetComponent<ChargePanel>();
            _multiplayerPanel = transform.Find("Panel/MultiplayerPanel").GetComponent<MultiplayerPanel>();
            _settingsPanel = transform.Find("Panel/SettingsPanel").GetComponent<SettingsPanel>();
            _sharePanel = transform.Find("Panel/SharePanel").GetComponent<SharePanel>();

            // All popup panels start hidden; the showroom page alone is left visible, and the
            // toast and tracks page are hidden too.
            _beadsBankPanel.gameObject.SetActive(false);
            _beadsBankGratitudePanel.gameObject.SetActive(false);
            _coinsBankPanel.gameObject.SetActive(false);
            _coinsBankConfirmationPanel.gameObject.SetActive(false);
            _coinsBankGratitudePanel.gameObject.SetActive(false);
            _coinsBankInsufficientFundsPanel.gameObject.SetActive(false);
            _chargePanel.gameObject.SetActive(false);
            _multiplayerPanel.gameObject.SetActive(false);
            _settingsPanel.gameObject.SetActive(false);
            _sharePanel.gameObject.SetActive(false);

            _navigationBar.gameObject.SetActive(true);
            _tutorialToast.gameObject.SetActive(false);
            _tracksPanelTransform.gameObject.SetActive(false);
        }

        public void Update()
        {
            // Time.deltaTime scales with Time.timeScale, so the debounce interval is measured in
            // scaled time.
            invalidateInputAction();
        }
    }
}
