/*
 * Finds the road surface under a world position by sampling the level's info map texture. The
 * position is scaled from levelRect into pixel coordinates, and the pixel is converted to linear
 * colour. Whichever RGBA channel is strongest then selects one of the four surfaces configured on
 * LevelInfo. Awake publishes the component as a static instance.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class RoadController : MonoBehaviour {
    public static RoadController instance { get; private set; }

    void Awake() {
        instance = this;
    }

    private RoadChanel GetRoadChanel(Vector4 color)
    {
        // The channel with the largest value wins. A tie keeps the earlier channel, because only a
        // strictly greater value replaces it, and an all-zero pixel stays at index 0. For example,
        // (0.2, 0.7, 0.7, 0) gives index 1. The index is cast directly to RoadChanel.
        int index = 0;
        List<float> floats = new List<float>();
        floats.Add(color.x);
        floats.Add(color.y);
        floats.Add(color.z);
        floats.Add(color.w);
        float biggestFloat = 0;
        for (int i = 0; i < 4; i++)
        {
            if (floats[i]>biggestFloat)
            {
                biggestFloat = color[i];
                index = i;
            }
        }
        return (RoadChanel)index;
    }

    public RoadSurface GetSurfaceByPosition(Vector2 position, LevelInfo levelInfo)
    {
        // width - (xMax - x) equals x - xMin, so this is the fraction across the rect times the
        // texture width. For a rect from 0 to 100 and a 512-pixel map, x = 25 gives pixel 128.
        int xPixelPoint = (int)((levelInfo.levelRect.width - (levelInfo.levelRect.xMax - position.x)) / levelInfo.levelRect.width * levelInfo.infoMap.width);
        int yPixelPoint = (int)((levelInfo.levelRect.height - (levelInfo.levelRect.yMax - position.y)) / levelInfo.levelRect.height * levelInfo.infoMap.height);
        Vector4 pixel = levelInfo.infoMap.GetPixel(xPixelPoint, yPixelPoint).linear;
        switch (GetRoadChanel(pixel))
        {
            case RoadChanel.Red:
                return levelInfo.redChanelSurface;
            case RoadChanel.Green:
                return levelInfo.greenChanelSurface;
            case RoadChanel.Blue:
                return levelInfo.blueChanelSurface;
            case RoadChanel.Alpha:
                return levelInfo.alphaChanelSurface;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
/// <summary>
/// Per-surface grip, drag and effect settings, serialized so they can be edited in the inspector.
/// </summary>
[Serializable]
public class RoadSurface
{
    [Range(0,1f)]
    public float traction = 1;
    public RoadChanel roadChanel;
    [Range(0, 200)]
    public float viscosity = 1f;
    [Range(0, 1f)]
    public float skidmarksMinVelocity = 0.5f;
    public Color skidmarksColor;
    public AudioClip skidSound;
    [Range(0, 3)]
    public float rate = 0.5f;
    public bool emitParticles;
    public ParticleSystem particles;
}
