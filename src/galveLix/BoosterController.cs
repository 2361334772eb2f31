/*
 * Base for trackside pickups that glow when taken. Awake finds the HitSound and Shape children.
 * Start gathers the four children Halo_1 to Halo_4 and tints them with illumination. On each
 * visible frame Update eases every halo's alpha back to a resting level that falls with its index,
 * and illuminate flashes the halos to 0.25 and plays the hit sound. OnEnable and OnDisable tie a
 * reset of those alphas to the shape's invisible event.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
	public class BoosterController : MonoBehaviour
    {
        /// <summary>
        /// Start gives this tint to every halo; illuminate and Update then override its alpha.
        /// </summary>
        public Color illumination = Color.white;

        private HaloMaterial[] _haloMaterials;
        private int _haloIndex;

        private float _haloWaveDelay;
        private float _haloAlpha;

        protected HaloShape _shape;

        protected AudioSource _hitAudioSource;

        public void illuminate()
        {
            // Only a visible pickup flashes or plays its sound.
            if (_shape.isVisible)
            {
                for (int i = 0; i < _haloMaterials.Length; i++)
                {
                    HaloMaterial haloMaterial = _haloMaterials[i];
                    Color haloColor = haloMaterial.color;
                    haloColor.a = 0.25f;
                    haloMaterial.color = haloColor;
                }

                if (_hitAudioSource != null)
                {
                    _hitAudioSource.Play();
                }
            }
        }

        private void onBecameInvisible()
        {
            for (int i = 0; i < _haloMaterials.Length; i++)
            {
                HaloMaterial haloMaterial = _haloMaterials[i];
                Color haloColor = haloMaterial.color;
                // Sets each halo to its resting alpha while off screen, because Update skips
                // invisible pickups: 0.1, 0.075, 0.05 and 0.025.
                haloColor.a = 0.1f - i * 0.025f;
                haloMaterial.color = haloColor;
            }
        }

        public virtual void Awake()
        {
            _hitAudioSource = transform.Find("HitSound").GetComponent<AudioSource>();
            _shape = transform.Find("Shape").GetComponent<HaloShape>();
        }

        /// <summary>
        /// Awake runs before OnEnable, so _shape is already set when the handler is added.
        /// </summary>
        public void OnEnable()
        {
            _shape.onBecameInvisibleEvent += onBecameInvisible;
        }

        public void OnDisable()
        {
            _shape.onBecameInvisibleEvent -= onBecameInvisible;
        }

        public virtual void Start()
        {
            // The children must be named Halo_1 to Halo_4, and each must carry a HaloMaterial.
            _haloMaterials = new HaloMaterial[4];
            for (int i = 0; i < _haloMaterials.Length; i++)
            {
                Transform haloTransform = transform.Find("Halo_" + (i + 1));

                HaloMaterial haloMaterial = haloTransform.GetComponent<HaloMaterial>();
                haloMaterial.color = illumination;
                _haloMaterials[i] = haloMaterial;
            }

            _haloIndex = 0;
        }

        public virtual void Update()
        {
            if (_shape.isVisible)
            {
                for (int i = 0; i < _haloMaterials.Length; i++)
                {
                    HaloMaterial haloMaterial = _haloMaterials[i];
                    Color haloColor = haloMaterial.color;
                    // At a rate of 1.5 per second the gap to the resting alpha shrinks by about
                    // 2.5% per frame at 60 fps, so a flash fades over a second or two.
                    haloColor.a = Mathf.Lerp(haloColor.a, 0.1f - i * 0.025f, 1.5f * Time.deltaTime);
                    haloMaterial.color = haloColor;
                }
            }
        }
    }
}
