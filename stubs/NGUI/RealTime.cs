// Stands in for NGUI's RealTime: time that runs on while Time.timeScale is changed (the engine's unscaled time).
using UnityEngine;

public class RealTime : MonoBehaviour
{
	/// <summary>Seconds since start, unscaled.</summary>
	public static float time
	{
		get { return Time.realtimeSinceStartup; }
	}

	/// <summary>Seconds of the last frame, unscaled.</summary>
	public static float deltaTime
	{
		get { return Time.unscaledDeltaTime; }
	}
}
