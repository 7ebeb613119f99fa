/*
 * Builds and fills a detail panel for one skill-creation recipe, showing its products with
 * probabilities and its needed materials against the amounts held. Create instantiates the panel
 * and links it to the selection window. The SetInfo coroutine then waits for CreateWindowManager
 * to finish loading, resets the panel and resolves the recipe's item entries. It writes the
 * product and material labels and counts held stock into MaterialItemizes. CreateCheckExec later
 * reads that list to reject the request or open a confirmation or weapon/armor reselection window,
 * and reports the outcome through its callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreateSkillItemDetailWindow : UiPanelControl
{
	/// <summary>作る製品種別</summary>
	[SerializeField] private UILabel TitleLabel;
	/// <summary>完成品ラベルのタイトル</summary>
	[SerializeField] private UILabel ProductItemLabel;
	/// <summary>確率</summary>
	[SerializeField] private UILabel ProbabilityLabel;
	/// <summary>完成品ラベルのタイトルのテキストラベル</summary>
	[SerializeField] private UILabel ProductItemTextLabel;
	/// <summary>確率のテキストラベル</summary>
	[SerializeField] private UILabel ProbabilityTextLabel;
	/// <summary>完成品詳細ボタンのラベル</summary>
	[SerializeField] private UILabel ProductDetailLabel;
	/// <summary>完成品詳細ボタンのオブジェクト</summary>
	[SerializeField] private GameObject ProductDetailWindow;
	/// <summary>作成必要素材ラベルのタイトル</summary>
	[SerializeField] private UILabel NeedMaterialLabel;
	/// <summary>素材数ラベルのタイトル</summary>
	[SerializeField] private UILabel NumMaterialLabel;
	/// <summary>作成必要素材ラベルのテキストラベル</summary>
	[SerializeField] private UILabel NeedMaterialTextLabel;
	/// <summary>素材数ラベルのテキストラベル</summary>
	[SerializeField] private UILabel NumMaterialTextLabel;
	/// <summary>素材詳細ボタンのオブジェクト</summary>
	[SerializeField] private GameObject MaterialDetailWindow;

	/// <summary>
	/// Recipe shown now; set by SetInfo and read by every later label, stock and check step.
	/// </summary>
	private ClientRecipesElement m_recipe;
	private ItemElement[] productItemElements;
    private ItemElement[] materials;
	/// <summary>
	/// One entry per material row, in the same order as materials, holding the bags chosen for that
	/// row and their total. It is cleared by InfoInit and rebuilt by SetMaterialLabels.
	/// </summary>
	private List<CreateItemDetailWindow.MaterialItemize> MaterialItemizes;
	private CreateItemSelectWindow selectWindow;

	/// <summary>
	/// Cap on a material row's counted total; MaterialInfoGet stops adding bags once a row reaches
	/// it.
	/// </summary>
	private readonly int MATERIAL_MAX_NUM = 999;
	private readonly float MATERIAL_LABEL_LENGTH_MAX = 300f;
	/// <summary>
	/// Stays true until any material row is short; reset to true by InfoInit and checked first by
	/// CreateCheckExec.
	/// </summary>
	private bool m_create_ok_Flag = true;

	protected override void Awake()
	{
		base.Awake();

		ProductItemTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2249);
		ProbabilityTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2250);
		NeedMaterialTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2227);
		NumMaterialTextLabel.text = StringTable.GetStringTable((StringTable.TableData)2228);
		ProductDetailLabel.text = StringTable.GetStringTable((StringTable.TableData)2252);
		// Created here so InfoInit can iterate it on the first SetInfo call.
		MaterialItemizes = new List<CreateItemDetailWindow.MaterialItemize>();
	}

    public static CreateSkillItemDetailWindow Create(CreateItemSelectWindow in_selectWindow)
	{
        // The prefab instance is fetched by path, and the caller's selection window is kept so
        // child windows can hide, restore or close it.
        CreateSkillItemDetailWindow o = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SkillCreateWindow/CreateSkillItemDetailWindow").GetComponent<CreateSkillItemDetailWindow>();

		o.selectWindow = in_selectWindow;

		return o;
	}

	public IEnumerator SetInfo(ClientRecipesElement in_recipeEle)
	{
		//次の情報の作業待ち
		while (!CreateWindowManager.m_inst.LoadEndFlag)
		{
			yield return null;
		}

		TitleLabel.text = in_recipeEle.recipe_name;

		//ラベル初期化（メニュー遷移画面からの再表示対策）
		InfoInit();
		// SetProductLabels appends with +=, so the text must start empty.
		ProductItemLabel.text = string.Empty;

		//選択しているスキルのレシピ情報
		m_recipe = in_recipeEle;

		//完成品と必要素材の数を数える
		int i;
		int materialsLen = 0;
		int productLen = 0;
		ClientRecipesElement.CreateProductInfo[] create_product_infos;
		ClientRecipesElement.CreateMaterialInfo[] create_material_infos;

		{
			create_product_infos = m_recipe.createProductInfos;
			for(i = 0; i < create_product_infos.Length; i++)
			{
				// Products with a non-positive item_no are skipped in the count but do not end the
				// scan.
				if(create_product_infos[i].item_no <= 0)
				{
					continue;
				}

				productLen++;
			}

			create_material_infos = m_recipe.createMaterialInfos;
			for(i = 0; i < create_material_infos.Length; i++)
			{
				// The material list is read as ending at its first empty slot. For example, a
				// need_count of 0 at index 2 gives materialsLen 2, even if later slots are filled.
				if(create_material_infos[i].need_count <= 0 || create_material_infos[i].item_no <= 0)
				{
					break;
				}

				materialsLen++;
			}
		}

		this.productItemElements = new ItemElement[productLen];
		for(i = 0; i < productLen; ++i)
		{
			// The array is filled from the first productLen recipe entries in order, not from the
			// entries the count above accepted.
			this.productItemElements[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(create_product_infos[i].item_no);
		}

		this.materials = new ItemElement[materialsLen];
		for(i = 0; i < materialsLen; ++i)
		{
			this.materials[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(create_material_infos[i].item_no);
		}

		//ラベルの初期化
		NeedMaterialLabel.text = StringTable.GetStringTable((StringTable.TableData)1141);
		// Both labels are built by appending, so they are emptied before SetProductLabels and
		// SetMaterialLabels run.
		NumMaterialLabel.text = string.Empty;
		ProbabilityLabel.text = string.Empty;

		//完成品ラベル文字列登録
		SetProductLabels();

		//作成必要素材ラベル文字列登録
		SetMaterialLabels();
		yield break;
	}

	private void InfoInit()
	{
		int i;

		//素材ラベル初期化
		NeedMaterialLabel.text = string.Empty;
		NumMaterialLabel.text = string.Empty;

		for (i = 0; i < MaterialItemizes.Count; i++)
		{
			MaterialItemizes[i].materialInfos.Clear();
			MaterialItemizes[i] = null;
		}

		m_create_ok_Flag = true;

		MaterialItemizes.Clear();
	}

	private void SetProductLabels()
	{
		int i;

		//追加前の行数
		int bounLineMax = 0;
		//追加した行数
		int footerbounLineLen;

		// Each pass measures the label height in lines before and after appending one product. The
		// probability column then gets one newline fewer than the lines that product added, so a
		// name that wraps to 3 lines adds 2 newlines after its percentage.
		for (i = 0; i < productItemElements.Length; ++i)
		{
			//追加前の行数取得
			{
				Vector2 itemSprite = ProductItemLabel.relativeSize;
				bounLineMax = Mathf.FloorToInt(itemSprite.y);
			}

			ClientRecipesElement.CreateProductInfo pinfos = m_recipe.createProductInfos[i];
			ItemElement pitemdatas = GlobalResources.GLOBAL_RESOURCES.itemData.find(pinfos.item_no);

			//最小数と最大数が同じなら一つだけ表示する
			string prodNumStr = pinfos.min_num == pinfos.max_num ? pinfos.min_num.ToString() : $"{pinfos.min_num}～ {pinfos.max_num}";
			//完成品ラベルに登録
			ProductItemLabel.text +=
				productItemElements[i].jpName + GetItemRankText(pitemdatas) + "　" + prodNumStr + "\n";

			ProbabilityLabel.text +=
				pinfos.probability + "%";

			//追加した行数取得
			{
				Vector2 itemSprite = ProductItemLabel.relativeSize;
				footerbounLineLen = Mathf.FloorToInt(itemSprite.y) - bounLineMax;
			}

			//確率欄寄せ
			for (int j = 0; j < footerbounLineLen - 1; ++j)
			{
				ProbabilityLabel.text += "\n";
			}
		}

		//完成品がラベル枠に収まらなければ詳細ボタンを有効にする
		{
			Vector2 itemSprite = ProductItemLabel.relativeSize;

			// The text height is scaled into the same units as the detail object's scale. If it
			// exceeds that height less 10, the button's collider is enabled so the full list can
			// be opened.
			float _itemLen = itemSprite.y * ProductItemLabel.transform.localScale.y;
			if (_itemLen > ProductDetailWindow.transform.localScale.y - 10f)
			{
				ProductDetailWindow.GetComponent<Collider>().enabled = true;
			}
			else
			{
				ProductDetailWindow.GetComponent<Collider>().enabled = false;
			}
		}
	}

	/// <summary>
	/// 素材ラベル登録（所持数が足りない素材は色を変え、作成不可にする）
	/// </summary>
	public void SetMaterialLabels()
	{
		int s;
		//追加前の行数
        int mat_bounLineMax = 0;
		//追加した行数
		int mat_bounLineLen = 0;

		// Precondition: MaterialItemizes must be empty here, because the entry added at the top of
		// each pass is then read by index s. SetInfo ensures this by calling InfoInit first.
		for (s = 0; s < materials.Length; ++s)
		{
			MaterialItemizes.Add(new CreateItemDetailWindow.MaterialItemize());

			//追加前の行数取得
			{
				Vector2 itemSprite = NeedMaterialLabel.relativeSize;
				mat_bounLineMax = Mathf.FloorToInt(itemSprite.y);
			}

			MaterialInfoGet(materials[s], s);

			//満たしているかで色を変える
			bool iscreate_ok = MaterialItemizes[s].allNum >= m_recipe.createMaterialInfos[s].need_count;
            NeedMaterialLabel.text += iscreate_ok ?
              "・[c][000000]" + materials[s].jpName + GetItemLevelText(materials[s], m_recipe.createMaterialInfos[s].item_level) + GetItemRankText(materials[s]) + "[-]×" + m_recipe.createMaterialInfos[s].need_count + "[-][/c]" :
              "・[c][FF0000]" + materials[s].jpName + GetItemLevelText(materials[s], m_recipe.createMaterialInfos[s].item_level) + GetItemRankText(materials[s]) + "[-]×" + m_recipe.createMaterialInfos[s].need_count + "[-][/c]";
			NumMaterialLabel.text +=
				(iscreate_ok ? (
					"[c][000000]" + MaterialItemizes[s].allNum + "[-][/c]"
				) : (
					"[c][FF0000]" + MaterialItemizes[s].allNum + "[-][/c]"
				));

			//一つでも足りなければ作成不可
			if (!iscreate_ok)
			{
				m_create_ok_Flag = false;
			}

			//追加した行数取得
			{
				Vector2 itemSprite = NeedMaterialLabel.relativeSize;
				// This works like the product column: the label's line growth, less one, becomes
				// padding newlines in the count column so each count stays level with its material
				// line.
				mat_bounLineLen = Mathf.FloorToInt(itemSprite.y) - mat_bounLineMax;
			}

			//折り返した分だけ素材数欄に改行追加
			for (int j = 0; j < mat_bounLineLen - 1; ++j)
			{
				NumMaterialLabel.text += "\n";
			}
		}

		//素材がラベル枠に収まらなければ詳細ボタンを有効にする
		{
			Vector2 mat_itemSprite = NeedMaterialLabel.relativeSize;

			float _matLen = mat_itemSprite.y * NeedMaterialLabel.transform.localScale.y;
			// As with products, the material detail collider is enabled only when the material
			// text is taller than its frame less 10.
			if (_matLen > MaterialDetailWindow.transform.localScale.y - 10f)
			{
				MaterialDetailWindow.GetComponent<Collider>().enabled = true;
			}
			else
			{
				MaterialDetailWindow.GetComponent<Collider>().enabled = false;
			}
		}
	}

	private string GetItemLevelText(ItemElement material, int minLevel)
	{
		// The level suffix appears only when the recipe sets a positive minimum level and the item
		// is of kind 2 or 3 or subkind 4 or 42.
		if(minLevel > 0)
		{
			if(material.itemKind == 2 || material.itemKind == 3 || material.itemsubKind == 4 || material.itemsubKind == 42)
			{
				return "Lv" + minLevel;
			}
		}

		return string.Empty;
	}

	private string GetItemRankText(ItemElement material)
	{
		// The same kinds and subkinds as GetItemLevelText get the rank prefix text plus the item's
		// itemLv.
		if(material.itemKind == 2 || material.itemKind == 3 || material.itemsubKind == 4 || material.itemsubKind == 42)
		{
			return StringTable.GetStringTable((StringTable.TableData)2273) + material.itemLv;
		}

		return string.Empty;
	}

	private void MaterialInfoGet(ItemElement ele, int materialIndex)
	{
		// Reads the held bags of this item at the recipe's required level and adds them to the row
		// at materialIndex until the 999 cap is reached.
		InventoryListResponsePacket.Bag[] bags = CreateWindowManager.m_inst.GetMaterialItems(ele.itemNo, m_recipe.createMaterialInfos[materialIndex].item_level, false, true);

		//同じアイテムの所持数を取得
		for (int j = 0; j < bags.Length; ++j)
		{
			//上限に達していたら、そこで終了
			if (MaterialItemizes[materialIndex].allNum >= MATERIAL_MAX_NUM)
			{
				break;
			}

			//武器と防具は他の素材欄で使っていない、強化数の低いものを使う
			if (ele.itemKind == 2 || ele.itemKind == 3)
			{
				// A weapon or armor bag already used by another row is skipped, so two rows never
				// use the same unique item.
				if (IsUsedMaterialItem(bags[j].itemUniqueNo))
				{
					continue;
				}

				// The current slot of bags is overwritten with the lowest-upgrade candidate that
				// no other row is using.
				bags[j] = GetMinLevelItem((byte)ele.itemKind, bags[j], bags);
			}

			int addCount = bags[j].itemCount;

			// Clamp the count so the running total stops at MATERIAL_MAX_NUM: with 990 already
			// counted and 20 in this bag, addCount becomes 20 - (990 + 20 - 999) = 9.
			if (MaterialItemizes[materialIndex].allNum + addCount > MATERIAL_MAX_NUM)
			{
				//現在の数から足して999を超えていたら、足りない数だけ足す
				addCount -= MaterialItemizes[materialIndex].allNum + addCount - MATERIAL_MAX_NUM;
			}

			CreateItemDetailWindow.MaterialInfo addMaterialInfo = new CreateItemDetailWindow.MaterialInfo(addCount, bags[j].itemUniqueNo);
			MaterialItemizes[materialIndex].materialInfos.Add(addMaterialInfo);
			MaterialItemizes[materialIndex].allNum += addCount;

			//武器と防具は一つだけ登録し、所持数を個数とする
			if (ele.itemKind == 2 || ele.itemKind == 3)
			{
				// For weapons and armor, only one bag is recorded, but the row total becomes the
				// number of bags found. With 3 matching swords the total is 3, even if another row
				// uses one of them.
				MaterialItemizes[materialIndex].allNum = bags.Length;
				break;
			}
		}

		// The item is stored even when no bag was added, because CreateCheckExec reads isEquipItem
		// from it.
		MaterialItemizes[materialIndex].materialItemElement = ele;
	}

	private void WindowOnOff(bool enable)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject;
			CommonUtilBase.SetActiveRecursively(child, enable);
		}
	}

	/// <summary>
	/// 武器防具の素材に選び直せるものがあるか
	/// </summary>
	/// <returns>True：選択できる素材がある False：ない</returns>
	private bool isMaterialSelect(out bool[] flags)
	{
		bool result = false;
		long[] OtherEquipIds = new long[materials.Length]; //各素材欄で使用予定の武器防具
		// Passed straight to GetMaterialItems; it is true whenever the manager's create type is
		// anything other than SKILL.
		bool isOtherCreate = CreateWindowManager.m_inst.createType != CreateWindowManager.CreateType.SKILL;
		flags = new bool[materials.Length];

		//各素材欄に強化数の最も低い武器防具を割り当てる
		for (int j = 0; j < materials.Length; ++j)
		{
			long useId = 0;

			if (materials[j].itemKind == 2)
			{
				InventoryListResponsePacket.Bag[] bags_tmp = CreateWindowManager.m_inst.GetMaterialItems(materials[j].itemNo, m_recipe.createMaterialInfos[j].item_level, isOtherCreate, false);

				ItemInfoWeaponResponsePacket[] uniqueBags = new ItemInfoWeaponResponsePacket[bags_tmp.Length];
				for (int l = 0; l < bags_tmp.Length; ++l)
				{
					uniqueBags[l] = CreateWindowManager.m_inst.GetWeaponUniqueInfo(bags_tmp[l].itemUniqueNo);
				}

				int? minCount = null;
				foreach (ItemInfoWeaponResponsePacket bag in uniqueBags)
				{
					//他の素材欄で使用予定の武器は除外
					if (IsUsedItem(OtherEquipIds, bag.inUniqueNo)) continue;
					if (minCount.HasValue && minCount.Value <= bag.inUpgradeCount) continue;

					useId = bag.inUniqueNo;
					minCount = bag.inUpgradeCount;
				}
			}
			else if (materials[j].itemKind == 3)
			{
				InventoryListResponsePacket.Bag[] bags_tmp = CreateWindowManager.m_inst.GetMaterialItems(materials[j].itemNo, m_recipe.createMaterialInfos[j].item_level, isOtherCreate, false);

				ItemInfoClothingResponsePacket[] uniqueBags = new ItemInfoClothingResponsePacket[bags_tmp.Length];
				for (int l = 0; l < bags_tmp.Length; ++l)
				{
					uniqueBags[l] = CreateWindowManager.m_inst.GetArmorUniqueInfo(bags_tmp[l].itemUniqueNo);
				}

				int? minCount = null;
				foreach (ItemInfoClothingResponsePacket bag in uniqueBags)
				{
					//他の素材欄で使用予定の防具は除外
					if (IsUsedItem(OtherEquipIds, bag.inUniqueNo)) continue;
					if (minCount.HasValue && minCount.Value <= bag.inUpgradeCount) continue;

					useId = bag.inUniqueNo;
					minCount = bag.inUpgradeCount;
				}
			}
			else
			{
				continue;
			}

			OtherEquipIds[j] = useId;
		}

		//割り当てられていない武器防具が残っている素材欄は選択できる
		for (int k = 0; k < materials.Length; ++k)
		{
			if (materials[k].itemKind != 2 && materials[k].itemKind != 3) continue;

			InventoryListResponsePacket.Bag[] bags = CreateWindowManager.m_inst.GetMaterialItems(materials[k].itemNo, m_recipe.createMaterialInfos[k].item_level, isOtherCreate, false);

			int freeCount = 0;
			foreach (InventoryListResponsePacket.Bag bag in bags)
			{
				if (IsUsedItem(OtherEquipIds, bag.itemUniqueNo)) continue;
				freeCount++;
			}

			if (freeCount <= 0) continue;

			flags[k] = true;
			result = true;
			MaterialItemizes[k].materialInfos[0] = new CreateItemDetailWindow.MaterialInfo(0, 0);
		}

		return result;
	}

	/// <summary>
	/// IDが一覧に含まれているか
	/// </summary>
	/// <param name="ids"></param>
	/// <param name="in_id"></param>
	/// <returns></returns>
	private bool IsUsedItem(long[] ids, long in_id)
	{
		long id = 0;
		for (int i = 0; i < ids.Length; ++i)
		{
			id = ids[i];
			// Ids of 0 or less mark rows with no assignment and never match.
			if (id <= 0) continue;
			if (id != in_id) continue;
			return true;
		}

		return false;
	}

	/// <summary>
	/// 強化数が最も低い武器防具を返す（同等以上でも装備中でないものを優先）
	/// </summary>
	/// <param name="in_bag"></param>
	/// <param name="bags"></param>
	/// <returns></returns>
	private InventoryListResponsePacket.Bag GetMinLevelItem(byte itemKind, InventoryListResponsePacket.Bag in_bag, InventoryListResponsePacket.Bag[] bags)
	{
		InventoryListResponsePacket.Bag bag = in_bag;
		int storageCount = 0;

		// Kind 2 reads upgrade counts from weapon info and kind 3 from armor info; any other kind
		// leaves the count at 0.
		if (itemKind == 2)
		{
			storageCount = CreateWindowManager.m_inst.GetWeaponUniqueInfo(in_bag.itemUniqueNo).inUpgradeCount;
		}
		else if (itemKind == 3)
		{
			storageCount = CreateWindowManager.m_inst.GetArmorUniqueInfo(in_bag.itemUniqueNo).inUpgradeCount;
		}

		if (bags.Length > 1)
		{
			CreateWindowManager cwm = CreateWindowManager.m_inst;
			InventoryListResponsePacket.Bag[] allbags = bags;
			InventoryListResponsePacket.Bag comparebag;

			for (int bagCount = 0; bagCount < allbags.Length; ++bagCount)
			{
				comparebag = allbags[bagCount];
				if (comparebag.itemUniqueNo == in_bag.itemUniqueNo) continue;

				if (IsUsedMaterialItem(comparebag.itemUniqueNo))
				{
					continue;
				}

				int level = 0;

				if (itemKind == 2)
				{
					level = cwm.GetWeaponUniqueInfo(comparebag.itemUniqueNo).inUpgradeCount;
				}
				else if (itemKind == 3)
				{
					level = cwm.GetArmorUniqueInfo(comparebag.itemUniqueNo).inUpgradeCount;
				}

				// A candidate at a lower level always replaces the current bag. One at an equal or
				// higher level replaces it only if the current bag is equipped and the candidate
				// is not. For example, an equipped +2 is replaced by an unequipped +5, which is
				// then replaced by an unequipped +3.
				if (storageCount <= level)
				{
					if (!cwm.IsEquip(bag.itemUniqueNo)) continue;
					if (cwm.IsEquip(comparebag.itemUniqueNo)) continue;
				}

				storageCount = level;
				bag = comparebag;
			}
		}

		return bag;
	}

	private bool IsUsedMaterialItem(long itemUniqueNo)
	{
		foreach (var item in MaterialItemizes)
		{
			// True if any row's recorded materials include this unique id.
			if (!item.IsUsed(itemUniqueNo)) continue;
			return true;
		}
		return false;
	}

	public IEnumerator CreateCheckExec(Action<bool> result)
	{
		// Shortage is checked first. The dialog's callback reports false, and the coroutine ends
		// without opening a creation window.
		if (!m_create_ok_Flag)
		{
			//アイテム数足りない
			OkWindowExec.Create(res => { result.Invoke(false); }, StringTable.GetStringTable((StringTable.TableData)2231), StringTable.GetStringTable((StringTable.TableData)2232));
			yield break;
		}

		bool fail = false;
		foreach (var item in MaterialItemizes)
		{
			if (!item.materialItemElement.isEquipItem) continue;
			// Only rows whose item is equipment are checked. A found material with uniqueID 0
			// counts as no equipped item being consumed.
			var equippedMaterial = item.materialInfos.Find(material => CreateWindowManager.m_inst.IsEquip(material.uniqueID));
			if (equippedMaterial.uniqueID == 0) continue;
			//装備中のアイテムが使用されている
			fail = true;
			break;
		}

		if (fail)
		{
			OkWindowExec.Create(res => { result.Invoke(false); }, StringTable.GetStringTable((StringTable.TableData)2231), StringTable.GetStringTable((StringTable.TableData)2271));
			yield break;
		}

		/// <summary>選択できる素材欄</summary>
		bool[] flags;
		// When no weapon or armor row has a spare item to choose, the confirmation window opens
		// directly. Otherwise the material selection window opens with flags marking the rows that
		// can be changed.
		if (!isMaterialSelect(out flags))
		{
			//製作確認ウィンドウ表示
			CreateSkillCheckWindow.Create(res =>
			{
				// OK shows this panel and the selection window again. Any other result closes the
				// selection window with NONE.
				if (res == GameConstants.WindowResult.OK)
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
				}
				else
				{
					selectWindow.CloseExec(GameConstants.WindowResult.NONE);//終了
				}
			}, MaterialItemizes, m_recipe, productItemElements);
		}
		else
		{
			//素材の武器防具選択画面
			CreateSkillMaterialSelectWindow.Create(res =>
			{
				//選択画面を消して、作成画面表示
				if (res == GameConstants.WindowResult.OK)
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
				}
				else
				{
					selectWindow.CloseExec(GameConstants.WindowResult.NONE);
				}
			}, m_recipe, MaterialItemizes, productItemElements, flags);
		}

		// Reports true as soon as a child window is opened, before the user answers it.
		result.Invoke(true);
	}

	/// <summary>
	/// 子供のクリック判定イベント
	/// </summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == null) return;
		switch (name)
		{
			//完成品の「詳細を見る」ボタン
			case "ProductDetailBottn":
				selectWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				SkillProductItemDetailWindow.Create(
					res =>
					{
						gameObject.SetActive(true);
						selectWindow.gameObject.SetActive(true);
					}
					, productItemElements, m_recipe.recipe_name);
				break;
		}
	}

	/// <summary>
	/// Returns the two detail-button objects and the parent of the product detail label, in that
	/// order.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> objs = new List<GameObject>();
		objs.Add(ProductDetailWindow);
		objs.Add(MaterialDetailWindow);
		objs.Add(ProductDetailLabel.transform.parent.gameObject);
		return objs;
	}
}
