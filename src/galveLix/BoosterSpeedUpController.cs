/*
 * Speed-up pad that starts nitro on a car allowed to take SpeedUpBooster and flashes its halos.
 * Its three materials, Arrow_1 to Arrow_3, play a wave. After a half-second wait the arrows fade
 * out one at a time in order while the others fade back in. Once the last arrow is gone, the wait
 * starts again.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
	public class BoosterSpeedUpController : BoosterController
	{
        private Material[] _arrowMaterials;

        private int _arrowIndex;

        private float _arrowWaveDelay;

        /// <summary>
        /// Virtual so that BoosterSpeedDownController can change the effect and keep the arrows.
        /// </summary>
        public virtual void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Car"))
            {
                Car car = collider.GetComponent<Car>();
                if (car.isBoosterAvailable("SpeedUpBooster"))
                {
                    car.NitroStart();
                    illuminate();
                }
            }
        }

        public override void Awake()
        {
            base.Awake();

            _arrowMaterials = new Material[3];
            for (int i = 0; i < _arrowMaterials.Length; i++)
            {
                Renderer renderer = transform.Find("Arrow_" + (i + 1)).GetComponent<Renderer>();
                _arrowMaterials[i] = renderer.material;
            }

            _arrowIndex = 0;
            _arrowWaveDelay = 0;
        }

        public override void Update()
        {
            base.Update();

            if (_shape.isVisible)
            {
                _arrowWaveDelay += Time.deltaTime;

                for (int i = 0; i < _arrowMaterials.Length; i++)
                {
                    Material material = _arrowMaterials[i];
                    // Only the arrow at _arrowIndex fades, and only after the delay passes 0.5 s;
                    // at 5 per second it takes 0.2 s to go from full to zero.
                    if (_arrowIndex == i && _arrowWaveDelay > 0.5f)
                    {
                        float alpha = material.GetFloat("_Blend");
                        alpha = Mathf.Clamp01(alpha - 5 * Time.deltaTime);
                        material.SetFloat("_Blend", alpha);

                        // Clamp01 pins the value, so zero is reached exactly.
                        if (alpha == 0)
                        {
                            _arrowIndex++;
                            if (_arrowIndex >= _arrowMaterials.Length)
                            {
                                _arrowIndex = 0;
                                _arrowWaveDelay = 0;
                            }

                            // Breaks so the arrows after the one just finished skip this frame's
                            // fade-in.
                            break;
                        }
                    }
                    else
                    {
                        float alpha = material.GetFloat("_Blend");
                        // Fades in at 1.5 per second, about 0.67 s from zero to full.
                        alpha = Mathf.Clamp01(alpha + 1.5f * Time.deltaTime);
                        material.SetFloat("_Blend", alpha);
                    }
                }
            }
        }
    }
}
