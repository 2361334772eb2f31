/*
 * Static slots that keep the player racer, the chosen track and the current cup available across
 * scene loads.
 */
using UnityEngine;

public class ShareData : MonoBehaviour {
	public static ShareData Instance;
	public static Racer playerRacer;
	public static Track loadedTrack;
	public static Cup curSeason;

	public void Awake(){
		Instance = this;
	}

	public void ResetData(){
		Instance = null;
	}
}
