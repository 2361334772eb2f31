/*
 * Logs a summary of the first four cups of the first campaign. Awake loads the campaigns, and
 * Start passes each cup to getSeasonData. That method writes one tab-separated line per track:
 * name, spawns with their upgrade levels, lap count, spawn count, mean upgrade level and cash
 * prize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace galveLix {
	public class SeasonReporter : MonoBehaviour {
		private List<Compaing> _compaings;
		
		private string getSeasonData(Cup season) {
			Track[] tracks = season.tracks;
			string output = string.Empty;
			for(int j=0; j < tracks.Length; j++) {
				Track track = tracks[j];
				
				string levelSpawns = string.Empty;
				Spawn[] spawns = track.spawns;
				int spawnsSum = 0;
				
				for(int i=0; i < spawns.Length; i++) {
					Spawn spawn = spawns[i];
					levelSpawns += spawn.spawnCar.ToString() + "[" + spawn.upgradeLvl + "], ";
					spawnsSum += spawn.upgradeLvl;
				}
				
				// With no spawns this is 0/0, which gives NaN and is replaced by 0. For upgrade
				// levels 2, 3 and 4 the mean is 9/3 = 3.000.
				float spawnMid = ((float) spawnsSum)/track.spawns.Length;
				if(float.IsNaN(spawnMid)) {
					spawnMid = 0;
				}
				
				// TrimEnd strips the ", " left after the last spawn; a track with no spawns gets
				// an empty field.
				output += (track.name + "\t" + levelSpawns.TrimEnd(new char[] { ',', ' ' }) + "\t" + track.lapsCount + "\t" + track.spawns.Length + "\t" + spawnMid.ToString("0.000") + "\t" + track.cashPrize + "\n");
			}
			
			return output;
		}
		
		public void Awake() {
			_compaings = DataManager.GetCompaings();
		}
		
		public void Start() {
			Console.traceTimeStamp = false;
			Console.warning("Seasons:");
			
			// Cups are read by fixed index, so the first campaign must hold at least four cups or
			// this throws.
			Cup beginner = _compaings[0].cups[0];
			Cup derby = _compaings[0].cups[1];
			Cup twent = _compaings[0].cups[2];
			Cup olimpic = _compaings[0].cups[3];
			
			Console.trace("01 Beginners:");
			Console.trace(getSeasonData(beginner));
			Console.trace("02 Derby:");
			Console.trace(getSeasonData(derby));
			Console.trace("03 Twenty Century:");
			Console.trace(getSeasonData(twent));
			Console.trace("04 Winter Olimpics:");
			Console.trace(getSeasonData(olimpic));
		}
	}
}
