/*
 * Configures the road sides of a three-way fork after the base level setup. Each of the three side
 * fields that is not Undefinded turns on exactly one of its flat or hill road-side objects under
 * "RoadSideConstructor" and turns the other off.
 */
using UnityEngine;

namespace galveLix
{
	// Deprecated fork element, that not able bridge level.
	public class ForkDeprecatedElement : TransitionElement
	{
		public SideType firstSide;
		public SideType secondSide;
		public SideType side;

		protected override void applyState()
		{
			base.applyState();

			// Whenever any side is set, this child and the matching RoadSide_n and RoadSideHill_n
			// children must exist, since the lookups are used directly.
			Transform roadSideManager = transform.Find("RoadSideConstructor");

			if ( firstSide != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_1");
				Transform hillObject = roadSideManager.Find("RoadSideHill_1");

				// Flat shows only RoadSide_1 and Hill shows only RoadSideHill_1; an Undefinded
				// side skips the block and leaves both as they were.
				flatObject.gameObject.SetActive(firstSide == SideType.Flat);
				hillObject.gameObject.SetActive(firstSide == SideType.Hill);
			}

			if ( secondSide != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_2");
				Transform hillObject = roadSideManager.Find("RoadSideHill_2");

				flatObject.gameObject.SetActive(secondSide == SideType.Flat);
				hillObject.gameObject.SetActive(secondSide == SideType.Hill);
			}

			if ( side != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_3");
				Transform hillObject = roadSideManager.Find("RoadSideHill_3");

				flatObject.gameObject.SetActive(side == SideType.Flat);
				hillObject.gameObject.SetActive(side == SideType.Hill);
			}
		}
	} // ForkDeprecatedElement	
} // namespace galveLix
