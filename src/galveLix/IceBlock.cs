/*
 * Freezes an obstacle for three seconds. activate disables a car's Car and CarView components,
 * swaps the obstacle collider's physics material for this block's material and schedules
 * disposeInvoker. disposeInvoker re-enables those components, restores the saved material and
 * returns the block to ObjectPool. While the block is active, Update grows the body to full scale
 * and fades its tint from 0.15 alpha to zero over the three seconds.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
    public class IceBlock : MonoBehaviour
    {
        /// <summary>
        /// Physics material used by the frozen obstacle's collider while the block holds it.
        /// </summary>
        public PhysicMaterial material;

        private ObstacleRigid _obstacleTarget;

        /// <summary>
        /// Collider material put back on dispose.
        /// </summary>
        private PhysicMaterial _obstacleMaterial;

        private Transform _bodyTransform;

        private Material _bodyMaterial;

        private float _lerpTime;

        private ParticleSystem _sparklingParticles;

        private AudioSource _freezeAudioSource;

        public void activate(ObstacleRigid obstacle)
        {
            _obstacleTarget = obstacle;

            if (obstacle is Car)
            {
                Car car = obstacle as Car;
                car.enabled = false;

                CarView carView = obstacle.gameObject.GetComponent<CarView>();
                carView.enabled = false;
            }

            Collider collider = obstacle._collider;
            _obstacleMaterial = collider.material;
            // A block still holding the obstacle keeps the material from before the ice.
            foreach (IceBlock block in obstacle.GetComponentsInChildren<IceBlock>())
            {
                if (block != this && block._obstacleTarget == obstacle) _obstacleMaterial = block._obstacleMaterial;
            }
            // Swapped only after the old material is saved, so dispose can restore it.
            collider.material = material;

            _sparklingParticles.Play();

            _bodyTransform.localScale = Vector3.zero;
            _bodyMaterial.SetColor("_TintColor", new Color(1, 1, 1, 0.15f));

            _lerpTime = 0;

            // Three seconds matches Update's fade, where _lerpTime reaches 1 after three seconds.
            Invoke("disposeInvoker", 3);
        }

        private void disposeInvoker()
        {
            if (_obstacleTarget is Car)
            {
                Car car = _obstacleTarget as Car;
                car.enabled = true;

                CarView carView = _obstacleTarget.gameObject.GetComponent<CarView>();
                carView.enabled = true;
            }

            Collider collider = _obstacleTarget._collider;
            collider.material = _obstacleMaterial;

            // activate resets the scale, tint and _lerpTime, so a block taken again from the pool
            // starts fresh.
            ObjectPool.poolInstance(gameObject);
        }

        public void Awake()
        {
            _bodyTransform = transform.Find("Body");
            _sparklingParticles = transform.Find("SparklingParticles").GetComponent<ParticleSystem>();

            Renderer renderer = _bodyTransform.GetComponent<Renderer>();
            _bodyMaterial = renderer.material;

            _freezeAudioSource = transform.Find("FreezeSound").GetComponent<AudioSource>();
        }

        public void Update()
        {
            // Grows from zero, as set in activate, toward full size at a rate of 5 per second.
            _bodyTransform.localScale = Vector3.Lerp(_bodyTransform.localScale, Vector3.one, 5 * Time.deltaTime);

            _lerpTime = Mathf.Clamp01(_lerpTime + Time.deltaTime / 3f);
            Color color = _bodyMaterial.GetColor("_TintColor");
            color.a = Mathf.Lerp(0.15f, 0, _lerpTime);
            _bodyMaterial.SetColor("_TintColor", color);
        }
    }
}
