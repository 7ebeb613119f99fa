/*
 * Fills in and shows the result window for a stall sale, then hides it when the OK button is
 * clicked. Awake fills the fixed captions and gives focus to the OK button. A caller passes the
 * sale details to SetText, which fills the item bar and labels. SetText also works out the
 * commission from the price and shows the price, the commission and the net amount left after it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class StStallSellCompleteWindow : UiPanelControl
{
	readonly string WAKU_WHITE = "Common7/InfoWindow_Waku";			//枠
	readonly string WAKU_BLUE = "Common7/InfoWindow_Waku_blue";		//枠

	[SerializeField]
	private DispItemBarBase		m_DispItemBar;		// 完了ウィンドウに表示するアイテム名、アイコン、個数の表示先クラス
	[SerializeField]
	private UILabel				m_SellPriceLabel;	// 売却額欄
	[SerializeField]
	private GameObject			m_OKButtonObj;		// OKボタン

	[SerializeField]
	private GameObject m_TitleLabelObj;
	[SerializeField]
	private GameObject m_PriceObj;
	[SerializeField]
	private GameObject m_MessageObj;
	[SerializeField]
	private UILabel m_SellPrePriceLabel;
	[SerializeField]
	private UILabel m_SellPrePriceValLabel;
	[SerializeField]
	private UILabel m_PerchaiseLabel;
	[SerializeField]
	private UILabel m_PerchaiseValLabel;


	//========================================================================
	// 初期化
	//========================================================================


	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// ラベル設定
		m_SellPriceLabel.text = StringTable.GetStringTable(StringTable.TableData.StStall_SellPrice);		// 「売却額」

		m_SellPrePriceLabel.text = StringTable.GetStringTable(StringTable.TableData.StStall_CurrentSellPrice);	// 「現在の売却額」
		m_PerchaiseLabel.text = StringTable.GetStringTable(StringTable.TableData.StStall_CustomerPayment);		// 「客が払う額 　(あなたが支払う手数料)」

		// Must run after base.Awake so the panel is set up before focus is registered.
		SetFocus();
	}

	//------------------------------------------------------------------------
	// 項目にフォーカスを当てる
	//------------------------------------------------------------------------
	void SetFocus()
	{
		List<GameObject>	objectList = new List<GameObject>();
		objectList.Add(m_OKButtonObj);
		// The list holds only the OK button, so it is the single focus target.
		UIFocusableComponent.CreateAndSetFocus(objectList.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);
	}


	/// <summary>
	/// ボタン押下イベント処理
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string	name = component.name;

		if (name != null)
		{
			if (name.Equals("OKButton"))
			{
				// Deactivates this window and all its children, and does not destroy it, so
				// SetText can fill it again later.
				CommonUtilBase.SetActiveRecursively(this.gameObject, false);
			}
		}
	}


	/// <summary>
	///   文言設定する
	/// </summary>
	/// <param name="in_Title">表示したい文字列（タイトル）</param>
	/// <param name="in_Message">表示したい文字列（メッセージ）</param>
	/// <param name="in_Price">売却額（変化なし）</param>
	/// <param name="in_Name">アイテム名</param>
	/// <param name="in_ItemCount">アイテム個数</param>
	/// <param name="in_IconPath">アイコンのファイル名</param>
	public void SetText(string in_Title, string in_Message, Int32 in_Price, string in_Name, Int32 in_ItemCount, string in_IconPath, ItemElement ele, int slotnum, bool isPremiumAppoint)
	{
		StreetStallManager inst = StreetStallManager.inst;

		//メッセージ欄
		m_TitleLabelObj.GetComponent<UILabel>().text = in_Title;
		// The message is put into a format string from the manager's text table, which must
		// contain a {0} placeholder.
		m_MessageObj.GetComponent<UILabel>().text = string.Format(inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.SC_SELL_COMP_MSG], in_Message);
		m_DispItemBar.ItemCountLabel.text = in_ItemCount.ToString();
		m_DispItemBar.NameLabel.text = in_Name;

		// アイコン
		m_DispItemBar.SetItemIcon(ele);
		m_DispItemBar.CommonParts.SetInfo(ele, slotnum);

		//1.請求値段
		int Price = in_Price;
		// The commission is the price times the manager's rate for that price, cut to an int. For
		// example, 1000 at 0.05 gives 50.
		int Commission = (int)(Price * inst.GetCommissionPer(Price));

		if (isPremiumAppoint)
		{
			// A premium appointment doubles the commission: 50 becomes 100.
			Commission *= 2;
		}

		//2.手数料
		if (inst.IsUsingGuildStyleMerchant)
		{
			// The guild effect removes a share of the commission, cut to an int. For example, an
			// effect of 0.5 takes 100 down to 50.
			Commission -= (int)(Commission * inst.UseGuildStyleEffect2);
		}

		//3.客が払う額
		m_SellPrePriceValLabel.text = Price + StringTable.GetStringTable(20);

		m_PerchaiseValLabel.text = Commission + StringTable.GetStringTable(21);

		//4.自分が貰える額
		m_PriceObj.GetComponent<UILabel>().text = (Price - Commission) + StringTable.GetStringTable(20);
	}
}
