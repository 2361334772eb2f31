/*
 * Shows the player's charge level on a battery widget: a "current/10" label, a status image tinted
 * by charge, and a countdown to the next charge. Start, and then Update about once a second, read
 * the delay from SettingManager.instance.chargeInvalidate() and the charge from
 * SettingManager.data. Both values go through the write-only charge and delay properties, which do
 * all the drawing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
    public class Battery:MonoBehaviour
    {
        private Image _stateImage;
        private Text _chargeText;
        private Text _delayText;
        
        /// <summary>
        /// Unscaled seconds since the last refresh; reset to 0 after each refresh, so any time
        /// beyond one second is dropped.
        /// </summary>
        private float _delayTime;

        public Battery() { }

        // "Hook" functions //--------------------------------------

        public int charge
        {
            set
            {
                _chargeText.text = string.Empty + value + "/" + 10;
                // Charge 5 gives 0.5 and a hue of 60; Mathf.Lerp clamps its factor, so values
                // below 0 give 0 and values above 10 give 120.
                float clrLerp = value / 10.0f;
                float hue = Mathf.Lerp(0, 120, clrLerp);
                Color color = ColorUtils.HSVtoRGB(hue, 0.8f, 0.8f);
                _stateImage.color = color;
            }
        }
        
        public int delay
        {
            set
            {
                // The countdown shows only while charge is below 10 and the delay is positive; for
                // example, 125 seconds fills the localized format with 2 minutes and 5 seconds.
                _delayText.gameObject.SetActive(SettingManager.data.charge < 10);

                if (value > 0)
                {
                    TimeSpan span = TimeSpan.FromSeconds(value);
                    _delayText.text = String.Format(LocaleManager.getString("charge_next_delay"), span.Minutes, span.Seconds);
                }
                else
                {
                    _delayText.gameObject.SetActive(false);
                }
            }
        }

        // Unity calls //--------------------------------------

        private void Awake()
        {
            _stateImage = transform.Find("BatteryState").GetComponent<Image>();
            _chargeText = transform.Find("ChargeText").GetComponent<Text>();
            _delayText = transform.Find("DelayText").GetComponent<Text>();
        }

        private void Start()
        {
            // The delay is read first through chargeInvalidate, then the charge is read from
            // SettingManager.data after that call.
            delay = SettingManager.instance.chargeInvalidate();
            charge = SettingManager.data.charge;

            Console.trace("Battery::Start()");
        }

        private void Update()
        {
            // Unscaled time keeps the refresh running even when Time.timeScale is 0.
            _delayTime += Time.unscaledDeltaTime;

            if (_delayTime > 1.0f)
            {
                delay = SettingManager.instance.chargeInvalidate();
                charge = SettingManager.data.charge;

                _delayTime = 0;
            }
        }
    }
}
