/*
 * Drives a destructible gift box through a timed animation. After animate, it waits briefly,
 * shrinks, holds with a jitter, then swells sharply; its pieces then become physical, burst
 * outward, and onCompleteEvent fires. Update computes a target scale for each state and eases the
 * actual scale toward it. _lerp serves both as the timer and as the off switch when it equals -1.
 */
using UnityEngine;
using System;

namespace galveLix
{
    public class GiftBoxController : DestructibleObstacle
    {
        public Action onCompleteEvent;

        public enum State { Reduction, Vibration, Increase, Explosion }

        private State _state;

        public State state
        {
            get { return _state; }
        }

        protected Transform contentTransform;

        private Vector3 _itemScale = new Vector3(0.55f, 0.55f, 0.55f);

        private Vector3 _localScale;

        protected float _angleIncrement;
        protected float _angle;

        /// <summary>
        /// -1 means idle; other negative values count up toward zero as a start delay.
        /// </summary>
        protected float _lerp = -1.0f;

        public override void explode()
        {
            base.explode();
            for (int i = 0; i < _particleDataList.Count; ++i)
            {
                ObstacleParticleData particleData = _particleDataList[i];
                particleData.meshRenderer.enabled = true;
                Vector3 position = particleData.localPosition;
                // Each visible piece is pushed along its local offset with x and z negated, scaled
                // by a random 5 to 7.5, and spun randomly.
                position.x = -position.x;
                position.z = -position.z;
                Vector3 direction = UnityEngine.Random.insideUnitSphere;
                particleData.rigidbody.AddForce(position * UnityEngine.Random.Range(5.0f, 7.5f), ForceMode.VelocityChange);
                particleData.rigidbody.AddTorque(direction * 2.0f, ForceMode.VelocityChange);
            }
        }

        public void animate()
        {
            // Gives a 0.15-second delay before the shrink starts.
            _lerp = -0.15f;
            _state = State.Reduction;
            _localScale = Vector3.one;
        }

        public void stateBroken()
        {
            for (int i = 0; i < _particleDataList.Count; ++i)
            {
                ObstacleParticleData particleData = _particleDataList[i];
                particleData.rigidbody.isKinematic = false;
            }
        }

        public void stateSolid()
        {
            for (int i = 0; i < _particleDataList.Count; ++i)
            {
                ObstacleParticleData particleData = _particleDataList[i];
                particleData.rigidbody.isKinematic = true;
            }
        }

        public override void Awake()
        {
            base.Awake();
            contentTransform = transform;
        }

        // Update is called once per frame
        public void Update()
        {
            if (_lerp == -1.0f) return;

            if (_lerp < 0.0f)
            {
                _lerp += Time.deltaTime;
                return;
            }

            switch (_state)
            {
                case State.Reduction:
                    // Scale follows ((lerp − 0.5) × 1.6)^4 + 0.6: about 1.01 at lerp 0 and about
                    // 0.70 at 0.15, reached after 0.15 seconds. The clamp returns exactly 0.15, so
                    // the equality test does switch state.
                    _lerp = Mathf.Clamp(_lerp + 1.0f * Time.deltaTime, 0.0f, 0.15f);
                    float reductionScale = Mathf.Pow((_lerp - 0.5f) * 1.6f, 4.0f) + 0.6f;
                    _localScale = new Vector3(reductionScale, reductionScale, reductionScale);
                    if (_lerp == 0.15f)
                    {
                        _state = State.Vibration;
                    }
                    break;
                case State.Vibration:
                    // Holds for about 0.93 seconds (0.7 at 0.75 per second) around scale 0.75,
                    // with a random offset of length 0.2.
                    _lerp = Mathf.Clamp(_lerp + 0.75f * Time.deltaTime, 0.15f, 0.85f);
                    float scale = 0.75f;
                    _localScale = Vector3.one * scale + UnityEngine.Random.onUnitSphere * 0.2f;
                    if (_lerp == 0.85f)
                    {
                        _state = State.Increase;
                    }
                    break;
                case State.Increase://Sharp increase.
                    // The same curve runs from about 0.70 at 0.85 to about 1.20 at 1.05, taking
                    // 0.1 seconds.
                    _lerp = Mathf.Clamp(_lerp + 2.0f * Time.deltaTime, 0.85f, 1.05f);
                    float increaseScale = Mathf.Pow((_lerp - 0.5f) * 1.6f, 4.0f) + 0.6f;
                    _localScale = new Vector3(increaseScale, increaseScale, increaseScale);
                    if (_lerp == 1.05f)
                    {
                        // Setting _lerp to -1 stops Update. The pieces are made non-kinematic
                        // before explode so that the forces take effect.
                        _lerp = -1.0f;
                        _angleIncrement = 10.0f;
                        stateBroken();
                        explode();
                        _state = State.Explosion;
                        if (onCompleteEvent != null)
                        {
                            onCompleteEvent();
                        }
                    }
                    break;
            }

            contentTransform.localScale = Vector3.Lerp(contentTransform.localScale, _localScale, 5.5f * Time.deltaTime);
        }

    }
}
