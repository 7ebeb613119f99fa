/// <summary>Sound effects of the UGUI screens, played through SoundManager.</summary>
public static class FmodManager
{
	public static void PlayEffectSE(string path)
	{
		SoundManager.Play2D(path);
	}
}
