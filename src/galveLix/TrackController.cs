/*
 * Animates a tracked vehicle from the car's speed. Every child transform is treated as a wheel and
 * given the same accumulated rotation, and the track texture scrolls along its u axis.
 */
using UnityEngine;

namespace galveLix
{
    public class TrackController : MonoBehaviour
    {
        public Car car;

        private Renderer trackBackRenderer;
        private Transform[] wheelTransforms;

        private Material _trackBackMaterial;
        private float _trackBackMaterialOffset;

        private Vector3 _wheelBackLeftLocalPosition;
        private Vector3 _wheelBackRightLocalPosition;
        private Vector3 _wheelFrontLocalPosition;

        protected float _wheelRotation;
        protected Vector3 _wheelDirection = Vector3.zero;

        public void Awake()
        {
            wheelTransforms = new Transform[transform.childCount];
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform t = transform.GetChild(i);
                wheelTransforms[i] = t;
            }

            trackBackRenderer = GetComponent<Renderer>();
            // Renderer.material gives this renderer its own material instance, so scrolling does
            // not affect other tracks sharing the asset.
            _trackBackMaterial = trackBackRenderer.material;
        }

        void updateTrack()
        {
            float amount = car._dirVelFromUpdate.magnitude;
            // The angle drops by 1250 degrees per second per unit of speed; at speed 2 that is
            // 2500 degrees each second.
            _wheelRotation -= amount * 1250.0f * Time.deltaTime;
            Quaternion wheelAxisAngle = Quaternion.AngleAxis(_wheelRotation, Vector3.left);
            for (int i = 0; i < wheelTransforms.Length; ++i)
            {
                Transform wheelTransform = wheelTransforms[i];
                wheelTransform.localRotation = wheelAxisAngle;
            }
            // Repeat wraps the offset into [0, 1), so it stays bounded as it keeps decreasing.
            _trackBackMaterialOffset = Mathf.Repeat(_trackBackMaterialOffset - 1.25f * amount * Time.deltaTime, 1.0f);
            _trackBackMaterial.SetTextureOffset("_MainTex", new Vector2(_trackBackMaterialOffset, 0.0f));
        }

        // Update is called once per frame
        public void Update()
        {
            // Skips frames with no elapsed time, such as when the time scale is zero.
            if (Time.deltaTime <= 0.0f) return;
            updateTrack();
        }
    }
}
