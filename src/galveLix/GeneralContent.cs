/*
 * Handles the general settings tab: the sound, music and effects toggles, the feedback and rating
 * links, and purchase restore. Start loads the saved flags into the toggles. Each toggle handler
 * writes the new value back and asks the current level to apply settings. The mail and rate
 * buttons play the click sound at once and run the real action half a second later through Invoke.
 * Restore subscribes to the store's purchase and restore events just before it starts, and each
 * handler unsubscribes itself when it fires.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using Prime31;
    
    public class GeneralContent : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------
        
        Toggle _soundEffectsToggle;
        Toggle _musicToggle;
        Toggle _visualEffectsToggle;
        
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void soundButtonClick()
        {
            // The early return skips the sound and the re-apply whenever the toggle already
            // matches the saved value, for example right after Start loads that value into the
            // toggle.
            if (SettingManager.data.soundEnabled == _soundEffectsToggle.isOn)
                return;

            SettingManager.data.soundEnabled = _soundEffectsToggle.isOn;
            SoundPlayer.instance.play("ButtonClick");

            Level.instance.applySettings();
        }

        public void musicButtonClick()
        {
            if (SettingManager.data.musicEnabled == _musicToggle.isOn)
                return;

            SettingManager.data.musicEnabled = _musicToggle.isOn;
            SoundPlayer.instance.play("ButtonClick");
            
            Level.instance.applySettings();
        }

        public void fxButtonClick()
        {
            if (SettingManager.data.fxEnabled == _visualEffectsToggle.isOn)
                return;

            SettingManager.data.fxEnabled = _visualEffectsToggle.isOn;
            SoundPlayer.instance.play("ButtonClick");
            
            Level.instance.applySettings();
        }
        
        public void mailButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            
            // A second tap within the 0.5 second delay is dropped by the IsInvoking check, so only
            // one feedback page opens.
            if (IsInvoking("mailInvoker") == false)
            {
                Invoke("mailInvoker", 0.5f);
            }
        }

        private void mailInvoker()
        {
            // Builds the query string. The device model is free text and is URL-escaped, so "Pixel
            // 3" becomes "Pixel%203". The version and build are appended unescaped.
            string data = "appname=BlockyRacing&device=" + Uri.EscapeDataString(SystemInfo.deviceModel) + "&version=" + Application.version + "&build=" + CurrentBundleVersion.bundleVersionCode;
            // On platforms other than Android and iPhone, no os parameter is added.
            if (Application.platform == RuntimePlatform.Android)
            {
                data += "&os=Android";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                data += "&os=iOS";
            }

            Console.trace("mailInvoker(): " + data);
            
            Application.OpenURL("http://api.feedback.example/feedback/form.php?" + data);
        }

        public void rateButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            if (IsInvoking("rateInvoker") == false)
            {
                Invoke("rateInvoker", 0.5f);
            }
        }

        private void rateInvoker()
        {
            // The rated flag is set before the review page opens, whether or not a review is
            // actually left.
            SettingManager.data.gameRated = true;
            AnalyticsDecorator.instance.rateUsOpen();

            // Opens the store review page through the Android plugin call.
            EtceteraAndroid.openReviewPageInPlayStore(false);
        }

        public void restoreButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            // Handlers are attached only when no restore is running, so a tap during a restore
            // neither restarts it nor subscribes twice.
            if (StoreKitDecorator.instance.isRestoreInProgress == false)
            {
                StoreKitDecorator.instance.onPurchaseEvent += onPurchaseComplete;
                StoreKitDecorator.instance.onPurchasesRestoredEvent += onPurchasesRestoreComplete;
                StoreKitDecorator.instance.restore();
            }
        }

        private void onPurchaseComplete(bool success, string identifier, int amount)
        {
            Console.trace("GeneralContent::onPurchaseComplete(): success=" + success + ", identifier=" + identifier + ", amount=" + amount);
            
            // The handler unsubscribes on its first call, so only the first purchase event after a
            // restore reaches it.
            StoreKitDecorator.instance.onPurchaseEvent -= onPurchaseComplete;

            if (success)
            {
                // Any successful purchase event marks ads as removed, whatever its identifier.
                SettingManager.data.isAdRemoved = true;
            }
            else
            {
                Console.trace("Purchase fails.");
            }
        }

        private void onPurchasesRestoreComplete(bool success)
        {
            Console.trace("GeneralContent::onPurchasesRestoreComplete(): " + success);
            
            StoreKitDecorator.instance.onPurchasesRestoredEvent -= onPurchasesRestoreComplete;

            if (success)
            {
                Console.warning("settings_restore_success");
            }
            else
            {
                Console.warning("settings_restore_failed");
            }
        }

        public void pushButtonClick()
        {
            Console.trace("pushButtonClick");
        }

        public void Awake()
        {
            Transform buttonsRoot = transform.Find("Buttons_1");
            Transform buttons2Root = transform.Find("Buttons_2");
            
            _musicToggle = buttonsRoot.Find("MusicToggle").GetComponent<Toggle>();
            _soundEffectsToggle = buttonsRoot.Find("SoundEffectsToggle").GetComponent<Toggle>();
            _visualEffectsToggle = buttonsRoot.Find("VisualEffectsToggle").GetComponent<Toggle>();

            // The restore button is shown only on iOS devices and in the editor.
            buttons2Root.Find("RestoreButton").gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer || Application.isEditor);
        }

        public void Start()
        {
            _musicToggle.isOn = SettingManager.data.musicEnabled;
            _soundEffectsToggle.isOn = SettingManager.data.soundEnabled;
            _visualEffectsToggle.isOn = SettingManager.data.fxEnabled;
        }
    }
}
