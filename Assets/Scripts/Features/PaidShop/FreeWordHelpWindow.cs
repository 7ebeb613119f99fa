/// <summary>A help text with a title, shown in an OK dialog.</summary>
public static class FreeWordHelpWindow
{
	public static UGUI.OkDialog Create(string title, string text)
	{
		return UGUI.OkDialog.Create(null, title, text);
	}
}
