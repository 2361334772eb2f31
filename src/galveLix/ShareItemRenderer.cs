/*
 * Shows a screenshot thumbnail that fades in and springs from a quarter size up to full size.
 * setItem stores the screenshot data, activates the item, resets the scale to 0.25 and sets the
 * image alpha to zero. Update then raises alpha by one per second and moves the scale toward
 * desireScale with a damped spring.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    using UnityEngine.UI;
    
    public class ShareItemRenderer : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------
        
        private ScreenshotData _screenshotData;
        private RawImage _image;
        
        private float py;
        private float elasticity = 0.8f;
        private float strength = 0.1f;
        
        private float desireScale = 1.0f;
        
        //--------------------------------------
        // Getters/Setters
        //--------------------------------------
        
        public string shareCaption  { get { return LocaleManager.getString("share_label"); } }
        public string shareText     { get { return _screenshotData.text; } }

        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void setItem(Texture2D texture, ScreenshotData screenshotData)
        {
            _screenshotData = screenshotData;
            gameObject.SetActive(true);
            transform.localScale = Vector3.one * 0.25f;

            Color imageColor = Color.white;
            imageColor.a = 0.0f;
            _image.color = imageColor;
            _image.texture = texture;
        }
        
        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------

        public void Awake()
        {
            _image = transform.Find("RawImage").GetComponent<RawImage>();
        }

        public void OnEnable()
        {
        }
        
        public void Update()
        {
            Color imageColor = _image.color;
            imageColor.a = Mathf.Clamp01(imageColor.a + 1.0f * Time.deltaTime);
            _image.color = imageColor;
            
            Vector3 scale = transform.localScale;
            float diff = desireScale - scale.y;
            
            // Spring step: the velocity py keeps 80% of itself and gains 10% of the remaining gap.
            // Starting at scale 0.25 with py at 0, the first frame adds 0.075 and gives 0.325. The
            // step is taken per frame and is not scaled by deltaTime.
            py = py * elasticity + diff * strength;
            scale.x += py;
            scale.y += py;
            scale.z += py;
            
            transform.localScale = scale;
        }
    }
}
