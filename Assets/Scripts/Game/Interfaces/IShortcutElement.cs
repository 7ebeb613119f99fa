/// <summary>One saved shortcut slot as the server keeps it: its position, kind and target id.</summary>
public interface IShortcutElement
{
	/// <summary>Slot position on the shortcut bar.</summary>
	int GetIndex { get; }
	/// <summary>ShortcutKind of the slot.</summary>
	int GetShortcutKind { get; }
	/// <summary>Skill item, item or emotion number the slot triggers.</summary>
	int Get2Id { get; }
	/// <summary>The same number as Get2Id, as the job change reads it.</summary>
	int id { get; }
	/// <summary>The same value as GetShortcutKind, as the job change reads it (1: skill).</summary>
	int kind { get; }
}

/// <summary>One saved emotion shortcut slot.</summary>
public interface IEmotionShortcutElement
{
	int GetIndex { get; }
	int GetShortcutKind { get; }
	int Get2Id { get; }
}
