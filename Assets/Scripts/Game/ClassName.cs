/// <summary>Java classes the Android checks call into.</summary>
public static class ClassName
{
	/// <summary>The engine's player activity class (its static currentActivity is the game's activity).</summary>
	public const string INFO = "com.unity3d.player.UnityPlayer";
}
