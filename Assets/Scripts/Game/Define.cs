/// <summary>
/// Names shared by a few screens: the chat display buttons' object names, the fixed-phrase
/// cache preference keys, the gacha movie player, the common OK window, the guild room editor's
/// furniture swap windows.
/// </summary>
public static class Define
{
	// Object names of the chat log's display-filter buttons.
	public const string DispWindowSayButton = "SayButton";
	public const string DispWindowSystemButton = "SystemButton";
	public const string DispWindowPartyButton = "PartyButton";
	public const string DispWindowGuildButton = "GuildButton";
	public const string DispWindowWhisperButton = "WhisperButton";
	public const string DispWindowAllianceButton = "AllianceButton";
	public const string DispWindowShoutButton = "ShoutButton";

	/// <summary>Preference key present while the fixed phrases are cached in files.</summary>
	public const string TemporarySavePath = "TemporarySavePath";
	/// <summary>Preference key of the fixed-phrase cache (the same text FixedChatListAcquisiton deletes).</summary>
	public const string FixedStringSavePath = "FixedStringSavePath";

	/// <summary>uGUI prefab of the movie player, the object it runs on, and the movie file extension.</summary>
	public const string MOVIE_PLAYER_PREFAB_NAME = "MoviePlayer";
	public const string MOVIE_PLAYER_OBJ_NAME = "MoviePlayer";
	public const string MOVIE_PLAYER_PREFAB_EXT = ".mp4";

	/// <summary>Prefab (and object name) of the common OK window.</summary>
	public const string COMMON_OK_WINDOW = "CommonOKWindow";

	/// <summary>Window ids of the guild room editor's WindowFactory.</summary>
	public enum WindowId
	{
		/// <summary>Swap the wallpaper (the first wall list).</summary>
		WIN_GUILD_EDIT_WALL_PAPER = 17,
		/// <summary>Swap a poster (the second wall list).</summary>
		WIN_GUILD_EDIT_POSTER = 18
	}
}
