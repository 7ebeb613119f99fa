using UnityEngine;

/// <summary>
/// The player's saved settings, kept in PlayerPrefs (the option screens write the same keys).
/// </summary>
public class GameSaveData
{
	public static GameSaveData instance = new GameSaveData();

	public OptionSaveData optionSaveData = new OptionSaveData();

	/// <summary>Options of the control screen.</summary>
	public class OptionSaveData
	{
		/// <summary>How the virtual stick reads a tilt (NORMAL, the default, doubles it).</summary>
		public GameDefine.VirtualStickType VirtualStickType
		{
			get { return (GameDefine.VirtualStickType)PlayerPrefs.GetInt(GameDefine.VIRTUAL_STICK_TYPE_PLAYERPREFS_KEY, (int)GameDefine.VirtualStickType.NORMAL); }
			set { PlayerPrefs.SetInt(GameDefine.VIRTUAL_STICK_TYPE_PLAYERPREFS_KEY, (int)value); }
		}
	}
}
