/// <summary>
/// Members of the field scene manager that its callers use and SceneManager.cs does not declare.
/// </summary>
public partial class SceneManager
{
	/// <summary>Name of the local player's object (NetManager finds it as "Player").</summary>
	public const string MY_PLAYER_NAME = "Player";
}
