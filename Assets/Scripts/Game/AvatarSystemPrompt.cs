/// <summary>Texts the system says to the player about the tutorial, from the string table under their own names.</summary>
public static class AvatarSystemPrompt
{
	public static string TUTORIAL_SKIP_MESSAGE_001 { get { return StringTable.StringTableGetValue("TUTORIAL_SKIP_MESSAGE_001"); } }
	/// <summary>{0} is the lobby field.</summary>
	public static string TUTORIAL_MOVIE_VOTE_MESSAGE_019 { get { return StringTable.StringTableGetValue("TUTORIAL_MOVIE_VOTE_MESSAGE_019"); } }
}
