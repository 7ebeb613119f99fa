namespace AvatarWareHouse
{
	/// <summary>
	/// GameObject names of the avatar warehouse drawer menu's buttons; a click is told apart by the
	/// name of the object clicked.
	/// </summary>
	public static class AvatarWarehouseConstants
	{
		public const string FILTER_BUTTON_TAG = "FilterButton";
		public const string DETAIL_BUTTON_TAG = "DetailButton";
		public const string PREVIEW_BUTTON_TAG = "PreviewButton";
		public const string DST_DRAWER_CHANGE_BUTTON_TAG = "DstDrawerChangeButton";
		public const string CLOSE_BUTTON_TAG = "CloseButton";
		public const string DRAWER_BUTTON_TAG = "DrawerButton";
	}
}
