/*
 * Specializes the paparazzo capture for the post-race share. After the base activation, it updates
 * the camera and fills a five-row table under the share menu. The rows hold the track, vehicle,
 * finishing position, total race time and best lap time, all read from ShareData.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class WinnerPaparazzoController:PaparazzoController
	{
        public WinnerPaparazzoController() { }

        // "Hook" functions //--------------------------------------

        public override void activate(string caption, string text)
        {
            base.activate(caption, text);
            CameraControl.instance.UpdatePaparazzoCamera(_cameraCurrent);

            Transform shareMenuTransform = _cameraCurrent.transform.Find("ShareMenu");
            Transform safeFrame = shareMenuTransform.Find("SafeFrame/Table");
            // Rows are filled by index in child order; with fewer than five active
            // WinnerPreviewItemRenderer children, the indexing below throws.
            WinnerPreviewItemRenderer[] elementList = safeFrame.GetComponentsInChildren<WinnerPreviewItemRenderer>();
            Texture2D trackThumbnail = Resources.Load<Texture2D>("Cups/" + ShareData.curSeason.name + "/" + ShareData.loadedTrack.thumbnail_image); //   Cups/1st_Cup
            // The three-argument overload also localizes the track name and sets the thumbnail,
            // which is null if Resources.Load finds nothing at that path.
            elementList[0].setItem("share_table_track", ShareData.loadedTrack.name, trackThumbnail);
            elementList[1].setItem("share_table_vehicle", branoren.LocaleManager.getString(ShareData.playerRacer.ai.GetCar().name));
            elementList[2].setItem("share_table_position", string.Empty + ShareData.playerRacer.racePosition);
            elementList[3].setItem("share_table_race_time", RUtils.FloatToTime(ShareData.playerRacer.allRaceTime));
            elementList[4].setItem("share_table_lap_time", RUtils.FloatToTime(ShareData.loadedTrack.bestLapTime));
        }
    }
}
