using UnityEngine;

/// <summary>
/// Yes/no dialog that adds a second message line to the base dialog.
/// </summary>
public class GuildDedicatedMapCheckDialog : YesNoExec
{
	[SerializeField]
	protected UILabel m_Message2Label;

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="result">選択結果を受け取る変数 Action<bool>型 bool = true なら選択したボタン = YES bool = false なら選択したボタン = No</param>
	/// <param name="title">タイトル</param>
	/// <param name="message">一行目に表示するメッセージ</param>
	/// <param name="message2">二行目に表示するメッセージ</param>
	/// <returns>生成したオブジェクトインスタンス</returns>
	public static GuildDedicatedMapCheckDialog Create (System.Action<bool> result, string title, string message, string message2)
	{
		// When no button text is given, the Yes and No labels are taken from the string table.
		return Create (result, title, message, message2, StringTable.GetStringTable (StringTable.TableData.kButtonYes), StringTable.GetStringTable (StringTable.TableData.kButtonNo));
	}

	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="result">選択結果を受け取る変数 Action<bool>型 bool = true なら選択したボタン = YES bool = false なら選択したボタン = No</param>
	/// <param name="title">タイトル</param>
	/// <param name="message">一行目に表示するメッセージ</param>
	/// <param name="message2">二行目に表示するメッセージ</param>
	/// <param name="yesLabel">Yesのボタンに表示する文言</param>
	/// <param name="noLabel">Noのボタンに表示する文言</param>
	/// <returns>生成したオブジェクトインスタンス</returns>
	public static GuildDedicatedMapCheckDialog Create (System.Action<bool> result, string title, string message, string message2, string yesLabel, string noLabel)
	{
		// The result callback is assigned after the labels are set. It receives true for Yes and
		// false for No.
		GuildDedicatedMapCheckDialog dialog = CommonApiBase.CreateUi ("CommonPrefab/GuildDedicatedMapCheckDialog", "GuildDedicatedMapCheckDialog").GetComponent<GuildDedicatedMapCheckDialog> ();
		dialog.SetLabel (title, message, message2, yesLabel, noLabel);
		dialog.yes_noFlag = result;
		return dialog;
	}

	/// <summary>
	/// 文言のセット
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">一行目に表示する文言</param>
	/// <param name="message2">二行目に表示する文言</param>
	public void SetLabel (string title, string message, string message2)
	{
		// The base dialog sets the title and first line; this class adds only the second line.
		this.SetLabel (title, message);
		m_Message2Label.text = message2;
	}

	/// <summary>
	/// 文言のセット
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">一行目に表示する文言</param>
	/// <param name="message2">二行目に表示する文言</param>
	/// <param name="yesLabel">Yesのボタンに表示する文言</param>
	/// <param name="noLabel">Noのボタンに表示する文言</param>
	public void SetLabel (string title, string message, string message2, string yesLabel, string noLabel)
	{
		// This goes through the base overload that also sets the button text, then fills the
		// second line.
		this.SetLabel (title, message, yesLabel, noLabel);
		m_Message2Label.text = message2;
	}
}
