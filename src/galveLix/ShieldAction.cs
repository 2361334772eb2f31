/*
 * Shield that rides on the car for 15.5 seconds. activate parents it to the car, starts the halo
 * invisible and schedules disposeInvoker, which frees the car's booster slot before the base
 * disposal. Update flickers the halo alpha at random between 0.075 and 0.45 for 15 seconds, then
 * fades it out in the last half second, while the body wobbles in rotation and scale.
 */
using UnityEngine;

namespace galveLix
{
    public class ShieldAction : BoosterAction
    {
        public Color illumination = Color.white;

        private Transform _bodyTransform;
        private HaloMaterial _haloMaterial;
        private AudioSource _activateAudioSource;
        private Color _haloColor;
        private float _lifeTime;

        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car, car.transform);

            _haloColor = illumination;
            // Alpha starts at zero so the first frames fade the halo in.
            _haloColor.a = 0;
            _haloMaterial.color = _haloColor;

            _activateAudioSource.Play();

            _lifeTime = 0f;

            Invoke("disposeInvoker", 15.5f);
        }

        protected override void disposeInvoker()
        {
            _car.RemoveActionBooster();

            base.disposeInvoker();
        }

        public override void Awake()
        {
            base.Awake();

            _bodyTransform = transform.Find("Body");
            _haloMaterial = _bodyTransform.GetComponent<HaloMaterial>();
            _activateAudioSource = transform.Find("ActivateSound").GetComponent<AudioSource>();
        }

        public void Update()
        {
            _lifeTime += Time.deltaTime;
            if (_lifeTime < 15f)
            {
                _haloColor.a = 0.075f + Random.value * 0.375f;
            }
            else
            {
                _haloColor.a = 0f;
            }

            _haloMaterial.color = Color.Lerp(_haloMaterial.color, _haloColor, 4 * Time.deltaTime);

            _bodyTransform.localRotation = Quaternion.Lerp(_bodyTransform.localRotation, Random.rotationUniform, 4 * Time.deltaTime);
            // Each frame the scale drifts toward one plus up to 0.4 in a random direction.
            _bodyTransform.localScale = Vector3.Lerp(_bodyTransform.localScale, Vector3.one + Random.onUnitSphere * 0.4f, 4 * Time.deltaTime);
        }
    }
}
