/*
 * Runs the window for picking equipment to evolve. The caller hands in one list per inventory
 * type, indexed by the ITEMLIST_TYPE value. The window shows the current type's list, optionally
 * without locked items, and cycles types with a button. One shared BarCommand records the tapped
 * row and opens its detail window. Each time the bar list is replaced, the keypad focus order is
 * rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipEvolutionEquipSelectWindow : UiPanelControl
{
	/// <summary>
	/// Runs when a bar is tapped. It remembers that bar's data and refreshes the action button and
	/// the detail window.
	/// </summary>
	public class BarCommand : IBarCommand
	{
		private EquipEvolutionEquipSelectBar.BarMetaData m_selected_bar;

		private UILabel m_button_label;

		private UISprite m_button_back;

		public UILabel button_label
		{
			set
			{
				m_button_label = value;
			}
		}

		public UISprite button_back
		{
			set
			{
				m_button_back = value;
			}
		}

		public EquipEvolutionEquipSelectBar.BarMetaData selected_bar
		{
			get
			{
				return m_selected_bar;
			}
		}

		public void Execute(BarBase bar)
		{
			m_selected_bar = (EquipEvolutionEquipSelectBar.BarMetaData)bar.MetaData;
			// The button is only toggled once both label and background have been assigned. The
			// button is the label's parent. It is enabled and drawn white for unlocked items, and
			// disabled and greyed for locked ones.
			if (m_button_label != null && m_button_back != null)
			{
				if (!m_selected_bar.item_info.locked)
				{
					m_button_label.transform.parent.GetComponent<UIButton>().isEnabled = true;
					m_button_label.color = Color.white;
				}
				else
				{
					m_button_label.transform.parent.GetComponent<UIButton>().isEnabled = false;
					m_button_label.color = new Color32(121, 121, 121, 255);
				}
			}
			// The detail window is switched even when the button references are unset.
			CommonUtilBase.StartCoroutine(EquipEvolutionMenuManager.Inst.ChangeDetailWindow(m_selected_bar.item_info, m_selected_bar.is_InCase));
		}
	}

	private EquipEvolutionMenuManager.ITEMLIST_TYPE selectInventoryType;

	[SerializeField]
	private UILabel m_title_label;

	[SerializeField]
	private UILabel m_checkbox_label;

	[SerializeField]
	private UILabel m_close_button_label;

	[SerializeField]
	private UILabel m_buttonLabel_BagOrGrage;

	[SerializeField]
	private UICheckbox m_checkbox_obj;

	[SerializeField]
	private Collider checkboxCollider;

	[SerializeField]
	private ScrollBarPanel m_scroll_panel;

	[SerializeField]
	private BarListManager m_bar_manager;

	[SerializeField]
	private BarPageControl m_bar_page_control;

	/// <summary>
	/// One list per inventory type, indexed by casting selectInventoryType to int.
	/// </summary>
	private List<EquipEvolutionEquipSelectBar.BarMetaData>[] m_item_list;

	private BarCommand m_bar_command;

	private UIFocusableComponent m_focus;

	private bool isBag = true;

	/// <summary>
	/// Null until a bar has been tapped, because the command only stores a selection in Execute.
	/// </summary>
	public EquipEvolutionEquipSelectBar.BarMetaData selected_item
	{
		get
		{
			return m_bar_command.selected_bar;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_title_label.text = StringTable.GetStringTable(StringTable.TableData.selectEquipmentItem);
		m_checkbox_label.text = StringTable.GetStringTable(StringTable.TableData.equipSelectBarItemDetail);
		m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.closeButton);
		m_buttonLabel_BagOrGrage.text = StringTable.GetStringTable(StringTable.TableData.weaponState);
		// The close button calls the menu manager's Close directly. The type button gets a
		// UiComponentControl that points back to this panel.
		m_close_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = new System.Action(EquipEvolutionMenuManager.Inst.Close);
		m_buttonLabel_BagOrGrage.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		BarListManager barListManager = m_bar_manager;
		// The same BarCommand instance is kept here and given to the bar manager, so selected_item
		// reflects taps on the list.
		BarCommand barCommand = (m_bar_command = new BarCommand());
		barListManager.bar_command = barCommand;
	}

	private void Start()
	{
		// The focus chain is rebuilt whenever the bar manager reports a list change, not only when
		// this class sets data.
		m_bar_manager.list_chagne_event = UpdateFocus;
		UpdateFocus();
	}

	public void SetItemList(List<EquipEvolutionEquipSelectBar.BarMetaData>[] meta_datas)
	{
		m_item_list = meta_datas;
		// If the current type has no items, the window advances to the next type instead. If that
		// one is empty too, SetBarMetaDatas shows a placeholder row.
		if (m_item_list[(int)selectInventoryType].Count > 0)
		{
			SetBarMetaDatas();
		}
		else
		{
			SwitchBagOrGrage();
		}
	}

	private void SetBarMetaDatas()
	{
		if (m_item_list[(int)selectInventoryType].Count > 0)
		{
			m_bar_manager.meta_datas = m_item_list[(int)selectInventoryType].ToArray();
		}
		else
		{
			// An empty BarMetaData has no weapon or clothing info, so the bar shows its "no
			// select" text.
			EquipEvolutionEquipSelectBar.BarMetaData meta_data = new EquipEvolutionEquipSelectBar.BarMetaData();
			m_bar_manager.meta_datas = new EquipEvolutionEquipSelectBar.BarMetaData[1]
			{
				meta_data
			};
		}
		// The scroll position is reset and focus rebuilt because the bar set has been replaced.
		m_scroll_panel.ScrollReset(false);
		UpdateFocus();
	}

	/// <summary>
	/// Builds the same list as SetBarMetaDatas but drops locked entries. It falls back to a single
	/// placeholder row when nothing is left. The full per-type list is not changed.
	/// </summary>
	public void SetBarMetaDatasRemoveLockItem()
	{
		List<EquipEvolutionEquipSelectBar.BarMetaData> unlockedList = new List<EquipEvolutionEquipSelectBar.BarMetaData>();
		int typeIndex = (int)selectInventoryType;
		for (int i = 0; i < m_item_list[typeIndex].Count; i++)
		{
			if (!m_item_list[typeIndex][i].item_info.locked)
			{
				unlockedList.Add(m_item_list[typeIndex][i]);
			}
		}
		EquipEvolutionEquipSelectBar.BarMetaData elem;
		if (unlockedList.Count > 0)
		{
			m_bar_manager.meta_datas = unlockedList.ToArray();
		}
		else
		{
			elem = new EquipEvolutionEquipSelectBar.BarMetaData();
			m_bar_manager.meta_datas = new EquipEvolutionEquipSelectBar.BarMetaData[1]
			{
				elem
			};
		}
		m_scroll_panel.ScrollReset(false);
		UpdateFocus();
	}

	private void SwitchBagOrGrage()
	{
		// Advances to the next type value and wraps back to BAG once the value reaches 4.
		selectInventoryType++;
		if ((int)selectInventoryType >= 4)
		{
			selectInventoryType = EquipEvolutionMenuManager.ITEMLIST_TYPE.BAG;
		}
		// The lock filter checkbox is only usable for the bag and garage types. For the others its
		// collider and check sprite are disabled and the label greyed.
		SetCheckboxState(selectInventoryType == EquipEvolutionMenuManager.ITEMLIST_TYPE.BAG || selectInventoryType == EquipEvolutionMenuManager.ITEMLIST_TYPE.GARAGE);
		m_buttonLabel_BagOrGrage.text = GetInventryTypeText(ref selectInventoryType);
		// The list is reloaded with or without locked items according to the checkbox's current
		// checked state.
		if (m_checkbox_obj.isChecked)
		{
			SetBarMetaDatasRemoveLockItem();
		}
		else
		{
			SetBarMetaDatas();
		}
	}

	private void SetCheckboxState(bool isEnable)
	{
		checkboxCollider.enabled = isEnable;
		m_checkbox_obj.checkSprite.enabled = isEnable;
		m_checkbox_label.color = ((!isEnable) ? Color.gray : Color.white);
	}

	/// <summary>
	/// Maps each inventory type to its localised button label. Any other value gives an empty
	/// string.
	/// </summary>
	private string GetInventryTypeText(ref EquipEvolutionMenuManager.ITEMLIST_TYPE selectType)
	{
		switch (selectType)
		{
		case EquipEvolutionMenuManager.ITEMLIST_TYPE.BAG:
			return StringTable.GetStringTable(StringTable.TableData.weaponState);
		case EquipEvolutionMenuManager.ITEMLIST_TYPE.ELEMENTCASE:
			return StringTable.GetStringTable(StringTable.TableData.elementCaseText);
		case EquipEvolutionMenuManager.ITEMLIST_TYPE.GARAGE:
			return StringTable.GetStringTable(StringTable.TableData.garageItem);
		case EquipEvolutionMenuManager.ITEMLIST_TYPE.CRYSTALCASE:
			return StringTable.GetStringTable(StringTable.TableData.crystalCaseText);
		default:
			return string.Empty;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string objName = component.name;
		// A click on an object with a ButtonCommandComponent runs that command. Otherwise the
		// object's name picks the action: "BagOrGrageButton" cycles the type and "clickChbukReal"
		// reapplies the lock filter.
		ButtonCommandComponent command = component.GetComponent<ButtonCommandComponent>();
		if (command != null)
		{
			command.Execute();
		}
		else if (objName == "BagOrGrageButton")
		{
			SwitchBagOrGrage();
		}
		else if (objName == "clickChbukReal")
		{
			if (m_checkbox_obj.isChecked)
			{
				SetBarMetaDatasRemoveLockItem();
			}
			else
			{
				SetBarMetaDatas();
			}
		}
	}

	public override void OnBackKey()
	{
		// Back is handled as a click on the close button's object.
		OnChildClick(m_close_button_label.transform.parent.gameObject);
	}

	private void UpdateFocus()
	{
		if (m_focus != null)
		{
			// The previous focus object is destroyed before a new one is created, so only one
			// focus chain exists at a time.
			Object.Destroy(m_focus.gameObject);
		}
		// Focus order is the type button, the checkbox, the current bars, the page controls, then
		// the close button.
		List<GameObject> list = new List<GameObject>();
		list.Add(m_buttonLabel_BagOrGrage.transform.parent.gameObject);
		list.Add(m_checkbox_obj.gameObject);
		list.AddRange(m_bar_manager.GetFocusObjects());
		list.AddRange(m_bar_page_control.GetFocusObjList());
		list.Add(m_close_button_label.transform.parent.gameObject);
		m_focus = UIFocusableComponent.CreateAndSetFocus(list.ToArray(), UIFocusableComponent.OperationMode.NUMBERING, gameObject);
	}
}
