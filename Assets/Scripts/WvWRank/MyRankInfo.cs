/*
 * Holds a rank id, three count fields and a stay duration.
 */
namespace WvWRank
{
	public class MyRankInfo
	{
		public int rank_id;
		public int defeat_player_count;
		public int destroy_obelisk_count;
		public int destroy_core_count;
		public System.TimeSpan stay_time;
	}
}
