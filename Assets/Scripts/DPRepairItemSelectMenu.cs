/*
 * Shows a scrollable list of the dungeon-point repair items the player holds, and hands the chosen
 * one to a caller. Awake fills the fixed labels and builds the focus component over the buttons.
 * Init then builds one bar per matching item number and registers focus again with those bars
 * included. Clicking a bar moves the selection and refreshes the icon, name and description. OK or
 * Back destroys the bars, calls the callback set through SetSelectAction or SetBackAction, and
 * then destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class DPRepairItemSelectMenu : UiPanelControl
{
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
	[SerializeField]
	private UISprite m_IconWaku;
	[SerializeField]
	private GameObject m_BarPrefab;
	/// <summary>
	/// Gates OnBackKey; it is set true in Awake and the shown code never clears it.
	/// </summary>
	private bool m_IsBackKey;
	private List<EvolutionDungeonItemBar> m_ItemBarList;
	/// <summary>
	/// Stays null after Init if no bag item matches a repair id.
	/// </summary>
	private EvolutionDungeonItemBar m_NowSelectBar;
	private Action<InventoryListResponsePacket.Bag> m_SelectAction;
	private Action m_BackAction;
	private UIFocusableComponent m_FocusCom;

	protected override void Awake ()
	{
		base.Awake ();
		m_IsBackKey = true;
		// The list must exist before SetFocus, which reads it through GetFocusObjList. It is still
		// empty here, so focus starts with only the buttons.
		m_ItemBarList = new List<EvolutionDungeonItemBar> ();

		SetText ();
		SetFocus ();
	}

	private void SetText ()
	{ 
		m_SelectButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.kLabel);
		m_LeftTitleLabel.text = StringTable.GetStringTable (StringTable.TableData.kDpRepair);
		m_BackButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.kModsel);
	}

	public void Init (List<InventoryListResponsePacket.Bag> bagItemList)
	{
		m_NowSelectBar = null;
		CreateBar (bagItemList);
		// Registers focus again now that the bars exist, with the bars placed ahead of the
		// buttons.
		m_FocusCom.SetParts (GetFocusObjList (), true);
	}

	public void SetBackAction (Action backAction)
	{
		m_BackAction = backAction;
	}

	public void SetSelectAction (Action<InventoryListResponsePacket.Bag> selectAction)
	{
		m_SelectAction = selectAction;
	}

	/// <summary>
	/// Creates the base bar.
	/// </summary>
	/// <param name="bagItemList">Bag item list.</param>
	private void CreateBar (List<InventoryListResponsePacket.Bag> bagItemList)
	{
		//Const
		List<int> dpRepairList = new List<int> ();
		List<ConstElement> constList = GlobalResources.GLOBAL_RESOURCES.constData.FindList (GameConstants.DUNGEON_POINT_REPAIR_ITEM);
		for (int i = 0; i < constList.Count; i++) {
			// Each const entry's first value is a repair item id. Null values are skipped, and a
			// non-numeric value makes int.Parse throw.
			if (constList [i].value [0] != null) {
				dpRepairList.Add (int.Parse (constList [i].value [0]));
			}
		}

		//数量合計、表示アイテム作成
		Dictionary<int,InventoryListResponsePacket.Bag> itemList = new Dictionary<int,InventoryListResponsePacket.Bag> ();
		foreach (InventoryListResponsePacket.Bag actItem in bagItemList) {
			InventoryListResponsePacket.Bag exItem;
			foreach (int id in dpRepairList) {
				if (id == actItem.itemNo) {
					// Stacks of the same item are merged. For example, bags {5,2}, {5,3} and {7,1}
					// with ids [5] give one entry for item 5 with count 5, and item 7 is dropped.
					// The entry is read, changed and stored back so the sum stays in the
					// dictionary.
					if (itemList.ContainsKey (actItem.itemNo)) {
						exItem = itemList [actItem.itemNo];
						exItem.itemCount += actItem.itemCount;
						itemList [actItem.itemNo] = exItem;
					} else {
						itemList.Add (actItem.itemNo, actItem);
					}
				}
			}
		}

		//作成
		foreach (InventoryListResponsePacket.Bag item in itemList.Values) {
			foreach (int id in dpRepairList) {
				if (id == item.itemNo) {
					GameObject actObj = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, "Under/EvolutionDungeonItemBar", true);
					EvolutionDungeonItemBar itemBar = actObj.GetComponent<EvolutionDungeonItemBar> ();
					m_ScrollBarPannel.AddBar (itemBar.gameObject, this);
					m_ItemBarList.Add (itemBar);

					itemBar.Item = item;
					// The first bar created becomes the initial selection and fills the detail
					// panel the same way ClickRepairItemBar does.
					if (m_NowSelectBar == null) {
						m_NowSelectBar = itemBar;
						m_NowSelectBar.Select ();

						ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_NowSelectBar.Item.itemNo);
						AtlasResources.inst.SetItemSpriteAtlas (m_IconSprite, element.iconPath);
						string itemName = element.jpName;
						m_ItemNameLabel.text = itemName;
						m_RightTitleLabel.text = itemName;

						// The description is set through the coroutine's callback, so the label
						// may change after this method returns.
						StartCoroutine (ItemDescription.SetDescription (m_NowSelectBar.Item, 0, (arg1) => {
							m_DescLabel.text = arg1.desc;
						}));
					}
				}
			}
		}
		m_ScrollBarPannel.ScrollReset (false);
	}

	/// <summary>
	/// On click child
	/// </summary>
	/// <param name="component">Component.</param>
	public override void OnChildClick (GameObject component)
	{
		string buttonName = component.name;
		if (buttonName == "RepairItemSelectButton") {
			ClickRepairItemBar (component);
		} else if (buttonName == "BackButton") {
			ClickBackButton ();
		} else if (buttonName == "OKButton") {
			ClickOKButton ();
		}
	}

	/// <summary>
	/// On the back key.
	/// </summary>
	public override void OnBackKey ()
	{
		if (m_IsBackKey) {
			ClickBackButton ();
		}
	}

	private void ClickRepairItemBar (GameObject barObject)
	{
		// The old bar is deselected first so only one bar is shown as selected.
		m_NowSelectBar.NonSelect ();
		m_NowSelectBar = barObject.GetComponent<EvolutionDungeonItemBar> ();
		m_NowSelectBar.Select ();

		ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_NowSelectBar.Item.itemNo);
		AtlasResources.inst.SetItemSpriteAtlas (m_IconSprite, element.iconPath);
		string itemName = element.jpName;
		m_ItemNameLabel.text = itemName;
		m_RightTitleLabel.text = itemName;

		StartCoroutine (ItemDescription.SetDescription (m_NowSelectBar.Item, 0, (arg1) => {
			m_DescLabel.text = arg1.desc;
		}));
	}

	/// <summary>
	/// Clicks the back button.
	/// </summary>
	private void ClickBackButton ()
	{
		// The bars are discarded before the callback runs, and then the panel destroys itself at
		// once. m_BackAction is invoked without a null check, so SetBackAction must have been
		// called first.
		m_ItemBarList.Clear ();
		m_ScrollBarPannel.AllBarDestroy ();
		m_BackAction ();
		DestroyImmediate (this.gameObject);
	}

	/// <summary>
	/// Clicks the OK button.
	/// </summary>
	private void ClickOKButton ()
	{
		m_ItemBarList.Clear ();
		m_ScrollBarPannel.AllBarDestroy ();
		// Passes the selected bar's Item, whose itemCount is the merged total from CreateBar.
		m_SelectAction (m_NowSelectBar.Item);
		DestroyImmediate (this.gameObject);
	}

	private void SetFocus ()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray (), UIFocusableComponent.OperationMode.USE, this.gameObject);
		// Cancel moves focus onto the back button instead of closing the panel.
		m_FocusCom.onCancelKeyAction = () => {
			m_FocusCom.SelectObject (m_BackButtonLabel.transform.parent.Find ("Button").gameObject, false); 
		};
	}

	private List<GameObject> GetFocusObjList ()
	{
		List<GameObject> focusObjs = new List<GameObject> ();
		foreach (EvolutionDungeonItemBar bar in m_ItemBarList) {
			focusObjs.Add (bar.gameObject);
		}

		// After the bars come the back button, a child of this panel named Button, and the select
		// button, each looked up by the child name Button.
		focusObjs.Add (m_BackButtonLabel.transform.parent.Find ("Button").gameObject);
		focusObjs.Add (this.transform.Find ("Button").gameObject);
		focusObjs.Add (m_SelectButtonLabel.transform.parent.Find ("Button").gameObject);
		return focusObjs;
	}
}
