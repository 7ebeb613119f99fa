/// <summary>Windows UIManager.GetWindow looks up.</summary>
public enum WINDOW_ID
{
	CHANNEL_SELECT,
}
