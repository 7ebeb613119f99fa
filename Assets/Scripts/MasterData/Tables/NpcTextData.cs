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
