/// <summary>Clip names of the sounds SoundManager.AddSound plays (loaded by name from the sound bundles).</summary>
public static class BGM
{
	/// <summary>Played where a character comes back to life.</summary>
	public const string SE_REVIVAL = "SE_REVIVAL";
}
