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

	/// <summary>The shown name of a pack (empty when the pack is unknown or has no name).</summary>
	public string GetPackName(string packId)
	{
		VoiceElement row = Array.Find(elements, e => e.packId == packId && !string.IsNullOrEmpty(e.packName));
		return row == null ? string.Empty : row.packName;
	}

	/// <summary>Adds, once each, the packs the sex may use (packs for either sex included).</summary>
	public void GetPackIdSexType(byte sex_no, ref List<string> packIds)
	{
		foreach (VoiceElement row in elements)
		{
			if ((row.sex_type == sex_no || row.sex_type == VoiceElement.SEX_EITHER) && !packIds.Contains(row.packId))
			{
				packIds.Add(row.packId);
			}
		}
	}

	/// <summary>A voice of a pack and whether the player may use it.</summary>
	public struct VoiceState
	{
		public VoiceElement element;
		/// <summary>The voice comes with the game (resident) or the account has released it.</summary>
		public bool release;
	}

	/// <summary>A voice of a pack with its state; null when there is none.</summary>
	public VoiceState? GetVoiceElement(string packId, int voiceId)
	{
		VoiceElement row = Array.Find(elements, e => e.packId == packId && e.voiceId == voiceId);
		if (row == null)
		{
			return null;
		}
		return new VoiceState { element = row, release = row.resident || (releasedIds != null && releasedIds.Contains(voiceId)) };
	}

	/// <summary>Adds the file and pack of every voice the shop item sells.</summary>
	public void GetPackIdFilePaths(int itemNo, ref List<string> voicePaths, ref List<string> packIds)
	{
		foreach (VoiceElement row in elements)
		{
			if (row.item_no == itemNo)
			{
				voicePaths.Add(row.voicePath);
				packIds.Add(row.packId);
			}
		}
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
	/// <summary>Shown name of the voice's pack.</summary>
	public string packName;
	/// <summary>Sex that may use the pack (sex_no, or SEX_EITHER).</summary>
	public int sex_type = SEX_EITHER;
	public const int SEX_EITHER = -1;
	/// <summary>Shop item that sells the voice's pack (0: none).</summary>
	public int item_no;
}
