/*
 * One row of the result table. It springs its content and highlight open vertically, fades the
 * highlight, and counts its coin value up toward an amount set through coins. The text fields are
 * looked up only when the content has no child named Text, so label, description, coins and
 * textColor need the NameText, DescText and ValueText layout.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class ResultItemRenderer : MonoBehaviour
	{
		private Transform _contentTransform;
		private Transform _activeTransform;
		private Image _activeImage;
		private Text _nameText;
		private Text _descText;
		private Text _valueText;

		/// <summary>
		/// A value of -1 means no count is in progress; setting coins sets this to 0 to start one.
		/// </summary>
		private float _coinsLerp=-1.0f;
		private float _coinsThreshold;
		private float _coins;
		private float _py;
		private float _elasticity=0.65f;
		private float _strength=0.1f;
		private float _desireScale=1.0f;

		public string label
		{
			set
			{
				_nameText.text=value;
			}
		}

		public string description
		{
			set
			{
				_descText.text=value;
			}
		}

		public int coins
		{
			set
			{
				_coinsThreshold=value;
				_coinsLerp=0.0f;

				SoundPlayer.instance.play("CurrencyAdd");
			}
		}

		public Color textColor
		{
			set
			{
				_nameText.color=value;
				_descText.color=value;
				_valueText.color=value;
			}
		}

		#region MONO
		public void Awake()
		{
			_contentTransform=transform.Find("Content");
			_activeTransform=transform.Find("Active");
			_activeImage=_activeTransform.GetComponent<Image>();

			if(_contentTransform.Find("Text")==null)
			{
				_nameText=_contentTransform.Find("NameText").GetComponent<Text>();
				_descText=_contentTransform.Find("DescText").GetComponent<Text>();
				_valueText=_contentTransform.Find("ValueText").GetComponent<Text>();
			}
		}

		public void Start()
		{
			_contentTransform.localScale=new Vector3(1.0f, 0.0f, 1.0f);
			_activeTransform.localScale=new Vector3(1.0f, 0.0f, 1.0f);
			_activeImage.color=Color.white;

			SoundPlayer.instance.play("ItemShow");
		}

		public void Update()
		{
			if(_coinsLerp!=-1.0f)
			{
				_coinsLerp=Mathf.Clamp01(_coinsLerp+0.25f*Time.deltaTime);
				// Each frame lerps from the value currently shown rather than from a fixed start,
				// using a growing fraction, so the count eases out. The fraction reaches 1 after 4
				// s, which snaps the value to the target and ends the count. Because _coins is
				// kept, a later coins value counts on from the previous one.
				_coins=Mathf.Lerp(_coins, _coinsThreshold, _coinsLerp);
				_valueText.text=NumberFormatter.format(Mathf.RoundToInt(_coins));

				if(_coinsLerp==1.0f)_coinsLerp=-1.0f;
			}

			Vector3 scale=_contentTransform.localScale;
			float vy=_desireScale-scale.y;
			_py=_py*_elasticity+vy*_strength;

			scale.y+=_py;

			_contentTransform.localScale=scale;
			_activeTransform.localScale=scale;

			Color color=_activeImage.color;
			color.a=Mathf.Clamp01(color.a-2f*Time.deltaTime);
			_activeImage.color=color;
		}
		#endregion
	}
}
