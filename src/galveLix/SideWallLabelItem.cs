/*
 * A side-wall item with a text label that blinks after each new label is set. Setting label starts
 * the blink by zeroing both counters, and init sets them to -1, which stops it, so init must come
 * before label for the blink to show.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class SideWallLabelItem : SideWallItem
	{
		public string label
		{
			set
			{
				canvasTransform = transform.Find("Canvas");
				labelText = canvasTransform.Find("Text").GetComponent<Text>();
				labelText.text = value;
				labelColor = labelText.color;

				_explodeCounter = 0.0f;
				_waveBlinkCounter = 0.0f; 
			}
		}
		
		private Transform canvasTransform;
		private Text labelText;
		private Color labelColor;
		private float _explodeCounter = -1.0f;
		private float _waveBlinkCounter = -1.0f; 
		
		public override void init(float delayTime, int index)
		{
			base.init(delayTime, index);
			
			_explodeCounter = -1.0f;
			_waveBlinkCounter = -1.0f; 
		}
		
		public void Update()
		{
			if ( _explodeCounter >= 0.0f )
			{
				_explodeCounter += Time.deltaTime;
				_waveBlinkCounter += 3.5f*Time.deltaTime;
				
				float radArg = _waveBlinkCounter + MathHelper.PI*0.5f;
				// Alpha is the cosine of half the squared phase, so the blinks speed up: at a
				// counter of 0, the phase is about 1.571 and alpha about 0.33.
				labelColor.a = Mathf.Cos(radArg*radArg*0.5f);
				labelText.color = labelColor;
				
				// The counter grows 3.5 per second, so the blink ends after about 2.6 s with full
				// alpha restored.
				if ( _waveBlinkCounter > 9.0f)
				{
					labelColor.a = 1.0f;
					labelText.color = labelColor;
					_explodeCounter = -1.0f; 
				}
			}
		}
	} // SideWallLabelItem
} // namespace galveLix
