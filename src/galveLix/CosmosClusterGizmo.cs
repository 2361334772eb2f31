/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace galveLix {
	public class CosmosClusterGizmo : MonoBehaviour {



	}
}
