using System;

/// <summary>How a quest is opened (QuestElement.IsOpenType); each has the bit of the same name in OpenTypeFlag.</summary>
public enum OpenType
{
	Init = 1,
	Full = 2,
}

/// <summary>The open types of a quest, parsed from its openType names (EnumMaster).</summary>
[Flags]
public enum OpenTypeFlag
{
	None = 0,
	/// <summary>Opened from the start; the server is asked whether the quest has begun.</summary>
	Init = OpenType.Init,
	/// <summary>Closed to new players once it has begun.</summary>
	Full = OpenType.Full,
}

public static class OpenTypeFlagExtensions
{
	/// <summary>Whether the quest can be full (closed to new players once begun).</summary>
	public static bool IsFull(this OpenTypeFlag flag)
	{
		return (flag & OpenTypeFlag.Full) != 0;
	}
}

/// <summary>Parses enum names as the master data writes them.</summary>
public static class EnumMaster<T> where T : struct, Enum
{
	/// <summary>The value of the names (one name or several joined by ','); null, empty or unknown names give the default.</summary>
	public static T Parse(string text)
	{
		T value;
		if (string.IsNullOrEmpty(text) || !Enum.TryParse(text.Trim(), true, out value))
		{
			return default(T);
		}
		return value;
	}
}
