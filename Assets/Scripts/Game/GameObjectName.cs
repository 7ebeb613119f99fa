/// <summary>Names of scene objects looked up by name.</summary>
public static class GameObjectName
{
	/// <summary>The NGUI root the windows go under.</summary>
	public const string UI_ROOT = GameConstants.UI_ROOT_PATH;
}
