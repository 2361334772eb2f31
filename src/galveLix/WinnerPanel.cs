/*
 * Winner screen whose share button starts a Facebook share through FBShare and plays the click
 * sound.
 */
namespace galveLix
{   
    using branoren;

    using UnityEngine;
    
    public class WinnerPanel : MonoBehaviour
    {
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void shareButtonClick()
        {
            FBShare.share();
            SoundPlayer.instance.play("ButtonClick");
        }
    }
}
