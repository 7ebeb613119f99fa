// Stands in for more of what the obfuscator's Module carries: word tables, native message lookups,
// constant lookups and object names reached through Module. As in Module.cs nothing is decoded: a
// lookup gives back the name of the entry asked for, and names are the entry names themselves.
using System;

public static partial class Module
{
	/// <summary>Prefix of the prefab paths of the windows loaded through it (none: the resource root).</summary>
	public const string PREFAB_ADD_PATH = "";

	/// <summary>Object names of common buttons and common words, each its own name.</summary>
	public static class ModuleCommonText
	{
		public const string LOC_COMMON_NAME_PROFILE_BUTTON = nameof(LOC_COMMON_NAME_PROFILE_BUTTON);
		public const string LOC_COMMON_NAME_FRIEMD_REQUEST_BUTTON = nameof(LOC_COMMON_NAME_FRIEMD_REQUEST_BUTTON);
		public const string LOC_COMMON_NAME_BLACKLIST_REQUEST_BUTTON = nameof(LOC_COMMON_NAME_BLACKLIST_REQUEST_BUTTON);
		public const string LOC_COMMON_NAME_REPORT_REQUEST_BUTTON = nameof(LOC_COMMON_NAME_REPORT_REQUEST_BUTTON);
		public const string LOC_COMMON_NAME_CLOSE_BUTTON = nameof(LOC_COMMON_NAME_CLOSE_BUTTON);
		public const string LOC_COMMON_KEYWORD_END = nameof(LOC_COMMON_KEYWORD_END);
	}

	public enum GwGlobalWords
	{
		GOOGLE_ACCOUNT_BAR_SUFFIX,
	}

	/// <summary>The hidden-string id of a global word (read through gwm/gwo): the word's number.</summary>
	public static uint GetGlobalWord(GwGlobalWords word)
	{
		return (uint)word;
	}

	/// <summary>The event parameter label file the labels of EventParamLabel3 are read from.</summary>
	public const string PdbEventParamLabeFileName3 = nameof(PdbEventParamLabeFileName3);

	public enum EventParamLabel3
	{
		MAP_TEXT_GUILD_31,
	}

	public static class Native
	{
		public static class NativeWrapper
		{
			/// <summary>The text of a label of an event parameter file.</summary>
			public static string ASMsgGetEventParam(string file, EventParamLabel3 label)
			{
				return label.ToString();
			}
		}
	}

	public static class Locale
	{
		public enum MessageStringsCommon
		{
			UNKNOWN,
		}

		public static class Strings
		{
			/// <summary>The message of an id of MessageStringsCommon.</summary>
			public static string FormatById(int id)
			{
				return ((MessageStringsCommon)id).ToString();
			}
		}
	}

	/// <summary>A constant of a category, given back as its index's name.</summary>
	public static string GetConst(ConstCategory category, ConstIndex index)
	{
		return index.ToString();
	}
}

/// <summary>Categories of Module.GetConst.</summary>
public enum ConstCategory
{
	UI,
}

/// <summary>Entries of Module.GetConst.</summary>
public enum ConstIndex
{
	FORCE_STATUS_WINDOW_INDEX,
}
