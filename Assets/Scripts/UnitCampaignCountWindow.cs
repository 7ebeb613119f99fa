/*
 * Shows a dialog that asks how many times to use a stored item and reports the chosen count
 * through Result. Create loads the prefab, and Awake fills the labels, links count changes to the
 * Apply button's state, builds keyboard focus and starts with Apply disabled. The caller then
 * passes the item and the amount used per count to SetElements, which sets the range of the count
 * input. Apply passes the current count to Result, while Cancel and the back key pass 0. Neither
 * handler closes the panel, so the caller must do that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UnitCampaignCountWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_MessageLabel;

	[SerializeField]
	private UILabel m_CountLabel;

	[SerializeField]
	private UILabel m_ApplyButtonLabel;

	[SerializeField]
	private UISlicedSprite m_ApplyButtonSprite;

	[SerializeField]
	private BoxCollider m_ApplyButtonCollider;

	[SerializeField]
	private UILabel m_CancelButtonLabel;

	[SerializeField]
	private DispItemBarBase m_ItemBar;

	[SerializeField]
	private CountInput m_CountInput;

	/// <summary>
	/// Holds the focus controller created in SetFocus so that the cancel-key handler can move the
	/// selection later.
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Receives the chosen count from Apply, or 0 from Cancel or the back key; nothing happens when
	/// it is unset.
	/// </summary>
	public Action<int> Result { get; set; }

	public static UnitCampaignCountWindow Create()
	{
		return GameSystemBase.UIRoot.gameObject.CreateUi(null, "AppDispItem/19_counter/021_itemcounter", true).GetComponent<UnitCampaignCountWindow>();
	}

	protected override void Awake()
	{
		base.Awake();
		SetText();
		// Apply is usable only while the count is at least 1, so a zero count can only be sent by
		// cancelling.
		m_CountInput.CountChangeFunc = delegate(int count)
		{
			if (count > 0)
			{
				SetApplyButtonActive(isActive: true);
			}
			else
			{
				SetApplyButtonActive(isActive: false);
			}
		};
		SetFocus();
		// Apply starts greyed out and unclickable until the count input reports a positive count.
		SetApplyButtonActive(isActive: false);
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_label);
		m_MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_q_message);
		m_ApplyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_a_button);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_close);
		m_CountLabel.text = StringTable.GetStringTable(StringTable.TableData.skp_num_label);
	}

	/// <summary>
	/// itemAmount must be nonzero because it divides the item count. The division drops the
	/// remainder, so 7 items at 3 per use allow at most 2, and the count starts at that maximum.
	/// </summary>
	public void SetElements(InventoryListResponsePacket.Bag dispItem, int itemAmount)
	{
		m_ItemBar.SetItemInfo(dispItem);
		m_CountInput.MinCnt = 0;
		m_CountInput.MaxCnt = dispItem.itemCount / itemAmount;
		m_CountInput.NowCnt = dispItem.itemCount / itemAmount;
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name != null)
		{
			if (!(name == "Btn_Click_Apply"))
			{
				if (name == "Btn_Click_Cancel")
				{
					OnCancelButton();
				}
			}
			else
			{
				OnApplyButton();
			}
		}
	}

	public override void OnBackKey()
	{
		OnCancelButton();
	}

	private void OnApplyButton()
	{
		if (Result != null)
		{
			Result(m_CountInput.NowCnt);
		}
	}

	private void OnCancelButton()
	{
		if (Result != null)
		{
			Result(0);
		}
	}

	private void SetApplyButtonActive(bool isActive)
	{
		m_ApplyButtonCollider.enabled = isActive;
		if (isActive)
		{
			m_ApplyButtonLabel.color = Color.yellow;
			m_ApplyButtonSprite.color = Color.white;
		}
		else
		{
			m_ApplyButtonLabel.color = Color.gray;
			m_ApplyButtonSprite.color = Color.gray;
		}
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Cross, base.gameObject);
		// The cancel key only moves the selection onto the Cancel button, and the user still has
		// to confirm it.
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.gameObject, false);
		};
	}

	/// <summary>
	/// Focus order runs through the count input's own objects, then Apply, then Cancel. Each button
	/// is the parent object of its label.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(m_CountInput.GetFocusObjList());
		focusObjs.Add(m_ApplyButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
