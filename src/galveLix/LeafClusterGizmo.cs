/*
 * Empty component that adds no behaviour of its own.
 */
using UnityEngine;

namespace galveLix {
    public class LeafClusterGizmo : MonoBehaviour {
    }
}
