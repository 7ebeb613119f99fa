/*
 * Shows a shop panel where the player picks Buy, Sell, Bulk Sale or Close, and records the pick in
 * m_Select so a caller can read it through IsEnd and SelectKind. SetManager must run before Start,
 * because Start reads the manager's NPC type and text table to fill the labels and choose a help
 * book. Boot reopens the panel and clears the pick. Checkbox options are read from PlayerPrefs in
 * Start, copied to the manager when Sell or Bulk Sale is chosen, and written back in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 購入・売却を選択するウィンドウ.
/// </summary>
public class ShopBuySellSelectWindow : UiPanelControl
{
	/// <summary>
	/// 選択の種類.
	/// </summary>
	public enum eSelect
	{
		/// <summary>
		/// The state after Boot, meaning no choice yet; IsEnd stays false only while the selection
		/// is Invalid.
		/// </summary>
		Invalid,// 無効.
		Buy,	// 購入.
		Sell,	// 売却.
		BulkSale,// 一括売却.
		Close,	// 閉じる.
	}

	#region member variable.
	//!< 各要素のラベル
	[SerializeField]	UILabel		m_TitleLabel;
	[SerializeField]	UILabel		m_BuyLabel;
	[SerializeField]	UILabel		m_SellLabel;
	[SerializeField]	UILabel		m_BulkSaleButtonLabel;
	[SerializeField]	UILabel		m_CloseLabel;

	//!< 変数
	private ShopWindowManager	m_Manager;
	/// <summary>
	/// Only the first click after Boot sets this, because OnChildClick returns once IsEnd is true;
	/// OnBackKey can still overwrite it.
	/// </summary>
	private eSelect				m_Select;

	/// <summary>
	/// Stays null unless SetHelpBookElement finds an enabled entry, and the help button is shown
	/// only when it is set.
	/// </summary>
	private HelpBookElement		m_helpBookElement;

	//!< Detail Check Option
	[SerializeField]
	private UICheckbox			m_DetCheck;

	//!< Count Check Option
	[SerializeField]
	private UICheckbox			m_CntCheck;
	[SerializeField]
	private UILabel				m_CntLabel;

	//!< 装備中のアイテムを売却表示 非表示  (一括売却のみ)
	[SerializeField]
	private UICheckbox			m_EQItemCheck;

	//!< レアリティの高いアイテムを売却表示 非表示(一括売却のみ)
	[SerializeField]
	private UICheckbox			m_RareItemCheck;

	//!< 確認(詳細)
	[SerializeField]
	private UILabel				m_DetCheckMsgLabel;		

	//!< 確認(カウント)
	[SerializeField]
	private UILabel				m_CntCheckMsgLabel;		
	
	//!< 装備済みのアイテムを売却候補に出さない
	[SerializeField] 
	private UILabel				m_AlreadyEQItemMsgLabel;

	//!< レアリティの高いアイテムを売却候補に出さない
	[SerializeField] 
	private UILabel				m_RareItemMsgLabel;

	//青文字
	[SerializeField] 
	private UILabel				m_RareItemDescMsgLabel;

	[SerializeField]
	private UILabel				m_SellOptionTitleLabel;

	[SerializeField]
	private GameObject			m_BulkSaleButton;

	[SerializeField]
	private GameObject			m_helpBookButton;

	/// <summary>
	/// PlayerPrefs keys, read in LoadCheckBoxOption and written in OnDestroy.
	/// </summary>
	private const string SHOP_OP_ITEM_DETAIL		= "SHOP_OP_ITEM_DETAIL";		//!< 購入時、クリック時の挙動:詳細確認ウインドウ表示のオンオフ
	private const string SHOP_OP_EACH_SELECT		= "SHOP_OP_EACH_SELECT";		//!< 売却時、クリック時の挙動:売却個数を選択
	private const string SHOP_OP_NO_UPGRADE			= "SHOP_OP_NO_UPGRADE";			//!< 一括売却時、表示:装備中のアイテムを売却候補表示のオンオフ
	private const string SHOP_OP_NO_RARE			= "SHOP_OP_NO_RARE";			//!< 一括売却時、表示:レアリティの高いアイテムを売却候補表示のオンオフ
	#endregion

	#region property
	public bool IsEnd
	{
		get{ return m_Select != eSelect.Invalid; }
	}

	public eSelect SelectKind
	{
		get{ return m_Select; }
	}
	#endregion

	#region MonoBehaviour functions.
	/// <summary>
	/// 起動前処理.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// フォーカスコンポーネント構築.
		SetFocus();
	}

	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start()
	{
		// Dereferences m_Manager, so a null reference results if SetManager was not called before
		// the first frame.
		NPCType		tmpNpcType = m_Manager.NpcType;

		// 各テキスト表示.
		if( tmpNpcType == NPCType.NPC_ITEMYASAN )
		{
			// Only three NPC types get a title; for any other type the label keeps its existing
			// text.
			m_TitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.DIALOG_NPCSLCT_SUB02 );
		}
		else if( tmpNpcType == NPCType.NPC_BUGU )
		{
			m_TitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.DIALOG_NPCSLCT_SUB03 );
		}
		else if( tmpNpcType == NPCType.NPC_DOUGUYASAN )
		{
			m_TitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.DIALOG_NPCSLCT_SUB04 );
		}

		// Entries are looked up by casting the GENERAL_NPC enum value to int.
		m_BuyLabel.text  = m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_BUY  ];
		m_SellLabel.text = m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_SALE ];	

		m_CloseLabel.text = m_Manager.m_TextDict[(int)StringTable.GENERAL_NPC.BTN_CLOSE];

		// The bulk-sale parts are optional and null-checked here and in GetFocusObjList; the other
		// serialized labels are not.
		if( m_BulkSaleButtonLabel != null )
		{
			m_BulkSaleButtonLabel.text = m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_ALL_SALE ];
		}

		m_DetCheckMsgLabel.text			= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_CHECK_BOX_DETAIL_CHECK ];
		m_CntCheckMsgLabel.text			= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_CHECK_BOX_CNT_CHECK ];	
		m_AlreadyEQItemMsgLabel.text	= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_CHECK_BOX_NO_EQ     ];	
		m_RareItemMsgLabel.text			= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_BTN_CHECK_BOX_NO_RARE   ];	

		m_RareItemDescMsgLabel.text		= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_TXT_NPC_RARE_ITEM_EXCEPT_DESC];	

		//売却オプション
		m_SellOptionTitleLabel.text 	= m_Manager.m_TextDict[ (int)StringTable.GENERAL_NPC.MLT_TXT_SELL_OPTION_TITLE ];	


		//オプション -- check box
		LoadCheckBoxOption();

		// NpcHelpBook設定.
		SetHelpBookElement();
	}
	#endregion

	#region Public functions.
	/// <summary>
	/// Dispatches on the clicked object's name, so renaming a button in the scene silently disables
	/// it.
	/// </summary>
	public override void OnChildClick( GameObject _component )
	{
		if( IsEnd )
		{
			return;
		}

		string	tmp_ObjName = _component.name;

		if( tmp_ObjName == "BuySlctButton" )
		{
			m_Select = eSelect.Buy;
		}
		else if( tmp_ObjName == "SellSlctButton" )
		{
			// Sell copies all four option states to the manager, while Bulk Sale copies only the
			// two exclusion options.
			m_Manager.IsNoDetailCheck    = m_DetCheck.isChecked;
			m_Manager.IsCntCheck         = m_CntCheck.isChecked;
			m_Manager.IsNoUpgradeItemCheck = m_EQItemCheck.isChecked;
			m_Manager.IsNoRareItemCheck  = m_RareItemCheck.isChecked;
			m_Select = eSelect.Sell;
		}
		else if( tmp_ObjName == "BulkSaleButton" )
		{
			m_Manager.IsNoUpgradeItemCheck = m_EQItemCheck.isChecked;
			m_Manager.IsNoRareItemCheck  = m_RareItemCheck.isChecked;
			m_Select = eSelect.BulkSale;
		}
		else if( tmp_ObjName == "CloseSlctButton" )
		{
			m_Select = eSelect.Close;
		}
		else if( tmp_ObjName == "HelpBookButton" )
		{
			// The help button sets no selection, so the window stays open.
			OnClickHelpBook();
		}
	}

	/// <summary>
	/// ManagerをSetする by SHOPWINDOW MANAGER..
	/// </summary>
	public void SetManager( ShopWindowManager _manager )
	{
		m_Manager = _manager;
	}

	/// <summary>
	/// Maps the NPC type to a tips window type, looks that up in contentInviteData, and if the
	/// entry exists and is enabled, resolves its help_book_id to a help book element.
	/// </summary>
	private void SetHelpBookElement()
	{
		var		npcType	= m_Manager.NpcType;

		UiWindowNameEnum uiType;

		if( npcType == NPCType.NPC_ITEMYASAN ) //アイテム屋ならTipsTop
		{
			uiType = UiWindowNameEnum.TipsTop;
		}
		else if( npcType == NPCType.NPC_BUGU ) //防具屋ならTipsEquip
		{
			uiType = UiWindowNameEnum.TipsEquip;
		}
		else if( npcType == NPCType.NPC_DOUGUYASAN ) //道具屋ならTipsItem
		{
			uiType = UiWindowNameEnum.TipsItem;
		}
		else
		{
			// For any other NPC type the lookup is skipped, so m_helpBookElement stays null.
			m_helpBookButton.SetActive( false );
			return;
		}

		var		contentInviteData	= GlobalResources.GLOBAL_RESOURCES.contentInviteData;
		var		contentInviteElement	= contentInviteData.Find( uiType );

		if( contentInviteElement.HasValue )
		{
			var		contentInviteBody	= contentInviteElement.Value;

			if( contentInviteBody.isEnable )
			{
				m_helpBookElement	= GlobalResources.GLOBAL_RESOURCES.helpBookData.find( contentInviteBody.help_book_id );
			}
		}

		// When nothing is found the button is left as it is here; Boot hides it.
		if( m_helpBookElement != null )
		{
			m_helpBookButton.SetActive( true );
		}
	}

	/// <summary>
	/// ウィンドウ開始前初期化処理.
	/// </summary>
	public void Boot()
	{
		// Reactivating recursively turns the help button back on, so it is hidden again below when
		// there is no help book.
		CommonUtilBase.SetActiveRecursively( this.gameObject, true );
		m_Select = eSelect.Invalid;
		if( m_helpBookElement == null )
		{
			m_helpBookButton.SetActive( false );
		}
	}
	/// <summary>
	/// ウィンドウ終了処理.
	/// </summary>
	public void End()
	{
		CommonUtilBase.SetActiveRecursively( this.gameObject, false );
	}

	/// <summary>
	/// バックキー.
	/// </summary>
	public override void OnBackKey()
	{
		// Unlike OnChildClick, this does not check IsEnd, so it replaces an earlier choice with
		// Close.
		m_Select = eSelect.Close;
	}

	void OnClickHelpBook()
	{
		if( m_helpBookElement == null )
		{
			return;
		}

		// Hides this panel while the help content is open; the callback reactivates it whatever
		// result it receives.
		gameObject.SetActive( false );
		HelpContentExec.Create( (bool res) => {
			gameObject.SetActive( true );
		}, m_helpBookElement );
	}
	#endregion

	#region Private functions.
	/// <summary>
	/// フォーカスコンポーネント構築.
	/// </summary>
	private void SetFocus()
	{
		// インスタンス化.
		UIFocusableComponent tmpFocus = UIFocusableComponent.CreateAndSetFocus(	GetFocusObjList().ToArray()
																					, UIFocusableComponent.OperationMode.VERTICAL
																					, this.gameObject );
		// リンク設定
		tmpFocus.AddItemLinkElem( new UIFocusableItemLinkElem( m_BuyLabel.transform.parent.gameObject
																, null
																, null
																, m_DetCheck.gameObject
																, null ) );

		// Each link names an item and a neighbour in its fourth or fifth slot. The buy button and
		// the detail checkbox point to each other. The sell button points to the equipped-item
		// checkbox, and both that checkbox and the rarity checkbox point back to the sell button.
		tmpFocus.AddItemLinkElem( new UIFocusableItemLinkElem( m_DetCheck.gameObject
																, null
																, null
																, null
																, m_BuyLabel.transform.parent.gameObject ) );

		tmpFocus.AddItemLinkElem( new UIFocusableItemLinkElem( m_SellLabel.transform.parent.gameObject
																, null
																, null
																, m_EQItemCheck.gameObject
																, null ) );

		tmpFocus.AddItemLinkElem( new UIFocusableItemLinkElem( m_EQItemCheck.gameObject
																, null
																, null
																, null
																, m_SellLabel.transform.parent.gameObject ) );

		tmpFocus.AddItemLinkElem( new UIFocusableItemLinkElem( m_RareItemCheck.gameObject
																, null
																, null
																, null
																, m_SellLabel.transform.parent.gameObject ) );
	}

	/// <summary>
	/// Builds the vertical focus order: buy, sell, the optional bulk sale button, close, then the
	/// four checkboxes. It runs from Awake, so these serialized references must already be
	/// assigned.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject>	time_fcs_list = new List<GameObject>();

		// 登録.
		time_fcs_list.Add( m_BuyLabel.transform.parent.gameObject );
		time_fcs_list.Add( m_SellLabel.transform.parent.gameObject );
	
		if( m_BulkSaleButton != null )
		{
			time_fcs_list.Add( m_BulkSaleButton );
		}
	
		time_fcs_list.Add( m_CloseLabel.transform.parent.gameObject );
		time_fcs_list.Add( m_DetCheck.gameObject );
		time_fcs_list.Add( m_CntCheck.gameObject );
		time_fcs_list.Add( m_EQItemCheck.gameObject );
		time_fcs_list.Add( m_RareItemCheck.gameObject );

		return time_fcs_list;
	}

	/// <summary>
	/// When a key is absent, detail, equipped-item and rarity default to checked (default 1). The
	/// count option uses GetInt's default of 0, so it starts unchecked.
	/// </summary>
	private void LoadCheckBoxOption()
	{
		///<summary>
		/// クリック時の挙動:詳細確認ウインドウ表示のオンオフ
		///</summary>
		m_DetCheck.isChecked = PlayerPrefs.GetInt( SHOP_OP_ITEM_DETAIL, 1 ) == 1;


		///<summary>
		/// クリック時の挙動:売却個数を選択個数を表示or非表示
		///</summary>
		m_CntCheck.isChecked = PlayerPrefs.GetInt( SHOP_OP_EACH_SELECT ) == 1;

		///<summary>
		/// 一括売却時、表示:装備中のアイテムを売却候補表示or非表示
		///</summary>
		m_EQItemCheck.isChecked = PlayerPrefs.GetInt( SHOP_OP_NO_UPGRADE, 1 ) == 1;

		///<summary>
		/// 一括売却時、表示:レアリティの高いアイテムを売却候補表示or非表示
		///</summary>
		m_RareItemCheck.isChecked = PlayerPrefs.GetInt( SHOP_OP_NO_RARE, 1 ) == 1;
	}

	/// <summary>
	/// 詳細確認ウインドウ表示の checkboxが押下された時、売却個数を選択個数を表示or非表示のCheckBoxに影響
	/// </summary>
	void OnDetActivate()
	{
		// While the detail checkbox is on, the count checkbox is clickable with a white label and
		// a red check mark. When it is off, the collider is disabled and both are grayed, but the
		// count checkbox keeps its checked value.
		if( m_DetCheck.isChecked )
		{
			//売却個数を選択個数を表示or非表示 
			m_CntLabel.color =  Color.white;

			//売却個数を選択の UICheckboxの切り替え
			m_CntCheck.GetComponent< Collider >().enabled = true;
			m_CntCheck.checkSprite.color = Color.red;
		}
		//詳細確認ウインドウを表示していない場合
		else
		{
			//売却個数を選択個数を表示or非表示 off
			m_CntLabel.color = Color.gray;

			//売却個数を選択の UICheckboxの切り替え
			m_CntCheck.GetComponent< Collider >().enabled = false;
			m_CntCheck.checkSprite.color = Color.gray;
		}

		// Shows the check mark only when the count option is checked, whichever branch ran, so a
		// grayed box still displays a value set earlier.
		m_CntCheck.checkSprite.alpha = m_CntCheck.isChecked ? 1.0f : 0.0f;		//OFFでも 既にONになっていいたら、元に戻す
	}

	/// <summary>
	/// Stores each option as 1 or 0; LoadCheckBoxOption reads these back on the next Start.
	/// </summary>
	void OnDestroy()
	{
		PlayerPrefs.SetInt( SHOP_OP_ITEM_DETAIL, m_DetCheck.isChecked ? 1 : 0 );
		PlayerPrefs.SetInt( SHOP_OP_EACH_SELECT, m_CntCheck.isChecked ? 1 : 0 );
		PlayerPrefs.SetInt( SHOP_OP_NO_UPGRADE,  m_EQItemCheck.isChecked ? 1 : 0 );
		PlayerPrefs.SetInt( SHOP_OP_NO_RARE,     m_RareItemCheck.isChecked ? 1 : 0 );
	}
	#endregion
}
