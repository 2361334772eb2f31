/*
 * Task that measures the lap length of every track in a season by loading their scenes in turn.
 * Each start call in a GrandPrix level rounds the lap path length, appends a tab-separated line
 * for the current track and loads the next track's scene. After the last track it logs the report
 * and loads Garage. The loaded scenes must follow the order of _tracks, because the index alone
 * names the track being measured.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace galveLix {
	public class CalculateLengthTask : Task {
		private string _season;
		private Track[] _tracks;
		private int _trackIndex;
		private string _report;
		
		public CalculateLengthTask(string season, Track[] tracks) {
			Console.traceTimeStamp = false;
			Console.trace("CalculateLengthTask Created");
			
			_season = season;
			_tracks = tracks;
			_trackIndex = 0;
			_report = string.Empty;
		}
		
		public override void start(Level level) {			
			SettingManager.data.charge = 10;
			
			if(level is GrandPrix) {
				// GET TRACK LENGTH
				Transform levelRoot = level.transform.Find("Level");
				GraphPath graphPath = levelRoot.Find("Path").GetComponent<GraphPath>();
				TrackPath trackPath = new TrackPath(graphPath.GetLapPath(false, true));
				
				// _trackIndex is advanced only after the current track is recorded and before its
				// successor's scene loads, so the next start call matches the next entry.
				var track = _tracks[_trackIndex];
				int length = Mathf.RoundToInt(trackPath.GetLenghtPath());
				_report += (string.Empty + track.name + "\t" + length + "\n");
				
				if(_trackIndex < _tracks.Length-1) {
					_trackIndex++;
				
					var nextTrack = _tracks[_trackIndex];
					SceneManager.LoadScene(nextTrack.name);
				} else {
					report();
					SceneManager.LoadScene("Garage");
				}
			}
		}
		
		public override void report() {
			
			Console.traceTimeStamp = false;
			Console.trace(_season + ":");
			Console.trace(_report);
		}
		
		public override void finish() {
		}
	}
}
