public partial class EmotionShortcut
{
	public void ShortcutSet<T>(int index, T data) where T : ShortcutData
	{
		// Hands the data on, typed as ShortcutData, to the base-typed ShortcutSet.
		ShortcutSet(index, (ShortcutData)data);
	}
}
