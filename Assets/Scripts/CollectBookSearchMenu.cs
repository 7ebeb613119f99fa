/*
 * Provides a search panel for the collection book. On wake it fills its labels, restores the last
 * search word from PlayerPrefs and enables the search button only if that word is non-empty. A
 * search saves the word and scans the manager's nested AssortItemDic for items whose jpName
 * contains the text, filtering by analysisVal in paper mode. It then passes the matches and a
 * built title to the manager. The back button and the back key both start the manager's
 * ChangeMainMenu coroutine.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectBookSearchMenu : UiPanelControl
{
	private const string COLLECT_BOOK_SEARCH_WORD_LOG = "CollectBookSearchWordLog";

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_MsgLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_SearchButtonLabel;

	[SerializeField]
	private UIInput m_Input;

	[SerializeField]
	private UISprite m_SearchButtonSprite;

	private CollectBookMenuManager m_Mane;

	/// <summary>
	/// Set to true in Awake and not changed in this class; OnBackKey acts only while it is true.
	/// </summary>
	private bool m_IsBackKey;

	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		// SetText reads only serialized fields and PlayerPrefs, so it runs before m_Mane is
		// assigned.
		SetText();
		m_Mane = CollectBookMenuManager.Inst;
		m_IsBackKey = true;
		SetFocus();
	}

	public static CollectBookSearchMenu Create()
	{
		CollectBookSearchMenu component = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/Window/CollectBookSearchMenu").GetComponent<CollectBookSearchMenu>();
		CommonApiBase.AddDeleteUIObject(component.gameObject);
		return component;
	}

	private void SetText()
	{
		m_BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back);
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.GUIDE_3659);
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.COLLECT_BOOK_1864);
		m_Input.label.text = StringTable.GetStringTable(StringTable.TableData.MAIL_BOX_2042);
		// With no saved word the default is empty, so the search button starts disabled.
		string savedSearchWord = PlayerPrefs.GetString("CollectBookSearchWordLog", string.Empty);
		if (savedSearchWord != string.Empty)
		{
			m_Input.text = savedSearchWord;
			SearchButtonVisible(true);
		}
		else
		{
			SearchButtonVisible(false);
		}
		m_SearchButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COLLECT_BOOK_1864);
	}

	/// <summary>
	/// Dispatches on the clicked child's GameObject name; any name other than the two button names
	/// is ignored.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (name == "BackButton")
			{
				ClickBack();
			}
			else if (name == "SearchButton")
			{
				ClickSearch();
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_IsBackKey)
		{
			ClickBack();
		}
	}

	private void ClickBack()
	{
		// The coroutine runs on the manager, so it belongs to the manager rather than to this
		// panel's GameObject.
		m_Mane.StartCoroutine(m_Mane.ChangeMainMenu());
	}

	private void ClickSearch()
	{
		// The word is saved before searching, so it is restored next time even if nothing matches.
		PlayerPrefs.SetString("CollectBookSearchWordLog", m_Input.text);
		List<CollectBookUI.CollectBookItemInfo> list = new List<CollectBookUI.CollectBookItemInfo>();
		// Walks all three dictionary and list levels; an item that appears in two lists is added
		// twice.
		foreach (CompactDictionary<string, List<CollectBookUI.CollectBookItemInfo>> value in m_Mane.AssortItemDic.Values)
		{
			foreach (List<CollectBookUI.CollectBookItemInfo> value2 in value.Values)
			{
				foreach (CollectBookUI.CollectBookItemInfo item in value2)
				{
					ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
					// Items with no entry in the item master data are skipped.
					if (itemElement == null)
					{
						continue;
					}
					// This is a case-sensitive ordinal substring test: the text "ab" matches
					// "xaby" but not "AB".
					if (!itemElement.jpName.Contains(m_Input.text))
					{
						continue;
					}
					if (m_Mane.IsUsePaperMode)
					{
						// In paper mode, an analysisVal of 99 is excluded and 100 is included.
						if (100 <= item.analysisVal)
						{
							list.Add(item);
						}
					}
					else
					{
						list.Add(item);
					}
				}
			}
		}
		string titlePrefix = StringTable.GetStringTable(StringTable.TableData.COLLECT_BOOK_1830);
		string wordLabel = StringTable.GetStringTable(StringTable.TableData.BOOK_WORD_1805);
		string searchWord = m_Input.text;
		string titleSuffix = StringTable.GetStringTable(StringTable.TableData.COLLECT_BOOK_1809);
		// The four parts are joined with no separators, so the title is prefix, word label, raw
		// search text, then suffix.
		m_Mane.ChangeRegistListMenu(list, base.gameObject, titlePrefix + wordLabel + searchWord + titleSuffix);
	}

	private void OnSubmit()
	{
		// The button state changes only here and in SetText, so editing the text without
		// submitting keeps the previous state.
		if (!(m_Input.text != string.Empty))
		{
			SearchButtonVisible(false);
		}
		else
		{
			SearchButtonVisible(true);
		}
	}

	private void SearchButtonVisible(bool isVisible)
	{
		if (isVisible)
		{
			m_SearchButtonLabel.color = Color.white;
			// The collider sits on the label's parent, the button object; turning it off stops
			// clicks while the button is grayed.
			m_SearchButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
			m_SearchButtonSprite.color = Color.white;
		}
		else
		{
			m_SearchButtonLabel.color = Color.gray;
			m_SearchButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
			m_SearchButtonSprite.color = Color.gray;
		}
	}

	private void SetFocus()
	{
		// The focus order comes from GetFocusObjList: input first, then the search button, then
		// the back button.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLICK, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_Input.gameObject);
		list.Add(m_SearchButtonLabel.transform.parent.gameObject);
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		return list;
	}
}
