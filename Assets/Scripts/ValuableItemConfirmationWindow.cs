/*
 * Holds the confirmation window's texts and result callback with no UI of its own; each text and
 * the callback have a get/set property, but the item-name text is read-only and is built only by
 * SetItemNameText.
 */
using System;

/// <summary>
/// 貴重アイテム確認ウィンドウ。
/// </summary>
public class ValuableItemConfirmationWindow : IValuableItemConfirmationWindow
{
	/// <summary>
	/// タイトルテキスト情報。
	/// </summary>
	private string m_title_text;
	/// <summary>
	/// ヘッダー部分テキスト情報。
	/// </summary>
	private string m_header_text;
	/// <summary>
	/// 装備アイテム名テキスト情報。
	/// </summary>
	private string m_item_name_text;
	/// <summary>
	/// 白色表示テキスト情報。
	/// </summary>
	private string m_white_message_text;
	/// <summary>
	/// 赤色表示テキスト情報。
	/// </summary>
	private string m_red_message_text;
	/// <summary>
	/// 取消ボタン部分テキスト情報。
	/// </summary>
	private string m_cancel_button_text;
	/// <summary>
	/// 決定ボタン部分テキスト情報。
	/// </summary>
	private string m_ok_button_text;
	/// <summary>
	/// 確認応答処理。
	/// </summary>
	private Action<ValuableItemConfirmationResult> m_call_back;

	public ValuableItemConfirmationWindow()
	{
	}
	public string title_text
	{
		get
		{
			return m_title_text;
		}
		set
		{
			m_title_text = value;
		}
	}
	public string header_text
	{
		get
		{
			return m_header_text;
		}
		set
		{
			m_header_text = value;
		}
	}
	public string white_message_text
	{
		get
		{
			return m_white_message_text;
		}
		set
		{
			m_white_message_text = value;
		}
	}
	public string red_message_text
	{
		get
		{
			return m_red_message_text;
		}
		set
		{
			m_red_message_text = value;
		}
	}
	public string cancel_button_text
	{
		get
		{
			return m_cancel_button_text;
		}
		set
		{
			m_cancel_button_text = value;
		}
	}
	public string ok_button_text
	{
		get
		{
			return m_ok_button_text;
		}
		set
		{
			m_ok_button_text = value;
		}
	}
	public Action<ValuableItemConfirmationResult> call_back
	{
		get
		{
			return m_call_back;
		}
		set
		{
			m_call_back = value;
		}
	}
	/// <summary>
	/// Stays null until SetItemNameText has run.
	/// </summary>
	public string item_name_text
	{
		get
		{
			return m_item_name_text;
		}
	}

	/// <summary>
	/// 装備アイテムの名称を構築（「,」区切り）。
	/// </summary>
	/// <param name="items"></param>
	public void SetItemNameText(FullItemInfo[] items)
	{
		// 蓄積分初期化。
		m_item_name_text = string.Empty;
		// A null array throws here; each item with a master entry adds one formatted piece, and
		// items without an entry are skipped.
		foreach (FullItemInfo item in items)
		{
			// アイテムマスター読み込み
			ItemElement ie = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.item_no);
			if (ie != null)
			{
				// The name and amount are placed by the string-table format, so any separator
				// between items has to come from that format, since none is added here.
				m_item_name_text += string.Format(
						StringTable.GetStringTable(StringTable.TableData.ITEM_LIST_CONFIRMATIONPOPUP_FORMAT),
						ie.jpName, item.item_amount);
			}
		}
	}
}
