/*
 * Runs the main coin shop window: Init fetches the paged product list from a web API, reads the
 * coin and gacha-point balance, loads the ad-image XML setting, builds one bar per setting entry
 * that has content, and then fills the image scroll for the selected bar. The setting is
 * downloaded and also cached under Application.temporaryCachePath. The downloaded copy decides
 * which bars appear and which images are shown. The cached copy and cached PNGs let unchanged
 * images skip a download. Each image becomes a one-sprite UIAtlas named "AC_ATLAS{bar}_{slot}",
 * kept in m_AtlasList. Missing images are queued with ACShopWindowManager, which hands them back
 * through SetTexture. Clicks on the OK button or on an image use m_ClickBar.ID to open a gacha
 * window, an item buy window or the course page. The order inside Init matters: product lists and
 * the setting must exist before CreateBar, and CreateBar sets m_ClickBar before SetScrollImage.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

public  class ACShopMainWindow : UiPanelControl
{
	/// <summary>
	/// When NetManager.inst.banLv is this value or higher, Awake hides the coin purchase button.
	/// </summary>
	private const int NON_BUY_BANLV				= 2;

	private const string AVA_GACHA_ICON_NAME	= "presentbox_icon";
	private const string EQ_GACHA_ICON_NAME		= "top";
	private const string ITEM_GACHA_ICON_NAME	= "hp_portion_big";
	private const string ITEM_SHOP_ICON_NAME	= "sp_portion_big";
	private const string COURSE_ICON_NAME		= "book_red";
	private const string FREE_GACHA_ICON_NAME	="strongbox_normal_icon";
	/// <summary>
	/// Cache folder for the setting XML and image PNGs is temporaryCachePath + this + the language
	/// code, with no separator before the code.
	/// </summary>
	private const string IMG_CHACHE_PATH		= "/AdsImage/Image";
	/// <summary>
	/// {0} takes the language code. This is the file name used when the platform setting gives an
	/// empty name, and it is always the name downloaded when the chosen name does not match
	/// XML_FILE_NAME3.
	/// </summary>
	private const string XML_FILE_NAME          = "ACShopAdsImageSetting2{0}.xml";
    /// <summary>
    /// CreateImage3 compares the chosen file name with this pattern to decide which file name goes
    /// into the download URL.
    /// </summary>
    private const string XML_FILE_NAME3         = "ACShopAdsImageSetting3{0}.xml";

	private const string MAINTENANCE_API_PATH	= "ACSHOP_MAINTENANCE_API_PATH";
	private const string PRODUCT_NUM_API_PATH	= "ACSHOP_PRODUCT_NUM_API_PATH";
	private const string PRODUCT_LIST_API_PATH	= "ACSHOP_PRODUCT_LIST_API_PATH";
	/// <summary>
	/// Appended to the base request parameters, followed directly by the page number.
	/// </summary>
	private const string PRODUCT_PAGE_PARAM		= "ACSHOP_PRODUCT_PAGE_PARAM";
	/// <summary>
	/// Key in the product-count response whose value is parsed as the number of product pages.
	/// </summary>
	private const string PAGE_NUM_KEY			= "ACSHOP_PAGE_NUM_KEY";
	/// <summary>
	/// Filled with GameConstants.WebResURL and the language code, then the XML file name is
	/// appended.
	/// </summary>
	private const string ADS_XML_URL_FORMAT		= "{0}/{1}/";
	private const string ADS_XML_URL_FORMAT_OLD	= "{0}/{1}/";
	private const string REQUEST_HEADER_KEY		= "ACSHOP_REQUEST_HEADER_KEY";
	private const string REQUEST_HEADER_VALUE	= "ACSHOP_REQUEST_HEADER_VALUE";

	private const int ADS_IMG_MAX				= 5;

	/// <summary>
	/// Bar IDs key both name/icon dictionaries, match the id field of setting entries, stand in for
	/// a missing disp_order, and select the action in ClickOK and the image click handler.
	/// </summary>
	private const int AVA_GACHA					= 0;
	private const int EQUIP_GACHA				= 1;
	private const int ITEM_GACHA				= 2;
	private const int ITEM_SHOP					= 3;
	private const int COURCE_ENTRY				= 4; //コース登録
	private const int FREE_GACHA				= 5; //無料ガチャ
	private const int CAMPAIGN_ITEM_SHOP      	= 6; //キャンペーン購入
	private const int CAMPAIGN_GACHA        	= 7; //期間限定ガチャ
	private const int BEGINNER_ITEM_SHOP      	= 8; //ビギナー用

	private const float AUTO_SCROLL_INTERVAL	= 5f;

	private const float SCROLL_ACC				= 100f;
	private const float SCROLL_MAX_SPD			= 600f;
	private const float SCROLL_IMAGE_DELTA		= 15f;

	private enum IMAGE_SCROLL_STATE
	{
		INIT,
		MOVE,
		END,
	}

	[SerializeField]	private UIScrollBar m_ScrollBar = null;
	[SerializeField]	private UIPanel m_BarPanel	= null;
	[SerializeField]	private UIDraggablePanel m_DragPanel= null;
	[SerializeField]	private UIGrid m_BarRoot		= null;
	[SerializeField]	private GameObject m_CoinBuyButton = null;
	[SerializeField]	private UILabel  m_ACLabel		= null;
	[SerializeField]	private UISprite m_CoinButtonSprite = null;
	[SerializeField]	private UILabel m_LoadFailLabel	= null;
	[SerializeField]	private UILabel m_BuyCoinLabel	= null;
	[SerializeField]	private UILabel m_OKLabel		= null;
	[SerializeField]	private UILabel m_LeftTitleLabel= null;
	[SerializeField]	private ACShopImageScroll m_ImageScroll	= null;
    [SerializeField]    private UILabel m_GemNameLabel = null;
	[SerializeField]	private BoxCollider m_BackButtonColl = null;
	[SerializeField]	private UILabel m_TicketLabel		= null;
	[SerializeField]	private UILabel m_TicketTextLabel	= null;

	private GameObject	m_StaticUIRoot		= null;
	private GameObject  m_BarPrefab			= null;
	private GameObject	m_NowWindow			= null;
	/// <summary>
	/// Selected bar. CreateBar sets it to the first bar and ClickBar changes it; its ID drives OK
	/// and image clicks, and SetTexture only refreshes slots of this bar.
	/// </summary>
	private ACShopBar	m_ClickBar			= null;
	private List<ACShopBar> m_BarList		= null;
	/// <summary>
	/// One entry per visible image slot of the selected bar, indexed by the same slot number used
	/// in atlas names; rebuilt by CreateLoadingSprite and patched in place by SetTexture.
	/// </summary>
	private List<ACShopImageClass> m_AdsImageList		= null;
	/// <summary>
	/// OnBackKey ignores the back key while false. It is cleared during Init, the course page, the
	/// coin purchase and the close confirmation.
	/// </summary>
	private bool		m_IsBackKey			= false;
	private IMAGE_SCROLL_STATE m_ImageScrollState;
	private float		m_ScrollTargetPos	= 0;
	private float		m_ScrollSpd			= 0;
	private float		m_ScrollAdd			= 0;
	private bool		m_IsRightFramePress	= false;
	private float		m_AutoScrollCnt		= 0f;
	/// <summary>
	/// Clip range captured in Awake and restored by CreateBar, so a rebuilt bar list starts at its
	/// original scroll position.
	/// </summary>
	private Vector4		m_PanelCenterPos	= Vector4.zero;
	/// <summary>
	/// Runtime atlases owned by this window; GetAtlas searches them by GameObject name and
	/// DestroyObject(true) destroys them.
	/// </summary>
	private List<UIAtlas>	m_AtlasList		= null;
    /// <summary>
    /// Set by the first accepted click and reset every frame in Update, so OnChildClick handles at
    /// most one click per frame.
    /// </summary>
    private bool        m_isClick = false;
    /// <summary>
    /// Keeps ClickBack from opening a second confirmation dialog while one is showing.
    /// </summary>
    private bool        m_isCloseDialog = false;
	private UIFocusableComponent m_FocusCom	= null;

    /// <summary>
    /// Bar display names keyed by bar ID; also copied into ACShopBar.Cat, which is passed to the
    /// item buy window.
    /// </summary>
    private CompactDictionary<int, string> m_BarNameList = null;
	private CompactDictionary<int, string> m_BarIconNameList= null;
	private GachaDetailInfo	m_FreeGachaDetailInfo	= null;
	private ACShopBar	m_FreeGachaBar				= null;

	/// <summary>
	/// Setting parsed from the cached XML file; used for revision comparison and as a fallback
	/// source of bars when no download succeeded.
	/// </summary>
	private ACShopAdsImages[] m_AdsImagesChache = null;
	/// <summary>
	/// Setting parsed from the downloaded XML; preferred over the cached one wherever both are
	/// checked.
	/// </summary>
	private ACShopAdsImages[] m_AdsImagesWeb	= null;
	private bool? m_StartResultOk				= null;

	public bool? StartResultOk {
		get { return this.m_StartResultOk; }
		set { this.m_StartResultOk = value; }
	}

	public UIFocusableComponent FocusCom {
		get { return this.m_FocusCom; }
	}

	/// <summary>
	/// Moves only the back button collider's z center and keeps x and y; nothing happens when no
	/// collider is assigned.
	/// </summary>
	public float BackButtonColl_Z {
		set {
			if( this.m_BackButtonColl == null ) { return; }
			this.m_BackButtonColl.center = new Vector3(this.m_BackButtonColl.center.x,this.m_BackButtonColl.center.y,value);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		this.m_ImageScrollState = IMAGE_SCROLL_STATE.END;
		this.m_BarNameList = new CompactDictionary<int, string>();
		this.m_BarIconNameList = new CompactDictionary<int, string>();
        // Names come from the string table; icons below are sprite names resolved through
        // AtlasResources when bars are created.
        this.m_BarNameList.Add(CAMPAIGN_ITEM_SHOP ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_ITEM3));
        this.m_BarNameList.Add(CAMPAIGN_GACHA     ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_ITEM6));
        this.m_BarNameList.Add(AVA_GACHA          ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR1));
  		this.m_BarNameList.Add(EQUIP_GACHA        ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR2));
		this.m_BarNameList.Add(ITEM_GACHA         ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR3));
		this.m_BarNameList.Add(ITEM_SHOP          ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR_ITEM));
		this.m_BarNameList.Add(COURCE_ENTRY       ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR4));
		this.m_BarNameList.Add(FREE_GACHA         ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BAR5));
		this.m_BarNameList.Add(BEGINNER_ITEM_SHOP ,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_ITEM5));
		this.m_BarIconNameList.Add(CAMPAIGN_ITEM_SHOP   ,"book_red");
		this.m_BarIconNameList.Add(CAMPAIGN_GACHA       ,"top");
		this.m_BarIconNameList.Add(AVA_GACHA            ,"presentbox_icon");
		this.m_BarIconNameList.Add(EQUIP_GACHA          ,"top");
		this.m_BarIconNameList.Add(ITEM_GACHA           ,"hp_portion_big");
		this.m_BarIconNameList.Add(ITEM_SHOP            ,"sp_portion_big");
		this.m_BarIconNameList.Add(COURCE_ENTRY         ,"book_red");
		this.m_BarIconNameList.Add(FREE_GACHA           ,"strongbox_normal_icon");
		this.m_BarIconNameList.Add(BEGINNER_ITEM_SHOP   ,"sp_portion_big");
		m_StaticUIRoot = GameObject.Find(GameConstants.STATIC_UI_ROOT_PATH);
		m_BarList = new List<ACShopBar>();
		m_AdsImageList = new List<ACShopImageClass>();
		m_AtlasList = new List<UIAtlas>();
		// Prefab instantiated once per bar in CreateBar.
		m_BarPrefab = (GameObject)Resources.Load("ACBar");
		m_PanelCenterPos = m_BarPanel.clipRange;
		// Back key works until Init starts, which disables it until loading ends.
		m_IsBackKey = true;
        m_isClick = false;
		m_LoadFailLabel.enabled = false;
		m_AdsImagesChache = null;
		m_AdsImagesWeb = null;
		SetText();
		if( NON_BUY_BANLV <= NetManager.inst.banLv ) {
			m_CoinBuyButton.gameObject.SetActive( false );
		}

		// arg1 is the slot index in the selected bar's downloaded images array, whose product_id
		// is passed on. Gacha cases hide this window and, when the gacha window reports back, show
		// it again and refresh the balance with GetAC. The free gacha, course and campaign gacha
		// cases ignore the index.
		this.m_ImageScroll.ClickFunc = (arg1)=>{
			switch(this.m_ClickBar.ID) {
				case AVA_GACHA:
				this.gameObject.SetActive(false);
				GachaWindowManager.CreateAvatarGacha(
					(res)=>{
						this.gameObject.SetActive(true);
						this.StartCoroutine(GetAC());
					},
					(int?)GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id
				);
				break;
				case EQUIP_GACHA:
				this.gameObject.SetActive(false);
				GachaWindowManager.CreateEquipGacha(
					(res)=>{
						this.gameObject.SetActive(true);
						this.StartCoroutine(GetAC());
					},
					(int?)GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id
				);
				break;
				case ITEM_GACHA:
				this.gameObject.SetActive(false);
				GachaWindowManager.CreateItemGacha(
					(res)=>{
						this.gameObject.SetActive(true);
						this.StartCoroutine(GetAC());
					},
					(int?)GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id
				);
				break;
				case FREE_GACHA:
				this.gameObject.SetActive(false);
				GachaWindowManager.CreateFreeGacha((res)=>{
					this.gameObject.SetActive(true);
					this.StartCoroutine(GetAC());
				});
				break;
				case ITEM_SHOP:
				// Opens the item buy window directly on the product of the clicked image; the
				// campaign and beginner cases below differ only in window mode.
				ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat,GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id, ACShopItemBuyWindow.WINDOW_MODE.ALL );
				break;
				case COURCE_ENTRY:
				// Started on GameSystem.inst because ClickCource deactivates this GameObject, and
				// Unity stops coroutines owned by an inactive object.
				GameSystem.inst.StartCoroutine( ClickCource() );
				break;
				case CAMPAIGN_ITEM_SHOP:
				ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat,GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id, ACShopItemBuyWindow.WINDOW_MODE.CAMPAIGN);
				break;
				case CAMPAIGN_GACHA:
				{
					this.gameObject.SetActive(false);
					GachaWindow.Create((x)=>{
						this.gameObject.SetActive(true);
						this.StartCoroutine(GetAC());
					}, GachaWindowManager.inst.CampaignGachaInfos,null,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_ITEM6));
				}
				break;
				case BEGINNER_ITEM_SHOP:
				ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat,GetWebAdsImage(this.m_ClickBar.ID).images[arg1].product_id, ACShopItemBuyWindow.WINDOW_MODE.BEGINNER);
				break;
				}
		};

		// At Awake the bar list is still empty, so focus starts with the fixed buttons only and
		// stays hidden; Init hands it the full list later.
		this.SetFocus();
		this.m_FocusCom.gameObject.SetActive(false);
	}


	private void SetText()
	{
		m_BuyCoinLabel.text = StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ACBUY );
		m_OKLabel.text = StringTable.GetStringTable( StringTable.TableData.AC_SHOP_OK );
		m_LeftTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.AC_SHOP_TITLE );
		m_LoadFailLabel.text = StringTable.GetStringTable( StringTable.TableData.COMMONLY_LOAD_FAILED );
        this.m_GemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.AC_SHOP_BASE_ITEM1);
        this.m_TicketTextLabel.text = StringTable.GetStringTable(StringTable.TableData.HOME_2);
	}


	/// <summary>
	/// Clearing here lets the next frame accept a click again.
	/// </summary>
	private void Update()
	{
        m_isClick = false;
	}


	/// <summary>
	/// Runs the five loading steps in order and reports progress after each one. GetItemList fills
	/// the product lists, GetAC reads the balance, CreateImage3 loads the setting, CreateBar builds
	/// bars from the setting, and SetScrollImage fills images for the first bar. With no bars, only
	/// the load-failed label shows. The back key and focus list are restored at the end.
	/// </summary>
	public IEnumerator Init()
	{
		m_IsBackKey = false;
		yield return GetItemList();
		ACShopWindowManager.Inst.NextProgress();
		yield return GetAC();
		ACShopWindowManager.Inst.NextProgress();
		yield return CreateImage3();
		ACShopWindowManager.Inst.NextProgress();
		yield return CreateBar();
		ACShopWindowManager.Inst.NextProgress();
		if( m_BarList.Count == 0 || m_ClickBar == null )
		{
			m_LoadFailLabel.enabled = true;
		}
		else
		{
			yield return SetScrollImage( m_ClickBar.ID );
		}
		ACShopWindowManager.Inst.NextProgress();
		m_IsBackKey = true;
		if( m_FocusCom != null )
		{
			m_FocusCom.SetParts( GetFocusObjList(), true );
		}
	}

	/// <summary>
	/// Reports through result rather than a return value. A network error gives (false, error
	/// text). A missing or unparsable flag gives (false, exception text). Otherwise the call gives
	/// (flag, null); for example a response value "true" yields result(true, null).
	/// </summary>
	public IEnumerator GetIsACShopMaintenance(Action<bool,string> result)
	{
		bool isMaintenance = false;
		string param = WWWUtil.GetWebAPIRequestParamBase();
		string _wwwError = null;
		string _wwwText = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, MAINTENANCE_API_PATH, param, this);
		// A missing body counts as a failure even when no error string was set.
		bool error_ = (_wwwText == null) || _wwwError != null;
		if (error_)
		{
			result(false, _wwwError);
			yield break;
		}
		JSONObject jsonData = new JSONObject(_wwwText);
		CompactDictionary<string, string> ResponseDic = jsonData.ToCompactDictionary();
		try
		{
			isMaintenance = bool.Parse(ResponseDic["isACShopMaintenance"]);
		}
		catch (Exception ex)
		{
			result(false, ex.ToString());
			yield break;
		}
		result(isMaintenance, null);
	}


	/// <summary>
	/// On a request error this shows a modal notice, waits until the player closes it (the window
	/// deactivates itself), destroys it and closes the whole shop. On success it fills the coin and
	/// gacha-point labels from the string-table format strings.
	/// </summary>
	public IEnumerator GetAC()
	{
		MyPageCoinInfo coin_info = new MyPageCoinInfo();
		yield return MyPageCoinInfo.Request( coin_info, this );
		if( coin_info.IsRequestError ) //エラーなら
		{
			CommonUtilBase.DeleteConnectDialog();
			OKWindow ow = OKWindow.Create();
			ow.SetModal();
			ow.SetText( StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_TITLE ), StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_MESSAGE ) );
			ow.SetButtonText( StringTable.GetStringTable( StringTable.TableData.COMMONLY_CLOSE ) );

			while( ow.gameObject.activeSelf )
			{
				yield return null;
			}

			Destroy( ow.gameObject );
			ACShopWindowManager.Inst.Close();
			yield break;
		}

		m_ACLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ACAMOUNT ), coin_info.Coin.ToString());
		m_TicketLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.HOME_3 ), coin_info.GachaPoint.ToString());
	}



	//全商品情報api取得
	private IEnumerator GetItemList()
	{
		int page = 1;

		//商品一覧取得
		ACShopWindowManager.Inst.ProductList.Clear();
		ACShopWindowManager.Inst.CampaignProductList.Clear();
		int pagenum = 0;

		// Waits for the count before looping, because the callback is the only place pagenum is
		// written.
		yield return GetProductNum((arg1)=>{pagenum = arg1;});

		while(page <= pagenum)
		{
			JSONObject obj = null;
			yield return GetProduct(page, (arg1)=>{obj = arg1;});
			DecodeProductInfoJSON(obj);
			page++;
		}
	}

	/// <summary>
	/// On failure this shows the error notice and closes the shop without calling dst. On success
	/// it parses the PAGE_NUM_KEY value as an int.
	/// </summary>
	private IEnumerator GetProductNum(Action<int> dst)
	{
		string param = WWWUtil.GetWebAPIRequestParamBase();
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, PRODUCT_NUM_API_PATH, param, this);

		bool error_ = (_wwwText == null) || _wwwError != null;
		if( error_ )
		{
			CommonUtilBase.DeleteConnectDialog();
			OKWindow ow = OKWindow.Create();
			ow.SetText( StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_TITLE ), StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_MESSAGE ) );
			ow.SetModal();

			while( ow.gameObject.activeSelf )
			{
				yield return null;
			}

			Destroy( ow.gameObject );
			ACShopWindowManager.Inst.Close();
			yield break;
		}

		JSONObject json = new JSONObject(_wwwText);
		CompactDictionary<string, string> response_dic = json.ToCompactDictionary();
		int pagenum = int.Parse(response_dic[PAGE_NUM_KEY]);
		dst(pagenum);
	}

	/// <summary>
	/// The page number is glued to PRODUCT_PAGE_PARAM on the end of the base parameters. A failed
	/// page shows the same notice and closes the shop without calling dst.
	/// </summary>
	private IEnumerator GetProduct(int page, Action<JSONObject> dst)
	{
		string param = WWWUtil.GetWebAPIRequestParamBase();
		param = param + PRODUCT_PAGE_PARAM + page.ToString();
		string _wwwText = null;
		string _wwwError = null;
		yield return WWWUtil.WebAPIRequestTask((text, error, status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, PRODUCT_LIST_API_PATH, param, this);

		bool error_ = (_wwwText == null) || _wwwError != null;
		if( error_ )
		{
			CommonUtilBase.DeleteConnectDialog();
			OKWindow ow = OKWindow.Create();
			ow.SetModal();
			ow.SetText( StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_TITLE ), StringTable.GetStringTable( StringTable.TableData.AC_SHOP_ERROR1_MESSAGE ) );
			ow.SetButtonText( StringTable.GetStringTable( StringTable.TableData.COMMONLY_CLOSE ) );

			while( ow.gameObject.activeSelf )
			{
				yield return null;
			}

			Destroy( ow.gameObject );
			ACShopWindowManager.Inst.Close();
			yield break;
		}

		JSONObject json = new JSONObject(_wwwText);
		dst(json);
	}

	/// <summary>
	/// Expects json.list to hold one object per product. Text fields have '@' turned into '%'
	/// before URL unescaping, so "A@20B" becomes "A B". Name and explain1 additionally go through
	/// EnterReplace.
	/// </summary>
	private void DecodeProductInfoJSON( JSONObject json )
	{
		//Listのデータを全て参照、ひとつづつListに詰める
		List<ACShopProductData> product_list = ACShopWindowManager.Inst.ProductList;

		JSONObject listobj;
		CompactDictionary<string,string> product_dic;
		ACShopProductData shop_data;
		foreach(object e1 in json.list)
		{
			listobj = (JSONObject)e1;
			product_dic = listobj.ToCompactDictionary();
			if( product_dic == null ) continue;
			shop_data = new ACShopProductData();

			shop_data.name			= GachaWindowManager.EnterReplace(Uri.UnescapeDataString(product_dic["name"].Replace("@", "%")));
			shop_data.product_id	= int.Parse( product_dic["product_id"] );
			shop_data.game_id		= int.Parse( product_dic["game_id"] );
			shop_data.price			= int.Parse( product_dic["price"] );
			shop_data.category		= Uri.UnescapeDataString(product_dic["category"].Replace("@", "%"));
			string get_time			= null;
			// A missing or null get_time leaves sale_limit_date null, and a non-numeric value
			// stores 0, so null and 0 mean different things.
			if( product_dic.TryGetValue( "get_time", out get_time ) && get_time != null )
			{
				int time = 0;
				if( !int.TryParse( get_time, out time ) )
				{
					time = 0;
				}
				shop_data.sale_limit_date = time;
			}
			else
			{
				shop_data.sale_limit_date = null;
			}
			shop_data.campaign_flg	= bool.Parse(product_dic["campaign_flg"]);
			shop_data.explain1		= GachaWindowManager.EnterReplace(Uri.UnescapeDataString(product_dic["explain1"].Replace("@", "%")));
			shop_data.product_type  = Uri.UnescapeDataString(product_dic["product_type"].Replace("@", "%"));
			// campaign_flg is tested first, so a campaign product with product_type "1" goes to
			// the campaign list and not the beginner list.
			if(shop_data.campaign_flg) ACShopWindowManager.Inst.CampaignProductList.Add(shop_data);
			else if(shop_data.product_type == "1" ) ACShopWindowManager.Inst.BeginnerProductList.Add(shop_data);
			else product_list.Add(shop_data);
		}
	}



	/// <summary>
	/// Detaching from the parent removes the bar from the hierarchy at once, since Destroy only
	/// completes at the end of the frame. Atlases are destroyed with DestroyImmediate, and a second
	/// call finds both lists empty.
	/// </summary>
	private void DestroyObject(bool isDestroyAdsImage)
	{
		foreach(ACShopBar bar in m_BarList)
		{
			if(bar == null) continue;

			Destroy(bar.gameObject);
			bar.transform.parent = null;
		}

		m_BarList.Clear();

		if(isDestroyAdsImage)
		{
			m_AdsImageList.Clear();
			if(null != m_AtlasList)
			{
				if(0 < m_AtlasList.Count)
				{
					foreach(UIAtlas atlas in m_AtlasList)
					{
						if(atlas == null) continue;

						DestroyImmediate(atlas.gameObject);
					}
				}

				m_AtlasList.Clear();
			}
		}
	}


	/// <summary>
	/// Dispatches on the clicked child's GameObject name. Clicks are dropped while a connecting
	/// dialog exists or once one click was taken this frame. m_isClick is set only after those
	/// checks pass.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
        if (m_isClick == true)
        {
            //通常のクリックを封じる
            return;
        }
		string session = component.name;
		if( session == null ) { return; }
		if( ConnectingDialogBase.Inst != null ) { return; }

        m_isClick = true;

		if( session == "Bar" )
		{
			ClickBar( component );
		}else if( session == "OK" )
		{
			ClickOK();
		}else if( session == "buy_button" )
		{
			// Runs on GameSystem.inst because ClickACBuyButton deactivates this GameObject while
			// the web shop is open.
			GameSystem.inst.StartCoroutine( ClickACBuyButton() );
		}
		else if( session == "button_back" )
		{
            StartCoroutine(ClickBack());
		}
    }

	/// <summary>
	/// Only the right image frame is tracked; its press state is stored in m_IsRightFramePress.
	/// </summary>
	public override void OnChildPress( GameObject component, bool isPressed )
	{
		string session = component.name;
		if( session == null ){ return; }
		if( session == "right_frame_base" )
		{
			m_IsRightFramePress = isPressed;
		}
	}


	public override void OnBackKey()
	{

		if( m_IsBackKey == false ) { return; } //現在戻るキーが無効なら

		StartCoroutine( ClickBack() );

	}

	/// <summary>
	/// Bars come from the downloaded setting if present, else from the cached one, else none.
	/// Entries keep the disp_order sort from CreateImage3. Each case of the switch skips an entry
	/// whose content is unavailable, while ids with no case still get a bar.
	/// </summary>
	private IEnumerator CreateBar()
	{
		GameObject barObject = null;
		ACShopBar bar = null;
		ACShopAdsImages[] ads_images = new ACShopAdsImages[0];
		if( m_AdsImagesWeb != null )
		{
			ads_images = m_AdsImagesWeb;
		}
		else if( m_AdsImagesChache != null )
		{
			ads_images = m_AdsImagesChache;
		}

		for(int idx = 0; idx< ads_images.Length;idx++)
		{

			int id = ads_images[idx].id;

			switch( id )
			{
				case AVA_GACHA		://証明書ガチャ
				{
					if( GachaWindowManager.inst == null || GachaWindowManager.inst._GachaDatas.avatarGachaInfos.Length <= 0 ){ continue; }
				}
				break;
				case EQUIP_GACHA  	://武器ガチャ
				{
					if( GachaWindowManager.inst == null || GachaWindowManager.inst._GachaDatas.equipGachaInfos.Length <= 0 ){ continue; }
				}
				break;
				case ITEM_GACHA	  	://育成素材ガチャ
				{
					if( GachaWindowManager.inst == null || GachaWindowManager.inst._GachaDatas.itemGachaInfos.Length <= 0 ){ continue; }
				}
				break;
				case ITEM_SHOP		://育成素材ショップ
				{
					if( ACShopWindowManager.Inst.ProductList.Count == 0 ) { continue; }
				}
				break;
				case COURCE_ENTRY     ://月間コース登録
				{
					// The course bar is hidden when the platform setting says to ignore the
					// monthly course, unless TitleWindowExec.IgnoreAvabelSettingIgnoreButton
					// overrides it.
					if( AvabelSetting.Instance.GetDataOnPlatform().IgnoreMonthlyCourse && !TitleWindowExec.IgnoreAvabelSettingIgnoreButton )
					{
						continue;
					}
				}
				break;
				case FREE_GACHA		://無料ガチャ
				{
					if( GachaWindowManager.inst == null || GachaWindowManager.inst._GachaDatas.freeGachaInfos == null ) { continue; }
				}
				break;
				case CAMPAIGN_ITEM_SHOP	://キャンペーン購入
				{
					// Campaign and beginner bars need both products and a downloaded setting
					// entry; a cached entry alone is not enough, since their image clicks read the
					// downloaded images.
					if( ACShopWindowManager.Inst.CampaignProductList.Count <= 0 || GetWebAdsImage( CAMPAIGN_ITEM_SHOP ) == null ) { continue; }
				}
				break;
				case CAMPAIGN_GACHA   ://期間限定ガチャ
				{
					if( GachaWindowManager.inst == null || GachaWindowManager.inst.CampaignGachaInfos.Length <= 0 )
					{
						continue;
					}
				}
				break;
				case BEGINNER_ITEM_SHOP   ://ビギナー用
				{
					if( ACShopWindowManager.Inst.BeginnerProductList.Count <= 0 || GetWebAdsImage( BEGINNER_ITEM_SHOP ) == null )
					{
						continue;
					}
				}
				break;
			}

			barObject = CommonApiBase.CreateUi(m_BarRoot.gameObject, m_BarPrefab, true);
			bar = barObject.GetComponent<ACShopBar>();
			Vector3 pos = bar.transform.localPosition;
			pos.z = -1;

			AtlasResources.inst.SetItemSpriteAtlas( bar.Icon, m_BarIconNameList[id] );
			bar.Cat = m_BarNameList[id];
			bar.ID = id;

			bar.NameLabel.text = m_BarNameList[id];


			m_BarList.Add( bar );
			// The UiComponentControl is given this window as panelControll, which ties the bar's
			// clicks to this panel.
			barObject.AddComponent<UiComponentControl>().panelControll = this;
			bar.transform.localPosition = pos;
		}

		m_BarRoot.Reposition(); //アイコンを等間隔に修正する
		// Restoring the clip range and zeroing the panel's y resets the list scroll to the top
		// after a rebuild.
		m_BarPanel.clipRange = m_PanelCenterPos;
		Vector3 panel_pos = m_BarPanel.transform.localPosition;
		panel_pos.y = 0;
		m_BarPanel.transform.localPosition = panel_pos;
		m_DragPanel.DisableSpring(); //ドラッグパネルのスプリング有りを強制的にスプリングなしにする
		// The first created bar becomes selected; when none were created m_ClickBar keeps its
		// earlier value, and Init checks the bar count as well.
		if( 0 < m_BarList.Count )
		{
			m_ClickBar = m_BarList[0];
			m_ClickBar.Select();
		}
		m_ScrollBar.scrollValue = 0;
		yield break;
	}

	/// <summary>
	/// Chooses the XML file name, loads the cached copy, downloads the current one, saves a good
	/// download over the cache, and sorts both arrays by disp_order. The name is the platform
	/// setting name plus the language code plus ".xml", or XML_FILE_NAME when the setting name is
	/// empty.
	/// </summary>
	private IEnumerator CreateImage3()
	{
		string language = ACShopWindowManager.LanguageEndCode;

		string setting_file_name = AvabelSetting.Instance.GetDataOnPlatform().ACShopImgSettingFileName;
		string xml_file_name = null;
		if( setting_file_name != string.Empty )
		{
			xml_file_name = setting_file_name + language + ".xml";
		}
		else
		{
			xml_file_name = string.Format( XML_FILE_NAME, language );
		}

		string chache_xml_path = Application.temporaryCachePath + IMG_CHACHE_PATH + language + "/" + xml_file_name;
		m_AdsImagesChache = LoadChacheXML2( chache_xml_path );

		string url = null;
		// Only a name equal to the XML_FILE_NAME3 pattern is downloaded under its own name. For
		// example, setting name "ACShopAdsImageSetting3" with language code L gives
		// "ACShopAdsImageSetting3L.xml", which matches. Any other name downloads the XML_FILE_NAME
		// form, but the result is still cached under chache_xml_path.
		if( xml_file_name == string.Format( XML_FILE_NAME3, language ) )
		{
			url = string.Format( ADS_XML_URL_FORMAT + xml_file_name, GameConstants.WebResURL, language );
		}
		else
		{
			url = string.Format( ADS_XML_URL_FORMAT_OLD + string.Format( XML_FILE_NAME, language ), GameConstants.WebResURL, language );
		}

		string xml_text = string.Empty;
		string www_error = null;
		yield return WWWUtil.LoadWWW( (error, text) => {
			www_error = error;
			xml_text = text;
		}, url, new byte[1], new Dictionary<string, string>(){ { REQUEST_HEADER_KEY, REQUEST_HEADER_VALUE } }, 30f, 6 );

		// A download error leaves m_AdsImagesWeb null, so the cached copy alone may still provide
		// bars.
		if( www_error == null )
		{
			m_AdsImagesWeb = DeserializeAdsPathClass2( xml_text );
		}

		if( m_AdsImagesWeb == null && m_AdsImagesChache == null )
		{
			m_LoadFailLabel.enabled = true;
			yield break;
		}

		if(m_AdsImagesWeb != null)
		{
			// Saved before sorting, so the cache holds the server text as received.
			SaveXmlSetting( chache_xml_path, xml_text, language );

			List<ACShopAdsImages> temp0 = new List<ACShopAdsImages>(m_AdsImagesWeb);

			for(int i = 0; i < temp0.Count; i++)
			{
				// An entry without disp_order sorts by its id. For example, entries (id 3, order
				// 0) and (id 1, order 5) become orders 3 and 5, so id 3 comes first.
				if( temp0[i].disp_order == 0 ) temp0[i].disp_order = temp0[i].id;
			}

			temp0.Sort((ACShopAdsImages arg1, ACShopAdsImages arg2)=>{
				return arg1.disp_order - arg2.disp_order;
			});

			m_AdsImagesWeb = temp0.ToArray();
		}

		if(m_AdsImagesChache != null)
		{
			List<ACShopAdsImages> temp0 = new List<ACShopAdsImages>(m_AdsImagesChache);

			for(int i = 0; i < temp0.Count; i++)
			{
				if( temp0[i].disp_order == 0 ) temp0[i].disp_order = temp0[i].id;
			}

			temp0.Sort((ACShopAdsImages arg1, ACShopAdsImages arg2)=>{
				return arg1.disp_order - arg2.disp_order;
			});

			m_AdsImagesChache = temp0.ToArray();
		}
	}

	/// <summary>
	/// The cached pass runs first so unchanged images come from disk. The downloaded pass then
	/// queues any slot that still has no atlas.
	/// </summary>
	private IEnumerator SetScrollImage(int bar_id)
	{
		if(m_AdsImagesChache != null)
		{
			yield return SetScrollCmp(bar_id);
		}
		if(m_AdsImagesWeb != null)
		{
			yield return SetScrollImageWeb(bar_id);
		}
	}

	/// <summary>
	/// Returns at once without a downloaded setting, since the slot list and revisions come from
	/// it; the cached entry only supplies the path and revision to compare against.
	/// </summary>
	private IEnumerator SetScrollCmp(int bar_id)
	{
		if(m_AdsImagesWeb == null) yield break;

		string language = ACShopWindowManager.LanguageEndCode;

		string path = Application.temporaryCachePath + IMG_CHACHE_PATH + language + "/";
		ACShopAdsImages web_image = GetWebAdsImage(bar_id);
		ACShopAdsImages chache_image = GetChacheAdsImage(bar_id);
		ACShopAdsImagePath[] image_paths = null;
		if(web_image != null) image_paths = web_image.images;

		if(image_paths == null) yield break;

		// Avatar gacha images are ordered by the icon index from the gacha data, with negative
		// indices last. For example, indices 2, -1 and 0 sort to 0, 2, -1. The sorted array is
		// written back so the click handler's index lookup sees the same order.
		if(bar_id == AVA_GACHA)
		{
			List<ACShopAdsImagePath> temp0 = new List<ACShopAdsImagePath>(image_paths);
			var data = GachaWindowManager.inst._GachaDatas;

			temp0.Sort((ACShopAdsImagePath item1, ACShopAdsImagePath item2)=>{
				var order1 = data.GetAvatarGachaDetailIndexToIconID(item1.product_id);
				var order2 = data.GetAvatarGachaDetailIndexToIconID(item2.product_id);
				if(order1 < 0) return (order2 < 0) ? 0 : 1;
				if(order2 < 0) return -1;
				return order1 - order2;
			});

			image_paths = temp0.ToArray();
			// 配列セット
			web_image.images = image_paths;
		}

		int cnt = 0;
		for(int idx = 0; idx< image_paths.Length;idx++)
		{
			// Skipped entries do not advance cnt, so slot numbers in atlas names stay contiguous
			// from 0 to cnt - 1.
			if(image_paths[idx].path == string.Empty) continue;

			if(bar_id == AVA_GACHA && GachaWindowManager.inst._GachaDatas.GetAvatarGachaDetailToIconID(image_paths[idx].product_id) == null) continue;

			if(GetAtlas("AC_ATLAS" + bar_id + "_" + cnt) == null)
			{
				//変更されているか否か
				ACShopAdsImagePath chache_path = null;
				if(chache_image != null) chache_path = chache_image.GetImagePath(image_paths[idx].path);

				Texture2D tex = null;
				// The cached PNG is reused only when the cached entry for the same path has the
				// same rev; otherwise the image is queued for download.
				if(chache_path != null && chache_path.rev == image_paths[idx].rev)
				{
					tex = LoadChacheImage(path + chache_path.path);
				}

				if(tex != null)
				{
					CreateAtlas(tex, bar_id, cnt);
				}
				else
				{
					//新規画像取得
					ACShopWindowManager.Inst.AddTexImgInfo(new ACShopWindowManager.ACShopImageInfo(image_paths[idx].path, bar_id, cnt));
				}
			}
			cnt++;
		}

		// Always builds the slot list, using placeholders for slots that are still loading.
		CreateLoadingSprite(cnt, bar_id);
	}

	/// <summary>
	/// Uses the same filtering and slot numbering as SetScrollCmp, but queues every slot that has
	/// no atlas yet, without consulting the cache.
	/// </summary>
	private IEnumerator SetScrollImageWeb(int bar_id)
	{
		ACShopAdsImages web_image = GetWebAdsImage(bar_id);

		if(web_image == null) yield break;

		ACShopAdsImagePath[] image_paths = web_image.images;

		if(image_paths == null) yield break;

		if(bar_id == AVA_GACHA)
		{
			List<ACShopAdsImagePath> temp0 = new List<ACShopAdsImagePath>(image_paths);
			var data = GachaWindowManager.inst._GachaDatas;

			temp0.Sort((ACShopAdsImagePath item1, ACShopAdsImagePath item2)=>{
				var order1 = data.GetAvatarGachaDetailIndexToIconID(item1.product_id);
				var order2 = data.GetAvatarGachaDetailIndexToIconID(item2.product_id);
				if(order1 < 0) return (order2 < 0) ? 0 : 1;
				if(order2 < 0) return -1;
				return order1 - order2;
			});

			image_paths = temp0.ToArray();
			// 配列セット
			web_image.images = image_paths;
		}

		int cnt = 0;
		for(int idx = 0; idx< image_paths.Length;idx++)
		{
			if(image_paths[idx].path == string.Empty) continue;

			if(bar_id == AVA_GACHA && GachaWindowManager.inst._GachaDatas.GetAvatarGachaDetailToIconID(image_paths[idx].product_id) == null) continue;

			if(GetAtlas("AC_ATLAS" + bar_id + "_" + cnt) == null)
			{
				ACShopWindowManager.Inst.AddTexImgInfo(new ACShopWindowManager.ACShopImageInfo(image_paths[idx].path, bar_id, cnt));
			}
			cnt++;
		}

		CreateLoadingSprite(cnt, bar_id);
	}

	/// <summary>
	/// Linear search by GameObject name; if two atlases share a name the last one wins, and it
	/// returns null when none matches.
	/// </summary>
	public UIAtlas GetAtlas(string name)
	{
		//UIAtlasオブジェクトの検索
		UIAtlas atlas = null;
		foreach(UIAtlas ref_atlas in m_AtlasList)
		{
			if(name == ref_atlas.gameObject.name)
			{
				atlas = ref_atlas;
			}
		}
		return atlas;
	}

	/// <summary>
	/// 複数から構成されるXmlデータを構造体配列として取得
	/// </summary>
	/// <param name="path">Xmlファイルパス</param>
	/// <returns>構造体配列データ</returns>
	private ACShopAdsImages[] LoadChacheXML2(string path)
	{
		ACShopAdsImages[] ret = null;
		if(System.IO.File.Exists(path))
		{
			string temp = System.IO.File.ReadAllText(path);
			ret = DeserializeAdsPathClass2(temp);
		}
		return ret;
	}

	/// <summary>
	/// Xmlファイルにテキストデータのセーブ
	/// </summary>
	/// <param name="path">Xmlファイルパス</param>
	/// <param name="text">書き込むテキストデータ</param>
	private void SaveXmlSetting(string path, string text, string end)
	{
		if(string.Empty == text || null == text) return;

		try
		{
			if(!System.IO.File.Exists(path))
			{
				System.IO.Directory.CreateDirectory(Application.temporaryCachePath + "/AdsImage" + "/Image" + end);
				System.IO.File.WriteAllText(path, text);
			}
			else
			{
				System.IO.FileStream file_stream = System.IO.File.Create(path);
				file_stream.Close();
				System.IO.File.WriteAllText(path, text);
			}
		}
		catch(System.Exception)
		{
			System.IO.File.Delete(path);
		}
	}

	/// <summary>
	/// テクスチャ取得
	/// </summary>
	public Texture2D LoadChacheImage(string path)
	{
		if(!System.IO.File.Exists(path)) return null;

		Texture2D ret_tex = null;
		byte[] bytes = System.IO.File.ReadAllBytes(path);
		ret_tex = new Texture2D(256, 256 , TextureFormat.RGB24 , false);
		if(ret_tex.LoadImage(bytes)) return ret_tex;

		return null;
	}

	/// <summary>
	/// PNGイメージファイルデータのセーブ
	/// </summary>
	/// <param name="tex">テクスチャーデータ</param>
	/// <param name="path">保存パス</param>
	private void SaveImage(Texture2D tex, string path)
	{
		byte[] bytes;
		try
		{
			if(null != tex)
			{
				bytes = tex.EncodeToPNG();
				System.IO.File.WriteAllBytes(path, bytes);
			}
		}
		catch(System.Exception)
		{
			System.IO.File.Delete(path);
		}
	}

	/// <summary>
	/// 指定IDのAdsイメージデータの取得 (Web用:Atlas有)
	/// </summary>
	/// <param name="id">IDで取得するかバーのIDで取得するか</param>
	public ACShopAdsImages GetWebAdsImage(int id)
	{
		if(m_AdsImagesWeb == null) return null;
		foreach(ACShopAdsImages temp in m_AdsImagesWeb)
		{
			if(temp.id == id) return temp;
		}
		return null;
	}

	/// <summary>
	/// 指定IDのAdsイメージデータの取得 (chche用:Atlas無)
	/// </summary>
	/// <param name="id">IDで取得するかバーのIDで取得するか</param>
	private ACShopAdsImages GetChacheAdsImage(int id)
	{
		int i = 0;
		ACShopAdsImages temp = null;

		while(i < m_AdsImagesChache.Length)
		{
			temp = m_AdsImagesChache[i];
			if(temp.id == id)
			{
				return temp;
			}
			i++;
		}

		return null;
	}



	/// <summary>
	/// 画像Atlasを作成して、リストに追加する
	/// </summary>
	/// <param name="atlasList">Cahceのときのnull指定</param>
	private void CreateAdsImage(List<UIAtlas> atlasList, int bar_id)
	{
		ACShopImageClass temp = null;

		m_AdsImageList.Clear();
		int cnt = 0;
		while(cnt < atlasList.Count)
		{
			temp = new ACShopImageClass();
			temp.SpriteName = "AC_BAR" + bar_id + "_" +  cnt;
			temp.Atlas = atlasList[cnt];
			//ACショップイメージレイアウト用データ
			m_AdsImageList.Add(temp);
			cnt++;
		}

		if(m_AdsImageList.Count > 0)
		{
			m_LoadFailLabel.enabled = false;
			bool isLoop = 1 < m_AdsImageList.Count;
			m_ImageScroll.Init(m_AdsImageList, isLoop);
		}
		else
		{
			m_LoadFailLabel.enabled = true;
			m_ImageScroll.Init();
		}
	}

	/// <summary>
	/// Deserializes the whole XML as an ACShopAdsImages array. DTDs are rejected and no external
	/// resources are resolved. Any parse or serializer exception yields null, as empty or null text
	/// does.
	/// </summary>
	private ACShopAdsImages[] DeserializeAdsPathClass2(string xml_text)
	{
		if(xml_text == string.Empty || null == xml_text) return null;

		ACShopAdsImages[] ret = null;
		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(ACShopAdsImages[]));
			XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(xml_text));
			reader.DtdProcessing = DtdProcessing.Prohibit;
			reader.XmlResolver = null;
			ret = (ACShopAdsImages[])serializer.Deserialize(reader);
		}
		catch(XmlException)
		{
			return null;
		}
		catch(System.Exception)
		{
			return null;
		}

		return ret;
	}

	/// <summary>
	/// Wraps the texture in a one-sprite atlas whose sprite covers the whole texture (0 to 1 in
	/// texture coordinates), named "AC_ATLAS{idx}". It adds the atlas without checking for an
	/// existing one of the same name.
	/// </summary>
	private void CreateAtlas(Texture2D tex, int idx)
	{
		UIAtlas.Sprite temp_info = null;
		List<UIAtlas.Sprite> sprite_data = null;
		GameObject atlasObject = null;
		UIAtlas newAtlas = null;
		Material mat = null;
		Shader dis_shader = Shader.Find("Unlit/Transparent Colored with Frame");

		temp_info = new UIAtlas.Sprite();
		temp_info.name = "AC_ATLAS" + idx;
		temp_info.outer.xMin = 0;
		temp_info.outer.xMax = 1;
		temp_info.outer.yMin = 0;
		temp_info.outer.yMax = 1;
		sprite_data = new List<UIAtlas.Sprite>();
		sprite_data.Add(temp_info);

		atlasObject = new GameObject();
		atlasObject.transform.parent = m_StaticUIRoot.transform;
		newAtlas = atlasObject.AddComponent<UIAtlas>();
		newAtlas.name = "AC_ATLAS" + idx;
		mat = new Material(dis_shader);
		mat.mainTexture = tex;

		newAtlas.spriteMaterial = mat;
		newAtlas.coordinates = UIAtlas.Coordinates.TexCoords;
		newAtlas.spriteList = sprite_data;

		m_AtlasList.Add(newAtlas);

		temp_info = null;
		newAtlas = null;
		mat = null;
	}


    /// <summary>
    /// Same one-sprite atlas as above, named "AC_ATLAS{bar}_{idx}" with sprite "AC_BAR{bar}_{idx}"
    /// to match CreateLoadingSprite and SetTexture. The name must be set before the lookup below.
    /// </summary>
    public void CreateAtlas(Texture2D tex, int bar_id, int idx)
    {
        Shader dis_shader = Shader.Find("Unlit/Transparent Colored with Frame");
        UIAtlas.Sprite temp_info = null;
        List<UIAtlas.Sprite> sprite_data = null;
        GameObject atlasObject = null;
        UIAtlas newAtlas = null;
        Material mat = null;

        temp_info = new UIAtlas.Sprite();
        temp_info.name = "AC_BAR" + bar_id + "_" + idx;
        temp_info.outer.xMin = 0;
        temp_info.outer.xMax = 1;
        temp_info.outer.yMin = 0;
        temp_info.outer.yMax = 1;
        sprite_data = new List<UIAtlas.Sprite>();
        sprite_data.Add(temp_info);

        atlasObject = new GameObject();
        atlasObject.transform.parent = m_StaticUIRoot.transform;
        newAtlas = atlasObject.AddComponent<UIAtlas>();
        newAtlas.name = "AC_ATLAS" + bar_id + "_" + idx;

        mat = new Material(dis_shader);
        mat.mainTexture = tex;

        newAtlas.spriteMaterial = mat;
        newAtlas.coordinates = UIAtlas.Coordinates.TexCoords;
        newAtlas.spriteList = sprite_data;

        // The lookup runs before the new atlas is added, so it can only find an older atlas with
        // the same name. That atlas is removed and destroyed, leaving exactly one atlas per name
        // for GetAtlas.
        UIAtlas atlas = GetAtlas(newAtlas.name);
        if (atlas != null)
        {
            m_AtlasList.Remove(atlas);
            Destroy(atlas.gameObject);
            atlas = null;
        }

        m_AtlasList.Add(newAtlas);

        temp_info = null;
        newAtlas = null;
        mat = null;
    }

	/// <summary>
	/// Clicking the bar that is already selected does nothing. Otherwise the old bar is deselected,
	/// the scroll is cleared and the new bar's images are loaded. Downloads still queued for the
	/// old bar can finish later, but SetTexture will not display them.
	/// </summary>
	private void ClickBar( GameObject compoennt )
	{
		ACShopBar temp = compoennt.GetComponent<ACShopBar>();
		if(null != m_ClickBar && m_ClickBar.ID == temp.ID) return;
		if(null != m_ClickBar) m_ClickBar.NonSelect();

        m_ImageScroll.ImageClear();

		temp.Select();
		m_ClickBar = temp;
		this.StartCoroutine(	//ACBar選択によるアップデート,画像取得を実施
			SetScrollImage(temp.ID)
		);
	}

	/// <summary>
	/// Same routing by bar ID as the image click handler in Awake, but with no product: gacha
	/// windows get null and item buy windows open without a product ID.
	/// </summary>
	private void ClickOK()
	{
        int id = m_ClickBar.ID;

		switch(id)
		{
		case AVA_GACHA://証明書ガチャ
			this.gameObject.SetActive(false);
			GachaWindowManager.CreateAvatarGacha((res)=>{
				this.gameObject.SetActive(true);
				this.StartCoroutine(GetAC());
			}, null);
			break;
		case EQUIP_GACHA://武器ガチャ
			this.gameObject.SetActive(false);
			GachaWindowManager.CreateEquipGacha((res)=>{
				this.gameObject.SetActive(true);
				this.StartCoroutine(GetAC());
			}, null);
			break;
		case ITEM_GACHA://育成素材ガチャ
		{
			this.gameObject.SetActive(false);
			GachaWindowManager.CreateItemGacha((res)=>{
				this.gameObject.SetActive(true);
				this.StartCoroutine(GetAC());
			}, null);
			break;
		}
		case FREE_GACHA://無料ガチャ
			this.gameObject.SetActive(false);
			GachaWindowManager.CreateFreeGacha((res)=>{
				this.gameObject.SetActive(true);
				this.StartCoroutine(GetAC());
			});
			break;
		case ITEM_SHOP://育成素材ショップ
		{
			ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat, ACShopItemBuyWindow.WINDOW_MODE.ALL );
			break;
		}
		case COURCE_ENTRY://月間コース登録
			GameSystem.inst.StartCoroutine( ClickCource() );
			break;
		case CAMPAIGN_ITEM_SHOP://キャンペーン購入
			ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat, ACShopItemBuyWindow.WINDOW_MODE.CAMPAIGN);
			break;
		case CAMPAIGN_GACHA://期間限定ガチャ
		{
			this.gameObject.SetActive(false);
			GachaWindow.Create((x)=>{
				this.gameObject.SetActive(true);
				this.StartCoroutine(GetAC());
			}, GachaWindowManager.inst.CampaignGachaInfos,null,StringTable.GetStringTable(StringTable.TableData.AC_SHOP_ITEM6));
		}
		break;
		case BEGINNER_ITEM_SHOP://ビギナー用
			ACShopWindowManager.Inst.ChangeItemBuyWinwdow(this.m_ClickBar.Cat, ACShopItemBuyWindow.WINDOW_MODE.BEGINNER);
			break;
		}
	}


	/// <summary>
	/// Hides this window and disables the back key until OpenCoursePage finishes; it runs on
	/// GameSystem.inst so it survives the deactivation.
	/// </summary>
	private IEnumerator ClickCource()
	{
		m_IsBackKey = false;
		this.gameObject.SetActive( false );

		yield return GameSystem.inst.StartCoroutine( ACShopWindowManager.OpenCoursePage((res)=>{
		}) );

		this.gameObject.SetActive( true );
		m_IsBackKey = true;
	}



	/// <summary>
	/// Waits until the web shop window object is destroyed, since a destroyed Unity object tests
	/// false. It then shows this window again and refreshes the balance behind a connecting dialog.
	/// </summary>
	private IEnumerator ClickACBuyButton()
	{
		m_IsBackKey = false;
		WebViewShopWindow web_window = WebViewShopWindow.LoginWebShop( "games_order.php?s=3254&m=", -500f );

		this.gameObject.SetActive( false );

		while( web_window )
		{
			yield return null;
		}

		this.gameObject.SetActive( true );
		CommonUtilBase.CreateConnectDialog();

		yield return GetAC();

		CommonUtilBase.DeleteConnectDialog();
		m_IsBackKey = true;
	}


	/// <summary>
	/// お金不足ウインドウ表示
	/// </summary>
	private IEnumerator ClickBack()
	{
		// Uses ACShopMoneyLessWindow as a yes/no close confirmation. The callback result decides
		// whether to close, and the wait lasts until the dialog object is destroyed.
		if( m_isCloseDialog == true )
		{
			yield break;
		}
		m_IsBackKey = false;
		m_isCloseDialog = true;

		bool isClose = false;
        ACShopMoneyLessWindow window = ACShopMoneyLessWindow.Create((res) =>{
            isClose = res;
        });
		window.SetText(
			StringTable.GetStringTable( StringTable.TableData.AC_SHOP_TITLE ),
			StringTable.GetStringTable( StringTable.TableData.AC_SHOP_CLOSE_CONFIRM ),
			StringTable.GetStringTable( StringTable.TableData.COMMONLY_YES ),
			StringTable.GetStringTable( StringTable.TableData.COMMONLY_NO )
		);

        while (window)
		{
			yield return null;
		}
        m_IsBackKey = true;
        m_isCloseDialog = false;

		if( isClose == false )
		{
			yield break;
		}

		// Before closing, pending billing transactions are flushed, one frame passes, and the
		// manager's receipt check runs. Only then are bars and atlases destroyed and the shop
		// closed.
		BillingUtil.FireUpdateTransactions();
		yield return null;

		yield return ACShopWindowManager.Inst.ConsumeReceiptCheckAndStart();

		DestroyObject(true);
		ACShopWindowManager.Inst.Close();
	}

	private void OnDestroy()
	{
		// Also runs after ClickBack has already cleaned up; the second pass finds empty lists.
		DestroyObject(true);
	}


	/// <summary>
	/// Returns the Cat of the item shop bar, or an empty string when that bar was not created.
	/// </summary>
	public string GetItemShopCatName()
	{
		foreach( var data in this.m_BarList ) {
			if( data.ID == ITEM_SHOP ) {
				return data.Cat;
			}
		}
		return string.Empty;
	}


	private void SetFocus()
	{
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.MANUAL ,this.gameObject );
	}


	/// <summary>
	/// Focus order is every bar in list order, then OK, coin purchase, right frame, left frame and
	/// the top button. Init rebuilds it after CreateBar, so new bars join the focus list.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> obj_list = new List<GameObject>();
		foreach( ACShopBar bar in m_BarList )
		{
			obj_list.Add( bar.gameObject );
		}

		obj_list.Add( m_OKLabel.transform.parent.gameObject );
		obj_list.Add( m_BuyCoinLabel.transform.parent.gameObject );
		obj_list.Add( m_ImageScroll.transform.Find("right_frame").gameObject );
		obj_list.Add( m_ImageScroll.transform.Find("left_frame").gameObject );

		obj_list.Add( this.transform.Find("button_the_top").gameObject );//戻る


		return obj_list;
	}

	/// <summary>
	/// ローディング画像の配置
	/// </summary>
	private void CreateLoadingSprite(int list_cnt, int bar_id)
	{
		m_AdsImageList.Clear();
		int cnt = 0;
		while(cnt < list_cnt)
		{
			UIAtlas atlas = GetAtlas("AC_ATLAS" + bar_id + "_" +  cnt);

			ACShopImageClass temp = null;
			temp = new ACShopImageClass();
			if(atlas != null)
			{
				temp.Atlas = atlas;
				temp.SpriteName = "AC_BAR" + bar_id + "_" + cnt;
			}
			else
			{
				temp.Atlas = AtlasResources.inst.main_atlas1;
				temp.SpriteName = "AC_1";
				temp.IsLoading = true;
			}
			//ACショップイメージレイアウト用データ
			m_AdsImageList.Add(temp);
			cnt++;
		}

		m_ImageScroll.Init(m_AdsImageList, (1 < m_AdsImageList.Count));
		m_ImageScroll.Init();
	}


	/// <summary>
	/// 読み込み後の指定スプライトに指定テクスチャをセットする
	/// </summary>
	public void SetTexture(ACShopWindowManager.ACShopImageInfo info, string error_code, Texture2D texture)
	{
		//更新必要ない場合
		if(null == texture || null == info)
		{
			return;
		}

		// The range check uses the slot count of the currently displayed bar, so it runs before
		// the bar check and can return early for a slot of another bar.
		if(0 > info.index || m_AdsImageList.Count <= info.index)
		{
			return;
		}

		string path = Application.temporaryCachePath + IMG_CHACHE_PATH + ACShopWindowManager.LanguageEndCode + "/";

		//Atlasの生成
		UIAtlas atlas = GetAtlas("AC_ATLAS" + info.id + "_" +  info.index);
		// The PNG is saved into the cache folder under the image's setting path, so a later
		// SetScrollCmp can reuse it when the revision matches.
		if(null == atlas)
		{
			CreateAtlas(texture, info.id, info.index);
			SaveImage(texture, path + info.path);
			atlas = GetAtlas("AC_ATLAS" + info.id + "_" + info.index);
		}
		if(null == atlas)
		{
			return;
		}
		// An image for a bar the player has left keeps its atlas; when that bar is selected again,
		// the scroll passes find the atlas and skip the download.
		if(null == m_ClickBar || m_ClickBar.ID != info.id)
		{
			return;
		}
		m_AdsImageList[info.index].Atlas = atlas;
		m_AdsImageList[info.index].SpriteName = "AC_BAR" + info.id + "_" + info.index;
		m_AdsImageList[info.index].IsLoading = false;

		//選択状態の画像にのみ反映
		m_ImageScroll.SetImage(m_AdsImageList[info.index], info.index);

		if(m_LoadFailLabel.enabled == true)
		m_LoadFailLabel.enabled = false;
	}

}
