/*
 * Shows achievement categories as a scrollable list of bars and lets the player open one category
 * or claim every reward at once. Awake sets up the labels, the optional Google Plus button, the
 * bar click hook, the help book button and focus handling. Start then runs InfoUpdate, which
 * refreshes the achievement list from AchievementManager, then sets the claim-all button state and
 * then builds the bars. Choosing a bar hides this menu and opens a result window whose callback
 * decides whether the menu closes, reloads or just rebuilds. Claiming everything runs a request,
 * shows a summary window, then reopens and reloads the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementCategoryMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private GameObject m_GoogleAchieveButton;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_GetButtonLabel;

	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement helpBookElement;

	private string m_SelectCategoryName = string.Empty;

	private List<AchievementCategoryBar> m_BarList;

	private GameObject m_BarPrefab;

	private GooglePlayGameServicesUtil.GooglePlusSignInHandler m_GooglePlusSignInHandler;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Instantiates the panel through CommonApiBase.CreateUi and returns its
	/// AchievementCategoryMenu component.
	/// </summary>
	public static AchievementCategoryMenu Create()
	{
		return CommonApiBase.CreateUi("AchievementCategoryMenu", "AchievementCategoryMenu").GetComponent<AchievementCategoryMenu>();
	}

	/// <summary>
	/// The claim-all button is the object two levels above its label; its collider state is read
	/// later by UpdateLinks, so this must run before CreateBar.
	/// </summary>
	private void UpdateAllGetButton()
	{
		if (!IsAllGetButton())
		{
			m_GetButtonLabel.color = Color.gray;
			m_GetButtonLabel.transform.parent.parent.GetComponent<Collider>().enabled = false;
		}
		else
		{
			m_GetButtonLabel.color = Color.white;
			m_GetButtonLabel.transform.parent.parent.GetComponent<Collider>().enabled = true;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		UIManager.MainUIVisible = false;
		m_BarList = new List<AchievementCategoryBar>();
		m_BarPrefab = (GameObject)Resources.Load("Achievement/AchievementCategoryBar");
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_1014);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_1015);
		m_GetButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_1021);
		// The handler is kept in a field so OnDestroy can unsubscribe the same delegate instance.
		if (GameSystemBase.IsEnableGooglePlus)
		{
			UpdateActiveGoogleAchieveButton();
			m_GooglePlusSignInHandler = delegate
			{
				UpdateActiveGoogleAchieveButton();
			};
			GooglePlayGameServicesUtil.googlePlusSignInEvent += m_GooglePlusSignInHandler;
		}
		else
		{
			UnityEngine.Object.Destroy(m_GoogleAchieveButton);
		}
		m_ScrollBarPanel.BarClickFunc = delegate(GameObject bar)
		{
			ClickBar(bar);
		};
		// The help book button stays visible only if an invite entry exists for this window, is
		// enabled, and its help book id resolves to an element.
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.ACHIEVEMENT);
		if (contentInviteElement.HasValue)
		{
			ContentInviteElement value = contentInviteElement.Value;
			if (value.isEnable)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
			}
		}
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(value: false);
		}
		// Runs while m_BarList is still empty; the bars join the focus parts later, when CreateBar
		// calls UpdateLinks.
		SetFocus();
	}

	private IEnumerator Start()
	{
		yield return InfoUpdate();
	}

	/// <summary>
	/// The list update must finish first, because both the claim-all check and the bar layout read
	/// AchievementManager's per-category lists.
	/// </summary>
	private IEnumerator InfoUpdate()
	{
		yield return AchievementManager.m_inst.ListUpdate();
		UpdateAllGetButton();
		CreateBar();
	}

	/// <summary>
	/// Returns false when there is no current server or it is a WvW or Sport world; otherwise true
	/// only if every category has an unclaimed reward. With categories A, B and C where only C has
	/// nothing left to claim, the result is false.
	/// </summary>
	private bool IsAllGetButton()
	{
		if (ServerInfo.currentServerInfo == null || GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo) || GameConstants.IsSportServer(ServerInfo.currentServerInfo.worldNo))
		{
			return false;
		}
		string[] allCategoryNames = GlobalResources.GLOBAL_RESOURCES.achievementData.AllCategoryNames;
		foreach (string cat_name in allCategoryNames)
		{
			if (!IsReward(AchievementManager.m_inst.GetAchievementInfoList(cat_name)))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds the bars in two passes: categories with an unclaimed reward come first with
	/// RewardFlag set, then the rest, each pass keeping AllCategoryNames order. With A, B and C
	/// where only B has a reward, the order is B, A, C.
	/// </summary>
	private void CreateBar()
	{
		DeleteBar();
		string[] allCategoryNames = GlobalResources.GLOBAL_RESOURCES.achievementData.AllCategoryNames;
		List<string> otherCategories = new List<string>();
		AchievementCategoryBar achievementCategoryBar;
		foreach (string categoryName in allCategoryNames)
		{
			if (AchievementManager.m_inst.GetAchievementInfoList(categoryName) == null || !IsReward(AchievementManager.m_inst.GetAchievementInfoList(categoryName)))
			{
				otherCategories.Add(categoryName);
				continue;
			}
			achievementCategoryBar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AchievementCategoryBar>();
			achievementCategoryBar.CategoryName = categoryName;
			achievementCategoryBar.NewFlag = AchievementManager.m_inst.newCategoryList.Contains(categoryName);
			achievementCategoryBar.RewardFlag = true;
			m_ScrollBarPanel.AddBar(achievementCategoryBar.gameObject);
			m_BarList.Add(achievementCategoryBar);
			if (base.name == m_SelectCategoryName)
			{
				achievementCategoryBar.BackColorCheck(base.name);
			}
		}
		// Categories whose list is null land here too and get a bar with RewardFlag false.
		for (int j = 0; j < otherCategories.Count; j++)
		{
			achievementCategoryBar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AchievementCategoryBar>();
			achievementCategoryBar.CategoryName = otherCategories[j];
			achievementCategoryBar.NewFlag = AchievementManager.m_inst.newCategoryList.Contains(otherCategories[j]);
			achievementCategoryBar.RewardFlag = false;
			m_ScrollBarPanel.AddBar(achievementCategoryBar.gameObject);
			m_BarList.Add(achievementCategoryBar);
			if (base.name == m_SelectCategoryName)
			{
				achievementCategoryBar.BackColorCheck(base.name);
			}
		}
		// UpdateLinks reads the first and last entries of m_BarList, so at least one category must
		// exist by this point.
		m_ScrollBarPanel.ScrollReset();
		UpdateLinks();
	}

	/// <summary>
	/// DestroyImmediate removes the old bars at once, so they are gone before new ones are added
	/// under the same root.
	/// </summary>
	private void DeleteBar()
	{
		if (m_BarList != null)
		{
			for (int i = 0; i < m_BarList.Count; i++)
			{
				UnityEngine.Object.DestroyImmediate(m_BarList[i].gameObject);
			}
			m_BarList.Clear();
		}
	}

	/// <summary>
	/// Every bar is given the clicked name so each can set its own background, and the clicked
	/// category is removed from newCategoryList so later rebuilds show it as no longer new.
	/// </summary>
	private AchievementResult ClickBar(GameObject barObject)
	{
		AchievementCategoryBar clickedBar = barObject.GetComponent<AchievementCategoryBar>();
		foreach (AchievementCategoryBar bar in m_BarList)
		{
			bar.BackColorCheck(clickedBar.CategoryName);
		}
		if (clickedBar.NewFlag)
		{
			AchievementManager.m_inst.newCategoryList.Remove(clickedBar.CategoryName);
		}
		return SelectExec(clickedBar.CategoryName);
	}

	/// <summary>
	/// The selected name is stored and passed to the result window; its callback handles the three
	/// outcomes below, and other results leave the menu hidden.
	/// </summary>
	public AchievementResult SelectExec(string cat_name)
	{
		m_SelectCategoryName = cat_name;
		UpdateActiveGoogleAchieveButton();
		// The menu hides while the detail window is open; OK closes this menu, Close (the list's
		// back button) reloads the list from the server, and choosing another category only
		// rebuilds the bars from the data already held.
		base.gameObject.SetActive(value: false);
		return AchievementResult.Create(delegate(GameConstants.WindowResult res)
		{
			if (res == GameConstants.WindowResult.OK)
			{
				Close();
			}
			else if (res == GameConstants.WindowResult.Close)
			{
				base.gameObject.SetActive(value: true);
				UpdateActiveGoogleAchieveButton();
				StartCoroutine(InfoUpdate());
			}
			else if (res == GameConstants.WindowResult.CATEGORY_CLICK_OTHER_CATEGORY)
			{
				base.gameObject.SetActive(value: true);
				UpdateActiveGoogleAchieveButton();
				UpdateAllGetButton();
				CreateBar();
			}
		}, m_SelectCategoryName);
	}

	/// <summary>
	/// True as soon as one item is cleared and has clear info whose gained flag is false; a null or
	/// empty list, or one where all cleared items are already gained, gives false.
	/// </summary>
	private bool IsReward(List<AchievementManager.AchievementInfo> list)
	{
		if (list == null)
		{
			return false;
		}
		bool result = false;
		foreach (AchievementManager.AchievementInfo item in list)
		{
			if (!item.isClear)
			{
				continue;
			}
			AchieveClearInfo? clearInfo = item.clearInfo;
			if (clearInfo.HasValue)
			{
				AchieveClearInfo value = item.clearInfo.Value;
				if (!value.gained)
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Buttons are told apart by GameObject name; names other than these three are ignored.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string buttonName = component.name;
		if (buttonName != null)
		{
			if (buttonName == "AchievementCategoryBar")
			{
				Close();
			}
			else if (buttonName == "GetButton")
			{
				ClickGetButton();
			}
			else if (buttonName == "HelpBookButton")
			{
				OnClickHelpBook();
			}
		}
	}

	public override void OnBackKey()
	{
		Close();
	}

	/// <summary>
	/// Clears the manager's data before destroying the panel; the destruction then triggers
	/// OnDestroy, which unsubscribes the sign-in handler.
	/// </summary>
	private void Close()
	{
		AchievementManager.m_inst.AllDelete();
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}

	/// <summary>
	/// Makes the button's active state match its parent's activeInHierarchy; does nothing once the
	/// button is unassigned or destroyed.
	/// </summary>
	private void UpdateActiveGoogleAchieveButton()
	{
		if (!(m_GoogleAchieveButton == null))
		{
			bool parentActive = m_GoogleAchieveButton.transform.parent.gameObject.activeInHierarchy;
			CommonUtilBase.SetActiveRecursively(m_GoogleAchieveButton, parentActive);
		}
	}

	private void OnDestroy()
	{
		if (m_GooglePlusSignInHandler != null)
		{
			GooglePlayGameServicesUtil.googlePlusSignInEvent -= m_GooglePlusSignInHandler;
		}
	}

	/// <summary>
	/// CUSTOM mode with the default left and right movement turned off, so the links added in
	/// UpdateLinks decide how focus moves between the buttons.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CUSTOM, base.gameObject);
		m_FocusCom.disableDefaultLRMove = true;
	}

	/// <summary>
	/// Rebuilds the focus parts from the current bars, sets Close as the cancel target and replaces
	/// the item links. The claim-all and close buttons each link to the last and first bar. Close
	/// links to claim-all only while its collider is enabled, so focus skips a disabled claim-all
	/// button.
	/// </summary>
	private void UpdateLinks()
	{
		m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.parent.gameObject);
		m_FocusCom.SetParts(GetFocusObjList(), true);
		m_FocusCom.ResetItemLinkElem();
		GameObject getAllButton = m_GetButtonLabel.transform.parent.parent.gameObject;
		GameObject closeButton = m_CloseButtonLabel.transform.parent.parent.gameObject;
		GameObject firstBar = m_BarList[0].gameObject;
		GameObject lastBar = m_BarList[m_BarList.Count - 1].gameObject;
		bool getAllEnabled = getAllButton.GetComponent<Collider>().enabled;
		GameObject getAllLink = (getAllEnabled ? getAllButton : null);
		List<UIFocusableItemLinkElem> links = new List<UIFocusableItemLinkElem>();
		links.Add(new UIFocusableItemLinkElem(getAllButton, lastBar, firstBar, closeButton, null));
		links.Add(new UIFocusableItemLinkElem(closeButton, lastBar, firstBar, null, getAllLink));
		for (int j = 0; j < links.Count; j++)
		{
			m_FocusCom.AddItemLinkElem(links[j]);
		}
	}

	/// <summary>
	/// Bars come first in list order, then claim-all, close, and the Google button if it still
	/// exists.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (AchievementCategoryBar bar in m_BarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		focusObjs.Add(m_GetButtonLabel.transform.parent.parent.gameObject);
		focusObjs.Add(m_CloseButtonLabel.transform.parent.parent.gameObject);
		if (m_GoogleAchieveButton != null)
		{
			focusObjs.Add(m_GoogleAchieveButton);
		}
		return focusObjs;
	}

	/// <summary>
	/// Hides the menu while the help content is open and shows it again when that window closes,
	/// whatever its result.
	/// </summary>
	private void OnClickHelpBook()
	{
		if (helpBookElement == null)
		{
			return;
		}
		base.gameObject.SetActive(value: false);
		HelpContentExec.Create(delegate(bool res)
		{
			base.gameObject.SetActive(value: true);
		}, helpBookElement);
	}

	/// <summary>
	/// The coroutine runs on GameSystem.inst because GetTask deactivates this object, and Unity
	/// stops coroutines on an inactive GameObject.
	/// </summary>
	private void ClickGetButton()
	{
		IEnumerator value = GetTask();
		GameSystem.inst.StartCoroutine(value);
	}

	private IEnumerator GetTask()
	{
		base.gameObject.SetActive(value: false);
		CommonUtilBase.CreateConnectDialog();
		// The callback removes the connect dialog first, then branches on the server result.
		yield return CommonApi.AchieveGainAllStart(delegate(AchieveGainAllResponsePacket resPacket)
		{
			CommonUtilBase.DeleteConnectDialog();
			if (resPacket.result == ServerApiResult.SUCCESS)
			{
				// The summary lists each known item as "name xN", then exp, job exp and money
				// lines when positive, a blank line, then the coin lines, then another blank line.
				// One item with amount 3 gives "Name x3\n" before the blank lines.
				string summary = string.Empty;
				MinimumItemInfo[] gain_itemS = resPacket.gain_itemS;
				for (int j = 0; j < gain_itemS.Length; j++)
				{
					MinimumItemInfo gainItemInfo = gain_itemS[j];
					ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(gainItemInfo.item_no);
					if (itemElement != null)
					{
						summary += string.Format("{0} x{1}\n", itemElement.jpName, gainItemInfo.item_amount);
					}
				}
				if (0 < resPacket.gain_exp)
				{
					summary += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_1022) + "\n", resPacket.gain_exp);
				}
				if (0 < resPacket.gain_job_exp)
				{
					summary += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_1023) + "\n", resPacket.gain_job_exp);
				}
				if (0 < resPacket.gain_money)
				{
					summary += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_1024) + "\n", resPacket.gain_money);
				}
				summary += "\n";
				if (resPacket.gain_shop_coin > 0)
				{
					summary += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_1025) + "\n", resPacket.gain_shop_coin);
				}
				if (resPacket.gain_gacha_coin > 0)
				{
					summary += string.Format(StringTable.GetStringTable(StringTable.TableData.STR_1026) + "\n", resPacket.gain_gacha_coin);
				}
				summary += "\n";
				// Everything has just been claimed, so no category is marked new any more.
				AchievementManager.m_inst.newCategoryList.Clear();
				// The body text depends on whether the items went to the normal inventory.
				string contents = ((resPacket.GainInventoryType == InventoryType.NORMAL) ? StringTable.GetStringTable(StringTable.TableData.STR_1018) : StringTable.GetStringTable(StringTable.TableData.STR_1057));
				AchieveAllGainResultMenu.Create(delegate
				{
					// The menu is activated before StartCoroutine, because a coroutine cannot
					// start on an inactive object.
					base.gameObject.SetActive(value: true);
					StartCoroutine(InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData.STR_1017), summary, contents);
				AchievementManager.m_inst.isGetItrem = true;
			}
			else if (resPacket.result == ServerApiResult.ITEM_MAX || resPacket.result == ServerApiResult.GAIN_MAX || resPacket.result == ServerApiResult.INVENTORY_FULL)
			{
				OkWindowExec.Create(delegate(bool okRes)
				{
					base.gameObject.SetActive(value: true);
					StartCoroutine(InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData.STR_2432), StringTable.GetStringTable(StringTable.TableData.STR_2431));
			}
			else
			{
				OkWindowExec.Create(delegate(bool okRes)
				{
					base.gameObject.SetActive(value: true);
					StartCoroutine(InfoUpdate());
				}, StringTable.GetStringTable(StringTable.TableData.STR_1019), StringTable.GetStringTable(StringTable.TableData.STR_1020));
			}
		}, to_garage: false);
	}
}
