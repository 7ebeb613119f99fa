/// <summary>
/// Numbers of the guild room gathering windows (the mining and fishing WindowFactory.CreateWindow).
/// </summary>
public static class UIEnum
{
	public enum WindowNo
	{
		/// <summary>The gathering field itself, the first window.</summary>
		FIELD = 0,
		/// <summary>Confirming what a finished plot gave.</summary>
		HARVEST = 1,
	}
}
