/*
 * Builds a share preview of the current vehicle and hands it to the Android share intent. Opening
 * the panel asks the paparazzo controller for a screenshot with a localized message that names the
 * vehicle; when the screenshot is ready, the preview renderer is filled and shown. The share
 * button writes the preview texture to a PNG in persistent storage. It then passes that file, with
 * the renderer's caption and text, to the share call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class SharePanel:Panel
	{
        public PaparazzoController paparazzo;

        private ShareItemRenderer _itemRenderer;

        public SharePanel() { }

        private void onScreenshotReady(ScreenshotData screenShotData)
        {
            // Unsubscribing first means each activation fills the preview only once.
            paparazzo.onCompleteEvent -= onScreenshotReady;

            _itemRenderer.setItem(screenShotData.texture, screenShotData);
            SoundPlayer.instance.play("CreatePreview", 0);
        }
        
        // "Hook" functions //--------------------------------------

        public override void open()
        {
            base.open();

            (Level.instance as Showroom).showroomMenu.topBar.title = 
                branoren.LocaleManager.getString("share_label");

            Garage garage = (Level.instance as Showroom).showroomMenu.navigationBar.garage;
            string vehicleName = branoren.LocaleManager.getString("vehicle_" + garage.garageSlot.prefabName);

            // The {0} in the localized template is replaced with the vehicle name, and a link line
            // is appended after it.
            string textTemplate = branoren.LocaleManager.getString("mail_new_vehicle") +
                    "\nhttp://vehicle-share.example";
            string text = string.Format(textTemplate, vehicleName);
            paparazzo.onCompleteEvent += onScreenshotReady;
            paparazzo.activate(vehicleName, text);

            // The preview stays hidden until onScreenshotReady fills it.
            _itemRenderer.gameObject.SetActive(false);
        }

        // Click handlers //--------------------------------------

        private void shareItem(Transform iconTransform)
        {
            Console.trace("shareItem(): " + iconTransform.name);

            ShareItemRenderer itemRenderer = iconTransform.GetComponent<ShareItemRenderer>();

            Transform rawImageTransform = iconTransform.Find("RawImage");
            RawImage shareImage = rawImageTransform.GetComponent<RawImage>();

            string shareFileName = Application.persistentDataPath + "/ShareScreenShot.png";
            // The cast is needed because EncodeToPNG is a Texture2D method; a texture of any other
            // type yields null here.
            Texture2D shareTexture =  shareImage.texture as Texture2D;

            byte[] bytes = shareTexture.EncodeToPNG();
            
            // FileMode.Create overwrites the previous screenshot, so one share file is reused; it
            // is closed before its path is passed to the share call.
            System.IO.FileStream file = System.IO.File.Open (shareFileName, System.IO.FileMode.Create);
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter (file);
            writer.Write (bytes);
            file.Close ();

            // test Area
            Console.trace("shareCaption = " + itemRenderer.shareCaption);
            Console.trace("shareText = " + itemRenderer.shareText);

            Prime31.EtceteraAndroid.shareWithNativeShareIntent(itemRenderer.shareText,"Blocky Racing", 
                                                               itemRenderer.shareCaption, shareFileName);
        }

		// Button handlers //------------------------------------

		public void shareButtonClick()
		{
			// Clicks rejected by invalidateEvent return before the sound plays or anything is
			// shared.
			if (!invalidateEvent()) return;
            SoundPlayer.instance.play("ButtonClick", 0);
            shareItem(transform.Find("ShareItemRenderer"));
            AnalyticsDecorator.instance.shareVehicle();
        }

        // Unity calls //--------------------------------------

        public void Awake()
        {
            _itemRenderer = transform.Find("ShareItemRenderer").GetComponent<ShareItemRenderer>();
        }
    }
}
