/*
 * Takes a single off-screen snapshot from a randomly chosen child camera. activate stores the
 * caption and text, enables one camera and schedules makePictureInvoker a quarter second later.
 * That method renders the camera into the screenshot's render texture, copies the pixels into a
 * texture, disables the camera and passes the result to onCompleteEvent. Awake gathers every child
 * camera, including inactive ones, and creates one reusable 1024 by 768 screenshot, so each
 * capture overwrites the previous one.
 */
namespace galveLix
{
    using branoren;

    using System;
    using UnityEngine;
    
    public class PaparazzoController : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------

        protected ScreenshotData _screenShotData;

        public Action<ScreenshotData> onCompleteEvent;

        private UnityEngine.Camera[] _cameraList;

        protected UnityEngine.Camera _cameraCurrent;

        private const int width = 1024;
        private const int height = 768;
        
        //--------------------------------------
        // Getters/Setters
        //--------------------------------------
        
        public ScreenshotData getScreenShotData()
        {
            _screenShotData.readPixels();
            return _screenShotData;
        }
        
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public virtual void activate(string caption, string text)
        {
            Console.trace("PaparazzoController::activate()");

            gameObject.SetActive(true);
            _screenShotData.caption = caption;
            _screenShotData.text = text;
            chooseCamera();

            // Activations made while a capture is pending are dropped here, but their caption and
            // text have already overwritten the pending ones.
            if(IsInvoking("makePictureInvoker") == false)
            {
                Invoke("makePictureInvoker", 0.25f);
            }
        }
        
        protected void chooseCamera()
        {
            Console.trace("PaparazzoController::chooseCamera()");

            // Random.Range with int arguments excludes the maximum, so next is a valid index. An
            // empty camera list would make the indexing below throw.
            int next = UnityEngine.Random.Range(0, _cameraList.Length);
            if (_cameraCurrent != null)
            {
                _cameraCurrent.gameObject.SetActive(false);
            }
            _cameraCurrent = _cameraList[next];
            _cameraCurrent.gameObject.SetActive(true);
        }

        protected void makePictureInvoker()
        {
            Console.trace("PaparazzoController::makePictureInvoker()");

            // The target is assigned only around the manual Render call, so the camera's normal
            // output is left untouched.
            _cameraCurrent.targetTexture = _screenShotData.renderTexture;
            _cameraCurrent.Render();
            _cameraCurrent.targetTexture = null;

            _cameraCurrent.gameObject.SetActive(false);

            if (onCompleteEvent != null)
            {
                onCompleteEvent(getScreenShotData());
            }
        }
        
        //--------------------------------------
        // Mandatory Methods
        //--------------------------------------
        
        private void Awake()
        {
            _cameraList = transform.GetComponentsInChildren<UnityEngine.Camera>(true);
            Console.trace("cameraIndexList.Count = " + _cameraList.Length);

            _screenShotData = new ScreenshotData(width, height);
        }
    }
}
