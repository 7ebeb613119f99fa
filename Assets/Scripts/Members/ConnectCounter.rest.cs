public partial class ConnectCounter
{
	/// <summary>Whether any counted request is still pending.</summary>
	public bool IsConnecting()
	{
		return m_count > 0;
	}
}
