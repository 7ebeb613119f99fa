/// <summary>Prefabs of the account hand-over windows.</summary>
public static class ConstPrefabPath
{
	public const string SELECT_SIGNIN_WINDOW = ResourcePath.COMMOM_UI_ROOT + "SelectSignInWindow";
	public const string SELECT_SMSAUTH_WINDOW = ResourcePath.COMMOM_UI_ROOT + "SelectSmsAuthWindow";
}
