/*
 * Adds a track-unlocked label to the inherited spring-in animation; the label pulses its alpha
 * between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix.message;

namespace galveLix
{
	public class FinishMessageAnimator : ResultButtonAnimator
	{
		[SerializeField]
		private Text _trackUnlockedText;

		private float _x;
		private Color _textColor=new Color(1.0f,1.0f,1.0f,0.0f);

		protected override void Start()
		{
			base.Start();
			_textColor=_trackUnlockedText.color;
			_textColor.a=0.0f;
			_trackUnlockedText.color=_textColor;
		}

		protected override void Update()
		{
			base.Update();
			_x+=1.75f*Time.deltaTime;

			// A phase of 1.5π makes the sine start at -1, so alpha begins at 0 and peaks when _x
			// reaches 1, after about 0.57 s (1/1.75). A full pulse takes about 1.14 s.
			_textColor.a=0.5f*Mathf.Sin(Mathf.PI*(1.5f+_x))+0.5f;
			_trackUnlockedText.color=_textColor;
		}
	}
}
