/*
 * Plain record of a possessed seed: its seed id, item uid and amount.
 */
using UnityEngine;

namespace GuildRoomField
{
	public class PossessionSeedInfo
	{
		public int seed_id;
		public long item_uid;
		public int amount;
	}
}
