using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wordNGChatData: rows of WordNGChatElement, found by the first column of the file.</summary>
public class WordNGChatData : MasterTable<WordNGChatData, WordNGChatElement>
{
	/// <summary>The text with every NG word (column word) masked by asterisks.</summary>
	public string changeString(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		foreach (WordNGChatElement row in elements)
		{
			if (!string.IsNullOrEmpty(row.word))
			{
				text = System.Text.RegularExpressions.Regex.Replace(text, System.Text.RegularExpressions.Regex.Escape(row.word), new string('*', row.word.Length), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
		}
		return text;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WordNGChatElement
{
	public string word;
}
