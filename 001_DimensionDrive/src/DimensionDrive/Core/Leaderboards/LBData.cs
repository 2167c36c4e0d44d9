using UnityEngine;

namespace DimensionDrive.Core.Leaderboards
{
	/// <summary>
	/// Class holding leaderboard data.
	/// </summary>
	public class LBData
	{
		/// <summary>
		/// Plain data holder with no checks, so any field may be left null or zero.
		/// </summary>
		public string userName;
		public string steamID;
		public int rank;
		public int score;
		public string data;
		public int details;
	}
}
