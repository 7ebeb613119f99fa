/*
 * Shows the detail view for one bag item and lets the player choose how many to attach. Create
 * builds the panel and links it to the bag window. SetInfo stores the bag entry, sets the count
 * range, and fetches the description in a coroutine while a connect dialog is shown. m_isTask is
 * shared by the description fetch and click handling, so neither starts while the other is
 * running. A matching click sends the stored bag and chosen count back to the bag window, and
 * SetOffMode clears the selection and hides the attach button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AttachItemSelectDetailWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_AttachButtonLabel;

	[SerializeField]
	private UILabel m_CountTextLabel;

	[SerializeField]
	private DispItemBarBase m_DispItemBar;

	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	[SerializeField]
	private CountInput m_CountInput;

	[SerializeField]
	private GameObject m_AttachButton;

	private InventoryListResponsePacket.Bag m_Bag;

	private AttachItemSelectBagWindow m_AttachItemBag;

	private bool m_isTask;

	public static AttachItemSelectDetailWindow Create(AttachItemSelectBagWindow bag)
	{
		AttachItemSelectDetailWindow window = CommonApiBase.CreateUi("AttachItemSelectDetailWindow", "AttachItemSelectDetailWindow").GetComponent<AttachItemSelectDetailWindow>();
		window.m_AttachItemBag = bag;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_RESULT_TITLE15);
		m_AttachButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_ATTACH_BUTTON);
		m_CountTextLabel.text = StringTable.GetStringTable(StringTable.TableData.YELLOW00046);
		m_isTask = false;
	}

	public void SetInfo(InventoryListResponsePacket.Bag in_Bag)
	{
		m_Bag = in_Bag;
		ItemElement itemElem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
		// MinCnt is set here because SetOffMode leaves it at 0.
		m_CountInput.MinCnt = 1;
		if (itemElem != null)
		{
			// The count is capped at the smaller of the held amount and the stack limit, and
			// starts at that cap. For example, 30 held with maxStack 20 gives MaxCnt and NowCnt
			// 20.
			m_CountInput.MaxCnt = Mathf.Min(m_Bag.itemCount, itemElem.maxStack);
			m_CountInput.NowCnt = Mathf.Min(m_Bag.itemCount, itemElem.maxStack);
		}
		else
		{
			// Without item data the cap falls back to the whole held count.
			m_CountInput.MaxCnt = m_Bag.itemCount;
			m_CountInput.NowCnt = m_Bag.itemCount;
		}
		// If a fetch is already running, the counts above still update but no new description is
		// requested, so the panel keeps the earlier description.
		if (!m_isTask)
		{
			m_isTask = true;
			CommonUtilBase.CreateConnectDialog();
			StartCoroutine(ItemDescription.SetDescription(m_Bag, 0, delegate(ItemDescription.ItemDescInfo descInfo)
			{
				m_ItemDescPanel.DescText = descInfo.desc;
				m_DispItemBar.SetItemDescInfo(descInfo, itemElem);
				// The attach button only comes back after the description arrives, because
				// SetOffMode hides it.
				m_AttachButton.SetActive(value: true);
				m_isTask = false;
				CommonUtilBase.DeleteConnectDialog();
			}));
		}
	}

	public void SetOffMode()
	{
		m_Bag = default(InventoryListResponsePacket.Bag);
		m_CountInput.MinCnt = 0;
		m_CountInput.MaxCnt = 0;
		m_CountInput.NowCnt = 0;
		m_AttachButton.SetActive(value: false);
	}

	public override void OnChildClick(GameObject component)
	{
		if (!m_isTask)
		{
			m_isTask = true;
			StartCoroutine(OnClickTask(component));
		}
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Only a click on the object whose name equals the string returned by Module.gwl triggers
		// an attach. Any other click just clears m_isTask.
		if (component.name == Module.gwl<string>(1871320167u))
		{
			m_AttachItemBag.AttachSelect(m_Bag, m_CountInput.NowCnt);
		}
		m_isTask = false;
		yield break;
	}

	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(m_ItemDescPanel.GetFocusObjList());
		focusObjs.AddRange(m_CountInput.GetFocusObjList());
		// The attach button, found as the label's parent, is added last, after the description
		// panel and count input targets.
		focusObjs.Add(m_AttachButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}

}
