/*
 * A quantity picker for one shop item that also shows that item's bar and, optionally, its
 * description. Boot activates the panel, sets both the count and its upper bound to the passed
 * count, and starts GetItemInfo. GetItemInfo loads the bag and warehouse lists, requests weapon
 * and armor details for every matching item, waits until all replies are stored, then fills the
 * bar. OnChildClick, OnChildPress and OnBackKey only set flags. Update turns those flags into
 * m_Select, repeats steps while a button is held, and clamps the count to 1..m_CountMax. Callers
 * poll IsEnd and SelectKind, read ItemCount, then call End.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 商店売却アイテム数量指定ウィンドウ.
/// </summary>
public class ShopSellItemCountWindow : UiPanelControl
{
	/// <summary>
	/// テキストキー
	/// </summary>
	public enum TEXT_KEY
	{
		/// <summary>
		/// LoadText uses these members as integer keys 0..N-1 into m_TextDict, and GetText casts a
		/// key to int. Inserting a member therefore shifts the index of every member after it,
		/// while LoadText still assigns by name.
		/// </summary>
		SELECT_TITLE,		// 売却アイテム選択
		SEL_WEAPON,			// 武器
		SEL_HEAD,			// 防具:頭
		SEL_TOPS,			// 防具:上
		SEL_BOTTOMS,		// 防具:下
		SEL_EQ_NONE,		// 装備アイテムなし

		SEL_CHK_NON_DET,    // 詳細：無し
		SEL_CHK_CNT,        // 詳細：残数
		SEL_CHK_EQ_ITEM,    // 詳細：装備中アイテム
		SEL_CHK_EQ_ITEM_DESC,     // 詳細：装備中アイテム説明
		SEL_UP_CONF_TITLE,  // 詳細：強化済アイテム
		SEL_UP_ERR_MSG_MAX, // 詳細：限界レベルエラー
		SEL_UP_ERR_MSG_CANNOT,// 詳細：強化不可エラー

		CLOSE,				// とじる
		OK,					// けってい
		BACK,				// もどる
		CANCEL,				// キャンセル
		
		MAT_RIGHT_TITLE_BAG,			// 右側名称(バッグ)
        MAT_RIGHT_TITLE_WAREHOUSE,		// 右側名称(倉庫)
		MAT_LEFT_TITLE,					// 左側名称
		MAT_MSG,						// 説明メッセージ
		MAT_COST_NAME,					// 必要お金（強化へ）
		MAT_OK,							// 強化　けってい
		MAT_CAT_USE,					// つかうもの
		MAT_CAT_WEAPON,					// 武器
		MAT_CAT_ARMOR,					// ぼうぐ
		MAT_CAT_COLLECT,				// コレクション
		MAT_CAT_ALL,					// ぜんぶ
		MAT_CAT_AVA_WEAPON,				// 装備中の武器
		MAT_CAT_AVA_ARMOR,				// 装備中の防具
		MAT_ITEM_NONE,					// アイテムなし
		MAT_SELECT,						// せんたく
		MAT_USE,						// せんたく(つかう)
		MAT_EQUIP_MSG,					// そうび中だからそうびからはずす
		MAT_NOT_USE,					// 選択（使いたくない）
		MATD_TITLE,						// 称号
		MAT_MAT_MAX,					// 素材（説明）
		MAT_BAR_MSG_1,					// バーメッセージ1
		MAT_BAR_MSG_2,					// バーメッセージ2
		MAT_EXP_NAME,					// 経験値
		MAT_CAT_NAME,					// カテゴリー（強化）
		MAT_MSG2,						// 説明メッセージ2
        MAT_BAG_NAME_1,             // 倉庫（左のタブ名）
        MAT_BAG_NAME_2,             // バッグ（右のタブ名）

		/// <summary>
		/// The CNT_ keys hold the quantity-picker strings. Start fills its labels from the
		/// manager's own dictionary by number, not from these keys.
		/// </summary>
		MAT_BAG,						// かばん
		MAT_HAVE_MONEY,					// 所持金
		CNT_TITLE,                      // 個数をせんたくしてください。
		CNT_COUNT,						// 個数
		CNT_SELECT,						// 選択
		CNT_CANCEL,						// キャンセル
		CNT_DELETE,                     // 削除

		CONF_TITLE,						// 確認
		CONF_UPG_EQ,					// 強化装備品
		CONF_UPG_ITEM,					// 強化アイテム
		CONF_UPG_COST,					// 強化費用
		CONF_UPG_PROB,					// 成功確率
		CONF_MSG,						// 確認メッセージ
		CONF_UPGRADE,					// 強化する
		CONF_CANCEL,					// やめる

		SUCCESS_TITLE,					// 成功タイトル
		SUCCESS_MSG,					// 成功メッセージ

		FAIL_TITLE,						// 失敗タイトル
		FAIL_MSG,						// 失敗メッセージ
		FAIL_ITEM_NONE,					// 材料が足りません
		FAIL_MONEY_LOW,					// お金が足りません

		BS_TITLE,						// 商品選択
		BS_ITEM_BACK,					// 材料を返す
		BS_WAREHOUSE,					// 倉庫と交換

        ITD_EQ_CAN_SEX,  //装備可能（性別）
        ITD_EQ_CAN_LV,  //装備可能（レベル）
        ITD_EQ_CAN_JOB, //装備可能（職業）

		ITD_KIND,						// しゅるい
		ITD_WEAPON,						// ぶき
		ITD_ARMOR,						// ぼうぐ
		ITD_HEAD,						// ぼうぐ(頭)
		ITD_TOPS,						// ぼうぐ(上)
		ITD_BOTTOMS,					// ぼうぐ(下)
		ITD_ACCESSARY,					// アクセサリ
		ITD_USE,						// つかうもの
		ITD_COLLECT,					// これくしょんあいてむ
		ITD_QUEST,						// くえすと
		ITD_AVATAR_WEAPON,				// ふくそう
		ITD_AVATAR_ARMOR,				// ふくそう
		ITD_MAN,						// 男性用
		ITD_WOMAN,						// 女性用
		ITD_MAX_STACK,					// さいだいこすー
		ITD_WEIGHT,						// おもさ
		ITD_EXP,						// けいけんち
		ITD_MAX_LV,						// 最大レベル

	}
	/// <summary>
	/// 名称ワーク文字列色
	/// </summary>
	private const string BLUE_COLOR = "[4CCCFF]";
	/// <summary>
	/// 武器種別のワーク文字列
	/// </summary>
	private const int TYPE_WEAK = 1;

	/// <summary>
	/// 上ボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_UpButton;
	/// <summary>
	/// 下ボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_DownButton;
	/// <summary>
	/// OKボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_OkButton;
	/// <summary>
	/// キャンセルボタンオブジェクト.
	/// </summary>
	[SerializeField]
	private GameObject m_CancelButton;

	/// <summary>
	/// 個数指定タイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel;
	/// <summary>
	/// OKボタンラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_OkButtonLabel;
	/// <summary>
	/// キャンセルボタンラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	/// <summary>
	/// 個数指定名前ラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_ItemCountNameLabel;
	/// <summary>
	/// 個数指定ラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_ItemCountLabel;

	/// <summary>
	/// ボタン除外コリジョン.
	/// </summary>
	[SerializeField]
	private BoxCollider m_IgnoreButtonCollision;

	/// <summary>
	/// 詳細アイテムバーかどうか.
	/// </summary>
	[SerializeField]
	private bool m_IsDetail;
	/// <summary>
	/// タイトル説明ラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_DescLabel;
	/// <summary>
	/// スクロールバー.
	/// </summary>
	[SerializeField]
	private UIScrollBar m_ScrollBar;
	/// <summary>
	/// スクロールビューコリジョン.
	/// </summary>
	[SerializeField]
	private BoxCollider m_ScrollCol;

	/// <summary>
	/// 詳細アイテムバー.
	/// </summary>
	[SerializeField]
	private DispItemBarBase m_DispItemBar;

	/// <summary>
	/// ショップウィンドウマネージャー.
	/// </summary>
	private ShopWindowManager m_Manager;

	/// <summary>
	/// 選択種類.
	/// </summary>
	public enum eSelect
	{
		/// <summary>
		/// Invalid must stay at 0, because IsEnd tests against it and Boot resets m_Select to it
		/// before each use.
		/// </summary>
		Invalid = 0,
		Ok,
		Cancel,
	}
	/// <summary>
	/// 選択種類.
	/// </summary>
	private eSelect m_Select;

	/// <summary>
	/// 終了済かを取得
	/// </summary>
	public bool IsEnd
	{
		// This becomes true once Update has copied an OK or Cancel flag into m_Select. It stays
		// true until the next Boot, and while it is true OnChildClick and OnChildPress return at
		// once.
		get { return m_Select != eSelect.Invalid; }
	}
	/// <summary>
	/// 選択されたものを取得
	/// </summary>
	public eSelect SelectKind
	{
		// Read this only after IsEnd is true. Before that it is Invalid.
		get { return m_Select; }
	}

	/// <summary>
	/// アイテム番号.
	/// </summary>
	private int m_ItemNo;
	/// <summary>
	/// アイテム固有番号.
	/// </summary>
	private long m_ItemUniqueNo;
	/// <summary>
	/// 個数.
	/// </summary>
	private int m_Count;
	/// <summary>
	/// 渡された最大個数.
	/// </summary>
	private int m_CountMax;

	/// <summary>
	/// 装備可能キャラ番号.
	/// </summary>
	private int m_ReleaseCharaNo;

	/// <summary>
	/// 武器種別.
	/// </summary>
	private int m_ItemType;


	/// <summary>
	///	アイテム個数を返す
	/// </summary>
	public int ItemCount
	{
		// Once Update has run, this lies between 1 and m_CountMax whenever m_CountMax is at least
		// 1. If m_CountMax is 0, Update's two clamps leave it at 0: first 1, then lowered to 0.
		get { return m_Count; }
	}


#region Setup.
	/// <summary>
	/// OKボタンが押された.
	/// </summary>
	private bool		m_IsButtonOk;
	/// <summary>
	/// キャンセルボタンが押された.
	/// </summary>
	private bool		m_IsButtonCancel;
	/// <summary>
	/// 上ボタンが押された.
	/// </summary>
	private bool		m_IsButtonUp;
	/// <summary>
	/// 下ボタンが押された.
	/// </summary>
	private bool		m_IsButtonDown;
	/// <summary>
	/// 押されている上.
	/// </summary>
	private bool		m_IsPressUp;
	/// <summary>
	/// 押されている下.
	/// </summary>
	private bool		m_IsPressDown;
	/// <summary>
	/// 個数変更通常速度時の時間.
	/// </summary>
	private const float COUNT_INTERVAL_TIME_NORMAL	= 0.25f;
	/// <summary>
	/// 個数変更加速時の時間.
	/// </summary>
	private const float COUNT_INTERVAL_TIME_FAST	= 0.05f;
	/// <summary>
	/// 個数変更レベルアップ時間.
	/// </summary>
	private const float COUNT_CHANGE_SPEED_UP_TIME	= 5.0f;
	/// <summary>
	/// 個数変更レベルアップ時間.
	/// </summary>
	private float		m_ChangeSpeedUpTime;
	/// <summary>
	/// 押下時間.
	/// </summary>
	private float		m_PressTime;

#endregion

	/// <summary>
	/// 選択アイテムのベース.
	/// </summary>
	private InventoryListResponsePacket.Bag? m_ItemStack;

	/// <summary>
	/// テキストデータ辞書(多言語対応用)
	/// </summary>
	public CompactDictionary<int, string> m_TextDict;

	/// <summary>
	/// 自身の装備データ
	/// </summary>
	public EquipListResponsePacket m_EquipPacket;
	/// <summary>
	/// バッグデータ
	/// </summary>
	public InventoryListResponsePacket m_BagPacket;
	/// <summary>
	/// 倉庫データ
	/// </summary>
	public GarageListResponsePacket m_WarehousePacket;
	/// <summary>
	/// 強化に使用するアイテムのデータ
	/// </summary>
	public List<InventoryListResponsePacket.Bag> m_EquipUpgradeItemInfo;
	/// <summary>
	/// 自キャラの装備中と強化用アイテムのデータ
	/// </summary>
	public List<InventoryListResponsePacket.Bag> m_EquipAllItemList;
	/// <summary>
	/// 強化武器のパケットデータ
	/// </summary>
	public ItemInfoWeaponResponsePacket m_EQWeaponInfo;
	/// <summary>
	/// 強化防具のパケットデータ
	/// </summary>
	public List<ItemInfoClothingResponsePacket> m_EQClothInfoList;
	/// <summary>
	/// 強化素材 武器　一意キー辞書.
	/// </summary>
	public CompactDictionary<long, ItemInfoWeaponResponsePacket>   m_WeaponUniqueDict;
	/// <summary>
	/// 強化素材　防具　一意キー辞書.
	/// </summary>
	public CompactDictionary<long, ItemInfoClothingResponsePacket> m_ClothUniqueDict;

	/// <summary>
	/// フォーカスコンポーネント.
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// 選択リストアイテムWindowのタブの色表示（白）
	/// </summary>
	private readonly string WAKU_WHITE = "itembar_list_frame_w";
	/// <summary>
	/// 選択リストアイテムWindowのタブの色表示（青）
	/// </summary>
	private readonly string WAKU_BLUE = "itembar_list_frame_b";

//--------------------------------------------------------------------
#region Unity.
//--------------------------------------------------------------------
	/// <summary>
	/// Awake.
	/// </summary>
	protected override void Awake()
	{
		// 親以上を共通処理.
		base.Awake();

		// テキスト読み込む.
		LoadText();

		// These packets are filled by GetItemInfo after each Boot. Nothing may read them before
		// that coroutine has received its replies.
		m_BagPacket			= null;
		m_EquipPacket		= null;
		m_EQWeaponInfo		= null;

		// These dictionaries are keyed by item unique number. GetItemInfo clears them, and each
		// WepoanInfoGet or ArmorInfoGet adds one entry when its reply arrives. Their combined
		// Count is the completion counter GetItemInfo waits on.
		m_WeaponUniqueDict = new CompactDictionary<long, ItemInfoWeaponResponsePacket>();
		m_ClothUniqueDict = new CompactDictionary<long, ItemInfoClothingResponsePacket>();

		// 強化可能素材リストを初期化
		m_EquipUpgradeItemInfo = new List<InventoryListResponsePacket.Bag>();
		// 強化可能素材リストを初期化
		m_EquipAllItemList = new List<InventoryListResponsePacket.Bag>();
		// 強化可能防具リストを初期化
		m_EQClothInfoList = new List<ItemInfoClothingResponsePacket>();
		// This creates a fixed three-slot list so that ArmorInfoGet can assign by index. Subkind 1
		// goes to slot 0, subkind 2 to slot 1 and subkind 3 to slot 2. A slot stays null until an
		// equipped armor of that subkind replies.
		for (int i = 0; i < 3; ++i)
		{ 
			// Slots are filled with null, not added later. Index assignment in ArmorInfoGet
			// therefore never goes out of range.
			m_EQClothInfoList.Add(null);
		}

		// フォーカス設定.
		SetFocus();
	}
	/// <summary>
	/// Use this for initialization.
	/// </summary>
	private void Start()
	{
		// タイトル.
		m_TitleLabel.text = m_Manager.m_TextDict[4];
		// ボタン.
		m_OkButtonLabel.text		= m_Manager.m_TextDict[15];
		// Labels come from the manager's dictionary by number, not from this object's m_TextDict.
		// SetManager must therefore run before this object's first frame, or m_Manager is null
		// here.
		m_CancelButtonLabel.text	= m_Manager.m_TextDict[14];
		// 個数.
		m_ItemCountNameLabel.text	= m_Manager.m_TextDict[72];
		
		// In guild-point mode, the default title set above is replaced by another manager text.
		if (m_Manager.IsGuildPointGet)
		{
			// ギルドポイント購入.
			m_TitleLabel.text = m_Manager.m_TextDict[88];
		}
	}

	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		// This interval only matters inside the hold branch below. Outside it, the value is never
		// compared.
		float fCountIntervalTime = 0.0f;
		int	nCount;

		// Update works on a copy so that the step and both clamps are applied before the result is
		// written back once.
		nCount = m_Count;

		//----------------------------------------.
		// 決定・キャンセル判定.
		//----------------------------------------.
		if( m_IsButtonOk )
		{
			// OK is checked first. If OK and Cancel are flagged in the same frame, the result is
			// Ok.
			m_Select = eSelect.Ok;
		}
		else if( m_IsButtonCancel )
		{
			// This runs even when m_Select is already set, because flags are copied without
			// checking IsEnd. OnBackKey can still set the cancel flag after an OK, so a back key
			// in a later frame overwrites the recorded Ok with Cancel.
			m_Select = eSelect.Cancel;
		}

		//--------------------------------------------------------------------.
		// シーン終了済判定.
		//--------------------------------------------------------------------.
		if( !IsEnd )
		{
			//----------------------------------------.
			// 長押し中.
			//----------------------------------------.
			if( m_IsPressUp || m_IsPressDown )
			{
				// 通常速度.
				fCountIntervalTime = COUNT_INTERVAL_TIME_NORMAL;

				// 倍速用の時間加算.
				m_ChangeSpeedUpTime += Time.deltaTime;

				// 最大になったら変化速度切替.
				if( m_ChangeSpeedUpTime >= COUNT_CHANGE_SPEED_UP_TIME )
				{
					// 切替.
					fCountIntervalTime = COUNT_INTERVAL_TIME_FAST;
				}

				// まだ時間かどうか.
				m_PressTime += Time.deltaTime;
				// m_PressTime is reset to zero rather than reduced by the interval, so at most one
				// step happens per frame. For example, at 60 fps (about 16.7 ms per frame) the
				// 0.25 s interval is crossed on about every 15th frame, roughly 4 steps a second.
				// After 5 s of holding, the 0.05 s interval gives a step every third frame, about
				// 20 a second.
				if( m_PressTime >= fCountIntervalTime )
				{
					// Resetting here means the next step needs a full interval again, measured
					// from this frame.
					m_PressTime = 0.0f;

					// 上ボタン.
					if( m_IsPressUp )
					{
						// 個数変更.
						nCount++;
					}
					// 下ボタン.
					if( m_IsPressDown )
					{
						// 個数変更.
						nCount--;
					}
				}
			}
		}

		// ０にはならないはずだけど.
		if( nCount <= 1 )
		{
			// マイナス防止.
			nCount = 1;
		}

		// 最大を超えたら補正.
		if( nCount > m_CountMax )
		{
			// 最大数に合わせる.
			nCount = m_CountMax;
		}

		// 変更を適応.
		m_Count = nCount;

		//----------------------------------------.
		// 上下ボタン表示.
		//----------------------------------------.
		// 最大数が１個なら.
		if( m_CountMax == 1 )
		{
			// やっても意味がない(上下ボタンＯＦＦ)
			CommonUtilBase.SetActiveRecursively( m_UpButton, false );
			// With a maximum of one there is nothing to change, so both buttons are hidden. The
			// checks below then drop any hold flags that were set.
			CommonUtilBase.SetActiveRecursively( m_DownButton, false );
		}
		else
		{
			// プラスになるボタンは最大未満のときだけ表示.
			CommonUtilBase.SetActiveRecursively( m_UpButton, m_Count < m_CountMax );
			// マイナスになるボタンは1より多いときだけ表示.
			CommonUtilBase.SetActiveRecursively( m_DownButton, m_Count > 1 );
		}

		// 非表示のボタンは押下解除.
		if( !m_UpButton.activeSelf )
		{
			// A hold that drives the count to a limit hides its button in the lines above.
			// Clearing the hold here stops repeat stepping without waiting for a release event
			// from that button.
			m_IsPressUp = false;
		}
		// This is the same rule for the down button. Holding down until the count reaches 1 hides
		// the button and ends the hold.
		if( !m_DownButton.activeSelf )
		{
			// With both holds cleared, the next frame skips the step branch and only reapplies the
			// clamps.
			m_IsPressDown = false;
		}

		// 数量ラベルに表示.
		m_ItemCountLabel.text = m_Count.ToString();

		//----------------------------------------.
		// フラグクリア.
		//----------------------------------------.
		m_IsButtonOk	= false;
		// OK and Cancel are one-frame flags. Clearing them means each click is copied into
		// m_Select only in the frame after it arrives. m_IsButtonUp and m_IsButtonDown are cleared
		// together with them.
		m_IsButtonCancel= false;
		m_IsButtonUp	= false;
		m_IsButtonDown	= false;
	}
#endregion

//--------------------------------------------------------------------
#region Event.
//--------------------------------------------------------------------
	/// <summary>
	/// 子が押されたとき.
	/// </summary>
	public override void OnChildClick( GameObject _component )
	{
		// 終了済みか.
		if( IsEnd == true )
		{
			// 何もしない.
			return;
		}
	
		// 名前取得.
		string name = _component.name;
		// nTmp is scratch space for the up and down steps, so the clamp is applied before m_Count
		// changes.
		int  nTmp;
		// 上ボタンされたかどうか.
		if( name == "ButtonCountUp" )
		{
			// A click steps the count only when Awake's SetFocus produced a focus component. This
			// single step is separate from the hold repeat in Update, which starts its own timer
			// from zero in OnChildPress.
			if( m_FocusCom != null )
			{
				// Example: with the count at 5 and m_CountMax at 5, nTmp becomes 6 and is clamped
				// back to 5, so the count stays at the maximum.
				nTmp = m_Count;
				// 個数加算.
				nTmp++;
				// 最大数なら補正.
				if( nTmp > m_CountMax )
				{
					// 最大数に合わせる.
					nTmp = m_CountMax;
				}
				// 変更を適応.
				m_Count = nTmp;
			}
		}
		// 下ボタンされたかどうか.
		else if( name == "ButtonCountDown" )
		{
			// The same focus-component condition applies to the down button.
			if( m_FocusCom != null )
			{
				// Example: with the count at 1, nTmp becomes 0 and is raised back to 1. The lower
				// bound is 1 even though the comment speaks of preventing negatives.
				nTmp = m_Count;
				// 個数減算.
				nTmp--;
				// マイナスになったら補正.
				if( nTmp <= 1 )
				{
					// マイナス防止.
					nTmp = 1;
				}
				// 変更を適応.
				m_Count = nTmp;
			}
		}
		// OKボタンされたかどうか.
		else if( name == "OK" )
		{
			// 購入段階へ
			m_IsButtonOk = true;
			// Both hold flags are dropped together with the OK flag, so no repeat from this
			// session is still active when Boot reopens the panel.
			m_IsPressUp		= false;
			m_IsPressDown	= false;
		}
		// キャンセルボタンされたかどうか.
		else if( name == "Cancel" )
		{
			// キャンセル
			m_IsButtonCancel = true;
			// Cancel drops the holds for the same reason as OK.
			m_IsPressUp		= false;
			m_IsPressDown	= false;
		}
	}
	/// <summary>
	/// 子がプレスされたとき.
	/// </summary>
	public override void OnChildPress( GameObject _component, bool _isPressed )
	{
		// 終了済みか.
		if( IsEnd == true )
		{
			// 何もしない.
			return;
		}

		//--------------------------------------------------
		// プレスされたとき.
		//--------------------------------------------------
		// 名前取得.
		string name = _component.name;

		// Buttons are told apart by GameObject name, in both OnChildClick and here. Renaming
		// ButtonCountUp, ButtonCountDown, OK or Cancel in the scene stops their handling.
		if( name == "ButtonCountUp" )
		{
			// 加算ボタン(減算ボタン押下中は受け付けない).
			if( !m_IsPressDown )
			{
				// Press and release both arrive here. A release (_isPressed false) ends the hold.
				// While the down button is held, this branch is skipped, so the up and down holds
				// are never active together.
				m_IsPressUp = _isPressed;
				// Only a new press resets the timers. A release just clears the hold flag above.
				if( _isPressed )
				{
					m_IsButtonUp		= true;
					// Both timers restart from zero. Every new hold therefore waits a full 0.25 s
					// before its first repeat and spends 5 s at normal speed before switching to
					// the fast interval.
					m_PressTime			= 0.0f;
					m_ChangeSpeedUpTime	= 0.0f;
				}
			}
		}
		else if( name == "ButtonCountDown" )
		{
			// 減算ボタン(加算ボタン押下中は受け付けない).
			if( !m_IsPressUp )
			{
				// This mirrors the up button. The down hold is only accepted while the up button
				// is not held.
				m_IsPressDown = _isPressed;
				if( _isPressed )
				{
					m_IsButtonDown		= true;
					m_PressTime			= 0.0f;
					// The timer reset matches the up branch, so the two directions repeat at the
					// same pace.
					m_ChangeSpeedUpTime	= 0.0f;
				}
			}
		}
	}
	/// <summary>
	/// 戻るアクション.
	/// </summary>
	public override void OnBackKey()
	{
		//--------------------------------------------------
		// 戻るアクション.
		//--------------------------------------------------
		// キャンセル
		m_IsButtonCancel = true;
		
		// 長押し解除.
		m_IsPressUp		= false;
		// Unlike the child handlers, this does not check IsEnd. The cancel flag it sets is turned
		// into Cancel by the next Update, unless an OK flag was set in that same frame.
		m_IsPressDown	= false;
	}
#endregion
//--------------------------------------------------------------------
#region Function.
//--------------------------------------------------------------------
	/// <summary>
	/// マネージャーを格納
	/// </summary>
	public void SetManager( ShopWindowManager _manager )
	{
		// Start and GetItemInfo both dereference the manager. This must be called before the panel
		// first runs and before Boot.
		m_Manager = _manager;
	}

	/// <summary>
	/// ブートする.
	/// </summary>
	public void Boot( int _itemNo, long _itemUniqueNo, int _itemCount, int _releaseCharaNo, int ItemType, InventoryListResponsePacket.Bag? itemStack )
	{
		// アクティブＯＮ.
		CommonUtilBase.SetActiveRecursively( this.gameObject, true );

		// 選択アイテムの選択.
		m_Select = eSelect.Invalid;

		// This is null when the caller passes no bag record. BarParamSet's name wrapping and
		// DescriptionSet both check HasValue before using it.
		m_ItemStack = itemStack; // アイテムのステータス.

		// アイテム番号.
		m_ItemNo = _itemNo;
		// 一意番号.
		m_ItemUniqueNo = _itemUniqueNo;
		// 初期設定個数.
		m_CountMax = m_Count = _itemCount;
		// 装備キャラ番号.
		m_ReleaseCharaNo = _releaseCharaNo;
		// 武器種別.
		m_ItemType = ItemType;
		// コリジョンとサイズを格納.
		m_IgnoreButtonCollision.size = new Vector3( GameSystemBase.UIRootWidth * 1.5f, GameSystemBase.UIRootHeight * 1.5f, 1.0f );
		// The collider is sized to 1.5 times the UI root in each direction; for example, a 1280 by
		// 720 root gives 1920 by 1080. GetItemInfo, started next, runs until its first yield
		// before Boot continues. Because that first yield is the bag request, the label clearing
		// after it does not overwrite bar data.
		m_IgnoreButtonCollision.enabled = true;

		// アイテム情報を取得.
		StartCoroutine( GetItemInfo() );

		// アイテム名を初期化.
		if( m_DispItemBar.NameLabel != null )
		{
			// 文字列なし.
			m_DispItemBar.NameLabel.text = string.Empty;
		}
		// アイテムパラメータを初期化.
		if( m_DispItemBar.ParamLabel != null )
		{
			// 文字列なし.
			m_DispItemBar.ParamLabel.text = string.Empty;
		}
		// アイテム説明を初期化
		if( m_DescLabel != null )
		{
			// 文字列なし.
			m_DescLabel.text = string.Empty;
		}
		// 白枠に戻す
		m_DispItemBar.IconWaku.spriteName = WAKU_WHITE;
		
		// UIフォーカス要素を設定.
		UIFocusManager.RequestFocus( m_FocusCom );
	}
	/// <summary>
	/// 終了する.
	/// </summary>
	public void End()
	{
		// アクティブＯＦＦ.
		CommonUtilBase.SetActiveRecursively( this.gameObject, false );

		//----------------------------------------.
		// ひとまず入力解除.
		//----------------------------------------.
		m_IsPressUp		= false;
		m_IsPressDown	= false;
	}

	/// <summary>
	/// 入力された
	/// </summary>
	private void OnInputItemCount(string _message)
	{
		// 1文字取得.
		char	[] arr = _message.ToCharArray();
		// The parsed value is clamped to 1..m_CountMax. For example, "0" becomes 1, and "50" with
		// a maximum of 12 becomes 12.
		int	nCount;

		// The loop replaces the whole message with "1" as soon as any character outside 0 to 9
		// appears. So "12a" and "-3" both give 1, while "007" parses as 7. A digit-only string too
		// large for int, such as eleven nines, makes int.Parse throw OverflowException.
		int		i;

		// 入力なしなら何もしない.
		if( arr.Length == 0 )
		{
			// Empty input leaves the count and label unchanged.
			return;
		}
		
		// 数値になるまで次いく.
		for( i=0; i<arr.Length; i++ )
		{
			// 0～9の間か.
			if( arr[i] < '0' || '9' < arr[i] )
			{
				// 次はセットなし.
				_message = "1";

				// おしまい.
				break;
			}
		}

		// 個数を設定.
		nCount = int.Parse(_message);
		
		// 1以下なら.
		if( nCount <= 0 )
		{
			// 1個に補正.
			nCount = 1;
		}

		// 最大数なら補正.
		if( nCount > m_CountMax )
		{
			// 最大数に合わせる.
			nCount = m_CountMax;
		}
		// 個数を更新.
		m_Count = nCount;
		// 数量ラベルに表示.
		m_ItemCountLabel.text = m_Count.ToString();

		// ボタンを押しっぱなし状態から復帰させる.
		m_IsPressUp		= false;
		m_IsPressDown	= false;
	}
	/// <summary>
	/// アイテム情報を取得する.
	/// </summary>
	/// <returns></returns>
	[System.Diagnostics.DebuggerHidden]
	public IEnumerator GetItemInfo( )
	{
        // tempBag points first at the bag list and later at the warehouse list, because the same
        // loops run over both.
        InventoryListResponsePacket.Bag[] tempBag;
        // Bag is a struct, since a nullable of it is used. Each assignment to tempData copies a
        // record rather than sharing one.
        InventoryListResponsePacket.Bag   tempData;

		// アイテム情報
		ItemElement			itemData;

		// 情報取得リクエスト数
		int nRequestCount;

		// 強化情報を初期化.
		m_EQWeaponInfo = null;
		// Five entries are appended below in slot order. Clearing first keeps the list at five
		// entries across repeated Boots.
		m_EquipUpgradeItemInfo.Clear();

		//--------------------------------------------------
		// インベントリにアイテムリストリクエスト.
		//--------------------------------------------------
		// バッグ情報を受信するまで待つ.
		yield return CommonApi.GetInventoryItemListStart(
			delegate( InventoryListResponsePacket obj )
			{
				// The code after this yield reads m_BagPacket, so it relies on this callback
				// having stored the packet before the wait ends.
				m_BagPacket = obj;	// 受け取ったアイテム情報.
			}
		);

		// 倉庫情報を受信するまで待つ
		yield return CommonApi.ListupGarageStart( res =>
		{
			// The warehouse list is read after this yield, when the dataS loop requests details
			// for weapons and armor stored there.
			m_WarehousePacket = res;
		} );

		// 辞書のクリア.
		m_WeaponUniqueDict.Clear();
		// 辞書のクリア.
		m_ClothUniqueDict.Clear();

		// 通信中表示.
		CommonUtilBase.CreateConnectDialog();

		// 装備情報取得.
		m_EquipPacket = m_Manager.EquipListPacket;

		//--------------------------------------------------
		// 装備中のアイテムを取得.
		//--------------------------------------------------
		for( int k=0; k<5; ++k )
		{
			// Each of the first five equip slots adds exactly one entry, so index k of
			// m_EquipUpgradeItemInfo matches slot k. If no bag item matches a slot, a default Bag
			// is added instead. inEquipItemList must hold at least five entries.
			tempData = new InventoryListResponsePacket.Bag();
			// This loop is bounded by inBagItemCount, while the later loops use inBag.Length.
			for( int i=0; i<m_BagPacket.inBagItemCount; ++i )
			{
				// 装備中アイテムの一意キーと一致したら
				if( m_BagPacket.inBag[i].itemUniqueNo == m_EquipPacket.inEquipItemList[k] )
				{
					// The first bag item with the slot's unique number is taken, and the break
					// ends the search.
					tempData = m_BagPacket.inBag[i];
					break;
				}
			}
			m_EquipUpgradeItemInfo.Add( tempData );
		}

        //--------------------------------------------------
        // 装備中(アバター含む)アイテムを取得.
        //--------------------------------------------------
        m_EquipAllItemList.Clear();
		// This collects bag items only, not warehouse items, whose unique number appears in the
		// equip list or the avatar list. A number listed more than once produces more than one
		// copy.
		tempBag = m_BagPacket.inBag;
		for( int i=0; i<tempBag.Length; ++i )
		{
			tempData = tempBag[i];

			// The equip list and the avatar list are checked independently. An item found in both
			// is added twice.
			for( int k=0; k<m_EquipPacket.inEquipItemList.Length; ++k )
			{
				if( tempData.itemUniqueNo == m_EquipPacket.inEquipItemList[k] )
				{
					m_EquipAllItemList.Add(tempData);
				}
			}
			for( int k=0; k<m_EquipPacket.avatarItemList.Length; ++k )
			{
				if( tempData.itemUniqueNo == m_EquipPacket.avatarItemList[k] )
				{
					m_EquipAllItemList.Add(tempData);
				}
			}
		}

		//--------------------------------------------------
		// 武器・防具の詳細情報をリクエスト.
		//--------------------------------------------------
		nRequestCount = 0;

		// バッグの中身.
		tempBag = m_BagPacket.inBag;
		// One detail request is started per bag item of kind 2 (weapon) or kind 3 (armor).
		// nRequestCount counts every started request so that the wait below knows how many replies
		// to expect.
		for( int i=0; i<tempBag.Length; ++i )
		{
			tempData = tempBag[i];
			// Kinds other than 2 and 3 get no request and are not counted.
			itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find( tempData.itemNo );

			// 武器の場合
			if( itemData.itemKind == 2 )
			{
				// The coroutine stores its reply in m_WeaponUniqueDict. That addition is what the
				// completion loop counts.
				StartCoroutine( WepoanInfoGet( tempData.itemUniqueNo ) );
				nRequestCount++;
			}
			// 防具の場合
			else if( itemData.itemKind == 3 )
			{
				// Armor replies go to m_ClothUniqueDict, which is counted the same way.
				StartCoroutine( ArmorInfoGet( tempData.itemUniqueNo ) );
				nRequestCount++;
			}
		}

		// 倉庫の中身.
		tempBag = m_WarehousePacket.dataS;
		// The warehouse requests are added to the same nRequestCount, so the wait covers both
		// lists.
		for( int i=0; i<tempBag.Length; ++i )
		{
			tempData = tempBag[i];
			itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find( tempData.itemNo );

			// 武器の場合
			if( itemData.itemKind == 2 )
			{
				StartCoroutine( WepoanInfoGet( tempData.itemUniqueNo ) );
				nRequestCount++;
			}
			// 防具の場合
			else if( itemData.itemKind == 3 )
			{
				StartCoroutine( ArmorInfoGet( tempData.itemUniqueNo ) );
				nRequestCount++;
			}
		}

		// 全部受信するまで待つ.
		while( nRequestCount != m_WeaponUniqueDict.Count + m_ClothUniqueDict.Count )
		{
			// The loop has no time limit. It yields every frame until the number of stored replies
			// equals the number of requests, and only then is the connect dialog removed.
			yield return null;
		}

		//--------------------------------------------------.
		// 情報設定.
		//--------------------------------------------------.
		yield return BarParamSet();

		//--------------------------------------------------.
		// 説明文設定.
		//--------------------------------------------------.
		if ( m_IsDetail )
		{
			// DescriptionSet first clears the name and parameter labels that BarParamSet just
			// filled. They are refilled only when SetItemDescInfo runs in the description
			// callback.
			yield return DescriptionSet();
		}

		// 通信中表示を消す.
		CommonUtilBase.DeleteConnectDialog();
	}

	// 武器の情報取得
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator WepoanInfoGet(long UniqueNo)
	{
		// 受信した武器情報
		ItemInfoWeaponResponsePacket weaponRes = null;

		// 通信の受信を一時的に取って来る
		PacketRecieveHandler eventHandler = new PacketRecieveHandler(
			( packetType, packet ) =>
			{
				// 武器情報の受信.
				if(packet is ItemInfoWeaponResponsePacket)
				{					
					// Several of these coroutines run at once and every handler sees every packet.
					// The type check and the unique-number check make sure each coroutine keeps
					// only its own reply.
					if(((ItemInfoWeaponResponsePacket)packet).inUniqueNo == UniqueNo)
					{
						// Storing the reply here ends the polling loop on the next frame.
						weaponRes			= (ItemInfoWeaponResponsePacket)packet;
					}
				}
			}
		);

		// イベントハンドラ(NetworkManager受信)を設定.
		NetManager.inst.packetRecieveEvent += eventHandler;

		// 武器情報をリクエスト.
		NetManager.inst.SendPacket(new ItemInfoRequestPacket(UniqueNo), true);

		// まだデータが来ていなければ待つ
		while ( weaponRes == null )
		{
			// This polls once per frame until the handler has stored a reply. The handler is
			// removed only after that.
			yield return null;
		}

		// 終わったから戻す.
		NetManager.inst.packetRecieveEvent -= eventHandler;

		// 辞書に登録.
		m_WeaponUniqueDict.Add(UniqueNo, weaponRes);

		// This scans the five equipped-slot entries. When this weapon is equipped, its reply
		// becomes m_EQWeaponInfo.
		foreach ( InventoryListResponsePacket.Bag bag in m_EquipUpgradeItemInfo )
		{
			if(bag.itemUniqueNo != UniqueNo)
				continue;

			// If more than one equipped slot holds a weapon, whichever reply is processed last is
			// kept.
			m_EQWeaponInfo = weaponRes;
		}
	}
	// 防具の情報取得
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator ArmorInfoGet(long UniqueNo)
	{
		// 受信した防具情報
		ItemInfoClothingResponsePacket clothRes = null;

		// 防具情報をリクエスト.
		NetManager.inst.SendPacket( new ItemInfoRequestPacket( UniqueNo ), true );

		// 通信の受信を一時的に取って来る
		PacketRecieveHandler eventHandler = new PacketRecieveHandler(
			( packetType, packet ) =>
			{
				// 防具情報の受信.
				if(packet is ItemInfoClothingResponsePacket)
				{					
					// This has the same per-packet filtering as the weapon handler, on the
					// clothing reply type.
					if(((ItemInfoClothingResponsePacket)packet).inUniqueNo == UniqueNo)
					{
						clothRes = (ItemInfoClothingResponsePacket)packet;
					}
				}
			}
		);

		// イベントハンドラ(NetworkManager受信)を設定.
		NetManager.inst.packetRecieveEvent += eventHandler;
	
		// 受信待ち.
		while( clothRes == null )
		{
			// This polls each frame. In this coroutine the request was sent before the handler was
			// added.
			yield return null;
		}

		// 終わったから戻す.
		NetManager.inst.packetRecieveEvent -= eventHandler;

		// 辞書に登録.
		m_ClothUniqueDict.Add(UniqueNo, clothRes);

		// Only armor found among the five equipped slots is placed in m_EQClothInfoList.
		foreach ( InventoryListResponsePacket.Bag bag in m_EquipUpgradeItemInfo )
		{
			if (bag.itemUniqueNo != UniqueNo)
			{
				continue;
			}

			// The subkind comes from the static item table, looked up by the slot's item number.
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(bag.itemNo);
			byte subKind = itemElement.itemsubKind;

			// For example, subkind 2 goes to slot 1. Subkinds other than 1, 2 and 3, such as 4,
			// are not stored.
			if (subKind == 2)
			{
				//防具の場合はリストに追加
				m_EQClothInfoList[1] = clothRes;
			}
			else if (subKind == 3)
			{
				//防具の場合はリストに追加
				m_EQClothInfoList[2] = clothRes;
			}
			else if (subKind == 1)
			{
				// Subkind 1 takes slot 0, which completes the three-slot mapping prepared in
				// Awake.
				m_EQClothInfoList[0] = clothRes;
			}
		}
	}
	/// <summary>
	///  右下のバー情報を設定.
	/// </summary>
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator BarParamSet()
	{
		//----------------------------------------.
		// アイテムの情報を取得.
		//----------------------------------------.
		ItemElement	itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_ItemNo );

		// 装備可能キャラ名.
		string charaName;

		//--------------------------------------------------.
		// アイテムの情報を取得する.
		//--------------------------------------------------.
		// アイテム名を表示.
		m_DispItemBar.NameLabel.text = itemData.jpName;

		// アイテムパラメータ情報を初期化.
		m_DispItemBar.ParamLabel.text = string.Empty;

		// 中等区分が武器だったら.
		if(itemData.itemKind == 2)
		{
			//----------------------------------------.
			// アイテムの情報を取得.
			//----------------------------------------.
            ItemInfoWeaponResponsePacket	weaponRes = null;

            //	武器パラメータを取得
            weaponRes = m_WeaponUniqueDict[m_ItemUniqueNo];

			//----------------------------------------.
			// 武器情報.
			//----------------------------------------.
			if( m_ItemType != TYPE_WEAK )
			{
				// 武器情報を取得.
				WeaponTypeElement	wepTypeData = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find( m_ItemType );

				// 武器名を表示.
				m_DispItemBar.NameLabel.text +=  wepTypeData.name;
			}
			// 強化情報
			if ( weaponRes.inUpgradeCount != 0 )
			{
				//武器の強化情報を追加
				m_DispItemBar.NameLabel.text += string.Format( Module.gwl<string>( 1908608311u ), weaponRes.inUpgradeCount, itemData.upgMaxLv );
			}

			// 装備可能キャラ名を取得.
			charaName = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo( m_ReleaseCharaNo );
			// Before this point, a weapon type name is appended when m_ItemType differs from 1,
			// and an upgrade suffix built from inUpgradeCount and upgMaxLv is appended when the
			// count is nonzero. The wrap here then encloses the whole label when the character
			// name is non-empty or the passed stack is reported as enhanced.
			if( charaName != string.Empty || ( m_ItemStack.HasValue && CommonUtil.GetItemTypeEnhanced( m_ItemStack.Value ) ) )
			{
				// The prefix and suffix are added around text that may already contain the type
				// name and upgrade suffix.
				m_DispItemBar.NameLabel.text = Module.gwo<string>( 3991892871u ) + m_DispItemBar.NameLabel.text + Module.gwp<string>( 4065301959u );
			}

			// アイテムパラメータ情報を設定.
			m_DispItemBar.ParamLabel.text += CommonUtil.GetWeaponParamText( weaponRes, null, null );

		}
		// 中等区分が防具(アクセサリ以外)だったら.
		else if( itemData.itemKind == 3 && itemData.itemsubKind != 4 )
		{
			// Armor whose subkind is not 4 reads its reply from m_ClothUniqueDict by this item's
			// unique number, which expects GetItemInfo to have stored it. Other kinds show only
			// their name and icon.
			ItemInfoClothingResponsePacket ClothInfo = null;

			// 防具パラメータを取得
			ClothInfo = m_ClothUniqueDict[m_ItemUniqueNo];

			// 強化情報
			if ( ClothInfo.inUpgradeCount != 0 )
			{
				//防具の強化情報を追加
				m_DispItemBar.NameLabel.text += string.Format( Module.gwn<string>( 3822855353u ), ClothInfo.inUpgradeCount, itemData.upgMaxLv );
			}

			// 装備可能キャラ名を取得.
			charaName = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo( m_ReleaseCharaNo );
			// The wrapping rule is the same as for weapons. It runs after the upgrade suffix, so
			// the suffix ends up inside the wrap.
			if( charaName != string.Empty || ( m_ItemStack.HasValue && CommonUtil.GetItemTypeEnhanced( m_ItemStack.Value ) ) )
			{
				// The whole label is replaced by prefix, current label and suffix.
				m_DispItemBar.NameLabel.text = Module.gwm<string>( 539089971u ) + m_DispItemBar.NameLabel.text + Module.gwn<string>( 2133328376u );
			}

			// アイテムパラメータ情報を設定.
			m_DispItemBar.ParamLabel.text += CommonUtil.GetClothParamText( ClothInfo, null );
		}

		// アイテム情報を格納.
		m_DispItemBar.SetItemIcon( itemData );

		// This finishes in one step. GetItemInfo's yield return on it resumes only after the icon
		// is set.
		yield break;
	}

	/// <summary>
	/// 説明文の設定.
	/// </summary>
	[System.Diagnostics.DebuggerHidden]
	private IEnumerator DescriptionSet()
	{
		//説明文とラベルを初期化する.
		m_DescLabel.text = string.Empty;
		// Both labels start empty until the description callback refills them through
		// SetItemDescInfo.
		m_DispItemBar.NameLabel.text = string.Empty;
		m_DispItemBar.ParamLabel.text = string.Empty;

		//説明対象のアイテム情報
		InventoryListResponsePacket.Bag itemInfo = default( InventoryListResponsePacket.Bag );
		// With a stack, its full record is used. Otherwise a default record is built from the
		// unique number, item number and current count.
		if(m_ItemStack.HasValue)
		{
			//アイテムの情報をもらっている.
			itemInfo = m_ItemStack.Value;
		}
		else
		{
			// Right after Boot, m_Count equals m_CountMax, so the count written here is the count
			// that was passed in.
			itemInfo.itemUniqueNo	= m_ItemUniqueNo;
			itemInfo.itemNo = m_ItemNo;
			itemInfo.itemCount	= m_Count;
		}
		// itemInfo is a struct copy. Setting uneven_reduce to m_ItemType here leaves m_ItemStack
		// unchanged.
		itemInfo.uneven_reduce = m_ItemType;

		// 説明文の取得.
		StartCoroutine
		(
			// アイテムデータを渡して.
			ItemDescription.SetDescription( itemInfo, 0, (descInfo) =>
				{
					//説明文のデータ書き換え.
					m_DescLabel.text = descInfo.desc;
					//アイテムの情報を取得.
					ItemElement data = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemInfo.itemNo);
					//説明文の種類にそって中身を書き換え.
					m_DispItemBar.SetItemDescInfo(descInfo, data);
				}
			)
		);

		// 説明文の表示位置を戻す.
		m_ScrollBar.scrollValue = 0.0f;

		// This returns without waiting for the description coroutine started above. GetItemInfo
		// can therefore remove the connect dialog before the description text arrives.
		yield break;
	}

	//--------------------------------------------------.
#endregion

	//--------------------------------------------------.
#region Text.
	//--------------------------------------------------.
	private void LoadText()
	{
		// A new dictionary is built on each Awake, so only LoadText's entries are in it.
		m_TextDict = new CompactDictionary<int, string>();
		string strTmp;

		// Every key index is filled with an empty string first. A TEXT_KEY with no assignment
		// below then still returns "" from GetText instead of lacking an entry.
		for (int i=0; i<Enum.GetNames(typeof(TEXT_KEY)).Length; i++ )
		{
			// 一時領域に保存
			strTmp = "";

			m_TextDict.Add( i, strTmp );
		}

		//------------------------------
		// リソースデータ
		//------------------------------
		m_TextDict[(int)TEXT_KEY.SELECT_TITLE]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_45);			// 選択タイトル
		m_TextDict[(int)TEXT_KEY.SEL_WEAPON]			= StringTable.GetStringTable(StringTable.TableData.COMMON_WEAPON);			// 武器
		m_TextDict[(int)TEXT_KEY.SEL_HEAD]				= StringTable.GetStringTable(StringTable.TableData.COMMON_ARMS_HEAD);		// 防具:頭
		m_TextDict[(int)TEXT_KEY.SEL_TOPS]				= StringTable.GetStringTable(StringTable.TableData.COMMON_ARMS_BODY);		// 防具:上
		m_TextDict[(int)TEXT_KEY.SEL_BOTTOMS]			= StringTable.GetStringTable(StringTable.TableData.COMMON_ARMS_HAND);		// 防具:下
		m_TextDict[(int)TEXT_KEY.SEL_EQ_NONE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_31);		// 装備:なし

		m_TextDict[(int)TEXT_KEY.SEL_CHK_NON_DET]		= StringTable.GetStringTable(StringTable.TableData.COMMON_NONE);			// 詳細：無し
		m_TextDict[(int)TEXT_KEY.SEL_CHK_CNT]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXTCOMMON_92);		// 詳細：残数
		m_TextDict[(int)TEXT_KEY.SEL_CHK_EQ_ITEM]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_16);			// 詳細：装備中アイテム
		m_TextDict[(int)TEXT_KEY.SEL_CHK_EQ_ITEM_DESC]	= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_61);			// 詳細：装備中アイテム説明
		m_TextDict[(int)TEXT_KEY.SEL_UP_CONF_TITLE]		= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_6);			// 詳細：強化済アイテム
		m_TextDict[(int)TEXT_KEY.SEL_UP_ERR_MSG_MAX]	= StringTable.GetStringTable(StringTable.TableData.ERROR_UPGRADE_LIMIT);	// 詳細：限界レベルエラー
		m_TextDict[(int)TEXT_KEY.SEL_UP_ERR_MSG_CANNOT]	= StringTable.GetStringTable(StringTable.TableData.ERROR_UPGRADE_CANNOT);	// 詳細：強化不可エラー
		m_TextDict[(int)TEXT_KEY.CLOSE]					= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_14);			// 閉じる
		m_TextDict[(int)TEXT_KEY.OK]					= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_10);			// OK
		m_TextDict[(int)TEXT_KEY.BACK]					= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_15);			// 戻る
		m_TextDict[(int)TEXT_KEY.CANCEL]				= StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);			// キャンセル

		m_TextDict[(int)TEXT_KEY.MAT_RIGHT_TITLE_BAG]		= StringTable.GetStringTable(StringTable.TableData.RESULT_TEXT_41);		// 右側名称(バッグ)
		// The warehouse title uses the same table entry as the bag title.
		m_TextDict[(int)TEXT_KEY.MAT_RIGHT_TITLE_WAREHOUSE]	= StringTable.GetStringTable(StringTable.TableData.RESULT_TEXT_41);		// 右側名称(倉庫)
		m_TextDict[(int)TEXT_KEY.MAT_LEFT_TITLE]		= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_40);			// 左側名称
		m_TextDict[(int)TEXT_KEY.MAT_MSG]				= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_9);		// 説明メッセージ
		m_TextDict[(int)TEXT_KEY.MAT_COST_NAME]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_72);			// 費用名称
		m_TextDict[(int)TEXT_KEY.MAT_OK]				= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_10);		// OKボタン
		m_TextDict[(int)TEXT_KEY.MAT_CAT_USE]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_5);			// カテゴリ：つかうもの
		m_TextDict[(int)TEXT_KEY.MAT_CAT_WEAPON]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_2);			// カテゴリ：ぶき
		m_TextDict[(int)TEXT_KEY.MAT_CAT_ARMOR]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_3);			// カテゴリ：ぼうぐ
		m_TextDict[(int)TEXT_KEY.MAT_CAT_COLLECT]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_4);			// カテゴリ：これくしょん
		m_TextDict[(int)TEXT_KEY.MAT_CAT_ALL]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_25);			// カテゴリ：ぜんぶ
		m_TextDict[(int)TEXT_KEY.MAT_CAT_AVA_WEAPON]	= StringTable.GetStringTable(StringTable.TableData.COMMON_COMMON_WEAPON);	// 装備中の武器
		m_TextDict[(int)TEXT_KEY.MAT_CAT_AVA_ARMOR]		= StringTable.GetStringTable(StringTable.TableData.COMMON_COMMON_ARMOR);	// 装備中の防具
		m_TextDict[(int)TEXT_KEY.MAT_ITEM_NONE]			= StringTable.GetStringTable(StringTable.TableData.UI_NONE);				// アイテムなし
		m_TextDict[(int)TEXT_KEY.MAT_SELECT]			= StringTable.GetStringTable(StringTable.TableData.UI_SELECT);				// 選択
		m_TextDict[(int)TEXT_KEY.MAT_USE]				= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_18);			// 選択(つかう)
		m_TextDict[(int)TEXT_KEY.MAT_EQUIP_MSG]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_206);		// 装備中は強化できない
		m_TextDict[(int)TEXT_KEY.MAT_NOT_USE]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_20);			// 選択（使いたくない）
		// MATD_TITLE, MAT_LEFT_TITLE and BS_TITLE all read the same table entry.
		m_TextDict[(int)TEXT_KEY.MATD_TITLE]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_40);			// 称号
		m_TextDict[(int)TEXT_KEY.MAT_MAT_MAX]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_108);		// 素材数最大
		m_TextDict[(int)TEXT_KEY.MAT_BAR_MSG_1]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_31);			// バーメッセージ1
		m_TextDict[(int)TEXT_KEY.MAT_BAR_MSG_2]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_32);			// バーメッセージ2
		m_TextDict[(int)TEXT_KEY.MAT_EXP_NAME]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_34);			// 経験値
		m_TextDict[(int)TEXT_KEY.MAT_CAT_NAME]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_35);			// カテゴリ一覧名前
		m_TextDict[(int)TEXT_KEY.MAT_MSG2]				= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_36);			// 説明メッセージ2
		m_TextDict[(int)TEXT_KEY.MAT_BAG_NAME_1]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_193);		// 左のタブ名
		m_TextDict[(int)TEXT_KEY.MAT_BAG_NAME_2]		= StringTable.GetStringTable(StringTable.TableData.BAG_TEXT_16);			// 右のタブ名

		m_TextDict[(int)TEXT_KEY.MAT_BAG]				= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_13);			// ばっぐ
		m_TextDict[(int)TEXT_KEY.MAT_HAVE_MONEY]		= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_44);			// 所持金

		m_TextDict[(int)TEXT_KEY.CNT_TITLE]				= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_54);			// 個数を選択してください
		m_TextDict[(int)TEXT_KEY.CNT_COUNT]				= StringTable.GetStringTable(StringTable.TableData.CHEST_TEXT_1);			// 個数
		m_TextDict[(int)TEXT_KEY.CNT_SELECT]			= StringTable.GetStringTable(StringTable.TableData.UI_SELECT);				// 選択
		m_TextDict[(int)TEXT_KEY.CNT_CANCEL]			= StringTable.GetStringTable(StringTable.TableData.CHEST_TEXT_3);			// キャンセル
		m_TextDict[(int)TEXT_KEY.CNT_DELETE]			= StringTable.GetStringTable(StringTable.TableData.CHEST_TEXT_4);			// 削除

		m_TextDict[(int)TEXT_KEY.CONF_TITLE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_20);		// 確認
		m_TextDict[(int)TEXT_KEY.CONF_UPG_EQ]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_21);		// 強化装備品
		m_TextDict[(int)TEXT_KEY.CONF_UPG_ITEM]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_22);		// 強化アイテム
		m_TextDict[(int)TEXT_KEY.CONF_UPG_COST]			= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_72);			// 強化費用
		m_TextDict[(int)TEXT_KEY.CONF_UPG_PROB]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_25);		// 成功確率
		m_TextDict[(int)TEXT_KEY.CONF_MSG]				= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_9);		// 確認アナウンス
		m_TextDict[(int)TEXT_KEY.CONF_UPGRADE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_28);		// 強化する
		m_TextDict[(int)TEXT_KEY.CONF_CANCEL]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_30);		// やめる

		m_TextDict[(int)TEXT_KEY.SUCCESS_TITLE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_16);		// 成功タイトル
		m_TextDict[(int)TEXT_KEY.SUCCESS_MSG]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_15);			// 成功メッセージ

		m_TextDict[(int)TEXT_KEY.FAIL_TITLE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_16);			// 失敗タイトル
		m_TextDict[(int)TEXT_KEY.FAIL_MSG]				= StringTable.GetStringTable(StringTable.TableData.STRENGTH_20);			// 失敗メッセージ
		m_TextDict[(int)TEXT_KEY.FAIL_ITEM_NONE]		= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_18);		// 材料がない
		m_TextDict[(int)TEXT_KEY.FAIL_MONEY_LOW]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_132);		// お金がない

		m_TextDict[(int)TEXT_KEY.BS_TITLE]				= StringTable.GetStringTable(StringTable.TableData.SHOP_TEXT_40);			// 商品選択
		m_TextDict[(int)TEXT_KEY.BS_ITEM_BACK]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_29);		// 材料を返す
		m_TextDict[(int)TEXT_KEY.BS_WAREHOUSE]			= StringTable.GetStringTable(StringTable.TableData.STRENGTH_TEXT_32);		// 倉庫と交換

		m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_SEX]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_17);			// 装備可能（性別）
		m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_LV]			= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_EQUIP_LV);	// 装備可能（レベル）
		m_TextDict[(int)TEXT_KEY.ITD_EQ_CAN_JOB]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_19);			// 装備可能（職業）

		m_TextDict[(int)TEXT_KEY.ITD_KIND]				= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_KIND);		// 種別
		m_TextDict[(int)TEXT_KEY.ITD_WEAPON]			= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_WEAPON);		// 武器
		m_TextDict[(int)TEXT_KEY.ITD_ARMOR]				= StringTable.GetStringTable(StringTable.TableData.COMMON_ARMOR);			// 防具
		m_TextDict[(int)TEXT_KEY.ITD_HEAD]				= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_HEAD);		// 装備(頭)
		m_TextDict[(int)TEXT_KEY.ITD_TOPS]				= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_TOPS);		// 装備(上)
		m_TextDict[(int)TEXT_KEY.ITD_BOTTOMS]			= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_BOTTOMS);	// 装備(下)
		m_TextDict[(int)TEXT_KEY.ITD_ACCESSARY]			= StringTable.GetStringTable(StringTable.TableData.COMMON_ARMS_LEGS);		// アクセサリ
		m_TextDict[(int)TEXT_KEY.ITD_USE]				= StringTable.GetStringTable(StringTable.TableData.HELP_GACHA_16);			// 使用
		m_TextDict[(int)TEXT_KEY.ITD_COLLECT]			= StringTable.GetStringTable(StringTable.TableData.LIST_09);				// コレクションアイテム
		m_TextDict[(int)TEXT_KEY.ITD_QUEST]				= StringTable.GetStringTable(StringTable.TableData.QUEST_125);				// クエスト
		m_TextDict[(int)TEXT_KEY.ITD_AVATAR_WEAPON]		= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_11);			// 服装
		m_TextDict[(int)TEXT_KEY.ITD_AVATAR_ARMOR]		= StringTable.GetStringTable(StringTable.TableData.ITEM_DETAIL_AVATAR_ARMOR);	// 服装
		m_TextDict[(int)TEXT_KEY.ITD_MAN]				= StringTable.GetStringTable(StringTable.TableData.ITEM_TEXT_142);			// 男性用
		m_TextDict[(int)TEXT_KEY.ITD_WOMAN]				= StringTable.GetStringTable(StringTable.TableData.ITEM_TEXT_141);			// 女性用

		m_TextDict[(int)TEXT_KEY.ITD_MAX_STACK]			= StringTable.GetStringTable(StringTable.TableData.ITEM_TEXT_137);			// 最大個数
		m_TextDict[(int)TEXT_KEY.ITD_WEIGHT]			= StringTable.GetStringTable(StringTable.TableData.ITEM_TEXT_130);			// 重さ
		m_TextDict[(int)TEXT_KEY.ITD_EXP]				= StringTable.GetStringTable(StringTable.TableData.ITEM_TEXT_129);			// 経験値
		m_TextDict[(int)TEXT_KEY.ITD_MAX_LV]			= StringTable.GetStringTable(StringTable.TableData.COMMON_TEXT_99);			// 最大レベル
	}

	/// <summary>
	/// ワークテキストを返す
	/// </summary>
	public string GetText( TEXT_KEY key )
	{
		// This indexes by the enum's integer value, which works because LoadText created one entry
		// per member.
		return m_TextDict[ (int)key ];
	}
#endregion
	//--------------------------------------------------.
#region Focus_Func.
	//--------------------------------------------------.
	/// <summary>
	/// フォーカスマネージャが必要設定を実施.
	/// </summary>
	private void SetFocus()
	{
		// This runs from Awake, so m_FocusCom exists before Boot requests focus and before the
		// click handlers check it for null.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(),
															 UIFocusableComponent.OperationMode.Press,
															 this.gameObject );
	}

	/// <summary>
	/// ウィンドウ上フォーカス配置リストを生成.
	/// </summary>
	/// <returns></returns>
	private List<GameObject> GetFocusObjList()
	{
		// The list is handed to CreateAndSetFocus in the order built here: the scroll collider if
		// present, then down, up, OK and cancel.
		List<GameObject>	rets = new List<GameObject>();
		
		// ウィンドウ上の各コンポーネントの取得.
		if (m_ScrollCol != null)
		{ 
			// The scroll collider is optional. The four buttons are added unconditionally and must
			// be assigned.
			rets.Add( m_ScrollCol.gameObject );
		}
		rets.Add( m_DownButton );
		rets.Add( m_UpButton );
		rets.Add( m_OkButton );
		rets.Add( m_CancelButton );

		return rets;
	}
	//--------------------------------------------------.
#endregion

}//ShopSellItemCountWindow
// EOF
