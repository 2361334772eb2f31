/*
 * Panel for restoring vehicle charge on a scale of 0 to 10. It draws a segmented progress bar and
 * a countdown, and refreshes both once a second from SettingManager. Charge comes back in one of
 * two ways: paying beads for a full refill, which sends the player to the beads bank when they are
 * short, or watching a rewarded ad for one point. During the ad, the environment's audio moves to
 * the silence state, and it is restored afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
    public class ChargePanel:Panel
    {
        private Image[] _progressImages;
        private ChargeButton _chargeFullButton;
        private Button _chargePointButton;
        private Text _delayText;
        
        /// <summary>
        /// Phase of the pulse on the first bar segment while charge is 0; open resets it to 0.
        /// </summary>
        private float _colorLerp;
        /// <summary>
        /// Last value written through charge; Update reads it to decide whether to pulse.
        /// </summary>
        private int _charge = 0;

        public ChargePanel()
        { }

        // "Hook" functions //--------------------------------------

        public int charge
        {
            set
            {
                _charge = value;
                string str = String.Format(LocaleManager.getString("charge_label"),
                    value, 10);
                (Level.instance as Showroom).showroomMenu.topBar.title = str;

                // A full refill is offered only below 10; price is reassigned each time so
                // ChargeButton checks the bead balance again and updates its sprite.
                _chargeFullButton.GetComponent<Button>().interactable = SettingManager.data.charge < 10;
                _chargeFullButton.price = 15;

                // Index 0 of _progressImages is skipped; segment i is lit when i is at most value,
                // and higher segments get the grey translucent fill.
                for (int i = 1; i < _progressImages.Length; i++)
                {
                    Image image = _progressImages[i];

                    // All lit segments share one color set by the total: charge 3 gives (3-1)/10 =
                    // 0.2 and a hue of 24, while charge 1 gives a hue of 0.
                    float clrLerp = (value-1.0f) / 10.0f;
                    float hue = Mathf.Lerp(0, 120, clrLerp);
                    Color color = ColorUtils.HSVtoRGB(hue, 0.8f, 0.8f);

                    if (i > value)
                        color = new Color32(30, 30, 40, 128);

                    image.color = color;
                }
                
                // The label depends on the charge, so it is refreshed along with the bar.
                applyLocale();
            }
        }

        public int delay
        { 
            set
            { 
                _delayText.gameObject.SetActive(SettingManager.data.charge < 10);

                if (value > 0)
                { 
                    TimeSpan span = TimeSpan.FromSeconds(value);

                    string label = LocaleManager.getString("charge_next");
                    string str = String.Format(LocaleManager.getString("charge_next_delay"), span.Minutes, span.Seconds);

                    // Only the time part is wrapped in the color tag; the localized label before
                    // it keeps the default text color.
                    _delayText.text = label + "<color=#fff798>" + str + "</color>";
                }
                else
                {
                    _delayText.gameObject.SetActive(false);
                }
            }
        }

        // Button handler //--------------------------------------

        public void chargeFullButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick", 0);

            // Short on beads: the panel currently shown in the top bar is closed, and the bank
            // opens with the full price as the amount needed.
            if (SettingManager.data.beads < _chargeFullButton.price)
            {
                Panel panel = (Level.instance as Showroom).showroomMenu.topBar.currentPanel;
                if (panel != null)
                {
                    panel.close();
                }

                (Level.instance as Showroom).showroomMenu.beadsBankPanel.open(_chargeFullButton.price);
            }
            else
            {
                SettingManager.data.beads -= _chargeFullButton.price;
                Level.instance.beads = SettingManager.data.beads;

                // The charges gained are reported before charge is set to 10, so a charge of 4
                // reports 6.
                AnalyticsDecorator.instance.sinkBeads("Charge", _chargeFullButton.price, "Charge");
                AnalyticsDecorator.instance.sourceCharges(10 - SettingManager.data.charge, "Beads");

                SettingManager.data.charge = 10;
                charge = SettingManager.data.charge;
            }
        }
        
        public void chargePointButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick", 0);
            Console.trace("chargePointButtonClick");

            // The IsInvoking check ignores extra taps during the 0.5 s wait, so only one ad start
            // is scheduled; the wait matches the length of the audio transition.
            if (!IsInvoking("adsStartInvoker"))
            {
                Environment environment = Level.instance.environment;
                environment.silence.TransitionTo(0.5f);

                Invoke("adsStartInvoker", 0.5f);
            }
        }

        private void adsStartInvoker()
        {
            Console.trace("ChargePanel::adsStartInvoker(): " + AdMobDecorator.instance.isRewardedAvailable);

            if (AdMobDecorator.instance.isRewardedAvailable)
            {
                AnalyticsDecorator.instance.adsCharge();

                // onAdsComplete removes itself when it runs, so each shown ad triggers it once.
                AdMobDecorator.instance.onCompleteEvent += onAdsComplete;
                AdMobDecorator.instance.showRewarded();
            }
            else
            {
                // With no ad to show, applySettings is called here, because onAdsComplete, which
                // otherwise calls it, will not run.
                Environment environment = Level.instance.environment;
                environment.applySettings();
            }
        }

        private void onAdsComplete(bool isRewarded)
        {
            Console.trace("ChargePanel::onAdsComplete(): isRewarded=" + isRewarded);

            AdMobDecorator.instance.onCompleteEvent -= onAdsComplete;
            
            if (isRewarded)
            {
                Console.trace("Get One Free Charge!");
                AnalyticsDecorator.instance.sourceCharges(1, "Ads");

                // Clamped so the charge never exceeds 10; a charge already at 10 stays 10.
                SettingManager.data.charge = Mathf.Clamp(SettingManager.data.charge+1, 0, 10);
                charge = SettingManager.data.charge;
            }

            // Runs whether or not the reward was granted.
            Environment environment = Level.instance.environment;
            environment.applySettings();
        }

        // Panel callbacks //--------------------------------------

        public override void open()
        {
            base.open();

            _colorLerp = 0;
            // Ad availability is checked only when the panel opens.
            _chargePointButton.interactable = AdMobDecorator.instance.isRewardedAvailable;
            charge = SettingManager.data.charge;
        }

        public override void applyLocale()
        {
            // Reads SettingManager.data.charge rather than _charge.
            if (SettingManager.data.charge > 0)
            {
                transform.Find("LabelText").GetComponent<Text>().text = LocaleManager.getString("charge_charged");
            }
            else
            {
                transform.Find("LabelText").GetComponent<Text>().text = LocaleManager.getString("charge_uncharged");
            }
        }

        private void chargeUpdateInvoker()
        {
            delay = SettingManager.instance.chargeInvalidate();
            charge = SettingManager.data.charge;
        }
        
        // Unity calls //--------------------------------------

        public void Awake()
        {
            Transform bar = transform.Find("ProgressBar");
            _progressImages = bar.GetComponentsInChildren<Image>();
            _chargeFullButton = transform.Find("ChargeFullButton").GetComponent<ChargeButton>();
            _chargePointButton = transform.Find("ChargePointButton").GetComponent<Button>();
            _delayText = transform.Find("DelayText").GetComponent<Text>();
        }

        public void Start()
        {
            // Starts at once and repeats every second; Start runs the first time the panel is
            // enabled.
            InvokeRepeating("chargeUpdateInvoker", 0.0f, 1.0f);
        }

        public override void Update()
        {
            base.Update();

            if (_charge == 0)
            {
                // The phase grows by 5 per second, so one pulse lasts 2π/5, about 1.26 s.
                _colorLerp += 5.0f * Time.deltaTime;

                Image image = _progressImages[1];
                Color color = image.color;
                // Red swings between 0.10 and 1.00; with the phase reset to 0 on open, it starts
                // at 0.55 - 0.45 = 0.10.
                color.r = (0.45f * Mathf.Cos(_colorLerp + Mathf.PI)) + 0.55f;
                image.color = color;
            }
        }
    }
}
