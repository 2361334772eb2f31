/*
 * Login menu content whose button handler plays the click sound and writes a trace line. In this
 * class it never raises the inherited close event.
 */
namespace galveLix 
{   
    using branoren;
    
    using UnityEngine;
    using System;
    
    public class LoginContent : Content
    {
        //--------------------------------------
        // Methods
        //--------------------------------------

        public void loginButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("loginButtonClick()");
        }
        
        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------

        private void Start()
        {
        }
    }
}
