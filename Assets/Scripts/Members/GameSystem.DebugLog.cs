using UnityEngine;

public partial class GameSystem
{
	/// <summary>Writes a development log line; nothing is written unless debug logging is on.</summary>
	public static void DebugLog(string message)
	{
		if (GameSystemBase.EnableDebugLog)
		{
			Debug.Log(message);
		}
	}
}
