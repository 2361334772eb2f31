/*
 * Drives the Everyplay recording settings: two toggles mirror the saved record and face-camera
 * flags, and two buttons open Everyplay or replay the last recording. OnEnable subscribes to the
 * face-camera permission event and pushes the saved flags into the toggles. OnDisable
 * unsubscribes, so the callback runs only while the panel is active. Turning on the face camera
 * without permission asks Everyplay for it instead of storing the toggle, and the permission
 * callback then records the answer as the setting.
 */
namespace galveLix
{
    using branoren;
    
    using UnityEngine;
    using UnityEngine.UI;
    using Prime31;
    using System;
    
    public class EveryplayContent : MonoBehaviour
    {
        //--------------------------------------
        // Variable
        //--------------------------------------
        
        private Transform startRecordTransform;
        private Transform stopRecordTransform;
        private Toggle recordToggleButton;
        private Toggle faceCamToggleButton;
        
        private Transform everyplayTransform;
        
        private Transform shareTransform;

        private bool faceCamPermissionGranted;
        private bool startFaceCamWhenPermissionGranted;
        
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        private void onFaceCamRecordingPermission(bool granted)
        {
            Console.trace("onFaceCamRecordingPermission(): " + granted);

            // The saved face-camera flag follows the permission answer directly, whatever the
            // toggle currently shows.
            SettingManager.data.everyplayFaceCamEnabled = granted;
            faceCamPermissionGranted = granted;
        }

        public void everyplayButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Everyplay.Show();
        }

        public void shareButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Everyplay.PlayLastRecording();
        }

        public void recordButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            // The toggle's state after the click is copied as-is into the saved setting.
            SettingManager.data.everyplayRecordEnabled = recordToggleButton.isOn;
        }

        public void faceCameraButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");

            Console.warning("faceCameraButtonClick(): " + Everyplay.FaceCamIsRecordingPermissionGranted());

            // The stored flag changes here only when permission already exists. Otherwise
            // onFaceCamRecordingPermission sets it once the user answers the request.
            if(Everyplay.FaceCamIsRecordingPermissionGranted()) 
            { 
                SettingManager.data.everyplayFaceCamEnabled = faceCamToggleButton.isOn;
            }
            else
            { 
                Console.warning("Everyplay.FaceCamRequestRecordingPermission()");
                Everyplay.FaceCamRequestRecordingPermission();
            }
        }

        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------
        
        private void Awake()
        {
            Transform buttonsRoot = transform.Find("Buttons");

            faceCamToggleButton = buttonsRoot.Find("FaceCameraToggle").GetComponent<Toggle>();
            recordToggleButton = buttonsRoot.Find("RecordToggle").GetComponent<Toggle>();
        }

        private void OnEnable()
        {
            // Subscribing here and removing the handler in OnDisable keeps the static event from
            // holding on to a disabled or destroyed panel.
            Everyplay.FaceCamRecordingPermission += onFaceCamRecordingPermission;

            Console.trace("Everyplay.IsRecordingSupported() = " + Everyplay.IsRecordingSupported());

            // Runs on every enable, so the toggles reflect setting changes made elsewhere while
            // the panel was hidden.
            faceCamToggleButton.isOn = SettingManager.data.everyplayFaceCamEnabled;
            recordToggleButton.isOn = SettingManager.data.everyplayRecordEnabled;
        }

        private void OnDisable()
        {
            Everyplay.FaceCamRecordingPermission -= onFaceCamRecordingPermission;
        }
    }
}
