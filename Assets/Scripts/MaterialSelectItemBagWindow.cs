/*
 * Shows a scrollable list of bag items, either weapons or armor, that can be used as a crafting
 * material, and hands the chosen item back to the material-select window that opened it. Each
 * Create overload instantiates the window and stores one caller, and the caller then fills the
 * list with a SetInfo overload, which also records the material slot and the item kind. Tapping a
 * bar calls SelectExec by name with that bar's array index. SelectExec hides both windows, opens a
 * detail window, and when that closes it reactivates them and, on YES, passes the chosen uid to
 * the caller's MaterialSet. The caller is picked by CreateWindowManager.m_inst.createType at
 * selection time, not by which Create overload ran, so the two must agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialSelectItemBagWindow : UiPanelControl
{
	/// <summary>
	/// Decides which info array SelectExec reads, and is passed back unchanged to the caller's
	/// MaterialSet.
	/// </summary>
	public enum SelectType
	{
		Weapon,
		Armor,
	}

	private const string SELECT_METHOD_NAME = "SelectExec";
	private const float WINDOW_HALF_SIZE = 200f;

	//初期化時設定パラメータ

	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel MessageLabel;
	[SerializeField]
	private UIGrid Grid;
	[SerializeField]
	private UIDraggablePanel parentDraggablePanel;

	/// <summary>
	/// Applied on every SetInfo so a reused window starts scrolled back to this position, with a
	/// 430 by 400 clip area (NGUI clipRange is centre x, centre y, width, height).
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, -30f, 0f);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 430f, 400f);

	/// <summary>
	/// Holds the bars created by SetInfo: DeleteBar destroys them and GetFocusObjList exposes their
	/// objects.
	/// </summary>
	private List<CreateMaterialBar> barList;

	private GameObject barPrefab;

	/// <summary>
	/// Slot number given to SetInfo and forwarded unchanged to MaterialSet after a YES.
	/// </summary>
	private int materialIndex;
	private CreateMaterialSelectWindow.WeaponItemInfo[] WeaponItemInfoArray;
	private CreateMaterialSelectWindow.ArmorItemInfo[] ArmorItemInfoArray;
	/// <summary>
	/// Each Create overload sets only one of these two callers and leaves the other null.
	/// </summary>
	private CreateMaterialSelectWindow npcSelectWindow;
	private CreateSkillMaterialSelectWindow skillSelectWindow;
	private SelectType selectType;

	public int GetMaterialIndex()
	{
		return materialIndex;
	}

	public SelectType GetSelectType()
	{
		return selectType;
	}

	/// <summary>
	/// Used when the caller is the NPC material window; SetInfo must follow to fill the list.
	/// </summary>
	public static MaterialSelectItemBagWindow Create(CreateMaterialSelectWindow in_selectWindow)
	{
		MaterialSelectItemBagWindow ret = CommonApiBase.CreateUi(
						GameConstants.UI_ROOT_PATH, "MaterialSelectItemBuyWindow").GetComponent<MaterialSelectItemBagWindow>();
		ret.npcSelectWindow = in_selectWindow;

		return ret;
	}

	/// <summary>
	/// Used when the caller is the skill material window; SetInfo must follow to fill the list.
	/// </summary>
	public static MaterialSelectItemBagWindow Create(CreateSkillMaterialSelectWindow in_selectWindow)
	{
		MaterialSelectItemBagWindow ret = CommonApiBase.CreateUi(
						GameConstants.UI_ROOT_PATH, "MaterialSelectItemBuyWindow").GetComponent<MaterialSelectItemBagWindow>();
		ret.skillSelectWindow = in_selectWindow;

		return ret;
	}

	protected override void Awake()
	{
		base.Awake();

		this.TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MATERIAL_SELECT_TITLE_MESG);
		this.MessageLabel.text = StringTable.GetStringTable(StringTable.TableData.MATERIAL_SELECT_BAG_MESG);

		this.barPrefab = (GameObject)Resources.Load("Prefab/UI/MaterialSelectItemBuyBar/material_select_itembuy_bar");

		// Created here so DeleteBar and GetFocusObjList already have a list before the first
		// SetInfo.
		this.barList = new List<CreateMaterialBar>();
	}

	/// <summary>
	/// Rebuilds the list from scratch. For three infos it makes bars with indices 0, 1 and 2, then
	/// lays them out and resets the scroll position. IsSelecting matches each entry's itemUniqueNo
	/// against selectIdArray.
	/// </summary>
	public void SetInfo(CreateMaterialSelectWindow.WeaponItemInfo[] weaponInfos, int in_materialIndex, long[] selectIdArray)
	{
		DeleteBar();

		this.WeaponItemInfoArray = weaponInfos;

		// Looked up once from the first entry and shared by every bar, so all entries are shown
		// with the same item definition.
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.WeaponItemInfoArray[0].bag.itemNo);
		for (int barIndex = 0; barIndex < this.WeaponItemInfoArray.Length; barIndex++)
		{
			GameObject barObj;
			barObj = ChatWindowExec.CreatePreUI(this.barPrefab, this.Grid.transform);

			// If a bar fails to create, its index is skipped, but later bars still carry their own
			// array index, so SelectExec stays aligned with the array.
			if (barObj != null)
			{
				// Lets a drag that starts on a bar scroll the parent panel.
				UIDragPanelContents contents = barObj.AddComponent<UIDragPanelContents>();
				contents.draggablePanel = parentDraggablePanel;

				CreateMaterialBar bar = barObj.GetComponent<CreateMaterialBar>();
				// The bar calls back by method name, so the string must match SelectExec exactly
				// (it repeats SELECT_METHOD_NAME); renaming the method silently breaks selection.
				// barIndex is the array index passed back as SelectExec's argument.
				bar.SetInfo(this.gameObject, "SelectExec", StringTable.GetStringTable(StringTable.TableData.SELECT), itemElement, barIndex, WINDOW_HALF_SIZE);
				this.barList.Add(bar);

				bar.SetWeaponInfo(this.WeaponItemInfoArray[barIndex], itemElement);

				int selectId = -1;
				if (IsSelecting(this.WeaponItemInfoArray[barIndex].bag.itemUniqueNo, selectIdArray))
				{
					selectId = barIndex;
				}
			}
		}

		// Called once after all bars are added, so the layout is done in a single pass.
		this.Grid.Reposition();

		this.parentDraggablePanel.panel.transform.localPosition = this.DEFAULT_PANEL_POS;
		this.parentDraggablePanel.panel.clipRange = this.DEFAULT_PANEL_CLIPRANGE;

		// Stored last. SelectExec and the detail window's callback read both values.
		this.materialIndex = in_materialIndex;
		this.selectType = SelectType.Weapon;
	}

	/// <summary>
	/// Same as the weapon overload, except it calls SetArmorInfo and records SelectType.Armor.
	/// </summary>
	public void SetInfo(CreateMaterialSelectWindow.ArmorItemInfo[] armorInfos, int in_materialIndex, long[] selectIdArray)
	{
		DeleteBar();

		this.ArmorItemInfoArray = armorInfos;

		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(this.ArmorItemInfoArray[0].bag.itemNo);
		for (int barIndex = 0; barIndex < this.ArmorItemInfoArray.Length; barIndex++)
		{
			GameObject barObj;
			barObj = ChatWindowExec.CreatePreUI(this.barPrefab, this.Grid.transform);

			if (barObj != null)
			{
				UIDragPanelContents contents = barObj.AddComponent<UIDragPanelContents>();
				contents.draggablePanel = parentDraggablePanel;

				CreateMaterialBar bar = barObj.GetComponent<CreateMaterialBar>();
				bar.SetInfo(this.gameObject, "SelectExec", StringTable.GetStringTable(StringTable.TableData.SELECT), itemElement, barIndex, WINDOW_HALF_SIZE);
				this.barList.Add(bar);

				bar.SetArmorInfo(this.ArmorItemInfoArray[barIndex], itemElement);

				int selectId = -1;
				if (IsSelecting(this.ArmorItemInfoArray[barIndex].bag.itemUniqueNo, selectIdArray))
				{
					selectId = barIndex;
				}
			}
		}

		this.Grid.Reposition();

		this.parentDraggablePanel.panel.transform.localPosition = this.DEFAULT_PANEL_POS;
		this.parentDraggablePanel.panel.clipRange = this.DEFAULT_PANEL_CLIPRANGE;

		this.materialIndex = in_materialIndex;
		this.selectType = SelectType.Armor;
	}

	private void DeleteBar()
	{
		if (this.barList != null)
		{
			for (int i = 0; i < this.barList.Count; i++)
			{
				// Removes the bars at once rather than at frame end, so a SetInfo in the same
				// frame does not lay out old bars with the new ones in Grid.Reposition.
				UnityEngine.Object.DestroyImmediate(this.barList[i].gameObject);
			}

			this.barList.Clear();
		}
	}

	/// <summary>
	/// index is the array index the bar was given. Both branches hide the caller and this window
	/// while the detail window is open. Its callback always shows both again, and only a YES result
	/// sends the uid to MaterialSet.
	/// </summary>
	private void SelectExec(int index)
	{
		if (selectType == SelectType.Weapon)
		{
			// The caller is chosen by the current create type, so the matching window field must
			// have been set by Create.
			if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
			{
				this.skillSelectWindow.gameObject.SetActive(false);
			}
			else
			{
				this.npcSelectWindow.gameObject.SetActive(false);
			}
			this.gameObject.SetActive(false);
			MaterialSelectItemDetailWindow.Create((GameConstants.WindowResult res, long uid) =>
			{
				this.gameObject.SetActive(true);
				if (res == GameConstants.WindowResult.YES)
				{
					if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
					{
						this.skillSelectWindow.gameObject.SetActive(true);
						this.skillSelectWindow.MaterialSet(materialIndex, uid, this.selectType);
					}
					else
					{
						this.npcSelectWindow.gameObject.SetActive(true);
						this.npcSelectWindow.MaterialSet(materialIndex, uid, this.selectType);
					}
				}
				else
				{
					if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
					{
						this.skillSelectWindow.gameObject.SetActive(true);
					}
					else
					{
						this.npcSelectWindow.gameObject.SetActive(true);
					}
				}
			}, this.WeaponItemInfoArray[index]);
		}
		else
		{
			if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
			{
				this.skillSelectWindow.gameObject.SetActive(false);
			}
			else
			{
				this.npcSelectWindow.gameObject.SetActive(false);
			}
			this.gameObject.SetActive(false);
			MaterialSelectItemDetailWindow.Create((GameConstants.WindowResult res, long uid) =>
			{
				this.gameObject.SetActive(true);
				if (res == GameConstants.WindowResult.YES)
				{
					if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
					{
						this.skillSelectWindow.gameObject.SetActive(true);
						this.skillSelectWindow.MaterialSet(materialIndex, uid, this.selectType);
					}
					else
					{
						this.npcSelectWindow.gameObject.SetActive(true);
						this.npcSelectWindow.MaterialSet(materialIndex, uid, this.selectType);
					}
				}
				else
				{
					if (CreateWindowManager.m_inst.createType == CreateWindowManager.CreateType.SKILL)
					{
						this.skillSelectWindow.gameObject.SetActive(true);
					}
					else
					{
						this.npcSelectWindow.gameObject.SetActive(true);
					}
				}
			}, this.ArmorItemInfoArray[index]);
		}

		// Runs right after the detail window opens, not when it closes, so the highlight follows
		// the tapped index even if the choice is cancelled.
		foreach (CreateMaterialBar bar in barList)
		{
			bar.BackColorCheck(index);
		}
	}

	/// <summary>
	/// Linear search that returns true on the first match and false for an empty array.
	/// </summary>
	private bool IsSelecting(long in_id, long[] selectIds)
	{
		foreach (var id in selectIds)
		{
			if (id == in_id)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Builds a new list on each call, in bar creation order. Changing it does not affect barList.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();
		foreach (var bar in this.barList)
		{
			ret.Add(bar.gameObject);
		}

		return ret;
	}
}
