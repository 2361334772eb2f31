/*
 * Specializes the paparazzo capture for the showroom: after the base activation, it writes the
 * caption into the title text at ShareMenu/Bar/Text under the current camera.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class ShowroomPaparazzoController:PaparazzoController
	{
        public ShowroomPaparazzoController() { }

        // "Hook" functions //--------------------------------------

        public override void activate(string caption, string text)
        {
            base.activate(caption, text);

            Transform shareMenuTransform = _cameraCurrent.transform.Find("ShareMenu");
            Transform bar = shareMenuTransform.Find("Bar");
            Text titleText = bar.Find("Text").GetComponent<Text>();
            
            titleText.text = caption;
        }
    }
}
