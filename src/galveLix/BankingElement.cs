/*
 * Sets the flora of a banking road piece from its chosen level before the shared road start-up
 * runs. Bridge hides the "Flora" child, any other set level shows it, and Undefinded leaves it as
 * placed.
 */
using UnityEngine;

namespace galveLix
{
	[ExecuteInEditMode]
	public class BankingElement : RoadElement
	{
		[Tooltip("Disables flora, if element is using for bridges.")]
		public TransitionElement.LevelType level;

		protected virtual void applyState()
		{
			if ( level != TransitionElement.LevelType.Undefinded)
			{
				Transform floraTransform = transform.Find("Flora");

				if ( level == TransitionElement.LevelType.Bridge )
				{
					if ( floraTransform != null )
					{
						floraTransform.gameObject.SetActive(false);
					}				
				}
				else
				{
					if ( floraTransform != null )
					{
						floraTransform.gameObject.SetActive(true);
					}				
				}
			}
		}

        public override void Start()
        {
			// Runs before base.Start, so the flora toggle is already in place when the base
			// start-up reads the Flora child.
			applyState();
			base.Start();
        }
	}
}
