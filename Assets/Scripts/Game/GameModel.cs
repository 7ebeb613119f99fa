/// <summary>
/// Where the chat log's player menu opens: the UI root it goes under and its prefab, given to
/// CommonApiBase.CreateUi in that order.
/// </summary>
public static class GameModel
{
	public const string SELECT_TARGET_TO_MENU = GameConstants.UI_ROOT_PATH;
	public const string CANVAS_EVENT_ROOT = "ChatLog/ChatLogMenuWindow";
}
