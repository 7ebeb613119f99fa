/*
 * Drives the shop panel where items, packs and monthly courses are bought with the in-game
 * currency. Init fills a scrollable list of bars from the manager's product list for the chosen
 * mode and selects the first bar. It then fetches the player's currency balance before back-key
 * handling and focus navigation are enabled. Selecting a bar fills the detail area: item data,
 * price and a count range for items, or a banner image for courses. The buy button checks ban
 * level and the total price against the stored balance before sending the purchase request, and
 * several dialogs temporarily turn the back key off while they are open.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class ACShopItemBuyWindow : UiPanelControl
{

	//-----variable-----
	private enum BUTTON_KIND
	{
		UP,
		DOWN
	}

	public enum WINDOW_MODE
	{
		ALL,
		CAMPAIGN,
		BEGINNER
	}

	//--------------------------------
	//-----member variable-----
	/// <summary>購入不可となるBANレベル</summary>
	private const int NON_BUY_BANLV = 2;
	private const string FILL_SLOT_ICON = "Jewel_yellow";
	private const string EMPTY_SLOT_ICON = "Jewel_space";
	private const string WAKU_WHITE = "waku";
	private const string WAKU_BLUE = "waku_blue";

	private static readonly Color32 NON_SELECT_COLOR = new Color32(255, 255, 255, 255);
	private static readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 255);

	private const float COUNT_INTERVAL_TIME_NORMAL = 0.25f;
	private const float COUNT_INTERVAL_TIME_FAST = 0.05f;
	private const float COUNT_SPD_CHANGE_TIME = 5.0f;
	private const int BAR_MAX = 4;
	private const int CAM_HEIGHT = 500;

	private readonly string MONTHLY_COURSE_TYPE_CODE = CommonTaskBase.product_type_monthly_course;
	private readonly string COURSE_ICON_NAME = CommonTaskBase.product_type_monthly_course_icon_name;
	/// <summary>
	/// Entry id of the course advertisement; it is used to look up the ads image and also appears
	/// in the atlas key and cache file names built in GetCourceSprite.
	/// </summary>
	private readonly int COURCE_ENTRY_ID = 4;
	private readonly string PACK_ITEM_TYPE_CODE = CommonTaskBase.product_type_pack_iab_item;

	[SerializeField]
	private UILabel m_RightTitleLabel;
	[SerializeField]
	private UISprite m_BackSprite;
	[SerializeField]
	private GameObject m_CoinBuyButton;
	[SerializeField]
	private GameObject m_DetailRoot;
	[SerializeField]
	private UILabel m_ACLabel;
	[SerializeField]
	private UISprite m_CoinButtonSprite;
	[SerializeField]
	private CountInput m_CountInput;
	[SerializeField]
	private UISprite m_GemIcon;
	[SerializeField]
	private UILabel m_GemLabel;
	[SerializeField]
	private UISprite m_ItemBarSprite;
	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;
	[SerializeField]
	private UILabel m_LeftTitleLabel;
	[SerializeField]
	private UILabel m_CoinBuyButtonLabel;
	[SerializeField]
	private UILabel m_BuyButtonLabel;
	[SerializeField]
	private UISprite m_IconWaku;
	[SerializeField]
	private UILabel m_ItemCountLabel;
	[SerializeField]
	private UILabel m_PriceValLabel;
	[SerializeField]
	private UILabel m_PriceLabel;
	[SerializeField]
	private GameObject m_ItemDetailObj;
	[SerializeField]
	private UISprite m_CourceSprite;
	[SerializeField]
	private UILabel m_TicketLabel;
	[SerializeField]
	private UILabel m_TicketTextLabel;

	/// <summary>
	/// These fields are shared by the coroutines below; m_ClickBar is the selected bar and is read
	/// by the buy flow, the detail panel and the focus list.
	/// </summary>
	private BUTTON_KIND m_ButtonKind;
	private List<ACShopBar> m_BarList;
	private List<ACShopProductData> m_ItemList;
	private ACShopBar m_ClickBar;
	private Vector4 m_PanelCenterPos;
	private ItemElement m_SelItemEle;
	private string m_NowCat;
	private UIFocusableComponent m_FocusCom;
	/// <summary>
	/// Gates OnBackKey; each coroutine that opens another window or waits on the network sets it
	/// false and back to true when it finishes.
	/// </summary>
	private bool m_IsBackKey;

	/// <summary>
	/// Unit price of the selected product, set in SetDetailInfo and multiplied by the count in
	/// ClickBuyButton.
	/// </summary>
	private int m_ItemPrice = 0;
	/// <summary>
	/// Player balance from the last successful GetAC; the local affordability check compares
	/// against this value.
	/// </summary>
	private int m_MyAC = 0;

	private UIAtlas m_CourceImgAtlas;
	private ACShopAdsImages m_CourceAdsImg;
	/// <summary>
	/// Set by the first accepted click and cleared in Update, so OnChildClick handles at most one
	/// click per frame.
	/// </summary>
	private bool m_isClick;

	//--------------------------------
	public ACShopAdsImages CourceAdsImg
	{
		get { return m_CourceAdsImg; }
		set { m_CourceAdsImg = value; }
	}

	protected override void Awake()
	{
		base.Awake();

		// BANレベルが制限以上の場合はコイン購入ボタンを表示しない
		if (NetManager.inst.banLv >= NON_BUY_BANLV)
		{
			m_CoinBuyButton.SetActive(false);
		}

		m_ItemList = new List<ACShopProductData>();
		m_BarList = new List<ACShopBar>();

		m_IsBackKey = true;
		m_isClick = false;

		SetText();
		// The bar list is still empty here, so focus starts with the fixed controls only; Init
		// re-registers the parts once the bars exist.
		SetFocus();
	}

	/// <summary>
	/// Lazily built in OnChildClick and shared by every instance; it maps a clicked object's name
	/// to a handler index.
	/// </summary>
	private static Dictionary<string, int> s_ButtonIndexTable;

	//--------------------------------
	private void SetText()
	{
		m_CoinBuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ShopTitle3);
		m_BuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ShopTitle4) ;
		m_PriceLabel.text = String.Format(StringTable.GetStringTable(StringTable.TableData.ShopTitle2), 1);
		m_ItemCountLabel.text = StringTable.GetStringTable(StringTable.TableData.CommonTitle1);
		m_GemLabel.text = StringTable.GetStringTable(StringTable.TableData.ShopTitle5);
		m_TicketTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ShopTitle6);
	}

	//--------------------------------
	private void Update()
	{
		m_isClick = false;
	}

	//--------------------------------
	public IEnumerator Init(string cat_name, WINDOW_MODE mode)
	{
		m_LeftTitleLabel.text = cat_name;
		// The back key stays off while the list is built and the balance is loaded, so the panel
		// cannot be left half-initialised.
		m_IsBackKey = false;

		m_NowCat = cat_name;
		GetItemList(mode);

		CommonUtilBase.CreateConnectDialog();
		yield return StartCoroutine(GetAC());
		CommonUtilBase.DeleteConnectDialog();

		m_DetailRoot.SetActive(true);
		m_IsBackKey = true;
		
		// Re-registers the focus parts so that the newly created bars become reachable by focus
		// navigation.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	//--------------------------------
	public IEnumerator Init(string cat_name, int item_id, WINDOW_MODE mode)
	{
		m_LeftTitleLabel.text = cat_name;
		m_IsBackKey = false;

		m_NowCat = cat_name;
		GetItemList(mode);

		CommonUtilBase.CreateConnectDialog();
		yield return StartCoroutine(GetAC());
		CommonUtilBase.DeleteConnectDialog();

		m_DetailRoot.SetActive(true);

		// GetItemList has already selected the first bar; this loop moves the selection to the bar
		// whose game_id matches item_id. If no bar matches, the first bar stays selected.
		foreach (var bar in this.m_BarList)
		{
			if (bar.ProductData.game_id == item_id)
			{
				m_ClickBar.NonSelect();
				m_ClickBar = bar;
				ClickShopBar(m_ClickBar.gameObject);
				break;
			}
		}
		m_IsBackKey = true;
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	//--------------------------------
	private void GetItemList(WINDOW_MODE mode)
	{
		// The list is rebuilt from scratch each time, so the product list and the old bars are
		// cleared first.
		m_ItemList.Clear();

		DestroyBar();

		List<ACShopProductData> productList = null;
		// Any mode other than ALL or CAMPAIGN reads the beginner list.
		if (mode == WINDOW_MODE.ALL)
		{
			productList = ACShopWindowManager.Inst.ProductList;
		} else if (mode == WINDOW_MODE.CAMPAIGN)
		{
			productList = ACShopWindowManager.Inst.CampaignProductList;
		} else
		{
			productList = ACShopWindowManager.Inst.BeginnerProductList;
		}

		foreach (ACShopProductData productData in productList)
		{
			m_ItemList.Add(productData);

			var itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(productData.game_id);

			// Courses use their own prefab and a fixed course icon, and SetItemID is never called
			// on them, so they need no entry in the item data.
			if (productData.product_type == MONTHLY_COURSE_TYPE_CODE)
			{
				ACShopBar courseBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, CommonTaskBase.item_prefab_path_base, true).GetComponent<ACShopBar>();
				courseBar.ProductData = productData;
				courseBar.NameLabel.text = productData.name;
				courseBar.gameObject.SetActive(true);

				TransformExtend.SetLocalPosZ(courseBar.transform, -1.0f);
				m_BarList.Add(courseBar);

				AtlasResources.inst.SetItemSpriteAtlas(courseBar.Icon, COURSE_ICON_NAME);
				m_ScrollBarPanel.AddBar(courseBar.gameObject, this);
				courseBar.gameObject.SetActive(false);
				continue;
			}

			// Non-pack products whose game_id has no item data get no bar; packs are kept even
			// without item data.
			if (productData.product_type != PACK_ITEM_TYPE_CODE && itemEle == null)
			{
				continue;
			}

			ACShopBar shopBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, CommonTaskBase.item_prefab_path, true).GetComponent<ACShopBar>();
			shopBar.ProductData = productData;
			shopBar.SetItemID(productData.game_id);
			shopBar.NameLabel.text = productData.name;

			// A positive value is formatted into the first prefix, e.g. 3 is shown before the
			// name; zero or a negative value uses the second prefix instead. Without a value, no
			// prefix is added.
			if (productData.sale_limit_date.HasValue)
			{
				if (productData.sale_limit_date.Value > 0)
				{
					shopBar.NameLabel.text = String.Format(StringTable.GetStringTable(StringTable.TableData.ShopFlagment2), productData.sale_limit_date.Value) + shopBar.NameLabel.text;
				}
				else
				{
					shopBar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.ShopFlagment1) + shopBar.NameLabel.text;
				}
			}

			shopBar.gameObject.SetActive(true);

			// Z of -1 places the bar in front of the panel at z 0.
			Vector3 pos = shopBar.transform.localPosition;
			pos.z = -1.0f;
			shopBar.transform.localPosition = pos;
			m_BarList.Add(shopBar);

			shopBar.gameObject.SetActive(false);
			m_ScrollBarPanel.AddBar(shopBar.gameObject, this);
		}

		// With no bars, nothing is selected and m_ClickBar keeps its previous value.
		if (m_BarList.Count == 0)
		{
			return;
		}

		// Select is called here because ClickShopBar first calls NonSelect on m_ClickBar, which at
		// this point is the same bar; it then selects it again and fills the detail area.
		m_ClickBar = m_BarList[0];
		m_ClickBar.Select();

		m_ScrollBarPanel.ScrollReset(false);

		ClickShopBar(m_ClickBar.gameObject);
	}

	//--------------------------------
	public override void OnChildClick(GameObject component)
	{
		if (!m_isClick)
		{
		// Clicks are ignored while a connecting dialog is open, which keeps a request in progress
		// from being interrupted.
		if (ConnectingDialogBase.Inst != null)
		{
			return;
		}

		m_isClick = true;

		if (s_ButtonIndexTable == null)
		{
			// Keys are the product type constants, so a clicked object only triggers an action
			// when its name equals one of them. Only indices 0 to 3 have handlers; names mapped to
			// 4 to 10 are accepted but do nothing.
			Dictionary<string, int> tmp = new Dictionary<string, int>(11);
			tmp.Add(CommonTaskBase.product_type_coin, 0);
			tmp.Add(CommonTaskBase.product_type_non_iab_item, 1);
			tmp.Add(CommonTaskBase.product_type_monthly_course, 2);
			tmp.Add(CommonTaskBase.product_type_pack_iab_item, 3);
			tmp.Add(CommonTaskBase.product_type_rare_setup, 4);
			tmp.Add(CommonTaskBase.product_type_pack_pass_item, 5);
			tmp.Add(CommonTaskBase.product_type_money, 6);
			tmp.Add(CommonTaskBase.product_type_sale_item, 7);
			tmp.Add(CommonTaskBase.product_type_sale_price_item, 8);
			tmp.Add(CommonTaskBase.product_type_subscription_member, 9);
			tmp.Add(CommonTaskBase.product_type_chara_open, 10);
			s_ButtonIndexTable = tmp;
		}

		var name = component.name;
		int num;
		if (name != null && s_ButtonIndexTable.TryGetValue(name, out num))
		{
			switch (num)
			{
			case 0:
				ClickShopBar(component);
				break;
			case 1:
				// Runs on GameSystem rather than on this object because ClickACBuyButton
				// deactivates this panel, which would stop its own coroutines.
				GameSystem.inst.StartCoroutine(ClickACBuyButton());
				break;
			case 2:
				ClickBackButton();
				break;
			case 3:
				ClickBuyButton();
				break;
			}
		}
		}
	}

	public override void OnBackKey()
	{
		if (m_IsBackKey)
		{
			ClickBackButton();
		}
	}

	//--------------------------------
	private void ClickBuyButton()
	{
		if (m_ClickBar == null)
		{
			return;
		}

		// Total cost is count times unit price, e.g. 3 × 120 = 360; with a balance of 300 this
		// takes the insufficient-funds path.
		int price = m_CountInput.NowCnt * m_ItemPrice;

		//コースの場合はここに処理が来る
		if (m_ClickBar.ProductData != null && m_ClickBar.ProductData.product_type == MONTHLY_COURSE_TYPE_CODE)
		{
			GameSystem.inst.StartCoroutine(ClickCource());
			return;
		}

		if (NetManager.inst.banLv >= NON_BUY_BANLV)
		{
			this.StartCoroutine(FailBuyItem());
			return;
		}

		if (price > m_MyAC)
		{
			StartCoroutine(LessMoneyDialog());
			return;
		}

		this.StartCoroutine(BuyItem());
	}

	//--------------------------------
	private IEnumerator FailBuyItem()
	{
		ACShopOKWindow okWindow = ACShopOKWindow.Create(
		StringTable.GetStringTable(StringTable.TableData.Item11),
		StringTable.GetStringTable(StringTable.TableData.Item12));

		// A destroyed Unity object compares as false, so the loop waits until the dialog closes
		// itself.
		while (okWindow)
		{
			yield return null;
		}
	}

	//--------------------------------
	private IEnumerator ClickACBuyButton()
	{
		m_IsBackKey = false;

		// The panel hides while the web shop is open and is shown again once that window is
		// destroyed. The balance is then reloaded, because the web shop may have changed it.
		var webShopWindow = WebViewShopWindow.LoginWebShop(NetConst.WEB_SHOP, -500f);
		gameObject.SetActive(false);

		while (webShopWindow)
		{
			yield return null;
		}

		gameObject.SetActive(true);

		CommonUtilBase.CreateConnectDialog();
		yield return GetAC();
		CommonUtilBase.DeleteConnectDialog();

		m_IsBackKey = true;
	}

	private IEnumerator BuyItem()
	{
		CommonUtilBase.CreateConnectDialog();

		string _wwwText = null;
		string _wwwError = null;
		string param = WWWUtil.GetWebAPIRequestParamBase();

		// Sends the selected product id and the chosen count; the server decides the billing
		// outcome.
		param += String.Format(
			"&etp_inapp_product_id={0}&etp_limit={1}",
			m_ClickBar.ProductData.product_id,
			m_CountInput.NowCnt);

		yield return WWWUtil.WebAPIRequestTask((string text, string error, string status) =>
		{
			_wwwText = text;
			_wwwError = error;
		}, GameConstants.WebAPIHttpHost, NetConst.INAPP_BUY, param, this);

		CommonUtilBase.DeleteConnectDialog();

		//wwwtextがnullまたは、エラー発生時処理を分岐
		var isEnableErrorLog = (_wwwText == null || _wwwError != null);

		if (isEnableErrorLog)
		{
			GameObject errorObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, CommonTaskBase.ok_window_prefab_path);
			OKWindow errorWindow = errorObj.AddComponent<OKWindow>();
			errorWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.CommonOk));
			errorWindow.SetText(
				StringTable.GetStringTable(StringTable.TableData.Item11),
				StringTable.GetStringTable(StringTable.TableData.Item12));
			errorWindow.SetModal();

			// The window is polled until its object is deactivated, and only then destroyed.
			while (errorObj.activeSelf)
			{
				yield return null;
			}

			DestroyImmediate(errorObj);
			yield break;
		}

		var json = new JSONObject(_wwwText);

		var dic = json.ToDictionary();
		// Values of is_bill: "Common" means success; "Specialized" and "WebView" show notices;
		// "-1" means the balance was too low. Any other value shows an error and closes the whole
		// shop.
		string is_bill = dic["is_bill"];

		m_IsBackKey = false;

		if (is_bill == "Common")
		{
			ACShopBuyCompleteWindow tmp_window = ACShopBuyCompleteWindow.Create(
				m_ItemBarSprite.spriteName,
				m_RightTitleLabel.text,
				m_CountInput.NowCnt);
			while (tmp_window)
			{
				yield return null;
			}

			// After a successful purchase the count goes back to 1 and the balance is reloaded to
			// show the new total.
			m_CountInput.NowCnt = 1;
			yield return GetAC();
		}
		else if (is_bill == "Specialized")
		{
			var tmp_window = ACShopOKWindow.Create(
				StringTable.GetStringTable(StringTable.TableData.Item11),
				StringTable.GetStringTable(StringTable.TableData.Item13));
			while (tmp_window)
			{
				yield return null;
			}
		}
		else if (is_bill == "WebView")
		{
			var tmp_window = ACShopOKWindow.Create(
				StringTable.GetStringTable(StringTable.TableData.Item11),
				StringTable.GetStringTable(StringTable.TableData.Item15));
			while (tmp_window)
			{
				yield return null;
			}
		}
		else if (is_bill == "-1")
		{
			yield return GameSystem.inst.StartCoroutine(LessMoneyDialog());
		}
		else
		{
			var tmp_window = ACShopOKWindow.Create(
				StringTable.GetStringTable(StringTable.TableData.Item11),
				StringTable.GetStringTable(StringTable.TableData.Item12));
			while (tmp_window)
			{
				yield return null;
			}

			ACShopWindowManager.Inst.Close();
		}

		m_IsBackKey = true;
	}

	//--------------------------------
	private IEnumerator LessMoneyDialog()
	{
		m_IsBackKey = false;

		//AC不足モーダルウィンドウ
		ACShopOKWindow okWindow = ACShopOKWindow.Create(
			StringTable.GetStringTable(StringTable.TableData.Item11),
			StringTable.GetStringTable(StringTable.TableData.Item14));
		while (okWindow)
		{
			yield return null;
		}

		// After the notice is dismissed, the web coin shop opens. It runs on GameSystem, so it is
		// not awaited here and the back key is re-enabled at once.
		GameSystem.inst.StartCoroutine(ClickACBuyButton());

		m_IsBackKey = true;
	}

	private void ClickBackButton()
	{
		ACShopWindowManager.Inst.ChangeShopMainWindow();
	}

	//--------------------------------
	private void ClickShopBar(GameObject obj)
	{
		var component = obj.GetComponent<ACShopBar>();

		// Deselects the previous bar before selecting the clicked one, so only one bar shows the
		// selected state.
		m_ClickBar.NonSelect();
		m_ClickBar = component;
		m_ClickBar.Select();

		// Courses hide the item detail area and show a banner sprite; price and count are not
		// updated for them.
		if (component.ProductData != null && component.ProductData.product_type == MONTHLY_COURSE_TYPE_CODE)
		{
			m_ItemDetailObj.SetActive(false);
			m_CourceSprite.enabled = true;
			StartCoroutine(GetCourceSprite());
			return;
		}

		SetDetailInfo();
	}

	//--------------------------------
	private void SetDetailInfo()
	{
		m_ItemDetailObj.SetActive(true);
		m_CourceSprite.enabled = false;

		bool isPrev = false;
		string itemDesc = string.Empty;
		string itemName = string.Empty;
		string param = string.Empty;

		m_ItemPrice = m_ClickBar.ProductData.price;

		// Packs take their text from the product data; other products read item data and limit the
		// count from 1 to the item's maxStack.
		if(m_ClickBar.ProductData.product_type == PACK_ITEM_TYPE_CODE)
		{
			m_ItemDescPanel.DescText = m_ClickBar.ProductData.explain1;
			m_RightTitleLabel.text = m_ClickBar.ProductData.name;
		}
		else
		{
			SetItemInfo(m_ClickBar.ID, m_ItemBarSprite, m_IconWaku, ref itemDesc, ref isPrev, ref itemName, ref param);

			m_SelItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_ClickBar.ID);
			m_CountInput.MinCnt = 1;
			m_CountInput.NowCnt = 1;
			m_CountInput.MaxCnt = m_SelItemEle.maxStack;

			m_ItemDescPanel.DescText = itemDesc;
			m_RightTitleLabel.text = itemName;
		}

		if (m_ClickBar.ProductData != null)
		{
			// The price label uses the unit price, not the price multiplied by the count.
			m_PriceValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ShopTitle1), m_ClickBar.ProductData.price);
			m_DetailRoot.SetActive(true);
		}
	}

	//--------------------------------
	private void SetItemInfo(
		int item_id, UISprite icon, UISprite icon_waku, ref string desc,
		ref bool isPrev, ref string itemName, ref string param)
	{
		//-----local-----
		ItemDescription.ItemDescInfo desc_info;

		var item_ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_id);

		// When the item is missing, the icon, frame and itemName keep their previous values.
		if (item_ele == null)
		{
			desc = string.Empty;
			isPrev = false;
			return;
		}

		desc_info = new ItemDescription.ItemDescInfo();

		// desc is appended to, not replaced, so callers pass an empty string; it receives the
		// status text followed by the formatted description.
		desc += ItemBagUIManager.ItemStatusText(item_ele, null, null, null, ref desc_info, null);
		desc += String.Format(StringTable.GetStringTable(StringTable.TableData.Module13) , item_ele.jpDescription);

		isPrev = item_ele.isPrev;

		AtlasResources.inst.SetItemSpriteAtlas(icon, desc_info.iconPath);
		// The frame sprite shares the icon's atlas, so it must be assigned after
		// SetItemSpriteAtlas has set that atlas.
		icon_waku.atlas = icon.atlas;
		icon_waku.spriteName = desc_info.iconwakuName;

		itemName = item_ele.jpName;
	}

	//--------------------------------
	private IEnumerator GetAC()
	{
		var page_info = new MyPageCoinInfo();

		yield return MyPageCoinInfo.Request(page_info, this);

		// On failure this removes the connect dialog itself, because the caller's
		// DeleteConnectDialog only runs after the shop has been closed. It then shows an error and
		// closes the shop, and the balance keeps its old value.
		if (page_info.IsRequestError)
		{
			CommonUtilBase.DeleteConnectDialog();

			var ok_window = OkWindowExec.Create(arg1 =>
			{
				// 予定なし
			}, StringTable.GetStringTable(StringTable.TableData.SnsTitle), StringTable.GetStringTable(StringTable.TableData.SnsTitle2));

			while (ok_window) {
				yield return null;
			}

			ACShopWindowManager.Inst.Close();
			yield break;
		}

		m_MyAC = page_info.Coin;
		m_ACLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ShopCoinValue), page_info.Coin.ToString());
		m_TicketLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.ShopTicketValue), page_info.GachaPoint.ToString());
	}

	//--------------------------------
	void DestroyBar()
	{
		foreach (ACShopBar bar in m_BarList)
		{
			// Destroy takes effect at the end of the frame; detaching first takes the bar out of
			// its parent's hierarchy straight away.
			bar.transform.parent = null;
			Destroy(bar.gameObject);
		}

		m_BarList.Clear();
	}

	//--------------------------------
	private void SetFocus()
	{
			m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.OUTER_MODE, this.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();

		// Focus order: bars first, then the coin button, the description panel parts, the count
		// input parts, the buy button (the label's parent) and the back button.
		foreach (var shop_bar in m_BarList)
		{
			list.Add(shop_bar.gameObject);
		}

		list.Add(m_CoinBuyButton);
		list.AddRange(m_ItemDescPanel.GetFocusObjList());
		list.AddRange(m_CountInput.GetFocusObjList());
		list.Add(m_BuyButtonLabel.transform.parent.gameObject);
		list.Add(this.transform.Find("button_back").gameObject);

		return list;
	}

	//--------------------------------
	private IEnumerator ClickCource()
	{
		m_IsBackKey = false;
		// The panel is hidden while the course page is open; the result passed to the callback is
		// ignored.
		gameObject.SetActive(false);

		yield return GameSystem.inst.StartCoroutine(ACShopWindowManager.OpenCoursePage((bool res) =>
		{
		}));

		gameObject.SetActive(true);
		m_IsBackKey = true;
	}

	//--------------------------------
	private IEnumerator GetCourceSprite()
	{

		ACShopMainWindow shopWindow = ACShopWindowManager.Inst.MainWindow;

		// Without a main window, the banner is not loaded and no connect dialog is shown.
		if (shopWindow != null)
		{
			CommonUtilBase.CreateConnectDialog();

			// 画像が存在しているなら新規に作成する必要がない
			if (m_CourceAdsImg == null)
			{
				m_CourceAdsImg = shopWindow.GetWebAdsImage(COURCE_ENTRY_ID);
			}
			if (m_CourceAdsImg != null)
			{
				m_CourceSprite.spriteName = string.Empty;

				// Atlas key pattern is entry id, ads id and index 0, e.g. ads id 7 gives "4_7_0".
				// Lookup order is the existing atlas, then the cached file, then a download.
				m_CourceImgAtlas = shopWindow.GetAtlas(COURCE_ENTRY_ID + "_" + m_CourceAdsImg.id + "_" + 0);
				if (m_CourceImgAtlas != null)
				{
					m_CourceSprite.atlas = m_CourceImgAtlas;
				}
				else
				{
					var resDir = UnityEngine.Application.temporaryCachePath;
					// Cache files sit in the temporary cache path and are named from the entry id,
					// the language code and the image path, so each language keeps its own file.
					var cacheFileBase = resDir + "/" + "ac_shop_" + this.COURCE_ENTRY_ID + "_" + ACShopWindowManager.LanguageEndCode + "_";
					var homeAdImageBannerFileName = cacheFileBase + m_CourceAdsImg.images[0].path;

					Texture2D tex = shopWindow.LoadChacheImage(homeAdImageBannerFileName);

					if (tex != null)
					{
						shopWindow.CreateAtlas(tex, COURCE_ENTRY_ID, 0);

						m_CourceImgAtlas = shopWindow.GetAtlas(COURCE_ENTRY_ID + "_" + m_CourceAdsImg.id + "_" + 0);
						m_CourceSprite.atlas = m_CourceImgAtlas;
						m_CourceSprite.spriteName = string.Empty;

						//テクスチャ破棄
						tex = null;
					}
					else if (m_CourceAdsImg.images[0].path != string.Empty)
					{
						string imageURL = String.Format("{0}/images/contents/ac_shop/" + "ac_shop_" + this.COURCE_ENTRY_ID + "{1}{2}", GameConstants.WebResURL, ACShopWindowManager.LanguageEndCode, m_CourceAdsImg.images[0].path);

						yield return WWWUtil.LoadWWW((string error, UnityEngine.Texture2D texture) =>
						{
							tex = texture;
						}, imageURL, new byte[1], new Dictionary<string, string>() { { "Content-Type", "image/png" } }, 30.0f, 6);

						if (tex != null)
						{
							// The downloaded texture is saved as PNG so that later opens can load
							// it from the cache instead of downloading it again.
							byte[] pngData = tex.EncodeToPNG();

							try
							{
								System.IO.File.WriteAllBytes(homeAdImageBannerFileName, pngData);
							}
							catch (System.Exception)
							{
								// すでにファイルが存在していたら書き込みに失敗するので消しておく
								System.IO.File.Delete(homeAdImageBannerFileName);
							}

							shopWindow.CreateAtlas(tex, COURCE_ENTRY_ID, 0);

							m_CourceImgAtlas = shopWindow.GetAtlas(COURCE_ENTRY_ID + "_" + m_CourceAdsImg.id + "_" + 0);
							m_CourceSprite.atlas = m_CourceImgAtlas;

							//テクスチャ破棄
							tex = null;
							m_CourceSprite.spriteName = string.Empty;
						}
					}
					else
					{
						// An empty image path leaves the sprite without an atlas change; the
						// method only waits one frame before removing the dialog.
						yield return null;
					}
				}
			}

			CommonUtilBase.DeleteConnectDialog();

		}
	}


}
