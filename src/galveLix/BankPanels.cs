/*
 * Implements a showroom bank UI with blinking and pulsing effects. Every Panel
 * shares the showroom top bar: open() registers the panel as current and close() clears it, so
 * moving between panels always closes one before opening the next. Beads are bought through the
 * store decorator's purchase event, and beads become coins through a confirmation panel. Free
 * coins come from the ad decorator's completion event. Each path updates SettingManager.data,
 * copies the balance onto Level.instance and ends on a gratitude panel.
 */
namespace galveLix
{
    /// <summary>
    /// Fades a Text's alpha in and out forever; needs a Text on the same GameObject, fetched in
    /// Awake before Start reads its colour.
    /// </summary>
    public class BlinkTextAnimator : UnityEngine.MonoBehaviour
    {
        private UnityEngine.UI.Text _text;
        /// <summary>
        /// Phase in sine half-periods, growing by _speed per second without wrapping.
        /// </summary>
        private float _x;
        [UnityEngine.SerializeField]
        private float _speed = 1f;
        private UnityEngine.Color _textColor = UnityEngine.Color.white;

        private void Awake()
        {
            _text = GetComponent<UnityEngine.UI.Text>();
        }

        /// <summary>
        /// Keeps the designer's RGB but starts fully transparent, matching the sine curve's value
        /// at phase zero.
        /// </summary>
        private void Start()
        {
            _textColor = _text.color;
            _textColor.a = 0.0f;
            _text.color = _textColor;
        }

        private void Update()
        {
            _x += _speed * UnityEngine.Time.deltaTime;
            // At x=0 sin(1.5π)=-1 gives alpha 0, at x=0.5 alpha 0.5, at x=1 alpha 1; one fade in
            // and out spans x 0 to 2, i.e. 2/_speed seconds (2 s at the default speed).
            _textColor.a = 0.5f * UnityEngine.Mathf.Sin(UnityEngine.Mathf.PI * (1.5f + _x)) + 0.5f;
            _text.color = _textColor;
        }
    }

    /// <summary>
    /// Pulses the alpha of the child image "Active": waits delay seconds once, runs a fixed pulse,
    /// then repeats at once while looping is on.
    /// </summary>
    public class ElementAccentuator : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Initial wait in seconds before the first pulse; -1 becomes float.MaxValue in Start, so
        /// the pulse never begins on its own.
        /// </summary>
        public float delay;
        public float count;
        /// <summary>
        /// Pulse phase, running from 0 to 10.
        /// </summary>
        private float _x;
        private float _delay;
        private UnityEngine.Transform _activeStateTransform;
        private UnityEngine.UI.Image _activeStateImage;
        private bool _isLooped = true;

        /// <summary>
        /// Restarts the pulse from phase zero; isRepeat sets the wait counter to delay so Update
        /// skips the wait, otherwise the full delay is waited again.
        /// </summary>
        public void accent(bool isRepeat = false)
        {
            _x = 0.0f;
            _delay = 0.0f;
            if (isRepeat) _delay = delay;
        }

        /// <summary>
        /// Lets the running pulse finish but stops further repeats.
        /// </summary>
        public void stop()
        {
            _isLooped = false;
        }

        /// <summary>
        /// Hides the overlay whenever enabled; Awake runs before the first OnEnable, so the image
        /// is already cached.
        /// </summary>
        public void OnEnable()
        {
            _activeStateImage.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
        }

        public void Awake()
        {
            // Requires a child named "Active" carrying an Image.
            _activeStateTransform = transform.Find("Active");
            _activeStateImage = _activeStateTransform.GetComponent<UnityEngine.UI.Image>();
        }

        public void Start()
        {
            if (delay == -1.0f) delay = float.MaxValue;
            
            accent();
        }

        public void Update()
        {
            // Counts up the wait; no pulse frame runs until _delay reaches delay.
            if (_delay < delay)
            {
                _delay += UnityEngine.Time.deltaTime;
            }
            else if (_activeStateImage != null)
            {
                if (_x < 10f)
                {
                    // Phase rises 3.5 per second and clamps at 10, so one pulse lasts 10/3.5 ≈
                    // 2.86 s.
                    _x = UnityEngine.Mathf.Clamp(_x + 3.5f * UnityEngine.Time.deltaTime, 0f, 10f);
                    // sin(πx) has period 2, so 10 units give 5 fades with alpha between 0 and 0.7,
                    // starting and ending at 0 because x=10 gives sin(11.5π)=-1.
                    float alpha = 0.35f * UnityEngine.Mathf.Sin(UnityEngine.Mathf.PI * (1.5f + _x)) + 0.35f;
                    UnityEngine.Color color = new UnityEngine.Color(1f, 1f, 1f, alpha);
                    _activeStateImage.color = color;
                }
                else if (_isLooped)
                {
                    // Restarts immediately since repeat calls skip the wait.
                    accent(true);
                }
            }
        }
    }

    /// <summary>
    /// Base for showroom panels: debounces clicks by time since the last accepted event and keeps
    /// the top bar's current panel in step with visibility.
    /// </summary>
    public class Panel : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Starts at float.MaxValue so the first invalidateEvent call is accepted.
        /// </summary>
        private float _eventInvalidateInterval = float.MaxValue;

        public void invalidateInputAction()
        {
            _eventInvalidateInterval += UnityEngine.Time.deltaTime;
        }

        /// <summary>
        /// Returns true at most once per 0.65 s of Update frames, because accepting resets the
        /// counter to zero.
        /// </summary>
        public bool invalidateEvent()
        {
            if (_eventInvalidateInterval > 0.65f)
            {
                _eventInvalidateInterval = 0.0f;
                return true;
            }
            return false;
        }

        public bool isOpened
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// Level.instance must be a Showroom or the cast throws; the current panel is cleared
        /// before deactivating, so closing then opening another panel leaves the new one
        /// registered.
        /// </summary>
        public virtual void close()
        {
            ((Showroom) Level.instance).showroomMenu.topBar.currentPanel = null;
            gameObject.SetActive(false);
        }

        public virtual void open()
        {
            ((Showroom)Level.instance).showroomMenu.topBar.currentPanel = this;
            gameObject.SetActive(true);
        }

        public virtual void applyLocale() { }

        /// <summary>
        /// Subclasses overriding Update must call base or the debounce counter stops advancing.
        /// </summary>
        public virtual void Update()
        {
            invalidateInputAction();
        }
    }

    /// <summary>
    /// Thank-you screen after a purchase or ad reward: shows the matching item, the amount and new
    /// balance, and scales particle emission by amount.
    /// </summary>
    public class BankGratitudePanel : Panel
    {
        [UnityEngine.SerializeField]
        private UnityEngine.ParticleSystem _particles;
        [UnityEngine.SerializeField]
        [UnityEngine.Tooltip("Refers to min in-app purchase / min ads reward")]
        private int _minAmount = 1;
        [UnityEngine.SerializeField]
        [UnityEngine.Tooltip("Refers to max in-app purchase")]
        private int _maxAmount = 100;
        /// <summary>
        /// Locale keys for format strings whose {0} receives the formatted balance and the
        /// formatted purchase amount respectively.
        /// </summary>
        public string balanceStringId = string.Empty;
        public string purchaseStringId = string.Empty;

        public void okButtonClick()
        {
            close();
            SoundPlayer.instance.play("ButtonClick");
        }

        public void open(string itemName, int balance, int amount)
        {
            // Registers with the top bar first, so the title set below applies to this panel.
            base.open();

            UnityEngine.Transform items = transform.Find("Content/Items");
            for (int i = 0; i < items.childCount; i++) 
            {
                UnityEngine.Transform child = items.GetChild(i);
                // Only the child whose name equals itemName stays visible; an unknown name hides
                // every item.
                child.gameObject.SetActive(itemName == child.name);
            }

            UnityEngine.UI.Text purchaseText = transform.Find("Content/PurchaseText").GetComponent<UnityEngine.UI.Text>();
            string purchaseString = string.Format(branoren.LocaleManager.getString(purchaseStringId), branoren.NumberFormatter.format(amount));
            string balanceString = string.Format(branoren.LocaleManager.getString(balanceStringId), branoren.NumberFormatter.format(balance));
            purchaseText.text = purchaseString + "\n" + balanceString;

            ((Showroom) Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_gratitude_label");

            // Normalises amount; with min 1 and max 100, amount 50 gives t=49/99≈0.495 and a rate
            // of about 32+96·0.495 ≈ 79.5 particles per second, while Mathf.Lerp clamps t so
            // amounts above max give 128.
            float t = (amount - _minAmount) / System.Convert.ToSingle(_maxAmount - _minAmount);
            float rate = UnityEngine.Mathf.Lerp(32.0f, 128.0f, t);
            // EmissionModule is a struct view onto the particle system, so writing its rate
            // changes the system itself.
            UnityEngine.ParticleSystem.EmissionModule emission = _particles.emission;
            emission.rateOverTime = rate;
            _particles.Play();
            
            SoundPlayer.instance.play("GiftCollect");
        }
    }

    /// <summary>
    /// Inspector-configured bank entry; each setter looks up its child label by path on every
    /// assignment.
    /// </summary>
    public class BankItemRenderer : UnityEngine.MonoBehaviour
    {
        public int amount;
        [UnityEngine.Tooltip("Used only for conversion beads to coins.")]
        public int price;
        public string identifier = string.Empty;

        /// <summary>
        /// Colours the nested "Label/Label" text, which shows the price.
        /// </summary>
        public UnityEngine.Color priceColor
        {
            set
            {
                UnityEngine.UI.Text label = transform.Find("Label/Label").GetComponent<UnityEngine.UI.Text>();
                label.color = value;
            }
        }

        public string priceText
        {
            set
            {
                UnityEngine.UI.Text label = transform.Find("Label/Label").GetComponent<UnityEngine.UI.Text>();
                label.text = value;
            }
        }

        public bool interactable
        {
            // Assigning dims the icon to half alpha and disables the button.
            set
            {
                UnityEngine.UI.Image image = transform.Find("Icon").GetComponent<UnityEngine.UI.Image>();
                image.color = new UnityEngine.Color(1f, 1f, 1f, 0.5f);

                UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();
                button.interactable = false;
            }
        }

        /// <summary>
        /// The amount label is written once here, so amount changes after Start are not displayed.
        /// </summary>
        private void Start()
        {
            UnityEngine.UI.Text amountLabel = transform.Find("AmountLabel").GetComponent<UnityEngine.UI.Text>();
            amountLabel.text = branoren.NumberFormatter.format(amount);
        }
    }

    public class BankPanel : Panel
    {
        /// <summary>
        /// Logs the outcome; overrides call base first.
        /// </summary>
        protected virtual void onPurchaseComplete(bool success, string identifier, int amount)
        {
            Console.trace("BankPanel::onPurchaseComplete(): success=" + success + ", identifier=" + identifier + ", amount=" + amount);
        }

        public virtual void itemClick(BankItemRenderer item)
        {
            SoundPlayer.instance.play("ButtonClick");
        }

        public virtual void open(int amount = 0)
        {
            base.open();
            
            ((Showroom) Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_label");

            // Runs after activation, so overrides such as the coins panel fill their text on every
            // open.
            applyLocale();
        }
    }

    /// <summary>
    /// Sells beads for real money through the store decorator.
    /// </summary>
    public class BeadsBankPanel : BankPanel
    {
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text _warningText;

        public override void open(int amount = 0)
        {
            base.open(amount);
            
            UnityEngine.Transform items = transform.Find("Items");
            for (int i = 0; i < items.childCount; i++) 
            {
                UnityEngine.Transform child = items.GetChild(i);
                BankItemRenderer item = child.GetComponent<BankItemRenderer>();
                // Prices are filled only when the store is initialised; otherwise labels keep
                // their prefab text.
                if (StoreKitDecorator.instance.isInitialized)
                {
                    item.priceText = StoreKitDecorator.instance.getProductLocalizedPrice(item.identifier);
                }
            }

            // testIAP is set after any successful purchase, so from then on every item is disabled
            // at open.
            if (SettingManager.data.testIAP)
            {
                _warningText.text = "During Beta you cannot make more than one test in-app";
                for (int i = 0; i < items.childCount; i++) 
                {
                    UnityEngine.Transform child = items.GetChild(i);
                    BankItemRenderer item = child.GetComponent<BankItemRenderer>();
                    item.interactable = false;
                }
            }

            AnalyticsDecorator.instance.bankBeadsOpen();
        }

        public override void itemClick(BankItemRenderer item)
        {
            base.itemClick(item);

            // The in-progress check stops a second purchase, and a second handler subscription,
            // while one is running.
            if (StoreKitDecorator.instance.isInitialized && !StoreKitDecorator.instance.isPurchaseInProgress)
            {
                StoreKitDecorator.instance.onPurchaseEvent += onPurchaseComplete;
                StoreKitDecorator.instance.purchase(item.identifier, item.amount);
            }
        }

        protected override void onPurchaseComplete(bool success, string identifier, int amount)
        {
            base.onPurchaseComplete(success, identifier, amount);

            // Unsubscribes on every outcome so the next click adds exactly one handler.
            StoreKitDecorator.instance.onPurchaseEvent -= onPurchaseComplete;
            if (success)
            {
                SettingManager.data.testIAP = true;
                // Saves beads first, then copies the total to Level.instance for display.
                SettingManager.data.beads += amount;
                AnalyticsDecorator.instance.sourceBeads("IAP", amount, identifier);
                Level.instance.beads = SettingManager.data.beads;

                // Closes before opening the gratitude panel, so the top bar ends on the gratitude
                // panel.
                close();
                ((Showroom)Level.instance).showroomMenu.beadsBankGratitudePanel.open(identifier, SettingManager.data.beads, amount);
            }
            else
            {
                Console.trace("Purchase fails.");
            }
        }
    }

    /// <summary>
    /// Confirms turning beads into coins; open() stores the chosen item that okButtonClick later
    /// spends.
    /// </summary>
    public class CoinsBankConfirmationPanel : Panel
    {
        private string _identifier;
        private int _amount;
        private int _price;

        /// <summary>
        /// Affordability is checked in CoinsBankPanel.itemClick before this panel opens; e.g. price
        /// 10 and amount 1000 from 25 beads leave 15 beads and add 1000 coins.
        /// </summary>
        public void okButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            SettingManager.data.beads -= _price;
            SettingManager.data.coins += _amount;
            AnalyticsDecorator.instance.sourceCoins("IAP", _amount, _identifier);
            AnalyticsDecorator.instance.sinkBeads("IAP", _price, _identifier);
            Level.instance.beads = SettingManager.data.beads;
            Level.instance.coins = SettingManager.data.coins;

            close();
            ((Showroom)Level.instance).showroomMenu.coinsBankGratitudePanel.open(_identifier, SettingManager.data.coins, _amount);
        }

        /// <summary>
        /// Must run before okButtonClick, which reads the fields stored here.
        /// </summary>
        public void open(string identifier, int amount, int price)
        {
            base.open();
            
            _identifier = identifier;
            _amount = amount;
            _price = price;

            UnityEngine.Transform items = transform.Find("Content/Items");
            for (int i = 0; i < items.childCount; i++)
            {
                UnityEngine.Transform child = items.GetChild(i);
                child.gameObject.SetActive(_identifier == child.name);
            }

            UnityEngine.UI.Text purchaseText = transform.Find("Content/PurchaseText").GetComponent<UnityEngine.UI.Text>();
            // Puts the bead price on the OK button so the cost shows on the confirming action.
            UnityEngine.UI.Text priceLabel = transform.Find("Content/OkButton/Label/Label").GetComponent<UnityEngine.UI.Text>();
            purchaseText.text = string.Format(branoren.LocaleManager.getString("bank_coins_confirmation"), branoren.NumberFormatter.format(amount));
            priceLabel.text = branoren.NumberFormatter.format(price);
            ((Showroom) Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_label");
        }
    }

    /// <summary>
    /// Shown when beads are below an item's price; OK sends the player to the beads bank.
    /// </summary>
    public class CoinsBankInsufficientFundsPanel : Panel
    {
        public void okButtonClick()
        {
            // Closes first, then opens the beads bank with amount 0, which that panel ignores.
            close();
            ((Showroom)Level.instance).showroomMenu.beadsBankPanel.open(0);

            SoundPlayer.instance.play("ButtonClick");
        }

        public override void open()
        {
            base.open();
            ((Showroom)Level.instance).showroomMenu.topBar.title = branoren.LocaleManager.getString("bank_beads_insufficient_funds_label");
        }
    }

    /// <summary>
    /// Sells coins for beads and grants free coins for watching a rewarded ad.
    /// </summary>
    public class CoinsBankPanel : BankPanel
    {
        private UnityEngine.UI.Button _adsButton;

        /// <summary>
        /// Starts a 0.5 s move to the environment's silence setting and shows the ad after the same
        /// delay; IsInvoking ignores repeat clicks during the wait.
        /// </summary>
        public void adsButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            
            Console.trace("adsButtonClick");
            if (!IsInvoking("adsStartInvoker"))
            {
                Environment environment = Level.instance.environment;
                environment.silence.TransitionTo(0.5f);
                Invoke("adsStartInvoker", 0.5f);
            }
        }

        private void adsStartInvoker()
        {
            Console.trace("CoinsBankPanel::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);
            // Availability is checked again here because it may have changed during the delay.
            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                AnalyticsDecorator.instance.adsCoins();
                // Subscribes before showing so the completion event reaches this panel.
                AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
                AdMobDecorator.instance.showRewarded();
            }
            else
            {
                Environment environment = Level.instance.environment;
                environment.applySettings();
            }
        }

        private void onAdsComplete(bool isRewarded)
        {
            Console.trace("CoinsBankPanel::onAdsComplete(): isRewarded=" + isRewarded);
            // Unsubscribes on every outcome so a later ad adds only one handler.
            AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;
            if (isRewarded)
            {
                Console.trace("Get Free Coins!");
                // Reward is the base ad reward times available seasons, e.g. 50 × 3 = 150 coins.
                int amount = SettingManager.instance.getAdsReward();
                amount *= Player.SeasonsAvailable();
                SettingManager.data.coins += amount;
                AnalyticsDecorator.instance.sourceCoins("Reward", amount, "Ads");
                Level.instance.coins = SettingManager.data.coins;
                
                close();
                ((Showroom)Level.instance).showroomMenu.coinsBankGratitudePanel.open("CoinPack_1", SettingManager.data.coins, amount);
            }

            // Restores environment settings whether or not the ad paid out.
            Environment environment = Level.instance.environment;
            environment.applySettings();
        }

        /// <summary>
        /// Uses the same formula as onAdsComplete, so the displayed reward matches the coins
        /// granted.
        /// </summary>
        public override void applyLocale()
        {
            int amount = SettingManager.instance.getAdsReward();
            amount *= Player.SeasonsAvailable();

            string adsString = string.Format(branoren.LocaleManager.getString("bank_coins_ads"), amount);
            UnityEngine.Transform content = transform.Find("Content");
            content.Find("Text").GetComponent<UnityEngine.UI.Text>().text = adsString;
        }

        public override void open(int amount = 0)
        {
            base.open(amount);

            UnityEngine.Transform items = transform.Find("Items");
            for (int i = 0; i < items.childCount; i++) 
            {
                UnityEngine.Transform child = items.GetChild(i);
                BankItemRenderer item = child.GetComponent<BankItemRenderer>();
                // Highlights unaffordable prices using the same beads-below-price test that
                // itemClick uses for routing.
                if (SettingManager.data.beads < item.price)
                {
                    item.priceColor = new UnityEngine.Color32(232, 17, 52, 255);
                }
                else
                {
                    item.priceColor = UnityEngine.Color.white;
                }
            }

            // Reflects ad availability at open time only; it is not refreshed while the panel
            // stays open.
            _adsButton.interactable = AdMobDecorator.instance.isRewardedAvailable;

            AnalyticsDecorator.instance.bankCoinsOpen();
        }

        public override void itemClick(BankItemRenderer item)
        {
            base.itemClick(item);

            // Closes first, then routes to the insufficient-funds or confirmation panel by the
            // beads-below-price test.
            close();
            if (SettingManager.data.beads < item.price)
            {
                ((Showroom)Level.instance).showroomMenu.coinsBankInsufficientFundsPanel.open();
            }
            else
            {
                ((Showroom)Level.instance).showroomMenu.coinsBankConfirmationPanel.open(item.identifier, item.amount, item.price);
            }
        }

        /// <summary>
        /// Caches the ads button before open() uses it.
        /// </summary>
        public void Awake()
        {
            UnityEngine.Transform content = transform.Find("Content");
            _adsButton = content.Find("AdsButton").GetComponent<UnityEngine.UI.Button>();
        }
    }
}
