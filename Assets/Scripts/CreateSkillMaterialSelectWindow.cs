/*
 * Lets the player pick which inventory items fill the selectable material slots of a creation
 * recipe, then sends the creation request to the server. SetInfo puts the selectable materials
 * first, records each material's original-to-sorted position in SortedIndexDict, builds one bar
 * per material and gathers candidate weapon or armor arrays for the selectable slots. SelectExec
 * shows one slot's candidates in the companion MaterialSelectItemBagWindow, and MaterialSet stores
 * a chosen unique ID in SelectItemIdArray. On Yes, every slot must be filled; the choices are
 * written back into the shared MaterialItemize list, confirmed, and ItemCreateExec submits the
 * used IDs. Create wires the result callback and calls SetInfo, which relies on the collections
 * and bag window that Awake sets up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SelectType = MaterialSelectItemBagWindow.SelectType;

public class CreateSkillMaterialSelectWindow : UiPanelControl
{

	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel YesLabel;

	[SerializeField]
	private UILabel NoLabel;

	[SerializeField]
	private UILabel NeedMaterialTextLabel;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIDraggablePanel parentDraggablePanel;

	[SerializeField]
	private UILabel ProductItemLabel;

	[SerializeField]
	private UILabel ProbabilityLabel;

	[SerializeField]
	private UILabel ProductItemTextLabel;

	[SerializeField]
	private UILabel ProbabilityTextLabel;

	[SerializeField]
	private GameObject ProductDetailWindow;

	/// <summary>
	/// Holds selectable bars first, then fixed bars, so an index into materials is also an index
	/// into barList.
	/// </summary>
	private List<CreateMaterialBar> barList;

	private readonly string SELECT_METHOD_NAME = "SelectExec";

	private readonly float WINDOW_HALF_SIZE = 200f;

	/// <summary>
	/// One chosen unique ID per selectable slot; 0 or less means nothing is chosen yet, and the Yes
	/// button refuses to proceed until every entry is above 0.
	/// </summary>
	private long[] SelectItemIdArray;

	private GameObject MaterialBarPrefab;

	private CreateItemDetailWindow.MaterialItemize[] materials;

	private ClientRecipesElement m_recipe;

	private ItemElement[] productItems;

	private List<CreateItemDetailWindow.MaterialItemize> MaterialItemizeList;

	/// <summary>
	/// Maps a material's original index in MaterialItemizeList to its position in materials after
	/// selectable entries are moved to the front.
	/// </summary>
	private CompactDictionary<int, int> SortedIndexDict;

	/// <summary>
	/// One candidate array per selectable kind-2 material, appended in bar order; GetInfoCount
	/// turns a material index into an index here.
	/// </summary>
	private List<CreateMaterialSelectWindow.WeaponItemInfo[]> WeaponItemInfoArrays;

	private List<CreateMaterialSelectWindow.ArmorItemInfo[]> ArmorItemInfoArrays;

	/// <summary>
	/// True marks a material whose item the player picks; false marks a material with a preset
	/// item.
	/// </summary>
	private bool[] changeItemFlags;

	/// <summary>
	/// Set while ItemCreateExec runs so OnBackKey cannot close the window during the server call.
	/// </summary>
	private bool isBackKey;

	private MaterialSelectItemBagWindow selectBagWindow;

	private System.Action<GameConstants.WindowResult> result;

	private UIFocusableComponent m_FocusCom;

	public static CreateSkillMaterialSelectWindow Create(System.Action<GameConstants.WindowResult> res, ClientRecipesElement recipeEle, List<CreateItemDetailWindow.MaterialItemize> materialItemize, ItemElement[] productItems, bool[] flags)
	{
		// The new panel's Awake allocates the lists and the bag window before SetInfo fills them.
		CreateSkillMaterialSelectWindow createSkillMaterialSelectWindow = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CreateSkillMaterialSelectWindow").GetComponent<CreateSkillMaterialSelectWindow>();
		createSkillMaterialSelectWindow.result = res;
		createSkillMaterialSelectWindow.SetInfo(recipeEle, materialItemize, productItems, flags);
		return createSkillMaterialSelectWindow;
	}

	protected override void Awake()
	{
		base.Awake();
		barList = new List<CreateMaterialBar>();
		WeaponItemInfoArrays = new List<CreateMaterialSelectWindow.WeaponItemInfo[]>();
		ArmorItemInfoArrays = new List<CreateMaterialSelectWindow.ArmorItemInfo[]>();
		SortedIndexDict = new CompactDictionary<int, int>();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_032);
		YesLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_029);
		NoLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_030);
		ProductItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_044);
		ProbabilityTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_045);
		NeedMaterialTextLabel.text = StringTable.GetStringTable(StringTable.TableData.CRE_022);
		MaterialBarPrefab = (GameObject)Resources.Load("UI/SkillMaterialBar");
		// The bag window must exist before SetFocus, which adds its focus objects; at this point
		// barList is still empty, so UpdateFocus later adds the bars.
		selectBagWindow = MaterialSelectItemBagWindow.Create(this);
		MaterialItemizeList = new List<CreateItemDetailWindow.MaterialItemize>();
		SetFocus();
	}

	/// <summary>
	/// For a selectable entry, subtracts the fixed entries before it, giving its position among
	/// selectable ones; for a fixed entry, adds the selectable entries at or after it, giving its
	/// position after all selectable ones. Example: flags [false, true, true] gives 0 -&gt; 2, 1
	/// -&gt; 0, 2 -&gt; 1, matching the order m1, m2, m0. flags must be at least as long as
	/// MaterialItemizeList.
	/// </summary>
	private int GetMaterialDataAfterIndex(int in_index, bool[] flags)
	{
		int sortedIndex = in_index;
		if (flags[in_index])
		{
			for (int i = 0; i < MaterialItemizeList.Count; i++)
			{
				if (!flags[i] && in_index > i)
				{
					sortedIndex--;
				}
			}
		}
		else
		{
			for (int j = in_index; j < MaterialItemizeList.Count; j++)
			{
				if (flags[j])
				{
					sortedIndex++;
				}
			}
		}
		return sortedIndex;
	}

	public void SetInfo(ClientRecipesElement recipe, List<CreateItemDetailWindow.MaterialItemize> materialItemize, ItemElement[] in_productItems, bool[] flags)
	{
		// The product labels are cleared before SetProductLabels appends to them, so a repeated
		// call starts from empty text.
		m_recipe = recipe;
		productItems = in_productItems;
		ProductItemLabel.text = string.Empty;
		ProbabilityLabel.text = string.Empty;
		SetProductLabels();
		MaterialItemizeList = materialItemize;
		changeItemFlags = flags;
		List<long> fixedUniqueIDs = new List<long>();
		List<CreateItemDetailWindow.MaterialItemize> sortedMaterials = new List<CreateItemDetailWindow.MaterialItemize>();
		List<CreateItemDetailWindow.MaterialItemize> fixedMaterials = new List<CreateItemDetailWindow.MaterialItemize>();
		// changeItemFlags and MaterialItemizeList are indexed together here, so they must have the
		// same length.
		for (int i = 0; i < changeItemFlags.Length; i++)
		{
			if (changeItemFlags[i])
			{
				sortedMaterials.Add(MaterialItemizeList[i]);
			}
			else
			{
				fixedMaterials.Add(MaterialItemizeList[i]);
				// Fixed materials carry their single preset item, so only its unique ID is kept.
				// It lines up with materials[j] through j - selectableCount, because fixedUniqueIDs holds
				// the unflagged entries in the same order as fixedMaterials.
				fixedUniqueIDs.Add(MaterialItemizeList[i].materialInfos[0].uniqueID);
			}
			SortedIndexDict.Add(i, GetMaterialDataAfterIndex(i, changeItemFlags));
		}
		int selectableCount = sortedMaterials.Count;
		sortedMaterials.AddRange(fixedMaterials);
		materials = sortedMaterials.ToArray();
		sortedMaterials.Clear();
		fixedMaterials.Clear();
		// Only the selectable materials get a slot, so indices 0..selectableCount-1 of materials line up with
		// SelectItemIdArray and with the bar indices passed to CreateMaterialBar.
		SelectItemIdArray = new long[selectableCount];
		for (int j = 0; j < materials.Length; j++)
		{
			if (j >= selectableCount)
			{
				CreateNonSelectMaterialBar(materials[j].materialItemElement, materials[j].allNum, fixedUniqueIDs[j - selectableCount]);
				continue;
			}
			// Selectable bars get their materials index, which is also their SelectItemIdArray
			// slot.
			CreateMaterialBar(materials[j].materialItemElement, j);
		}
		Grid.Reposition();
		// Opens the first material's candidates and refreshes bar colors and focus.
		SelectExec(0);
	}

	private void SetProductLabels()
	{
		// Expects m_recipe.createProductInfos to have at least as many entries as productItems, in
		// the same order.
		for (int i = 0; i < productItems.Length; i++)
		{
			Vector2 vector = ProductItemLabel.relativeSize;
			int linesBefore = Mathf.FloorToInt(vector.y);
			ClientRecipesElement.CreateProductInfo createProductInfo = m_recipe.createProductInfos[i];
			UILabel productItemLabel = ProductItemLabel;
			string productText = productItemLabel.text;
			// Equal bounds print one number, for example 3; otherwise the range prints as 1~3.
			string amountText = ((createProductInfo.min_num == createProductInfo.max_num) ? createProductInfo.min_num.ToString() : (createProductInfo.min_num + "~" + createProductInfo.max_num));
			productItemLabel.text = productText + productItems[i].jpName + " × " + amountText + "\n";
			UILabel probabilityLabel = ProbabilityLabel;
			probabilityLabel.text = probabilityLabel.text + createProductInfo.probability + "%\n";
			vector = ProductItemLabel.relativeSize;
			// relativeSize.y is read before and after appending, and the difference gives how many
			// lines the product entry took after wrapping.
			int addedLines = Mathf.FloorToInt(vector.y) - linesBefore;
			if (addedLines < 2)
			{
				continue;
			}
			// Pads the probability label with one newline per extra wrapped line, so each
			// probability stays on the same row as its product; for example, 3 added lines give 2
			// extra newlines.
			for (int j = 0; j < addedLines - 1; j++)
			{
				probabilityLabel.text = probabilityLabel.text + "\n";
			}
		}
		Vector2 labelSize = ProductItemLabel.relativeSize;
		// Converts the label's height into the same scale as the detail window; the collider is
		// only enabled when the text nearly fills or overflows that window, with a 10-unit margin.
		float y = labelSize.y * ProductItemLabel.transform.localScale.y;
		if (y > ProductDetailWindow.transform.localScale.y - 10f)
		{
			ProductDetailWindow.GetComponent<Collider>().enabled = true;
		}
		else
		{
			ProductDetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	private void CreateMaterialBar(ItemElement ele, int index)
	{
		GameObject barObject = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);
		if (barObject != null)
		{
			CreateMaterialBar materialBar = barObject.GetComponent<CreateMaterialBar>();
			UIDragPanelContents dragContents = barObject.AddComponent<UIDragPanelContents>();
			dragContents.draggablePanel = parentDraggablePanel;
			// Hands the bar this window and the name of SelectExec, along with its slot index.
			materialBar.SetInfo(base.gameObject, SELECT_METHOD_NAME, StringTable.GetStringTable(StringTable.TableData.CRE_033), ele, index, WINDOW_HALF_SIZE);
			barList.Add(materialBar);
			MaterialInfoCreate(ele, materialBar, index);
		}
	}

	private void CreateNonSelectMaterialBar(ItemElement ele, int haveItemNum, long uniqueID)
	{
		GameObject barObject = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);
		if (barObject != null)
		{
			CreateMaterialBar materialBar = barObject.GetComponent<CreateMaterialBar>();
			// Looks the recipe entry up by item number and falls back to 1 when no entry matches.
			int materialNeedCount = GetMaterialNeedCount(ele);
			InventoryListResponsePacket.Bag? itemInfo = CreateWindowManager.m_inst.GetItemInfo(uniqueID);
			// Released is true only when the bag entry exists and either names a character for
			// equip-level unlock or is enhanced.
			bool isReleased = ((itemInfo.HasValue && (CommonUtil.GetUnlockEquipLvItemCharaName(itemInfo.Value) != string.Empty || CommonUtil.GetItemTypeEnhanced(itemInfo.Value))) ? true : false);
			if (ele.itemKind == 3 && itemInfo.HasValue)
			{
				CreateMaterialSelectWindow.WeaponItemInfo weaponInfo = default(CreateMaterialSelectWindow.WeaponItemInfo);
				weaponInfo.bag = itemInfo.Value;
				weaponInfo.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(uniqueID);
				materialBar.SetWeaponInfo(weaponInfo, ele, haveItemNum);
			}
			else if (ele.itemKind == 2 && itemInfo.HasValue)
			{
				CreateMaterialSelectWindow.ArmorItemInfo armorInfo = new CreateMaterialSelectWindow.ArmorItemInfo();
				armorInfo.bag = itemInfo.Value;
				armorInfo.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(uniqueID);
				materialBar.SetArmorInfo(armorInfo, ele, haveItemNum);
			}
			// Index -1 marks the bar as outside SelectItemIdArray.
			materialBar.SetInfo(base.gameObject, SELECT_METHOD_NAME, ele, -1, materialNeedCount, haveItemNum, WINDOW_HALF_SIZE, isReleased);
			UIDragPanelContents dragContents = barObject.AddComponent<UIDragPanelContents>();
			dragContents.draggablePanel = parentDraggablePanel;
			barList.Add(materialBar);
		}
	}

	private void MaterialInfoCreate(ItemElement material, CreateMaterialBar bar, int index)
	{
		bool garageInclude = CreateWindowManager.m_inst.createType != CreateWindowManager.CreateType.SKILL;
		// Finds the original index whose sorted position equals this bar index, because
		// m_recipe.createMaterialInfos follows the original material order; with no match,
		// FirstOrDefault yields key 0.
		KeyValuePair<int, int> keyValuePair = SortedIndexDict.FirstOrDefault((KeyValuePair<int, int> x) => x.Value == index);
		int key = keyValuePair.Key;
		// Garage items are included unless the creation type is SKILL.
		InventoryListResponsePacket.Bag[] materialItems = CreateWindowManager.m_inst.GetMaterialItems(material.itemNo, m_recipe.createMaterialInfos[key].item_level, garageInclude, false);
		if (material.itemKind == 2)
		{
			List<CreateMaterialSelectWindow.WeaponItemInfo> weaponInfos = new List<CreateMaterialSelectWindow.WeaponItemInfo>();
			for (int i = 0; i < materialItems.Length; i++)
			{
				InventoryListResponsePacket.Bag bag = materialItems[i];
				// Items already assigned to any material in MaterialItemizeList are left out of
				// the candidates, so one item cannot fill two slots.
				if (!IsUsedMaterialItem(bag.itemUniqueNo))
				{
					CreateMaterialSelectWindow.WeaponItemInfo weaponInfo = default(CreateMaterialSelectWindow.WeaponItemInfo);
					weaponInfo.bag = bag;
					weaponInfo.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(bag.itemUniqueNo);
					weaponInfos.Add(weaponInfo);
				}
			}
			WeaponItemInfoArrays.Add(weaponInfos.ToArray());
		}
		else if (material.itemKind == 3)
		{
			List<CreateMaterialSelectWindow.ArmorItemInfo> armorInfos = new List<CreateMaterialSelectWindow.ArmorItemInfo>();
			for (int j = 0; j < materialItems.Length; j++)
			{
				InventoryListResponsePacket.Bag bag = materialItems[j];
				if (!IsUsedMaterialItem(bag.itemUniqueNo))
				{
					CreateMaterialSelectWindow.ArmorItemInfo armorInfo = new CreateMaterialSelectWindow.ArmorItemInfo();
					armorInfo.bag = bag;
					armorInfo.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(bag.itemUniqueNo);
					armorInfos.Add(armorInfo);
				}
			}
			ArmorItemInfoArrays.Add(armorInfos.ToArray());
		}
		else
		{
			// Materials of other kinds add no candidate array, so GetInfoCount does not count
			// them.
			SelectItemIdArray[index] = 0L;
		}
	}

	private bool IsUsedMaterialItem(long itemUniqueNo)
	{
		// Stops at the first entry that reports the ID as used.
		foreach (CreateItemDetailWindow.MaterialItemize item in MaterialItemizeList)
		{
			if (item.IsUsed(itemUniqueNo))
			{
				return true;
			}
		}
		return false;
	}

	public Coroutine WeaponUniqueInfoGet(System.Action<ItemInfoWeaponResponsePacket> res, long uniqueID)
	{
		// The coroutine runs on this component, so it stops when this window is destroyed, and the
		// response is forwarded unchanged to res.
		return StartCoroutine(CreateWindowManager.weaponUniqueInfoGet(delegate(ItemInfoWeaponResponsePacket in_res)
		{
			res(in_res);
		}, uniqueID));
	}

	private Coroutine ArmorUniqueInfoGet(System.Action<ItemInfoClothingResponsePacket> res, long uniqueID)
	{
		return StartCoroutine(CreateWindowManager.armorUniqueInfoGet(delegate(ItemInfoClothingResponsePacket in_res)
		{
			res(in_res);
		}, uniqueID));
	}

	public void SelectExec(int in_no)
	{
		// Kind 3 opens the armor candidates; every other kind opens the weapon candidates.
		ItemElement material = materials[in_no].materialItemElement;
		if (material.itemKind == 3)
		{
			int armorIndex = GetInfoCount(in_no, MaterialSelectItemBagWindow.SelectType.Armor);
			selectBagWindow.SetInfo(ArmorItemInfoArrays[armorIndex], in_no, SelectItemIdArray);
		}
		else
		{
			int weaponIndex = GetInfoCount(in_no, MaterialSelectItemBagWindow.SelectType.Weapon);
			selectBagWindow.SetInfo(WeaponItemInfoArrays[weaponIndex], in_no, SelectItemIdArray);
		}
		// Every bar is given the selected index so it can set its own background color.
		foreach (CreateMaterialBar bar in barList)
		{
			bar.BackColorCheck(in_no);
		}
		UpdateFocus();
	}

	/// <summary>
	/// Counts the materials before materialIndex of the requested kind, which equals the position
	/// of this slot's array in the candidate list. Example: kinds [2, 3, 2] give index 1 for
	/// material 2 with Weapon.
	/// </summary>
	private int GetInfoCount(int materialIndex, SelectType type)
	{
		int kindIndex = 0;
		for (int i = 0; i < materials.Length; i++)
		{
			if (i >= materialIndex)
			{
				break;
			}
			if (type == SelectType.Weapon)
			{
				// Kind 2 is weapon and kind 3 is armor, as MaterialInfoCreate fills the candidate
				// arrays.
				if (materials[i].materialItemElement.itemKind == 2)
				{
					kindIndex++;
				}
			}
			else if (materials[i].materialItemElement.itemKind == 3)
			{
				kindIndex++;
			}
		}
		return kindIndex;
	}

	public void MaterialSet(int materialIndex, long selectUniqueID, SelectType type)
	{
		// materialIndex is both the SelectItemIdArray slot and the barList index, because
		// selectable bars were created first in materials order.
		SelectItemIdArray[materialIndex] = selectUniqueID;
		CreateMaterialBar createMaterialBar = barList[materialIndex];
		if (type == SelectType.Weapon)
		{
			CreateMaterialSelectWindow.WeaponItemInfo? weaponInfo = GetWeaponInfo(WeaponItemInfoArrays[GetInfoCount(materialIndex, type)], selectUniqueID);
			// If the ID is not among the slot's candidates, the bar keeps its previous display,
			// but the ID is still stored.
			if (weaponInfo.HasValue)
			{
				createMaterialBar.SetWeaponInfo(weaponInfo.Value, materials[materialIndex].materialItemElement, WeaponItemInfoArrays[0].Length);
			}
		}
		else
		{
			CreateMaterialSelectWindow.ArmorItemInfo? armorInfo = GetArmorInfo(ArmorItemInfoArrays[GetInfoCount(materialIndex, type)], selectUniqueID);
			if (armorInfo.HasValue)
			{
				createMaterialBar.SetArmorInfo(armorInfo.Value, materials[materialIndex].materialItemElement, ArmorItemInfoArrays[0].Length);
			}
		}
		// Re-runs SelectExec so the bag window, bar colors and focus reflect the new choice.
		SelectExec(materialIndex);
	}

	private CreateMaterialSelectWindow.WeaponItemInfo? GetWeaponInfo(CreateMaterialSelectWindow.WeaponItemInfo[] infos, long uniqueID)
	{
		CreateMaterialSelectWindow.WeaponItemInfo weaponItemInfo = default(CreateMaterialSelectWindow.WeaponItemInfo);
		// Linear search by unique ID; it returns null when no candidate matches.
		for (int i = 0; i < infos.Length; i++)
		{
			weaponItemInfo = infos[i];
			if (weaponItemInfo.bag.itemUniqueNo == uniqueID)
			{
				return weaponItemInfo;
			}
		}
		return null;
	}

	private CreateMaterialSelectWindow.ArmorItemInfo? GetArmorInfo(CreateMaterialSelectWindow.ArmorItemInfo[] infos, long uniqueID)
	{
		CreateMaterialSelectWindow.ArmorItemInfo armorItemInfo = default(CreateMaterialSelectWindow.ArmorItemInfo);
		for (int i = 0; i < infos.Length; i++)
		{
			armorItemInfo = infos[i];
			if (armorItemInfo.bag.itemUniqueNo == uniqueID)
			{
				return armorItemInfo;
			}
		}
		return null;
	}

	private int GetMaterialNeedCount(ItemElement ele)
	{
		ClientRecipesElement.CreateMaterialInfo createMaterialInfo = default(ClientRecipesElement.CreateMaterialInfo);
		ClientRecipesElement.CreateMaterialInfo[] createMaterialInfos = m_recipe.createMaterialInfos;
		for (int i = 0; i < createMaterialInfos.Length; i++)
		{
			createMaterialInfo = createMaterialInfos[i];
			if (createMaterialInfo.item_no == ele.itemNo)
			{
				return createMaterialInfo.need_count;
			}
		}
		return 1;
	}

	private void SetRecipeMaterialItemize()
	{
		for (int i = 0; i < MaterialItemizeList.Count; i++)
		{
			// Only single-item entries of kinds 2, 3, 6 and 7 are overwritten; the Count check
			// means exactly one info.
			if (MaterialItemizeList[i].materialItemElement.itemKind == 2 || MaterialItemizeList[i].materialItemElement.itemKind == 3 || MaterialItemizeList[i].materialItemElement.itemKind == 6 || MaterialItemizeList[i].materialItemElement.itemKind == 7)
			{
				if (MaterialItemizeList[i].materialInfos.Count > 0 && MaterialItemizeList[i].materialInfos.Count <= 1)
				{
					int sortedIndex = SortedIndexDict[i];
					// Fixed materials map to sorted positions past the end of SelectItemIdArray,
					// so this check leaves their preset item alone.
					if (sortedIndex < SelectItemIdArray.Length)
					{
						// Writes the choice back into the shared MaterialItemize list with a count
						// of 1, which UsedMaterialID then reads.
						MaterialItemizeList[i].materialInfos[0] = new CreateItemDetailWindow.MaterialInfo(1, SelectItemIdArray[sortedIndex]);
					}
				}
			}
		}
	}

	private void WindowOnOff(bool enable)
	{
		// Only the children are toggled, so this component stays active and can switch them back
		// on.
		for (int i = 0; i < base.transform.childCount; i++)
		{
			GameObject child = base.transform.GetChild(i).gameObject;
			CommonUtilBase.SetActiveRecursively(child, enable);
		}
	}

	private long[] UsedMaterialID()
	{
		List<long> usedIDs = new List<long>();
		// Relies on MaterialItemizeList being in the same order as m_recipe.createMaterialInfos.
		for (int i = 0; i < MaterialItemizeList.Count; i++)
		{
			int coveredCount = 0;
			foreach (CreateItemDetailWindow.MaterialInfo materialInfo in MaterialItemizeList[i].materialInfos)
			{
				// Stops once the summed counts reach need_count. Example: need_count 3 and infos
				// with num 2, 2, 2 add the first two IDs, since the total goes 2 then 4.
				if (coveredCount >= m_recipe.createMaterialInfos[i].need_count)
				{
					break;
				}
				coveredCount += materialInfo.num;
				usedIDs.Add(materialInfo.uniqueID);
			}
		}
		return usedIDs.ToArray();
	}

	private IEnumerator ItemCreateExec()
	{
		isBackKey = true;
		CreationResponsePacket resPacket = null;
		long[] itemIDs = UsedMaterialID();
		// Waits for the creation request and captures the response packet in the callback.
		yield return CommonApi.CreationStart(delegate(CreationResponsePacket res)
		{
			resPacket = res;
		}, false, m_recipe.recipe_no, itemIDs);
		ServerApiResult apiResult = resPacket.result;
		// HeroSkillCreateMaterial and HeroSkillCreateExcess show the same CRE_043 dialog; other
		// failures show SYS_ERROR.
		if (apiResult == ServerApiResult.HeroSkillCreateMaterial)
		{
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.CRE_026), StringTable.GetStringTable(StringTable.TableData.CRE_043));
		}
		else if (apiResult == ServerApiResult.Success)
		{
			ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(resPacket.item_no);
			if (ele != null)
			{
				// On success, the created item's name is posted as a system chat message; an
				// unknown item number posts the generic error text instead.
				Chat.AddMessage("運営からのお知らせ", string.Format(StringTable.GetStringTable(StringTable.TableData.CRE_041), ele.jpName), ChatType.SYSTEM);
			}
			else
			{
				Chat.AddMessage("運営からのお知らせ", StringTable.GetStringTable(StringTable.TableData.SYS_ERROR), ChatType.SYSTEM);
			}
			List<long> shortCutIDs = new List<long>();
			foreach (CreateItemDetailWindow.MaterialItemize materialItemize in MaterialItemizeList)
			{
				// Only materials flagged with isShortCut 1 contribute IDs, and all of their infos
				// are sent for the shortcut update.
				if (materialItemize.materialItemElement.isShortCut != 1)
				{
					continue;
				}
				foreach (CreateItemDetailWindow.MaterialInfo materialInfo in materialItemize.materialInfos)
				{
					shortCutIDs.Add(materialInfo.uniqueID);
				}
			}
			if (shortCutIDs.Count > 0)
			{
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortCutIDs.ToArray());
			}
		}
		else if (apiResult == ServerApiResult.HeroSkillCreateExcess)
		{
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.CRE_026), StringTable.GetStringTable(StringTable.TableData.CRE_043));
		}
		else
		{
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.CRE_026), StringTable.GetStringTable(StringTable.TableData.SYS_ERROR));
		}
		isBackKey = false;
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		// Buttons are told apart by GameObject name, so renaming them in the prefab stops them
		// from responding.
		string name = component.name;
		bool yes_no_Flag;
		if (name == "YesButton")
		{
			long[] selectItemIds = SelectItemIdArray;
			for (int i = 0; i < selectItemIds.Length; i++)
			{
				if (selectItemIds[i] <= 0L)
				{
					yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.CRE_038), StringTable.GetStringTable(StringTable.TableData.CRE_039));
					yield break;
				}
			}
			// The choices are written into MaterialItemizeList before the confirmation dialog, so
			// they stay written even if the player declines.
			SetRecipeMaterialItemize();
			yes_no_Flag = false;
			yield return GuildManager.CreateYesNoWindowTask(delegate(bool yes)
			{
				yes_no_Flag = yes;
			}, StringTable.GetStringTable(StringTable.TableData.CRE_028), StringTable.GetStringTable(StringTable.TableData.CRE_037));
			if (yes_no_Flag)
			{
				// The result callback and destruction only happen after ItemCreateExec finishes,
				// whatever the server result.
				yield return ItemCreateExec();
				result(GameConstants.WindowResult.Yes);
				Object.Destroy(selectBagWindow.gameObject);
				Object.Destroy(base.gameObject);
			}
		}
		else if (name == "CancelButton")
		{
			result(GameConstants.WindowResult.Cancel);
			// The bag window is a separate object, so it is destroyed explicitly alongside this
			// one.
			Object.Destroy(selectBagWindow.gameObject);
			Object.Destroy(base.gameObject);
		}
	}

	public override void OnBackKey()
	{
		// Back is ignored while an overlay is open or while creation is running.
		if (!OverlayUiPanelControl.isExist)
		{
			if (!isBackKey)
			{
				result(GameConstants.WindowResult.Cancel);
				Object.Destroy(selectBagWindow.gameObject);
				Object.Destroy(base.gameObject);
			}
		}
	}

	/// <summary>
	/// Rebuilds the focus list so bars created after Awake and the bag window's current items
	/// become focusable.
	/// </summary>
	private void UpdateFocus()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(GetFocusObjList());
		focusObjs.AddRange(selectBagWindow.GetFocusObjList());
		m_FocusCom.SetParts(focusObjs, false);
	}

	private void SetFocus()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.AddRange(GetFocusObjList());
		focusObjs.AddRange(selectBagWindow.GetFocusObjList());
		// Focus order is the product detail window, each bar, Yes, No, then the bag window's
		// objects.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.Vertical, base.gameObject);
		// The cancel key moves focus to the No button instead of closing the window.
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(NoLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		// Uses the labels' parent objects as the focus targets for the Yes and No buttons.
		focusObjs.Add(ProductDetailWindow);
		using (List<CreateMaterialBar>.Enumerator enumerator = barList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				CreateMaterialBar current = enumerator.Current;
				focusObjs.Add(current.gameObject);
			}
		}
		focusObjs.Add(YesLabel.transform.parent.gameObject);
		focusObjs.Add(NoLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
