using UnityEngine;
using System;


/// <summary>
/// クエストグレイドリミットマップ入場確認ダイアログ
/// </summary>
public class QuestGraidLimitMapEnterDialog : YesNoExec
{
	[SerializeField]
	private UILabel m_Message2Label;

	/// <summary>
	/// 作成
	/// </summary>
	/// <returns>作成したオブジェクト</returns>
	/// <param name="result">選択結果受け取り</param>
	/// <param name="title">見出し</param>
	/// <param name="message">本文</param>
	/// <param name="message2">本文2</param>
	public static QuestGraidLimitMapEnterDialog Create( Action<bool> result, string title, string message, string message2)
	{
        // Defaults the button captions to the localized YES and NO strings from the string table.
        return Create(result, title, message, message2, StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO));
	}
		
	/// <summary>
	/// 作成
	/// </summary>
	/// <returns>作成したオブジェクト</returns>
	/// <param name="result">選択結果受け取り</param>
	/// <param name="title">見出し</param>
	/// <param name="message">本文</param>
	/// <param name="message2">本文2</param>
	/// <param name="yesLabel">OKボタンラベル</param>
	/// <param name="noLabel">キャンセルボタンラベル</param>
	public static QuestGraidLimitMapEnterDialog Create( Action<bool> result, string title, string message, string message2, string yesLabel, string noLabel)
	{
		// The prefab must carry this component, or GetComponent returns null and the next line
		// throws.
		QuestGraidLimitMapEnterDialog dg = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Prefab/UI_Parts/QuestGraidLimitMapEnterDialog").GetComponent<QuestGraidLimitMapEnterDialog>();
		dg.SetLabel( title, message, message2, yesLabel, noLabel);
		// The caller's callback goes into the base class's yes/no result slot.
		dg.yes_noFlag = result;
		return dg;
    }

    public void SetLabel(string title, string message, string message2, string yesLabel, string noLabel)
    {
		// The base overload fills title, message and buttons; only the second message line is
		// handled here.
		SetLabel(title, message, yesLabel, noLabel);
		m_Message2Label.text = message2;
    }
}
