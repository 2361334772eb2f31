/*
 * Holds a render target, a readable texture copy, and the caption and text for one screenshot. A
 * camera renders into renderTexture, and readPixels then copies the result into texture.
 */
namespace galveLix
{
    using branoren;

    using UnityEngine;
    
    public class ScreenshotData
    {
        //--------------------------------------
        // Variables
        //--------------------------------------
        
        private RenderTexture _renderTexture;
        private Texture2D _texture;

        public string text = string.Empty;
        public string caption = string.Empty;

        //--------------------------------------
        // Getters/Setters
        //--------------------------------------
        
        public RenderTexture renderTexture   { get { return _renderTexture; } }
        public Texture2D texture            { get { return _texture; } }
        
        //--------------------------------------
        // Initialization
        //--------------------------------------
        
        public ScreenshotData(int width, int height)
        {
            // The third argument is the depth buffer size in bits.
            _renderTexture = new RenderTexture (width, height, 16);
            // RGB24 stores no alpha, and false means no mipmaps are created.
            _texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        }
        
        //--------------------------------------
        // Methods
        //--------------------------------------
        
        public void readPixels()
        {
            // ReadPixels reads from the active render texture, so it is set first and cleared
            // afterwards. Apply uploads the copied pixels so the texture can be drawn.
            RenderTexture.active = _renderTexture;
            _texture.ReadPixels(new Rect(0, 0, _texture.width, _texture.height), 0, 0);
            _texture.Apply();
            RenderTexture.active = null;
        }
    }
}
