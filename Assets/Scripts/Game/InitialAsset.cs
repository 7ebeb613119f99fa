/// <summary>How the game's asset downloads are set up at start.</summary>
public static class InitialAsset
{
	/// <summary>Whether asset downloads are skipped (the setting that turns asset loading off).</summary>
	public static bool SkipAssetDl
	{
		get { return AvabelSetting.Instance.IgnoreAssetLoad; }
	}
}
