/*
 * Lists the player's own stall listings as a scrollable column of bars and turns a click on a bar
 * into a cancel, a withdrawal of a finished sale, a sell-type choice or a course purchase page.
 * Init is a coroutine that fetches the listings and course data, then rebuilds every bar. Bar i
 * shows listing i, so ClickItemBar uses a bar's BarID as the index into m_MyAuctionItemAry. Bars
 * from index m_BarNum upward are locked slots that lead to the course page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class StStallSellCheckWindow : UiPanelControl
{
	[SerializeField]
	private GameObject m_BackButton;

	/// <summary>
	/// Replaced by the list that CreateAndSetBar hands back. Its order matches BarID, and
	/// AlreadySell reads bar names from it by listing index.
	/// </summary>
	private List<StStallBuyItemBar> m_BarList;

	private const string FILL_SLOT_ICON = "Jewel_yellow";

	private const string EMPTY_SLOT_ICON = "Jewel_space";

	/// <summary>
	/// The player's listings in the order the server returned them. An index below Count means the
	/// bar with that BarID holds a listing.
	/// </summary>
	private List<AuctionDisplayInfo> m_MyAuctionItemAry;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	private const int BAR_NUM = 3;

	private int m_AuctionDisplayInterval;

	/// <summary>
	/// Number of usable bars: the base of 3 plus only the course bonuses the player's current
	/// course qualifies for.
	/// </summary>
	private int m_BarNum = 0;

	/// <summary>
	/// Makes Init fetch course info once per window instance, even when AlreadySell runs Init
	/// again.
	/// </summary>
	private bool m_IsGetCourseInfo = false;

	private UIFocusableComponent m_FocusCom;

	private readonly string WAKU_WHITE = "Common_Waku_White";

	private readonly string WAKU_BLUE = "Waku_Blue";

	protected override void Awake()
	{
		base.Awake();
		m_BarList = new List<StStallBuyItemBar>();
		m_MyAuctionItemAry = new List<AuctionDisplayInfo>();
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_DISPLAY_INTERVAL);
		if (constElement != null)
		{
			// Stays 0 when the constant is missing; int.Parse throws if the stored text is not
			// numeric.
			m_AuctionDisplayInterval = int.Parse(constElement.value[0]);
		}
		// Awake runs before Init, so m_BarList is still empty here and the focus list holds only
		// the back button.
		SetFocus();
	}

	private void SetText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		m_TitleLabel.text = inst.m_TextDict[7];
		if (StreetStallManager.inst.IsLevelLimit)
		{
			m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SYSTEM_CLOSE);
		}
		else
		{
			m_BackButtonLabel.text = inst.m_TextDict[133];
		}
	}

	private void Start()
	{
		SetText();
		CommonApiBase.AddDeleteUIObject(base.gameObject);
	}

	public IEnumerator Init()
	{
		// Stays up through every request below and is removed only at the end of Init.
		CommonUtilBase.CreateConnectDialog();
		m_MyAuctionItemAry.Clear();
		yield return CommonApi.AuctionDisplayListByOwnStart(delegate(AuctionDisplayInfo[] displayInfos)
		{
			for (int i = 0; i < displayInfos.Length; i++)
			{
				m_MyAuctionItemAry.Add(displayInfos[i]);
			}
		});
		yield return CommonApi.GuildStyleUseCheckStart(delegate(int _result, int _style_no, float _effect_value1, float _effect_value2)
		{
			// Only result code 16 marks the merchant style as in use. The effect values are stored
			// whatever the result.
			StreetStallManager.inst.IsUsingGuildStyleMerchant = _result == 16;
			StreetStallManager.inst.UseGuildStyleEffect1 = _effect_value1;
			StreetStallManager.inst.UseGuildStyleEffect2 = _effect_value2;
		}, 2);
		if (!m_IsGetCourseInfo)
		{
			yield return GameSystem.inst.StartCoroutine(MyPageCourseInfo.UpdateCourseInfo(delegate(bool obj)
			{
			}, GameSystem.inst));
			m_IsGetCourseInfo = true;
		}
		m_BarNum = 3;
		// barNum counts every bar to create: the base plus every configured bonus. Example: with
		// bonuses 300=2 and 500=3 on a 500 course, barNum is 3+2+3=8 and m_BarNum is 3+3=6, so
		// bars 6 and 7 are locked.
		int barNum = 3;
		int courseType = 0;
		yield return MyPageCourseInfo.GetEnableCourseType_1Day(delegate(int ret)
		{
			courseType = ret;
		}, AccountInfo.inst.user_course_types);
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_300);
		ConstElement constElement2 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_500);
		ConstElement constElement3 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_700);
		ConstElement constElement4 = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_ADD_NUM_COURSE_ALL);
		if (constElement != null)
		{
			barNum += int.Parse(constElement.value[0]);
			// The 300 bonus also applies to the 350 course type.
			if (MyPageCourseInfo.IsCourseType_Normal300_(courseType) || MyPageCourseInfo.IsCourseType_Normal350_(courseType))
			{
				m_BarNum += int.Parse(constElement.value[0]);
			}
		}
		if (constElement2 != null)
		{
			barNum += int.Parse(constElement2.value[0]);
			if (MyPageCourseInfo.IsCourseType_Normal500_(courseType))
			{
				m_BarNum += int.Parse(constElement2.value[0]);
			}
		}
		if (constElement3 != null)
		{
			barNum += int.Parse(constElement3.value[0]);
			if (MyPageCourseInfo.IsCourseType_Normal700_(courseType))
			{
				m_BarNum += int.Parse(constElement3.value[0]);
			}
		}
		if (constElement4 != null)
		{
			barNum += int.Parse(constElement4.value[0]);
			if (MyPageCourseInfo.IsCouseType_All_(courseType))
			{
				m_BarNum += int.Parse(constElement4.value[0]);
			}
		}
		// Clears the old bars first so that a second Init does not stack new bars under the old
		// ones.
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();
		m_ScrollBarPanel.CreateAndSetBar<StStallBuyItemBar>(delegate(StStallBuyItemBar bar, int _id)
		{
			// OnChildClick matches on this name, so renaming it breaks click handling.
			bar.name = "BuyItemBar";
			if (StreetStallManager.inst.IsLevelLimit)
			{
				bar.NameLabel.text = StringTable.GetStringTable(StringTable.TableData.ITEM_EQUIP_NONE);
			}
			else
			{
				bar.NameLabel.text = StreetStallManager.inst.m_TextDict[8];
			}
			bar.ParamLabel.text = string.Empty;
			bar.IconSprite.atlas = AtlasResources.inst.item_atlas1;
			bar.IconWaku.atlas = AtlasResources.inst.item_atlas1;
			bar.IconSprite.spriteName = "Common_Icon_Mystery";
			bar.IconWaku.spriteName = WAKU_WHITE;
			bar.ItemCountLabel.text = string.Empty;
			bar.PriceLabelText = string.Empty;
			bar.KeySprite.enabled = false;
			bar.CommonParts.Reset();
			bar.ElementIcon.enabled = false;
			// This id is the index that ClickItemBar uses to find the listing.
			bar.BarID = _id;
		}, delegate(List<StStallBuyItemBar> list)
		{
			m_BarList = list;
		}, barNum, "StStallSellBarPanel", this);
		yield return StreetStallManager.inst.LoadPremiumTicketCount();
		yield return GetNowAuctionList();
		CommonUtilBase.DeleteConnectDialog();
	}

	public override void OnChildClick(GameObject component)
	{
		// Routes clicks by GameObject name. Names that match neither case are ignored.
		string name = component.name;
		if (name == null)
		{
			return;
		}
		if (name == "close_button")
		{
			ClickBackButton();
		}
		else if (name == "BuyItemBar")
		{
			ClickItemBar(component);
		}
	}

	public override void OnBackKey()
	{
		// Back is ignored while a connecting dialog is shown, so it cannot leave the window
		// mid-request.
		if (!ConnectingDialogBase.IsExist)
		{
			ClickBackButton();
		}
	}

	private void ClickItemBar(GameObject component)
	{
		StStallBuyItemBar bar = component.GetComponent<StStallBuyItemBar>();
		int id = bar.BarID;
		if (id < m_MyAuctionItemAry.Count)
		{
			// A count of 0 means everything in the listing has sold, so the sale is withdrawn and
			// its result shown. Otherwise the cancel screen opens for that listing.
			if (m_MyAuctionItemAry[id].current_item_count == 0)
			{
				CommonUtilBase.StartCoroutine(AlreadySell(m_MyAuctionItemAry[id], id));
			}
			else
			{
				StreetStallManager.inst.ChangeSellCancel(m_MyAuctionItemAry[id]);
			}
			return;
		}
		if (StreetStallManager.inst.IsLevelLimit)
		{
			return;
		}
		// An empty bar inside the unlocked range starts a new sale, unless the language is
		// trade-blocked. In that case this window hides until the OK window is dismissed.
		if (m_BarNum > id)
		{
			if (GameConstants.CheckAccountTradeBlockLang(StringTable.languageType))
			{
				base.gameObject.SetActive(false);
				OkWindowExec.Create(delegate
				{
					base.gameObject.SetActive(true);
				}, StringTable.GetStringTable(StringTable.TableData.SYSTEM_OK_TITLE), StringTable.GetStringTable(StringTable.TableData.STREET_STALL_AC_STOP_EXP));
			}
			else
			{
				StreetStallManager.inst.ChangeSellTypeSelect();
			}
			return;
		}
		if (AcShopManager.ignore_ac_shop || AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop)
		{
			return;
		}
		Vector3 save_pos = base.transform.position;
		// The window is shifted 5000 units aside instead of deactivated while the course page is
		// open. The callback moves it back and, on success, leaves this screen.
		base.transform.position = new Vector3(save_pos.x + 5000f, save_pos.y, save_pos.z);
		CommonUtilBase.StartCoroutine(ACShopWindowManager.OpenCoursePageWithBilling(delegate(bool res)
		{
			base.transform.position = save_pos;
			if (res)
			{
				ClickBackButton();
			}
		}));
	}

	private IEnumerator AlreadySell(AuctionDisplayInfo in_AuctionItem, int idx)
	{
		CommonUtilBase.CreateConnectDialog();
		StreetStallManager inst = StreetStallManager.inst;
		// NUM serves as a sentinel: if the callback never sets a result, the coroutine stops here.
		ServerApiResult result = ServerApiResult.NUM;
		yield return CommonApi.AuctionWithdrawalStart(delegate(ServerApiResult apiResult, int unitPrice)
		{
			result = apiResult;
		}, in_AuctionItem.display_no, false);
		if (result == ServerApiResult.NUM)
		{
			yield break;
		}
		bool showMessage = false;
		if (result == ServerApiResult.SUCCESS)
		{
			showMessage = true;
		}
		result = ServerApiResult.NUM;
		// Stays 0 when the listing has no bid, and that 0 is then passed to the profile request.
		int playerNo = 0;
		yield return CommonApi.AuctionBidListByDisplayNo(delegate(AuctionBidInfo? bidInfo)
		{
			if (bidInfo.HasValue)
			{
				AuctionBidInfo bid = bidInfo.Value;
				playerNo = bid.buyer_no;
			}
		}, in_AuctionItem.display_no);
		GetCharacterProfileRespons.CharacterProfileInfo charaInfo = default(GetCharacterProfileRespons.CharacterProfileInfo);
		yield return CommonApi.GetCharacterProfileStart(delegate(GetCharacterProfileRespons.CharacterProfileInfo profile)
		{
			charaInfo = profile;
		}, playerNo);
		CommonUtilBase.DeleteConnectDialog();
		ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_AuctionItem.item_no);
		GameObject csw = CommonApiBase.CreateUi("Prefabs/Windows/SsStallSellWithdrawalConfirmWindow/StStallSellWithdrawalComplete", "StStallSellWithdrawalComplete");
		base.gameObject.SetActive(false);
		// Reads the item name from bar idx, so idx must be a valid index into m_BarList.
		csw.GetComponent<StStallSellCompleteWindow>().SetText(inst.m_TextDict[11], charaInfo.character_name, in_AuctionItem.unitprice, m_BarList[idx].NameLabel.text, in_AuctionItem.first_item_count, item_element.iconPath, item_element, 0, in_AuctionItem.premium_buyer_flg);
		// Waits until the completion window deactivates itself.
		while (csw.activeSelf)
		{
			yield return null;
		}
		if (showMessage)
		{
			GameObject window_prefab = CommonApiBase.CreateUi("Prefabs/Windows/OKWindow/OKWindow", "OKWindow");
			OKWindow okw = window_prefab.AddComponent<OKWindow>();
			okw.SetText(StringTable.GetStringTable(StringTable.TableData.SYSTEM_ANSWER), StringTable.GetStringTable(StringTable.TableData.STREET_STALL_CHECK_WINDOW_2));
			// The null check covers the OK window being destroyed elsewhere while this loop waits.
			while (window_prefab != null && window_prefab.activeSelf)
			{
				yield return null;
			}
			if (window_prefab != null)
			{
				Object.DestroyImmediate(window_prefab);
			}
		}
		Object.DestroyImmediate(csw);
		base.gameObject.SetActive(true);
		// Rebuilds the bars and the listing data after the withdrawal.
		StartCoroutine(Init());
	}

	private void ClickBackButton()
	{
		if (StreetStallManager.inst.IsLevelLimit)
		{
			// Level-limited players have only this screen, so back closes the whole stall.
			// Otherwise it returns to the first selection screen.
			StreetStallManager.inst.AllClose();
		}
		else
		{
			StreetStallManager.inst.ChangeFirstSelect();
		}
	}

	private void SetFocus()
	{
		// Focus order is the bars from the top down, then the back button, moved with up and down.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UpDown_SingleOnly, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		foreach (StStallBuyItemBar m_Bar in m_BarList)
		{
			list.Add(m_Bar.gameObject);
		}
		list.Add(m_BackButton);
		return list;
	}
}
