/*
 * Component with an empty body and no behaviour.
 */
using UnityEngine;

namespace galveLix {
    public class SnowClusterGizmo : MonoBehaviour {
    }
}
