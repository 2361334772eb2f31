/*
 * Draws a minimap in the top-right corner with an icon for each AI racer and one for the player.
 * Init sizes the map rectangle from the texture's aspect ratio, scales it to the screen height
 * with RUtils and takes the RaceManager's racer list. DrawGUI uses IMGUI calls, so it belongs in
 * an OnGUI pass after Init. It does nothing when no texture is assigned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Компонент мини-карты, отображает положение игрока на миникарте
/// </summary>
public class MiniMap : MonoBehaviour {

    public RaceManager raceManager;

    public List<Racer> _agents;

    public Texture minimapTexture;
    
    public Rect miniMapRect;

    public float aspectRatio;

    private Rect racerMinimapPositionRect;
    private Rect playerMinimapPositionRect;
    
    /// <summary>
    /// Icons are 48 units at the reference screen height, scaled to the current height.
    /// </summary>
    private float racerIconSize = 48 * RUtils.GetScale();
    
    public void Init() {
        if (minimapTexture == null) return;
        
        // Longer side divided by shorter side, so the value is at least 1. Example: an 800×400
        // texture gives 2, and the map becomes 400×200 base units.
        float aspectRatio = minimapTexture.width > minimapTexture.height ? (float) minimapTexture.width / (float) minimapTexture.height : (float) minimapTexture.height / (float) minimapTexture.width;

        if (minimapTexture.width > minimapTexture.height) {
            // For a landscape texture the map is 400 units wide. Its x is reset so the right edge
            // sits 96 scaled units from the screen edge; a portrait map uses a 48-unit margin.
            miniMapRect = RUtils.ScaleRectangle (new Rect (Screen.width - 400 - 48, 48, 400, 400 / aspectRatio));
            miniMapRect.x = Screen.width - miniMapRect.width - 96 * RUtils.GetScale();
        }
        else {
            miniMapRect = RUtils.ScaleRectangle (new Rect (Screen.width - 400 / aspectRatio - 48, 48, 400 / aspectRatio, 400));
            miniMapRect.x = Screen.width - miniMapRect.width - 48 * RUtils.GetScale();
        }

        racerMinimapPositionRect = new Rect(0, 0, racerIconSize, racerIconSize);
        playerMinimapPositionRect = new Rect(0, 0, racerIconSize, racerIconSize);

        // Shares the RaceManager's list, so racers added later are drawn too.
        _agents = raceManager.racers;
    }
    
    public void DrawGUI() {
        if (minimapTexture == null) return;
        
        Vector2 raceProgressWorld = Vector2.zero;

        GUILayout.BeginArea (miniMapRect, string.Empty, "MinimapBackground");
        GUILayout.EndArea ();
            
        GUI.DrawTexture( miniMapRect, minimapTexture, ScaleMode.StretchToFill);
        
        foreach ( Racer racer in _agents) {
            // A negative playerID marks an AI racer; the player's icon is drawn once after the
            // loop.
            if (racer.playerID < 0) {
                // Takes a 0..1 position and flips y so that 0 is the bottom edge, then subtracts
                // half the icon size to centre it.
                racerMinimapPositionRect.x = miniMapRect.x + miniMapRect.width * raceProgressWorld.x - racerIconSize / 2;
                racerMinimapPositionRect.y = miniMapRect.y + (miniMapRect.height - miniMapRect.height * raceProgressWorld.y) - racerIconSize / 2;
                
                GUI.DrawTexture(racerMinimapPositionRect, ResourceLoader.LoadRes("racer_icon") as Texture);
            }
        }
        
        playerMinimapPositionRect.x = miniMapRect.x + miniMapRect.width * raceProgressWorld.x - racerIconSize / 2;
        playerMinimapPositionRect.y = miniMapRect.y + (miniMapRect.height - miniMapRect.height * raceProgressWorld.y) - racerIconSize / 2;
        
        
        GUI.DrawTexture(playerMinimapPositionRect, ResourceLoader.LoadRes("racerPlayer_icon") as Texture);
    }
}
