using UnityEngine;

/// <summary>
/// Values the client keeps on the device between launches.
/// </summary>
public class LocalSave
{
	private const string PREVIOUS_USED_LANGUAGE_TYPE_KEY = "PreviousUsedLanguageType";

	private static LocalSave m_Instance;

	public static LocalSave Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new LocalSave();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Records the language whose pack was just unpacked, so the next launch can tell whether the
	/// language changed since.
	/// </summary>
	public void SetPreviousUsedLanguageType()
	{
		PlayerPrefs.SetInt(PREVIOUS_USED_LANGUAGE_TYPE_KEY, (int)StringTable.languageType);
		PlayerPrefs.Save();
	}
}
