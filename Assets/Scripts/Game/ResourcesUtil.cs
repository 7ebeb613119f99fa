/// <summary>
/// Names of the resources and scenes the boot path loads by name.
/// </summary>
public static class ResourcesUtil
{
	/// <summary>Asset bundle of the logo scene's BGM (a prefab with an AudioSource); bundle names are lower case.</summary>
	public const string LOGO_SCENE_BGM = "bgm_logo";

	/// <summary>Scene the logo scene moves on to once the game system is initialised.</summary>
	public static string OPENING_SCENE
	{
		get { return GameConstants.TITLE_SCENE_NAME; }
	}
}
