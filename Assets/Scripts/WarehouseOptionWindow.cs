/*
 * Shows a warehouse options dialog with a detail checkbox and an effect-count checkbox, whose
 * starting states are read from PlayerPrefs in Awake. Ticking the detail box enables the count box
 * and forces it on, while unticking it greys the count box out and disables its collider. Other
 * code reads the choices through IsOpenDetail and IsSelectCount. The close button hands control
 * back to the manager by reactivating its main view before hiding this window.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class WarehouseOptionWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_closeButtonLabel;
	[SerializeField]
	private UICheckbox m_detailCheckBox;
	[SerializeField]
	private UILabel m_detailCheckLabel;
	[SerializeField]
	private UICheckbox m_countCheckBox;
	[SerializeField]
	private UILabel m_countCheckLabel;

	/// <summary>
	/// Must be assigned through Manager before the close button is pressed, because the close
	/// handler calls it without a null check.
	/// </summary>
	private WarehouseWindowManager m_mane;

	private UIFocusableComponent m_focusCom;

	public WarehouseWindowManager Manager
	{
		set
		{
			m_mane = value;
		}
	}

	public bool IsOpenDetail
	{
		get
		{
			// Inverted: a ticked detail box means the detail view is not opened.
			return m_detailCheckBox.isChecked == false;
		}
	}

	public bool IsSelectCount
	{
		get
		{
			return m_countCheckBox.isChecked;
		}
	}

	public static WarehouseOptionWindow Create()
    {
        var container = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Home_UI/WarehouseOptionWindow", true);
        return container.GetComponent<WarehouseOptionWindow>();
    }

	protected override void Awake()
	{
		base.Awake();

		m_detailCheckLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_DETAIL);
		m_countCheckLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_EFFECTCOUNT);
		m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_CLOSE);
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WAREHOUSE_OPTIONTITLE);
		// The checkboxes call these method names on the eventReceiver assigned below, which is
		// this GameObject.
		m_detailCheckBox.functionName = "ChangeDetailCheck";
		m_countCheckBox.functionName = "ChangeCountCheck";

		var detailSetting = PlayerPrefs.GetInt("fool_chel_detail", 0);
		var effcountSetting = PlayerPrefs.GetInt("fool_chel_setting", 0);

		// Only a stored value of exactly 1 counts as ticked. The default 0 or any other value
		// leaves the box clear.
		m_detailCheckBox.isChecked = detailSetting == 1;
		m_countCheckBox.isChecked = effcountSetting == 1;

		m_detailCheckBox.eventReceiver = gameObject;
		m_countCheckBox.eventReceiver = gameObject;

		m_focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusList().ToArray(), UIFocusableComponent.OperationMode.CURSOR_POSITION, gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		var buttonName = component.name;
		if (buttonName != null)
		{
			if (buttonName == "Close")
			{
				m_mane.SetMainActive(true);
				gameObject.SetActive(false);
			}
		}
	}

	private void ChangeDetailCheck()
	{
		if (m_detailCheckBox.isChecked)
		{
			m_countCheckLabel.color = Color.white;
			m_countCheckBox.isChecked = true;
			m_countCheckBox.checkSprite.color = Color.red;
			m_countCheckBox.GetComponent<Collider>().enabled = true;
		}
		else
		{
			// The count box keeps whatever checked state it had. It only looks disabled and stops
			// receiving clicks.
			m_countCheckLabel.color = Color.gray;
			m_countCheckBox.checkSprite.color = Color.gray;
			m_countCheckBox.GetComponent<Collider>().enabled = false;
		}
	}

	private void ChangeCountCheck()
	{
	}

	private void OnEnable()
	{
		if (m_focusCom != null)
		{
			// Resets the cursor selection each time the window is shown again.
			m_focusCom.SelectReset();
		}
	}

	private List<GameObject> GetFocusList()
	{
		var focusObjs = new List<GameObject>();
		focusObjs.Add(m_detailCheckBox.gameObject);
		focusObjs.Add(m_countCheckBox.gameObject);
		// List order is the focus order: detail box, count box, then the parent object of the
		// close label.
		focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
