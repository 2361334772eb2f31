/*
 * One player's progress as the score backend keeps it: the Facebook user id, the index of the
 * furthest track reached, and the gold, silver and copper cups won. Friends are ranked by cups,
 * weighted 3, 2 and 1 as in the cups leaderboard.
 */
using System;

namespace galveLix
{
	[Serializable]
	public class UserProgressData
	{
		public string id;
		public int progress;
		public int gold;
		public int silver;
		public int copper;

		public UserProgressData()
		{
		}

		public UserProgressData(string id, int progress, int gold, int silver, int copper)
		{
			this.id = id;
			this.progress = progress;
			this.gold = gold;
			this.silver = silver;
			this.copper = copper;
		}

		public int cups
		{
			get { return gold * 3 + silver * 2 + copper; }
		}
	}
}
