/// <summary>Texts of the portal confirmation (yes / no buttons, title, question).</summary>
public static class TextKeyConstants
{
	public static string TEXTKEY_YES
	{
		get { return StringTable.GetStringTable(StringTable.TableData.BUTTON_YES); }
	}

	public static string TEXTKEY_NO
	{
		get { return StringTable.GetStringTable(StringTable.TableData.BUTTON_NO); }
	}

	public const string TEXTKEY_BUTTONCHECK_CONFIRM = "確認";
	public const string TEXTKEY_BUTTONCHECK_JUMP = "移動しますか？";
}
