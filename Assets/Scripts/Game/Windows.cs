namespace GuildRoomEdit
{
	/// <summary>
	/// Window types of the guild room edit WindowFactory.CreateWindow that the menu buttons open.
	/// </summary>
	public enum Windows
	{
		/// <summary>The edit screen's main menu.</summary>
		DeployMenu = 0,
		/// <summary>Choosing reset or clear.</summary>
		ResetClearMenu = 1,
		/// <summary>The save menu.</summary>
		PublishMenu = 2,
		/// <summary>Confirming a reset.</summary>
		Reset = 3,
		/// <summary>Confirming a clear.</summary>
		Clear = 5,
		/// <summary>Confirming the save.</summary>
		Publish = 7,
	}
}
