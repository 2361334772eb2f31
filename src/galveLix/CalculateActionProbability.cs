/*
 * Estimates how often ActionFactory.getBoosterAction returns each action. It samples the factory
 * count times, tallies the results in a dictionary and logs each action's share as a percentage.
 */
using UnityEngine;
using System.Collections.Generic;
using galveLix.director;

namespace galveLix {
	public class CalculateActionProbability {
		private Dictionary<string, int> _probabalityTable = new Dictionary<string, int>();
		
		public CalculateActionProbability() {
			
		}
		
		public void calculate(int count = 100) {
			for(int i = 0; i < count; i++) {
				string action = ActionFactory.getBoosterAction();
				if(!_probabalityTable.ContainsKey(action)) _probabalityTable[action] = 1;
				else _probabalityTable[action]++;
			}
			
			string output = "Action Boosters Probabilities:\n";
			foreach(KeyValuePair<string, int> item in _probabalityTable) {
				// Each hit is worth 100/count percent: with count 100, an action drawn 23 times
				// reports 23%.
				float persent = item.Value * (100.0f / count);
				output += (item.Key + " - " + persent + "%\n");
			}
			
			Console.trace(output);
		}
	}
}
