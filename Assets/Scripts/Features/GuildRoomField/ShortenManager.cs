namespace GuildRoomField
{
	public partial class ShortenManager
	{
		/// <summary>
		/// The shortening items the player holds; the client hands it in with the other managers.
		/// </summary>
		public IShorteningItemManager shortening_item_manager
		{
			set { m_shortening_item_manager = value; }
		}

		private IShorteningItemManager m_shortening_item_manager;
	}
}
