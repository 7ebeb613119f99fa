/*
 * Lists one inventory item on a street stall. Init takes the bag entry, bounds the sell count by
 * the item's stack size, and starts a coroutine that fills the description; only that callback
 * marks the window initialized. Price text is checked on submit and gates the sell button, and the
 * pass text has characters stripped. OK, Cancel and Market clicks go to StreetStallManager, but OK
 * and Market are ignored until initialization finishes. Focus order is built in Awake and rebuilt
 * on each Init from the same ordered list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StStallInputWindow : UiPanelControl
{
	private const string BLUE_COLOR = "[4CCCFF]";

	[SerializeField]
	private DispItemBarBase m_DispBar;

	[SerializeField]
	private GameObject m_TapMessage;

	[SerializeField]
	private UIInput m_PriceKeyInput;

	[SerializeField]
	private GameObject m_PriceLabel;

	[SerializeField]
	private GameObject m_OKButton;

	[SerializeField]
	private UIInput m_PassInput;

	private ItemElement m_ItemInfo;

	private InventoryListResponsePacket.Bag m_Item;

	[SerializeField]
	private UISlicedSprite m_SellOKSprite;

	[SerializeField]
	private BoxCollider m_SellOKCol;

	[SerializeField]
	private UILabel m_SellOKLabel;

	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	[SerializeField]
	private CountInput m_CountInput;

	private GameObject m_GLabel;

	private string m_Description;

	private WeaponCategoryData weaponCategories;

	private int m_CompareItemNo;

	private int m_Price;

	private bool m_isBackKey;

	private ItemDescription.ItemDescInfo m_ItemDescInfo;

	private bool isInitialized;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_NumLabel;

	[SerializeField]
	private UILabel m_TapMessageLabel;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private UILabel m_SettingMoneyLabel;

	[SerializeField]
	private UILabel m_PassNameLabel;

	[SerializeField]
	private UILabel m_MoneyInputMsg;

	[SerializeField]
	private UILabel m_CheckMarketButtonLabel;

	// Focus
	private UIFocusableComponent m_FocusCom;

	protected override void Awake()
	{
		base.Awake();
		// The G label is found by path rather than serialized. It is shown only while the price
		// field holds an accepted number.
		this.m_GLabel = transform.Find("ItemData/GLabel").gameObject;
		this.weaponCategories = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData;
		// Focus is created here so that m_FocusCom exists before Init calls SetParts on it.
		SetFocus();
	}

	private void TextSet()
	{
		StreetStallManager inst = StreetStallManager.inst;
		m_RightTitleLabel.text = inst.m_TextDict[40];
		m_LeftTitleLabel.text = inst.m_TextDict[33];
		m_NumLabel.text = inst.m_TextDict[36];
		m_TapMessageLabel.text = inst.m_TextDict[34];
		m_OKButtonLabel.text = inst.m_TextDict[35];
		m_CancelButtonLabel.text = inst.m_TextDict[135];
		// The appended NGUI color tag tints any text that follows it in this label.
		m_SettingMoneyLabel.text = (inst.m_TextDict[37] + "[4CCCFF]");
		m_PassNameLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.SM_PASS_NAME);
		m_MoneyInputMsg.text = inst.GetText(StreetStallManager.TEXT_KEY.SM_MONEY_INPUT_MSG);
		m_CheckMarketButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TABLE_STREET_STALL_SET);
	}

	private void Start()
	{
		m_isBackKey = true;
		TextSet();
		CommonApiBase.AddDeleteUIObject(base.gameObject);
	}

	public void SetItemElement(ItemElement in_Element)
	{
		m_ItemInfo = in_Element;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		// Buttons are matched by GameObject name, so renaming a button in the scene silently
		// disconnects it.
		if (name == "OKButton")
		{
			PushOK();
		}
		else if (name == "CancelButton")
		{
			PushCancel();
		}
		else if (name == "InputButton")
		{
			m_TapMessage.SetActive(false);
		}
		else if (name == "MarketButton")
		{
			PushCheckMarket();
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			PushCancel();
		}
	}

	private void PushOK()
	{
		if (!isInitialized)
		{
			return;
		}
		// The counter's current value replaces the bag's count before the confirm screen receives
		// the item. The price sent is the value last accepted by OnPriceSubmit.
		InventoryListResponsePacket.Bag item = m_Item;
		item.itemCount = m_CountInput.NowCnt;
		StreetStallManager.inst.ChangeSellConfirm(m_PassInput.text, item, m_Price);
	}

	private void PushCancel()
	{
		// Cancel always returns to item selection. The fields are reset only if Init had finished.
		if (isInitialized)
		{
			Clear();
		}
		StreetStallManager.inst.ChangeSellSelect(false);
	}

	private void PushCheckMarket()
	{
		if (isInitialized)
		{
			 StreetStallManager.inst.ChangeMarket(m_Item.itemNo);
		}
	}

	private void Clear()
	{
		// The flag is cleared first, so OK and Market are ignored from here on.
		isInitialized = false;
		m_Item = default(InventoryListResponsePacket.Bag);
		m_PriceLabel.GetComponent<UILabel>().text =  string.Empty;
		m_Price = 0;
		ItemDescription.ItemDescInfo descInfo = new ItemDescription.ItemDescInfo();
		m_DispBar.SetItemDescInfo(descInfo, null);
		m_DispBar.ItemCountLabel.text = string.Empty;
		m_ItemDescPanel.DescText = string.Empty;
	}

	public void Init(bool isBack, InventoryListResponsePacket.Bag bag)
	{
		Clear();
		m_PriceLabel.GetComponent<UILabel>().text = string.Empty;
		m_Price = 0;
		// Selling stays disabled until a positive price is submitted.
		SetSellOkEnabled(false);
		m_Item = bag;
		// The count is set to 1 before the lookup, so it stays 1 if the item is unknown and the
		// method returns early.
		m_CountInput.NowCnt =  1;
		m_CompareItemNo = StreetStallManager.inst.m_CompareItem;
		m_ItemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
		// An unknown item leaves isInitialized false, so OK and Market stay inert.
		if (m_ItemInfo == null)
		{
			return;
		}
		// The count starts at the whole bag and is then capped by the stack size. For example, a
		// bag of 250 with maxStack 99 gives a maximum and current count of 99.
		int maxCnt = m_CountInput.MaxCnt = m_Item.itemCount;
		m_CountInput.NowCnt =  maxCnt;
		if (m_ItemInfo.maxStack < m_CountInput.MaxCnt)
		{
			m_CountInput.MaxCnt =  m_ItemInfo.maxStack;
			m_CountInput.NowCnt = m_ItemInfo.maxStack;
		}
		CommonUtilBase.SetActiveRecursively(m_GLabel, false);
		CommonUtilBase.SetActiveRecursively(m_TapMessage, true);
		// When isBack is true, the pass text and its label keep what was entered before.
		if (!isBack)
		{
			m_PassInput.label.text =  StreetStallManager.inst.GetText(StreetStallManager.TEXT_KEY.SM_PLEASE_TAP_PASS);
			m_PassInput.text =  string.Empty;
		}
		m_FocusCom.SetParts(GetFocusObjList(), true);
		ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
		// The description arrives asynchronously, and only this callback sets isInitialized.
		StartCoroutine(ItemDescription.SetDescription(m_Item, m_CompareItemNo, delegate(ItemDescription.ItemDescInfo descInfo)
		{
			m_ItemDescInfo = descInfo;
			m_DispBar.SetItemDescInfo(descInfo, ele);
			m_DispBar.ItemCountLabel.text =  string.Empty;
			m_ItemDescPanel.DescText = descInfo.desc;
			isInitialized = true;
		}));
	}

	private void SetSellOkEnabled(bool on)
	{
		m_SellOKCol.enabled = on;
		// Gray marks the sell button as disabled while its collider is off.
		m_SellOKLabel.color = on ? Color.white : Color.gray;
		m_SellOKSprite.color = on ? Color.white : Color.gray;
		// The money-input hint is shown only while selling is disabled.
		m_MoneyInputMsg.enabled = !on;
	}

	private void OnPriceSubmit()
	{
		char[] inputChars = this.m_PriceKeyInput.text.ToCharArray();
		// An empty field brings back the tap prompt, hides the G label and disables selling.
		if (inputChars.Length == 0)
		{
			m_TapMessage.SetActive(true);
			m_GLabel.SetActive(false);
			SetSellOkEnabled(false);
			return;
		}
		bool isDigitsOnly = true;
		for (int i = 0; i < inputChars.Length; i++)
		{
			if (inputChars[i] < '0' || '9' < inputChars[i])
			{
				m_PriceKeyInput.text =  string.Empty;
				// The field is cleared and the loop ends at the first non-digit. For example,
				// "12a" leaves an empty field.
				i = inputChars.Length + 1;
				isDigitsOnly = false;
			}
		}
		if (!isDigitsOnly)
		{
			m_TapMessage.SetActive(true);
			m_GLabel.SetActive(false);
			m_Price = 0;
			SetSellOkEnabled(false);
			return;
		}
		// Reparsing and writing the number back normalises the text, so "007" is shown as "7". A
		// digit string too long for an int is taken as int.MaxValue.
		int price;
		if (!int.TryParse(this.m_PriceKeyInput.text, out price))
		{
			price = int.MaxValue;
		}
		m_PriceKeyInput.text =  price.ToString();
		m_GLabel.SetActive(true);
		// Parsing the normalised text gives the same value as price.
		m_Price = int.Parse(this.m_PriceKeyInput.text);
		// A zero price such as "000" is shown as "0" with the G label visible, but selling stays
		// disabled.
		if (m_Price > 0)
		{
			SetSellOkEnabled(true);
			m_TapMessage.SetActive(false);
		}
		else
		{
			SetSellOkEnabled(false);
			m_TapMessage.SetActive(false);
		}
	}

	private void OnPassSubmit()
	{
		// Invalid characters are replaced first, then every slash is removed.
		m_PassInput.text =  CommonUtilBase.ReplaceInvalidChars(m_PassInput.text);
		m_PassInput.text =  m_PassInput.text.Replace("/", string.Empty);
	}

	// Focus
	private void SetFocus()
	{
		// Focus accepts both mouse and key input, rooted at this window.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.MOUSE_AND_KEY, this.gameObject);
	}

	/// <summary>
	/// List order sets the focus order: description parts, count buttons, price, pass, sell, then
	/// cancel. The sell and cancel entries are the parents of their labels.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.AddRange(m_ItemDescPanel.GetFocusObjList());
		
		// 数字入力(Plus, Minus)
		list.AddRange(m_CountInput.GetFocusObjList());
		// 値段
		list.Add(m_PriceKeyInput.gameObject);

		// ストストのパス
		list.Add(m_PassInput.gameObject);

		// 出品するボタン
		list.Add(m_SellOKLabel.transform.parent.gameObject);

		// キャンセルボタン
		list.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return list;
	}
}
