using System;
using System.Collections.Generic;

/// <summary>GlobalResources.npcTextData: rows of NpcTextElement, found by the first column of the file.</summary>
public class NpcTextData : MasterTable<NpcTextData, NpcTextElement>
{
	/// <summary>Text number textNo (1, 2 ...) of an NPC (column texts of its row); empty when missing.</summary>
	public string GetText(long npcNo, int textNo)
	{
		NpcTextElement row = find(npcNo);
		if (row == null || textNo < 1 || textNo > row.texts.Length)
		{
			return string.Empty;
		}
		return row.texts[textNo - 1];
	}

	/// <summary>One of the NPC's texts at random; empty when it has none.</summary>
	public string GetRandomText(long npcNo)
	{
		NpcTextElement row = find(npcNo);
		return row == null || row.texts.Length == 0 ? string.Empty : row.texts[random.Next(row.texts.Length)];
	}

	/// <summary>
	/// The text of a row (by its text id) for a progress in percent: the row's texts are the stages
	/// in order, spread evenly over 0 to 100 (with 4 texts, 75 gives the last); past 100 the last
	/// stays. Empty when the row is missing or has no texts.
	/// </summary>
	public string GetRandomText(string textId, int percent)
	{
		NpcTextElement row = Find(textId);
		if (row == null || row.texts.Length == 0)
		{
			return string.Empty;
		}
		int stage = Math.Min(Math.Max(percent, 0) * row.texts.Length / 100, row.texts.Length - 1);
		return row.texts[stage];
	}

	private readonly Random random = new Random();
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class NpcTextElement
{
	public int npcNo;
	public string[] texts = new string[0];

	/// <summary>The NPC's first text; empty when it has none.</summary>
	public string text
	{
		get { return texts.Length > 0 ? texts[0] : string.Empty; }
	}
}
