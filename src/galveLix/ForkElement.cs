/*
 * Configures the road sides of a three-way fork after the base level setup, showing a flat or hill
 * object for each set side. The first and second sides each have a normal pair and a sharp pair; a
 * corner flag picks which pair is used, and the other pair is always hidden. The third side has
 * only the normal pair.
 */
using UnityEngine;

namespace galveLix
{
	public class ForkElement : TransitionElement
	{
		public SideType firstSide;
		public SideType secondSide;
		public SideType side;
		/// <summary>
		/// Both corner flags default to true, which selects the normal RoadSide_n objects rather
		/// than the sharp ones.
		/// </summary>
		public bool isFirstCorner = true;
		public bool isSecondCorner = true;

		protected override void applyState()
		{
			base.applyState();

			Transform roadSideManager = transform.Find("RoadSideConstructor");

			// The corner flag is read only when firstSide is set; an Undefinded side leaves all
			// four objects untouched.
			if ( firstSide != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_1");
				Transform hillObject = roadSideManager.Find("RoadSideHill_1");

				Transform flatSharpObject = roadSideManager.Find("RoadSideSharp_1");
				Transform hillSharpObject = roadSideManager.Find("RoadSideHillSharp_1");

				// Example: firstSide Hill with isFirstCorner false shows only RoadSideHillSharp_1
				// and hides RoadSide_1, RoadSideHill_1 and RoadSideSharp_1.
				if ( isFirstCorner )
				{
					flatObject.gameObject.SetActive(firstSide == SideType.Flat);
					hillObject.gameObject.SetActive(firstSide == SideType.Hill);

					flatSharpObject.gameObject.SetActive(false);
					hillSharpObject.gameObject.SetActive(false);			
				}
				else
				{
					flatObject.gameObject.SetActive(false);
					hillObject.gameObject.SetActive(false);

					flatSharpObject.gameObject.SetActive(firstSide == SideType.Flat);
					hillSharpObject.gameObject.SetActive(firstSide == SideType.Hill);		
				}
			}

			if ( secondSide != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_2");
				Transform hillObject = roadSideManager.Find("RoadSideHill_2");

				Transform flatSharpObject = roadSideManager.Find("RoadSideSharp_2");
				Transform hillSharpObject = roadSideManager.Find("RoadSideHillSharp_2");

				if ( isSecondCorner )
				{
					flatObject.gameObject.SetActive(secondSide == SideType.Flat);
					hillObject.gameObject.SetActive(secondSide == SideType.Hill);

					flatSharpObject.gameObject.SetActive(false);
					hillSharpObject.gameObject.SetActive(false);			
				}
				else
				{
					flatObject.gameObject.SetActive(false);
					hillObject.gameObject.SetActive(false);

					flatSharpObject.gameObject.SetActive(secondSide == SideType.Flat);
					hillSharpObject.gameObject.SetActive(secondSide == SideType.Hill);		
				}
			}

			if ( side != SideType.Undefinded)
			{
				Transform flatObject = roadSideManager.Find("RoadSide_3");
				Transform hillObject = roadSideManager.Find("RoadSideHill_3");

				flatObject.gameObject.SetActive(side == SideType.Flat);
				hillObject.gameObject.SetActive(side == SideType.Hill);
			}
		}
	} // ForkElement	
} // namespace galveLix
