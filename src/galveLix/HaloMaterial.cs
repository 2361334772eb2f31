/*
 * Lets one colour drive several materials. Awake collects the material of every child renderer, or
 * of its own renderer when it has no children. The color property writes _TintColor to all of them
 * and reads it back from the first.
 */
using UnityEngine;

namespace galveLix
{
    public class HaloMaterial : MonoBehaviour
    {
        private Material[] _materials;

        public Color color
        {
            get
            {
                Material material = _materials[0];
                return material.GetColor("_TintColor");
            }
            set
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    Material material = _materials[i];
                    material.SetColor("_TintColor", value);
                }
            }
        }

        public void Awake()
        {
            if (transform.childCount > 0)
            {
                // Every child must have a Renderer, and renderer.material gives each child its own
                // instance.
                _materials = new Material[transform.childCount];
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform surface = transform.GetChild(i);
                    Renderer renderer = surface.GetComponent<Renderer>();
                    _materials[i] = renderer.material;
                }
            }
            else
            {
                _materials = new Material[1];

                Renderer renderer = GetComponent<Renderer>();
                _materials[0] = renderer.material;
            }
        }
    }
}
