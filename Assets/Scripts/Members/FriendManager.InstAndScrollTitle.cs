public partial class FriendManager
{
	public static FriendManager inst
	{
		get { return m_inst; }
	}

	/// <summary>Titles naming a player are shown scrolling (for names too long for the title label).</summary>
	public bool isScrollTitle;
}
