/*
 * Shows either a connect or a disconnect button, depending on the Facebook login state. Connecting
 * opens the login prompt and refreshes the buttons in the completion callback. Disconnecting logs
 * out and refreshes at once. Awake caches both buttons by child name, and OnEnable sets their
 * visibility so the view matches the login state whenever the tab reappears.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    using System;
    
    public class FacebookContent : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------
        
        private Transform _connectButtonTransform;
        private Transform _disconnectButtonTransform;

        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void connectButtonClick()
        {

            // The buttons swap only when loginCompleteCallback runs, so the connect button stays
            // visible while the prompt is open.
            FBLogin.PromptForLogin(loginCompleteCallback);
            AnalyticsDecorator.instance.facebookLogin();
            SoundPlayer.instance.play("ButtonClick");
        }

        private void loginCompleteCallback()
        {
            Console.trace("FacebookContent::loginCompleteCallback(): " + FBLogin.isLoggedIn);

            updateState();

            Console.trace("FBLogin.isLoggedIn: " + FBLogin.isLoggedIn);
        }
        
        public void disconnectButtonClick()
        {
            FBLogin.logOut();
            AnalyticsDecorator.instance.facebookLogout();
            updateState();
            SoundPlayer.instance.play("ButtonClick");
        }

        public void updateState()
        {
            // Exactly one of the two buttons is active, chosen by the current login flag.
            _connectButtonTransform.gameObject.SetActive(FBLogin.isLoggedIn == false);
            _disconnectButtonTransform.gameObject.SetActive(FBLogin.isLoggedIn == true);
        }
        
        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------

        private void Awake()
        {
            _connectButtonTransform = transform.Find("ConnectButton");
            _disconnectButtonTransform = transform.Find("DisconnectButton");
        }
        
        private void OnEnable()
        {
            // Applies the same visibility rule as updateState, because Awake must have cached both
            // transforms first.
            _connectButtonTransform.gameObject.SetActive(FBLogin.isLoggedIn == false);
            _disconnectButtonTransform.gameObject.SetActive(FBLogin.isLoggedIn == true);
        }
    }
}
