/// <summary>Kind of the data a saved shortcut slot holds.</summary>
public enum ShortCutDataType
{
	NONE = 0,
	SKILL = 1,
	SPECIAL = 2,
	ITEM = 3,
	EMOTION = 4,
}
