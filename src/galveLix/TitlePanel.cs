/*
 * Slides two title lines in from opposite sides and back out. Start records each line's laid-out
 * position as its destination and puts its start 1350 units to the left for the first line and to
 * the right for the second. open activates the panel and, after an optional delay, moves an eased
 * progress value from 0 to 1. close runs the same value back to 0, and reaching 0 deactivates the
 * panel.
 */
using UnityEngine;

namespace galveLix
{
    public class TitlePanel : MonoBehaviour
    {
        /// <summary>
        /// Progress change per second; its sign chooses slide in or slide out.
        /// </summary>
        private float _lerpDirection = 1.0f;
        private Transform firstLineTransform;
        private Transform secondLineTransform;
        private Vector3 _fromFirstLinePosition;
        private Vector3 _destFirstLinePosition;
        private Vector3 _fromSecondLinePosition;
        private Vector3 _destSecondLinePosition;
        private float _lerpPosition;
        private float _lerpMovementDirection;
        private float _lerpMovementIncrement;
        private float _lerpMovement;
        protected float _delay;

        public bool isOpened
        {
            get { return gameObject.activeSelf; }
        }

        /// <summary>
        /// Restarting progress at 0 makes every open slide in from fully off-screen, even if a
        /// close was under way.
        /// </summary>
        public void open(float delay = 0.0f)
        {
            _lerpMovementDirection = -512.0f;
            _lerpMovementIncrement = 2.5f;
            _delay = delay;

            gameObject.SetActive(true);

            _lerpPosition = 0.0f;
            // A rate of 4 per second takes the slide from 0 to 1 in about 0.25 s.
            _lerpDirection = 4.0f;
        }

        public void close()
        {
            _lerpMovementDirection = 512.0f;
            _lerpMovementIncrement = -2.5f;
            _delay = 0.0f;

            // The delay is cleared so the slide out starts on the next frame, from wherever
            // progress currently stands.
            _lerpDirection = -4.0f;
        }

        private void updateTitlePosition()
        {
            this.firstLineTransform.localPosition = Vector3.Lerp(_fromFirstLinePosition, _destFirstLinePosition,
                branoren.LerpEase.easeInOut(_lerpPosition));
            this.secondLineTransform.localPosition = Vector3.Lerp(_fromSecondLinePosition, _destSecondLinePosition,
                branoren.LerpEase.easeInOut(_lerpPosition));
        }

        public void Awake()
        {
            this.firstLineTransform = this.transform.Find("Line_1");
            this.secondLineTransform = this.transform.Find("Line_2");
        }

        public void Start()
        {
            this._destFirstLinePosition = this.firstLineTransform.localPosition;
            this._destSecondLinePosition = this.secondLineTransform.localPosition;
            this._fromFirstLinePosition = _destFirstLinePosition - new Vector3(1350.0f, 0.0f, 0.0f);
            this._fromSecondLinePosition = _destSecondLinePosition + new Vector3(1350.0f, 0.0f, 0.0f);
            // Places both lines at their start positions at once, so nothing shows in the final
            // layout before the slide begins.
            updateTitlePosition();
        }

        public void Update()
        {
            if (_delay > 0.0f)
            {
                // The delay counts scaled time, so it stretches or stops with the game's time
                // scale.
                _delay -= Time.deltaTime;
                return;
            }

            // Clamp01 holds progress at 1 after an open and at 0 after a close; e.g. at 60 fps, 4
            // * 0.0167 adds about 0.067 per frame.
            this._lerpPosition = Mathf.Clamp01(this._lerpPosition + this._lerpDirection*Time.smoothDeltaTime);

            updateTitlePosition();

            // Reaching 0 after a close hides the panel, which also makes isOpened read false.
            if (this._lerpPosition == 0.0f)
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
