/*
 * Wraps one debris piece and captures its local position at construction, so reset can restore it
 * and stop its motion.
 */
using UnityEngine;

namespace galveLix
{
    public class ObstacleParticleData
    {
        public MeshRenderer meshRenderer;
        public Rigidbody rigidbody;

        private Transform _transform;

        private Vector3 _localPosition;

        public ObstacleParticleData(Transform transform)
        {
            _transform = transform;
            _localPosition = transform.localPosition;

            meshRenderer = transform.GetComponent<MeshRenderer>();
            rigidbody = _transform.GetComponent<Rigidbody>();
        }

        /// <summary>
        /// Reads the current local position, not the one saved at construction.
        /// </summary>
        public Vector3 localPosition
        {
            get { return _transform.localPosition; }
        }

        public void reset()
        {
            _transform.localPosition = _localPosition;
            // Rotation and scale return to identity and one rather than to captured values.
            _transform.localRotation = Quaternion.identity;
            _transform.localScale = Vector3.one;

            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
        }
    }
}
