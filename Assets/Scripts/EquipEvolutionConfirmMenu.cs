/*
 * Shows a confirmation panel for evolving an equipment item and sends the evolution request. Init
 * fills the panel from the recipe info it receives, and the Evolution button then starts
 * ClickEvolutionButton. That coroutine gathers material unique numbers from the inventory list and
 * sends them to the server. It then switches the manager to a result menu or shows an error
 * window. m_isBackKey blocks the back key from Init until a request is finished, and while one is
 * running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EquipEvolutionConfirmMenu : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_Msglabel;
	[SerializeField]
	private UILabel m_EvolutionButtonLabel;
	[SerializeField]
	private UILabel m_CancelButtonLabel;
	[SerializeField]
	private EquipEvolutionDispBar m_DispBar;
	[SerializeField]
	private UILabel m_EvoLabel;
	[SerializeField]
	private UILabel m_MatLabel;
	[SerializeField]
	private DispItemBarBase[] m_MatDispBars;
	[SerializeField]
	private UILabel m_AuxiliaryItemLabel;
	[SerializeField]
	private BarListManager m_AuxiliaryItemList;
	/// <summary>
	/// The equipment being evolved; its unique number goes to the front of the material list sent
	/// to the server, and it is never taken as a material itself.
	/// </summary>
	private InventoryListResponsePacket.Bag m_SelectItem;
	private ClientRecipesElement m_ExecRecipie;
	/// <summary>
	/// Full inventory list taken from the recipe info; the material search walks it in order.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> m_ItemList;
	public List<InventoryListResponsePacket.Bag> SelectedAdditionalWeaponItems
	{
		get;
		set;
	}
	/// <summary>
	/// The same list object as the recipe info's bonusItemList, not a copy, so adding the success
	/// item in Init also changes the caller's list.
	/// </summary>
	private List<MinimumItemInfo> m_UseBonusItemList;
	private EquipEvolutionMenu.EvolutionRecipeInfo m_EvoInfo;
	/// <summary>
	/// Starts false, so the back key does nothing until Init has run.
	/// </summary>
	private bool m_isBackKey;

	protected override void Awake()
	{
		base.Awake();
		SetText();
		SetFocus();
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_READY);
		m_Msglabel.text = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_READY_MENTION);
		m_EvolutionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GO_EVOLUTION);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);
		// The equipment and material captions are optional in the prefab, so they are set only
		// when assigned.
		if (m_EvoLabel != null)
		{
			m_EvoLabel.text = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_READY_EQUIPMENT_LABEL);
		}
		if (m_MatLabel != null)
		{
			m_MatLabel.text = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_READY_MAT_LABEL);
		}
		m_AuxiliaryItemLabel.text = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_READY_BONUSITEM_LABEL);
	}

	public void Init(EquipEvolutionMenu.EvolutionRecipeInfo info, bool isUseSucessItem)
	{
		m_EvoInfo = info;
		m_UseBonusItemList = info.bonusItemList;
		m_SelectItem = info.item;
		m_ExecRecipie = info.ele;
		// Item master data for the selected equipment, used for its icon.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SelectItem.itemNo);
		m_DispBar.NameLabel.text = info.nameLabel;
		m_DispBar.SetItemIcon(itemElement);
		m_DispBar.ParamLabel.text = info.paramLabel;
		// An empty icon name hides the element icon rather than showing a blank sprite.
		if (info.attIconName == string.Empty)
		{
			m_DispBar.ElementIcon.enabled = false;
		}
		else
		{
			m_DispBar.ElementIcon.enabled = true;
			m_DispBar.ElementIcon.spriteName = info.attIconName;
		}
		m_DispBar.CommonParts.SetInfoEx(info);
		m_ItemList = info.allItemList;
		// Because m_UseBonusItemList and info.bonusItemList are one list, the count read below
		// includes this added success item; one bonus item plus the success item gives two bars.
		if (isUseSucessItem)
		{
			MinimumItemInfo useSucesccItemInfo = EquipEvolutionMenuManager.Inst.GetUseSucesccItemInfo();
			m_UseBonusItemList.Add(useSucesccItemInfo);
		}
		int count = info.bonusItemList.Count;
		EquipEvolutionAuxiliaryItemBar.BarMetaData[] metaDatas = null;
		// With no bonus items the list still gets one bar, built with item number 0 and amount 0.
		if (count == 0)
		{
			metaDatas = new EquipEvolutionAuxiliaryItemBar.BarMetaData[1];
			metaDatas[0] = new EquipEvolutionAuxiliaryItemBar.BarMetaData(0, 0);
		}
		else
		{
			metaDatas = new EquipEvolutionAuxiliaryItemBar.BarMetaData[count];
			for (int i = 0; i < count; i++)
			{
				MinimumItemInfo minimumItemInfo = info.bonusItemList[i];
				metaDatas[i] = new EquipEvolutionAuxiliaryItemBar.BarMetaData(minimumItemInfo.item_no, minimumItemInfo.item_amount);
			}
		}
		m_AuxiliaryItemList.meta_datas = metaDatas;
		// Material bars are optional; when present they are filled by a coroutine because some
		// entries need a server lookup.
		if (m_MatDispBars != null)
		{
			StartCoroutine(SetMatBar());
		}
		m_isBackKey = true;
	}

	private IEnumerator SetMatBar()
	{
		// All bars are hidden first, so bars beyond the number of chosen materials stay hidden.
		DispItemBarBase[] matDispBars = m_MatDispBars;
		foreach (DispItemBarBase bar in matDispBars)
		{
			bar.gameObject.SetActive(false);
		}
		for (int i = 0; i < m_MatDispBars.Length; i++)
		{
			// Stops at whichever is shorter, the bar array or the manager's chosen materials;
			// three bars and two materials show two bars.
			if (i >= EquipEvolutionMenuManager.Inst.MatEquipItem.Length)
			{
				break;
			}
			m_MatDispBars[i].gameObject.SetActive(true);
			InventoryListResponsePacket.Bag matItem = EquipEvolutionMenuManager.Inst.MatEquipItem[i];
			ItemElement mat = GlobalResources.GLOBAL_RESOURCES.itemData.find(matItem.itemNo);
			// A connect dialog is opened for each bar and closed at the end of the same iteration.
			CommonUtilBase.CreateConnectDialog();
			m_MatDispBars[i].SetItemInfo(mat, null, false);
			object res;
			// Kind 2 and kind 3 items get their name, parameter text and element icon from a
			// request, and the coroutine waits for it; other kinds keep only what SetItemInfo
			// showed.
			if (mat.itemKind == 2)
			{
				res = CommonUtil.GetWeaponUniqueInfo(matItem, delegate(CommonUtilBase.WeaponUniqueInfos arg1)
				{
					m_MatDispBars[i].NameLabel.text = arg1.name;
					m_MatDispBars[i].ParamLabel.text = arg1.param;
					m_MatDispBars[i].ElementIconPath = arg1.ElementIconPath;
					m_MatDispBars[i].CommonParts.SetInfoEx(arg1);
				});
				yield return res;
			}
			else if (mat.itemKind == 3)
			{
				res = CommonUtil.GetClothUniqueInfo(matItem, delegate(CommonUtilBase.ClothUniqueInfos arg1)
				{
					m_MatDispBars[i].NameLabel.text = arg1.name;
					m_MatDispBars[i].ParamLabel.text = arg1.param;
					m_MatDispBars[i].ElementIconPath = arg1.ElementIconPath;
					m_MatDispBars[i].CommonParts.SetInfoEx(arg1);
				});
				yield return res;
			}
			CommonUtilBase.DeleteConnectDialog();
		}
	}

	public override void OnChildClick(GameObject component)
	{
		string clickedName = component.name;
		if (clickedName != null)
		{
			if (clickedName == "EvolutionMaterialButton")
			{
				StartCoroutine(ClickEvolutionButton());
			}
			else if (clickedName == "CancelButton")
			{
				ClickCancelButton();
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			ClickCancelButton();
		}
	}

	private void ClickCancelButton()
	{
		EquipEvolutionMenuManager.Inst.ChangeMainMenu();
	}

	private List<long> GetMatItemList()
	{
		List<long> matUniqueNos = new List<long>();
		// Recipe entry 0 is left out; the selected item is added at the front of the request list
		// instead.
		for (int i = 1; i < m_ExecRecipie.createMaterialInfos.Length; i++)
		{
			int count = 0;
			foreach (InventoryListResponsePacket.Bag bag in m_ItemList)
			{
				if (bag.itemNo != m_ExecRecipie.createMaterialInfos[i].item_no)
				{
					continue;
				}
				if (count >= m_ExecRecipie.createMaterialInfos[i].need_count)
				{
					break;
				}
				count += bag.itemCount;
				matUniqueNos.Add(bag.itemUniqueNo);
			}
		}
		return matUniqueNos;
	}

	/// <summary>
	/// Collects the unique numbers of the bags used as materials and the distinct item numbers they
	/// cover, then passes both lists to dst. Weapon and armor entries take the manager's chosen
	/// materials in order, through matIndex, which carries over from one recipe entry to the next.
	/// Other entries take stacks until need_count is met. For example, with need 5 and stacks of 3
	/// and 4, both stacks are listed (count goes 3, then 7).
	/// </summary>
	private IEnumerator GetMatItemList(Action<List<long>, List<int>> dst)
	{
		CommonUtilBase.CreateConnectDialog();
		ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
		int matIndex = 0;
		List<long> matUniqueNos = new List<long>();
		List<int> rewriteItems = new List<int>();
		for (int i = 1; i < m_ExecRecipie.createMaterialInfos.Length; i++)
		{
			int count = 0;
			ItemElement itemElement = itemData.find(m_ExecRecipie.createMaterialInfos[i].item_no);
			foreach (InventoryListResponsePacket.Bag bag in m_ItemList)
			{
				// The need check comes before the item check, so the loop ends as soon as enough
				// is gathered.
				if (count >= m_ExecRecipie.createMaterialInfos[i].need_count)
				{
					break;
				}
				if (bag.itemNo != m_ExecRecipie.createMaterialInfos[i].item_no)
				{
					continue;
				}
				// Locked bags and the equipment being evolved are never used as material.
				if (bag.locked || m_SelectItem.itemUniqueNo == bag.itemUniqueNo)
				{
					continue;
				}
				if (itemElement.isWeapon || itemElement.isArmor)
				{
					InventoryListResponsePacket.Bag matItem = EquipEvolutionMenuManager.Inst.MatEquipItem[matIndex];
					// A bag counts only if its item number matches the next chosen material. Its
					// own unique number is not used; the chosen material's is.
					if (bag.itemNo != matItem.itemNo)
					{
						continue;
					}
					if (!matUniqueNos.Contains(matItem.itemUniqueNo))
					{
						matUniqueNos.Add(matItem.itemUniqueNo);
					}
					if (!rewriteItems.Contains(matItem.itemNo))
					{
						rewriteItems.Add(matItem.itemNo);
					}
					count++;
					matIndex++;
				}
				else
				{
					count += bag.itemCount;
					if (!matUniqueNos.Contains(bag.itemUniqueNo))
					{
						matUniqueNos.Add(bag.itemUniqueNo);
					}
					if (!rewriteItems.Contains(bag.itemNo))
					{
						rewriteItems.Add(bag.itemNo);
					}
				}
			}
		}
		dst(matUniqueNos, rewriteItems);
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

	private IEnumerator ClickEvolutionButton()
	{
		// Blocks the back key while the request is running; it is turned back on at the end, on
		// success or on error.
		m_isBackKey = false;
		List<long> matList = null;
		List<int> rewriteItems = null;
		// Waits for the collection to finish, so matList and rewriteItems are set before the next
		// line.
		yield return GetMatItemList(delegate(List<long> arg1, List<int> arg2)
		{
			matList = arg1;
			rewriteItems = arg2;
		});
		matList.Insert(0, m_SelectItem.itemUniqueNo);
		CommonUtilBase.CreateConnectDialog();
		CreationResponsePacket resPacket = null;
		object res;
		// Both calls use the same mode; the bonus item array is passed only when the list has
		// entries.
		if (m_UseBonusItemList.Count == 0)
		{
			res = CommonApi.CreationStart(delegate(CreationResponsePacket arg1)
			{
				resPacket = arg1;
			}, CreatinRequest.CreationMode.USE_SUCCESS_ITEM, m_ExecRecipie.recipe_no, matList.ToArray(), rewriteItems.ToArray());
		}
		else
		{
			res = CommonApi.CreationStart(delegate(CreationResponsePacket arg1)
			{
				resPacket = arg1;
			}, CreatinRequest.CreationMode.USE_SUCCESS_ITEM, m_ExecRecipie.recipe_no, matList.ToArray(), m_UseBonusItemList.ToArray(), rewriteItems.ToArray());
		}
		yield return res;
		CommonUtilBase.DeleteConnectDialog();
		if (resPacket.result == ServerApiResult.RESULT_SUCCESS)
		{
			// A successful call with item number 0 means the evolution itself failed, so the fail
			// result menu is shown.
			if (resPacket.item_no == 0)
			{
				EquipEvolutionMenuManager.Inst.ChangeResultFailMenu();
			}
			else
			{
				// The item number of the level-save bonus item is read from the first value of a
				// game constant. Its amounts are summed over the bonus list; two entries of amount
				// 1 and 2 give 3.
				int saveItemNo = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EVOLUTIONLEVEL_SAVE_ITEM).value[0]);
				int saveItemCount = 0;
				foreach (MinimumItemInfo bonusItem in m_UseBonusItemList)
				{
					if (bonusItem.item_no == saveItemNo)
					{
						saveItemCount += bonusItem.item_amount;
					}
				}
				EquipEvolutionMenuManager.Inst.ChangeResultSuccessMenu(m_ExecRecipie, saveItemCount, m_EvoInfo, resPacket);
			}
		}
		else
		{
			GameObject windowObject = CommonApiBase.CreateUi(GameConstants.MODAL_WINDOW, GameConstants.MODAL_WINDOW);
			OKWindow okWin = windowObject.AddComponent<OKWindow>();
			okWin.SetButtonText(StringTable.GetStringTable(StringTable.TableData.COMMON_OK));
			string title = StringTable.GetStringTable(StringTable.TableData.BEAUTY_SERVER_ERROR_CAPTION);
			// The generic server error text is used unless one of the three results below replaces
			// it.
			string massage = StringTable.GetStringTable(StringTable.TableData.BEAUTY_SERVER_ERROR_MESSAGE);
			ServerApiResult result = resPacket.result;
			if (result == ServerApiResult.RESULT_NOT_ENOUGH_MATERIAL)
			{
				title = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_ERROR_CAPTION);
				massage = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_MATERIAL_SHORTAGE);
			}
			else if (result == ServerApiResult.RESULT_NO_MONEY)
			{
				title = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_ERROR_CAPTION);
				massage = StringTable.GetStringTable(StringTable.TableData.COMMON_MESSAGE_NO_MONEY);
			}
			else if (result == ServerApiResult.RESULT_SUCCESS_ITEM_ERROR)
			{
				title = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_ERROR_CAPTION);
				massage = StringTable.GetStringTable(StringTable.TableData.INF_EVOLUTION_USE_SUCCESSITEM_ERROR);
			}
			okWin.SetText(title, massage);
			okWin.SetModal();
			// Waits every frame until the modal window deactivates itself, then destroys it.
			while (windowObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.DestroyImmediate(windowObject);
		}
		// Shortcuts, skill learning and quest target info are refreshed after every request,
		// whether it succeeded or failed.
		CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.AllItemShortCutUpdate());
		CommonUtilBase.StartCoroutine(ShortCutManager.m_inst.ShortcutSkillLearningCheck());
		CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));
		m_isBackKey = true;
	}

	private void SetFocus()
	{
		// The buttons' parent objects are the focus targets, in the order evolution, then cancel.
		List<GameObject> focusObjList = new List<GameObject>();
		focusObjList.Add(m_EvolutionButtonLabel.transform.parent.gameObject);
		focusObjList.Add(m_CancelButtonLabel.transform.parent.gameObject);
		UIFocusableComponent.CreateAndSetFocus(focusObjList.ToArray(), UIFocusableComponent.OperationMode.SIMPLE, base.gameObject);
	}
}
