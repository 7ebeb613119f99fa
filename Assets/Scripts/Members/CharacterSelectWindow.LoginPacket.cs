public partial class CharacterSelectWindow
{
	/// <summary>The answer the account logged in with: the character list, which names the login character.</summary>
	public static ChrListResponsePacket m_LoginPacket { get { return m_ChrListResPacket; } }
}
