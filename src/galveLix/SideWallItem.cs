/*
 * Holds timing and position state for an item shown on a side wall. init records its series delay
 * and index, restores its full show time and puts it back at a fixed start pose.
 */
using UnityEngine;

namespace galveLix
{
	public class SideWallItem : MonoBehaviour
	{
		[Tooltip("How long item shows on stage.")]
		public float showTime;
		[Tooltip("Space between elements of one series.")]
		public float gap;

		[HideInInspector]
		public int index;
		[HideInInspector]
		public float delayTime;
		[HideInInspector]
		public float stageTime;
		[HideInInspector]
		public bool isHideEventTriggered;
		[HideInInspector]
		public float lerpPosition;

		public Vector3 localPosition
		{
			get
			{
				return transform.localPosition;
			}
			set
			{
				transform.localPosition = value;
			}
		}

		public virtual void init(float delayTime, int index)
		{
			this.delayTime = delayTime;
			this.index = index;

			lerpPosition = 1.0f;
			stageTime = showTime;
			
			// Every init places the item at the same local start point with no rotation, whatever
			// its index.
			transform.localPosition = new Vector3(-0.036f, 0.0f, -48.0f);
			transform.localRotation = Quaternion.identity;
		}
	} // SideWallItem
} // namespace galveLix
