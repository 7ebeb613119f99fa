/// <summary>Prefabs of common UI parts.</summary>
public static class PrefabName
{
	/// <summary>The spacer put after a scroll list's last bar (also the spacer object's name).</summary>
	public const string UI_BAR_SPACER = CommonUtilBase.PartsPath + "BarSpacer";
}
