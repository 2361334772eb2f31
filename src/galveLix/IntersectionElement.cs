/*
 * Configures the four road sides of a crossing after the base level setup. For each side field
 * that is not Undefinded, exactly one of RoadSide_n or RoadSideHill_n under "RoadSideConstructor"
 * is shown, matching Flat or Hill.
 */
using UnityEngine;

namespace galveLix
{
	public class IntersectionElement : TransitionElement
	{
		public SideType firstSide;
		public SideType secondSide;
		public SideType thirdSide;
		public SideType fourthSide;

		protected override void applyState()
		{
			base.applyState();

			// All four sides share this lookup; it and both children of a side are required
			// whenever that side is set.
			Transform roadSideManager = transform.Find("RoadSideConstructor");

			if ( firstSide != SideType.Undefinded )
			{
				Transform flatObject = roadSideManager.Find("RoadSide_1");
				Transform hillObject = roadSideManager.Find("RoadSideHill_1");

				// Fields map to suffixes in order, firstSide to _1 through fourthSide to _4. Each
				// side is handled on its own, so unset sides keep their scene state.
				flatObject.gameObject.SetActive(firstSide == SideType.Flat);
				hillObject.gameObject.SetActive(firstSide == SideType.Hill);
			}

			if ( secondSide != SideType.Undefinded )
			{
				Transform flatObject = roadSideManager.Find("RoadSide_2");
				Transform hillObject = roadSideManager.Find("RoadSideHill_2");

				flatObject.gameObject.SetActive(secondSide == SideType.Flat);
				hillObject.gameObject.SetActive(secondSide == SideType.Hill);
			}

			if ( thirdSide != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_3");
				Transform hillObject = roadSideManager.Find("RoadSideHill_3");

				flatObject.gameObject.SetActive(thirdSide == SideType.Flat);
				hillObject.gameObject.SetActive(thirdSide == SideType.Hill);
			}

			if ( fourthSide != SideType.Undefinded )
			{
				Transform flatObject = roadSideManager.Find("RoadSide_4");
				Transform hillObject = roadSideManager.Find("RoadSideHill_4");

				flatObject.gameObject.SetActive(fourthSide == SideType.Flat);
				hillObject.gameObject.SetActive(fourthSide == SideType.Hill);
			}
		}
	} // IntersectionElement	
} // namespace galveLix
