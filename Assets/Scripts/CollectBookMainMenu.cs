/*
 * Drives the main page of a collection book: it lists each top-level category as a bar with its
 * registered count, shows the owner's visibility setting, and sends the user to category, search,
 * registration or bookmark screens. Create builds the panel, Awake fills its text and focus, and
 * Init (a coroutine) then reads the permission from the server when the book is the viewer's own,
 * sets button states and builds the bars. Item data and counts come from the shared
 * CollectBookMenuManager instance. ClickClose writes the chosen visibility back to the server
 * before closing through the manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollectBookMainMenu : UiPanelControl
{
	/// <summary>
	/// Only the first three values are used; ClickOpenSetting cycles modulo 3, so MAX is never
	/// chosen.
	/// </summary>
	public enum CollectOpenSetting
	{
		OPEN,
		FRIEND,
		HIDE,
		MAX
	}

	/// <summary>
	/// PlayerPrefs key read twice in ButtonUpdate: once as an on/off flag and once, through the
	/// same literal string, as a bookmarked item number. ClickBookMark reads it as the item number
	/// as well.
	/// </summary>
	public const string BOOKMARK_OPEN_FLAG_KEY = "CollectBookFlagBookMark";

	public const string SEARCH_OPEN_FLAG_KEY = "CollectBookFlagSearchMark";

	[SerializeField]
	private GameObject m_BookMarkButton;

	[SerializeField]
	private GameObject m_SearchButton;

	[SerializeField]
	private GameObject m_RegistButton;

	[SerializeField]
	private GameObject m_OpenSettingButton;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_RegistButtonLabel;

	[SerializeField]
	private UILabel m_BookMarkButtonLabel;

	[SerializeField]
	private UILabel m_SearchButtonLabel;

	[SerializeField]
	private UILabel m_OpenSettingButtonLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_CatLabel;

	[SerializeField]
	private UILabel m_TotalRegistLabel;

	[SerializeField]
	private UILabel m_TotalRegistValLabel;

	[SerializeField]
	private UILabel m_OpenSettingLabel;

	[SerializeField]
	private UISprite m_RegistButtonSprite;

	[SerializeField]
	private UISprite m_OpenSettingButtonSprite;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	/// <summary>
	/// Defaults to OPEN in Awake and is overwritten in Init only when a permission is fetched for
	/// the viewer's own book.
	/// </summary>
	private CollectOpenSetting m_OpenSetting;

	private List<NameBar> m_BarList;

	private CollectBookMenuManager m_Mane;

	/// <summary>
	/// Gates OnBackKey; it is false while Init loads and while ClickClose runs, so the back key
	/// cannot start a second close.
	/// </summary>
	private bool m_IsBackKey;

	[SerializeField]
	private GameObject m_helpBookButton;

	/// <summary>
	/// Stays null when there is no enabled invite entry for this window, and the help button is
	/// then hidden.
	/// </summary>
	private HelpBookElement helpBookElement;

	private UIFocusableComponent m_FocusCom;

	public CollectOpenSetting OpenSetting => m_OpenSetting;

	public string TotalRegistValLabelText
	{
		set
		{
			m_TotalRegistValLabel.text = value;
		}
	}

	public static CollectBookMainMenu Create()
	{
		// The new panel is also handed to AddDeleteUIObject, which records it with the shared UI
		// helpers.
		CollectBookMainMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CollectBookMainMenu").GetComponent<CollectBookMainMenu>();
		CommonApiBase.AddDeleteUIObject(menu.gameObject);
		return menu;
	}

	protected override void Awake()
	{
		base.Awake();
		SetText();
		m_BarList = new List<NameBar>();
		m_Mane = CollectBookMenuManager.Inst;
		ContentInviteElement? content = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.CollectBookMainMenu);
		if (content.HasValue)
		{
			ContentInviteElement contentInviteElement = content.Value;
			if (contentInviteElement.isEnable)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.help_book_id);
			}
		}
		// Both buttons stay hidden until ButtonUpdate decides from the PlayerPrefs flags.
		m_BookMarkButton.SetActive(value: false);
		m_SearchButton.SetActive(value: false);
		m_IsBackKey = true;
		m_OpenSetting = CollectOpenSetting.OPEN;
		// At this point m_BarList is empty, so the first focus list holds only the buttons; Init
		// replaces it once bars exist.
		SetFocus();
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(value: false);
		}
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000213);
		m_RegistButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000209);
		m_BookMarkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000208);
		m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000170);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000001);
		m_CatLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000012);
		m_TotalRegistLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000212);
		m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000210);
		m_OpenSettingLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000211);
	}

	public IEnumerator Init()
	{
		m_IsBackKey = false;
		CommonUtilBase.CreateConnectDialog();
		// The server permission is fetched only for the viewer's own book; the result code in arg1
		// is not checked, and an unmatched value leaves m_OpenSetting unchanged.
		if (m_Mane.IsOwn)
		{
			yield return CommonApi.CollectBookPermissionGet(delegate(ServerApiResult arg1, CollectBookPermissionGetResponse.AccessPermission arg2)
			{
				if (arg2 == CollectBookPermissionGetResponse.AccessPermission.SHOW_TO_PUBLIC)
				{
					m_OpenSetting = CollectOpenSetting.OPEN;
				}
				else if (arg2 == CollectBookPermissionGetResponse.AccessPermission.SHOW_TO_FRIEND)
				{
					m_OpenSetting = CollectOpenSetting.FRIEND;
				}
				else if (arg2 == CollectBookPermissionGetResponse.AccessPermission.HIDE)
				{
					m_OpenSetting = CollectOpenSetting.HIDE;
				}
			}, m_Mane.OpenCharaNo);
		}
		// Must run after the permission fetch because it labels the setting button from
		// m_OpenSetting.
		ButtonUpdate();
		CreateBar();
		m_TotalRegistValLabel.text = m_Mane.TotalCompItemNum.ToString();
		CommonUtilBase.DeleteConnectDialog();
		m_IsBackKey = true;
		// Bars are created by now, so the refreshed focus list includes them after the buttons.
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	private void CreateBar()
	{
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();
		// One bar per key of AssortItemDic. BarIdx is one-based, so the first bar gets 1, and the
		// list callback supplies the bars that UpdateBar fills.
		m_ScrollBarPanel.CreateAndSetBar<NameBar>(delegate(NameBar bar, int idx)
		{
			bar.BarIdx = idx + 1;
		}, delegate(List<NameBar> list)
		{
			m_BarList = list;
		}, m_Mane.AssortItemDic.Count, NameBar.ResPath, this);
		UpdateBar();
	}

	public void UpdateBar()
	{
		int barIndex = 0;
		// Bars are filled in the dictionary's key order. If there are fewer bars than keys,
		// m_BarList[barIndex] throws.
		foreach (string key in m_Mane.AssortItemDic.Keys)
		{
			NameBar nameBar = m_BarList[barIndex];
			nameBar.NameText = key;
			// The label shows the key with its registered count, e.g. key "A" with 3 registered
			// items becomes "A(3)". ExAttr1 keeps the bare key for ClickBar.
			nameBar.NameText = nameBar.NameText + "(" + m_Mane.GetRegistItemNum(key, string.Empty).ToString() + ")";
			nameBar.ExAttr1 = key;
			barIndex++;
		}
		m_ScrollBarPanel.ScrollReset(false);
	}

	private void ButtonUpdate()
	{
		// For another player's book, registration and the visibility switch are grayed and their
		// colliders turned off. The current setting is still shown, bookmark is hidden and search
		// is always shown.
		if (!m_Mane.IsOwn)
		{
			m_RegistButtonLabel.color = Color.gray;
			m_RegistButtonSprite.color = Color.gray;
			m_RegistButton.GetComponent<Collider>().enabled = false;
			m_OpenSettingButtonSprite.color = Color.gray;
			m_OpenSettingButtonLabel.color = Color.gray;
			m_OpenSettingButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
			m_OpenSettingLabel.color = Color.gray;
			switch (m_OpenSetting)
			{
			case CollectOpenSetting.OPEN:
				m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000210);
				break;
			case CollectOpenSetting.FRIEND:
				m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000214);
				break;
			case CollectOpenSetting.HIDE:
				m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000215);
				break;
			}
			m_BookMarkButton.SetActive(value: false);
			m_SearchButton.SetActive(value: true);
			return;
		}
		// Registration is allowed only when there is something to register and paper mode is off.
		if (!m_Mane.IsHaveRegistItem || m_Mane.IsUsePaperMode)
		{
			m_RegistButtonLabel.color = Color.gray;
			m_RegistButtonSprite.color = Color.gray;
			m_RegistButton.GetComponent<Collider>().enabled = false;
		}
		else
		{
			m_RegistButtonLabel.color = Color.white;
			m_RegistButtonSprite.color = Color.white;
			m_RegistButton.GetComponent<Collider>().enabled = true;
		}
		if (PlayerPrefs.GetInt(BOOKMARK_OPEN_FLAG_KEY, 0) == 0)
		{
			m_BookMarkButton.SetActive(value: false);
		}
		else
		{
			int bookMarkItemNo = PlayerPrefs.GetInt("CollectBookFlagBookMark", 0);
			// The bookmark button appears only when a nonzero item number is stored and that item
			// is registered.
			if (bookMarkItemNo != 0 && m_Mane.IsRegistItem(bookMarkItemNo))
			{
				m_BookMarkButton.SetActive(value: true);
			}
			else
			{
				m_BookMarkButton.SetActive(value: false);
			}
		}
		if (PlayerPrefs.GetInt(SEARCH_OPEN_FLAG_KEY, 0) == 0)
		{
			m_SearchButton.SetActive(value: false);
		}
		else
		{
			m_SearchButton.SetActive(value: true);
		}
		switch (m_OpenSetting)
		{
		case CollectOpenSetting.OPEN:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000210);
			break;
		case CollectOpenSetting.FRIEND:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000214);
			break;
		case CollectOpenSetting.HIDE:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000215);
			break;
		}
		// In paper mode the visibility switch is grayed and disabled even for the owner.
		if (m_Mane.IsUsePaperMode)
		{
			m_OpenSettingButtonSprite.color = Color.gray;
			m_OpenSettingButtonLabel.color = Color.gray;
			m_OpenSettingButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
			m_OpenSettingLabel.color = Color.gray;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == null)
		{
			return;
		}
		switch (name)
		{
		// Dispatch is by the clicked object's exact name, so every bar object must be named
		// "bar_".
		case "bar_":
			ClickBar(component);
			break;
		case "close_button":
			StartCoroutine(ClickClose());
			break;
		case "open_switch_button":
			ClickOpenSetting();
			break;
		case "search_button":
			ClickSearch();
			break;
		case "regist_button":
			ClickRegist();
			break;
		case "book_mark_button":
			ClickBookMark();
			break;
		case "help_book_button":
			OnClickHelpBook();
			break;
		}
	}

	public override void OnBackKey()
	{
		if (m_IsBackKey)
		{
			StartCoroutine(ClickClose());
		}
	}

	private void OnClickHelpBook()
	{
		if (helpBookElement == null)
		{
			return;
		}
		// The help button stays hidden while the help content is open, and the close callback
		// shows it again.
		m_helpBookButton.SetActive(value: false);
		HelpContentExec.Create(delegate
		{
			m_helpBookButton.SetActive(value: true);
		}, helpBookElement);
	}

	private void ClickBar(GameObject barObject)
	{
		NameBar nameBar = barObject.GetComponent<NameBar>();
		// Categories with zero registered items do not open.
		if (m_Mane.GetRegistItemNum(nameBar.ExAttr1, string.Empty) == 0)
		{
			return;
		}
		m_Mane.ChangeCatSelectMenu(nameBar.ExAttr1);
	}

	private void ClickOpenSetting()
	{
		// Cycles OPEN → FRIEND → HIDE → OPEN. The value is only local until ClickClose sends it.
		m_OpenSetting = (CollectOpenSetting)(((int)m_OpenSetting + 1) % 3);
		switch (m_OpenSetting)
		{
		case CollectOpenSetting.OPEN:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000210);
			break;
		case CollectOpenSetting.FRIEND:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000214);
			break;
		case CollectOpenSetting.HIDE:
			m_OpenSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_BASE_000215);
			break;
		}
	}

	private void ClickSearch()
	{
		m_Mane.ChangeSearchMenu();
	}

	private void ClickRegist()
	{
		m_Mane.StartCoroutine(m_Mane.ItemRegistTaskLoop());
	}

	private void ClickBookMark()
	{
		// Zero means no bookmark is stored, so the click does nothing.
		int bookmarkItemNo = PlayerPrefs.GetInt("CollectBookFlagBookMark", 0);
		if (bookmarkItemNo == 0)
		{
			return;
		}
		int page = 0;
		int positionOnPage = 0;
		CollectBookItemElement collectBookItemElement = GlobalResources.GLOBAL_RESOURCES.collectBookItemData.find(bookmarkItemNo);
		// Finds the bookmarked item's list through its two category names. If the item number is
		// not in that list, the loop ends without opening anything.
		List<CollectBookUI.CollectBookItemInfo> list = m_Mane.AssortItemDic[collectBookItemElement.cat1_name][collectBookItemElement.cat2_name];
		for (int index = 0; index < list.Count; index++)
		{
			if (bookmarkItemNo == list[index].itemNo)
			{
				// Ten items per page. Index 9 gives page 1, position 9, and index 11 gives page 2,
				// position 1. At index 10, page starts at 2 and is reduced to 1, so the position
				// comes out as 10; index 0 gives page 1, position 0.
				page = index / 10 + 1;
				if (index != 0 && index % 10 == 0)
				{
					page--;
				}
				positionOnPage = index - (page - 1) * 10;
				m_Mane.ChangeRegistListMenu(list, base.gameObject, collectBookItemElement.cat2_name, page, positionOnPage);
				break;
			}
		}
	}

	private IEnumerator ClickClose()
	{
		CommonUtilBase.CreateConnectDialog();
		m_IsBackKey = false;
		// Starts as SHOW_TO_PUBLIC, which also covers a setting outside the three handled cases.
		CollectBookPermissionGetResponse.AccessPermission accessPermission = CollectBookPermissionGetResponse.AccessPermission.SHOW_TO_PUBLIC;
		switch (m_OpenSetting)
		{
		case CollectOpenSetting.OPEN:
			accessPermission = CollectBookPermissionGetResponse.AccessPermission.SHOW_TO_PUBLIC;
			break;
		case CollectOpenSetting.FRIEND:
			accessPermission = CollectBookPermissionGetResponse.AccessPermission.SHOW_TO_FRIEND;
			break;
		case CollectOpenSetting.HIDE:
			accessPermission = CollectBookPermissionGetResponse.AccessPermission.HIDE;
			break;
		}
		// The setting is saved only for the viewer's own book outside paper mode. The response is
		// ignored, and the manager is closed either way.
		if (m_Mane.IsOwn && !m_Mane.IsUsePaperMode)
		{
			yield return CommonApi.CollectBookPermissionSet(delegate
			{
			}, accessPermission);
		}
		CommonUtilBase.DeleteConnectDialog();
		m_Mane.Close();
	}

	private void SetFocus()
	{
		// The focus component is created once here; Init later updates its parts with SetParts
		// instead of creating a new one.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.GAMEPAD_OR_KEYBOARD, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		// The order is fixed: the four buttons and the close button (the parent of its label),
		// then the bars in list order.
		List<GameObject> list = new List<GameObject>();
		list.Add(m_RegistButton);
		list.Add(m_SearchButton);
		list.Add(m_BookMarkButton);
		list.Add(m_CloseButtonLabel.transform.parent.gameObject);
		list.Add(m_OpenSettingButton);
		foreach (NameBar barList in m_BarList)
		{
			list.Add(barList.gameObject);
		}
		return list;
	}
}
