/*
 * Holds per-level map data and four road surfaces, one for each texture colour channel. On Awake
 * it scales every surface's traction by the weather factor: 1 for sunny, 0.8 for rain, 0.6 for
 * snow, and 1 for any other value. When the object is selected in the editor, the level rectangle
 * is drawn on the ground plane.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour {

    public Texture2D miniMapTexture;

    // карта с информацией об уровне
    public Texture2D infoMap = null;
    
    public Rect levelRect = new Rect(0f, 0f, 100f, 100f);

    //Погода: солнечно, дождь, снег
    public EnumWather wather;
    
    //Поверхности дорог в соответствии с rgba канала
    public RoadSurface redChanelSurface;
    public RoadSurface greenChanelSurface;
    public RoadSurface blueChanelSurface;
    public RoadSurface alphaChanelSurface;
    
    // Если ночь
    public bool isNight;
    /// <summary>
    /// Set only in Awake and used only there.
    /// </summary>
    private float _tractionWatherMultipler;

    
    private void Awake()
    {
        switch (wather) {
            case EnumWather.Sunny:
                _tractionWatherMultipler = 1f;
                break;
            case EnumWather.Rain:
                _tractionWatherMultipler = 0.8f;
                break;
            case EnumWather.Snow:
                _tractionWatherMultipler = 0.6f;
                break;
            default:
                _tractionWatherMultipler = 1f;
                break;
        }
        
        // Example: a traction of 1.0 becomes 0.8 in rain. LevelBase.Init later assigns the red
        // surface's traction from the season, which replaces the scaled value for that channel.
        redChanelSurface.traction *= _tractionWatherMultipler;
        greenChanelSurface.traction *= _tractionWatherMultipler;
        blueChanelSurface.traction *= _tractionWatherMultipler;
        alphaChanelSurface.traction *= _tractionWatherMultipler;
    }

    void OnDrawGizmosSelected()
    {
        // The rectangle's y axis maps to world z, and every edge is drawn at height 0.
        Debug.DrawLine(new Vector3(levelRect.xMin, 0, levelRect.yMin),
            new Vector3(levelRect.xMax, 0, levelRect.yMin), Color.red);
        Debug.DrawLine(new Vector3(levelRect.xMin, 0, levelRect.yMin),
            new Vector3(levelRect.xMin, 0, levelRect.yMax), Color.blue);
        Debug.DrawLine(new Vector3(levelRect.xMax, 0, levelRect.yMin),
            new Vector3(levelRect.xMax, 0, levelRect.yMax), Color.white);
        Debug.DrawLine(new Vector3(levelRect.xMin, 0, levelRect.yMax),
            new Vector3(levelRect.xMax, 0, levelRect.yMax), Color.white);
    }
}
