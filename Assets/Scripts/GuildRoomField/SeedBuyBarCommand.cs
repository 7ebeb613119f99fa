/*
 * Passes the clicked buy bar's seed id to the injected ISelectSeedSet.
 */
namespace GuildRoomField
{
	public class SeedBuyBarCommand : IBarCommand
	{
		public SeedBuyBarCommand(ISelectSeedSet seed_set)
		{
			m_seed_set = seed_set;
		}

		public void Execute(BarBase bar)
		{
			var data = (SeedBuyBar.BarMetaData)bar.MetaData;
			m_seed_set.SetSeedInfo(data.seed_id);
        }

		private ISelectSeedSet m_seed_set;
	}
}
