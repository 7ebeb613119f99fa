/*
 * Lets the player choose how many of one shop item to buy, shows the running total, and carries
 * out the purchase. The owning manager is passed in through SetManeger, then Boot shows the window
 * and the Init coroutine loads one item and sets the count limits, preview buttons and
 * description. The count changes by single clicks (PushUp/PushDown), by holding a button
 * (OnChildPress arms m_isPush, and Update drives CalcPushTime and ItemCountChange), or by typed
 * input clamped in OnSubmit. The OK click starts PushOK, which runs the confirmation popup, the
 * server purchase and the result dialog while m_IsBuyWait blocks further count and OK clicks.
 * Every frame Update rewrites the count and price labels from m_NowCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Start and the price/money labels read m_Mane.m_TextDict, so SetManeger must be called before
/// Start runs and before any label update.
/// </summary>
public class ShopBuyCountInputWindow : UiPanelControl {
	private const int WEAK_TYPE = 1;
	// カウントアップダウンの毎秒ごと速度
	public const float COUNT_INTERVAL_TIME_NORMAL 	= 0.25f;
	/// <summary>
	/// Seconds between repeated steps while a count button is held; after the hold passes
	/// m_ChangeSpeedUpTime the fast value is used, so a step comes about every 0.05 s instead of
	/// every 0.25 s.
	/// </summary>
	public const float COUNT_INTERVAL_TIME_FAST 	= 0.05f;
	//---------------------------------------------------
	// インスペクター設定
	[SerializeField]
	private DispItemBarBase	m_DispBar;
	[SerializeField]
	private GameObject		m_KeyInput;
	[SerializeField]
	private GameObject		m_DescriptionLabel;
	[SerializeField]
	private GameObject		m_InputLabel;
	[SerializeField]
	private GameObject		m_PriceLabel;
	[SerializeField]
	private GameObject		m_MoneyLabel;
	[SerializeField]
	private GameObject		m_UpButton;
	[SerializeField]
	private GameObject		m_DownButton;
	[SerializeField]
	private GameObject		m_OkButton;
	[SerializeField]
	private UIScrollBar		m_ScrollBar;
	[SerializeField]
	private GameObject		m_DragObject;
	[SerializeField]
	private GameObject		m_AvatarPreviewBg;
	[SerializeField]
	private UILabel			m_TitleLabel;
	[SerializeField]
	private UILabel			m_OkButtonLabel;
	[SerializeField]
	private UILabel			m_TotalPriceNameLabel;
	[SerializeField]
	private UILabel			m_MoneyNameLabel;
	[SerializeField]
	private BoxCollider		m_ButtonDisableCollision;
	[SerializeField]
	private GameObject		m_DetailRoot;
	[SerializeField]
	private GameObject		m_AvatarPreviewRoot;
	[SerializeField]
	private UILabel			m_DetailButtonLabel;
	[SerializeField]
	private UILabel			m_PreviewButtonLabel;
	[SerializeField]
	private UILabel			m_NoEquipMsgLabel;
	[SerializeField]
	private GameObject		m_DetailButton;
	[SerializeField]
	private GameObject		m_PreviewButton;
	//---------------------------------------------------
	// クラス変数
	private UILabel				m_ItemCountLabel;
	private ShopWindowManager	m_Mane;
	
	private ItemElement			m_ItemInfo;
	
	/// <summary>
	/// Set only by SetMoneyLabel and read by Init to compute m_MaxBuyCount, so the money must be
	/// set before Init for the cap to match it.
	/// </summary>
	private int					m_MyMoney;
	
	/// <summary>
	/// Kept at 1 or more by every path that changes it; it is the quantity both shown and sent to
	/// the server.
	/// </summary>
	private int					m_NowCount;
	private int					m_MaxCount;
	/// <summary>
	/// Always recomputed by UpdatePriceLabel as m_NowCount * m_Price.
	/// </summary>
	private int					m_NowPrice;
	private int					m_Price;
	// 今持ってるお金で何個買えるか
	private int					m_MaxBuyCount;
	
	/// <summary>
	/// The shop entry from Init; its m_ItemNo is the number sent to BuyItemStart.
	/// </summary>
	private ShopItemBar.SHOP_ITEM m_Item;
	private String 				m_ItemEffectText;
	//---------------------------------------------------
	// クラス変数(カウント用)
	private float 				m_PushDeltaTime;		// 押下継続しているカウント
	private float 				m_PushStartDeltaTime;	// スピードアップする時間カウント
	private float 				m_CountIntervalTime;	// 押下継続してる時間の加算間隔
	private float 				m_ChangeSpeedUpTime;	// カウントアップスピードアップする時間判定
	private float				m_TargetStartPosY;		// 説明文の座標
	private bool 				m_isPush = false;		// プッシュフラグ
	private BUTTON_KIND			m_ButtonKind;			// ボタン種別保持
	private enum BUTTON_KIND
	{
		UP,
		DOWN,
	}
	//---------------------------------------------------
	// クラス変数(スクロールバー用)
	private float 	m_ScrollRaito;
	private string	m_Description;
	/// <summary>
	/// True while PushOK or MaxStackAlart is running; OnChildClick ignores the OK, up and down
	/// buttons while it is set.
	/// </summary>
	private bool	m_IsBuyWait = false;
	//---------------------------------------------------
	// クラス変数(アバター着せ替え用)
	[SerializeField]
	private GameObject		m_AvatarPreviewObject;
	[SerializeField]
	private AvatarPreview	m_AvatarPreview;
	[SerializeField]
	private Camera			m_PrevCamera;
	/// <summary>
	/// Remembers whether the preview was last shown, so Init reopens it for the next item when that
	/// item can be previewed.
	/// </summary>
	private	bool			m_IsShowAvatarPreview = false;
	/// <summary>
	/// True for items whose count cannot be chosen; it makes ShowAvatarPreview deactivate the
	/// up/down buttons, disables the key-input collider, and makes ButtonOff/ButtonOn skip the
	/// count controls.
	/// </summary>
	private bool 			isEquipment = true;

	// フォーカスコンポーネント
	private UIFocusableComponent m_FocusCom;

	public bool IsBuyWait() {
		return m_IsBuyWait;
	}

	/// <summary>
	/// ウィンドウを表示する
	/// </summary>
	public void Boot()
	{
		// The whole hierarchy is activated first, then the detail and preview buttons are hidden
		// again; Init turns them back on only for items that can be previewed.
		CommonUtilBase.SetActiveRecursively( gameObject, true );
		
		SetButtonDisableCollision( false );

		CommonUtilBase.SetActiveRecursively( m_DetailButton, false );
		CommonUtilBase.SetActiveRecursively( m_PreviewButton, false );

		ShowAvatarPreview( false );

		m_NoEquipMsgLabel.enabled = false;
	}
	
	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void End()
	{
		// Clearing m_isPush and re-enabling both colliders undoes any hold that was in progress,
		// so a reopened window does not keep counting or keep one button untouchable.
		ShowAvatarPreview( false );
		CommonUtilBase.SetActiveRecursively( gameObject, false );
		
		m_isPush = false;
		m_DownButton.GetComponent<BoxCollider>().enabled = true;
		m_UpButton.GetComponent<BoxCollider>().enabled = true;
	}
	
	/// <summary>
	/// 表示を初期化する
	/// </summary>
	public void Reset()
	{
		// A null m_ItemInfo makes Update hide the OK button until Init loads a new item.
		m_ItemInfo = null;
		m_Description		= string.Empty;
		m_NowCount = 1;
		m_TitleLabel.text = string.Empty;
		
		m_DispBar.NameLabel.text = string.Empty;
		
		m_KeyInput.transform.Find( "01_InputCheck" ).GetComponent<UILabel>().text = "1";
		
		UpdatePriceLabel();
		m_DescriptionLabel.GetComponent<UILabel>().text = string.Empty;
		m_DispBar.ItemNone();
		m_DispBar.ParamLabel.text = string.Empty;
		m_Price = 0;
	}
	
	/// <summary>
	/// Awaked this instance.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_isPush				= false;
		m_NowCount 						= 1;
		// Default cap only; Init replaces it with the item's maxStack.
		m_MaxCount 						= 99;
		m_ChangeSpeedUpTime 			= 5.0f;
		m_CountIntervalTime 			= COUNT_INTERVAL_TIME_NORMAL;
		m_MaxBuyCount 					= 0;
		m_ItemCountLabel				= m_InputLabel.GetComponent<UILabel>();
		m_ButtonKind 					= BUTTON_KIND.UP;
		m_PushDeltaTime					= 0.0f;
		m_PushStartDeltaTime			= 0.0f;
		// The description label's starting height, which Init restores before each new item's text
		// is laid out.
		m_TargetStartPosY				= m_DescriptionLabel.transform.localPosition.y;
		
		// フォーカスをセットする
		SetFocus();
	}

	void OnDestroy()
	{
		// The preview object is either assigned in the inspector or created in Start; its preview
		// is stopped before the object is destroyed.
		if(m_AvatarPreviewObject != null)
		{
			m_AvatarPreview.PreviewEnd();
			m_AvatarPreview = null;
			Destroy( m_AvatarPreviewObject );
		}
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// Fixed labels are filled from the manager's text dictionary, which is why m_Mane must
		// already be set here.
		m_OkButtonLabel.text			= m_Mane.m_TextDict[13];
		m_TotalPriceNameLabel.text		= m_Mane.m_TextDict[31];
		m_MoneyNameLabel.text			= m_Mane.m_TextDict[16];
		
		// 詳細ボタン系
		m_DetailButtonLabel.text		= m_Mane.m_TextDict[70];
		m_PreviewButtonLabel.text		= m_Mane.m_TextDict[71];
		m_NoEquipMsgLabel.text			= m_Mane.m_TextDict[80];

		//ボタンの当たり判定設定
		m_DownButton.AddComponent<UiComponentControl>().panelControll = this;
		// Each interactive control gets a UiComponentControl whose panelControll points back at
		// this panel.
		m_UpButton.AddComponent<UiComponentControl>().panelControll = this;
		m_DragObject.AddComponent<UiComponentControl>().panelControll = this;
		m_AvatarPreviewBg.AddComponent<UiComponentControl>().panelControll = this;
		m_OkButton.AddComponent<UiComponentControl>().panelControll = this;
		m_ScrollBar.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		
		// The preview prefab is loaded and instantiated only when none was assigned, and this
		// instance owns it until OnDestroy.
		if(m_AvatarPreviewObject == null)
		{
			m_AvatarPreviewObject = Resources.Load( "Common/NGUI_UEM_PREVIEW_AVATAR" ) as GameObject;
			m_AvatarPreviewObject = (GameObject)Instantiate( m_AvatarPreviewObject );
			m_AvatarPreview = m_AvatarPreviewObject.GetComponent<AvatarPreview>();
		}

		ShowAvatarPreview( false );
	}
	
	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{
		// The OK button is visible only while an item is loaded.
		CommonUtilBase.SetActiveRecursively( m_OkButton, m_ItemInfo != null );
		
		// Steps the count while a button is held; the labels below then show the result in the
		// same frame.
		CalcPushTime();
		
		m_ItemCountLabel.text = m_NowCount.ToString();

		UpdatePriceLabel();
	}

	/// <summary>
	/// Sets the visible count chenge button.
	/// </summary>
	void SetVisibleCountChengeButton()
	{
		// A maxStack of 1 hides both buttons; otherwise up is shown only if one more is within
		// both caps and down only above 1. Example: m_MaxCount 99, m_MaxBuyCount 3, m_NowCount 3
		// gives 4 > 3, so up is hidden and down is shown.
		if ( m_MaxCount == 1 )
		{
			CommonUtilBase.SetActiveRecursively( m_UpButton, false );
			CommonUtilBase.SetActiveRecursively( m_DownButton, false );
			return;
		}
		
		bool	up_able = isCanCountUp();
		CommonUtilBase.SetActiveRecursively( m_UpButton, up_able );
		
		bool down_able = ( m_NowCount>1 );
		CommonUtilBase.SetActiveRecursively( m_DownButton, down_able );
	}
	
	/// <summary>
	/// Determines if is can count up.
	/// </summary>
	/// <returns>The can count up.</returns>
	private bool isCanCountUp()
	{
		// One more unit must fit under the stack limit and under the affordable count.
		return ( m_NowCount < m_MaxCount && !( isOverPriceToMyMoney( (m_NowCount + 1 ) ) ) );
	}
	
	/// <summary>
	/// Determines if is over price to my money the specified count.
	/// </summary>
	/// <returns><c>true</c> if is over price to my money the specified count; otherwise, <c>false</c>.</returns>
	/// <param name="count">Count.</param>
	private bool isOverPriceToMyMoney( int count )
	{
		// Compares against the affordable count worked out in Init rather than recomputing a
		// price.
		return count > m_MaxBuyCount;
	}
	
	/// <summary>
	/// Caluculate push time.
	/// </summary>
	void CalcPushTime()
	{
		// Two timers run while a button is held: m_PushDeltaTime triggers one step each time it
		// passes the interval and then restarts from zero, and m_PushStartDeltaTime measures the
		// whole hold to switch to the fast interval. At about 60 frames per second, the 16th frame
		// passes 0.25 s and steps; any time left over is dropped.
		if ( !m_isPush )
		{
			return;
		}
		
		m_PushDeltaTime += Time.deltaTime;
		m_PushStartDeltaTime += Time.deltaTime;

		if ( m_CountIntervalTime < m_PushDeltaTime )
		{
			// カウントを操作
			ItemCountChange();
			m_PushDeltaTime = 0.0f;
		}

		if ( m_ChangeSpeedUpTime < m_PushStartDeltaTime )
		{
			// The interval stays fast until PushUp, PushDown or a new press sets it back to
			// normal.
			m_CountIntervalTime = COUNT_INTERVAL_TIME_FAST;
		}
	}
	
	
	/// <summary>
	/// Items the count change.
	/// </summary>
	void ItemCountChange()
	{
		// Uses the same bounds as PushUp and PushDown, so holding never goes past either cap or
		// below 1.
		if ( m_ButtonKind == BUTTON_KIND.UP )
		{
			if ( isCanCountUp() )
			{
				m_NowCount++;
			}
		}
		else
		{
			if ( m_NowCount > 1 )
			{
				m_NowCount--;
			}
		}
		
		UpdatePriceLabel();
		
		// Re-enables the collider OnChildPress disabled on the other button;
		// SetVisibleCountChengeButton then hides whichever button has reached its bound.
		m_DownButton.GetComponent<BoxCollider>().enabled	= true;
		m_UpButton.GetComponent<BoxCollider>().enabled		= true;
		
		SetVisibleCountChengeButton();
	}
	
	/// <summary>
	/// Shows the avatar preview.
	/// </summary>
	/// <param name="_show">If set to <c>true</c> show.</param>
	void ShowAvatarPreview(bool _show)
	{
		// Detail and preview roots are shown one at a time.
		CommonUtilBase.SetActiveRecursively( m_DetailRoot, !_show );
		CommonUtilBase.SetActiveRecursively( m_AvatarPreviewRoot, _show );

		// For equipment the count buttons are deactivated on every call, whether the preview is
		// opened or closed.
		if (isEquipment)
		{
			m_UpButton.SetActive(false);
			m_DownButton.SetActive(false);
		}

		if(_show)
		{
			if(m_ItemInfo != null && m_AvatarPreview != null)
			{
				// Ending before starting makes each show restart the preview with the current
				// item.
				m_AvatarPreview.PreviewEnd();
				m_AvatarPreview.PreviewStart( m_ItemInfo );
			
				// The preview camera is placed from the window's position plus the background's
				// position, and sized by the background's scale.
				CommonUtil.SetPreviewCameraSetting(m_PrevCamera, gameObject.transform.localPosition + m_AvatarPreviewBg.transform.localPosition, m_AvatarPreviewBg.transform.localScale);
			}
		}
		else
		{
			if(m_AvatarPreview != null)
			{
				m_AvatarPreview.PreviewEnd();
			}
		}

		m_IsShowAvatarPreview = _show;
	}
	
	
	/// <summary>
	/// Updates the price label.
	/// </summary>
	void UpdatePriceLabel()
	{
		// Example: 3 units at a unit price of 150 give 450, followed by a currency suffix that
		// depends on whether the current world is a WvW server.
		m_NowPrice = ( m_NowCount * m_Price );
		
		string buf;
		if( GameConstants.IsWvWServer( ServerInfo.currentServerInfo.worldNo ) )
		{
			buf = m_Mane.m_TextDict[140];
		}
		else
		{
			buf = m_Mane.m_TextDict[33];
		}

		m_PriceLabel.GetComponent<UILabel>().text = CommonUtil.GetTextOfMoneyAmount(m_NowPrice, false) + buf;
	}

	/// <summary>
	/// 銭表示を変更する
	/// </summary>
	/// <param name="_money"> 表示金額 </param>
	public void SetMoneyLabel( int _money )
	{
		string buf;
		if( GameConstants.IsWvWServer( ServerInfo.currentServerInfo.worldNo ) )
		{
			buf = m_Mane.m_TextDict[140];
		}
		else
		{
			buf = m_Mane.m_TextDict[33];
		}

		// Only the label and m_MyMoney change here; m_MaxBuyCount keeps its value until the next
		// Init.
		m_MoneyLabel.GetComponent<UILabel>().text = CommonUtil.GetTextOfMoneyAmount( _money, false ) + buf;
		m_MyMoney = _money;
	}

	/// <summary>
	/// デフォルトボタンタッチ不能コリジョンの設定
	/// </summary>
	/// <param name="_enable"> フラグ </param>
	private void SetButtonDisableCollision( bool _enable )
	{
		m_ButtonDisableCollision.enabled = _enable;
		if( _enable )
		{
			// When enabled, the blocker is sized to 1.5 times the UI root in width and height and
			// moved on z so that it covers the whole screen.
			m_ButtonDisableCollision.size = new Vector3( GameSystemBase.UIRootWidth*1.5f, GameSystemBase.UIRootHeight*1.5f, 1.0f );
			m_ButtonDisableCollision.center = new Vector3( 0.0f, 0.0f, -8.0f );
		}
	}

	public override void OnChildClick( GameObject component )
	{
		// Controls are told apart by object name. The OK button is also refused when the main buy
		// menu has ended or no item is loaded; the preview toggles work even while m_IsBuyWait is
		// set.
		string	componentname	= component.name;
		if ( componentname == null )
			return;
		
		// ok
		if( componentname == "btn_Yes" )
		{
			if( m_IsBuyWait )
				return;

			if ( m_Mane.MainBuyMenu.IsEnd )
				return;

			if ( m_ItemInfo == null )
				return;

			StartCoroutine( PushOK() );
		}
		else if( componentname == "btn_upper" )
		{
			if( m_IsBuyWait )
				return;

			PushUp();
		}
		else if( componentname == "btn_below" )
		{
			if( m_IsBuyWait )
				return;
			PushDown();
		}
		// プレビュー等から戻る
		else if( componentname == "Button_AvatarPreview" )
		{
			ShowAvatarPreview( false );
		}
		// プレビュー
		else if( componentname == "Button_Texture" )
		{
			ShowAvatarPreview( true );
		}
	}

	/// <summary>
	/// Shows a modal notice while the manager's buttons are off and the avatar model is hidden; it
	/// loops until the notice's object goes inactive, then destroys it and restores both.
	/// </summary>
	private IEnumerator MaxStackAlart()
	{
		string				alertString = m_Mane.m_TextDict[36];
		string				alertMessage = m_Mane.m_TextDict[37];

		m_IsBuyWait = true;

		GameObject go = CommonApi.CreateUi( "ShopWindowComponent", "NGUI_OK_WINDOW" );
		OKWindow ok = go.AddComponent<OKWindow>();
		ok.SetText( alertString, alertMessage );
		ok.SetButtonText(m_Mane.m_TextDict[15]);
		ok.SetModal();
		m_Mane.AllButtonOnOff( false );
		m_AvatarPreview.ModelDisp = false;
		while( go.activeSelf )
		{
			yield return null;
		}
		GameObject.DestroyImmediate( go );
		m_Mane.AllButtonOnOff( true );
		m_IsBuyWait = false;
		m_AvatarPreview.ModelDisp = true;
	}

	/// <summary>
	/// Purchase sequence: lock input, ask for confirmation, call the server, show the result, then
	/// return the manager to its main view. Every exit path clears m_IsBuyWait and undoes ButtonOff
	/// and the blocker.
	/// </summary>
	private IEnumerator PushOK()
	{
		string				es;
		StStallBuyConfirmWindow		popup		= null;
		string		alertString = m_Mane.m_TextDict[36];
		string		message;

		GameObject go = null;
		bool confirmed = false;
		OKWindow ok = null;
		ServerApiResult result = default(ServerApiResult);

		m_IsBuyWait = true;
		ButtonOff();
		SetButtonDisableCollision( true );

		// Same currency suffix choice as UpdatePriceLabel, appended to the total shown in the
		// popup.
		if( GameConstants.IsWvWServer( ServerInfo.currentServerInfo.worldNo ) )
		{
			es = m_Mane.m_TextDict[140];
		}
		else
		{
			es = m_Mane.m_TextDict[33];
		}

		// 購入確認
		popup = CommonApi.CreateUi( GameConstants.UI_ROOT_PATH, "ShopWindowComponent/NGUI_BUYCONFIRM_WINDOW_0",false)
			.GetComponent<StStallBuyConfirmWindow>();
		// The callback sets confirmed, which stays false if the popup closes without calling it; that
		// is treated as a cancel.
		popup.Init( delegate(bool isYes) { confirmed = isYes;}, 
			        m_ItemInfo,
				    m_ItemInfo.jpName,
					(m_ItemInfo.buyPrice*m_NowCount).ToString()+es,
				    m_ItemEffectText,
					m_NowCount.ToString(),
					m_ItemInfo.iconPath,
				    m_DispBar.IconWaku.spriteName,
					m_DispBar.CommonParts.ItemRank,
					0
					);

		// For item kind 2 the popup's bar also gets slot icons from slot_cap.
		if(m_ItemInfo.itemKind == 2)
		{
			popup.DispBar.CommonParts.SetSlotIcon(m_ItemInfo.slot_cap, 0);
		}

		m_AvatarPreview.ModelDisp = false;
		// Relies on Unity's object truth test: the loop ends once the popup component has been
		// destroyed.
		while( popup )
		{
			yield return null;
		}
		m_AvatarPreview.ModelDisp = true;

		if ( !confirmed )
		{
			m_IsBuyWait = false;
			ButtonOn();
			SetButtonDisableCollision( false );
			yield break;
		}

		CommonUtil.CreateConnectDialog();
		// The connect dialog covers the server call; result is filled in only through the
		// callback.
		yield return CommonApi.BuyItemStart( delegate(ServerApiResult obj) { result = obj;}, m_Item.m_ItemNo, m_NowCount );
		CommonUtil.DeleteConnectDialog();

		go = CommonApi.CreateUi( "ShopWindowComponent", "NGUI_SYSTEMCONNECT_WINDOW" );
		ok	= go.AddComponent<OKWindow>();
		ok.SetButtonText(m_Mane.m_TextDict[15]);

		switch ( result )
		{
		case ServerApiResult.Success:
			UISoundManager.PlaySound( UISoundManager.SoundType.Buy );
			message = string.Format( "", m_ItemInfo.jpName + "" + m_NowCount + "", m_Mane.m_TextDict[38] );
			ok.SetText( alertString, message );

			// On success the quest panel receives the bought item number and count before its text
			// is refreshed.
			QuestInfoPanelManager.Instance.SetTargetItemInfo(m_ItemInfo.itemNo, m_NowCount);
			QuestInfoPanelManager.Instance.UpdateLabelText();

			// 道具のショートカットボタンを更新する。
			if ( m_ItemInfo.itemKind == 1 )
			{
				// For item kind 1 the shortcut update is awaited before the loop that waits for
				// the dialog to close.
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(m_ItemInfo.itemNo);
			}
			break;
		case ServerApiResult.ErrorPermission:
			ok.SetText( alertString, m_Mane.m_TextDict[39] );
			break;
		case ServerApiResult.ErrorSoldBillingShopCategoryLimitOfGachaItem:
			ok.SetText( alertString, m_Mane.m_TextDict[39] );
			break;
		case ServerApiResult.ErrorSoldBillingShopCategoryLimitOfTotalItemAtOneTime:
			ok.SetText( alertString, m_Mane.m_TextDict[40] );
			break;
		case ServerApiResult.ErrorSoldBillingShopCategoryLimitOfTotalItemTillMidnight:
			ok.SetText( alertString, m_Mane.m_TextDict[41] );
			break;
		case ServerApiResult.ErrorSoldBillingShopCategoryLimitOfTotalItemTillNextMonday:
			ok.SetText( alertString, m_Mane.m_TextDict[42] );
			break;
		default:
			ok.SetText( alertString, StringTable.SystemUI1 );
			break;
		}
		
		// Waits until the result dialog's object becomes inactive before destroying it.
		while( go.activeSelf )
		{
			yield return null;
		}

		DestroyImmediate( go );

		// Runs after every result, success or error, so the window always hands control back to
		// the main view.
		m_Mane.ChangeToMain( true, true );
		m_AvatarPreview.ModelDisp = true;
		m_isPush = false;
		
		m_IsBuyWait = false;
		ButtonOn();
		SetButtonDisableCollision( false );
	}
	
	/// <summary>
	/// Pushs the up.
	/// </summary>
	void PushUp()
	{
		// Restarting both timers means a hold that follows this click waits a full normal interval
		// before its first repeat.
		m_PushDeltaTime 		= 0.0f;
		m_PushStartDeltaTime	= 0.0f;
		
		if ( isCanCountUp() ) // 上が押下できる時
		{
			m_NowCount++;
		}
		
		UpdatePriceLabel();
		
		m_CountIntervalTime	= COUNT_INTERVAL_TIME_NORMAL;
		
		// Records the direction so an active hold keeps stepping the same way.
		m_ButtonKind	= BUTTON_KIND.UP;
		SetVisibleCountChengeButton();
	}
	
	/// <summary>
	/// Pushs the down.
	/// </summary>
	void PushDown()
	{
		m_PushDeltaTime			= 0.0f;
		m_PushStartDeltaTime	= 0.0f;
		
		// Same as m_NowCount > 1, so the count never drops below 1.
		if ( 0 < m_NowCount - 1 ) // 下が押下できる時
		{
			m_NowCount--;
		}
		
		UpdatePriceLabel();
		
		m_CountIntervalTime		= COUNT_INTERVAL_TIME_NORMAL;
		
		m_ButtonKind			= BUTTON_KIND.DOWN;
		SetVisibleCountChengeButton();
		
	}
	
	/// <summary>
	/// Raises the child press event.
	/// </summary>
	/// <param name="component">Component.</param>
	/// <param name="isPressed">If set to <c>true</c> is pressed.</param>
	public override void OnChildPress ( GameObject component, bool isPressed )
	{
		// A press starts a hold in one direction and disables the opposite button's collider, so
		// only one direction can be held; the release stops the hold and re-enables that collider.
		string	componentname	= component.name;
		if ( componentname == null )
			return;
		
		if ( componentname == "btn_upper" )
		{
			if ( isPressed )
			{
				m_PushDeltaTime 		= 0.0f;
				m_PushStartDeltaTime	= 0.0f;
				m_CountIntervalTime		= COUNT_INTERVAL_TIME_NORMAL;
				
				m_isPush 			= isPressed;
				m_ButtonKind		= BUTTON_KIND.UP;
				m_DownButton.GetComponent<BoxCollider>().enabled	= false;
			}
			else
			{
				m_isPush 			= isPressed;
				m_DownButton.GetComponent<BoxCollider>().enabled	= true;
			}
		}
		else if ( componentname == "btn_below" )
		{
			if ( isPressed )
			{
				m_PushDeltaTime 		= 0.0f;
				m_PushStartDeltaTime	= 0.0f;
				m_CountIntervalTime		= COUNT_INTERVAL_TIME_NORMAL;
				
				m_isPush 			= isPressed;
				m_ButtonKind		= BUTTON_KIND.DOWN;
				m_UpButton.GetComponent<BoxCollider>().enabled		= false;
			}
			else
			{
				m_isPush 			= isPressed;
				m_UpButton.GetComponent<BoxCollider>().enabled		= true;
			}
		}
	}
	
	/// <summary>
	/// Sets the maneger.
	/// </summary>
	/// <param name="in_Mane">Properties.</param>
	public void SetManeger( ShopWindowManager in_Mane )
	{
		// Must be called before Start, which reads the manager's text dictionary.
		m_Mane = in_Mane;
	}
	
	
	/// <summary>
	/// Init the specified in_item.
	/// </summary>
	/// <param name="in_item">In_item.</param>
	public IEnumerator Init( ShopItemBar.SHOP_ITEM in_item, string effect_text, Action dst)
	{
		// 説明文の位置を戻す
		Vector3 descPos = m_DescriptionLabel.transform.localPosition;
		// Restores the description label's starting height recorded in Awake.
		m_DescriptionLabel.transform.localPosition = new Vector3( descPos.x, m_TargetStartPosY, descPos.z );

		m_Item = in_item;
		m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_item.m_ItemNo);
		m_Price = m_ItemInfo.buyPrice;

		m_ItemEffectText = effect_text;
		
		m_NowCount = 1;
		m_KeyInput.transform.Find( "01_InputCheck" ).GetComponent<UILabel>().text = m_NowCount.ToString();
		
		// アバタープレビューできるか
		bool	isAvatarPreview = true;
		int		sex = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;
		// Preview needs item kind 3, excluding itemsubKind 4 and ItemSubKindId 42, and either
		// gender 0 or a gender equal to the player's sex_no plus 1. Example: gender 2 matches
		// sex_no 1 but not sex_no 0.
		if ( m_ItemInfo.itemKind != 3 || m_ItemInfo.itemsubKind == 4 || m_ItemInfo.ItemSubKindId == 42 )
		{
			isAvatarPreview = false;
		}
		else if ( m_ItemInfo.gender != 0 && sex != ( m_ItemInfo.gender - 1 ) )
		{
			isAvatarPreview = false;
		}

		m_DetailButton.SetActive(isAvatarPreview);
		m_PreviewButton.SetActive(isAvatarPreview);
		
		m_MaxBuyCount = 0; // 買える最大数
		// m_MyMoney / m_Price is integer division, so the result is already whole before Ceiling.
		// Example: 250 money at price 100 gives 2. A price of 0 leaves the cap at 0, and then
		// isCanCountUp is false for every count.
		if ( m_Price != 0 )	m_MaxBuyCount = (int) System.Math.Ceiling( (double)(m_MyMoney / m_Price) );

		// The preview is reopened only if it was showing, and then only for items that qualify.
		if ( m_IsShowAvatarPreview )
		{
			ShowAvatarPreview( isAvatarPreview );
		}

		m_isPush = false;
		m_DownButton.GetComponent<BoxCollider>().enabled	= true;
		m_UpButton.GetComponent<BoxCollider>().enabled		= true;

		// 個数を指定できるアイテムか
		if ( m_ItemInfo.itemKind == 1 || m_ItemInfo.itemKind == 4 || m_ItemInfo.itemKind == 5 )
		{
			// Item kinds 1, 4 and 5 let the count be chosen; every other kind is handled as
			// equipment.
			isEquipment = false;
		}
		else
		{
			isEquipment = true;
		}
		
		// A maxStack of 1 makes SetVisibleCountChengeButton hide both count buttons.
		m_MaxCount = m_ItemInfo.maxStack;

		BoxCollider keyCollider = m_KeyInput.GetComponent<BoxCollider>();
		if ( keyCollider != null )
		{
			keyCollider.enabled = !isEquipment;
		}
		
		SetVisibleCountChengeButton();
		
		m_TitleLabel.text = m_ItemInfo.jpName;
		m_DispBar.NameLabel.text = m_ItemInfo.jpName;

		// The dst callback runs only after DescriptionSet finishes, so the bar and description are
		// filled by then.
		UpdatePriceLabel();

		// 説明
		yield return DescriptionSet();
		
		// # 取得したアイテム情報 # //
		if ( dst != null )	dst();
	}

	/// <summary>
	/// 説明文の取得
	/// </summary>
	private IEnumerator DescriptionSet()
	{
		// Clears the old text and scrolls to the top before the new description arrives.
		m_DescriptionLabel.GetComponent<UILabel>().text = string.Empty;
		m_Description = string.Empty;
		m_DispBar.ParamLabel.text = string.Empty;
		m_ScrollBar.scrollValue = 0.0f;

		{
			var _buyItem = default(InventoryListResponsePacket.Bag);
			_buyItem.itemNo = m_ItemInfo.itemNo;
			// Describes one unit of the item.
			_buyItem.uneven_reduce = 1;
			yield return ItemDescription.SetDescription(_buyItem,
				0,
				dec =>
				{
					m_Description = dec.desc;

					// Slot caps are shown for weapons, and for armor that is neither an accessory
					// nor a jewel; other items get 0.
					bool isSlot = m_ItemInfo.isWeapon || ( !m_ItemInfo.isAccessory && m_ItemInfo.isArmor && !m_ItemInfo.isJewel );

					// The ref local lets SetInfoEx act on the bar's own CommonParts storage rather
					// than on a copy.
					ref ItemBarCommonParts itemInfo = ref m_DispBar.CommonParts;
					itemInfo.SetInfoEx(
						_buyItem,
						isSlot ? m_ItemInfo.slot_cap : 0, 0, null
					);

					m_DispBar.SetItemIcon(m_ItemInfo);

					// Accessories show no parameter text; the no-equip message appears when
					// dec.isEquip is false.
					m_DispBar.ParamLabel.text = !m_ItemInfo.isAccessory ? dec.param : string.Empty;
					m_DispBar.ElementIconPath = dec.attIconName;
					m_NoEquipMsgLabel.enabled = !dec.isEquip;
					m_DispBar.enabled = !string.IsNullOrEmpty(dec.attIconName);
				},
				false,
				false,
				true);
		}
		// Set after the yield, so the label shows the text stored by the callback.
		m_DescriptionLabel.GetComponent<UILabel>().text = m_Description;
	}
	
	/// <summary>
	/// 押したよ
	/// </summary>
	void OnSubmit()
	{
		// Handles the typed count: cancels any hold, checks the text, clamps it to the limits and
		// writes the final value back to both the field and m_NowCount.
		char[] str = m_KeyInput.GetComponent<InputCheck>().text.ToCharArray();
		
		m_isPush = false;
		m_DownButton.GetComponent<BoxCollider>().enabled = true;
		m_UpButton.GetComponent<BoxCollider>().enabled = true;

		//数字が入った時に最大数か持ってる量以上の場合はセットする
		if( str.Length != 0 )
		{
			for ( int i = 0 ; i < str.Length; i++ )
			{
				// Any non-digit character, including a leading minus sign, replaces the whole
				// entry with "1".
				if ( '0' > str[i] || '9' < str[i] )
				{
					m_KeyInput.GetComponent<InputCheck>().text = "1";
					break;
				}
			}
			
			int enteredCount;
			// Digit-only text can still fail to parse when it overflows int, for example
			// "99999999999"; that case is set to the stack limit and then clamped below. Example:
			// limit 99, cap 5, input "40" ends as 5.
			if ( !int.TryParse( m_KeyInput.GetComponent<InputCheck>().text, out enteredCount ) )
			{
				enteredCount = m_MaxCount;
			}
			m_KeyInput.GetComponent<InputCheck>().text = enteredCount.ToString();

			// The stack limit is applied first, then the money limit, so the smaller of the two
			// wins. A money cap of 0 drops enteredCount to 0, which the next check turns back into 1.
			if ( m_MaxCount < enteredCount )
			{
				m_KeyInput.GetComponent<InputCheck>().text = m_MaxCount.ToString();
				enteredCount = m_MaxCount;
			}
			if ( m_MaxBuyCount < enteredCount )
			{
				m_KeyInput.GetComponent<InputCheck>().text = m_MaxBuyCount.ToString();
				enteredCount = m_MaxBuyCount;
			}
			if ( enteredCount == 0 )
			{
				m_KeyInput.GetComponent<InputCheck>().text = "1";
			}

			// Reads the text back instead of enteredCount because the zero case rewrote only the text;
			// this keeps the count at least 1.
			m_NowCount = int.Parse( m_KeyInput.GetComponent<InputCheck>().text );
			UpdatePriceLabel();
			SetVisibleCountChengeButton();
		}
		else
		{
			// An empty entry just shows the current count again.
			m_KeyInput.GetComponent<InputCheck>().text = m_NowCount.ToString();
		}
	}

	private void ButtonOff()
	{
		// For equipment only the OK button is locked, since the count controls are already
		// inactive.
		if (!isEquipment)
		{
			m_KeyInput.GetComponent<BoxCollider>().enabled = false;
			m_UpButton.GetComponent<BoxCollider>().enabled = false;
			m_DownButton.GetComponent<BoxCollider>().enabled = false;
			m_DragObject.GetComponent<BoxCollider>().enabled = false;
		}
		m_OkButton.GetComponent<BoxCollider>().enabled = false;
	}

	private void ButtonOn()
	{
		if (!isEquipment)
		{
			m_KeyInput.GetComponent<BoxCollider>().enabled = true;
			m_UpButton.GetComponent<BoxCollider>().enabled = true;
			m_DownButton.GetComponent<BoxCollider>().enabled = true;
		}
		m_OkButton.GetComponent<BoxCollider>().enabled = true;
		m_DragObject.GetComponent<BoxCollider>().enabled = true;
	}

	/// <summary>
	/// ポジションをセットする
	/// </summary>
	/// <param name="in_Pos">In_ position.</param>
	public void SetPos( Vector3 in_Pos )
	{
		// Moving the window also moves the preview viewport horizontally; width and x are
		// fractions of the UI root width, and y and height keep their values.
		gameObject.transform.localPosition = new Vector3( in_Pos.x, in_Pos.y, in_Pos.z);
		
		if ( m_AvatarPreview != null )
		{
			Rect view=m_AvatarPreview.PreviewViewPort;
			if ( m_AvatarPreviewObject != null )
			{
				float width = m_AvatarPreviewBg.transform.localScale.x / GameSystemBase.UIRootWidth;
				view.width=width;
				float x = (transform.localPosition.x) / GameSystemBase.UIRootWidth;
				// Centers the viewport on the window. Example: root width 1280, background width
				// 640, window x 0 give width 0.5 and x 0.25.
				view.x=(x+0.5f)-(width*0.5f);
			}
			m_AvatarPreview.PreviewViewPort = view;
		}
	}

	//フォーカスコンポーネントを作成
	private void SetFocus()
	{
		// The cancel action reaches the main buy menu through m_Mane when it runs, so SetManeger
		// must have been called before cancel is pressed.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ALL, this.gameObject);
		m_FocusCom.onCancelKeyAction = () =>
		{
			//キャンセルキーが押されたらフォーカスを戻す
			m_Mane.MainBuyMenu.FocusReq();
		};
	}

	//フォーカスさせるオブジェクトのリストを返すメソッド
	private List<GameObject> GetFocusObjList()
	{
		// The controls are handed to the focus component in the order they are added below.
		List<GameObject> focusObjList = new List<GameObject>();

		//詳細ボタン
		focusObjList.Add(m_DetailButton);
		//プレビューボタン
		focusObjList.Add(m_PreviewButton);
		//アバタープレビュー時に押す半透明ボタン
		focusObjList.Add(m_DragObject.gameObject);
		//個数下げる
		focusObjList.Add(m_DownButton);
		//個数表示
		focusObjList.Add(m_KeyInput.gameObject);
		//個数上げる
		focusObjList.Add(m_UpButton);
		//購入ボタン
		focusObjList.Add(m_OkButton);

		return focusObjList;
	}

	public void FocusReq()
	{
		// Requests focus for this window, then passes a fresh control list to the focus component.
		UIFocusManager.RequestFocus(m_FocusCom);
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}
}
