/*
 * Stores the locale string passed by the clicked language button and reapplies settings. At
 * startup, it selects the toggle for the current language.
 */
namespace galveLix
{
    using branoren;
    
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    
    public class LanguageContent : MonoBehaviour
    {
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void localeButtonClick(string locale)
        {
            Console.trace("localeButtonClick " + locale);
            SettingManager.data.locale = locale;

            Level.instance.applySettings();

            // The isPlaying check keeps overlapping calls from restarting the click sound.
            if (!SoundPlayer.instance.isPlaying("ButtonClick"))
            {
                SoundPlayer.instance.play("ButtonClick");
            }
        }
        
        public void Start()
        {
            SystemLanguage systemLanguage = SettingManager.instance.getLanguageLocale();
            // Child names must be a SystemLanguage enum name plus "Toggle", such as EnglishToggle.
            // A missing child makes the next line throw.
            Transform child = transform.Find(systemLanguage.ToString() + "Toggle");
            Toggle toggle = child.GetComponent<Toggle>();
            toggle.isOn = true;
        }
    }
}
