/*
 * Shows a shop panel with one selectable bar per category key in the manager's category-item
 * dictionary, where the player confirms or cancels a category. Awake sets up bar-click handling
 * and keyboard focus, and Start then fills the labels and builds the bars, so SetManager must run
 * before Start. Clicks and the back key set m_Select, which makes IsEnd true. On confirm, the
 * chosen category and its displayed name are written back to the manager, and Boot resets the
 * choice for reuse.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopCategorySelectWindow : UiPanelControl
{
	public enum eSelect
	{
		Invalid,
		Ok,
		Cancel,
	}

	private eSelect m_Select;
	private ShopWindowManager m_Mane;

	private GameObject m_SelectBar;
	private List<ShopCategoryBar> m_BarList;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollPanel;

	[SerializeField]
	private UILabel m_CategoryTitleLabel;

	[SerializeField]
	private UILabel m_DecideLabel;

	[SerializeField]
	private UILabel m_CloseLabel;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Stays true after Ok or Cancel until Boot sets m_Select back to Invalid.
	/// </summary>
	public bool IsEnd { get { return m_Select != eSelect.Invalid; } }
	public eSelect SelectKind { get { return m_Select; } }

	public void SetManager(ShopWindowManager _manager)
	{
		m_Mane = _manager;
	}

	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<ShopCategoryBar>();

		GameObject Obj = CommonApiBase.CreateUi("InfoSelectBar", "WindowPrefabs/Shop/", true);
		DestroyImmediate(Obj);

		m_ScrollPanel.BarClickFunc = ((GameObject barObject) => {
			ClickBar(barObject);
		});

		// m_BarList is still empty here, so focus starts with only the decide and close buttons;
		// CreateBar adds the bars later.
		SetFocus();
	}

	void Start()
	{
		m_CategoryTitleLabel.text = m_Mane.m_TextDict[0];
		m_DecideLabel.text = m_Mane.m_TextDict[9];
		m_CloseLabel.text = m_Mane.m_TextDict[10];

		CreateBar();
	}

	public override void OnChildClick(GameObject component)
	{
		string compName;
		// After a decision, further clicks are ignored until Boot.
		if (IsEnd)
			return;

		compName = component.name;

		if (compName == "DECIDE" || compName =="DECIDE_Bar")
		{
			m_Select = eSelect.Ok;
            ShopCategoryBar categoryBar = m_SelectBar.GetComponent<ShopCategoryBar>();
			m_Mane.m_NowSelectCategory = categoryBar.Category;
			m_Mane.m_SelectCategoryName = m_SelectBar.GetComponent<ShopCategoryBar>().NameLabel.text;

		}
		else if (compName == "CLOSE")
		{
			m_Select = eSelect.Cancel;
		}
	}

	void ClickBar(GameObject obj)
	{
		// The old bar is deselected first, so only one bar is highlighted at a time.
		m_SelectBar.GetComponent<ShopCategoryBar>().NonSelect();
		obj.GetComponent<ShopCategoryBar>().Select();
		m_SelectBar = obj;
	}
	public override void OnBackKey()
	{
		m_Select = eSelect.Cancel;
	}

	private void CreateBar()
	{
		List<ShopWindowManager.ShopCategoryInfo> tmplist = new List<ShopWindowManager.ShopCategoryInfo>();
		foreach (ShopWindowManager.ShopCategoryInfo cate in m_Mane.m_CategoryItemDic.Keys)
		{
			tmplist.Add(cate);
		}

		// Bar idx is bound to tmplist[idx], so bar order follows the dictionary's key enumeration
		// order.
		m_ScrollPanel.CreateAndSetBar<ShopCategoryBar>((bar, idx) =>
		{
			bar.transform.SetLocalPosZ(-1f);
			bar.Mane = m_Mane;
			bar.Category = tmplist[idx];
			// The icon comes from the first item listed under the bar's category.
			bar.SetIconPath(GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Mane.m_CategoryItemDic[bar.Category][0]).iconPath);
		}
		, list => {
			m_BarList = list;
		}
		, tmplist.Count
		, "InfoSelectBar");

		m_ScrollPanel.ScrollReset();

		// The first bar starts selected, so DECIDE always has a bar to read.
		m_SelectBar = m_BarList[0].gameObject;
		m_BarList[0].Select();

		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	public void Boot()
	{
		CommonUtilBase.SetActiveRecursively(gameObject, true);
		m_Select = eSelect.Invalid;
	}

	public void End()
	{
		CommonUtilBase.SetActiveRecursively(gameObject, false);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Type2, gameObject);
		m_FocusCom.onSubmitKeyAction = ((GameObject obj) => {
			if (obj != null)
			{
				string objName = obj.name;
				if (objName == "DECIDE")
				{
					m_FocusCom.SelectObject(m_DecideLabel.transform.parent.parent.gameObject, false);
				}
			}
		});
	}
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();

		foreach (ShopCategoryBar mBar in m_BarList)
		{
			focusObjList.Add(mBar.gameObject);
		}

		// Each button object sits two levels above its label.
		focusObjList.Add(m_DecideLabel.transform.parent.parent.gameObject);

		focusObjList.Add(m_CloseLabel.transform.parent.parent.gameObject);

		return focusObjList;
	}
}
