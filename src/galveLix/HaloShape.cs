/*
 * Reports whether its renderer is on screen and passes Unity's OnBecameInvisible message to the
 * handlers on onBecameInvisibleEvent, which BoosterController uses to reset halo alphas.
 */
using System;

using UnityEngine;

namespace galveLix
{
    public class HaloShape : MonoBehaviour
    {
        public Action onBecameInvisibleEvent;

        private Renderer _renderer;

        public bool isVisible { get { return _renderer.isVisible; } }

        public void Awake()
        {
            _renderer = GetComponent<Renderer>();
        }

        public void OnBecameInvisible()
        {
            if (onBecameInvisibleEvent != null)
            {
                onBecameInvisibleEvent();
            }
        }
    }
}
