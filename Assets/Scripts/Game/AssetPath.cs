namespace GuildRoomEdit
{
	/// <summary>
	/// Resources paths of the guild room edit screens' prefabs.
	/// </summary>
	public static class AssetPath
	{
		public enum Resource
		{
			UiClient,
			SELECT_FURNITURE_WINDOW_UI,
		}

		public static string GetResource(Resource resource)
		{
			switch (resource)
			{
			case Resource.UiClient:
				return "GuildRoom/Edit/UIClient";
			case Resource.SELECT_FURNITURE_WINDOW_UI:
				return "GuildRoom/Edit/SelectFurnitureWindow";
			default:
				return null;
			}
		}
	}
}
