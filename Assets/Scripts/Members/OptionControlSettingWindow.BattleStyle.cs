using UnityEngine;

public partial class OptionControlSettingWindow
{
	/// <summary>
	/// The battle style saved by the control settings (the value LoadSetting reads into m_Setting.style),
	/// read without opening the window.
	/// </summary>
	public static int GetCurrentBattleStyle()
	{
		return PlayerPrefs.GetInt(GameDefine.BATTLE_MODE_PLAYERPREFS_KEY);
	}
}
