using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Small values saved on the device by key (PlayerPrefs).</summary>
public class LocalSaveManager
{
	private static LocalSaveManager instance;

	public static LocalSaveManager Inst
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalSaveManager();
			}
			return instance;
		}
	}

	/// <summary>Saves an id with an optional time ("id" or "id,ticks").</summary>
	public void SaveData(string key, KeyValuePair<int, DateTime?> value)
	{
		string text = value.Value.HasValue ? value.Key + "," + value.Value.Value.Ticks : value.Key.ToString();
		PlayerPrefs.SetString(key, text);
		PlayerPrefs.Save();
	}
}
