/*
 * After the base level setup, shows either the flat or the hill road side under
 * "RoadSideConstructor" to match side and hides the other; Undefinded leaves both unchanged.
 */
using UnityEngine;

namespace galveLix
{
	public class UnderBridgeElement : TransitionElement
	{
		public SideType side;

		protected override void applyState()
		{
			base.applyState();

			Transform roadSideManager = transform.Find("RoadSideConstructor");

			if ( side != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide");
				Transform hillObject = roadSideManager.Find("RoadSideHill");

				flatObject.gameObject.SetActive(side == SideType.Flat);
				hillObject.gameObject.SetActive(side == SideType.Hill);
			}
		}
	} // UnderBridgeElement	
} // namespace galveLix
