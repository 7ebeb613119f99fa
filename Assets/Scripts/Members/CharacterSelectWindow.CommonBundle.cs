public partial class CharacterSelectWindow
{
	/// <summary>Prefab of a character bar in the list (the shared character select bar).</summary>
	const string COMMON_BUNDLE = "Prefabs/CommonUi/02_WindowAvataResult/CuiAvatarResultCharaSelectBar";
}
