using UnityEngine;

/// <summary>
/// The game's debug log.
/// </summary>
public static class MyDebug
{
	public static void Log(object message)
	{
		Debug.Log(message);
	}
}
