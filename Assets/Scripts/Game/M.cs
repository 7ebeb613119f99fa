namespace GuildRoomField
{
	/// <summary>
	/// Farm-room window types by the screen they lead to, as the frame windows' buttons name them.
	/// </summary>
	public static class M
	{
		/// <summary>The farm field itself (the main window).</summary>
		public const int FIELD_VIEW = UiWindowFactoryTypeEnum.MAIN_WINDOW;
		/// <summary>Growth acceleration: choosing a shortening item.</summary>
		public const int ACCELE_WINDOW = UiWindowFactoryTypeEnum.SHORTENING_ITEM_SELECT_WINDOW;
		/// <summary>Seeds to plant, before one is picked.</summary>
		public const int FARMER_LIST_WINDOW = UiWindowFactoryTypeEnum.SEED_BUY_WINDOW;
	}
}
