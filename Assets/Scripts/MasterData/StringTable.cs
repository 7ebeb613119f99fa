using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// The game's text. A language file is plain UTF-8 text, one "key TAB text" per line; a key is a
/// TableData name or number (the ids GetStringTable takes) or any other name (the keys of
/// StringTableGetValue, the key constants, SystemUI1 ...). "\n" in a text stands for a line break.
/// A missing text reads as an empty string.
/// </summary>
public partial class StringTable
{
	// Bases of numbered string groups (MENU + n), above the TableData ids.
	public const int MENU = 100000;
	public const int SETTOBOX = 200000;
	public const int MLD_COMMON = 300000;
	public const int MLD_UIITEM = 400000;
	/// <summary>Marks a string id inside a text (ConvertVariableText), as in "{#12}".</summary>
	public const string STRING_TAG = "{#";
	public const string Table_Folder_Local_Language = "/language/";
	public const string Table_Folder_Local_Language_Ex = "/language_ex/";

	public static LanguageType languageType;

	/// <summary>Texts of the xls tables by file name + id + suffix (GlobalResourceLoader).</summary>
	public static Dictionary<string, string> XlsDataDictionary = new Dictionary<string, string>();

	/// <summary>Wording of the UI prefabs by "@prefab/child".</summary>
	public static Dictionary<string, string> WordingDataDictionary = new Dictionary<string, string>();

	private static readonly Dictionary<int, string> idTexts = new Dictionary<int, string>();
	private static readonly Dictionary<string, string> namedTexts = new Dictionary<string, string>();

	/// <summary>Names of the UI prefabs of the equipment evolution screens.</summary>
	public static class UIName
	{
		public const string EqEvoBase = "EquipEvolution/EqEvoBase";
		public const string EqEvoConfirm = "EquipEvolution/EqEvoConfirm";
		public const string EqEvoDetail = "EquipEvolution/EqEvoDetail";
		public const string EqEvoFail = "EquipEvolution/EqEvoFail";
		public const string EqEvoMenu = "EquipEvolution/EqEvoMenu";
		public const string EqEvoSuccess = "EquipEvolution/EqEvoSuccess";
		public const string EqMatSelect = "EquipEvolution/EqMatSelect";
	}

	public static void SetLanguageType(LanguageType type)
	{
		languageType = type;
	}

	/// <summary>The language zip on the resource server, as "language_English.zip".</summary>
	public static string GetLanguageZipName()
	{
		return "language_" + languageType + ".zip";
	}

	/// <summary>Reads a language file (see the class summary) over the texts loaded before.</summary>
	public static void StringTableLoad(byte[] bytes, int length)
	{
		foreach (var line in ReadLines(bytes, length))
		{
			SetText(line.Key, line.Value);
		}
	}

	/// <summary>Reads a wording file ("@prefab/child TAB text" lines), yielding every 500 lines.</summary>
	public static IEnumerator WordingDataLoad(byte[] bytes, int length, Action<float> dst)
	{
		int count = 0;
		foreach (var line in ReadLines(bytes, length))
		{
			WordingDataDictionary[line.Key] = line.Value;
			if (++count % 500 == 0)
			{
				yield return null;
			}
		}
		if (dst != null)
		{
			dst(1f);
		}
	}

	/// <summary>Takes the texts of a language setting file over the loaded ones.</summary>
	public static void SettingDataLoad(SettingData data)
	{
		foreach (var pair in data.values)
		{
			SetText(pair.Key, pair.Value);
		}
	}

	private static void SetText(string key, string text)
	{
		TableData id;
		int number;
		if (int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out number))
		{
			idTexts[number] = text;
		}
		else if (Enum.TryParse(key, false, out id))
		{
			idTexts[(int)id] = text;
		}
		else if (key.StartsWith("TEXT_GET.") && Enum.TryParse(key.Substring(9), false, out TEXT_GET get))
		{
			idTexts[(int)get] = text;
		}
		namedTexts[key] = text;
	}

	internal static IEnumerable<KeyValuePair<string, string>> ReadLines(byte[] bytes, int length)
	{
		if (bytes == null)
		{
			yield break;
		}
		string all = Encoding.UTF8.GetString(bytes, 0, Math.Min(length, bytes.Length));
		foreach (string raw in all.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int tab = line.IndexOf('\t');
			if (tab <= 0 || line.StartsWith("#", StringComparison.Ordinal))
			{
				continue;
			}
			yield return new KeyValuePair<string, string>(line.Substring(0, tab), line.Substring(tab + 1).Replace("\\n", "\n"));
		}
	}

	public static string GetStringTable(TableData id)
	{
		return GetStringTable((int)id);
	}

	public static string GetStringTable(int id)
	{
		string text;
		return idTexts.TryGetValue(id, out text) ? text : string.Empty;
	}

	public static string GetStringTable(uint id)
	{
		return id <= int.MaxValue ? GetStringTable((int)id) : string.Empty;
	}

	/// <summary>Text of a key constant or another name.</summary>
	public static string GetStringTable(string key)
	{
		return StringTableGetValue(key);
	}

	/// <summary>Text of a nested enum's member, by "Enum.Member" (as ErrorMessage.LEAVE).</summary>
	public static string GetStringTable(Enum key)
	{
		return StringTableGetValue(key.GetType().Name + "." + key);
	}

	/// <summary>
	/// Text n of a table: with STRING_TABLE_IGNORE n is the string id itself; otherwise the text of
	/// "TABLE.n" (as System.3373).
	/// </summary>
	public static string GetStringTable(TableData table, long n)
	{
		if (table == TableData.STRING_TABLE_IGNORE)
		{
			return n >= 0 && n <= int.MaxValue ? GetStringTable((int)n) : string.Empty;
		}
		return StringTableGetValue(table + "." + n);
	}

	public static string GetStringTable(Category category, AbstractName name)
	{
		return StringTableGetValue(category + "." + name);
	}

	public static string Get(TableData id)
	{
		return GetStringTable(id);
	}

	/// <summary>Text of a nested enum's member (as ID.UNIQUE), as GetStringTable(Enum).</summary>
	public static string Get(Enum key)
	{
		return GetStringTable(key);
	}

	/// <summary>Text of a numbered string in a category, by "CATEGORY.n" (as COMMON.28).</summary>
	public static string Get(STRING_CATEGORY category, long n)
	{
		return StringTableGetValue(category + "." + n);
	}

	public static string Get(STRING_CATEGORY category)
	{
		return StringTableGetValue(category.ToString());
	}

	public static string Get(Enum category, long n)
	{
		return StringTableGetValue(category.GetType().Name + "." + category + "." + n);
	}

	public static string GetString(Enum category, long n)
	{
		return Get(category, n);
	}

	public static string GetText(TableData id)
	{
		return GetStringTable(id);
	}

	public static string GetData(TableData id)
	{
		return GetStringTable(id);
	}

	public static string GetStringData(TableData id)
	{
		return GetStringTable(id);
	}

	public static string LookupTable(TableData id)
	{
		return GetStringTable(id);
	}

	public static string StringTableGetValue(string key)
	{
		string text;
		return key != null && namedTexts.TryGetValue(key, out text) ? text : string.Empty;
	}

	/// <summary>The wording defined for a key, or the key itself when none is.</summary>
	public static string GetDefined(string key)
	{
		string text;
		return key != null && WordingDataDictionary.TryGetValue(key, out text) ? text : key;
	}

	/// <summary>Replaces each STRING_TAG id "}" in a text with the text of that id.</summary>
	public static string ConvertVariableText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		var result = new StringBuilder();
		int at = 0;
		while (true)
		{
			int start = text.IndexOf(STRING_TAG, at, StringComparison.Ordinal);
			int end = start < 0 ? -1 : text.IndexOf('}', start);
			int id;
			if (end < 0 || !int.TryParse(text.Substring(start + STRING_TAG.Length, end - start - STRING_TAG.Length), out id))
			{
				result.Append(text, at, text.Length - at);
				return result.ToString();
			}
			result.Append(text, at, start - at).Append(GetStringTable(id));
			at = end + 1;
		}
	}

	public static string TrimDoubleQuotes(string text)
	{
		return text == null ? null : text.Trim('"');
	}
}
