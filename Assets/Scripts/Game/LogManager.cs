using UnityEngine;

/// <summary>The game's log: informational lines go to the engine log.</summary>
public static class LogManager
{
	public static void Info(string message)
	{
		Debug.Log(message);
	}
}
