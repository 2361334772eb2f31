/*
 * Base for junction road pieces. It sets flora, surface shadows and surface collision from the
 * chosen level before the shared road start-up runs; subclasses extend applyState and call this
 * version first.
 */
using UnityEngine;

namespace galveLix
{
	[ExecuteInEditMode]
	public class TransitionElement : RoadElement
	{
		[Tooltip("Enables shadow and collider, if element is using for bridges.")]
		public LevelType level;

		protected virtual void applyState()
		{
			if ( level != LevelType.Undefinded )
			{
				Transform floraTransform = transform.Find("Flora");
				Transform roadSurfaceTransform = transform.Find("RoadSurface");
				Collider roadSurfaceCollider = roadSurfaceTransform.GetComponent<Collider> ();
				MeshRenderer roadSurfaceMeshRenderer = roadSurfaceTransform.GetComponent<MeshRenderer> ();

				// Bridge hides flora, makes the road surface cast shadows and enables its
				// collider, and Terrain does the reverse. Undefinded changes nothing, and only
				// then is RoadSurface not required.
				if ( level == LevelType.Bridge )
				{
					if ( floraTransform != null )
					{
						floraTransform.gameObject.SetActive(false);
					}

					roadSurfaceMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
					roadSurfaceCollider.enabled = true;			
				}
				else
				{
					if ( floraTransform != null )
					{
						floraTransform.gameObject.SetActive(true);
					}

					roadSurfaceMeshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
					roadSurfaceCollider.enabled = false;	
				}
			}
		}

        public override void Start()
        {
			applyState();
			base.Start();
        }

		public enum LevelType
		{
			Undefinded,
			Terrain,
			Bridge
		}

		public enum SideType
		{
			Undefinded,
			Flat,
			Hill
		}
	} // TransitionElement	
} // namespace galveLix
