/*
 * Lets the player choose, one material slot at a time, an owned equipment item to spend on an
 * evolution recipe. Init scans the manager's inventory for items that match the slot's accepted
 * item numbers and upgrade level, and CreateBar turns the matches into selectable bars.
 * ClickOKButton hands the chosen bar to the manager and, while equipment slots remain, calls Init
 * again with the next slot and list index. After the last slot it merges the chosen lists and
 * passes control to the success-item screen or the confirm screen. The manager and
 * SelectedAdditionalWeaponItems must be set before Init, because Init reads both.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipEvolutionMatSelectMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_LeftTitleLabel;
	[SerializeField]
	private UILabel m_RightTitleLabel;
	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;
	[SerializeField]
	private UILabel m_BackButtonLabel;
	[SerializeField]
	private UILabel m_OKButtonLabel;
	[SerializeField]
	private UILabel m_MsgLabel;
	[SerializeField]
	private ItemDescPanel m_ItemDesc;
	[SerializeField]
	private DispItemBarBase m_DispItemBar;
	[SerializeField]
	private UILabel m_LeftMessageLabel;
	private ClientRecipesElement m_ClientRecipe;
	private InventoryListResponsePacket.Bag m_NowSelectItem;
	//表示するアイテムのリスト
	private List<InventoryListResponsePacket.Bag> m_DispItemList;
	private List<ItemBarBase> m_BarList;
	private ItemBarBase m_NowSelectBar;// 現在、表示しているバーを保持する

	private EquipEvolutionMenu.EvolutionRecipeInfo m_EvoInfo;
	private bool m_isHaveSuccessItem;
	private bool m_isBackKey;
	UIFocusableComponent m_FocusCom;
	//進化素材のインデックス
	private int m_material_index;

	public List<List<InventoryListResponsePacket.Bag>> SelectedAdditionalWeaponItems { get; set; }

	public bool IsWeaponMaterialDeplicate { get; set; } //武器素材が重複するか

	/// <summary>
	/// Persists across the repeated Init calls of one selection pass so earlier picks can be
	/// filtered out, and is emptied only when ClickOKButton finishes the last slot.
	/// </summary>
	private List<long> selectedItemUniqueId = new List<long>(); //選択済武器のユニークIDリスト

	private int m_select_index; //選択中追加素材武器素材リストのインデックス

	EquipEvolutionMenuManager _manager;
	public EquipEvolutionMenuManager manager { set { _manager = value; } }

	protected override void Awake()
	{
		base.Awake();
		SetText();
		m_DispItemList = new List<InventoryListResponsePacket.Bag>();
		m_BarList = new List<ItemBarBase>();
		selectedItemUniqueId.Clear ();

		// Attaches a UiComponentControl pointing at this panel to each button's parent object;
		// these are the same parent objects GetFocusObjList puts in the focus order.
		m_BackButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_OKButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// This is the only assignment, so OnBackKey always behaves like the back button.
		m_isBackKey = true;
		// Runs while m_BarList is still empty, so focus starts with only the buttons and
		// description parts; Init later replaces the parts through SetParts.
		SetFocus();
	}
	private void SetText()
	{
		m_OKButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.ETERNAL_LOVE_OK);
		m_BackButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.ETERNAL_LOVE_INVIDIUAL_RETURN);
		m_MsgLabel.text = StringTable.GetStringTable (StringTable.TableData.SUCCESS_MAX_LEVEL_DESCRIPTION);
		m_LeftMessageLabel.text = StringTable.GetStringTable (StringTable.TableData.BUTTON_INPUT_NOT_SELECTED);
	}
	public static EquipEvolutionMatSelectMenu Create()
	{
		var panel = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwm<System.String>(965485754u)).GetComponent<EquipEvolutionMatSelectMenu>();
		return panel;
	}
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="nowSelectItem">現在選択中のアイテム</param>
	public void Init(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo,bool isHaveSuccessItem,ClientRecipesElement ele,InventoryListResponsePacket.Bag nowSelectItem,int material_index , int select_index)
	{
		m_select_index = select_index;
		// The title shows a 1-based number, e.g. select_index 0 shows 1.
		m_LeftTitleLabel.text = string.Format (StringTable.GetStringTable (StringTable.TableData.EQUIP_EVOLVE_MAT_LIST), (select_index + 1));
		m_ClientRecipe = ele;
		m_NowSelectItem = nowSelectItem;
		m_EvoInfo = evoInfo;
		m_isHaveSuccessItem = isHaveSuccessItem;
		m_material_index = material_index;
		m_DispItemList.Clear();
		// Returning here also skips CreateBar, so bars and focus from any earlier call are not
		// rebuilt.
		if (m_material_index >= m_ClientRecipe.createMaterialInfos.Length)
		{
			return;
		}
		ItemElement material = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_ClientRecipe.createMaterialInfos [m_material_index].item_no);
		// Skips recipe entries whose item_no has no item data; the advanced index stays in
		// m_material_index, so ClickOKButton continues from the slot actually shown.
		while (material == null) {
			//入ってないときは次へ
			m_material_index++;
			if (m_material_index >= m_ClientRecipe.createMaterialInfos.Length)
			{return;}
			material = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_ClientRecipe.createMaterialInfos [m_material_index].item_no);
		}
		if (!material.isWeapon && !material.isArmor && !material.isAccessory) {
			return; //装備以外対応不可
		}
		// Minimum upgrade count a candidate must have, e.g. level 3 accepts an item with
		// inUpgradeCount 5 but not one with 2.
		var item_level = ele.createMaterialInfos [m_material_index].item_level;
		var category_list = _manager.ItemList;

		// Only the first two category lists of the manager's item list are scanned.
		for (int i = 0; i < 2; i++) {
			foreach (var item in category_list[i]) {
				ItemElement item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find (item.itemNo);
				if (item.arousal_count.HasValue && item.arousal_count.Value > 0)
					continue; //覚醒済は除外
				if (item.monster_type != 0)
					continue; //モンスター覚醒は除外

				// An item qualifies when any entry here has the same itemNo and passes the checks
				// below.
				var addWeapons = SelectedAdditionalWeaponItems [select_index];
				for (int k = 0; k < addWeapons.Count; k++) {
					// With the flag set, items picked in earlier steps of this pass are skipped,
					// since break leaves the entry loop before anything is added.
					if (IsWeaponMaterialDeplicate && selectedItemUniqueId.Count > 0 && selectedItemUniqueId.Contains (item.itemUniqueNo))
						break; //武器同士での重複を除外

					var addWeapon = addWeapons [k];
					if (addWeapon.itemNo != item.itemNo)
						continue;
					if (m_NowSelectItem.itemUniqueNo == item.itemUniqueNo)
						continue; //現在の素材選択している装備は除外

					// Only item kinds 2 and 3 have upgrade info looked up, so items of any other
					// kind are never listed.
					if (item_element.itemKind == 2) {
						var wi = _manager.GetWeaponInfo(item.itemUniqueNo);
						if (wi != null && item_level <= wi.inUpgradeCount){
							// break keeps an item from being added twice when several entries
							// share its itemNo.
							m_DispItemList.Add(item);
							break;
						}
					} else if (item_element.itemKind == 3) {
						var ci = _manager.GetClothInfo(item.itemUniqueNo);
						if (ci != null && item_level <= ci.inUpgradeCount){
							m_DispItemList.Add(item);
							break;
						}
					}
				}
			}
		}
		if (m_DispItemList.Count != 0) {
			// Sorts ascending by itemNo; List.Sort is not stable, so items with equal itemNo keep
			// no set order.
			m_DispItemList.Sort((InventoryListResponsePacket.Bag a, InventoryListResponsePacket.Bag b) =>
				{
					return a.itemNo - b.itemNo;
				});
		}

		CreateBar();
		m_FocusCom.SetParts(GetFocusObjList(), true);	
	}



	/// <summary>
	/// 表示するバーの作成
	/// </summary>
	private void CreateBar()
	{
		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();

		// The first callback fills each bar by index, and the second receives the finished bar
		// list.
		m_ScrollBarPanel.CreateAndSetBar<ItemBarBase>(
			(ItemBarBase bar, int idx) =>
			{
				bar.SetItem(m_DispItemList[idx]);
				var item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_DispItemList [idx].itemNo);

				if(item_element.itemKind == 2){
					var weapon = _manager.GetWeaponInfo(m_DispItemList[idx].itemUniqueNo);
					bar.SetWeaponUniqueInfo(m_DispItemList[idx],weapon);
				}
				else if (item_element.itemKind == 3){
					var cloth = _manager.GetClothInfo (m_DispItemList [idx].itemUniqueNo);
					bar.SetClothUniqueInfo(m_DispItemList[idx],cloth);
				}

				// Items the manager reports as equipped get their mark shown.
				if (_manager.CheckEquipItem(m_DispItemList[idx].itemUniqueNo)) {
					bar.Emark.enabled = true;
				}
			},
			(List<ItemBarBase> list) =>
			{
				m_BarList = list;
			},
			m_DispItemList.Count,Module.gwo<System.String>(483838319u), this);

		// With no bars there is nothing to select, so the selection and description are left unset.
		if (m_BarList.Count == 0)
		{
			m_NowSelectBar = null;
			return;
		}
		// The first bar is selected by default, so OK works without a click.
		m_NowSelectBar = m_BarList[0];
		m_BarList[0].ChangeSelectColor();
		SetItemInfo();
	}

	/// <summary>
	/// Routes clicks by the clicked object's name to the back, OK or item-bar handler.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if (component != null)
		{
			string name = component.name;
			if (name == Module.gwn<System.String>(677086669u))
			{
				ClickBackButton();
			}
			else if (name == Module.gwn<System.String>(2039259923u))
			{
				ClickOKButton();
			}
			else if (name == Module.gwo<System.String>(1239098009u))
			{
				ClickItemBar(component);
			}
		}
	}
	public override void OnBackKey()
	{
		if(m_isBackKey == true){ClickBackButton();}
	}
	private void ClickBackButton()
	{
		_manager.ChangeMainMenu ();
	}
	private void ClickOKButton()
	{
		// With no bars listed, OK does nothing.
		if (m_NowSelectBar == null) return;
		_manager.AddEquipMaterialItem(m_NowSelectBar.ItemInfo,m_select_index);
		if (IsWeaponMaterialDeplicate) {
			selectedItemUniqueId.Add (m_NowSelectBar.ItemInfo.itemUniqueNo);
		}
		// Moves past the slot just filled before searching for the next one.
		m_material_index++;

		while (m_material_index < m_ClientRecipe.createMaterialInfos.Length) {
			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find (m_ClientRecipe.createMaterialInfos [m_material_index].item_no);
			// This test differs from Init's: it takes weapons, or armor that is not also an
			// accessory, so accessory-only slots are passed over here.
			if (element != null && (element.isWeapon || (element.isArmor && !element.isAccessory))) {
				//次の装備素材を表示する
				Init(m_EvoInfo,m_isHaveSuccessItem,m_ClientRecipe,m_NowSelectItem,m_material_index,m_select_index + 1);
				return;
			}
			m_material_index++;
		}

		List<InventoryListResponsePacket.Bag> eleList = null;
		// With at most one list, that list is passed on directly rather than copied.
		if (SelectedAdditionalWeaponItems.Count <= 1) {
			eleList = SelectedAdditionalWeaponItems [m_select_index];
		} else {
			eleList = new List<InventoryListResponsePacket.Bag>();
			// Merges every slot's list into one, dropping repeats found by the list's Contains.
			for (int eq_i = 0; eq_i < SelectedAdditionalWeaponItems.Count; eq_i++) {
				for (int item_i = 0; item_i < SelectedAdditionalWeaponItems [eq_i].Count; item_i++) {
					var temp_item = SelectedAdditionalWeaponItems [eq_i] [item_i];
					//選択した追加進化武器素材同士で重複があった場合
					if (eleList.Contains (temp_item) == true) {
						continue;
					}
					eleList.Add (temp_item);
				}
			}
		}
		selectedItemUniqueId.Clear ();
		// A held success item leads to its own screen; otherwise the merged list goes to the
		// confirm screen.
		if (m_isHaveSuccessItem) {
			_manager.ChangeSuccessItemMenu (m_EvoInfo);//成功アイテムの画面へ
		} else {
			_manager.ChangeMatEquipItemConfirmMenu (m_EvoInfo, false, eleList); //ガチャ確認画面へ
		}
	}
	/// <summary>
	/// バーが押されたとき
	/// </summary>
	/// <param name="selBar">押されたバー</param>
	void ClickItemBar(GameObject selBar)
	{
		ItemBarBase bar = selBar.GetComponent<ItemBarBase>();
		// The clicked bar is highlighted first, and the previous one is reset only when it
		// differs, so clicking the current bar again does not reload its description.
		bar.ChangeSelectColor();
		if (m_NowSelectBar != bar)
		{
			m_NowSelectBar.ChangeNormalColor();
			m_NowSelectBar = bar;
			SetItemInfo();
		}
	}
	/// <summary>
	/// 現在選択されているアイテムの説明
	/// </summary>
	private void SetItemInfo()
	{
		// The description loads in a coroutine, and the callback reads m_NowSelectBar when it
		// runs, not when it started.
		StartCoroutine(ItemDescription.SetDescription(m_NowSelectBar.ItemInfo
			, 0, (ItemDescription.ItemDescInfo descInfo) =>
			{
				ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_NowSelectBar.ItemInfo.itemNo);
				m_RightTitleLabel.text = element.jpName;
				m_DispItemBar.SetItemDescInfo(descInfo, element);
				m_ItemDesc.DescText = descInfo.desc;
			}));
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.CATEGORY, gameObject);
	}

	/// <summary>
	/// Builds the focus order: item bars, back button, description parts, then the OK button; Awake
	/// and Init both use it.
	/// </summary>
	List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		//アイテム選択リスト
		foreach (var bar in m_BarList)
		{
			focusObjList.Add(bar.gameObject);
		}
		//戻る・決定
		focusObjList.Add(m_BackButtonLabel.transform.parent.gameObject);
		//アイテムの説明
		focusObjList.AddRange(m_ItemDesc.GetFocusObjList());
		focusObjList.Add(m_OKButtonLabel.transform.parent.gameObject);

		return focusObjList;
	}
}
