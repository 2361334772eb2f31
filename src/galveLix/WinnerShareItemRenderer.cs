/*
 * Shows a screenshot preview that fades in and springs upward to a fixed position, and supplies
 * the caption and text used to share it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class WinnerShareItemRenderer:MonoBehaviour
	{
        private ScreenshotData _screenshotData;
        private RawImage _image;
        private RectTransform _rectTransform;

        // Uj Cucc
        private float py;
        private float elasticity = 0.8f;
        private float strength = 0.1f;
        private float desirePosition = -150.0f;

        public WinnerShareItemRenderer() { }

        public string shareCaption
        {
            get { return branoren.LocaleManager.getString("share_label"); }
        }

        public string shareText
        {
            get { return _screenshotData.text; }
        }

        public void setItem(Texture2D texture, ScreenshotData screenshotData)
        {
            _screenshotData = screenshotData;

            // On a first activation this runs Awake, which caches _image before it is used below.
            gameObject.SetActive(true);

            Color clr = Color.white;
            clr.a = 0;
            _image.color = clr;
            _image.texture = texture;
        }
        
        // Unity calls //--------------------------------------

        private void Awake()
        {
            _image = transform.Find("RawImage").GetComponent<RawImage>();
            _rectTransform = GetComponent<RectTransform>();
        }

        private void Update()
        {
            // Alpha
            Color c = _image.color;
            // Alpha rises by 1 per second, so the image is fully opaque about one second after
            // setItem.
            c.a = Mathf.Clamp01 (c.a + 1.0f * Time.deltaTime);
            _image.color = c;

            // moving up
            Vector2 pos = _rectTransform.anchoredPosition;
            float delta = desirePosition - pos.y;
            // A damped spring applied per frame and not scaled by time: starting at y 0, the first
            // frame moves to -15, the second to -40.5, and it then settles toward -150.
            py = (py * elasticity) + (delta * strength);
            pos.y += py;
            _rectTransform.anchoredPosition = pos;
        }
        
   }
}
