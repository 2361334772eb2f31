/*
 * Mode selection content with local and online buttons. Each handler plays the click sound and
 * writes a trace line, and neither raises the inherited close event.
 */
namespace galveLix 
{   
    using branoren;
    
    using UnityEngine;
    using System;
    
    public class ModeContent : Content
    {
        //--------------------------------------
        // Methods
        //--------------------------------------

        public void localButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("localButtonClick()");
        }

        public void onlineButtonClick()
        {
            SoundPlayer.instance.play("ButtonClick");
            Console.trace("onlineButtonClick()");
        }
    }
}
