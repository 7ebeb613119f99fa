using System;
using System.Collections.Generic;

/// <summary>GlobalResources.voiceSettingsData: rows of VoiceSettingsElement, found by the first column of the file.</summary>
public class VoiceSettingsData : MasterTable<VoiceSettingsData, VoiceSettingsElement>
{
	/// <summary>An entry's upper bound on the running total of weights (VoiceSoundManager's draw).</summary>
	public struct ProbabilityData
	{
		public int probability;
		public int excess;
	}

	/// <summary>The pack has settings.</summary>
	public bool CheckVoiceId(string packId)
	{
		return Array.Exists(elements, e => e.packId == packId);
	}

	/// <summary>Some setting has the voice type.</summary>
	public bool CheckVoiceType(string voiceType)
	{
		return Array.Exists(elements, e => e.voiceType == voiceType);
	}

	/// <summary>The settings of a pack, each with its voice id as key; null when the pack has none.</summary>
	public KeyValuePair<int, VoiceSettingsElement>[] FindPacks(string packId)
	{
		var list = new List<KeyValuePair<int, VoiceSettingsElement>>();
		foreach (VoiceSettingsElement row in elements)
		{
			if (row.packId == packId)
			{
				list.Add(new KeyValuePair<int, VoiceSettingsElement>(row.voiceId, row));
			}
		}
		return list.Count == 0 ? null : list.ToArray();
	}

	/// <summary>The file of a voice of the pack (from voiceData; empty when none).</summary>
	public string FindFilePath(string packId, int voiceId)
	{
		return GlobalResources.GLOBAL_RESOURCES.voiceData.FindFilePath(packId, voiceId);
	}

	/// <summary>One of the voice files of a voice item (VoiceElement.item_no), picked at random; empty when it has none.</summary>
	public string GetRandomVoicePath(int itemNo)
	{
		var paths = new List<string>();
		var packIds = new List<string>();
		GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackIdFilePaths(itemNo, ref paths, ref packIds);
		paths.RemoveAll(string.IsNullOrEmpty);
		return paths.Count == 0 ? string.Empty : paths[UnityEngine.Random.Range(0, paths.Count)];
	}

	/// <summary>The files of every voice of the pack, each once; null when the pack has none.</summary>
	public string[] FindFilePaths(string packId)
	{
		var pack = FindPacks(packId);
		if (pack == null)
		{
			return null;
		}
		var paths = new List<string>();
		foreach (var entry in pack)
		{
			string path = FindFilePath(packId, entry.Value.voiceId);
			if (!string.IsNullOrEmpty(path) && !paths.Contains(path))
			{
				paths.Add(path);
			}
		}
		return paths.ToArray();
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class VoiceSettingsElement
{
	public string packId;
	public int voiceId;
	/// <summary>The situation the voice plays in (PlayVoiceName's type).</summary>
	public string voiceType;
	/// <summary>Weight of the voice among those of the same type.</summary>
	public int probability;
}
