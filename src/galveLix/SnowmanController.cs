/*
 * Gives the snowman a random yaw at start. Each frame it then bobs and squashes its solid part on
 * a sine of level time at 10 radians per second, a period of about 0.63 seconds.
 */
using UnityEngine;
using System;

namespace galveLix
{
    public class SnowmanController : DestructibleObstacle
    {
        private Vector3 _itemScale = new Vector3(0.55f, 0.55f, 0.55f);

        private Vector3 _localScale;

        protected float _angleIncrement;
        protected float _angle;

        protected float _lerp = -1.0f;

        // Use this for initialization
        public void Start()
        {
            transform.localRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(-180.0f, 180.0f), Vector3.up);
        }

        // Update is called once per frame
        public void Update()
        {
            Vector3 localPosition = _solidTransform.localPosition;
            // Height swings between -0.1 and 0.6. Width is in opposite phase to height, so the
            // body narrows as it stretches upward.
            localPosition.y = 0.25f + Mathf.Sin(Time.timeSinceLevelLoad * 10.0f) * 0.35f;

            Vector3 localScale = _solidTransform.localScale;
            localScale.x = 0.9f + Mathf.Sin(Mathf.PI + Time.timeSinceLevelLoad * 10.0f) * 0.1f;
            localScale.y = 0.9f + Mathf.Sin(Time.timeSinceLevelLoad * 10.0f) * 0.1f;
            localScale.z = localScale.x;

            _solidTransform.localPosition = localPosition;
            _solidTransform.localScale = localScale;
        }
    }
}
