/*
 * Shows the confirmation step before crafting an item from a recipe. The window lists each chosen
 * material stack as a bar in a scrollable grid, along with the product list (counts and
 * percentages), the cost, the player's money, and a detail window for the selected material.
 * Create instantiates the prefab, stores the callback and calls SetInfo. SetInfo relies on
 * barList, the bar prefab and detailWindow, which Awake sets up. Pressing Yes asks for
 * confirmation and runs ItemCreateExec, which picks the unique IDs to send, calls the server and
 * shows a success or error window. Closing through No, the back key or the success window destroys
 * both windows and reports a WindowResult through the stored callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreateCheckWindow : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel CostLabel;

	[SerializeField]
	private UILabel YesLabel;

	[SerializeField]
	private UILabel NoLabel;

	[SerializeField]
	private UILabel CostTextLabel;

	[SerializeField]
	private UILabel UnitLabel;

	[SerializeField]
	private UILabel NeedMaterialTextLabel;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIDraggablePanel parentDragablePanel;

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

	[SerializeField]
	private UILabel playerMoneyLabel;

	[SerializeField]
	private UILabel playerMoneyTextLabel;

	[SerializeField]
	private UILabel playerMoneyUnitLabel;

	/// <summary>
	/// Bars built by CreateMaterialBar, added in MaterialItemizeList order, so a bar's position
	/// matches its material index.
	/// </summary>
	List<CreateMaterialBar> barList;

	GameObject MaterialBarPrefab;

	ClientRecipesElement m_recipe;

	ItemElement[] productItemElements;

	/// <summary>
	/// True from the moment the create request starts until its result dialog is finished;
	/// OnBackKey does nothing while it is set.
	/// </summary>
	bool isBackKey;

	List<CreateItemDetailWindow.MaterialItemize> MaterialItemizeList;

	CreateSelectedItemDetailWindow detailWindow;

	/// <summary>
	/// Callback from Create. It receives No on No or back, and Yes or Ok once the success window
	/// closes.
	/// </summary>
	System.Action<GameConstants.WindowResult> result;

	/// <summary>
	/// Handed to each bar together with this GameObject so the bar can reach SelectExec by name;
	/// renaming SelectExec requires changing this string.
	/// </summary>
	readonly string SELECT_METHOD_NAME = "SelectExec";

	readonly float WINDOW_HALF_SIZE = 200.0f;

	UIFocusableComponent m_FocusCom;

	public static CreateCheckWindow Create(System.Action<GameConstants.WindowResult> res, List<CreateItemDetailWindow.MaterialItemize> materialItemize, ClientRecipesElement in_recipeEle, ItemElement[] productItems)
	{
		// Builds the window from the "create_window_2" prefab under the UI root.
		var windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "create_window_2");
		var comp = windowObject.GetComponent<CreateCheckWindow>();
		comp.result = res;
		comp.SetInfo(materialItemize, in_recipeEle, productItems);
		return comp;
	}

	protected override void Awake()
	{
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_CHECK_WINDOW_CHECK);
		YesLabel.text = StringTable.GetStringTable(StringTable.TableData.CMD_YES);
		NoLabel.text = StringTable.GetStringTable(StringTable.TableData.CMD_NO);
		ProductItemTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_PRODUCT_LIST);
		ProbabilityTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_PRODUCT_PROB_LIST);
		NeedMaterialTextLabel.text = StringTable.GetStringTable(StringTable.TableData.WTS_NEED_MATERIAL);
		playerMoneyTextLabel.text = StringTable.GetStringTable(StringTable.TableData.WINDOW_NAME_MONEY_GET);
		// Every bar SetInfo creates is instantiated from this prefab.
		MaterialBarPrefab = (GameObject)Resources.Load("prefabs/releases/menu/[7.4]Dialog_Tenant/[7.8.4]Create/CreateMaterialBar");
		barList = new List<CreateMaterialBar>();
		// SetFocus runs here, before SetInfo has created any bars, so the focus list built now
		// holds no material bars.
		detailWindow = CreateSelectedItemDetailWindow.Create();
		SetFocus();
	}

	/// <summary>
	/// ウインドウの情報を設定
	/// </summary>
	/// <param name="materialItemize">アイテム素材</param>
	public void SetInfo(List<CreateItemDetailWindow.MaterialItemize> materialItemize, ClientRecipesElement in_recipe, ItemElement[] in_productItems)
	{
		// Removes bars from a previous call so SetInfo can be called again on the same window.
		DeleteBar();
		m_recipe = in_recipe;
		MaterialItemizeList = materialItemize;

		for (var i = 0; i < MaterialItemizeList.Count && i < materialItemize.Count; i++)
		{
			// GetMaterialNeedCount reads m_recipe.createMaterialInfos with the same index, so the
			// recipe needs at least as many material entries as this list.
			CreateMaterialBar(MaterialItemizeList[i].materialItemElement, MaterialItemizeList[i].allNum, i);
		}

		CostTextLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_COST_GOLD);
		YesLabel.text = StringTable.GetStringTable(StringTable.TableData.CMD_YES);
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_CHECK_WINDOW_CHECK);
		// Lays out the bars just added; this works because DeleteBar destroyed the old ones
		// immediately.
		Grid.Reposition();
		UnitLabel.text = "G";
		CostLabel.text = CommonUtil.GetTextOfMoneyAmount(m_recipe.create_cost);
		var playerMoney = SceneManager.fieldPlayerManager.GetMyPlayer().GetComponent<PlayerController>().playerStatus.money;
		playerMoneyLabel.text = CommonUtil.GetTextOfMoneyAmount(playerMoney);
		// Both labels are cleared because SetProductLabels only appends to them.
		ProductItemLabel.text = string.Empty;
		ProbabilityLabel.text = string.Empty;
		productItemElements = in_productItems;
		SetProductLabels();
		// Selects the first material so the detail window and bar highlight start filled; this
		// requires at least one material.
		SelectExec(0);
	}

	private string GetItemRankText(ItemElement material)
	{
		// Kind 2 always gets the rank text, kind 3 only with sub kind 4 or 42; every other item
		// gets an empty string.
		if (material.itemKind == 2)
		{
			return StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_ARMOR_SCARCITY_SMALL) + material.itemLv;
		}
		else if (material.itemKind == 3)
		{
			if (material.itemsubKind == 4 || material.itemsubKind == 42)
			{
				return StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_ARMOR_SCARCITY_SMALL) + material.itemLv;
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// 生成品のテキストを設定
	/// </summary>
	private void SetProductLabels()
	{
		// Entry i of productItemElements is paired with m_recipe.createProductInfos[i], so the
		// recipe must have at least as many product infos.
		for (var i = 0; i < productItemElements.Length; i++)
		{
			// Number of lines in the label before this product is appended.
			var buttonNum = Mathf.FloorToInt(ProductItemLabel.relativeSize.y);
			var itemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find(productItemElements[i].itemNo);
			var productInfo = m_recipe.createProductInfos[i];
			var minMaxText = string.Empty;

			// Equal bounds show one number, e.g. 2 gives "2"; otherwise a range, e.g. 1 and 3 give
			// "1~3".
			if (productInfo.min_num == productInfo.max_num)
			{
				minMaxText = productInfo.min_num.ToString();
			}
			else
			{
				minMaxText = productInfo.min_num + "~" + productInfo.max_num;
			}

			ProductItemLabel.text +=
				productItemElements[i].jpName + GetItemRankText(itemEle) + "x" + minMaxText + "\n";
			ProbabilityLabel.text += productInfo.probability + "%" + "\n";

			// Lines this product took. If its name wraps to 3 lines, lineNum is 3 and two extra
			// newlines go into ProbabilityLabel, so each percentage stays on the first line of its
			// product.
			var lineNum = Mathf.FloorToInt(ProductItemLabel.relativeSize.y) - buttonNum;
			if (lineNum >= 2)
			{
				for (int j = 0; j < lineNum - 1; j++)
				{
					ProbabilityLabel.text += "\n";
				}
			}
		}
		// Enables the collider only when the product text, scaled to local units, is taller than
		// the window's height less 10.
		ProductDetailWindow.GetComponent<Collider>().enabled = (ProductItemLabel.relativeSize.y * ProductItemLabel.transform.localScale.y > ProductDetailWindow.transform.localScale.y - 10);
	}

	/// <summary>
	/// 素材アイテム表示ウィンドウの生成
	/// </summary>
	/// <param name="ele">使用素材アイテム</param>
	/// <param name="index">リスト位置</param>
	void CreateMaterialBar(ItemElement ele, int havItemNum, int index)
	{
		CreateMaterialBar createMaterialBarTemp;
		// The bar is parented to the grid so Reposition places it.
		var barObject = ChatWindowExec.CreatePreUI(MaterialBarPrefab, Grid.transform);

		if (barObject != null)
		{
			// Dragging on a bar scrolls the parent panel instead of being swallowed by the bar.
			var dragComponent = barObject.AddComponent<UIDragPanelContents>();
			dragComponent.draggablePanel = parentDragablePanel;
		}

		createMaterialBarTemp = barObject.GetComponent<CreateMaterialBar>();
		barList.Add(createMaterialBarTemp);
		var need = GetMaterialNeedCount(index);
		// The display info comes from the first stack's unique ID only.
		var res = CreateWindowManager.m_inst.GetItemInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);

		if (ele.itemKind == 2)
		{
			var info = new CreateMaterialSelectWindow.ArmorItemInfo();
			info.bag = res.Value;
			info.effect = CreateWindowManager.m_inst.GetArmorUniqueInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);
			createMaterialBarTemp.SetArmorInfo(info, ele, MaterialItemizeList[index].materialInfos.Count);
		}
		else if (ele.itemKind == 3)
		{
			var info = new CreateMaterialSelectWindow.WeaponItemInfo();
			info.bag = res.Value;
			info.effect = CreateWindowManager.m_inst.GetWeaponUniqueInfo(MaterialItemizeList[index].materialInfos[0].uniqueID);
			createMaterialBarTemp.SetWeaponInfo(info, ele, MaterialItemizeList[index].materialInfos.Count);
		}
		// True only when the bag info exists and either names an unlocking character or reports
		// the item as enhanced.
		var slinkage = res.HasValue && (CommonUtil.GetUnlockEquipLvItemCharaName(res.Value) != string.Empty || CommonUtil.GetItemTypeEnhanced(res.Value));
		createMaterialBarTemp.SetInfo(gameObject, SELECT_METHOD_NAME, ele, index, need, havItemNum, WINDOW_HALF_SIZE, slinkage);
	}

	/// <summary>
	/// 素材アイテム表示ウィンドウの削除
	/// </summary>
	void DeleteBar()
	{
		if (barList != null)
		{
			for (var i = 0; i < barList.Count; i++)
			{
				// DestroyImmediate, not Destroy, so old bars are gone before SetInfo adds new bars
				// and repositions the grid in the same frame.
				DestroyImmediate(barList[i].gameObject);
			}
			barList.Clear();
		}
	}
	/// <summary>
	/// 必要素材数を取得
	/// </summary>
	/// <param name="index">素材位置</param>
	/// <returns></returns>
	int GetMaterialNeedCount(int index)
	{
		return m_recipe.createMaterialInfos[index].need_count;
	}
	/// <summary>
	/// 実行
	/// </summary>
	/// <param name="in_no">素材位置</param>
	public void SelectExec(int in_no)
	{
		// Weapons and armor (kinds 2 and 3) pass the first stack's unique ID so the detail window
		// shows that instance; other items are shown by element only.
		var ele = MaterialItemizeList[in_no].materialItemElement;
		if (ele.itemKind == 2 || ele.itemKind == 3)
		{
			detailWindow.SetInfo(ele, MaterialItemizeList[in_no].materialInfos[0].uniqueID);
		}
		else
		{
			detailWindow.SetInfo(ele);
		}
		foreach (var temp in barList)
		{
			// Each bar compares in_no with its own index to set its highlight.
			temp.BackColorCheck(in_no);
		}
	}

	/// <summary>
	/// For each material, collects stack IDs until their summed num reaches need_count. Example:
	/// need 5 with stacks of 3, 3, 3 adds the first (count 3) and second (count 6), then stops,
	/// giving two IDs. The for increment resets count for the next material.
	/// </summary>
	long[] UsedMaterialID()
	{
		var uniqueIDList = new List<long>();

		for (int i = 0, count = 0; i < MaterialItemizeList.Count; i++, count = 0)
		{
			foreach (var materialEle in MaterialItemizeList[i].materialInfos)
			{
				if (count >= m_recipe.createMaterialInfos[i].need_count) break;
				uniqueIDList.Add(materialEle.uniqueID);
				count += materialEle.num;
			}
		}

		return uniqueIDList.ToArray();
	}

	/// <summary>
	/// 生成処理
	/// </summary>
	IEnumerator ItemCreateExec()
	{
		long[] usedMaterialIDs = UsedMaterialID();

		// Every result branch below removes this connecting dialog.
		CommonUtilBase.CreateConnectDialog();

		ServerApiResult res = ServerApiResult.RESULT_SUCCESS;

		ItemElement createItem = null;

		CreationResponsePacket resPacket = null;

		isBackKey = true;

		// ---------------------------------------- 生成

		yield return CommonApi.CreationStart((packet) => { resPacket = packet; }, m_recipe.recipe_no, usedMaterialIDs, new int[0]);
				
		// resPacket is filled by the callback while CreationStart runs and is read only after it
		// finishes.
		res = resPacket.result;

		// ---------------------------------------- 結果表示

		if (res == ServerApiResult.RESULT_SUCCESS)
		{
			// A null item here falls back to the generic message instead of the success window.
			createItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(resPacket.item_no);

			List<long> shortCutIDList = new List<long>();

			foreach (var materialItemize in MaterialItemizeList)
			{
				// Only materials flagged isShortCut == 1 are sent, and all of their stacks are
				// included, not just the ones used.
				if (materialItemize.materialItemElement.isShortCut != 1)
				{
					continue;
				}

				foreach (var materialInfo in materialItemize.materialInfos)
				{
					shortCutIDList.Add(materialInfo.uniqueID);
				}
			}

			if (shortCutIDList.Count > 0)
			{
				yield return ShortCutManager.m_inst.ItemShortCutUpdate(shortCutIDList.ToArray());
			}

			if (createItem == null)
			{
				CommonUtilBase.DeleteConnectDialog();
				yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_WINDOW_NAME), StringTable.GetStringTable(StringTable.TableData.MARKET_INFO_ITEM_GET));
			}
			else
			{
				// Manager data is refreshed before the connecting dialog goes away.
				yield return CreateWindowManager.m_inst.InitExec();

				CommonUtilBase.DeleteConnectDialog();

				// Both windows are hidden rather than destroyed so the success window's callback
				// can still destroy them and invoke result: Yes maps to Yes, anything else to Ok.
				detailWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				var window = CreateSuccessWindow.Create(reslut => 
				{
					if (reslut == GameConstants.WindowResult.Yes)
					{
						Destroy(detailWindow.gameObject);
						Destroy(this.gameObject);
						result.Invoke(GameConstants.WindowResult.Yes);
					}
					else
					{
						Destroy(detailWindow.gameObject);
						Destroy(gameObject);
						result.Invoke(GameConstants.WindowResult.Ok);
					}
				});

				// Quest target info is refreshed only for non-garage creation; garage creation
				// adds an extra line to the message.
				if (!resPacket.created_in_garage)
				{
					CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null));

					// 生成アイテム取得メッセージ
					window.LabelSet(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_SUCCESS_WINDOW_NAME),
						StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_COMPITE),
						createItem,
						resPacket.amount);
				}
				else
				{
					window.LabelSet(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_SUCCESS_WINDOW_NAME),
						StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_COMPITE) + "\n" + StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_GARAGE_COMPITE),
						createItem,
						resPacket.amount);
				}

				CreateWindowManager.m_inst.isCreateItem = true;

				// When the recipe cannot be made again, the one-more button is removed before the
				// window is repositioned.
				bool on_more_create = CreateWindowManager.m_inst.CheckOnMoreCreate(m_recipe);

				if (on_more_create)
				{
					window.WindowReposition();
				}
				else
				{
					window.OneMoreButtonOff();
					window.WindowReposition();
				}
			}
		}
		else if (res == ServerApiResult.RESULT_ERR_NO)
		{
			// On any failure this window stays open so the player can try again or close it.
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_WINDOW_NAME), StringTable.GetStringTable(StringTable.TableData.ERR_CREATE));
		}
		else if (res == ServerApiResult.RESULT_ERR_CREATE_ALL_MATERIAL_BROKEN)
		{
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_WINDOW_NAME), StringTable.GetStringTable(StringTable.TableData.ERR_CREATE));
		}
		else if (res == ServerApiResult.RESULT_ERR_CREATE_BROKEN)
		{
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_WINDOW_NAME), StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_BROKEN_ERROR));
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_WINDOW_NAME), StringTable.GetStringTable(StringTable.TableData.MARKET_INFO_ITEM_GET));
		}
		// Re-enables the back key once the result dialog has been handled.
		isBackKey = false;
	}

	void WindowOnOff(bool enable)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject childObj = transform.GetChild(i).gameObject;
			CommonUtilBase.SetActiveRecursively(childObj, enable);
		}
	}

	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so the confirmation and create steps can wait on their dialogs.
		StartCoroutine(OnClickTask(component));
	}

	IEnumerator OnClickTask(GameObject component)
	{
		if (component.name == "ButtonYES")
		{
			string yesNoStr = string.Empty;

			// A recipe with taking false gets the present confirmation message; otherwise the
			// create confirmation is shown.
			if (!m_recipe.taking)
			{
				yesNoStr = StringTable.GetStringTable(StringTable.TableData.QUEST_PRESENT_CONFIRM_MESSAGE);
			}
			else
			{
				yesNoStr = StringTable.GetStringTable(StringTable.TableData.QUEST_CREATE_CONFIRM_MESSAGE);
			}

			bool yes_no_Flag = false;
			yield return GuildManager.CreateYesNoWindowTask((flag) => yes_no_Flag = flag, StringTable.GetStringTable(StringTable.TableData.MENU_CREATE_CHECK_WINDOW_CHECK), yesNoStr);

			if (yes_no_Flag)
			{
				yield return ItemCreateExec();
			}
		}
		else if (component.name == "ButtonNO")
		{
			// Closing without creating: both windows are destroyed and No is reported.
			Destroy(detailWindow.gameObject);
			Destroy(gameObject);
			result.Invoke(GameConstants.WindowResult.No);
		}
	}

	/// <summary>
	/// 戻る
	/// </summary>
	public override void OnBackKey()
	{
		// Ignored while an overlay panel is open, so the back key closes that first, and while a
		// create request is running.
		if (OverlayUiPanelControl.isExist || isBackKey)
		{
			return;
		}
		// The detail window is a separate object, so it is destroyed explicitly alongside this
		// one.
		Destroy(detailWindow.gameObject);
		result.Invoke(GameConstants.WindowResult.No);
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Builds vertical focus navigation over this window's objects followed by the detail window's
	/// objects. The cancel key moves focus to the No button instead of closing the window.
	/// </summary>
	private void SetFocus()
	{
		List<GameObject> focusObjlist = new List<GameObject>();
		focusObjlist.AddRange(GetFocusObjList());
		focusObjlist.AddRange(detailWindow.GetFocusObjList());
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(focusObjlist.ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(NoLabel.transform.parent.gameObject, false);
		};
	}

	private List<GameObject> GetFocusObjList()
	{
		// The order here sets the vertical focus order: product list, material bars, Yes, then No.
		var list = new List<GameObject>();
		list.Add(ProductDetailWindow);
		foreach (CreateMaterialBar item in barList)
		{
			list.Add(item.gameObject);
		}
		list.Add(YesLabel.transform.parent.gameObject);
		list.Add(NoLabel.transform.parent.gameObject);
		return list;
	}
}
