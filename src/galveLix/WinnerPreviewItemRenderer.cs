/*
 * One caption/value row of the share table. The caption is always a locale key; the two overloads
 * differ in whether the value is localized as well and whether a thumbnail is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class WinnerPreviewItemRenderer:MonoBehaviour
	{
        private Transform _captionTransform;
        private Transform _valueTransform;
        
        public WinnerPreviewItemRenderer() { }

        // "Hook" functions //--------------------------------------
                
        public void setItem(string caption, string value)
        {
            Text captionText = _captionTransform.Find("Text").GetComponent<Text>();
            Text valueText = _valueTransform.Find("Text").GetComponent<Text>();

            captionText.text = branoren.LocaleManager.getString(caption);
            valueText.text = value;
        }

        public void setItem(string caption, string value, Texture2D texture)
        {
            // The thumbnail sits under Caption, not under Value.
            RawImage valueImage = _captionTransform.Find("Thumbnail").GetComponent<RawImage>();
            Text captionText = _captionTransform.Find("Text").GetComponent<Text>();
            Text valueText = _valueTransform.Find("Text").GetComponent<Text>();

            valueImage.texture = texture;
            captionText.text = branoren.LocaleManager.getString(caption);
            // Here the value is treated as a locale key.
            valueText.text = branoren.LocaleManager.getString(value);
        }

        public void Awake()
        {
            // Both are cached here, so setItem needs this object to have been active at least
            // once.
            _captionTransform = transform.Find("Caption");
            _valueTransform = transform.Find("Value");
        }
    }
}
