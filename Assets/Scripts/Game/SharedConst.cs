/// <summary>Bone and motion names shared by the field characters' models.</summary>
public static class SharedConst
{
	public const string VIEWMODEL_BONE_NAME = "viewModel";
	public const string RIGHT_WEAPON_BONE_NAME = "WepR";
	public const string LEFT_WEAPON_BONE_NAME = "WepL";

	/// <summary>System motion of a jump's upper body.</summary>
	public const string UPPER_MOTIONNAME = "jump_upper";
	/// <summary>System motion that moves the master bone.</summary>
	public const string MASTER_BONE_MOTIONNAME = "master_bone";
}
