/*
 * Shows one crafting recipe and runs the craft request for it. SetInfo fills the cost, money,
 * product and material labels from the recipe and the inventory. It builds MaterialItemizes in
 * step with the materials array and the recipe's createMaterialInfos, then computes createMax from
 * money, held materials and a configured cap. CreateCheckExec is the craft entry point and needs a
 * prior SetInfo. It checks money and materials, may hand off to a material-selection or
 * consume-confirm window, and otherwise goes through CreateSingle or CreateMultiple to the server
 * call. Both server paths end by reloading through CreateWindowManager.m_inst.InitExec.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 加工詳細ウィンドウ
/// </summary>
public class CreateItemDetailWindow : UiPanelControl
{
	// ラベル
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel CostLabel;
	[SerializeField]
	private UILabel CostTextLabel;
	[SerializeField]
	private UILabel UnitLabel;
	[SerializeField]
	private UILabel ProductItemLabel;
	[SerializeField]
	private UILabel ProbabilityLabel;
	[SerializeField]
	private UILabel ProductItemTextLabel;
	[SerializeField]
	private UILabel ProbabilityTextLabel;
	[SerializeField]
	private UILabel ProductDetailLabel;
	/// <summary>
	/// Returned by GetFocusObjList as an input focus target, together with MaterialDetailWindow and
	/// the parent of ProductDetailLabel.
	/// </summary>
	[SerializeField]
	private GameObject ProductDetailWindow;
	[SerializeField]
	private UILabel NeedMaterialLabel;
	[SerializeField]
	private UILabel NumMaterialLabel;
	[SerializeField]
	private UILabel NeedMaterialTextLabel;
	[SerializeField]
	private UILabel NumMaterialTextLabel;
	[SerializeField]
	private GameObject MaterialDetailWindow;
	[SerializeField]
	private UILabel playerMoneyLabel;

	/// <summary>
	/// 所持金
	/// </summary>
	private int currentMoney;

	[SerializeField]
	private UILabel playerMoneyTextLabel;
	[SerializeField]
	private UILabel playerMoneyUnitLabel;

	// DragPanel
	[SerializeField]
	UIDraggablePanel _productItemDragPanel;
	[SerializeField]
	UIDraggablePanel _needMaterialDragPanel;
	/// <summary>
	/// Read-only access to the serialized panel; SetProductLabels calls ResetPosition on it after
	/// rewriting the product text.
	/// </summary>
	UIDraggablePanel productItemDragPanel
	{
		get { return _productItemDragPanel; }
	}

	UIDraggablePanel needMaterialDragPanel
	{
		get { return _needMaterialDragPanel; }
	}

	/// <summary>
	/// 加工レシピ情報
	/// </summary>
	private ClientRecipesElement m_recipe;

	/// <summary>
	/// 加工アイテムエレメント情報
	/// </summary>
	private ItemElement[] productItemElements;

	/// <summary>
	/// 素材アイテムエレメント情報
	/// </summary>
	private ItemElement[] materials;

	// 選択画面
	private CreateItemSelectWindow selectWindow;

	// マテリアルアイテム
	public struct MaterialInfo
	{
		/// <summary>
		/// Units counted from this bag toward the material's total; isMaterialSelect can replace
		/// the first entry with a zero count and an id of 0.
		/// </summary>
		public int num;
		public long uniqueID;
		public MaterialInfo(int in_num, long in_uniqueID)
		{
			num = in_num;
			uniqueID = in_uniqueID;
		}
	} 

	/// <summary>
	/// Per required-material entry: the item element, the bags picked for it and their summed
	/// count. The list holding these is index-aligned with materials and createMaterialInfos.
	/// </summary>
	public class MaterialItemize
	{
		public int allNum;
		public ItemElement materialItemElement;
		public List<MaterialInfo> materialInfos = new List<MaterialInfo>();

		/// <summary>
		/// Linear scan of the picked bags. IsUsedMaterialItem uses it to keep one bag from being
		/// picked twice within the same recipe.
		/// </summary>
		public bool IsUsed(long in_uniqueID)
		{
			foreach (MaterialInfo info in materialInfos)
			{
				if (info.uniqueID == in_uniqueID)
				{
					return true;
				}
			}
			return false;
		}
	}
	/// <summary>
	/// Built by SetMaterialLabels one entry per material, in the same order as materials. It is
	/// emptied by InfoInit and passed by reference to the selection and confirm windows.
	/// </summary>
	List<MaterialItemize> MaterialItemizes;

	/// <summary>
	/// Returns the field itself rather than a copy, so callers see and can change the same entries
	/// this window uses for the request.
	/// </summary>
	public List<MaterialItemize> GetMaterialItemizes()
	{
		return MaterialItemizes;
	}

	/// <summary>
	/// Instantiates the UI prefab under the UI root and returns its component. The select window
	/// stored here is hidden, shown, moved and closed by the later craft flows, so every instance
	/// should come from this method.
	/// </summary>
	public static CreateItemDetailWindow Create(CreateItemSelectWindow in_selectWindow)
	{
		var ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "CreateItemDetailWindow");
		var component = ui.GetComponent<CreateItemDetailWindow>();
		component.selectWindow = in_selectWindow;
		return component;
	}

	/// <summary>
	/// 素材アイテムの最大数
	/// </summary>
	private readonly int MATERIAL_MAX_NUM = 999;

	/// <summary>
	/// 素材アイテムの表示文字列の最大文字列長
	/// </summary>
	private readonly float   MATERIAL_LABEL_LENGTH_MAX = 300;

	/// <summary>
	/// 素材が足りているか
	/// </summary>
	private bool m_create_ok_Flag = true;

	/// <summary>
	/// 一括作成可能数
	/// </summary>
	private int createMax = -1;

	/// <summary>
	/// 一括作成数の上限
	/// </summary>
	private int constCreateMax = -1;

    /// <summary>
    /// Sets the fixed caption texts and creates MaterialItemizes. It also reads the bulk-craft cap;
    /// the null-coalescing fallback makes it 100 when the constant lookup returns null.
    /// </summary>
    protected override void Awake()
    {
		base.Awake();

		CostTextLabel.text         = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_COST);
        ProductItemTextLabel.text  = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_RECIPE_LIST);
        ProbabilityTextLabel.text  = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_PARCENT);
        NeedMaterialTextLabel.text = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MATERIAL);
        NumMaterialTextLabel.text  = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_HAVEING);
		ProductDetailLabel.text	   = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ITEM);
		playerMoneyTextLabel.text  = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MONEY);

		MaterialItemizes = new List<MaterialItemize>();

		// 一括作成数の上限
		constCreateMax = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.MULTIPLE_CREATE_ITEM_MAX) ?? 100;
	}
	
	/// <summary>
	/// 加工詳細情報のセットアップ処理
	/// </summary>
	/// <param name="in_recipeEle">加工レシピ情報（このレシピの情報とそれに対応するデータをセットします）</param>
	public void SetInfo( ClientRecipesElement in_recipeEle )
	{
		// Leaves every field and label as it was when the manager has not finished loading, so a
		// later CreateCheckExec would still act on the previous recipe.
		if(CreateWindowManager.m_inst.LoadEndFlag == false)
		{
			// ロードが終了していないため処理を行わない
			return;
		}
		
		m_recipe = in_recipeEle;

		// ラベル設置
		TitleLabel.text = m_recipe.recipe_name;
		UnitLabel.text = "[944917]" + StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MONEY_UNIT);

		// 生産コスト
		CostLabel.text = CommonUtil.GetTextOfMoneyAmount(m_recipe.create_cost, false);
		// Cached here because CalculateCreateMax and CreateCheckExec both compare against this
		// snapshot instead of rereading the player.
		currentMoney = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>().playerStatus.money;
		// Strictly greater: cost 500 with money 500 shows white, cost 501 shows red.
		if(m_recipe.create_cost > currentMoney)
		{
			// 所持金不足
			playerMoneyLabel.text = "[FF0000]" + CommonUtil.GetTextOfMoneyAmount(currentMoney, false);
			playerMoneyUnitLabel.text = "[FF0000]" + StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MONEY_UNIT);
		}
		else
		{
			playerMoneyLabel.text = "[FFFFFF]" + CommonUtil.GetTextOfMoneyAmount(currentMoney, false);
			playerMoneyUnitLabel.text = "[944917]" + StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MONEY_UNIT);
		}

		// 加工アイテム
		int productNum = 0;
		// Only entries with a positive item_no are counted.
		foreach (var info in m_recipe.createProductInfos)
		{
			if (info.item_no > 0)
			{
				productNum++;
			}
		}
		// The array is then filled from the first productNum recipe entries in order, so index i
		// here matches createProductInfos[i] in SetProductLabels.
		productItemElements = new ItemElement[productNum];
		for (int i = 0; i < productItemElements.Length; i++)
		{
            productItemElements[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_recipe.createProductInfos[i].item_no);
        }

		// 必要素材
		{
			// Counts entries with both a positive item_no and a positive need_count. The array is
			// filled from the first materialNum recipe entries, keeping materials[i] aligned with
			// createMaterialInfos[i].
			int materialNum = 0;
			foreach (var info in m_recipe.createMaterialInfos)
			{
				if (info.item_no > 0 && info.need_count > 0)
				{
					materialNum++;
				}
			}

			// 加工に必要な素材アイテムエレメントの配列作成
			materials = new ItemElement[materialNum];
			for( int i=0; i<materials.Length; ++i )
			{
				materials[i] = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_recipe.createMaterialInfos[i].item_no);
            }
		}

        ProductItemLabel.text = string.Empty;
		ProbabilityLabel.text = string.Empty;
		// -1 marks "no bound yet", so the first bound found in CalculateCreateMax replaces it
		// instead of being compared against a stale value.
		createMax = -1;
		SetProductLabels();

		// 情報初期化
		InfoInit();
		NeedMaterialLabel.text = StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_MATERIAL_NONE);
		NumMaterialLabel.text = string.Empty;
		// Appends to MaterialItemizes by index, which only lines up because InfoInit has just
		// emptied the list.
		SetMaterialLabels();

		// Must come after SetMaterialLabels, since the per-material limit divides the allNum
		// totals gathered there.
		CalculateCreateMax();
	}

	/// <summary>
	/// Appends two lines per product (name plus rank, then the amount) and one probability line.
	/// The probability column is padded with blank lines so each probability sits beside its
	/// product.
	/// </summary>
	private void SetProductLabels()
	{
		for (int i = 0; i < productItemElements.Length; i++)
		{
			Vector2 productLabelSize = ProductItemLabel.relativeSize;
			// The label's height in lines before this product is appended; it is measured again at
			// the start of each iteration.
			int product_line = Mathf.FloorToInt(productLabelSize.y);

			var info = m_recipe.createProductInfos[i];
			var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(info.item_no);
			
			// Equal bounds show one number, e.g. 3; otherwise a range such as 2～4.
			string minmax = info.min_num == info.max_num ? info.min_num.ToString() : string.Format("{0}～{1}", info.min_num, info.max_num);
			
			ProductItemLabel.text = ProductItemLabel.text + productItemElements[i].jpName + GetItemRankText(itemElement) + "\n[FFFFFF]" + minmax + "[-]\n";
			ProbabilityLabel.text = ProbabilityLabel.text + info.probability.ToString() + "[-]%\n";

			// 加工アイテムの行数に確率の行を合わせる
			Vector2 itemLabelSize = ProductItemLabel.relativeSize;
			// Lines this product added. If the name wraps, two lines grow to three, so prob_line
			// is 3 and two newlines are added after the single probability line.
			int prob_line = Mathf.FloorToInt(itemLabelSize.y) - product_line;
			if(prob_line >= 2)
			{
				for (int j = 0; j < prob_line - 1; j++)
				{
					ProbabilityLabel.text += "[FFFFFF]" + "\n";
				}
			}
        }

		// Scrolls the list back to its start after its content changed.
		productItemDragPanel.ResetPosition();
	}

	/// <summary>
	/// For each material it creates the MaterialItemize, fills it from the inventory and appends
	/// the name and need line in red or white with the held count beside it. Any shortfall clears
	/// m_create_ok_Flag. It must follow InfoInit, because entries are added, not replaced.
	/// </summary>
	public void SetMaterialLabels()
	{
		Vector2 materialLabelSize = NeedMaterialLabel.relativeSize;
		int material_line = Mathf.FloorToInt(materialLabelSize.y);

		bool material_Ok;

		for (int i = 0; i < materials.Length; i++)
		{
			// Added before MaterialInfoGet, which writes to MaterialItemizes[i] and expects it to
			// exist.
			MaterialItemizes.Add(new MaterialItemize());

			// 素材アイテムの保持数により、HAVE_NUMは赤もしくは白に設定
			MaterialInfoGet(materials[i], i);
			// Enough means held total at least need_count, e.g. 4 held with 4 needed passes, 3
			// does not.
			material_Ok = MaterialItemizes[i].allNum >= m_recipe.createMaterialInfos[i].need_count;

			if(!material_Ok)
			{
				// 素材が足りない
				m_create_ok_Flag = false;
			}

			NeedMaterialLabel.text = NeedMaterialLabel.text +
				(material_Ok ?
				"[FFFFFF]" +
				materials[i].jpName + GetItemLevelText(materials[i], m_recipe.createMaterialInfos[i].item_level) + GetItemRankText(materials[i]) + "\n" +
					"[FFFFFF]" +
					"/" +
					m_recipe.createMaterialInfos[i].need_count + "[-]\n" :
				"[FF0000]" +
                materials[i].jpName + GetItemLevelText(materials[i], m_recipe.createMaterialInfos[i].item_level) + GetItemRankText(materials[i]) + "\n" +
					"[FFFFFF]" +
					"/" +
					m_recipe.createMaterialInfos[i].need_count + "[-]\n");

			NumMaterialLabel.text = NumMaterialLabel.text +
				(material_Ok ?
				"[FFFFFF]" +
				MaterialItemizes[i].allNum.ToString() + "[-]" + "\n" :
				"[FF0000]" +
				MaterialItemizes[i].allNum.ToString() + "[-]" + "\n");

			// 必要素材の行数に所持数の行を合わせる
			Vector2 needLabelSize = NeedMaterialLabel.relativeSize;
			// Unlike the product loop, material_line is carried forward here, so num_line is
			// exactly the lines this entry added. One line is already matched by the count line,
			// so num_line minus one blank lines are padded.
			int num_line = Mathf.FloorToInt(needLabelSize.y) - material_line;
			material_line = Mathf.FloorToInt(needLabelSize.y);
			if(num_line >= 2)
			{
				for (int j = 0; j < num_line - 1; j++)
				{
					NumMaterialLabel.text = NumMaterialLabel.text + "\n";
				}
			}
		}
		needMaterialDragPanel.ResetPosition();
	}

	/// <summary>
	/// Takes the smallest of three bounds: money / cost, each material's held total / total need,
	/// and constCreateMax. For example, money 1050 at cost 100 gives 10, then 7 held against a need
	/// of 3 gives 2, so createMax is 2. With zero cost and no materials it stays -1.
	/// </summary>
	private void CalculateCreateMax()
	{
		//costと所持金で一括作成可能量を計算
		if(m_recipe.create_cost > 0)
		{
			int multiNum;
			// Integer division rounds down: 950 / 100 gives 9. The money bound is skipped for a
			// cost of zero or less.
			multiNum = currentMoney / m_recipe.create_cost;

			if(createMax < 0)
			{
				createMax = multiNum;
			}
			else if(createMax > multiNum)
			{
				createMax = multiNum;
			}
		}
		
		//一つの識別に必要な素材数
		Dictionary<int , int> uniqueCount = new Dictionary<int, int>();
		// Need counts are summed per item number, so a recipe asking for the same item in two rows
		// with 2 and 1 limits by 3 per craft.
		for(int i = 0; i < m_recipe.createMaterialInfos.Length; i++)
		{
			if(m_recipe.createMaterialInfos[i].item_no > 0)
			{
				if (uniqueCount.ContainsKey(m_recipe.createMaterialInfos[i].item_no))
				{
					uniqueCount[m_recipe.createMaterialInfos[i].item_no] += (int)m_recipe.createMaterialInfos[i].need_count;
				}
				else
				{
					uniqueCount[m_recipe.createMaterialInfos[i].item_no] = (int)m_recipe.createMaterialInfos[i].need_count;
				}
			}
		}
		
		//所持数で作れる最大数を査定
		for(int i = 0; i < MaterialItemizes.Count; i++)
		{
			int needCnt;
			// Held totals are capped at MATERIAL_MAX_NUM in MaterialInfoGet, and for equipment
			// they are the number of units, so both limit this quotient.
			needCnt = MaterialItemizes[i].allNum / uniqueCount[MaterialItemizes[i].materialItemElement.itemNo];
			
			if(createMax < 0)
			{
				createMax = needCnt;
			}
			else if(createMax > needCnt)
			{
				createMax = needCnt;
			}
		}

		//作成可能量が上限の設定を超えている場合は上限に設定
		if(constCreateMax < createMax)
		{
			// Applies the cap from Awake; it also holds when no other bound was found, unless the
			// cap itself is below -1.
			createMax = constCreateMax;
		}
	}

	/// <summary>
	/// Splits owned bags into one list of bag ids per craft. It walks the bags of each distinct
	/// item and gives a craft each bag it draws from, carrying a partial need into the next bag.
	/// With a need of 3, bags of 2 and 5 units and two crafts, the result is craft 0 [A, B] and
	/// craft 1 [B].
	/// </summary>
	private List<List<long>> MultiCreateUsedMaterialID(int createCnt)
	{
		List<List<long>> ret = new List<List<long>>();
		Dictionary<int, int> materialItemDic = new Dictionary<int, int>();
		List<int> checkMaterial = new List<int>();
		ClientRecipesElement.CreateMaterialInfo materialInfo;
		ClientRecipesElement.CreateMaterialInfo[] createMaterial = m_recipe.createMaterialInfos;

		//今回検索に使用するID
		for(int i = 0; i < createMaterial.Length; i++)
		{
			materialInfo = createMaterial[i];
			if(materialInfo.item_no > 0)
			{
				if(materialItemDic.ContainsKey(materialInfo.item_no) == false)
				{
					//初めてのアイテム識別Noは作成数を代入
					materialItemDic[materialInfo.item_no] = (int)materialInfo.need_count;
					checkMaterial.Add(materialInfo.item_no);
				}
				else
				{
					//既にあるアイテム識別Noなら加算
					materialItemDic[materialInfo.item_no] += materialInfo.need_count;
				}
			}
		}
		
		//作成回数分のリストを用意
		for (int cnt = 0; cnt < createCnt; cnt++)
		{
			ret.Add(new List<long>());
		}

		//作成回数ごとに使用する素材を割り当てる
		foreach(int item in checkMaterial)
		{
			int createIndex = 0;
			int remainCnt = 0;
			// Item level 1 and the fixed flags are used here, not the recipe's item_level, unlike
			// MaterialInfoGet.
			InventoryListResponsePacket.Bag[] checkItems = CreateWindowManager.m_inst.GetMaterialItems(item, 1, true, false);
			for(int i = 0; i < checkItems.Length && createIndex < createCnt; i++)
			{
				while(checkItems[i].itemCount > 0 && createIndex < createCnt)
				{
					ret[createIndex].Add(checkItems[i].itemUniqueNo);

					// A leftover need from a bag that ran short takes priority over the full
					// per-craft need.
					int needCnt = (remainCnt > 0) ? remainCnt : materialItemDic[item];
					if(checkItems[i].itemCount >= needCnt)
					{
						checkItems[i].itemCount -= needCnt;
						remainCnt = 0;
						createIndex++;
					}
					else
					{
						remainCnt = needCnt - checkItems[i].itemCount;
						checkItems[i].itemCount = 0;
					}
				}
			}
		}
		return ret;
	}

	/// <summary>
	/// Adds " Lv.N" only when the recipe gives a minimum level above zero and the item passes the
	/// same kind or subkind test as GetItemRankText.
	/// </summary>
	private string GetItemLevelText(ItemElement material, int minLevel)
	{
		if(minLevel <= 0)
		{
			return string.Empty;
		}

		// Any one of the four conditions is enough to show the level; only items matching none of
		// them get an empty string.
		if(material.itemKind != 2 && 
		material.itemKind != 3 && 
		material.itemsubKind != 4 && 
		material.itemsubKind != 42)
		{
			return string.Empty;
		}
		return string.Format(" Lv.{0}", minLevel);
	}
	
	/// <summary>
	/// Same kind and subkind test as GetItemLevelText, followed by the quality caption and the
	/// item's itemLv.
	/// </summary>
	private string GetItemRankText(ItemElement material)
	{
		if(material.itemKind != 2 && 
		material.itemKind != 3 && 
		material.itemsubKind != 4 && 
		material.itemsubKind != 42)
		{
			return string.Empty;
		}

		return StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_QUALITY_BASE) + material.itemLv.ToString();
	}
	
	/// <summary>
	/// Fills MaterialItemizes[materialIndex] from the player's bags, stopping once the total
	/// reaches MATERIAL_MAX_NUM. For kinds 2 and 3 it swaps each not-yet-picked bag for the
	/// lowest-upgrade free unit and counts units instead of summing bag counts.
	/// </summary>
	private void MaterialInfoGet(ItemElement ele, int materialIndex)
	{
		// アイテム所持数取得
		bool isNormalCreate = !(CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL);
		// Skill crafting passes false for isNormalCreate; the recipe's item_level is passed as the
		// level filter.
		InventoryListResponsePacket.Bag[] inlist = CreateWindowManager.m_inst.GetMaterialItems(ele.itemNo, m_recipe.createMaterialInfos[materialIndex].item_level, isNormalCreate, true);

		for (int i = 0; i < inlist.Length; i++)
		{
			// Checked before each bag, so nothing more is added once the cap of 999 is reached.
			if(MaterialItemizes[materialIndex].allNum >= MATERIAL_MAX_NUM)
			{
				break;
			}

			//装備品はインベントリが最低レベルで構成されるように更新
			if(ele.itemKind == 2 || ele.itemKind == 3)
			{
				// A bag already held by any MaterialItemize is kept as it is; only free ones are
				// swapped for a lower-upgrade, unequipped unit.
				if(!IsUsedMaterialItem(inlist[i].itemUniqueNo))
				{
					inlist[i] = GetMinLevelItem((byte)ele.itemKind, inlist[i], inlist);
				}
			}

			int itemCnt = inlist[i].itemCount;
			// Trims the last bag to the room left: with 990 already held, a 20-count bag
			// contributes 9 and the total stops at 999.
			if(MaterialItemizes[materialIndex].allNum + itemCnt > MATERIAL_MAX_NUM)
			{
				//最大数を超える分を減算
				itemCnt -= MaterialItemizes[materialIndex].allNum + itemCnt - MATERIAL_MAX_NUM;
			}

			MaterialInfo addInfo = new MaterialInfo(itemCnt, inlist[i].itemUniqueNo);
			MaterialItemizes[materialIndex].materialInfos.Add(addInfo);
			
			MaterialItemizes[materialIndex].allNum += itemCnt;

			//装備品は所持している個数を所持数とする
			if(ele.itemKind == 2 || ele.itemKind == 3)
			{
				// Replaces the running sum, so for equipment the total is the number of bags
				// listed.
				MaterialItemizes[materialIndex].allNum = inlist.Length;
			}
		}
		
		// Set after the loop, and also when no bags were found, so CalculateCreateMax and the
		// avatar and shortcut checks can always read the item number.
		MaterialItemizes[materialIndex].materialItemElement = ele;
	}

	/// <summary>
	/// 表示情報の初期化
	/// </summary>
	private void InfoInit()
	{
		// Resets the shortfall flag to true, so only the next SetMaterialLabels run decides
		// whether materials are short.
		NeedMaterialLabel.text = string.Empty;
		NumMaterialLabel.text = string.Empty;
		m_create_ok_Flag = true;

		for (int i = 0; i < MaterialItemizes.Count; i++)
		{
			MaterialItemizes[i].materialInfos.Clear();
			// Entries are nulled after clearing their lists, then the list itself is emptied,
			// ready for SetMaterialLabels to add fresh entries.
			MaterialItemizes[i] = null;
		}
		MaterialItemizes.Clear();
	}

	/// <summary>
	/// Decides whether the player must pick which equipment units to consume. The first pass
	/// reserves the lowest-upgrade unit for each weapon or non-jewel armor entry in used_id,
	/// skipping units reserved earlier. The second pass flags any entry with an unreserved unit
	/// left. Owning two swords for a one-sword recipe reserves the lower one and flags the entry.
	/// </summary>
	private bool isMaterialSelect(out bool[] flags)
	{
		bool isSelect = false;
		flags = new bool[materials.Length];
		long[] used_id = new long[materials.Length];
		bool isNormalCreate = !(CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL);
		
		//各素材で強化レベルの最も低い装備品を仮決定
		for(int index = 0; index < materials.Length; index++)
		{
			// Only weapons and armor that is not a jewel take part; all other entries keep the
			// default false flag and an empty reservation.
			if(!materials[index].isWeapon && !(materials[index].isArmor && !materials[index].isJewel))
			{
				continue;
			}

			long minUniqueNo = 0;
			// The last argument is false here, while MaterialInfoGet passes true.
			InventoryListResponsePacket.Bag[] inlist = CreateWindowManager.m_inst.GetMaterialItems(materials[index].itemNo, m_recipe.createMaterialInfos[index].item_level, isNormalCreate, false);

			if(materials[index].itemKind == 2)
			{
				ItemInfoWeaponResponsePacket[] weaponList = new ItemInfoWeaponResponsePacket[inlist.Length];
				for(int weaponIndex = 0; weaponIndex < inlist.Length; weaponIndex++)
				{
					weaponList[weaponIndex] = CreateWindowManager.m_inst.GetWeaponUniqueInfo(inlist[weaponIndex].itemUniqueNo);
				}

				System.Nullable<int> levelCheck = null;
				foreach(ItemInfoWeaponResponsePacket ownerWeapon in weaponList)
				{
					if(IsUsedItem(used_id, ownerWeapon.inUniqueNo))
					{
						continue;
					}
					// Strictly lower wins, so among equal upgrade counts the first unit listed
					// stays reserved.
					if(!levelCheck.HasValue || levelCheck.Value > ownerWeapon.inUpgradeCount)
					{
						levelCheck = ownerWeapon.inUpgradeCount;
						minUniqueNo = ownerWeapon.inUniqueNo;
					}
				}
			}
			else if(materials[index].itemKind == 3)
			{
				ItemInfoClothingResponsePacket[] clothingList = new ItemInfoClothingResponsePacket[inlist.Length];
				for(int clotheIndex = 0; clotheIndex < inlist.Length; clotheIndex++)
				{
					clothingList[clotheIndex] = CreateWindowManager.m_inst.GetArmorUniqueInfo(inlist[clotheIndex].itemUniqueNo);
				}

				System.Nullable<int> levelCheck = null;
				foreach(ItemInfoClothingResponsePacket ownerClothing in clothingList)
				{
					if(IsUsedItem(used_id, ownerClothing.inUniqueNo))
					{
						continue;
					}
					if(!levelCheck.HasValue || levelCheck.Value > ownerClothing.inUpgradeCount)
					{
						minUniqueNo = ownerClothing.inUniqueNo;
						levelCheck = ownerClothing.inUpgradeCount;
					}
				}
			}

			if(minUniqueNo > 0)
			{
				// Zero means nothing was reserved; IsUsedItem ignores zero and negative slots.
				used_id[index] = minUniqueNo;
			}
		}

		//仮決定したもの以外にも候補がある場合は選択を促す
		for(int index = 0; index < materials.Length; index++)
		{
			if(!materials[index].isWeapon && !(materials[index].isArmor && !materials[index].isJewel))
			{
				continue;
			}

			int otherCount = 0;
			InventoryListResponsePacket.Bag[] inlist = CreateWindowManager.m_inst.GetMaterialItems(materials[index].itemNo, m_recipe.createMaterialInfos[index].item_level, isNormalCreate, false);
			foreach(InventoryListResponsePacket.Bag bag in inlist)
			{
				// Checks against the whole reservation array, so a unit reserved by any other
				// entry is not counted as a candidate.
				if(!IsUsedItem(used_id, bag.itemUniqueNo))
				{
					otherCount++;
				}
			}

			if(0 < otherCount)
			{
				flags[index] = true;
				isSelect = true;
				// The first picked bag of a flagged entry becomes a zero-count entry with id 0
				// before the list is passed to the selection window.
				MaterialItemizes[index].materialInfos[0] = new MaterialInfo(0, 0);
			}
		}
		return isSelect;
	}

	/// <summary>
	/// 生産品がすべて宝石類（lv1の空のみ）かどうかの判定
	/// </summary>
	/// <returns><c>true</c> 生産品の内容が宝石類のみの場合、<c>false</c> 生産品の内容に宝石類以外が0で無い場合。</returns>
	private bool isJewelOnly()
	{
		// True when every product element found is a jewel. An unknown item stops the scan and the
		// remaining products are not checked, and an empty product list also gives true.
		for(int index = 0; index < m_recipe.createProductInfos.Length; index++)
		{
			// 対象アイテム情報を取得
			ClientRecipesElement.CreateProductInfo tmpProductInfo = m_recipe.createProductInfos[index];

			// 対象アイテムエレメントを取得
			ItemElement tmpItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(tmpProductInfo.item_no);
			
			if(tmpItemElement == null)
			{
				break;
			}

			if(!tmpItemElement.isJewel)
			{
				return false;
			}
		}

		return true;
	}
	
	private bool IsUsedItem(long[] ids, long in_id)
	{
		for(int index = 0; index < ids.Length; index++)
		{
			long id = ids[index];
			// Unfilled slots hold 0, so they never match a real unique number.
			if(id <= 0)
			{
				continue;
			}
			if(id == in_id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Picks a replacement for in_bag among the other bags: one not already picked by any
	/// MaterialItemize and not equipped. It takes a lower upgrade count, or any such bag while the
	/// current pick is equipped. Lists of one bag and kinds other than 2 or 3 return in_bag
	/// unchanged.
	/// </summary>
	private InventoryListResponsePacket.Bag GetMinLevelItem(byte itemKind, InventoryListResponsePacket.Bag in_bag, InventoryListResponsePacket.Bag[] bags)
	{
		InventoryListResponsePacket.Bag minLvItem = in_bag;
		int minLv = 0;

		if(itemKind != 2 && itemKind != 3)
		{
			return minLvItem;
		}

		if(bags.Length <= 1)
		{
			return minLvItem;
		}

		CreateWindowManager cw;
		cw = CreateWindowManager.m_inst;

		if(itemKind == 2)
		{
			minLv = CreateWindowManager.m_inst.GetWeaponUniqueInfo(in_bag.itemUniqueNo).inUpgradeCount;
		}
		else
		{
			minLv = CreateWindowManager.m_inst.GetArmorUniqueInfo(in_bag.itemUniqueNo).inUpgradeCount;
		}

		foreach(InventoryListResponsePacket.Bag bag in bags)
		{
			// Equipped and already picked bags are never candidates; in_bag itself is only the
			// starting point.
			if(bag.itemUniqueNo != in_bag.itemUniqueNo && !IsUsedMaterialItem(bag.itemUniqueNo) && cw.IsEquip(bag.itemUniqueNo) == false)
			{
				int level = 0;
				if(itemKind == 2)
				{
					level = CreateWindowManager.m_inst.GetWeaponUniqueInfo(bag.itemUniqueNo).inUpgradeCount;
				}
				else
				{
					level = CreateWindowManager.m_inst.GetArmorUniqueInfo(bag.itemUniqueNo).inUpgradeCount;
				}

				//強化レベルの低い物か、装備中でない物を代入
				if(minLv > level || cw.IsEquip(minLvItem.itemUniqueNo))
				{
					// Example: in_bag equipped at +3 and a free +5 is found, so +5 is taken
					// because the current pick is equipped; a later free +4 then replaces it
					// because 5 is above 4.
					minLvItem = bag;
					minLv = level;
				}
			}
		}
		return minLvItem;
	}

	//同レシピ内で複数個所で使える素材か探す
	private bool IsUsedMaterialItem(long itemUniqueNo)
	{
		// Searches every material entry, so the same bag is not picked for two rows of one recipe.
		foreach(var materialItemize in MaterialItemizes)
		{
			if(materialItemize.IsUsed(itemUniqueNo))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 加工物の作成チェック
	/// </summary>
	/// <param name="result">Result.</param>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public IEnumerator CreateCheckExec(System.Action<bool> result)
	{
		// 所持金の確認
		if(m_recipe.create_cost > currentMoney)
		{
			// Each blocking path calls result(false) only from the OK window's callback, so the
			// caller hears of the failure after the message is closed.
			OkWindowExec.Create((res) => { result(false); }, StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR), StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_NOT_MONEY));
			yield break;
		}

		// 素材の所持数の確認
		if(!m_create_ok_Flag)
		{
			OkWindowExec.Create((res) => { result(false); }, StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR), StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_NOT_ITEM));
			yield break;
		}

		// 装備中のアバターは素材から外す
		foreach (var materialItemize in MaterialItemizes)
		{
			// For equippable avatar materials, bags currently equipped are removed from the picked
			// list; if that leaves none, the player is told to retry.
			if(materialItemize.materialItemElement.isEquipItem && materialItemize.materialItemElement.isAvatar)
			{
				List<MaterialInfo> findList = materialItemize.materialInfos.FindAll((material) =>
				{
					return !CreateWindowManager.m_inst.IsEquip(material.uniqueID);
				});

				if(findList.Count == 0)
				{
					OkWindowExec.Create((res) => { result(false); }, StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR), StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_SELECT_RETRY));
					yield break;
				}
				// Replaces the entry's list with the filtered copy, so UsedMaterialID and the
				// windows below no longer see the equipped bags.
				materialItemize.materialInfos = findList;
			}
		}

		//素材選択をさせるかの判定
		bool[] ids;
		// isMaterialSelect can change the first picked entry of flagged materials before
		// MaterialItemizes is handed to the selection window.
		if(isMaterialSelect(out ids) == true)
		{
			CreateMaterialSelectWindow.Create((GameConstants.WindowResult res) =>
			{
				// Cancel shows both windows again and refreshes them with SetInfo. Close closes
				// the select window. Any other result refreshes, starts this check again, and
				// hides both windows when it reports success.
				if(res == GameConstants.WindowResult.CANCEL)
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
					SetInfo(m_recipe);
				}
				else if(res == GameConstants.WindowResult.CLOSE)
				{
					selectWindow.CloseExec(GameConstants.WindowResult.CLOSE);
				}
				else
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
					SetInfo(m_recipe);
					StartCoroutine(CreateCheckExec((bool c_res) =>
					{
						if(c_res)
						{
							selectWindow.gameObject.SetActive(false);
							gameObject.SetActive(false);
						}
					}));
				}
			}, m_recipe, MaterialItemizes, productItemElements, ids);
			// Called as soon as the selection window exists, not when it closes; the rest of the
			// craft continues inside that window's callback.
			result(true);
			yield break;
		}
		
		// 消費アイテム確認
		if(!isJewelOnly())
		{
			CreateCheckWindow.Create((GameConstants.WindowResult res) =>
			{
				if(res == GameConstants.WindowResult.CANCEL)
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
				}
				else if(res == GameConstants.WindowResult.CLOSE)
				{
					selectWindow.CloseExec(GameConstants.WindowResult.CLOSE);
				}
				else
				{
					gameObject.SetActive(true);
					selectWindow.gameObject.SetActive(true);
					SetInfo(m_recipe);
					StartCoroutine(CreateCheckExec((bool c_res) =>
					{
						if(c_res)
						{
							selectWindow.gameObject.SetActive(false);
							gameObject.SetActive(false);
						}
					}));
				}
			}, MaterialItemizes, m_recipe, productItemElements);
			result(true);
			yield break;
		}

		// Only exactly 1 goes to the single flow; 0, -1 and values above 1 all take the
		// count-selection flow.
		if(createMax != 1)
		{
			yield return CreateMultiple(result);
		}
		else
		{
			yield return CreateSingle(result);
		}
	}

	/// <summary>
	/// 加工物の作成（単体）
	/// 1回のみの作成
	/// </summary>
	/// <returns>The exec.</returns>
	private IEnumerator CreateSingle(System.Action<bool> result)
	{
		// Stays false unless the confirm window's callback reports yes.
		bool isCreate = false;

		// 確認中はウィンドウを画面外へ移動
		Vector3 selectWindowPos = selectWindow.transform.position;
		Vector3 detailWindowPos = transform.position;
		// Moving the windows far off-screen keeps them active while the confirm window is shown;
		// both positions are restored once it closes.
		Vector3 hidePos = new Vector3(10000f, 0f);
		transform.position = selectWindow.transform.position = hidePos;

		YesNoWindow createConfirmWindow = YesNoWindow.Create((bool res) =>
		{
			isCreate = res;
		});
		createConfirmWindow.SetText(
			StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_CREATE),
			string.Format(StringTable.GetStringTable(StringTable.TableData.INT_MESSAGE_CREATE_CHECK), m_recipe.recipe_name) + "\n" + StringTable.GetStringTable(StringTable.TableData.INT_QUEST_WINDOW_OPERATE_BUTTON_LEFT));
		createConfirmWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_YES), StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_NO));

		// Waits by polling: the confirm window only reports back through its callback, and its
		// deactivation marks the end.
		while (createConfirmWindow.gameObject.activeSelf)
		{
			yield return null;
		}
		Destroy(createConfirmWindow.gameObject);

		// ウィンドウの位置を戻す
		transform.position = detailWindowPos;
		selectWindow.transform.position = selectWindowPos;

		// On no, result(false) is reported; on yes, result is not called and the flow continues in
		// ItemCreateExec.
		if(!isCreate)
		{
			result(false);
			yield break;
		}

		// Runs inside this coroutine, so the caller's yield waits for the server round trip and
		// reload.
		yield return ItemCreateExec();
	}

    /// <summary>
    /// 加工物の作成（複数）
    /// 指定した回数の作成
    /// </summary>
    /// <returns>The exec.</returns>
    private IEnumerator CreateMultiple(System.Action<bool> result)
    {
		// Stays 0 unless CheckCreateCount reports a chosen count.
		int createCnt = 0;
		bool isCreate = false;

		// 確認中はウィンドウを画面外へ移動
		Vector3 selectWindowPos = selectWindow.transform.position;
		Vector3 detailWindowPos = transform.position;
		Vector3 hidePos = new Vector3(10000f, 0f);
		transform.position = selectWindow.transform.position = hidePos;

		// Starts the count picker at 1; any re-prompts after a declined confirmation happen inside
		// CheckCreateCount.
		yield return CheckCreateCount((ret, cnt)=>{
			createCnt = cnt;
			isCreate = ret;
		}, 1);

		// Only the detail window is restored here; the select window stays off-screen unless the
		// player backs out below.
		transform.position = detailWindowPos;

		// A zero count or a decline both abort with result(false), as in CreateSingle.
		if(createCnt <= 0 || !isCreate)
		{
			selectWindow.transform.position = selectWindowPos;
			result(false);
			yield break;
		}
        // result is not called on this path.
        yield return MultipleItemCreateExec(createCnt);
    }

	/// <summary>
	/// Asks for a count between 1 and createMax, then for a yes/no confirmation. Declining the
	/// confirmation reopens the count picker at the chosen count. The answer is reported through
	/// ret as (accepted, count).
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	IEnumerator CheckCreateCount(System.Action<bool, int> ret, int defaultCount = 1)
	{
		int createCnt = 0;
		bool isCreate = false;
		string message = string.Empty;

		Dictionary<int , int> materialItemDic = new Dictionary<int, int>();
		ClientRecipesElement.CreateMaterialInfo materialInfo;

		// Builds the per-craft need for each distinct item number, adding up repeated rows the
		// same way as CalculateCreateMax.
		for(int i = 0; i < m_recipe.createMaterialInfos.Length; i++)
		{
			materialInfo = m_recipe.createMaterialInfos[i];
			if(materialInfo.item_no > 0)
			{
				if(materialItemDic.ContainsKey(materialInfo.item_no) == false)
				{
					materialItemDic[materialInfo.item_no] = (int)materialInfo.need_count;
				}
				else
				{
					materialItemDic[materialInfo.item_no] += materialInfo.need_count;
				}
			}
		}

		foreach(var materialItemData in materialItemDic)
		{
			ItemElement materialItem;
			materialItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(materialItemData.Key);
			
			if(materialItem != null)
			{
				// Each item shows its name, then the per-craft need times the count, then 個、. With
				// a need of 3 and count 4 the number shown is 12.
				message = string.Format("{0}{1}{2}個、", message, materialItem.jpName, (materialItemData.Value * defaultCount));
			}
		}
		// The cost is appended last, multiplied by the same count.
		message = message + string.Format("{0}", (m_recipe.create_cost * defaultCount));

		//一括作成数の選択ウィンドウを表示
		CountWindow cntwin = CountWindow.Create((create, cnt) =>
		{
			createCnt = cnt;
			isCreate = create;
		}, 
			StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_CREATE), 
			string.Format(StringTable.GetStringTable(StringTable.TableData.INT_MESSAGE_CREATE_NUM_SELECT), message),
			StringTable.GetStringTable(StringTable.TableData.INT_MESSAGE_CREATE_NOW),
			StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_YES), 
			StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_NO),
			1,
			createMax,
			defaultCount
		);
		
		// Rebuilds the same message each time the count changes, so totals always match the count
		// being shown.
		cntwin.ChangeFunc = (count) =>
		{
			message = string.Empty;

			foreach(var materialItemData in materialItemDic)
			{
				ItemElement materialItem;
				materialItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(materialItemData.Key);
				
				if(materialItem != null)
				{
					message = string.Format("{0}{1}{2}個、", message, materialItem.jpName, (materialItemData.Value * count));
				}
			}
			
			message = message + string.Format("{0}", (m_recipe.create_cost * count));

			cntwin.MessageLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.INT_MESSAGE_CREATE_NUM_SELECT), message);
		};

		// Polls until the count window deactivates itself, then destroys it; the callback has
		// already set createCnt and isCreate.
		while (cntwin.gameObject.activeSelf)
		{
			yield return null;
		}
		Destroy(cntwin.gameObject);

		// A cancelled count window is reported with whatever count the callback passed.
		if(!isCreate)
		{
			ret(isCreate, createCnt);
			yield break;
		}

		// 選択した数で作成してよいかの確認
		YesNoWindow window = YesNoWindow.Create((create) =>
		                                        {
			isCreate = create;
		});
		window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_YES), StringTable.GetStringTable(StringTable.TableData.INT_YESNO_WINDOW_NEW_NO));
		window.SetText(
			StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_CREATE),
			string.Format(StringTable.GetStringTable(StringTable.TableData.INT_MESSAGE_CREATE_CHECK_0), m_recipe.recipe_name, createCnt) + "\n" + StringTable.GetStringTable(StringTable.TableData.INT_QUEST_WINDOW_OPERATE_BUTTON_LEFT)
			);

		while (window.gameObject.activeSelf)
		{
			yield return null;
		}
		// A "no" here leads to a nested call whose answer overwrites isCreate and createCnt.
		Destroy(window.gameObject);

		if(isCreate == false)
		{
			// 作成数の選択に戻る
			yield return CheckCreateCount((create, cnt) =>
			{
				isCreate = create;
				createCnt = cnt;
			}, createCnt);
		}

		// Called exactly once per call, after any nested re-prompt has finished.
		ret(isCreate, createCnt);
	}

	/// <summary>
	/// Flattens the picked bags into the id list sent for a single craft. For each entry it adds
	/// ids in order until the summed counts reach need_count. With a need of 5 and bags of 3 and 4,
	/// both ids are sent because 3 is short and 7 is enough.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	long[] UsedMaterialID()
	{
		List<long> newInfos = new List<long>();
		for(int index = 0; index < MaterialItemizes.Count; index ++)
		{
			//依頼用のアイテムを決定する
			int notEquipCnt = 0;
			foreach(MaterialInfo minfo in MaterialItemizes[index].materialInfos)
			{
				newInfos.Add(minfo.uniqueID);
				notEquipCnt += minfo.num;
				// A zero-count entry adds its id without moving toward the need.
				if(notEquipCnt >= m_recipe.createMaterialInfos[index].need_count)
				{
					break;
				}
			}
		}
		return newInfos.ToArray();
	}

	/// <summary>
	/// ショートカットに登録されている素材の更新
	/// </summary>
	private List<long> GetShortCutMaterialIDs()
	{
		// Collects every picked bag id of materials with isShortCut equal to 1, including bags
		// beyond what the craft consumes.
		List<long> shortCutUniqueNos = new List<long>();
		foreach (var materialItemize in MaterialItemizes)
		{
			if (materialItemize.materialItemElement.isShortCut != 1)
			{
				continue;
			}
			foreach (MaterialInfo info in materialItemize.materialInfos)
			{
				shortCutUniqueNos.Add(info.uniqueID);
			}
		}
		return shortCutUniqueNos;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	IEnumerator ItemCreateExec()
	{
		// コネクト中ダイアログを表示する
		CommonUtilBase.CreateConnectDialog();

		// Computed after the avatar filtering and any selection changes in CreateCheckExec, since
		// both edit materialInfos.
		long[] in_uniqueNos = UsedMaterialID();

		// 合成実行
		CreationResponsePacket resPacket = null;
		// Sends the recipe number, the chosen bag ids and an empty int array, then waits for the
		// response packet.
		yield return CommonApi.CreationStart((packet) => { resPacket = packet; }, m_recipe.recipe_no, in_uniqueNos, new int[0]);

		bool isError = false;
		ServerApiResult result = resPacket.result;

		// Each error path closes the connect dialog before its message. isError then triggers a
		// reload and a return to the previous screen.
		if(result == ServerApiResult.CREATION_EXSIST_MATERIAL_NG || result == ServerApiResult.NOT_ENOUGH_ITEM)
		{
			// サーバーより、素材の不整合・不足が返された場合の警告処理
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR),
			                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_MATERIAL_CHECK));
			isError = true;
		}
        else if (result == ServerApiResult.ALREADY_CREATED_ITEM)
        {
			// その他のエラー
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR), 
			                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_BROKEN));
			isError = true;
        }
        else
        {
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(resPacket.item_no);

			// ショートカットに登録されている素材の更新
			List<long> shortCutUniqueNos = GetShortCutMaterialIDs();
			// The shortcut update only runs when a material with a shortcut was picked; it runs
			// before the result message.
			if(shortCutUniqueNos.Count > 0)
			{
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortCutUniqueNos.ToArray());
			}

			if(item == null)
			{
				CommonUtilBase.DeleteConnectDialog();
				yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR), 
				                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_BROKEN));
				isError = true;
			}
			else
			{
				// A single craft always reports a count of 1; a garage craft gets an extra note
				// appended.
				string itemName = string.Format(StringTable.GetStringTable(StringTable.TableData.INT_GUILD_FACILITY_DIALOG_CRIST_0), item.jpName, 1);

				// 応用生産画面の場合はその旨をメッセージに出す
				if (resPacket.created_in_garage == true)
				{
					itemName = string.Format("{0}{1}", itemName, StringTable.GetStringTable(StringTable.TableData.INT_GUILD_FACILITY_CRAFT_APPLY));
				}

				// The select window only goes back once the player closes the success message; the
				// reload below runs meanwhile.
				OkWindowExec.Create((res)=>{
					selectWindow.OnBackKey();
				}, StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_CREATE), itemName);
				// Set before reloading, so the manager is told a craft happened.
				CreateWindowManager.m_inst.isCreateItem = true;

				yield return CreateWindowManager.m_inst.InitExec();

				// コネクト中ダイアログを閉じる
				CommonUtilBase.DeleteConnectDialog();
			}
        }

		if(isError)
		{
			// The reload comes before going back, so the previous screen shows the updated
			// inventory.
			yield return CreateWindowManager.m_inst.InitExec();
			selectWindow.OnBackKey();
		}
	}

	/// <summary>
	/// Sends one request holding createCnt crafts. It shows at most one error message however many
	/// crafts failed. It then tallies successes per recipe product into one summary message, and
	/// always ends by marking a craft and reloading.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity"), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	IEnumerator MultipleItemCreateExec(int createCnt)
	{
		CreationListResponsePacket resPacket = null;
		// Built before the connect dialog; index i feeds the i-th craft in the request.
		List<List<long>> createData = MultiCreateUsedMaterialID(createCnt);

		// コネクト中ダイアログを表示する
		CommonUtilBase.CreateConnectDialog();

		// リクエスト開始
		CreatinListRequest req = new CreatinListRequest(CreatinListRequest.CreationMode.CREATION_GRD, m_recipe.recipe_no);
		
		for (int i = 0; i < createCnt; i++)
		{
			// Each craft gets its own bag ids, an empty item info array, false and an empty int
			// array.
			req.Add(createData[i].ToArray(), new MinimumItemInfo[0], false, new int[0]);
		}

		yield return CommonApi.CreationStart((packet) => { resPacket = packet; }, req);

		string message = string.Empty;
		// The first result's item number stands for all of them when checking that the product is
		// known.
		ItemElement targetItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(resPacket.list[0].item_no);
		bool isShowError = false;
		bool isGarage = false;
		int successCount = 0;
		bool[] productResult = new bool[resPacket.list.Length];

		for(int i = 0; i < resPacket.list.Length; i++)
		{
			var creation = resPacket.list[i];
			ServerApiResult createResult = creation.result;

			if(createResult == ServerApiResult.CREATION_EXSIST_MATERIAL_NG || createResult == ServerApiResult.NOT_ENOUGH_ITEM)
			{
				productResult[i] = false;
				// isShowError limits the batch to one error window; later failures only mark
				// productResult.
				if(!isShowError)
				{
					CommonUtilBase.DeleteConnectDialog();
					isShowError = true;
					yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR),
					                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_MATERIAL_CHECK));
				}
			}
			else if(createResult == ServerApiResult.ALREADY_CREATED_ITEM)
			{
				productResult[i] = false;
				if(!isShowError)
				{
					CommonUtilBase.DeleteConnectDialog();
					isShowError = true;
					yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR),
					                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_BROKEN));
				}
			}
			else
			{
				// Marked successful even when the product item is unknown, but successCount only
				// counts known items.
				productResult[i] = true;
				if(targetItem == null)
				{
					if(!isShowError)
					{
						isShowError = true;
						yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_ERROR),
						                                StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_BROKEN));
					}
				}
				else
				{
					successCount++;
					if(creation.created_in_garage)
					{
						isGarage = true;
					}
				}
			}
		}

		// ショートカットに登録されている素材の更新
		List<long> shortCutUniqueNos = GetShortCutMaterialIDs();
		if(shortCutUniqueNos.Count > 0)
		{
			yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortCutUniqueNos.ToArray());
		}

		if(successCount > 0)
		{
			// 生産品ごとの成功数を集計
			List<int> productCount = new List<int>();
			// Counts successful results whose item number matches each recipe product. For
			// example, results A, A, B, error, A give A 3 and B 1.
			for (int i = 0; i < m_recipe.createProductInfos.Length; i++)
			{
				productCount.Add(0);
				for(int j = 0; j < resPacket.list.Length; j++)
				{
					if(productResult[j] && m_recipe.createProductInfos[i].item_no == resPacket.list[j].item_no)
					{
						productCount[i]++;
					}
				}

				if(productCount[i] > 0)
				{
					ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_recipe.createProductInfos[i].item_no);
					message = message + string.Format(StringTable.GetStringTable(StringTable.TableData.INT_GUILD_FACILITY_DIALOG_CRIST_0), item.jpName, productCount[i]);
					message = message + "\n";
				}
			}

			// 応用生産画面の場合はその旨をメッセージに出す
			if(isGarage)
			{
				message = string.Format("{0}{1}", message, StringTable.GetStringTable(StringTable.TableData.INT_GUILD_FACILITY_CRAFT_APPLY));
			}

			// コネクト中ダイアログを閉じる
			CommonUtilBase.DeleteConnectDialog();

			OkWindowExec.Create((res)=>{selectWindow.OnBackKey();},
			                    StringTable.GetStringTable(StringTable.TableData.INT_CREATE_ITEM_DETAIL_CREATE),
			                    message);
		}
		else
		{
			// With no successes no message is shown; the connect dialog is closed and the select
			// window goes back at once.
			CommonUtilBase.DeleteConnectDialog();
			selectWindow.OnBackKey();
		}

		// Runs after both branches, so the reload happens whether or not anything succeeded.
		CreateWindowManager.m_inst.isCreateItem = true;
		yield return CreateWindowManager.m_inst.InitExec();
	}

    /// <summary>
    /// ウィンドウ有効設定
    /// </summary>
    /// <param name="enable">ウィンドウ有効</param>
    private void WindowOnOff(bool enable)
    {
        // ウィンドウ有効設定
        for (int idx = 0; idx < transform.childCount; idx++)
        {
            // Only the children are switched; the window's own GameObject keeps its active state.
            var child = transform.GetChild(idx).gameObject;
            CommonUtil.SetActiveRecursively(child, enable);
        }
    }

#region FocusObjListTask
    /// <summary>
    /// inputEventのフォーカス先の設定
    /// </summary>
    /// <returns>The focus object list.</returns>
    public List<GameObject> GetFocusObjList()
    {
        // Order of the focus targets: product detail, material detail, then the parent of the
        // product detail label.
        List<GameObject> objList = new List<GameObject>();

        objList.Add(ProductDetailWindow);
        objList.Add(MaterialDetailWindow);
        objList.Add(ProductDetailLabel.transform.parent.gameObject);
        return objList;
    }
#endregion

	/// <summary>
	/// 子コントロールのクリックイベントの受け取り
	///  CreateItemDetailWindow => CreateItemSelectWindow => CreateItemListWindow
	/// 　　　　　         => SkillCreateItemSelectWindow => SkillCreateItemListWindow
	///  CreateItemDetailWindow => SkillProductItemDetailWindow 
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// A null click is ignored; only the object named "HelpProductPanel" has an action.
		GameObject clickUI = component;
		if (clickUI != null)
		{
			switch(clickUI.name)
			{
			// Hides both windows while the product detail window is open, passing the product
			// elements built by SetInfo.
			case "HelpProductPanel":
				// 加工アイテム説明ウィンドウ表示
				selectWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);
				SkillProductItemDetailWindow.Create(
                    (GameConstants.WindowResult res)=>
					{
						// Shows both windows again whatever result the detail window reports.
						gameObject.SetActive(true);
						
						selectWindow.gameObject.SetActive(true);
						
					}, 
					productItemElements, m_recipe.recipe_name);
                 break;
			default:
				break;
			}
		}
	}
}
