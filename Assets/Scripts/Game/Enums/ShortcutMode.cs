/// <summary>Which set of shortcut buttons the HUD shows.</summary>
public enum ShortcutMode
{
	Normal = 0,
	Emotion = 1,
	Boarding = 2,
}
