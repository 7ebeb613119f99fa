using System;
using System.Collections.Generic;

/// <summary>GlobalResources.voiceData: rows of VoiceElement, found by the first column of the file.</summary>
public class VoiceData : MasterTable<VoiceData, VoiceElement>
{
	/// <summary>Voice ids the account has released (IsReleaseCheck); null until the server answered.</summary>
	private HashSet<int> releasedIds;

	/// <summary>The voices of a pack, each with its voice id as key; null when the pack has none.</summary>
	public KeyValuePair<int, VoiceElement>[] FindPacks(string packId)
	{
		var list = new List<KeyValuePair<int, VoiceElement>>();
		foreach (VoiceElement row in elements)
		{
			if (row.packId == packId)
			{
				list.Add(new KeyValuePair<int, VoiceElement>(row.voiceId, row));
			}
		}
		return list.Count == 0 ? null : list.ToArray();
	}

	/// <summary>The file of a voice of a pack (empty when none, or when releasedOnly and the account has not released it).</summary>
	public string FindFilePath(string packId, int voiceId, bool releasedOnly = false)
	{
		VoiceElement row = Array.Find(elements, e => e.packId == packId && e.voiceId == voiceId);
		if (row == null || (releasedOnly && releasedIds != null && !releasedIds.Contains(voiceId)))
		{
			return string.Empty;
		}
		return row.voicePath;
	}

	/// <summary>The id of the pack's voice with the file path, or 0.</summary>
	public int GetVoiceId(string packId, string path)
	{
		VoiceElement row = Array.Find(elements, e => e.packId == packId && e.voicePath == path);
		return row == null ? 0 : row.voiceId;
	}

	/// <summary>Hands the file path and pack of a voice id to dst (nothing when unknown).</summary>
	public void GetVoicePathPackId(int voiceId, Action<string, string> dst)
	{
		VoiceElement row = Array.Find(elements, e => e.voiceId == voiceId);
		if (row != null)
		{
			dst(row.voicePath, row.packId);
		}
	}

	/// <summary>Keeps the voice ids the account has released (CommonApi.AccountVoiceList).</summary>
	public void IsReleaseCheck(ref int[] voiceIds)
	{
		releasedIds = voiceIds == null ? new HashSet<int>() : new HashSet<int>(voiceIds);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class VoiceElement
{
	public string packId;
	public int voiceId;
	public bool resident;
	/// <summary>The voice may be picked by PlayRandomVoiceName.</summary>
	public bool random;
	public string voicePath;
}
