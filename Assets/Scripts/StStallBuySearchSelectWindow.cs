/*
 * Lets the player pick how to search stalls to buy from: newest, by category, by name, or go back.
 * It also holds two ignore checkboxes and a price range. Awake fills the price fields with
 * MONEY_MIN and MONEY_MAX and builds keyboard focus, and Start fills every label from the
 * manager's text table and the StringTable. Each search button first copies the checkbox states
 * into StreetStallManager.inst, then asks the manager to change screens. The two price submit
 * handlers parse the typed text, clamp it against the other bound and the int range, and write the
 * result back to both the field and the manager.
 */
using System.Collections.Generic;
using UnityEngine;

public class StStallBuySearchSelectWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_NewButtonLabel;

	[SerializeField]
	private UILabel m_CategoryButtonLabel;

	[SerializeField]
	private UILabel m_NameButtonLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UICheckbox m_TicketIgnoreCheck;

	[SerializeField]
	private UILabel m_TicketIgnoreText;

	[SerializeField]
	private UICheckbox m_PasswordIgnoreCheck;

	[SerializeField]
	private UILabel m_PasswordIgnoreText;

	[SerializeField]
	private UILabel m_OptionTitleLabel;

	[SerializeField]
	private UILabel m_PriceMinLabel;

	[SerializeField]
	private UILabel m_PriceMaxLabel;

	[SerializeField]
	private UIInput m_PriceMinKeyInput;

	[SerializeField]
	private UIInput m_PriceMaxKeyInput;

	private void SetText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		m_TitleLabel.text = inst.m_TextDict[67];
		m_NewButtonLabel.text = inst.m_TextDict[68];
		m_CategoryButtonLabel.text = inst.m_TextDict[69];
		m_NameButtonLabel.text = inst.m_TextDict[70];
		m_BackButtonLabel.text = inst.m_TextDict[133];
		m_TicketIgnoreText.text = StringTable.GetStringTable(StringTable.TableData.ST_NeedTicket);
		m_PasswordIgnoreText.text = StringTable.GetStringTable(StringTable.TableData.ST_NeedPassword);
		m_OptionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_SearchOption);
		m_PriceMinLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_PriceMin);
		m_PriceMaxLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_PriceMax);
	}

	protected override void Awake()
	{
		base.Awake();
		m_PriceMinKeyInput.text = GameConstants.MONEY_MIN.ToString();
		m_PriceMaxKeyInput.text = GameConstants.MONEY_MAX.ToString();
		// Runs in Awake, so the focus list is built from the serialized references before the
		// first frame.
		SetFocus();
	}

	private void Start()
	{
		SetText();
		CommonApiBase.AddDeleteUIObject(base.gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == "NewSearchButton")
		{
			// The search handlers call SettingSearchOption first, so the manager already holds the
			// checkbox states when the screen changes.
			ClickNew();
		}
		else if (name == "CategorySearchButton")
		{
			ClickCategory();
		}
		else if (name == "NameSearchButton")
		{
			ClickName();
		}
		else if (name == "BackSearchButton")
		{
			// The Back button and the back key both return to the manager's first selection
			// screen.
			StreetStallManager.inst.ChangeFirstSelect();
		}
	}

	public override void OnBackKey()
	{
		StreetStallManager.inst.ChangeFirstSelect();
	}

	private void ClickNew()
	{
		SettingSearchOption();
		// Only the newest search stores a mode here before switching; category and name hand off
		// to their own input screens.
		StreetStallManager.inst.m_NowBuySearch = StreetStallManager.SerachSelect.NEW;
		StreetStallManager.inst.ChangeBuySearch(true);
	}

	private void ClickCategory()
	{
		SettingSearchOption();
		StreetStallManager.inst.ChangeCategorySelect();
	}

	private void ClickName()
	{
		SettingSearchOption();
		StreetStallManager.inst.ChangeNameInput();
	}

	private void SettingSearchOption()
	{
		// Each missing checkbox is skipped, so the manager keeps its previous value for that
		// option.
		if (m_TicketIgnoreCheck != null)
		{
			StreetStallManager.inst.IgnoreNeedTicketItem = m_TicketIgnoreCheck.isChecked;
		}
		if (m_PasswordIgnoreCheck != null)
		{
			StreetStallManager.inst.IgnoreSettingPassword = m_PasswordIgnoreCheck.isChecked;
		}
	}

	/// <summary>
	/// An empty or non-numeric field resets both the text and the stored minimum to MONEY_MIN.
	/// </summary>
	private void OnSubmitPriceMin()
	{
		string inputText = m_PriceMinKeyInput.text;
		long price = 0L;
		if (string.IsNullOrEmpty(inputText) || !long.TryParse(inputText, out price))
		{
			m_PriceMinKeyInput.text = GameConstants.MONEY_MIN.ToString();
			StreetStallManager.inst.SearchMinMoney = GameConstants.MONEY_MIN;
		}
		else
		{
			// The long is clamped into int range before it is stored, so 3000000000 is stored as
			// 2147483647.
			StreetStallManager.inst.SearchMinMoney = (int)System.Math.Min(System.Math.Max(price, int.MinValue), int.MaxValue);
			// If the typed minimum is above the current maximum, the field text and the stored minimum
			// are pulled down to it; e.g. max 500, typed 800 shows 500.
			long searchMaxMoney = StreetStallManager.inst.SearchMaxMoney;
			if (price > searchMaxMoney)
			{
				m_PriceMinKeyInput.text = searchMaxMoney.ToString();
				StreetStallManager.inst.SearchMinMoney = (int)searchMaxMoney;
			}
		}
	}

	private void OnSubmitPriceMax()
	{
		string inputText = m_PriceMaxKeyInput.text;
		long price = 0L;
		if (string.IsNullOrEmpty(inputText) || !long.TryParse(inputText, out price))
		{
			m_PriceMaxKeyInput.text = GameConstants.MONEY_MAX.ToString();
			StreetStallManager.inst.SearchMaxMoney = GameConstants.MONEY_MAX;
		}
		else
		{
			// A maximum below the current minimum is raised to it, so min 300 and typed 100 stores
			// and shows 300. A value over int.MaxValue is then cut to 2147483647.
			long searchMinMoney = StreetStallManager.inst.SearchMinMoney;
			if (price < searchMinMoney)
			{
				price = searchMinMoney;
			}
			if (price > int.MaxValue)
			{
				price = int.MaxValue;
			}
			// The field is always rewritten, so it shows the clamped value rather than the raw
			// typed text.
			m_PriceMaxKeyInput.text = price.ToString();
			StreetStallManager.inst.SearchMaxMoney = (int)price;
		}
	}

	private void SetFocus()
	{
		// Detached mode is passed with this panel as the owner, and the objects are given in the
		// list's order.
		UIFocusableComponent.CreateAndSetFocus(GetFoucsObjList().ToArray(), UIFocusableComponent.OperationMode.Detached, base.gameObject);
	}

	private List<GameObject> GetFoucsObjList()
	{
		List<GameObject> list = new List<GameObject>();
		// Each button's object is reached as the parent of its label, while the checkboxes and
		// inputs are added directly.
		list.Add(m_NewButtonLabel.transform.parent.gameObject);
		list.Add(m_CategoryButtonLabel.transform.parent.gameObject);
		list.Add(m_NameButtonLabel.transform.parent.gameObject);
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		list.Add(m_TicketIgnoreCheck.gameObject);
		list.Add(m_PasswordIgnoreCheck.gameObject);
		list.Add(m_PriceMinKeyInput.transform.gameObject);
		list.Add(m_PriceMaxKeyInput.transform.gameObject);
		return list;
	}
}
