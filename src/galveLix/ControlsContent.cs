/*
 * Lets the player pick one of three control schemes and writes the choice straight into the shared
 * setting data. Awake caches the three toggles by child name. Start turns on the toggle that
 * matches the saved scheme. OnEnable relabels the toggles from the locale tables each time the tab
 * appears. Each click handler stores its scheme and then plays the shared click sound.
 */
namespace galveLix
{
    using branoren;
    
    using UnityEngine;
    using UnityEngine.UI;
    
    public class ControlsContent : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------

        Toggle _touchToggle;
        Toggle _steeringWheelToggle;
        Toggle _joystickToggle;
        
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void touchButtonClick()
        {
            SettingManager.data.control = SettingData.ControlType.Touch;
            SoundPlayer.instance.play("ButtonClick");
        }

        public void steeringWheelButtonClick()
        {
            SettingManager.data.control = SettingData.ControlType.SteeringWheel;
            SoundPlayer.instance.play("ButtonClick");
        }

        /// <summary>
        /// Stores the Joystick scheme, the same enum value whose name selects JoystickToggle in
        /// Start.
        /// </summary>
        public void swipeButtonClick()
        {
            SettingManager.data.control = SettingData.ControlType.Joystick;
            SoundPlayer.instance.play("ButtonClick");
        }

        public void applyLocale()
        {
            Text text;

            // Each label is a child named Label under its toggle, so renaming that child breaks
            // the lookup.
            text = _touchToggle.transform.Find("Label").GetComponent<Text>();
            text.text = LocaleManager.getString("toggle_touch");

            text = _steeringWheelToggle.transform.Find("Label").GetComponent<Text>();
            text.text = LocaleManager.getString("toggle_steering_wheel");

            text = _joystickToggle.transform.Find("Label").GetComponent<Text>();
            text.text = LocaleManager.getString("toggle_joystic");
        }
        
        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------
        
        public void Awake()
        {
            _touchToggle = transform.Find("TouchToggle").GetComponent<Toggle>();
            _steeringWheelToggle = transform.Find("SteeringWheelToggle").GetComponent<Toggle>();
            _joystickToggle = transform.Find("JoystickToggle").GetComponent<Toggle>();
        }
        
        public void Start()
        {
            SettingData.ControlType controlType = SettingManager.data.control;
            // The child is found by the enum name plus "Toggle", so every ControlType member needs
            // a child such as TouchToggle or SteeringWheelToggle. If one is missing, Find returns
            // null and the next line throws.
            Transform child = transform.Find(controlType + "Toggle");
            Toggle toggle = child.GetComponent<Toggle>();
            toggle.isOn = true;
        }

        public void OnEnable()
        {
            applyLocale();
        }
    }
}
