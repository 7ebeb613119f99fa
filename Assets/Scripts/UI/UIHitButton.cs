/// <summary>The full-screen hit area of a window: its object name, reported to OnChildClick when tapped.</summary>
public static class UIHitButton
{
	public const string NAME = "UIHitButton";
}
