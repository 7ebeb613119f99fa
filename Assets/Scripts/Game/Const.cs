/// <summary>Fixed names and formats of the uGUI windows.</summary>
public static class Const
{
	/// <summary>The NGUI root windows are created under, and the folder of the UI prefabs.</summary>
	public const string UI_ROOT_PATH = GameConstants.UI_ROOT_PATH;
	public const string UI_PATH = ResourcePath.uiPrefabPath;

	public static class AtlasConst
	{
		/// <summary>Sprite names in the common atlas.</summary>
		public static class Image
		{
			/// <summary>The arrow that shows a further page.</summary>
			public const string NEXT = "icon_next";
		}
	}

	public static class UI
	{
		/// <summary>Speaker's name between its brackets: head, name, tail (as the item names are shown, 【name】).</summary>
		public const string NPC_NAME_FORMAT = "{0}{1}{2}";
		public const string NPC_NAME_HEAD = "【";
		public const string NPC_NAME_TAIL = "】";
	}
}
