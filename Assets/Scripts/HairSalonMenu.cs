/*
 * Runs a salon screen where the player previews and buys changes to four appearance categories:
 * hair type, hair color, face type and skin color. Awake builds one HairSalonCategory per category
 * and routes button clicks to OnChildClick. The Start coroutine then loads cleared quests, money,
 * a cloned avatar and owned items, builds the bars, and selects the current look through
 * ClickReset. Picking a bar stores the choice in the active category, refreshes prices and button
 * states in SetRightInfo, and rebuilds the preview in UpdateAvatar. ChangeHairTask sends the
 * chosen IDs to the server, with or without a makeup stone. The flags m_isProcessing,
 * avatarUpdating and isBackKey gate input while dialogs or coroutines run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HairSalonMenu : UiPanelControl
{
	/// <summary>
	/// The values double as indexes into m_SalonCategoryDataArray, m_SalonCategoryBarArray and
	/// m_HairSalonPriceBarList, which are all created with length 4. The order here must match
	/// those arrays. ENUM_COUNT gets an empty name from GetSalonCategoryName.
	/// </summary>
	public enum SalonCategory
	{
		HairType = 0,
		HairColor = 1,
		FaceType = 2,
		SkinColor = 3,
		ENUM_COUNT = 4,
	}

	/// <summary>
	/// Number of item bars per page. UpdateBar and ChangeSalonCategory step through a category's
	/// elements in blocks of this size.
	/// </summary>
	public const int MAX_BAR_NUM = 10;

	private static readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 128);

	/// <summary>
	/// Serves two roles: it is the method name category bars are told to call when selected, and
	/// the object name OnChildPress checks to toggle model rotation.
	/// </summary>
	private readonly string EVENT_METHOD_NAME = "CategorySort";

	private readonly string CATEGORY_BAR_RESOURCE = "UIParts/HairSalon/UiPrefab/SalonMenu/CategoryButton";

	[SerializeField]
	private UILabel m_MsgLabel;

	[SerializeField]
	private UILabel m_HeadOnOffLabel;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_CancelLabel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private UISprite m_HeadOnOffSprite;

	[SerializeField]
	private GameObject m_helpBookButton;

	[SerializeField]
	private UILabel m_SalonCategoryButtonLabel;

	[SerializeField]
	private UIGrid m_SalonCategoryGrid;

	[SerializeField]
	private TweenScale m_SalonCategoryTweenScale;

	[SerializeField]
	private BoxCollider m_SalonCategoryCollider;

	/// <summary>
	/// Filled by CreateCategoryBar. The entries are null until then, and GetFocusCatList skips
	/// them.
	/// </summary>
	private CategoryBar[] m_SalonCategoryBarArray;

	[SerializeField]
	private UILabel m_ResetButtonLabel;

	[SerializeField]
	private UILabel m_HaveMoneyLabel;

	[SerializeField]
	private UILabel m_HaveMoneyValLabel;

	[SerializeField]
	private UILabel m_SumMoneyLabel;

	[SerializeField]
	private UILabel m_SumMoneyValLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private UISprite m_OKButtonSprite;

	[SerializeField]
	private ScrollBarPanel m_PriceScrollBarPanel;

	[SerializeField]
	private UISprite m_StoneBuyButtonSprite;

	[SerializeField]
	private UILabel m_StoneBuyButtonLabel;

	private List<HairSalonBar> m_HairSalonBarList;

	private List<HairSalonPriceBar> m_HairSalonPriceBarList;

	/// <summary>
	/// One entry per SalonCategory, indexed by the enum value. Each entry holds a category's
	/// element list, current selection and saved page and bar position.
	/// </summary>
	private HairSalonCategory[] m_SalonCategoryDataArray;

	/// <summary>
	/// Money from the latest character status response. IsMoney compares the summed price against
	/// it.
	/// </summary>
	private int haveMoney;

	/// <summary>
	/// Whether the preview shows the player's head part. UpdateAvatar reads it and ClickHeadButton
	/// flips it.
	/// </summary>
	private bool m_IsHead;

	[SerializeField]
	private GameObject m_zoomInButtonObj;

	[SerializeField]
	private TweenScale m_zoomInTween;

	[SerializeField]
	private GameObject m_zoomOutButtonObj;

	[SerializeField]
	private TweenScale m_zoomOutTween;

	/// <summary>
	/// True while a stone purchase or confirm dialog is open. It stops Label_EquipmentChange from
	/// opening the category list.
	/// </summary>
	private bool m_BuyStoneNow;

	/// <summary>
	/// The highlighted item bar, or null when no bar on the current page holds the selection.
	/// ClickBar ignores a click on this same bar.
	/// </summary>
	private HairSalonBar m_NowSelectBar;

	/// <summary>
	/// Quest IDs the player has cleared. They are handed to each category when its element list is
	/// built.
	/// </summary>
	private HashSet<int> m_QuestClearNoList;

	private HelpBookElement m_helpBookElement;

	private SalonCategory m_SelectSalonCategory;

	private List<InventoryListResponsePacket.Bag> m_ItemList;

	private AvatarDisplay m_AvaDisp;

	/// <summary>
	/// Whether the back key may cancel. It is cleared during loading, dialogs and preview rebuilds.
	/// </summary>
	private bool isBackKey;

	private UIFocusableComponent m_FocusCom;

	private UIFocusableComponent m_CatFocus;

	/// <summary>
	/// Blocks OnChildClick while a dialog or server call is in progress. It starts true, so nothing
	/// reacts before Start's ClickReset clears it.
	/// </summary>
	private bool m_isProcessing;

	/// <summary>
	/// Set once a cancel is accepted, so neither the cancel button nor the back key starts a second
	/// close.
	/// </summary>
	private bool isCanceled { get; set; }

	public static HairSalonMenu Create()
	{
		// Instantiates the menu prefab under the UI root and centers it.
		HairSalonMenu salonMenu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UIParts/HairSalon/UiPrefab/SalonMenu/HairSalon_MenuUI").GetComponent<HairSalonMenu>();
		salonMenu.transform.localPosition = Vector3.zero;
		return salonMenu;
	}

	protected override void Awake()
	{
		base.Awake();
		isBackKey = true;
		m_ItemList = new List<InventoryListResponsePacket.Bag>();
		m_QuestClearNoList = new HashSet<int>();
		m_HairSalonBarList = new List<HairSalonBar>();
		m_HairSalonPriceBarList = new List<HairSalonPriceBar>();
		m_IsHead = false;
		m_SelectSalonCategory = SalonCategory.HairType;
		m_NowSelectBar = null;
		m_isProcessing = true;
		// One slot per category; CreateCategoryBar fills them in Start.
		m_SalonCategoryBarArray = new CategoryBar[4];
		// Each UiComponentControl points back to this panel, so clicks on these objects reach
		// OnChildClick, which dispatches by object name.
		m_HeadOnOffLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_CancelLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_ResetButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_SalonCategoryButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_SalonCategoryCollider.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_StoneBuyButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
		m_zoomInButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		m_zoomOutButtonObj.AddComponent<UiComponentControl>().panelControll = this;
		// Puts the zoom tweens in the same state StartZoomOut leaves them in.
		m_zoomInTween.Play(forward: false);
		m_zoomOutTween.Play(forward: true);
		// The OK and stone buttons stay disabled until SetRightInfo finds a change that can be
		// paid for.
		m_OKButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
		m_StoneBuyButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
		// With either shop-ignore flag set, the stone button is hidden outright. SetRightInfo
		// checks the same flags before enabling it.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			m_StoneBuyButtonSprite.transform.parent.gameObject.SetActive(false);
		}
		SetText();
		m_BarPageCtrl.MaxPage = 1;
		m_BarPageCtrl.NowPage = 1;
		// Page changes call UpdateBarForPage, which refills the bars and restores the highlight.
		m_BarPageCtrl.UpdateFunc = UpdateBarForPage;
		m_SalonCategoryDataArray = new HairSalonCategory[4];
		// The loop index becomes the category, so entry i always belongs to SalonCategory i.
		for (int i = 0; i < m_SalonCategoryDataArray.Length; i++)
		{
			m_SalonCategoryDataArray[i] = new HairSalonCategory((SalonCategory)i);
		}
		SetHelpBookElement();
		// SetFocus runs before any bars exist, so the focus lists start without item, price or
		// category bars. UpdateBar and CreateCategoryBar supply them later.
		SetFocus();
	}

	private void SetText()
	{
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0002_CHARA_CHANGE);
		m_HeadOnOffLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0003_HEAD);
		m_HaveMoneyLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0008_MONEY);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_SYS_WINDOW_DECIDE_COS_CHANGE_WINDOW);
		m_CancelLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0001_TITLE);
		m_SumMoneyLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0021_PRICE);
		m_StoneBuyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0022_HAVE_MAKEUPSTONE);
		m_ResetButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0009_RESET_CONFIRM);
		m_SalonCategoryButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0005_HAIR);
	}

	/// <summary>
	/// Hides the help button when no enabled invite entry exists for this window. Otherwise it
	/// looks up the help book, keeping any element already stored.
	/// </summary>
	private void SetHelpBookElement()
	{
		ContentInviteData contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData;
		UiWindowNameEnum window_name = UiWindowNameEnum.HAIR_SALON;
		ContentInviteElement? contentInviteElement = contentInviteData.Find(window_name);
		if (!contentInviteElement.HasValue || !contentInviteElement.Value.isEnable)
		{
			m_helpBookButton.SetActive(false);
		}
		else if (m_helpBookElement == null)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
		}
	}

	/// <summary>
	/// The steps run in this order because later ones read what earlier ones load. Element lists
	/// need the cleared quests. SetRightInfo needs haveMoney, the price bars and m_ItemList.
	/// UpdateAvatar needs m_AvaDisp. ClickReset then reaches all of these through ClickBar.
	/// </summary>
	private IEnumerator Start()
	{
		isBackKey = false;
		yield return CommonApi.QuestClearListStart(delegate(QuestClearListResponse response)
		{
			// A failed quest request leaves the set empty and the menu is still built.
			if (response.result == ServerApiResult.COMMON_SUCCESS)
			{
				QuestClearInfo[] infoS = response.infoS;
				foreach (QuestClearInfo questClearInfo in infoS)
				{
					m_QuestClearNoList.Add(questClearInfo.quest_id);
				}
			}
		});
		yield return NetManager.inst.ExchangePacket(delegate(ChrStatResponsePacket response)
		{
			haveMoney = response.inHaveMoney;
			m_HaveMoneyValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_FORMAT_MONEY), response.inHaveMoney);
		}, new ChrStatRequestPacket());
		// The preview works on this cloned object rather than the player's avatar. Within this
		// class, only ChangeHairTask writes the player's avatar, and only after the server
		// accepts.
		m_AvaDisp = PlayerController.inst.GetAvatar.Clone() as AvatarDisplay;
		CreateList();
		CreateBar();
		UpdateBar();
		CreatePriceBar();
		yield return GetItemList();
		CreateCategoryBar();
		// ClickReset clears m_isProcessing at its end, which is what first lets OnChildClick act.
		yield return ClickReset();
		CheckHeadButton();
		isBackKey = true;
	}

	/// <summary>
	/// Reloads the menu after a successful change when the player chooses to continue. It refetches
	/// owned items, rebuilds element lists, clears every category's selection and the highlight,
	/// and lets ClickReset pick the current look again.
	/// </summary>
	private IEnumerator Init()
	{
		isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		yield return GetItemList();
		CreateList();
		UpdateBar();
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			hairSalonCategory.SetSelectElement(null);
		}
		m_NowSelectBar = null;
		yield return ClickReset();
		CommonUtilBase.DeleteConnectDialog();
		m_FocusCom.SetParts(GetFocusObjList(), true);
		isBackKey = true;
	}

	private void CreateList()
	{
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			hairSalonCategory.CreateElemntList(m_QuestClearNoList);
		}
	}

	/// <summary>
	/// Creates one price bar per category, four in all. Each bar's creation index becomes its
	/// category, so SetRightInfo can fetch a bar by category value.
	/// </summary>
	private void CreatePriceBar()
	{
		m_PriceScrollBarPanel.CreateAndSetBar(delegate(HairSalonPriceBar bar, int idx)
		{
			bar.SetSalonCategory((SalonCategory)idx);
		}, delegate(List<HairSalonPriceBar> bars)
		{
			m_HairSalonPriceBarList = bars;
		}, 4, HairSalonPriceBar.RESOURCE_PATH, this);
	}

	/// <summary>
	/// Creates MAX_BAR_NUM item bars with Idx 0 to 9. It then sizes the pager from the current
	/// category's element count.
	/// </summary>
	private void CreateBar()
	{
		m_ScrollBarPanel.CreateAndSetBar(delegate(HairSalonBar bar, int idx)
		{
			bar.Idx = idx;
		}, delegate(List<HairSalonBar> bars)
		{
			m_HairSalonBarList = bars;
		}, MAX_BAR_NUM, "UIParts/HairSalon/UiPrefab/SalonMenu/HairCategoryButton", this);
		m_BarPageCtrl.CalcMaxPage(m_SalonCategoryDataArray[(int)m_SelectSalonCategory].ElementListCount, MAX_BAR_NUM);
	}

	private void UpdateBar()
	{
		// Bars are filled from the first element of the current page. For example, with
		// NowPageAsIdx 2 the ten bars receive elements 20 through 29.
		int elementIndex = m_BarPageCtrl.NowPageAsIdx * MAX_BAR_NUM;
		foreach (HairSalonBar hairSalonBar in m_HairSalonBarList)
		{
			m_SalonCategoryDataArray[(int)m_SelectSalonCategory].SetupBar(hairSalonBar, elementIndex++);
		}
		m_ScrollBarPanel.ScrollReset(keepPosition: true);
		// The bar objects change with every refill, so the focus list is rebuilt each time.
		m_FocusCom.SetParts(GetFocusObjList(), false);
	}

	public override void OnChildClick(GameObject component)
	{
		// Clicks are dropped when the object's collider is disabled, while a dialog or server call
		// runs, or while the preview model rebuilds. Otherwise the object name picks the action.
		if (!component.GetComponent<Collider>().enabled)
		{
			return;
		}
		if (m_isProcessing)
		{
			return;
		}
		if (avatarUpdating)
		{
			return;
		}
		string clickedName = component.name;
		if (clickedName == null)
		{
			return;
		}
		switch (clickedName)
		{
		// Both names select an item bar.
		case "HairCategoryButton":
		case "Label_ClassChange":
			ClickBar(component);
			break;
		case "Button_PartsOn":
			ClickHeadButton();
			break;
		case "Button_Cancel":
			if (!isCanceled)
			{
				StartCoroutine(ClickCancel());
			}
			break;
		// Opens or closes the category list; CategoryOpen toggles it.
		case "Button_PartsOff":
			CategoryOpen();
			break;
		case "Button_Zoom_In":
			StartZoomIn();
			break;
		case "Button_Zoom_Out":
			StartZoomOut();
			break;
		case "Button_OK":
			StartCoroutine(ClickOK());
			break;
		case "Button_Reset":
			StartCoroutine(ClickReset());
			break;
		case "Button_BuyMakeupStone":
			ClickStoneBuyButton();
			break;
		case "Button_SalonHelp":
			ClickHelpBookButton();
			break;
		case "Label_EquipmentChange":
			if (!m_BuyStoneNow)
			{
				CategoryOpen();
			}
			break;
		}
	}

	public override void OnBackKey()
	{
		// Follows the same path as the cancel button, but only when isBackKey allows it and no
		// cancel is already under way.
		if (isBackKey && !isCanceled)
		{
			StartCoroutine(ClickCancel());
		}
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		// Holding the object whose name matches EVENT_METHOD_NAME turns model rotation on, and
		// releasing it turns rotation off.
		string pressedName = component.name;
		if (pressedName != null && pressedName == EVENT_METHOD_NAME)
		{
			HairSalonManager.Instance.IsRotate = isPressed;
		}
	}

	private void StartZoomIn()
	{
		// The tweens swap only when the manager accepts the zoom, so the buttons stay in step with
		// the manager's zoom state.
		if (HairSalonManager.Instance.StartZoomIn())
		{
			m_zoomInTween.Play(forward: true);
			m_zoomOutTween.Play(forward: false);
		}
	}

	private void StartZoomOut()
	{
		if (HairSalonManager.Instance.StartZoomOut())
		{
			m_zoomInTween.Play(forward: false);
			m_zoomOutTween.Play(forward: true);
		}
	}

	/// <summary>
	/// Leaves the salon, asking first only when some category holds an unsaved change. Declining
	/// restores input. Accepting, or having nothing to confirm, marks the menu canceled and closes
	/// it. m_isProcessing is left true, so no click runs during the close.
	/// </summary>
	private IEnumerator ClickCancel()
	{
		m_isProcessing = true;
		bool isChanged = false;
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			if (hairSalonCategory.IsChanged)
			{
				isChanged = true;
			}
		}
		if (isChanged)
		{
			bool result = false;
			YesNoWindow yesNoWindow = YesNoWindow.Create(delegate(bool res)
			{
				result = res;
			});
			yesNoWindow.SetModal();
			yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.NET000_0010_BUTTON_BACK), StringTable.GetStringTable(StringTable.TableData.NET120_0007_BUTTON_SUPERSEED));
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.NET093_0001_TITLE), StringTable.GetStringTable(StringTable.TableData.SYS_WINDOW_CANCEL_COS_CHANGE));
			// Waits until the dialog hides itself or is destroyed. After that, result holds
			// whatever the dialog's callback set.
			while (yesNoWindow != null && yesNoWindow.gameObject != null && yesNoWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			if (yesNoWindow != null)
			{
				UnityEngine.Object.DestroyImmediate(yesNoWindow.gameObject);
			}
			if (!result)
			{
				isCanceled = false;
				m_isProcessing = false;
				yield break;
			}
		}
		isCanceled = true;
		yield return HairSalonManager.Instance.Close();
	}

	/// <summary>
	/// Confirms first if any category holds an unsaved change. It then returns every category to
	/// the character's current settings and re-picks the saved bar of the shown category.
	/// </summary>
	private IEnumerator ClickReset()
	{
		m_isProcessing = true;
		isBackKey = false;
		bool isChanged = false;
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			if (hairSalonCategory.IsChanged)
			{
				isChanged = true;
			}
		}
		if (isChanged)
		{
			bool result = false;
			YesNoWindow yesNoWindow = YesNoWindow.Create(delegate(bool res)
			{
				result = res;
			});
			yesNoWindow.SetModal();
			yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.NET000_0010_BUTTON_BACK), StringTable.GetStringTable(StringTable.TableData.NET120_0007_BUTTON_SUPERSEED));
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.NET093_0009_RESET_CONFIRM), StringTable.GetStringTable(StringTable.TableData.NET093_0010_RESET_CONFIRM_MSG));
			while (yesNoWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(yesNoWindow.gameObject);
			if (!result)
			{
				isBackKey = true;
				m_isProcessing = false;
				yield break;
			}
		}
		foreach (HairSalonCategory category in m_SalonCategoryDataArray)
		{
			category.SelectCurrentCharaSetting();
		}
		// Clearing the selection keeps ClickBar from returning early. ClickBar therefore reapplies
		// the selection, prices and preview even when the same bar is picked again.
		m_NowSelectBar = null;
		// The shown category's saved page and bar index decide which bar is picked.
		int beforeSelectPage = m_SalonCategoryDataArray[(int)m_SelectSalonCategory].BeforeSelectPage;
		int beforeSelectBarIndex = m_SalonCategoryDataArray[(int)m_SelectSalonCategory].BeforeSelectBarIndex;
		// The page is set before UpdateBar and ClickBar, so the index refers to a bar on that page.
		m_BarPageCtrl.NowPage = beforeSelectPage;
		UpdateBar();
		ClickBar(m_HairSalonBarList[beforeSelectBarIndex].gameObject);
		isBackKey = true;
		m_isProcessing = false;
	}

	private IEnumerator ClickOK()
	{
		yield return ChangeHairTask(useMakeupStone: false);
	}

	/// <summary>
	/// Applies the selected changes on the server. With useMakeupStone false, a confirm dialog
	/// comes first. The stone path skips that dialog because StoneBuyTask has already asked.
	/// </summary>
	private IEnumerator ChangeHairTask(bool useMakeupStone)
	{
		bool result = false;
		m_isProcessing = true;
		if (!useMakeupStone)
		{
			YesNoWindow yesNoWindow = YesNoWindow.Create(delegate(bool res)
			{
				result = res;
			});
			yesNoWindow.SetModal();
			yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.NET000_0011_BUTTON_OK), StringTable.GetStringTable(StringTable.TableData.NET093_0001_TITLE));
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.NET093_SYS_WINDOW_DECIDE_COS_CHANGE_WINDOW), StringTable.GetStringTable(StringTable.TableData.NET093_SYS_WINDOW_ACCEPT_COS_CHANGE));
			while (yesNoWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(yesNoWindow.gameObject);
			if (!result)
			{
				isBackKey = true;
				m_isProcessing = false;
				yield break;
			}
		}
		CommonUtilBase.CreateConnectDialog();
		// Each category's SendChangeID is narrowed to the width of the request field it fills.
		ushort head_id = (ushort)m_SalonCategoryDataArray[0].SendChangeID;
		byte body_id = (byte)m_SalonCategoryDataArray[1].SendChangeID;
		short hair_no = (short)m_SalonCategoryDataArray[2].SendChangeID;
		byte hair_color = (byte)m_SalonCategoryDataArray[3].SendChangeID;
		isBackKey = false;
		bool isSuccess = false;
		yield return CommonApi.HairSalonModify(delegate(ServerApiResult apiResult)
		{
			isSuccess = apiResult == ServerApiResult.COMMON_SUCCESS;
		}, head_id, body_id, hair_color, hair_no, useMakeupStone);
		// On success, the player's own avatar receives all four selections and is rebuilt, and the
		// money label is refreshed. The player then chooses between continuing, which runs Init,
		// and leaving, which closes the salon.
		if (isSuccess)
		{
			foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
			{
				hairSalonCategory.SetupCharaModel(PlayerController.inst.GetAvatar);
			}
			PlayerController inst = PlayerController.inst;
			AvatarUtilBase.GraphicsQualityType graphicsQualityByOptionSetting = PlayerController.inst.GetGraphicsQualityByOptionSetting(SceneManager.inst.GQAccess_Current);
			yield return AvatarUtil.SetAvatarTask(inst, inst.GetAvatar, inst.equip_weapon_category, inst.dual_weapon_type, graphicsQualityByOptionSetting);
			yield return NetManager.inst.ExchangePacket(delegate(ChrStatResponsePacket response)
			{
				haveMoney = response.inHaveMoney;
				m_HaveMoneyValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_FORMAT_MONEY), response.inHaveMoney);
			}, new ChrStatRequestPacket());
			CommonUtilBase.DeleteConnectDialog();
			result = false;
			YesNoWindow continueWindow = YesNoWindow.Create(delegate(bool res)
			{
				result = res;
			});
			continueWindow.SetModal();
			continueWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.NET093_0013_BUTTON_CONTINUE), StringTable.GetStringTable(StringTable.TableData.NET093_0014_BUTTON_END));
			continueWindow.SetText(StringTable.GetStringTable(StringTable.TableData.NET093_SYS_WINDOW_DECIDE_COS_CHANGE_WINDOW), StringTable.GetStringTable(StringTable.TableData.NET093_0012_CONTINUE_MSG));
			while (continueWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(continueWindow.gameObject);
			if (result)
			{
				yield return Init();
			}
			else
			{
				yield return HairSalonManager.Instance.Close();
			}
		}
		else
		{
			// On failure only a message is shown. The selections are left as they were, so the
			// player can try again.
			CommonUtilBase.DeleteConnectDialog();
			OKWindow oKWindow = OKWindow.Create();
			oKWindow.SetModal();
			oKWindow.SetText(StringTable.GetStringTable(StringTable.TableData.NET093_0016_EXECUTE_COS_CHANGT), StringTable.GetStringTable(StringTable.TableData.NET093_0016_EXECUTE_COS_CHANGT));
			while (oKWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(oKWindow.gameObject);
		}
		isBackKey = true;
		m_isProcessing = false;
	}

	/// <summary>
	/// Moves the highlight and stores the bar's element as the active category's selection. It then
	/// recomputes prices and button states and starts a preview rebuild. While that rebuild runs,
	/// avatarUpdating blocks further clicks.
	/// </summary>
	private void ClickBar(GameObject barObject)
	{
		HairSalonBar bar = barObject.GetComponent<HairSalonBar>();
		if (bar == m_NowSelectBar)
		{
			return;
		}
		if (m_NowSelectBar != null)
		{
			m_NowSelectBar.ChangeColor(isSelect: false);
		}
		m_NowSelectBar = bar;
		m_SalonCategoryDataArray[(int)m_SelectSalonCategory].SetSelectElement(bar.SalonElement);
		SetRightInfo();
		bar.ChangeColor(isSelect: true);
		StartCoroutine(UpdateAvatar());
	}

	private void ClickHeadButton()
	{
		// The label is chosen from the state before the flip: HEAD when the head becomes hidden,
		// HEAD_OFF when it becomes shown.
		if (m_IsHead)
		{
			m_HeadOnOffLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0003_HEAD);
		}
		else
		{
			m_HeadOnOffLabel.text = StringTable.GetStringTable(StringTable.TableData.NET093_0004_HEAD_OFF);
		}
		m_IsHead = !m_IsHead;
		StartCoroutine(UpdateAvatar());
	}

	private void ClickHelpBookButton()
	{
		// Without a help element nothing happens. Otherwise the menu is hidden while the help
		// content is open and shown again from its callback.
		if (m_helpBookElement == null)
		{
			return;
		}
		base.gameObject.SetActive(false);
		HelpContentExec.Create(delegate
		{
			base.gameObject.SetActive(true);
		}, m_helpBookElement);
	}

	private void ClickStoneBuyButton()
	{
		StartCoroutine(StoneBuyTask());
	}

	/// <summary>
	/// Finds the stone item number and checks whether the player already has a stone. Without one,
	/// a purchase dialog opens; with one, a confirm dialog naming the item opens. Approving either
	/// dialog starts ChangeHairTask with useMakeupStone true, and declining restores input.
	/// </summary>
	private IEnumerator StoneBuyTask()
	{
		m_isProcessing = true;
		isBackKey = false;
		ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.HAIR_SALON_MAKEUP_STONE_NO);
		int stoneItemNo = 0;
		if (element != null)
		{
			// Only the first value of the constant entry is used, parsed as an integer. When the
			// entry is missing, the number stays 0.
			stoneItemNo = int.Parse(element.value[0]);
		}
		bool isHaveStone = false;
		yield return CheckHaveStoneItem(delegate(bool res)
		{
			isHaveStone = res;
		}, stoneItemNo);
		// The flag and the full-screen collider are set together while a dialog is up. Both are
		// reset in each dialog callback.
		m_BuyStoneNow = true;
		m_SalonCategoryCollider.enabled = true;
		if (!isHaveStone)
		{
			HairSalonMakeupStoneBuyDialog.Create(delegate(GameConstants.WindowResult res)
			{
				m_BuyStoneNow = false;
				// m_isProcessing is cleared here, and ChangeHairTask sets it again right away if
				// the purchase was approved.
				m_isProcessing = false;
				m_SalonCategoryCollider.enabled = false;
				if (res == GameConstants.WindowResult.OK)
				{
					StartCoroutine(ChangeHairTask(useMakeupStone: true));
				}
				else
				{
					isBackKey = true;
				}
			});
		}
		else
		{
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(stoneItemNo);
			YesNoExec.Create(delegate(bool res)
			{
				m_BuyStoneNow = false;
				m_SalonCategoryCollider.enabled = false;
				if (res)
				{
					StartCoroutine(ChangeHairTask(useMakeupStone: true));
				}
				else
				{
					isBackKey = true;
					m_isProcessing = false;
				}
			}, StringTable.GetStringTable(StringTable.TableData.NET093_0022_HAVE_MAKEUPSTONE), StringTable.GetStringTable(StringTable.TableData.NET093_0023_MSG_MAKEUPSTONE_ITEM) + StringTable.GetStringTable(StringTable.TableData.NET093_0024_MSG_MAKEUPSTONE_ITEM) + itemElement.jpName, true);
		}
	}

	/// <summary>
	/// Reports true if the stone is waiting in the MALL_HOUSING mail group or sits in the bag. A
	/// mail holding the item with a positive count has one unit claimed before the result is
	/// reported. When several mails match, the last one in the list is used. The connect dialog is
	/// closed on each path before the callback runs.
	/// </summary>
	private IEnumerator CheckHaveStoneItem(Action<bool> result, int itemNo)
	{
		CommonUtilBase.CreateConnectDialog();
		MailInfo? mailInfo = null;
		yield return CommonApi.MailLoadListStart(delegate(MailInfo[] dst)
		{
			foreach (MailInfo mail in dst)
			{
				if (mail.appended_item_no == itemNo && mail.appended_item_count > 0)
				{
					mailInfo = mail;
				}
			}
		}, MailGroup.MALL_HOUSING);
		if (mailInfo.HasValue)
		{
			yield return CommonApi.MailGainItemStart(delegate
			{
			}, MailGroup.MALL_HOUSING, mailInfo.Value.mail_no, 1);
			CommonUtilBase.DeleteConnectDialog();
			result(obj: true);
			yield break;
		}
		bool inBag = false;
		// Only the bag is searched here, not the garage contents that GetItemList also reads.
		yield return CommonApi.GetInventoryItemListStart(delegate(InventoryListResponsePacket inventory)
		{
			foreach (InventoryListResponsePacket.Bag bag in inventory.inBag)
			{
				if (bag.itemNo == itemNo)
				{
					inBag = true;
					break;
				}
			}
		});
		if (inBag)
		{
			CommonUtilBase.DeleteConnectDialog();
			result(obj: true);
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();
			result(obj: false);
		}
	}

	/// <summary>
	/// Saves the old category's position: the current page and the highlighted bar if one is
	/// selected, otherwise the position it had saved before. For example, bar 3 highlighted on page
	/// 2 saves (2, 3). The new category's saved page is restored, the pager resized, and its saved
	/// bar highlighted directly, without ClickBar, so prices and the preview are not recomputed
	/// here.
	/// </summary>
	private void ChangeSalonCategory(SalonCategory selectSaconCategory)
	{
		HairSalonCategory previousCategory = m_SalonCategoryDataArray[(int)m_SelectSalonCategory];
		m_SelectSalonCategory = selectSaconCategory;
		HairSalonCategory nextCategory = m_SalonCategoryDataArray[(int)m_SelectSalonCategory];
		int nowPage = (m_NowSelectBar != null) ? m_BarPageCtrl.NowPage : previousCategory.BeforeSelectPage;
		int idx = (m_NowSelectBar != null) ? m_NowSelectBar.Idx : previousCategory.BeforeSelectBarIndex;
		previousCategory.SetBeforeSelect(nowPage, idx);
		m_BarPageCtrl.NowPage = nextCategory.BeforeSelectPage;
		m_BarPageCtrl.CalcMaxPage(nextCategory.ElementListCount, MAX_BAR_NUM);
		UpdateBar();
		m_NowSelectBar = m_HairSalonBarList[nextCategory.BeforeSelectBarIndex];
		m_HairSalonBarList[nextCategory.BeforeSelectBarIndex].ChangeColor(isSelect: true);
		m_SalonCategoryButtonLabel.text = GetSalonCategoryName(m_SelectSalonCategory);
	}

	private bool avatarUpdating { get; set; }

	private IEnumerator UpdateAvatar()
	{
		avatarUpdating = true;
		isBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		AvatarDisplay avatarDisplay = m_AvaDisp;
		// With the head shown, the player's head ids are copied in. Otherwise both are set to 0,
		// the value CheckHeadButton treats as having no head part.
		if (m_IsHead)
		{
			avatarDisplay.head_id_org = PlayerController.inst.GetAvatar.head_id_org;
			avatarDisplay.head_id = PlayerController.inst.GetAvatar.head_id;
		}
		else
		{
			avatarDisplay.head_id_org = 0;
			avatarDisplay.head_id = 0L;
		}
		// Every category writes its current selection onto the preview object before the model is
		// rebuilt.
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			hairSalonCategory.SetupCharaModel(avatarDisplay);
		}
		yield return AvatarUtil.SetAvatarTask(HairSalonManager.Instance.Model, avatarDisplay);
		SkinnedMeshRenderer renderer = HairSalonManager.Instance.Model.gameObject.GetComponentInChildren<SkinnedMeshRenderer>();
		if (renderer != null)
		{
			// Keeps the skinned mesh updating its bounds even when Unity considers it off screen.
			renderer.updateWhenOffscreen = true;
		}
		CommonUtilBase.DeleteConnectDialog();
		isBackKey = true;
		avatarUpdating = false;
	}

	private IEnumerator GetItemList()
	{
		// The list is cleared first so the repeated call from Init does not count items twice. Bag
		// and garage end up in one list that IsHaveItem counts across.
		m_ItemList.Clear();
		yield return CommonUtil.GetBagAndGarageItemList(delegate(List<InventoryListResponsePacket.Bag> bag, List<InventoryListResponsePacket.Bag> garage)
		{
			m_ItemList.AddRange(bag);
			m_ItemList.AddRange(garage);
		}, false);
	}

	private void CheckHeadButton()
	{
		// Greys out and disables the head toggle when the player's avatar has head_id 0.
		if (PlayerController.inst.GetAvatar.head_id == 0)
		{
			m_HeadOnOffLabel.color = Color.gray;
			m_HeadOnOffSprite.color = Color.gray;
			m_HeadOnOffSprite.transform.parent.GetComponent<Collider>().enabled = false;
		}
		else
		{
			m_HeadOnOffLabel.color = Color.white;
			m_HeadOnOffSprite.color = Color.white;
			m_HeadOnOffSprite.transform.parent.GetComponent<Collider>().enabled = true;
		}
	}

	/// <summary>
	/// Refreshes each category's price bar and the total price. The stone button is enabled only
	/// when something changed and the shop is not ignored. OK is enabled only when something
	/// changed, every required item is held in enough quantity, and the total fits haveMoney.
	/// IsHaveItem calls its callback before returning, so the OK state is set before the total
	/// label.
	/// </summary>
	private void SetRightInfo()
	{
		bool isChange = false;
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			hairSalonCategory.SetupPriceBarElement(m_HairSalonPriceBarList[(int)hairSalonCategory.SalonCategory]);
			if (!isChange && hairSalonCategory.IsChanged)
			{
				isChange = true;
			}
		}
		if (isChange && !AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop)
		{
			m_StoneBuyButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
			m_StoneBuyButtonLabel.color = Color.white;
			m_StoneBuyButtonSprite.color = Color.white;
		}
		else
		{
			m_StoneBuyButtonLabel.color = Color.gray;
			m_StoneBuyButtonSprite.color = Color.gray;
			m_StoneBuyButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
		}
		IsHaveItem(delegate(bool res, CompactDictionary<int, bool> dic)
		{
			if (res)
			{
				foreach (HairSalonCategory category in m_SalonCategoryDataArray)
				{
					category.SetupPriceBarItem(m_HairSalonPriceBarList[(int)category.SalonCategory], dic);
				}
				if (isChange && IsMoney())
				{
					m_OKButtonSprite.transform.parent.GetComponent<Collider>().enabled = true;
					m_OKButtonLabel.color = Color.white;
					m_OKButtonSprite.color = Color.white;
					return;
				}
			}
			m_OKButtonSprite.transform.parent.GetComponent<Collider>().enabled = false;
			m_OKButtonLabel.color = Color.gray;
			m_OKButtonSprite.color = Color.gray;
		});
		m_SumMoneyValLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.SYS_FORMAT_MONEY), GetSumMoney());
	}

	/// <summary>
	/// For each changed category whose selection needs an item, records the count needed. A later
	/// category with the same item number replaces the earlier count instead of adding to it. Each
	/// item then maps to whether its summed count across m_ItemList covers the need; needing 2
	/// while holding 1 in the bag and 1 in the garage gives true.
	/// </summary>
	private void IsHaveItem(Action<bool, CompactDictionary<int, bool>> res)
	{
		CompactDictionary<int, int> compactDictionary = new CompactDictionary<int, int>();
		CompactDictionary<int, bool> compactDictionary2 = new CompactDictionary<int, bool>();
		HairSalonCategory[] array = m_SalonCategoryDataArray;
		for (int i = 0; i < array.Length; i++)
		{
			HairSalonCategory hairSalonCategory = array[i];
			if (hairSalonCategory.IsChanged && hairSalonCategory.SelectElement.ItemNo != 0)
			{
				if (compactDictionary.ContainsKey(hairSalonCategory.SelectElement.ItemNo))
				{
					compactDictionary[hairSalonCategory.SelectElement.ItemNo] = hairSalonCategory.SelectElement.ItemCount;
				}
				else
				{
					compactDictionary.Add(hairSalonCategory.SelectElement.ItemNo, hairSalonCategory.SelectElement.ItemCount);
				}
			}
		}
		foreach (int key in compactDictionary.Keys)
		{
			int num = 0;
			foreach (InventoryListResponsePacket.Bag mItem in m_ItemList)
			{
				if (mItem.itemNo == key)
				{
					num += mItem.itemCount;
				}
			}
			bool value = compactDictionary[key] <= num;
			compactDictionary2.Add(key, value);
		}
		// Any shortfall reports false. With no items needed, the dictionary is empty and the
		// result is true.
		foreach (bool value2 in compactDictionary2.Values)
		{
			if (!value2)
			{
				res(false, compactDictionary2);
				return;
			}
		}
		res(true, compactDictionary2);
	}

	private bool IsMoney()
	{
		// The price may equal the money: 1000 needed with 1000 held passes.
		if (GetSumMoney() <= haveMoney)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds the price of each changed category's selection, and unchanged categories add nothing.
	/// For example, hair type changed at 500 and hair color unchanged at 300 gives 500.
	/// </summary>
	private int GetSumMoney()
	{
		int num = 0;
		foreach (HairSalonCategory hairSalonCategory in m_SalonCategoryDataArray)
		{
			if (hairSalonCategory.IsChanged)
			{
				num += hairSalonCategory.SelectElement.Price;
			}
		}
		return num;
	}

	/// <summary>
	/// Instantiates one CategoryBar per category under the grid, each reporting its selection to
	/// this object by naming CategorySort. The list then starts closed: the tween is reset and its
	/// object deactivated, and the blocking collider is sized to the whole UI root and disabled.
	/// m_CatFocus, created in Awake, must already exist.
	/// </summary>
	public void CreateCategoryBar()
	{
		GameObject original = (GameObject)Resources.Load(CATEGORY_BAR_RESOURCE);
		for (int i = 0; i < m_SalonCategoryBarArray.Length; i++)
		{
			m_SalonCategoryBarArray[i] = ChatWindowExec.CreatePreUI(original, m_SalonCategoryGrid.transform).GetComponent<CategoryBar>();
			m_SalonCategoryBarArray[i].CategoryNo = i;
			m_SalonCategoryBarArray[i].CategoryName = GetSalonCategoryName((SalonCategory)i);
			m_SalonCategoryBarArray[i].transform.parent = m_SalonCategoryGrid.transform;
			m_SalonCategoryBarArray[i].transform.localPosition = Vector3.zero;
			m_SalonCategoryBarArray[i].transform.localScale = Vector3.one;
			m_SalonCategoryBarArray[i].eventReceiver = base.gameObject;
			m_SalonCategoryBarArray[i].callWhenSelected = EVENT_METHOD_NAME;
		}
		m_SalonCategoryButtonLabel.text = GetSalonCategoryName(m_SelectSalonCategory);
		m_SalonCategoryGrid.Reposition();
		m_SalonCategoryTweenScale.enabled = false;
		m_SalonCategoryTweenScale.Reset(false);
		CommonUtilBase.SetActiveRecursively(m_SalonCategoryTweenScale.gameObject, state: false);
		m_SalonCategoryCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 0f);
		m_SalonCategoryCollider.enabled = false;
		m_CatFocus.SetParts(GetFocusCatList(), reset: true);
	}

	private void CategorySort(CategoryBar bar)
	{
		// The list is open whenever a bar can be picked, so this toggle closes it. The category
		// changes only when a different one is picked.
		CategoryOpen();
		if (m_SelectSalonCategory != (SalonCategory)bar.CategoryNo)
		{
			ChangeSalonCategory((SalonCategory)bar.CategoryNo);
		}
	}

	/// <summary>
	/// The collider's enabled flag doubles as the open state. The category focus group is shown
	/// only while the list is open. The tween object is activated before toggling so the tween can
	/// play in either direction.
	/// </summary>
	public void CategoryOpen()
	{
		CommonUtilBase.SetActiveRecursively(m_SalonCategoryTweenScale.gameObject, state: true);
		m_SalonCategoryTweenScale.Toggle();
		m_SalonCategoryCollider.enabled = !m_SalonCategoryCollider.enabled;
		m_CatFocus.gameObject.SetActive(m_SalonCategoryCollider.enabled);
	}

	public void CategoryTweenEnd()
	{
		// Deactivates the category bars only once the list is in its closed state.
		if (!m_SalonCategoryCollider.enabled)
		{
			CategoryBar[] salonCategoryBarArray = m_SalonCategoryBarArray;
			for (int i = 0; i < salonCategoryBarArray.Length; i++)
			{
				CommonUtilBase.SetActiveRecursively(salonCategoryBarArray[i].gameObject, state: false);
			}
		}
	}

	private string GetSalonCategoryName(SalonCategory salonKind)
	{
		switch (salonKind)
		{
		case SalonCategory.HairType:
			return StringTable.GetStringTable(StringTable.TableData.NET093_0005_HAIR);
		case SalonCategory.HairColor:
			return StringTable.GetStringTable(StringTable.TableData.NET093_0006_HAIR_COLOR);
		case SalonCategory.FaceType:
			return StringTable.GetStringTable(StringTable.TableData.NET093_0020_FACE_TYPE_SETTING);
		case SalonCategory.SkinColor:
			return StringTable.GetStringTable(StringTable.TableData.NET093_0019_SKIN_COLOR);
		// ENUM_COUNT and any other value get an empty name.
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Each lookup returns the first entry with the matching id, or the type's default when none
	/// matches.
	/// </summary>
	public static CharactorPartsInfo GetHairTypeInfo(int id)
	{
		return GlobalResources.GLOBAL_RESOURCES.charaHairTypeList.Find((CharactorPartsInfo info) => info.id == id);
	}

	public static CharactorColorInfo GetHairColorInfo(int id)
	{
		return GlobalResources.GLOBAL_RESOURCES.charaHairColorList.Find((CharactorColorInfo info) => info.id == id);
	}

	public static CharactorPartsInfo GetFaceTypeInfo(int id)
	{
		return GlobalResources.GLOBAL_RESOURCES.charaFaceTypeList.Find((CharactorPartsInfo info) => info.id == id);
	}

	public static CharactorColorInfo GetSkinColorInfo(int id)
	{
		return GlobalResources.GLOBAL_RESOURCES.charaSkinColorList.Find((CharactorColorInfo info) => info.id == id);
	}

	/// <summary>
	/// Builds two focus groups. Submitting on Button_PartsOff in the main group shows the category
	/// group, and any submit in the category group hides it again. The category group starts
	/// hidden.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.BIND, base.gameObject);
		m_FocusCom.onSubmitKeyAction = delegate(GameObject obj)
		{
			if (obj != null && obj.name == "Button_PartsOff")
			{
				m_CatFocus.gameObject.SetActive(true);
			}
		};
		m_CatFocus = UIFocusableComponent.CreateAndSetFocus(GetFocusCatList().ToArray(), UIFocusableComponent.OperationMode.BIND, base.gameObject);
		m_CatFocus.onSubmitKeyAction = delegate
		{
			m_CatFocus.gameObject.SetActive(false);
		};
		m_CatFocus.gameObject.SetActive(false);
	}

	/// <summary>
	/// Focus order runs from head toggle, reset and category button, through the item bars, page
	/// controls and price bars, to cancel, stone and OK.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_HeadOnOffLabel.transform.parent.gameObject);
		list.Add(m_ResetButtonLabel.transform.parent.gameObject);
		list.Add(m_SalonCategoryButtonLabel.transform.parent.gameObject);
		foreach (HairSalonBar hairSalonBar in m_HairSalonBarList)
		{
			list.Add(hairSalonBar.gameObject);
		}
		list.AddRange(m_BarPageCtrl.GetFocusObjList());
		foreach (HairSalonPriceBar hairSalonPriceBar in m_HairSalonPriceBarList)
		{
			list.Add(hairSalonPriceBar.gameObject);
		}
		list.Add(m_CancelLabel.transform.parent.gameObject);
		list.Add(m_StoneBuyButtonLabel.transform.parent.gameObject);
		list.Add(m_OKButtonLabel.transform.parent.gameObject);
		return list;
	}

	private List<GameObject> GetFocusCatList()
	{
		List<GameObject> list = new List<GameObject>();
		CategoryBar[] salonCategoryBarArray = m_SalonCategoryBarArray;
		foreach (CategoryBar categoryBar in salonCategoryBarArray)
		{
			// Null slots occur before CreateCategoryBar runs and are skipped.
			if (!(categoryBar == null))
			{
				list.Add(categoryBar.gameObject);
			}
		}
		return list;
	}

	/// <summary>
	/// After a page change, refills the bars and highlights the bar whose element is the category's
	/// current selection. If the selection is not on this page, no bar is highlighted and
	/// m_NowSelectBar stays null.
	/// </summary>
	private void UpdateBarForPage(int nowPage)
	{
		UpdateBar();
		m_NowSelectBar = null;
		foreach (HairSalonBar hairSalonBar in m_HairSalonBarList)
		{
			if (hairSalonBar.SalonElement == m_SalonCategoryDataArray[(int)m_SelectSalonCategory].SelectElement)
			{
				m_NowSelectBar = hairSalonBar;
				hairSalonBar.ChangeColor(isSelect: true);
			}
		}
	}
}
