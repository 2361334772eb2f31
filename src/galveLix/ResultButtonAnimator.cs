/*
 * Springs a result button open vertically, from zero height to full scale, while its Active
 * highlight image fades from white to transparent. FinishMessageAnimator extends both Start and
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
using galveLix.message;

namespace galveLix
{
	public class ResultButtonAnimator : MonoBehaviour
	{
		private Image _activeImage;

		private float _py;
		private float _elasticity=0.65f;
		private float _strength=0.1f;
		private float _desireScale=1.0f;

		private void Awake()
		{
			_activeImage=transform.Find("Active").GetComponent<Image>();
		}

		protected virtual void Start()
		{
			transform.localScale=new Vector3(1.0f, 0.0f, 1.0f);
			_activeImage.color=Color.white;
		}

		protected virtual void Update()
		{
			Vector3 scale=transform.localScale;
			float vy=_desireScale-scale.y;
			// The spring keeps 65% of its velocity and adds 10% of the gap, so y grows by 0.1 on
			// the first frame. The fade of 2 per second empties alpha in 0.5 s.
			_py=_py*_elasticity+vy*_strength;
			scale.y+=_py;
			transform.localScale=scale;

			Color color=_activeImage.color;
			color.a=Mathf.Clamp01(color.a-2f*Time.deltaTime);
			_activeImage.color=color;
		}
	}
}
