/*
 * Shows a list of inventory bags in a scroll panel, lets the player pick one and passes the choice
 * to a callback. Awake builds the focus handler and labels. Init stores the callback and list,
 * merges duplicate item numbers into one bar each, selects the first bar and refreshes the focus
 * targets. Clicks come in through OnChildClick by object name. OK or Back clears the bars, calls
 * the callback once and destroys the parent object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseStaminaItemSelectWindow : UiPanelControl
{
	/// <summary>
	/// Awake sets this to true, and OnBackKey reacts only while it is true.
	/// </summary>
	private bool m_isBackKey;

	private List<InventoryListResponsePacket.Bag> itemList
	{
		get;
		set;
	}

	private List<EvolutionDungeonItemBar> m_ItemBarList;

	private EvolutionDungeonItemBar m_NowSelectBar;

	/// <summary>
	/// Called with (true, bag) after OK or (false, null) after Back. The window is destroyed right
	/// after the call.
	/// </summary>
	private Action<bool, InventoryListResponsePacket.Bag?> resultAction
	{
		get;
		set;
	}

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPannel;

	[SerializeField]
	private UILabel m_DescLabel;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_SelectButtonLabel;

	[SerializeField]
	private UILabel m_ItemNameLabel;

	[SerializeField]
	private UISprite m_IconSprite;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// SetFocus must run here because Init uses m_FocusCom. The bar list is still empty at that
	/// point, so the first focus list holds only the fixed buttons.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_isBackKey = true;
		m_ItemBarList = new List<EvolutionDungeonItemBar>();
		SetText();
		SetFocus();
	}

	protected virtual void SetText()
	{
		m_SelectButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5632);
		m_LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)2239);
		m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1);
	}

	/// <summary>
	/// Must be called after Awake. CreateBar runs before SetParts so the new bars are part of the
	/// focus list.
	/// </summary>
	public void Init(Action<bool, InventoryListResponsePacket.Bag?> resultAction, List<InventoryListResponsePacket.Bag> itemList)
	{
		m_NowSelectBar = null;
		this.resultAction = resultAction;
		this.itemList = itemList;
		CreateBar();
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>
	/// Bags with the same itemNo are merged, and their counts are added to the first entry seen.
	/// For example, bags with itemNo 7 and counts 3 and 2 become one bar with count 5. Old bars are
	/// destroyed before new ones are built, so calling Init again replaces the list.
	/// </summary>
	private void CreateBar()
	{
		InventoryListResponsePacket.Bag bag = default(InventoryListResponsePacket.Bag);
		InventoryListResponsePacket.Bag mergedBag = default(InventoryListResponsePacket.Bag);
		CompactDictionary<int, InventoryListResponsePacket.Bag> mergedBags=new CompactDictionary<int, InventoryListResponsePacket.Bag>();
		using (List<InventoryListResponsePacket.Bag>.Enumerator enumerator = itemList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				InventoryListResponsePacket.Bag current = enumerator.Current;
				if (mergedBags.ContainsKey(current.itemNo))
				{
					// Bag is read, changed and stored back, since changing a copy taken from the
					// dictionary would not update the stored entry.
					mergedBag = mergedBags[current.itemNo];
					mergedBag.itemCount += current.itemCount;
					mergedBags[current.itemNo] = mergedBag;
				}
				else
				{
					mergedBags.Add(current.itemNo, current);
				}
			}
		}
		m_ItemBarList.Clear();
		m_ScrollBarPannel.AllBarDestroy();
		using (IEnumerator<InventoryListResponsePacket.Bag> enumerator2 = mergedBags.Values.GetEnumerator())
		{
			while (enumerator2.MoveNext())
			{
				InventoryListResponsePacket.Bag merged = enumerator2.Current;
				EvolutionDungeonItemBar itemBar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "com_evo_register_item_status_01", true).GetComponent<EvolutionDungeonItemBar>();
				m_ScrollBarPannel.AddBar(itemBar.gameObject, this);
				itemBar.Item = merged;
				m_ItemBarList.Add(itemBar);
				// The first merged entry becomes the default selection, so OK always has a bar to
				// read when the list is not empty. With an empty list no bar is selected and
				// ClickOKButton returns without sending a result.
				if (m_NowSelectBar == null)
				{
					m_NowSelectBar = itemBar;
					itemBar.Select();
					ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
					bag = m_NowSelectBar.Item;
					ItemElement itemElement = itemData.find(bag.itemNo);
					AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
					UILabel uILabel = m_RightTitleLabel;
					string jpName = itemElement.jpName;
					m_ItemNameLabel.text = jpName;
					uILabel.text = jpName;
					StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.Item, 0, delegate(ItemDescription.ItemDescInfo descInfo)
					{
						m_DescLabel.text = descInfo.desc;
					}));
				}
			}
		}
		// Resets the scroll position after all bars are added.
		m_ScrollBarPannel.ScrollReset(false);
	}

	/// <summary>
	/// Routes clicks by the clicked GameObject's name. Names that match none of these are ignored.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == "btn_select")
		{
			StartCoroutine(ClickOKButton());
		}
		else if (name == "btn_back")
		{
			ClickBackButton();
		}
		else if (name == "evo_register_item_status")
		{
			ClickRepairItemBar(component);
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickBackButton();
		}
	}

	/// <summary>
	/// Deselects the previous bar before selecting the clicked one, so only one bar shows as
	/// selected. The icon, name labels and description are refreshed in the same way CreateBar does
	/// for the first bar.
	/// </summary>
	private void ClickRepairItemBar(GameObject barObject)
	{
		m_NowSelectBar.NonSelect();
		m_NowSelectBar = barObject.GetComponent<EvolutionDungeonItemBar>();
		m_NowSelectBar.Select();
		ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
		InventoryListResponsePacket.Bag bag = m_NowSelectBar.Item;
		ItemElement itemElement = itemData.find(bag.itemNo);
		AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, itemElement.iconPath);
		UILabel uILabel = m_RightTitleLabel;
		string jpName = itemElement.jpName;
		m_ItemNameLabel.text = jpName;
		uILabel.text = jpName;
		StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.Item, 0, delegate(ItemDescription.ItemDescInfo descInfo)
		{
			m_DescLabel.text = descInfo.desc;
		}));
	}

	/// <summary>
	/// Bars are destroyed and the callback is called before the parent object is destroyed.
	/// </summary>
	private void ClickBackButton()
	{
		m_ItemBarList.Clear();
		m_ScrollBarPannel.AllBarDestroy();
		resultAction(false, null);
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
	}

	/// <summary>
	/// Runs as a coroutine so it can wait for a confirmation dialog when the chosen bag is locked.
	/// </summary>
	private IEnumerator ClickOKButton()
	{
		if (m_NowSelectBar == null)
		{
			yield break;
		}
		InventoryListResponsePacket.Bag selectItem = m_NowSelectBar.Item;
		if (selectItem.locked)
		{
			// Starts as true, so the selection goes ahead unless the dialog reports false.
			bool isSelect = true;
			YesNoExec yesNoExec = YesNoExec.Create(delegate(bool res)
			{
				isSelect = res;
			}, StringTable.GetStringTable((StringTable.TableData)2911), string.Format(StringTable.GetStringTable((StringTable.TableData)2899), selectItem.itemElement.jpName));
			// Waits one frame at a time until the dialog object is destroyed, which makes it
			// compare as false.
			while (yesNoExec)
			{
				yield return null;
			}
			if (!isSelect)
			{
				yield break;
			}
		}
		m_ItemBarList.Clear();
		m_ScrollBarPannel.AllBarDestroy();
		resultAction(true, selectItem);
		UnityEngine.Object.Destroy(base.transform.parent.gameObject);
	}

	/// <summary>
	/// Creates the focus handler for horizontal movement and links the back and select buttons to
	/// each other.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL_MOVE, base.gameObject);
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BackButtonLabel.transform.parent.gameObject, null, null, m_SelectButtonLabel.transform.parent.gameObject, null));
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_SelectButtonLabel.transform.parent.gameObject, null, null, null, m_BackButtonLabel.transform.parent.gameObject));
	}

	/// <summary>
	/// Order is all bars, then the back button, then a child found by a name from Module.gwl, then
	/// the select button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		using (List<EvolutionDungeonItemBar>.Enumerator enumerator = m_ItemBarList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				EvolutionDungeonItemBar current = enumerator.Current;
				list.Add(current.gameObject);
			}
		}
		list.Add(m_BackButtonLabel.transform.parent.gameObject);
		list.Add(base.transform.Find(Module.gwl<string>(2952022990u)).gameObject);
		list.Add(m_SelectButtonLabel.transform.parent.gameObject);
		return list;
	}
}
