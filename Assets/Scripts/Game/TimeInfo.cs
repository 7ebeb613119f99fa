using UnityEngine;

/// <summary>
/// The game clock the network code times its waits with.
/// </summary>
public static class TimeInfo
{
	/// <summary>Seconds since the game started (the engine's frame time).</summary>
	public static float time
	{
		get { return Time.time; }
	}
}
