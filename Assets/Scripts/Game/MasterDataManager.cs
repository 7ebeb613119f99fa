namespace BELSATEC
{
	/// <summary>Sprite names of the item icons: frames, the element background, the stand-in icons.</summary>
	public static class MasterDataManager
	{
		public const string SPRITE_FRAME_NAME = "frame_avatar";
		public const string SPRITE_ITEM_FRAME_NAME = "frame_item";
		public const string SPRITE_ITEMFRAME_NONE_ATLAS = "frame_item_none";
		public const string SPRITE_ASTRA_BG_NAME = "bg_astra";
		public const string SPRITE_NON_AVATAR_ICON = "icon_non_avatar";
		public const string SPRITE_NON_MAGICSTONE_ICON = "icon_non_magicstone";
		public const string SPRITE_NON_GACHATICKET_ICON = "icon_non_gachaticket";
		public const string SPRITE_NON_ICON_ATLAS = "icon_none";
	}
}
