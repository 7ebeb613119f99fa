namespace GuildRoomField
{
	/// <summary>
	/// Window types of the farm room's WindowFactory.CreateWindow(int). 0 is the first window
	/// (UIClient, cancel buttons) and 1 the harvest button's window; the shortening bars default to
	/// 3 (use), 4 (buy) and 8 (locked); the seed bars pick the plant/buy windows by UiWindowNameEnum.
	/// </summary>
	public static class UiWindowFactoryTypeEnum
	{
		public const int MAIN_WINDOW = 0;
		public const int HARVEST_CONFIRM_WINDOW = 1;
		public const int SHORTENING_ITEM_USE_QUERY_WINDOW = 3;
		public const int BUY_AND_USE_SHORTENING_ITEM_WINDOW = 4;
		public const int PLANT_SUCCESS_WINDOW = 5;
		public const int PLANT_FAILURE_WINDOW = 6;
		public const int SHOP_FAILURE_WINDOW = 7;
		public const int SHORTENING_ITEM_CONFIRM_WINDOW = 8;
		public const int SHORTENING_ITEM_USE_COMFIRMATION_WINDOW = 9;
		public const int SHORTENING_BUY_FAILURE_WINDOW = 10;
		public const int SHORTENING_ITEM_SELECT_WINDOW = 11;
		public const int PLANT_CONFIRM_WINDOW = (int)UiWindowNameEnum.GuildRoomSeedPawWindow;
		public const int SEED_BUY_WINDOW = (int)UiWindowNameEnum.GuildRoomSeedBuyWindow;
	}
}
