/// <summary>Title and messages of the guild garage's error windows.</summary>
public static class GuildErrorMessage
{
	/// <summary>Title of the OK window the messages are shown in.</summary>
	public const string OkSelect = "確認\n";

	public const string ErrorInventoryNumFail = "アイテムの所持数が変更されました";
	public const string ErrorInventoryOver = "アイテムの所持数が上限です";
	public const string ErrorGarageOver = "ギルド倉庫の所持数が上限です";
	public const string ErrorGarageListFail = "ギルド倉庫の一覧を取得できませんでした";
	public const string ErrorWebApi = "通信が切断されました";
}
