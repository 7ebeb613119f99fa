/*
 * Lists either shop products or gacha prizes in a fixed pool of twenty reused icon bars, one page
 * at a time, and shows the selected entry's name, description and, where the item allows it, an
 * avatar, pet or furniture preview or a voice sample. The product Init overload pages the filtered
 * product list after one fixed-update wait; the gacha overload loads the prizes and starts with
 * the gacha info bar selected. Page changes and bar clicks go through ItemUpdateBar or
 * GachaUpdateBar and ClickBar into ItemSetInfo or GachaSetInfo, which set m_DispMode; DispUpdate
 * then switches the layout and starts the matching preview coroutine. m_Mode, m_DispMode and
 * m_SelectBar are shared by nearly every method, and the bar pool built in Awake must exist before
 * either Init runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;
public class AcShopLineupWindow : UiPanelControl
{
	[SerializeField] private	 UILabel		m_TitleLabel;
	[SerializeField] private	 UILabel		rateInfoButtonLabel;
	[SerializeField] private	 GameObject		rateInfoButtonObject;
	[SerializeField] private	 UILabel		m_PreviewButtonLabel;
	[SerializeField] private	 GameObject		m_PreviewButtonObj;
	[SerializeField] private	 ScrollBarPanel_lambda		m_ScrollBarPanel;
	[SerializeField] private	 BarPageControl		m_BarPageCtrl;
	[SerializeField] private	 GameObject		m_LoadingBarObj;
	[SerializeField] private	 AcShopIconBar		m_GachaInfoBar;
	[SerializeField] private	 GameObject		m_DetailModeObj;
	[SerializeField] private	 DispItemBarBase	m_ItemBarBase;
	[SerializeField] private	 ItemDescPanel		m_ItemDescPanel;
	[SerializeField] private	 GameObject		m_PreviewModeObj;
	[SerializeField] private	 Transform		m_PreviewFrameTr;
	[SerializeField] private	 AvatarPreview		m_PreviewCtrl;
	[SerializeField] private	 Camera			m_PreviewCam;
	[SerializeField] private	 PetViewer		m_PetViewer;
	// myroom
	[SerializeField] private Transform m_preview_top_left;
	[SerializeField] private Transform m_preview_bottom_right;
	[SerializeField] private GameObject m_preview_collider;
	[SerializeField] private UITextButton m_preview_reset_button;
	/// <summary>
	/// Created in Awake; furniture previews and the ModelDisp setter switch it on and off together
	/// with the avatar and pet viewers.
	/// </summary>
	private ModelViewer m_furniture_viewer;

	/// <summary>
	/// Prizes of the current gacha, paged by GachaUpdateBar; it can hold fewer entries than
	/// gacha_prize_count until more are fetched.
	/// </summary>
	private GachaPrize[]				m_GachaPrize;
	/// <summary>
	/// Product list with every entry whose game_id is 0 removed, paged by ItemUpdateBar.
	/// </summary>
	private ACShopProductData[]			m_ProductDatas;

	/// <summary>
	/// Holds exactly MAX_BAR_COUNT bars created once in CreateBar; each page change rewrites their
	/// data instead of creating new bars.
	/// </summary>
	private List<AcShopIconBar>			m_BarList;
	private GameObject					m_BarPrefab;

	/// <summary>
	/// The highlighted bar. It can be m_GachaInfoBar, which is not in m_BarList, so code that
	/// re-selects a prize on a page change checks against it.
	/// </summary>
	private AcShopIconBar				m_SelectBar;
	/// <summary>
	/// Prize of the last selected gacha bar; GachaUpdateBar matches it by product_id to highlight
	/// the same prize again after a redraw.
	/// </summary>
	private GachaPrize					m_SelectPrize;

	private AcShopGachaWindow			m_GachaWindow;
	/// <summary>
	/// Preview coroutines use this to keep freshly loaded models hidden while the gacha result
	/// window is showing.
	/// </summary>
	private bool IsResultWindowHidden => m_GachaWindow == null || !m_GachaWindow.IsGachaResultWindowActive;
	/// <summary>
	/// Index into AccountPlayerInfos of the avatar shown in the preview; compared with the gacha
	/// window's index to detect that another character was chosen.
	/// </summary>
	private	int							m_SelectPlayerIdx;
	private string						m_packIdLabel;
	/// <summary>
	/// Item number whose voice files were last downloaded; PlayVoice downloads again only when the
	/// selected item differs. Starts at 0.
	/// </summary>
	private int							m_selectItemNumber;

	private bool						m_IsPet;
	private bool						m_IsVoice;
	/// <summary>
	/// Set at the end of the gacha Init, after the first page is drawn, which is why GachaUpdateBar
	/// also checks box_flg directly.
	/// </summary>
	private bool						m_IsBoxGacha;
	private bool 						m_IsEmotion;
	/// <summary>
	/// Chooses which array the bars are filled from and which SetInfo method a click runs.
	/// </summary>
	private enum Mode
	{
		Gacha,
		Item,
	}
	private Mode						m_Mode;

	/// <summary>
	/// Detail shows the description, Preview shows a 3D model in place of it, Sound keeps the
	/// description and turns the preview button into a play or emotion button.
	/// </summary>
	private enum DispMode
	{
		Detail,
		Preview,
		Sound,
	}
	private DispMode					m_DispMode;


	// 通常販売
	private ACShopProductData			m_SelectProductData;
	private readonly string				MONTHLY_COURSE_TYPE_CODE		= "DMS";
	private readonly string				COURSE_ICON_NAME				= "tebanashi";
	private readonly string				PACK_ITEM_TYPE_CODE				= "PCK";
	/// <summary>
	/// Bars per page and size of the bar pool; paging arithmetic in InitTask, ItemUpdateBar and
	/// GachaUpdateBar relies on both being this value.
	/// </summary>
	private readonly int				MAX_BAR_COUNT					= 20;

	// ガチャ
	private GachaDetailInfo				m_GachaDetailInfo;
	/// <summary>
	/// Default delay handed to StartEmotion; Awake replaces it with the EMOTION_START_TIME constant
	/// when that exists.
	/// </summary>
	private float						m_emotionStartTime = 2f;
	/// <summary>
	/// Room size handed to the furniture preview; Awake replaces it from MYROOM_INITIAL_SIZE when
	/// that constant exists.
	/// </summary>
	private int							m_myRoomSize = 2;

	// Parents側にあるオブジェクトに対する処理用デリゲート
	private System.Action<AcShopIconBar>	m_InfoUpdateAction;

	// ペットステータスのキーと補正先の対応
	private static Dictionary< string, int >	s_StatusIndexDic;

	public string TitleText
	{
		set { m_TitleLabel.text = value; }
	}
	public DispItemBarBase ItemBarBase { get { return m_ItemBarBase; } }

	public ACShopProductData SelectProductData { get { return m_SelectProductData; } }

	/// <summary>
	/// Assigning replaces the prize array and redraws the current page at once, so the bar pool and
	/// page control must already be set up.
	/// </summary>
	public GachaDetailInfo GachaDetailInfo
	{
		get { return m_GachaDetailInfo; }
		set
		{
			m_GachaDetailInfo = value;
			m_GachaPrize = m_GachaDetailInfo.gacha_prize.ToArray();
			// A null result falls back to an empty array, so GachaUpdateBar hides every bar
			// instead of indexing a null array.
			if (m_GachaPrize == null)
				m_GachaPrize = new GachaPrize[0];

			GachaUpdateBar();
		}
	}

	/// <summary>
	/// A bar with no item element counts as no selection, so the model and preview logic treats it
	/// like an empty choice.
	/// </summary>
	private bool IsSelectedBar { get { return (m_SelectBar != null) && (m_SelectBar.Element != null); } }

	/// <summary>
	/// Each viewer is enabled only when value is true and the selected element has that viewer's
	/// kind; with no usable selection all of them, and the furniture reset button, are hidden.
	/// </summary>
	public bool ModelDisp
	{
		set
		{
			if (IsSelectedBar)
			{
				if (m_PreviewCtrl != null) {
					m_PreviewCtrl.ModelDisp = value && m_SelectBar.Element.isPrev;
				}
				if (m_PetViewer != null) {
					m_PetViewer.EnableModel = value && m_SelectBar.Element.isPet;
				}
				if (m_furniture_viewer != null) {
					m_furniture_viewer.is_enabled_preview = value && m_SelectBar.Element.isFurniture;
				}
				if (m_preview_reset_button != null) {
					m_preview_reset_button.gameObject.SetActive(value && m_SelectBar.Element.isFurniture);
				}
			} else {
				if (m_PreviewCtrl != null) {
					m_PreviewCtrl.ModelDisp = false;
				}
				if (m_PetViewer != null) {
					m_PetViewer.EnableModel = false;
				}
				if (m_furniture_viewer != null) {
					m_furniture_viewer.is_enabled_preview = false;
				}
				if (m_preview_reset_button != null) {
					m_preview_reset_button.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Callback run by ItemSetInfo and GachaSetInfo with the chosen bar, letting the owning window
	/// update its own objects for that selection.
	/// </summary>
	public Action< AcShopIconBar > InfoUpdateAction
	{
		set { m_InfoUpdateAction = value; }
	}

	/// <summary>
	/// The product setup runs as a coroutine, so its effects show up a fixed update later, not when
	/// Init returns.
	/// </summary>
	public void Init( ACShopProductData[] items , ACShopProductData select_data )
	{
		StartCoroutine( InitTask( items , select_data ) );
	}

	private IEnumerator InitTask( ACShopProductData[] items , ACShopProductData select_data )
	{
		// Clicks stay blocked for the whole setup and are released only on its last step.
		AcShopManager.Inst.SetClickOnOff( false );

		// スクロール用データのセット
		items = Array.FindAll( items , check => check.game_id != 0 );

		m_ProductDatas		= items;
		m_SelectProductData = select_data;

		m_Mode			= Mode.Item;
		m_DispMode		= DispMode.Detail;
		m_BarPageCtrl.CalcMaxPage( m_ProductDatas.Length , MAX_BAR_COUNT );

		m_IsPet = false;

		m_IsVoice = select_data != null && select_data.category == AcTopWindow.ShopCategory.Characters.ToString();

		if( m_SelectProductData != null )
		{
			// Keeps the last index whose product_id matches; if none matches, index stays 0 and
			// page 1 is shown.
			int index = 0;
			for( var i = 0 ; i < m_ProductDatas.Length ; i++ )
			{
				if( m_SelectProductData.product_id == m_ProductDatas[ i ].product_id )
					index = i;
			}

			// Converts the zero-based index to a one-based page. Index 19 gives count 20, 20 / 20
			// + 1 = 2, and the exact multiple drops it to page 1; index 20 gives count 21 and page
			// 2.
			int count	= index + 1;
			int page	= count / MAX_BAR_COUNT + 1;
			if( count != 0 && count % MAX_BAR_COUNT == 0 )
				page--;

			m_BarPageCtrl.NowPage = page;
		}
		else
		{
			m_BarPageCtrl.NowPage = 1;
		}

		// Bars are filled and the scroll position computed only after this wait, since
		// SetScrollPosition reads bar positions and panel bounds.
		yield return new WaitForFixedUpdate();

		// Clicks the bar matching select_data, which sets m_SelectBar, so the following
		// SetScrollPosition can bring that bar into view.
		ItemUpdateBar();

		SetScrollPosition();

		m_ItemBarBase.SetItemIconEnable( false );

		PreviewInit();

		AcShopManager.Inst.SetClickOnOff( true );
	}

	/// <summary>
	/// Gacha setup runs synchronously, unlike the product overload, and leaves the gacha info bar
	/// selected.
	/// </summary>
	public void Init( GachaDetailInfo info , AcShopGachaWindow gacha_win , bool is_pet ,bool is_voice = false, bool is_emotion = false)
	{
		AcShopManager.Inst.SetClickOnOff( false );

		m_Mode			= Mode.Gacha;
		m_DispMode		= DispMode.Detail;
		m_IsPet			= is_pet;
		m_IsVoice		= is_voice;
		m_IsEmotion = is_emotion;
		m_GachaWindow = gacha_win;

		m_GachaDetailInfo	= info;
		// Same null fallback as the GachaDetailInfo setter, assigned to the field directly so the
		// setter's redraw does not run before paging is set up.
		m_GachaPrize		= info.gacha_prize.ToArray();
		if ( m_GachaPrize == null )
			m_GachaPrize = new GachaPrize[ 0 ];

		PreviewInit();

		// Pages follow the server's total prize count, which can exceed the prizes already loaded;
		// GachaUpdateBar fetches more when a page has no open prize.
		m_BarPageCtrl.CalcMaxPage( info.gacha_prize_count , MAX_BAR_COUNT );
		m_BarPageCtrl.NowPage = 1;

		// Runs before GachaUpdateBar so m_SelectBar is the info bar; that makes GachaUpdateBar
		// skip re-clicking a remembered prize and keep the summary showing.
		OnClickGachaInfoBar();

		GachaUpdateBar();

		m_IsBoxGacha	= info.box_flg;
		AcShopManager.Inst.SetClickOnOff( true );

		m_ItemBarBase.SetItemIconEnable( false );

		DispUpdate();

		SetScrollPosition();

		m_ScrollBarPanel.ScrollReset();
	}

	// ガチャのスクロールを再表示していいないので～～～
	public void InfoUpdate()
	{
		if( m_GachaWindow == null )return;
		if( m_DispMode != DispMode.Preview )return;

		// Pet gachas have no avatar controller after PreviewInit, so the avatar swap is limited to
		// non-pet previews with account characters loaded.
		if( !m_IsPet
		&& AcShopManager.Inst.AccountPlayerInfos != null
		&& AcShopManager.Inst.AccountPlayerInfos.Length > 0
		&& m_SelectPlayerIdx != m_GachaWindow.PreviewSelectPlayerInfoIdx ){
			m_SelectPlayerIdx = m_GachaWindow.PreviewSelectPlayerInfoIdx;
			m_PreviewCtrl.BaseAvatar = AcShopManager.GetAvatarDisplayFromCharacterInfo(AcShopManager.Inst.AccountPlayerInfos[m_SelectPlayerIdx]);
		}

		if( m_SelectBar == null )
			return;

		if( m_SelectBar.Element.isPet ){
			StartCoroutine(PreviewStart(((ItemElementBase)m_SelectBar.Element).generalValue1));
		} else if( m_SelectBar.Element.isFurniture ){
			FurniturePreviewStart(((ItemElementBase)m_SelectBar.Element).itemNo);
		} else {
			StartCoroutine(PreviewStart(m_SelectBar.Element));
		}
	}

	/// <summary>
	/// Builds the bar pool, hooks paging and clicks, and reads two tuning constants before any Init
	/// can run.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<AcShopIconBar>();

		// ページ送りコントロールのセット
		m_BarPageCtrl.UpdateFunc = ( page ) => 
		{
			if ( m_Mode == Mode.Item )
			{
				ItemUpdateBar();
			}
			else
			{
				GachaUpdateBar();
			}
		};

		// プレファブデータ
		m_BarPrefab = (GameObject)Resources.Load( AcShopIconBar.PREFAB_PATH );

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.AcSh_ItemBuy);

		CreateBar();

		ConstElement myRoomSize = GlobalResources.GLOBAL_RESOURCES.constData.Find("MYROOM_INITIAL_SIZE");
		if (myRoomSize != null) {
			// Only the first value is parsed; if parsing fails TryParse writes 0, not the default
			// 2.
			int.TryParse(myRoomSize.value[0], out m_myRoomSize);
		}

		// プレビュー
		m_furniture_viewer = ModelViewer.Create(m_PreviewModeObj, m_preview_top_left, m_preview_bottom_right, m_preview_collider);
		ConstElement emotionStartTime = GlobalResources.GLOBAL_RESOURCES.constData.Find("EMOTION_START_TIME");
		if (emotionStartTime != null) {
			// Parsed with the invariant culture so a decimal point reads the same on every device
			// locale; a malformed value throws here.
			m_emotionStartTime = float.Parse(emotionStartTime.value[0], CultureInfo.InvariantCulture);
		}

		// クリック時のコールバック先
		m_ScrollBarPanel.BarClickFunc = ( GameObject bar ) =>
		{
			ClickBar( bar );
		};

		if (m_LoadingBarObj != null) {
			m_LoadingBarObj.SetActive(false);
		}

		// アイテム詳細ボタン、模倣シミュレータボタン
		m_PreviewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Common_PituitaryAlchemy);

		if (m_preview_reset_button) {
			m_preview_reset_button.label_text = StringTable.GetStringTable(StringTable.TableData.Acshop_item_view_reset);
			m_preview_reset_button.SetPanelControl(this);
			m_preview_reset_button.gameObject.AddComponent<ActionCommandComponent>(); // resetException用
		}

		// The preview button stays hidden until a selected item turns it on.
		if (m_PreviewButtonObj != null) {
			m_PreviewButtonObj.SetActive(false);
		}
	}

	/// <summary>
	/// Creates MAX_BAR_COUNT bars under the scroll root, registers each with the scroll panel and
	/// hides it until a page fills it; one Reposition at the end lays out the grid.
	/// </summary>
	private void CreateBar()
	{
		// スクロール用オブジェクトの作成
		AcShopIconBar bar = default(AcShopIconBar);
		for( var i = 0 ; i < MAX_BAR_COUNT ; i++ )
		{
			bar = CommonApiBase.CreateUi( m_ScrollBarPanel.BarRoot.gameObject , m_BarPrefab , true ).GetComponent<AcShopIconBar>();

			m_ScrollBarPanel.AddBar( bar.gameObject );

			m_BarList.Add( bar );

			bar.gameObject.SetActive( false );

			TransformExtend.SetLocalPosZ( bar.transform , 0f );
		}

		m_ScrollBarPanel.BarRoot.Reposition();
	}

	// アイテム表示の情報セット
	private void ItemUpdateBar()
	{
		int start	= ( m_BarPageCtrl.NowPage - 1 ) * MAX_BAR_COUNT;

		for( var i = 0 ; i < MAX_BAR_COUNT ; i++ )
		{
			var check	= start + i;

			if( check >= m_ProductDatas.Length )
			{
				m_BarList[ i ].gameObject.SetActive( false );
				continue;
			}

			var product		= m_ProductDatas[ check ];
			var item		= GlobalResources.GLOBAL_RESOURCES.itemData.find( product.game_id );

			m_BarList[ i ].gameObject.SetActive( true );

			m_BarList[ i ].ProductID	= product.product_id;
			m_BarList[ i ].ProductData	= product;

			m_BarList[ i ]._ProductType = AcShopIconBar.ProductType.Item;

			m_BarList[ i ].Element		= item;

			// プレゼントを隠すタイプ以外はアイテム名を表示
			if ( product.product_type != AcTopWindow.ProductType.Present.ToString() && item != null )
				m_BarList[ i ].NameText = item.jpName;
			else
				m_BarList[ i ].NameText = product.name;

			// 期限付き商品なら名前の前に期限を付ける
			if (product.sale_limit_date.HasValue)
			{
				if (product.sale_limit_date.Value > 0)
					m_BarList[i].NameText = String.Format(StringTable.GetStringTable(StringTable.TableData.AcSh_SaleLimitDateUpMes), product.sale_limit_date.Value) + m_BarList[i].NameText;
				else
					m_BarList[i].NameText = StringTable.GetStringTable(StringTable.TableData.AcSh_NormalSaleNamePreMes) + m_BarList[i].NameText;
			}

			// Re-selects the remembered product when it lands on this page, which refreshes the
			// detail area through ClickBar.
			if( m_SelectProductData != null
				&& m_SelectProductData.product_id == product.product_id )
			{
				ClickBar( m_BarList[ i ].gameObject );
			}
		}
		
		m_ScrollBarPanel.ScrollReset();
	}

	// ガチャ表示の情報セット
	private void GachaUpdateBar()
	{
		int start	= ( m_BarPageCtrl.NowPage - 1 ) * MAX_BAR_COUNT;
		int open_count	= 0;
		for( var i = 0 ; i < MAX_BAR_COUNT ; i++ )
		{
			var check	= start + i;

			if( check >= m_GachaPrize.Length )
			{
				m_BarList[ i ].gameObject.SetActive( false );
				continue;
			}

			var prize		= m_GachaPrize[ check ];
			var item		= GlobalResources.GLOBAL_RESOURCES.itemData.find( prize.game_id );

			m_BarList[ i ].gameObject.SetActive( true );

			m_BarList[ i ].Element		= item;

			m_BarList[ i ]._ProductType = AcShopIconBar.ProductType.Gacha;

			if( !( m_GachaDetailInfo.category.Equals( StringTable.GetStringTable( StringTable.TableData.AcSh_TypeNormalCategory0 ) ) 
			||  m_GachaDetailInfo.category.Equals( StringTable.GetStringTable( StringTable.TableData.AcSh_TypeNormalCategory1 ) ) ) )
				m_BarList[ i ].NameText = String.Format(StringTable.GetStringTable(StringTable.TableData.AcSh_GachaStackCountPreMes), prize.stack) + prize.product_name;
			else
				m_BarList[ i ].NameText = prize.product_name;

			m_BarList[ i ].PrizeData	= prize;

			// トライアルボックス
			if( m_IsBoxGacha || m_GachaDetailInfo.box_flg )
			{
				m_BarList[ i ].ResetSelectColor();
			}

			// The remembered prize is clicked again only while a prize bar, not the gacha info
			// bar, is selected; every other bar is drawn unhighlighted.
			if( m_SelectPrize != null
			&&  m_SelectPrize.product_id == prize.product_id
			&&  m_SelectBar != m_GachaInfoBar )
			{
				ClickBar( m_BarList[ i ].gameObject );
			}
			else
			{
				m_BarList[ i ].ChangeColor( false );
			}

			// 既に入手済みのアイテムは閉じる
			if( !prize.is_purchased )
			{
				open_count++;
			}
			else
			{
				m_BarList[ i ].SetCloseItem();
			}
		}

		// 景品が未取得なら読み込む
		if( open_count <= 0 && m_GachaPrize.Length < m_GachaDetailInfo.gacha_prize_count )
		{
			if( m_LoadingBarObj != null )
			{
				m_LoadingBarObj.SetActive( true );
			}

			m_GachaWindow.GetGachaPrize( ( arg1 , arg2 ) => 
			{
				if( m_LoadingBarObj != null )
				{
					m_LoadingBarObj.SetActive( false );
				}
			} , false );
		}

		m_ScrollBarPanel.ScrollReset();
	}

	/// <summary>
	/// Shared click handler for list bars and, through the page logic, for re-selection. It is
	/// ignored while a pet model is loading and hides the rate info button before checking the bar.
	/// </summary>
	private void ClickBar( GameObject obj )
	{
		if( obj == null )return;

		if( m_PetViewer != null && m_PetViewer.IsLoadModel )return;

		AcShopIconBar bar	= obj.GetComponent< AcShopIconBar >();

		if( rateInfoButtonObject )
		{
			rateInfoButtonObject.SetActive( false );
		}

		if( bar == null )return;

		// 色反映
		if( m_SelectBar != null )
		{
			m_SelectBar.ChangeColor( false );
		}

		bar.ChangeColor( true );

		m_SelectBar		= bar;

		if( m_Mode == Mode.Item )
		{
			ItemSetInfo( bar );
		}
		else
		{
			GachaSetInfo( bar );
		}
	}

	/// <summary>
	/// Shows a product's details and picks the display mode for it. A bar with no item element
	/// shows only the product's own name and text and returns without calling DispUpdate, so the
	/// current layout is kept.
	/// </summary>
	private void ItemSetInfo( AcShopIconBar bar )
	{
		if( bar.Element == null )
		{
			// アイテム情報
			m_SelectProductData			= bar.ProductData;

			m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 30f , 30f , 1f );

			m_ItemBarBase.NameLabel.text = m_SelectProductData.name;

			m_ItemDescPanel.DescText	= m_SelectProductData.explain1;

			m_ItemBarBase.SetItemIconEnable( false );

			if( m_InfoUpdateAction != null )
			{
				m_InfoUpdateAction( bar );
			}

			m_PreviewButtonObj.SetActive( false );

			return;
		}

		var item	= bar.Element;

		// アイテム情報
		m_SelectProductData			= bar.ProductData;

		m_ItemBarBase.SetItemInfo( item , null , false );

		m_ItemBarBase.NameLabel.text = m_SelectProductData.name;

		// 説明文を汎用的にしていく
		if( m_SelectProductData.product_type == MONTHLY_COURSE_TYPE_CODE )
		{
			m_ItemBarBase.IconSprite.spriteName = COURSE_ICON_NAME;
			m_ItemDescPanel.DescText	= m_SelectProductData.explain1;
		}
		else
		{
			m_ItemBarBase.SetItemIconEnable( true );

			if( m_SelectProductData.product_type == PACK_ITEM_TYPE_CODE )
				m_ItemDescPanel.DescText	= m_SelectProductData.explain1;
			else if( item.isVoice )
				m_ItemDescPanel.DescText = item.jpDescription;
			else
				m_ItemDescPanel.DescText = ItemDescription.CreateDescription( item );
		}

		// 名前の横に被って出ているのでとりあえずこれで処置
		m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 22f , 22f , 1f );
		m_ItemBarBase.ElementIconPath = item.GetFixElementIconPath();

		// Notes for tradable, unique and fixed-element items are appended after the main
		// description, each set apart by newlines.
		if( item.isTrade == 1 || item.isTradeMaster )		{ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcShop_ItemTradeMess ) + "\n"; }
		if( item.isEquipUniqueInfo && item.itemsubKind != 67 ){ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcShop_EquipIsUniqueMes ) + "\n"; }
		if( item.IsElementFixEquip() ){ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcSh_Fixelement_Explain ) + "\n"; }

		// A voice category shop wins over the item's own kind; emotions also use Sound mode,
		// preview-capable items and furniture use Detail with the preview button, anything else
		// hides it.
		if( m_IsVoice )
		{
			m_DispMode = DispMode.Sound;
			m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 30f , 30f , 1f );
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 0f );
			m_PreviewButtonObj.SetActive( true );
		}
		else if( item.isEmotion )
		{
			m_DispMode = DispMode.Sound;
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 0f );
			m_PreviewButtonObj.SetActive( true );
		}
		else if( item.isPrev || item.isFurniture )
		{
			m_DispMode = DispMode.Detail;
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 35f );
			m_PreviewButtonObj.SetActive( true );
		}
		else
		{
			m_DispMode = DispMode.Detail;
			m_PreviewButtonObj.SetActive( false );
		}

		if( m_InfoUpdateAction != null )
		{
			m_InfoUpdateAction( bar );
		}

		DispUpdate();
	}

	/// <summary>
	/// Gacha counterpart of ItemSetInfo. A bar without an item element falls back to the prize text
	/// in Detail mode and, unlike ItemSetInfo, still calls DispUpdate.
	/// </summary>
	private void GachaSetInfo( AcShopIconBar bar )
	{
		if( bar.Element == null )
		{
			// アイテム情報
			m_SelectPrize			= bar.PrizeData;

			m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 30f , 30f , 1f );

			m_ItemBarBase.NameLabel.text = m_SelectPrize.product_name;
			m_ItemDescPanel.DescText = m_SelectPrize.explain1;

			m_ItemBarBase.SetItemIconEnable( false );

			if( m_InfoUpdateAction != null )
			{
				m_InfoUpdateAction( bar );
			}

			m_PreviewButtonObj.SetActive( false );

			m_DispMode = DispMode.Detail;

			DispUpdate();

			return;
		}

		var item	= bar.Element;

		// アイテム情報
		m_SelectPrize			= bar.PrizeData;
		m_ItemBarBase.IconWaku.atlas = m_ItemBarBase.IconSprite.atlas;

		// Pet and voice gachas pass true as the third argument to SetItemInfo, unlike the product
		// path.
		m_ItemBarBase.SetItemInfo( item , null , m_IsPet || m_IsVoice );

		// 名前の横に被って出ているのでとりあえずこれで処置
		m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 22f , 22f , 1f );

		// カウント無し
		m_ItemBarBase.NameLabel.text = m_SelectPrize.product_name;

		// 説明文を汎用的にしていく
		if( m_SelectPrize.explain1 != null )
			m_ItemDescPanel.DescText = m_SelectPrize.explain1;

		if( m_SelectPrize.product_type != null && m_SelectPrize.product_type != PACK_ITEM_TYPE_CODE )
			m_ItemBarBase.SetItemIconEnable( true );

		PetsElement ele = null;
		if( item.isPet )	ele = GlobalResources.GLOBAL_RESOURCES.petsData.find( item.generalValue1 );
		// A pet prize with pet data shows the pet icon. AddPetStatus runs up to its first yield
		// right away, so when not logged in the status text is set before the notes below are
		// appended.
		if( ele != null ) {
			AtlasResources.inst.SetItemSpriteAtlas( m_ItemBarBase.IconSprite , ele.icon_path );
			StartCoroutine( AddPetStatus( item ) );
		} else if( item.isVoice ) {
			m_ItemDescPanel.DescText = item.jpDescription;
		} else {
			m_ItemDescPanel.DescText = ItemDescription.CreateDescription( item );
			m_ItemBarBase.ElementIconPath = item.GetFixElementIconPath();
		}

		if( item.isTrade == 1 || item.isTradeMaster )		{ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcShop_ItemTradeMess ) + "\n"; }
		if( item.isEquipUniqueInfo ){ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcShop_EquipIsUniqueMes ) + "\n"; }
		if( item.IsElementFixEquip() ){ m_ItemDescPanel.DescText += "\n" + StringTable.GetStringTable( StringTable.TableData.AcSh_Fixelement_Explain ) + "\n"; }

		if( m_IsVoice )
		{
			m_DispMode = DispMode.Sound;
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 0f );
		}
		else if( item.isEmotion || m_IsEmotion)
		{
			// On an emotion gacha, selecting a prize starts its emotion on the avatar at once; an
			// emotion number of 0 means none was found and nothing is played.
			if( m_IsEmotion && m_SelectBar.Element != null ) {
				EmotionElement emotion = GlobalResources.GLOBAL_RESOURCES.emotionData.findItem(((ItemElementBase)m_SelectBar.Element).itemNo);
				int emotion_no = (emotion == null) ? 0 : emotion.emotion_no;

				if( emotion_no != 0 && m_PreviewCtrl != null ) {
					m_PreviewCtrl.StartEmotion( emotion_no, m_emotionStartTime );
				}
			}
			m_DispMode = DispMode.Sound;
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 35f );
		}
		else if(	item.isPet		||
					item.isPrev		||
					item.isFurniture )
		{
			m_DispMode = DispMode.Detail;
			m_PreviewButtonObj.SetActive( true );
		}
		else
		{
			m_DispMode = DispMode.Detail;
			m_PreviewButtonObj.SetActive( false );
		}

		if( m_DispMode == DispMode.Preview )
		{
			// 名前の横に被って出ているのでとりあえずこれで処置
			m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 30f , 30f , 1f );
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 0f );
		}

		if( m_InfoUpdateAction != null )
		{
			m_InfoUpdateAction( bar );
		}

		DispUpdate();
	}

	/// <summary>
	/// Scrolls so the selected bar is visible. Bars run downward, so bar_y is the bar's distance
	/// from the top, and the view is measured with the soft-clip margin removed from both edges.
	/// </summary>
	private void SetScrollPosition()
	{
		if( m_ScrollBarPanel == null || m_ScrollBarPanel.draggablePanel == null )return;

		if( m_ScrollBarPanel.BarRoot == null )return;

		if( m_SelectBar == null )return;

		float bar_height = m_ScrollBarPanel.BarRoot.cellHeight;
		float scroll_height = m_ScrollBarPanel.draggablePanel.bounds.size.y;
		Vector4 panel_range = m_ScrollBarPanel.draggablePanel.panel.clipRange;

		Bounds bounds = m_ScrollBarPanel.draggablePanel.bounds;
		Vector3 max = bounds.max;

		float view_height = panel_range.w;
		float top = max.y - view_height * 0.5f;

		if( m_ScrollBarPanel.draggablePanel.panel.clipping == UIDrawCall.Clipping.SoftClip ){
			view_height -= m_ScrollBarPanel.draggablePanel.panel.clipSoftness.y * 2f;
			top += m_ScrollBarPanel.draggablePanel.panel.clipSoftness.y;
		}

		float bar_y	=	-m_SelectBar.transform.localPosition.y;

		float offset = m_ScrollBarPanel.draggablePanel.transform.localPosition.y + top;

		// The offset moves only when the bar sticks out below or above the visible range;
		// otherwise the current position is kept.
		if ( bar_y + bar_height > view_height + offset ){
			offset = bar_y;
		} else if( bar_y < offset ){
			offset = bar_y;
		}

		// Turns the offset into a vertical drag fraction: with content 2000, view 500 and a bar at
		// 1200 that lies outside the view, 1200 / 1500 gives 0.8.
		float val	= offset / ( scroll_height - view_height );

		m_ScrollBarPanel.draggablePanel.SetDragAmount( 0f , val , false );
	}

	/// <summary>
	/// Places the preview camera's viewport over the preview frame and loads the base avatar, or
	/// removes the avatar controller entirely for pet gachas, which use the pet viewer.
	/// </summary>
	private void PreviewInit()
	{
		if( !m_IsPet )
		{
			// モデルの描画先の調整
			Vector3 pos	= m_PreviewModeObj.transform.localPosition;

			float left= 75f + pos.x;
			Vector3 size= m_PreviewFrameTr.localScale;

			// Converts the frame's left edge from UI units to a 0 to 1 viewport value. With root
			// width 1280, pos.x 0 and frame width 600: (75 - 300 + 5 + 640) / 1280 = 420 / 1280,
			// about 0.33.
			float x_val	= ( left - size.x / 2f + 5f + GameSystemBase.UIRootWidth / 2f ) / GameSystemBase.UIRootWidth;

			// MENUバーとwindow
			size = m_PreviewFrameTr.localScale;
			m_PreviewCam.rect = new Rect( x_val , ( 15f  + m_PreviewFrameTr.localPosition.y - m_PreviewFrameTr.localScale.y * 0.5f + GameSystemBase.UIRootHeight / 2f ) / GameSystemBase.UIRootHeight ,
									( size.x - 10f  ) / GameSystemBase.UIRootWidth , size.y / GameSystemBase.UIRootHeight );

			TransformExtend.SetLocalPosY( m_PreviewCam.transform , 0.8f );

			if( m_IsEmotion )
			{
				Vector3 now_pos = m_PreviewCam.transform.localPosition;

				now_pos.y	= .5f;
				now_pos.z	= -3f;

				m_PreviewCam.transform.localPosition = now_pos;
			}

			m_PreviewCtrl.transform.parent = m_PreviewModeObj.transform;
			m_PreviewCtrl.transform.localPosition = new Vector3( 0f , -300000f , 0f );
			m_PreviewCtrl.ResetModelTransform();

			int dispSex = 0;
			if (m_GachaWindow != null)  dispSex = m_GachaWindow.SelectSexNo; 
			m_SelectPlayerIdx = (m_GachaWindow == null) ? 0 : m_GachaWindow.PreviewSelectPlayerInfoIdx;
			// No account list uses a default avatar for the gacha window's chosen sex; a non-empty
			// list uses the chosen account character when logged in and the default otherwise; an
			// empty list leaves the base avatar as it was.
			if( AcShopManager.Inst.AccountPlayerInfos == null )
			{
				m_PreviewCtrl.BaseAvatar = AcShopManager.CreateDefaultAvatar(dispSex);
			}else if(AcShopManager.Inst.AccountPlayerInfos.Length > 0){
				if( NetManager.inst.isLogin){
					m_PreviewCtrl.BaseAvatar = AcShopManager.GetAvatarDisplayFromCharacterInfo(AcShopManager.Inst.AccountPlayerInfos[m_SelectPlayerIdx]);
				}else{
					m_PreviewCtrl.BaseAvatar = AcShopManager.CreateDefaultAvatar(dispSex);
				}
			}

			m_PreviewCtrl.ResetPreviewCamera();
			m_PreviewCtrl.UpdateDefaultCameraLocalPos();
		}
		else if( m_PreviewCtrl != null )
		{
			Destroy(m_PreviewCtrl.gameObject);
		}
	}

	/// <summary>
	/// The emotion animation is advanced each frame, but only on emotion gachas while the preview
	/// is showing.
	/// </summary>
	private void Update()
	{
		if(m_IsEmotion) {
			if( m_DispMode != DispMode.Preview )return;

			m_PreviewCtrl.EmotionUpdate();
		}
	}


	/// <summary>
	/// Applies m_DispMode to the layout and, for Preview and Sound, starts the matching model
	/// preview. Coroutines are started only while the GameObject is active, because Unity cannot
	/// start them on an inactive object.
	/// </summary>
	private void DispUpdate()
	{
		if( m_DispMode == DispMode.Detail )
		{
			m_PreviewButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.Common_PituitaryAlchemy );
			m_DetailModeObj.SetActive( true );
			m_PreviewModeObj.SetActive( false );
			if( m_preview_reset_button != null ) m_preview_reset_button.gameObject.SetActive( false );
		}
		else if( m_DispMode == DispMode.Preview )
		{
			m_PreviewButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.AcSh_ReturnLineUp );
			m_DetailModeObj.SetActive( false );
			m_PreviewModeObj.SetActive( true );
			m_PreviewButtonObj.SetActive( true );

			if( gameObject.activeSelf )
			{
				// Pet gachas always use the pet viewer; with no selected item the plain avatar
				// preview is loaded; otherwise the avatar is first swapped if another character
				// was picked before the result, then the preview fitting the item kind starts.
				if( m_IsPet )
				{
					m_PetViewer.EnableModel = true;
					if( IsSelectedBar && m_SelectBar.Element.isPet ) {
						StartCoroutine( PreviewStart( ((ItemElementBase)m_SelectBar.Element).generalValue1 ) );
					}
				}
				else if( !IsSelectedBar )
				{
					StartCoroutine( PreviewStart() );
				}
				else
				{
					if( m_GachaWindow != null
					&& m_GachaWindow._WindowMode == AcShopGachaWindow.WindowMode.GachaAnimation_BeforeResult
					&& m_SelectPlayerIdx != m_GachaWindow.PreviewSelectPlayerInfoIdx ){
						m_SelectPlayerIdx = m_GachaWindow.PreviewSelectPlayerInfoIdx;
						m_PreviewCtrl.BaseAvatar = AcShopManager.GetAvatarDisplayFromCharacterInfo(AcShopManager.Inst.AccountPlayerInfos[m_SelectPlayerIdx]);
					}

					if( m_SelectBar.Element.isPet ) {
						StartCoroutine( PreviewStart( ((ItemElementBase)m_SelectBar.Element).generalValue1 ) );
					} else if( m_SelectBar.Element.isFurniture ) {
						FurniturePreviewStart(((ItemElementBase)m_SelectBar.Element).itemNo);
					} else {
						m_PetViewer.EnableModel = false;
						m_PreviewCtrl.ModelDisp = false;
						StartCoroutine( PreviewStart( m_SelectBar.Element ) );
					}
				}
			}
		}
		else
		{
			m_PreviewButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.AcSh_PlayVoice );
			m_DetailModeObj.SetActive( true );
			m_PreviewModeObj.SetActive( false );

			if( IsSelectedBar && m_SelectBar.Element.isEmotion && gameObject.activeSelf )
			{
				StartCoroutine( PreviewStart( m_SelectBar.Element ) );
			}

			// Deactivating and reactivating the info bar makes Unity run its disable and enable
			// handlers.
			m_GachaInfoBar.gameObject.SetActive( false );
			m_GachaInfoBar.gameObject.SetActive( true );
		}

		if( rateInfoButtonLabel )
		{
			rateInfoButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.AcSh_RateInfo );
		}
	}



	/// <summary>
	/// Loads the base avatar alone, keeping it hidden and a connect dialog on screen until
	/// ModelLoadEnd turns true; it polls once per frame.
	/// </summary>
	private IEnumerator PreviewStart()
	{
		m_PreviewCtrl.ModelDisp	= false;

		// コネクトアイコンを出す
		CommonUtilBase.CreateConnectDialog();

		m_PreviewCtrl.PreviewStart();

		// setした情報を反映させる
		while( !m_PreviewCtrl.ModelLoadEnd ){ yield return null; }

		m_PreviewCtrl.ModelDisp	= true;

		// コネクトダイアログの削除
		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Loads the selected bar's element onto the avatar, then shows it only when the result window
	/// is hidden and turns the pet and furniture viewers off.
	/// </summary>
	private IEnumerator PreviewStart( ItemElement ele)
	{
		m_PreviewCtrl.ModelDisp	= false;

		// コネクトアイコンを出す
		CommonUtilBase.CreateConnectDialog();

		m_PreviewCtrl.PreviewStart( m_SelectBar.Element );

		while( !m_PreviewCtrl.ModelLoadEnd ){ yield return null; }

		// コネクトダイアログの削除
		CommonUtilBase.DeleteConnectDialog();

		m_PreviewCtrl.ModelDisp = IsResultWindowHidden;
		m_PetViewer.EnableModel = false;
		m_furniture_viewer.is_enabled_preview = false;

		if( m_preview_reset_button != null ) m_preview_reset_button.gameObject.SetActive( false );
	}

	/// <summary>
	/// Loads a pet into the pet viewer and hides the avatar. An unknown pet number exits before the
	/// connect dialog is created, so nothing is left to delete.
	/// </summary>
	private IEnumerator PreviewStart( int pet_no )
	{
		PetsElement ele = GlobalResources.GLOBAL_RESOURCES.petsData.find( pet_no );
		if( ele == null ) yield break;

		m_furniture_viewer.is_enabled_preview = false;

		if( m_preview_reset_button != null ) m_preview_reset_button.gameObject.SetActive( false );

		m_PetViewer.EnableModel = false;

		// コネクトアイコンを出す
		CommonUtilBase.CreateConnectDialog();

		yield return m_PetViewer.InitTask( ele );

		m_PetViewer.EnableModel = IsResultWindowHidden;

		// コネクトダイアログの削除
		CommonUtilBase.DeleteConnectDialog();

		m_PreviewCtrl.ModelDisp	= false;
	}

	/// <summary>
	/// Furniture loads without waiting, so the viewers are switched here directly: avatar and pet
	/// off, furniture and its reset button on only while the result window is hidden.
	/// </summary>
	private void FurniturePreviewStart( int furniture_no)
	{
		// 描画先の調整
		MyRoomFurnitureStatusPreveiwInfo preview_info = new MyRoomFurnitureStatusPreveiwInfo( 
			furniture_no, m_myRoomSize );

		m_furniture_viewer.PreviewStart( preview_info.preview_starter );
		m_PreviewCtrl.ModelDisp = false;
		m_PetViewer.EnableModel = false;

		if( m_preview_reset_button != null ) m_preview_reset_button.gameObject.SetActive( IsResultWindowHidden );
		m_furniture_viewer.is_enabled_preview = IsResultWindowHidden;
	}

	/// <summary>
	/// Downloads the voice files of an item one after another behind a connect dialog; it relies on
	/// the URL and file name lists being filled in parallel, pairing entries by index.
	/// </summary>
	private IEnumerator DownloadVoiceResource( int itemNumber )
	{
		List< string > urlList = new List< string >();
		List< string > saveFileNameList = new List< string >();

		GlobalResources.GLOBAL_RESOURCES.voiceData.GetPackIdFilePaths( itemNumber , ref urlList , ref saveFileNameList );

		CommonUtilBase.CreateConnectDialog();

		if( urlList.Count != 0 )
		{
			for( var i = 0 ; i < saveFileNameList.Count ; i++ )
			{
				yield return VoiceSoundManager.DownloadResourceCoroutine( saveFileNameList[ i ] ,
				urlList[ i ] , ( VoiceSoundManager.DELETE_TYPE? )VoiceSoundManager.DELETE_TYPE.SHORT );
			}
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Plays a random voice sample of the selected item at the main player's position, downloading
	/// the item's files first only when the item differs from the last one played.
	/// </summary>
	private IEnumerator PlayVoice()
	{
		if( m_SelectBar.Element == null )
			yield break;

		if( m_selectItemNumber != ( (ItemElementBase)m_SelectBar.Element ).itemNo )
		{
			m_selectItemNumber = ( (ItemElementBase)m_SelectBar.Element ).itemNo;
			yield return DownloadVoiceResource( m_selectItemNumber );
		}

		VoiceSettingsData settingsData = GlobalResources.GLOBAL_RESOURCES.voiceSettingsData;
		VoiceSoundManager.Play_Sample( settingsData.GetRandomVoicePath( ( (ItemElementBase)m_SelectBar.Element ).itemNo ) , -1 , NetManager.inst.mainPlayer.transform.position , 0f , false );
	}

	/// <summary>
	/// Releases the avatar preview when the window is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		if( m_PreviewCtrl != null)
			m_PreviewCtrl.PreviewEnd();
	}

	/// <summary>
	/// Shows the gacha's own name and text, selects the info bar and returns to Detail mode; the
	/// rate info button appears only when a probability URL exists.
	/// </summary>
	public void OnClickGachaInfoBar()
	{
		if( m_GachaDetailInfo == null )
		{
			m_ItemBarBase.ItemNone();
		}
		else
		{
			// テキストの更新も
			m_ItemBarBase.NameLabel.transform.localScale = new Vector3( 30f , 30f , 1f );
			TransformExtend.SetLocalPosY( m_ItemBarBase.NameLabel.transform , 0f );
			m_ItemBarBase.NameLabel.text = m_GachaDetailInfo.name;
			m_ItemDescPanel.DescText = m_GachaDetailInfo.explain1;

			m_ItemBarBase.SetItemIconEnable( false );

			if( rateInfoButtonObject )
			{
				rateInfoButtonObject.SetActive( !string.IsNullOrEmpty( this.GachaDetailInfo.probability_url ) );
			}
		}

		if( m_SelectBar != null )
		{
			m_SelectBar.ChangeColor( false );
		}

		m_DispMode = DispMode.Detail;

		// アイテム詳細ボタン、模倣シミュレータボタン
		m_PreviewButtonObj.SetActive( false );

		m_SelectBar = m_GachaInfoBar;
		m_SelectBar.ChangeColor( true );

		DispUpdate();
	}

	private void OnEnable()
	{
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	/// <summary>
	/// Dispatches child clicks by GameObject name. The furniture reset button is matched by
	/// reference first and either resets the viewer or asks for confirmation when no viewer exists.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		var key	= component.name;

		if( key == null )return;

		// 家具プレビューのリセット
		if( m_preview_reset_button && component == m_preview_reset_button.gameObject )
		{
			if( m_furniture_viewer )
				m_furniture_viewer.ResetViewer();
			else
				StartCoroutine( ResetConfirmation() );
			return;
		}

		switch( key )
		{
		case("PreviewButton"):
		{
			// アイテム詳細ボタンと模倣シミュレータボタン
			if( m_DispMode == DispMode.Sound )
			{
				if( m_IsEmotion )
				{
					if( m_SelectBar.Element != null && m_PreviewCtrl != null )
					{
						EmotionElement ele = GlobalResources.GLOBAL_RESOURCES.emotionData.findItem(((ItemElementBase)m_SelectBar.Element).itemNo);
						int emotion_no = (ele == null) ? 0 : ele.emotion_no;

						if( emotion_no != 0 )
							m_PreviewCtrl.StartEmotion( emotion_no, m_emotionStartTime );
					}
				}
				else
				{
					StartCoroutine( PlayVoice() );
				}
			}
			else
			{
				m_DispMode = ( m_DispMode == DispMode.Detail ) ? DispMode.Preview : DispMode.Detail;

				DispUpdate();
			}
		}
		break;
		case("RateInfoButton"):
		{
			if( m_GachaDetailInfo != null )
			{
				CommonUtilBase.StartCoroutine( AcShopManager.Inst._AcShopTopWindow.ClickDispWebViewButton( this.GachaDetailInfo.probability_url ) );
			}
		}
		break;
		case("GachaInfoBar"):
		{
			OnClickGachaInfoBar();
		}
		break;
		}
	}

	/// <summary>
	/// Shows a yes/no dialog and waits for an answer; only a yes opens the second dialog, which is
	/// also awaited until it closes.
	/// </summary>
	private IEnumerator ResetConfirmation(){
		bool sync = true;
		bool onePhase = false;

		YesNoExec exec = YesNoExec.Create(
			(bool result) => {
				sync = false;
				onePhase = result;
			},
			StringTable.GetStringTable(StringTable.TableData.Common_YesMes),
			StringTable.GetStringTable(StringTable.TableData.Common_NoMes)
		);
		exec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.Common_RetryMes), StringTable.GetStringTable(StringTable.TableData.Avatar_ConditionsMessageWindowTitle));
		while (sync) {
			yield return null;
		}

		if (onePhase) {
			// 「はい」でreset処理
			sync = true;
			exec = YesNoExec.Create(
				(bool result) => {
					sync = false;
				},
				StringTable.GetStringTable(StringTable.TableData.Common_Unstop),
				StringTable.GetStringTable(StringTable.TableData.Common_UnstopTitle)
			);
			exec.SetButtonText(StringTable.GetStringTable(StringTable.TableData.Common_RetryMes), StringTable.GetStringTable(StringTable.TableData.Avatar_ConditionsMessageWindowTitle));
			while(sync){
				yield return null;
			}
		}
	}


 	/// <summary>
 	/// Returns every pooled bar, hidden ones included, followed by the page control's objects and
 	/// then the preview button.
 	/// </summary>
 	public List< GameObject > GetFocusObjList()
    {
        List< GameObject > focus_object_list = new List< GameObject >();

		foreach( var bar in m_BarList )
			focus_object_list.Add( bar.gameObject );

        focus_object_list.AddRange( m_BarPageCtrl.GetFocusObjList() );

		focus_object_list.Add( m_PreviewButtonObj );

		return focus_object_list;
    }

    /// <summary>
    /// Logged-in users get status text for a level 1 copy of the pet from PetStatusWindow;
    /// otherwise the text is built locally from the pet script, and an empty result keeps the
    /// current description.
    /// </summary>
    private IEnumerator AddPetStatus( ItemElement ele ) 
    {
		// ペットステータス表示も追加
		if( NetManager.inst.isLogin )
		{
			PetData pet_data = new PetData();
			pet_data.pet_no = (((ItemElementBase)ele).generalValue1);
			pet_data.st_lv = 1;
	        yield return PetStatusWindow.GetStatusText( (string text) => { 
				m_ItemDescPanel.DescText = text; 
			} , pet_data );
		}
		else
		{
			string text = GetPetStatusEffect( GlobalResources.GLOBAL_RESOURCES.petsData.find( ((ItemElementBase)ele).generalValue1 ) );
			if( text != null && text != string.Empty )
			{
				m_ItemDescPanel.DescText = text;
			}
		}
	}


	/// <summary>
	/// Builds the pet bonus text from its script. Entries are split on ';' and then on spaces, and
	/// the first token must be one of the seven keys. For "STR 5;HP RANK*10" and rank 3, STR gets 5
	/// and HP gets 30. An entry with a leading space splits to an empty first token and is skipped.
	/// </summary>
	public static string GetPetStatusEffect( PetsElement ele ) 
	{
        if( ele == null ) return string.Empty;

		string text = string.Empty;

		// スクリプトからの算出
		PetGetStatusEffectResponse.Info status = new PetGetStatusEffectResponse.Info();

		// ";"分割
		string[] arrayA = ele.script.Split( new Char[] { ';' } );

		if( arrayA.Length > 0 )
		{
			// The key table is built once on first use and kept for every later call.
			if( s_StatusIndexDic == null )
			{
				var dic = new Dictionary< string, int >( 7 );
				dic.Add( "SP", 0 );
				dic.Add( "STR", 1 );
				dic.Add( "INT", 2 );
				dic.Add( "MEN", 3 );
				dic.Add( "DEX", 4 );
				dic.Add( "VIT", 5 );
				dic.Add( "HP", 6 );
				s_StatusIndexDic = dic;
			}

			// 配列のアドレス数分ループ
			foreach( string arrayA_index in arrayA )
			{
				// []の中からすてーたす文字列
				string[] arrayB	= arrayA_index.Split( new Char[] { ' ' } );
				if( arrayB.Length <= 1 ) continue;

				string key = arrayB[ 0 ];
				if( key == null ) continue;

				int index;
				if( !s_StatusIndexDic.TryGetValue( key, out index ) ) continue;

				int val = 0;
				if( !int.TryParse( arrayB[ 1 ] , out val ) )
				{
					// Non-integer values are treated as expressions: LV is taken as level 1 and
					// RANK as the pet's rank before evaluation.
					if( arrayB[ 1 ].Contains( "LV" ) )
						arrayB[ 1 ] = arrayB[ 1 ].Replace( "LV" , 1.ToString() );

					if( arrayB[ 1 ].Contains( "RANK" ) )
						arrayB[ 1 ] = arrayB[ 1 ].Replace( "RANK" , ele.rank.ToString() );

					val = GetCalcString( arrayB[ 1 ] );
				}

				switch( index )
				{
				case( 0 ): status.add_sp += val; break;
				case( 1 ): status.add_str += val; break;
				case( 2 ): status.add_int += val; break;
				case( 3 ): status.add_men += val; break;
				case( 4 ): status.add_dex += val; break;
				case( 5 ): status.add_vit += val; break;
				case( 6 ): status.add_hp += val; break;
				}
			}
		}

		// Output is a blank line, the nonzero bonuses in the order STR, INT, VIT, MEN, DEX, HP and
		// SP under the MP label, then another blank line and the pet description.
		text = text + "\n";

		// 力
		if( status.add_str != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_STR ) + " +{0}\n" , status.add_str );
		// 知能
		if( status.add_int != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_INT ) + " +{0}\n" , status.add_int );
		// 体力
		if( status.add_vit != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_VIT ) + " +{0}\n" , status.add_vit );
		// 精神
		if( status.add_men != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_MEN ) + " +{0}\n" , status.add_men );
		// 器用
		if( status.add_dex != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_DEX ) + " +{0}\n" , status.add_dex );
		// HP
		if( status.add_hp != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_HP ) + " +{0}\n" , status.add_hp );
		// 黒素
		if( status.add_sp != 0 ) text = text + String.Format( StringTable.GetStringTable( StringTable.TableData.Common_MP ) + " +{0}\n" , status.add_sp );

		text = text + "\n";
		text = text + ele.pet_desc;

        return text;
	}

	/// <summary>
	/// Evaluates at most one binary operation, checking for +, -, * and / in that order and using
	/// only the first two operands. "1.5*3" gives 4 after flooring, and "10-2-3" gives 8. An
	/// operand that fails to parse counts as 0, and text that matches no operator or throws returns
	/// 0.
	/// </summary>
	private static int GetCalcString( string text ) 
	{
		int		x		= 0;
		if( text == null )return 0;

		if( text == string.Empty )return x;

		if( int.TryParse( text , out x ) )return x;

        try
        {
	        string[] arrayA = null;
	        float val1 = 0;
	        float val2 = 0;

	        string[] arrayB = null;
	        float val3 = 0;
	        float val4 = 0;

	        string[] arrayC = null;
	        float val5 = 0;
	        float val6 = 0;

	        string[] arrayD = null;
	        float val7 = 0;
	        float val8 = 0;

			// 足し算の処理（'+'が混ざっている場合はA,Bで分けていくる
			if( text.Contains( "+" ) )
			{
				arrayA = text.Split( new Char[] { '+' } );

				if( arrayA.Length > 0 )
				{
					if( !float.TryParse( arrayA[ 0 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val1 ) ){ val1 = 0 ; }
				}

				if( arrayA.Length > 1 )
				{
					if( !float.TryParse( arrayA[ 1 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val2 ) ){ val2 = 0 ; }
				}

				return Mathf.FloorToInt( val1 + val2 );
			}
			// 引き算の処理
			else if( text.Contains( "-" ) )
			{
				arrayB = text.Split( new Char[] { '-' } );

				if( arrayB.Length > 0 )
				{
					if( !float.TryParse( arrayB[ 0 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val3 ) ){ val3 = 0 ; }
				}

				if( arrayB.Length > 1 )
				{
					if( !float.TryParse( arrayB[ 1 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val4 ) ){ val4 = 0 ; }
				}

				return Mathf.FloorToInt( val3 - val4 );
			}
			// 掛け算
			else if( text.Contains( "*" ) )
			{
				arrayC = text.Split( new Char[] { '*' } );

				if( arrayC.Length > 0 )
				{
					if( !float.TryParse( arrayC[ 0 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val5 ) ){ val5 = 0 ; }
				}

				if( arrayC.Length > 1 )
				{
					if( !float.TryParse( arrayC[ 1 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val6 ) ){ val6 = 0 ; }
				}

				return Mathf.FloorToInt( val5 * val6 );
			}
			// 割り算
			else if( text.Contains( "/" ) )
			{
				arrayD = text.Split( new Char[] { '/' } );

				if( arrayD.Length > 0 )
				{
					if( !float.TryParse( arrayD[ 0 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val7 ) ){ val7 = 0 ; }
				}

				if( arrayD.Length > 1 )
				{
					if( !float.TryParse( arrayD[ 1 ] , NumberStyles.Float, CultureInfo.InvariantCulture, out val8 ) ){ val8 = 0 ; }
				}

				return Mathf.FloorToInt( val7 / val8 );
			}
		}
		catch( Exception )
		{
		}

		return x;
	}

	/// <summary>
	/// Refreshes box gacha stock and acquired flags from the server, passes false to dst only when
	/// there is at least one loaded prize and the acquired count equals the loaded prize count,
	/// then redraws on the next frame if the gacha has prizes.
	/// </summary>
	public IEnumerator BoxGachaInfoUpdate( System.Action< bool > dst )
	{
		int closeCount = 0;

		CommonUtilBase.CreateConnectDialog();

		yield return GachaWindowManager.GetGachaSaleStatus(
			(GachaSaleStatus arg1, bool arg2) => 
			{
				if ( !arg2 ) return;
				if ( m_GachaDetailInfo == null ) return;

				#region ガチャ景品の在庫数に成功数を反映
				// For the matching gacha, each prize's stock is reset to 0 and then taken from the
				// entry with the same prize_id; acquired prize ids mark it purchased and add to
				// closeCount, which the callback captures.
				for (int i = 0; i < m_GachaDetailInfo.gacha_prize.Count; i++)
				{
					if ( m_GachaDetailInfo.gacha_id != arg1.gacha_id ) continue;

					m_GachaDetailInfo.gacha_prize[i].stack = 0;

					if ( arg1.gacha_prize != null )
					{
						for (int j = 0; j < arg1.gacha_prize.Length; j++)
						{
							if ( m_GachaDetailInfo.gacha_prize[i].prize_id != arg1.gacha_prize[j] ) continue;

							m_GachaDetailInfo.gacha_prize[i].stack = arg1.gacha_prize_stock[j];
						}
					}

					if ( arg1.acquired_gacha_prize == null ) continue;
					for (int j = 0; j < arg1.acquired_gacha_prize.Length; j++)
					{
						if ( m_GachaDetailInfo.gacha_prize[i].prize_id != arg1.acquired_gacha_prize[j] ) continue;
						m_GachaDetailInfo.gacha_prize[i].is_purchased = true;
						closeCount++;
					}
				}
				#endregion
			},
			"box", m_GachaDetailInfo.gacha_id,
			this
		);

		CommonUtilBase.DeleteConnectDialog();

		// With 5 prizes loaded and 5 acquired this passes false; with no prizes loaded it always
		// passes true.
		dst( !( ( m_GachaPrize.Length != 0 && closeCount == m_GachaPrize.Length ) ) );

		if( m_GachaDetailInfo.gacha_prize.Count != 0 )
		{
			yield return null;

			GachaUpdateBar();
		}
	}
}
