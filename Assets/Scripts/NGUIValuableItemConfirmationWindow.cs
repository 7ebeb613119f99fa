/*
 * Unity panel for the valuable-item confirmation that keeps its texts and callback in an inner
 * ValuableItemConfirmationWindow and copies each value onto its serialized labels when it is set.
 * A click on the object named SelectOK or SelectCancel, or the back key, reports a result to the
 * callback if one is set and then destroys the panel's game object. Start links the button objects
 * to this panel and sets up focus.
 */
using System;
using UnityEngine;

/// <summary>
/// 貴重アイテム確認ウィンドウ。
/// </summary>
public class NGUIValuableItemConfirmationWindow : UiPanelControl, IValuableItemConfirmationWindow
{
	/// <summary>
	/// [SERIALIZED]タイトル部分テキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_title_label = null;
	/// <summary>
	/// [SERIALIZED]文章上部ヘッダ部分テキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_header_label = null;
	/// <summary>
	/// [SERIALIZED]貴重装備アイテム名テキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_item_name_label = null;
	/// <summary>
	/// [SERIALIZED]白色付きメッセージテキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_white_message_label = null;
	/// <summary>
	/// [SERIALIZED]赤色付きメッセージテキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_red_message_label = null;
	/// <summary>
	/// [SERIALIZED]キャンセルボタン上テキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_cancel_button_label = null;
	/// <summary>
	/// [SERIALIZED]OKボタン上テキストラベル。
	/// </summary>
	[SerializeField]
	private UILabel m_ok_button_label = null;
	/// <summary>
	/// [SERIALIZED]背景用。
	/// </summary>
	[SerializeField]
	private GameObject m_drag_collision = null;

	/// <summary>
	/// ウィンドウインスタンス（内包）。
	/// </summary>
	private ValuableItemConfirmationWindow m_window = new ValuableItemConfirmationWindow();

	public NGUIValuableItemConfirmationWindow() : base()
	{
	}
	public string title_text
	{
		set
		{
			// The value is stored in the inner window first and the label then shows what the
			// window holds; the other text setters follow the same pattern.
			m_window.title_text = value;
			m_title_label.text = m_window.title_text;
		}
	}
	public string header_text
	{
		set
		{
			m_window.header_text = value;
			m_header_label.text = m_window.header_text;
		}
	}
	public string white_message_text
	{
		set
		{
			m_window.white_message_text = value;
			m_white_message_label.text = m_window.white_message_text;
		}
	}
	public string red_message_text
	{
		set
		{
			m_window.red_message_text = value;
			m_red_message_label.text = m_window.red_message_text;
		}
	}
	public string cancel_button_text
	{
		set
		{
			m_window.cancel_button_text = value;
			m_cancel_button_label.text = m_window.cancel_button_text;
		}
	}
	public string ok_button_text
	{
		set
		{
			m_window.ok_button_text = value;
			m_ok_button_label.text = m_window.ok_button_text;
		}
	}
	/// <summary>
	/// The callback is only stored here and is read when a button or the back key is handled, so it
	/// must be set before the user acts for any result to be reported.
	/// </summary>
	public Action<ValuableItemConfirmationResult> call_back
	{
		set
		{
			m_window.call_back = value;
		}
	}

	/// <summary>
	/// 装備アイテムの名称を構築（「,」区切り）。
	/// </summary>
	/// <param name="items"></param>
	public void SetItemNameText(FullItemInfo[] items)
	{
		// The label is replaced with the text the inner window just built, so earlier names are
		// not kept.
		m_window.SetItemNameText(items);
		m_item_name_label.text = m_window.item_name_text;
	}

	/// <summary>
	/// ボタン押下時コールバック。
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		// 他の要素に干渉する場合には、同一スコープを避ける目的で、これを追加する。
		{
			// 貴重装備アイテム採用フロー
			if (component.name == @"SelectOK")
			{
				// The callback runs before the game object is destroyed; with no callback set, the
				// panel still closes.
				if (m_window.call_back != null)
				{
					m_window.call_back(ValuableItemConfirmationResult.kConfirmationFix);
				}
				Destroy(this.gameObject);
			}
			// 貴重装備アイテム不採用フロー
			else if (component.name == @"SelectCancel")
			{
				if (m_window.call_back != null)
				{
					m_window.call_back(ValuableItemConfirmationResult.kConfirmationCancel);
				}
				Destroy(this.gameObject);
			}
		}
	}
	/// <summary>
	/// バックキー押下時コールバック。
	/// </summary>
	public override void OnBackKey()
	{
		// The back key is handled like Cancel: it reports kConfirmationCancel and closes the
		// panel.
		if (m_window.call_back != null)
		{
			m_window.call_back(ValuableItemConfirmationResult.kConfirmationCancel);
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// イニシャライザ。
	/// </summary>
	private void Start()
	{
		// Each button is taken to be the parent object of its label; a UiComponentControl pointing
		// at this panel is added to that object.
		m_cancel_button_label.transform.parent.gameObject.AddComponent<
			UiComponentControl>().panelControll = this;
		m_ok_button_label.transform.parent.gameObject.AddComponent<
			UiComponentControl>().panelControll = this;
		var group_objs = new GameObject[]
		{
			m_drag_collision,
			m_cancel_button_label.transform.parent.gameObject,
			m_ok_button_label.transform.parent.gameObject,
		};
		// The background and both buttons are passed together with this panel's game object in
		// normal mode.
		UIFocusableComponent.CreateAndSetFocus(group_objs,
				UIFocusableComponent.OperationMode.kNormal,
				this.gameObject);
	}
}
