using UnityEngine;

/// <summary>Where the game keeps its own settings files.</summary>
public static class GlobalSettings
{
	/// <summary>The XML file of the equipped skill settings (GlobalConfigSettings), in the app's data folder.</summary>
	public static string GlobalConfigSettingsFileName
	{
		get { return System.IO.Path.Combine(Application.persistentDataPath, "GlobalConfigSettings.xml"); }
	}
}
