public partial class SceneManager
{
	/// <summary>Server group of the elysion world, the WvW world (GameConstants.WvWServerNo), whose fort objects block movement.</summary>
	public static int elysion_channel
	{
		get { return GameConstants.WvWServerNo; }
	}
}
