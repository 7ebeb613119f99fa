/// <summary>Names the scroll menus give their buttons.</summary>
public static class ScrollMenuManager
{
	/// <summary>Name of the back button; windows compare clicked children with it.</summary>
	public const string BACK_BUTTON_HIT_EVENT_NAME = "BackButton";
}
