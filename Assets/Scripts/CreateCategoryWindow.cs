/*
 * Builds a crafting category picker. Once CreateWindowManager reports loading finished, it filters
 * every client recipe down to those the player can open now, groups them by category name, and
 * shows one bar per category plus optional custom-weapon and avatar-recycle bars. Start loads
 * learned skills for skill crafting, then Init fetches server time, computes the open recipes,
 * groups them and rebuilds the bars. Choosing a bar through CategorySelect fills the recipe list
 * and records selectCategoryIndex, which the Enter button reads to open the item selection window
 * or a special window. When those child windows report back, PanelInit followed by Init rebuilds
 * everything from scratch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class CreateCategoryWindow : UiPanelControl
{
	/// <summary>
	/// Scroll position and clip rectangle the category list returns to in PanelInit; the same clip
	/// range is also reused for the recipe panel.
	/// </summary>
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 15, 0);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 410, 400);
	/// <summary>
	/// Start position of the recipe text panel, restored each time a category or special bar is
	/// shown so the text opens at its start.
	/// </summary>
	private readonly Vector3 DEFAULT_RECIPE_PANEL_POS = new Vector3(-15, -40, 0);

	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel EnterLabel;

	[SerializeField]
	private UILabel CloseLabel;

	[SerializeField]
	private UIGrid Grid;

	[SerializeField]
	private UIDraggablePanel parentDraggablePanel;
	/// <summary>
	/// Special bar index for the custom-weapon bar; like the two recycle numbers it lies far above
	/// any category list position, so CategorySelect and OnClickTask can tell it apart from a real
	/// index.
	/// </summary>
	private const int CUSTOM_CAT_NO = 9999999;

	//カテゴリ名リスト
	private CompactDictionary<string,
		List<ClientRecipesElement>> CategoryLists;

	/// <summary>
	/// Category names in display order; a normal bar's index is a position in this list.
	/// </summary>
	private List<string> categoryNames = new List<string>();
	private List<CreateItemBar> barList;
	private GameObject barPrefab;
	private const string SELECT_METHOD_NAME = "CategorySelect";

	/// <summary>
	/// Grey applied to the Enter label and background when there is no category to pick.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(121,
		121, 121, 255);
	/// <summary>
	/// Original Enter colors captured in Awake, so CategorySelect can undo the grey.
	/// </summary>
	private Color enterLabelDefaultColor;
	private Color enterButtonBackDefaultColor;

	private readonly int AVA_RECYCLE_CAT_NO = 19999999;
	private readonly int AVA_RECYCLE2_CAT_NO = 29999999;
	private const string ICON_NAME = "cr_skill5";

	//レシピ詳細ウィンドウ
	[SerializeField]
	private GameObject RecipeListWindow;

	[SerializeField]
	private UILabel RecipeCategoryName;

	[SerializeField]
	private UILabel RecipeTitleLabel;

	[SerializeField]
	private UILabel RecipeListLabel;

	[SerializeField]
	private UIPanel RecipeParentPanel;
	private string selectCategoryName = string.Empty;

	[SerializeField]
	private GameObject DetailWindow;

	[SerializeField]
	private GameObject EnterButton;

	[SerializeField]
	private UISlicedSprite EnterButtonBack;
	private const float WINDOW_HALF_SIZE = 200F;
	[SerializeField]
	private GameObject helpBookButton;
	private HelpBookElement helpBookElement;

	//取得済みのスキルリスト（カテゴリ生成の時に利用する）
	private List<int> LearnSkills;
	/// <summary>
	/// Either a position in categoryNames or one of the special bar numbers; PanelInit resets it to
	/// 0 before each rebuild, because Init indexes categoryNames with it.
	/// </summary>
	private int selectCategoryIndex = 0;
	/// <summary>
	/// Server time that GetNumRecipesOpenInfo passes to each recipe's period check.
	/// </summary>
	private DateTime m_ServerTime;
	private UIFocusableComponent m_FocusCom;
	/// <summary>
	/// The custom-weapon bar only appears when CreateWindowManager.EventNo equals this value.
	/// </summary>
	private const int ADD_WEAPON_CUSTOM_EVENT_NO = 1;

	public string GetSelectCategoryName()
	{
		return selectCategoryName;
	}

	/// <summary>
	/// Returns true as soon as CompareSkill_Node reports a match between skillId and any learned
	/// skill; with no learned skills, or no match, it returns false.
	/// </summary>
	private bool IsLearnSkill(int skillId)
	{
		SkillItemElement skillItemElem = GlobalResources.GLOBAL_RESOURCES
			.skillItemData.find((int)skillId);
		for (int i = 0; i < LearnSkills.Count; i++) {
			if (GlobalResources.GLOBAL_RESOURCES.skillItemData
					.CompareSkill_Node(skillId, LearnSkills[i]) == true) {
				return true;
			}

			SkillItemElement LearnSkillItemElem =
				GlobalResources.GLOBAL_RESOURCES.skillItemData.find(
					(int)LearnSkills[i]);
			if (LearnSkillItemElem.skill_level < skillItemElem.skill_level) {
				continue;
			}
		}

		return false;
	}

	/// <summary>
	/// Default colors must be read here, before Init can grey the Enter button. Collections are
	/// created before Start runs Init, and SetFocus runs while barList is still empty, so focus
	/// starts with only the fixed buttons until CreateBar adds the bars.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		enterLabelDefaultColor = EnterLabel.color;
		enterButtonBackDefaultColor = EnterButtonBack.color;
		TitleLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY);
		RecipeTitleLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY_CONTENTS_WEAPON);
		EnterLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CATEGORY_ENTER_BUTTON);
		CloseLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CATEGORY_CLOSE_BUTTON);
		barPrefab = (GameObject)Resources.Load("Prefabs/Components/Create/v2/create_bar");
		barList = new List<CreateItemBar>();
		CategoryLists = new CompactDictionary
			<string, List<ClientRecipesElement>>();
		LearnSkills = new List<int>();
		SetHelpBookElement();
		SetFocus();
	}

	private IEnumerator Start()
	{
		CreateCategoryWindow selfClass = this;
		// The connect dialog opened here stays up until the end of Init.
		CommonUtilBase.CreateConnectDialog();

		if (CreateWindowManager.m_inst.createType ==
		    CreateWindowManager.CreateType.SKILL) {
			// Skill crafting needs learned skills before Init filters recipes, so this load
			// completes first; normal and reincarnation bonus skills are both added, while the
			// slot list is not used.
			yield return CommonApi.LerningSkillLoadListStart(
				(int[] skillitem_noS, int[] slot_skillitem_noS,
					int[] reincarnation_bonus_skillitem_noS) =>
				{
					selfClass.LearnSkills.AddRange(skillitem_noS);
					selfClass.LearnSkills.AddRange(
						reincarnation_bonus_skillitem_noS);
				}, false, false);
		}

		yield return Init();
	}

	private IEnumerator Init()
	{
		categoryNames.Clear();
		TitleLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY);
		// Old bars are removed before CreateBar adds new ones; otherwise the grid would hold both
		// sets.
		DeleteBar();
		List<string>.Enumerator enumerator = categoryNames.GetEnumerator();

		try {
			while (enumerator.MoveNext()) {
				string category = enumerator.Current;
				CategoryLists[category].Clear();
			}
		} finally {
			enumerator.Dispose();
		}

		CategoryLists.Clear();
		// Server time must arrive before GetNumRecipesOpenInfo runs, because its period check
		// compares against m_ServerTime.
		yield return CommonApi.GetServerTimeOnLocale(
			t =>
			{
				m_ServerTime = t;
			});

		int[] openRecipes = new int[0];
		yield return GetNumRecipesOpenInfo(
			array => { openRecipes = array; });

		CategoryAdd(openRecipes);
		CreateBar();

		// With at least one category, the bar at selectCategoryIndex (0 after PanelInit) is
		// selected right away; otherwise the recipe window is hidden, and Enter gets its collider
		// disabled and is greyed so it cannot be pressed.
		if (categoryNames.Count > 0 &&
		    CategoryLists[categoryNames[selectCategoryIndex]] != null) {
			CategorySelect(selectCategoryIndex);
		} else {
			CommonUtilBase.SetActiveRecursively(RecipeListWindow, false);
			EnterButton.GetComponent<Collider>().enabled = false;
			EnterLabel.color = OFF_BUTTON_COLOR;
			EnterButtonBack.color = OFF_BUTTON_COLOR;
		}

		CommonUtilBase.DeleteConnectDialog();
	}

	/// <summary>
	/// Waits one frame at a time until loading is finished, then hands the sorted numbers of
	/// passing recipes to the callback. A recipe is kept only when its hide value is above 1, its
	/// number is not already taken, the key material is held in the needed count, a FLOAT_SKILL
	/// recipe's level range covers the player's level, its shop number is zero or matches the
	/// current shop, its locale is permitted and the server time is inside its period.
	/// </summary>
	private IEnumerator
		GetNumRecipesOpenInfo(Action<int[]> opens)
	{
		while (CreateWindowManager.m_inst.LoadEndFlag == false) {
			yield return null;
		}

		List<int> openRecipes = new List<int>();
		ClientRecipesElement[] elements =
			GlobalResources.GLOBAL_RESOURCES.clientRecipesData
				.elements;
		ClientRecipesElement[] searchElems = elements;
		int elemNum = 0;

		while (elemNum < searchElems.Length) {
			ClientRecipesElement elem = searchElems[elemNum];

			if (elem.hide <= 1) {
				++elemNum;
				continue;
			}

			if (openRecipes.Contains(elem.recipe_no)) {
				++elemNum;
				continue;
			}

			ClientRecipesElement.CreateMaterialInfo
				keyMaterial = elem.key_material_info;

			if (keyMaterial.item_no > 0) {
				InventoryListResponsePacket.Bag[]
					bagKeyMaterial = CreateWindowManager
						.m_inst.GetMaterialItemsAll(
							keyMaterial.item_no,
							keyMaterial.item_level,
							true
						);

				// Counts are summed over every bag stack returned for this item number and level.
				// For example, stacks of 1 and 1 against a need_count of 3 give 2, so the recipe
				// is skipped; a need_count of 0 never skips.
				int invKeyMaterialCount = 0;
				foreach (InventoryListResponsePacket.Bag bag
						 in bagKeyMaterial) {
					invKeyMaterialCount += bag.itemCount;
				}

				if ((keyMaterial.need_count > 0) &&
				    (keyMaterial.need_count >
				     invKeyMaterialCount)) {
					++elemNum;
					continue;
				}
			}

			// The level range is inclusive: with min 10 and max 20, levels 10 through 20 pass and
			// level 25 is skipped.
			if (elem.recipeType ==
			    ClientRecipesElement.RecipeType.FLOAT_SKILL &&
			    (elem.releas_level_min >
			     PlayerController.inst.playerStatus.level ||
			     elem.releas_level_max <
			     PlayerController.inst.playerStatus.level)) {
				++elemNum;
				continue;
			}

			if ((elem.shop_no > 0) &&
			    (elem.shop_no != CreateWindowManager.Shop_no)) {
				++elemNum;
				continue;
			}

			if (elem.isPermitLocale == false) {
				++elemNum;
				continue;
			}

			if (elem.isPeriod(m_ServerTime) == false) {
				++elemNum;
				continue;
			}

			openRecipes.Add(elem.recipe_no);
			++elemNum;
		}

		// Ascending recipe number order, so CategoryAdd meets recipes, and fills each category, in
		// that order.
		openRecipes.Sort((recipeNoA, recipeNoB) => { return recipeNoA - recipeNoB; });
		opens(openRecipes.ToArray());
	}

	/// <summary>
	/// Resets the selection and scrolls the category list back to its default place; every caller
	/// in this class runs it right before Init.
	/// </summary>
	public void PanelInit()
	{
		selectCategoryIndex = 0;
		selectCategoryName = string.Empty;
		parentDraggablePanel.transform.localPosition =
			DEFAULT_PANEL_POS;
		parentDraggablePanel.panel.clipRange =
			DEFAULT_PANEL_CLIPRANGE;
	}

	/// <summary>
	/// Adds one bar per category, using its list position as index, or a single none bar when there
	/// are no categories. Extra bars follow: the custom-weapon bar for non-skill crafting when an
	/// unlocked weapon is held and the event number matches; for weapon crafting, the recycle bar,
	/// and also the second recycle bar unless the again_feature_avatar_ini constant's first value
	/// is stop. Each bar gets a UIDragPanelContents so that dragging it scrolls
	/// parentDraggablePanel.
	/// </summary>
	private void CreateBar()
	{
		if (categoryNames.Count > 0) {
			for (int i = 0; i < categoryNames.Count; i++) {
				GameObject obj = CommonApiBase.CreatePreUI(
					barPrefab, Grid.transform);

				if (obj == null) {
					continue;
				}

				UIDragPanelContents component =
					obj.AddComponent
						<UIDragPanelContents>();

				component.draggablePanel =
					parentDraggablePanel;

				CreateItemBar bar = obj.GetComponent
					<CreateItemBar>();

				// The bar is given this window, the name CategorySelect and index i; that index is
				// the value CategorySelect receives for this bar and that BackColorCheck compares
				// when highlighting.
				bar.SetInfo(gameObject,
					"CategorySelect",
					categoryNames[i], i,
					WINDOW_HALF_SIZE);

				bar.IconSet(AtlasResources.inst
						.creater_atlas1,
					ICON_NAME);

				bar.NewLabelEnable(false);
				barList.Add(bar);
			}
		} else {
			GameObject emptyBarObj =
				CommonApiBase.CreatePreUI(
					barPrefab, Grid.transform);

			if (emptyBarObj != null) {
				UIDragPanelContents emptyComponent =
					emptyBarObj.AddComponent
						<UIDragPanelContents>();

				emptyComponent.draggablePanel =
					parentDraggablePanel;

				CreateItemBar emptyBar = emptyBarObj
					.GetComponent<CreateItemBar>();

				// The "none" bar gets index -1, for which CreateItemBar.OnClick sends nothing.
				emptyBar.SetInfo(gameObject,
					"CategorySelect",
					StringTable.GetStringTable(
						StringTable.TableData
							.ST_CR_CATEGORY_NONE),
					-1, WINDOW_HALF_SIZE);

				emptyBar.IconSet(AtlasResources.inst
						.creater_atlas1,
					ICON_NAME);

				emptyBar.NewLabelEnable(false);
				barList.Add(emptyBar);
			}
		}

		if (CreateWindowManager.m_inst.createType !=
		    CreateWindowManager.CreateType.SKILL) {
			if (isWeaponCustomBar() &&
			    CreateWindowManager.EventNo ==
			    ADD_WEAPON_CUSTOM_EVENT_NO) {
				GameObject customBarObj =
					CommonApiBase.CreatePreUI(
						barPrefab, Grid.transform);

				if (customBarObj != null) {
					UIDragPanelContents customComponent =
						customBarObj.AddComponent
							<UIDragPanelContents>();

					customComponent.draggablePanel =
						parentDraggablePanel;

					CreateItemBar customBar = customBarObj
						.GetComponent<CreateItemBar>();

					customBar.SetInfo(gameObject,
						"CategorySelect",
						StringTable.GetStringTable(
							StringTable.TableData
								.ST_CR_CATEGORY_CUSTOM_WEAP),
						CUSTOM_CAT_NO, WINDOW_HALF_SIZE);

					customBar.IconSet(AtlasResources.inst
							.creater_atlas1,
						ICON_NAME);

					customBar.NewLabelEnable(false);
					barList.Add(customBar);
				}
			}
		}

		if (CreateWindowManager.m_inst.createType ==
		    CreateWindowManager.CreateType.WEAPON) {
			GameObject recycleBarObj =
				CommonApiBase.CreatePreUI(
					barPrefab, Grid.transform);

			if (recycleBarObj != null) {
				UIDragPanelContents recycleComponent =
					recycleBarObj.AddComponent
						<UIDragPanelContents>();

				recycleComponent.draggablePanel =
					parentDraggablePanel;

				CreateItemBar recycleBar = recycleBarObj
					.GetComponent<CreateItemBar>();

				recycleBar.SetInfo(gameObject,
					"CategorySelect",
					StringTable.GetStringTable(
						StringTable.TableData
							.ST_CR_CATEGORY_AVATAR_RECYCLE),
					AVA_RECYCLE_CAT_NO,
					WINDOW_HALF_SIZE);

				recycleBar.IconSet(AtlasResources.inst
						.creater_atlas1,
					"cr_skill5");

				recycleBar.NewLabelEnable(false);
				barList.Add(recycleBar);
			}

			ConstElement constRecycle2 =
				GlobalResources.GLOBAL_RESOURCES.constData
					.Find("again_feature_avatar_ini");

			if ((constRecycle2 != null) && (constRecycle2.value[0] !=
			                                "stop")) {
				GameObject recycle2BarObj =
					CommonApiBase.CreatePreUI(
						barPrefab, Grid.transform);

				UIDragPanelContents recycle2Component =
					recycle2BarObj.AddComponent
						<UIDragPanelContents>();

				recycle2Component.draggablePanel =
					parentDraggablePanel;

				CreateItemBar recycle2Bar = recycle2BarObj
					.GetComponent<CreateItemBar>();

				recycle2Bar.SetInfo(gameObject,
					"CategorySelect",
					StringTable.GetStringTable(
						StringTable.TableData
							.ST_CR_CATEGORY_AVATAR_RECYCLE2),
					AVA_RECYCLE2_CAT_NO,
					WINDOW_HALF_SIZE);

				recycle2Bar.IconSet(AtlasResources.inst
						.creater_atlas1,
					"cr_skill5");

				recycle2Bar.NewLabelEnable(false);
				barList.Add(recycle2Bar);
			}
		}

		// The grid is laid out only after every bar exists, and the focus parts are rebuilt from
		// barList so controller focus covers the new bars.
		Grid.Reposition();
		m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	/// <summary>
	/// DestroyImmediate removes the bars at once, so they are gone before CreateBar fills and
	/// repositions the grid in the same Init call.
	/// </summary>
	private void DeleteBar()
	{
		if (barList != null) {
			for (int i = 0; i < barList.Count; i++) {
				DestroyImmediate(barList[i].gameObject);
			}

			barList.Clear();
		}
	}

	/// <summary>
	/// Shows the recipe window, re-enables Enter and restores its colors, then routes the index:
	/// each of the three special numbers shows its fixed text, and any other value is treated as a
	/// position in categoryNames and shows that category's recipe names. Finally every bar is
	/// handed the index so it can set its own back color.
	/// </summary>
	private void CategorySelect(int index)
	{
		if (!RecipeListWindow.activeSelf) {
			CommonUtilBase.SetActiveRecursively(RecipeListWindow, true);
		}

		EnterButton.GetComponent<Collider>().enabled = true;
		EnterLabel.color = enterLabelDefaultColor;
		EnterButtonBack.color = enterButtonBackDefaultColor;

		if (index == CUSTOM_CAT_NO) {
			selectCategoryIndex = index;
			SelectCustomBar();
		} else if (index == AVA_RECYCLE_CAT_NO) {
			selectCategoryIndex = index;
			SelectRecycleBar();
		} else if (index ==
		           AVA_RECYCLE2_CAT_NO) {
			selectCategoryIndex = index;
			SelectRecycle2Bar();
		} else {
			selectCategoryIndex = index;
			selectCategoryName =
				categoryNames[selectCategoryIndex];
			RecipeSetInfo(
				CategoryLists[selectCategoryName]);
		}

		foreach (CreateItemBar bar in barList) {
			bar.BackColorCheck(index);
		}
	}

	/// <summary>
	/// Clears the category name and list, resets the recipe panel scroll, and shows a fixed text.
	/// The detail window's collider is enabled only when the scaled label height is greater than
	/// the window's y scale minus 10. For example, a label 20 high at scale 20 gives 400, which
	/// exceeds a window scale of 300 minus 10, so the collider is enabled.
	/// </summary>
	private void SelectRecycleBar()
	{
		selectCategoryName = string.Empty;
		RecipeCategoryName.text = selectCategoryName;
		RecipeListLabel.text = string.Empty;
		DetailWindow.GetComponent<Collider>().enabled = false;
		RecipeParentPanel.transform.localPosition =
			DEFAULT_RECIPE_PANEL_POS;
		RecipeParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		RecipeListLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY_CONTENTS_WEAPON2);
		UIWidget widget = RecipeListLabel;
		Vector2 relativeSize = widget.relativeSize;

		if ((relativeSize.y * RecipeListLabel.transform.localScale.y) >
		    (DetailWindow.transform.localScale.y - 10)) {
			DetailWindow.GetComponent<Collider>().enabled = true;
		} else {
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Same steps as SelectRecycleBar, but with the second recycle text.
	/// </summary>
	private void SelectRecycle2Bar()
	{
		selectCategoryName = string.Empty;
		RecipeCategoryName.text = selectCategoryName;
		RecipeListLabel.text = string.Empty;
		DetailWindow.GetComponent<Collider>().enabled = false;
		RecipeParentPanel.transform.localPosition =
			DEFAULT_RECIPE_PANEL_POS;
		RecipeParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		RecipeListLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY_CONTENTS_WEAPON3);
		UIWidget widget = RecipeListLabel;
		Vector2 relativeSize = widget.relativeSize;

		if ((relativeSize.y * RecipeListLabel.transform.localScale.y) >
		    (DetailWindow.transform.localScale.y - 10)) {
			DetailWindow.GetComponent<Collider>().enabled = true;
		} else {
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Same steps as SelectRecycleBar, but with the custom-weapon text.
	/// </summary>
	private void SelectCustomBar()
	{
		selectCategoryName = string.Empty;
		RecipeCategoryName.text = selectCategoryName;
		RecipeListLabel.text = string.Empty;
		DetailWindow.GetComponent<Collider>().enabled = false;
		RecipeParentPanel.transform.localPosition =
			DEFAULT_RECIPE_PANEL_POS;
		RecipeParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		RecipeListLabel.text = StringTable.GetStringTable(
			StringTable.TableData.ST_CR_CATEGORY_CONTENTS_CUSTOM);
		UIWidget widget = RecipeListLabel;
		Vector2 relativeSize = widget.relativeSize;

		if ((relativeSize.y * RecipeListLabel.transform.localScale.y) >
		    (DetailWindow.transform.localScale.y - 10)) {
			DetailWindow.GetComponent<Collider>().enabled = true;
		} else {
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Looks up each open recipe number and groups the survivors by category_name, skipping records
	/// that are not found and empty names. Weapon crafting keeps only IS_CUSTOM recipes whose
	/// usable_skill is not positive, and Evolution crafting keeps none. Skill crafting keeps
	/// FLOAT_SKILL recipes with a nonzero usable skill that is learned, or any such recipe while
	/// the debug skill flag is set. Every other type keeps all recipes.
	/// </summary>
	private void CategoryAdd(int[] openRecipes)
	{
		ClientRecipesElement[] searchList =
			new ClientRecipesElement[openRecipes.Length];

		for (int loopNum = 0; loopNum < openRecipes.Length; loopNum++) {
			searchList[loopNum] = GlobalResources.GLOBAL_RESOURCES
				.clientRecipesData.find((int)openRecipes[loopNum]);
		}

		ClientRecipesElement[] elements = searchList;

		for (int i = 0; i < elements.Length; i++) {
			ClientRecipesElement elem = elements[i];
			if (elem == null) {
				continue;
			}

			if (elem.category_name == string.Empty) {
				continue;
			}

			if (CreateWindowManager.m_inst.createType ==
			    CreateWindowManager.CreateType.WEAPON) {
				if (elem.recipeType !=
				    ClientRecipesElement.RecipeType.IS_CUSTOM) {
					continue;
				}

				if (elem.usable_skill > 0) {
					continue;
				}
			} else if (CreateWindowManager.m_inst.createType !=
			           CreateWindowManager.CreateType.SKILL) {
				if (CreateWindowManager.m_inst.createType ==
				    CreateWindowManager.CreateType.Evolution) {
					continue;
				}
			} else {
				if (elem.recipeType !=
				    ClientRecipesElement.RecipeType.FLOAT_SKILL) {
					continue;
				}

				if (elem.usable_skill == 0) {
					continue;
				}

				if ((IsLearnSkill(elem.usable_skill) == false) &&
				    (ShortCutManager.m_inst.DebugSkillFlag == false)) {
					continue;
				}
			}

			// A name is registered the first time it is seen, so categories begin in the order of
			// their lowest recipe number.
			if (categoryNames.Contains(elem.category_name) == false) {
				categoryNames.Add(elem.category_name);
				CategoryLists.Add(elem.category_name,
					new List<ClientRecipesElement>());
			}

			CategoryLists[elem.category_name].Add(elem);
		}

		// With two or more categories, names are reordered by their position in the skill or NPC
		// category table, and names absent from the table get index -1 and come first. For
		// example, with a table of A, B, C, names C and A compare as 2 and 0, giving A, C.
		if (categoryNames.Count >= 2) {
			List<string> categoryTable;

			if (CreateWindowManager.m_inst.createType ==
			    CreateWindowManager.CreateType.SKILL) {
				categoryTable = GlobalResources.GLOBAL_RESOURCES
					.clientRecipesData
					.skill_category_name_list;
			} else {
				categoryTable = GlobalResources.GLOBAL_RESOURCES
					.clientRecipesData
					.npc_category_name_list;
			}

			categoryNames.Sort(new Comparison<string>(
				(nameA, nameB) =>
				{
					return categoryTable.FindIndex(
							       a => a == nameA)
					       - categoryTable.FindIndex(
						       b => b == nameB);
				}));
		}
	}

	/// <summary>
	/// Applies the same layout reset and collider rule as the special bars, but the text is the
	/// category's recipe list, which is built before the height is measured so the check sees the
	/// new text.
	/// </summary>
	private void RecipeSetInfo(List<ClientRecipesElement> list)
	{
		RecipeCategoryName.text = selectCategoryName;
		DetailWindow.GetComponent<Collider>().enabled = false;
		RecipeParentPanel.transform.localPosition =
			DEFAULT_RECIPE_PANEL_POS;
		RecipeParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;
		RecipeListLabel.text = string.Empty;
		RecipeListSetting(list);
		UIWidget widget = RecipeListLabel;
		Vector2 relativeSize = widget.relativeSize;

		if ((relativeSize.y * RecipeListLabel.transform.localScale.y) >
		    (DetailWindow.transform.localScale.y - 10)) {
			DetailWindow.GetComponent<Collider>().enabled = true;
		} else {
			DetailWindow.GetComponent<Collider>().enabled = false;
		}
	}

	/// <summary>
	/// Writes one line per recipe, each starting with a bullet mark; an empty list leaves the label
	/// empty.
	/// </summary>
	private void RecipeListSetting(List<ClientRecipesElement> list)
	{
		StringBuilder sb = new StringBuilder();

		for (int i = 0; i < list.Count; i++) {
			sb.Append("・").AppendLine(list[i].recipe_name);
		}

		RecipeListLabel.text = sb.ToString();
	}

	/// <summary>
	/// The help button is hidden when there is no content invite entry for the avatar-select window
	/// name, when its help book id finds no entry, or when the entry is not enabled.
	/// </summary>
	private void SetHelpBookElement()
	{
		ContentInviteElement? openInfoOrNull =
			GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(
				UiWindowNameEnum.UI_WINDOW_NAME_AVATARSELECT);

		if (openInfoOrNull == null) {
			helpBookButton.SetActive(false);
			return;
		}

		ContentInviteElement openInfo = openInfoOrNull.Value;
		helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData
			.find(openInfo.help_book_id);

		if ((helpBookElement == null) || (openInfo.isEnable == false)) {
			helpBookButton.SetActive(false);
		}
	}

	/// <summary>
	/// OnClickTask never waits, so the whole click is handled within this call.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// Dispatches by the clicked object's name. Enter acts on the current selection: it opens the
	/// custom weapon popup, one of the two recycle windows, or, for a normal category, the item
	/// selection window with that category's recipes while this window is hidden. Close ends the
	/// whole crafting flow through CreateWindowManager.
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		string componentName = component.name;
		CreateWepTypeManager weaponTypeObj;

		if (componentName == null) {
			yield break;
		}

		if (componentName == "EnterButton") {
			if (selectCategoryIndex == CUSTOM_CAT_NO) {
				GameObject prefab = (GameObject)Resources.Load(
					"twitter/twitterCustomWepPop");

				weaponTypeObj = Instantiate(prefab)
					.GetComponent<CreateWepTypeManager>();

				// When the popup closes, the selection is reset and all categories are rebuilt.
				weaponTypeObj.Init(gameObject, OnClose =>
				{
					PanelInit();

					StartCoroutine(Init());
				});
			} else if (selectCategoryIndex == AVA_RECYCLE_CAT_NO) {
				ClickAvatarRecycleBar();
			} else if (selectCategoryIndex ==
			           AVA_RECYCLE2_CAT_NO) {
				ClickAvatarRecycle2Bar();
			} else {
				gameObject.SetActive(false);
				CreateItemSelectWindow.Create(
					ClickAfterAction(component),
					CategoryLists[categoryNames[selectCategoryIndex]],
					selectCategoryName);
			}
		} else if (componentName == "CloseButton") {
			CreateWindowManager.m_inst.Delete();
		} else if (componentName == "HelpBookButton") {
			OnClickHelpBook();
		}

		yield break;
	}

	/// <summary>
	/// Builds the callback for the item selection window. RESULT_OK_NO_REFRESH only shows this
	/// window again, RESULT_OK also resets and rebuilds the categories, and any other result asks
	/// CreateWindowManager to delete the window before reactivating this object.
	/// </summary>
	private Action<GameConstants.WindowResult>
		ClickAfterAction(GameObject component)
	{
		return res =>
		{
			if (res == GameConstants.WindowResult
				    .RESULT_OK_NO_REFRESH) {
				gameObject.SetActive(true);
			} else if (res ==
			           GameConstants.WindowResult.RESULT_OK) {
				gameObject.SetActive(true);
				PanelInit();
				StartCoroutine(Init());
			} else {
				CreateWindowManager.m_inst.Delete();
				gameObject.SetActive(true);
			}
		};
	}

	/// <summary>
	/// Hides this window while the avatar recycle window is open, and handles its result the same
	/// way ClickAfterAction does.
	/// </summary>
	private void ClickAvatarRecycleBar()
	{
		gameObject.SetActive(false);
		AvatarRecycleTopWindow avtWindow = AvatarRecycleTopWindow.Create();

		avtWindow.WindowAction = res =>
		{
			if (res == GameConstants.WindowResult
				    .RESULT_OK_NO_REFRESH) {
				gameObject.SetActive(true);
			} else if (res ==
			           GameConstants.WindowResult
				           .RESULT_OK) {
				gameObject.SetActive(true);
				PanelInit();
				StartCoroutine(Init());
			} else {
				CreateWindowManager.m_inst.Delete();
				gameObject.SetActive(true);
			}
		};
	}

	/// <summary>
	/// After the second recycle window, the category list is rebuilt whatever the result.
	/// </summary>
	private void ClickAvatarRecycle2Bar()
	{
		gameObject.SetActive(false);
		WindowManager.Create(res =>
			{
				gameObject.SetActive(true);
				PanelInit();
				StartCoroutine(Init());
			},
			"UiPrefab_UI_Window_AvatarRecycleFServTop");
	}

	/// <summary>
	/// Does nothing when no help book entry was found; otherwise this window stays hidden until the
	/// help content reports back, whatever the result.
	/// </summary>
	private void OnClickHelpBook()
	{
		if (helpBookElement == null) {
			return;
		}

		gameObject.SetActive(false);
		HelpContentExec component = HelpContentExec.Create(res =>
			{
				gameObject.SetActive(true);
			},
			helpBookElement);
	}

	/// <summary>
	/// The back key ends the whole crafting flow, the same as Close.
	/// </summary>
	public override void OnBackKey()
	{
		CreateWindowManager.m_inst.Delete();
	}

	/// <summary>
	/// Checks the warehouse first, then the bag, and returns true on the first unlocked item whose
	/// item kind is 2; locked items never count.
	/// </summary>
	private bool isWeaponCustomBar()
	{
		InventoryListResponsePacket.Bag[] warehouseBags =
			CreateWindowManager.m_inst.GetWarehouseItems();

		for (int j = 0; j < warehouseBags.Length; j++) {
			InventoryListResponsePacket.Bag bag = warehouseBags[j];
			ItemElement itemData = GlobalResources.GLOBAL_RESOURCES
				.itemData.find((int)bag.itemNo);

			if (bag.locked) {
				continue;
			}

			if (itemData.itemKind == 2) {
				return true; // weapon item
			}
		}

		InventoryListResponsePacket.Bag[] inventoryBags =
			CreateWindowManager.m_inst.GetBagItems();

		for (int i = 0; i < inventoryBags.Length; i++) {
			InventoryListResponsePacket.Bag bag = inventoryBags[i];
			ItemElement itemData = GlobalResources.GLOBAL_RESOURCES
				.itemData.find((int)bag.itemNo);

			if (bag.locked) {
				continue;
			}

			if (itemData.itemKind == 2) {
				return true; // weapon item
			}
		}

		return false;
	}

	/// <summary>
	/// List mode without wrapping over the focus objects. Submit on Enter reselects Enter, and
	/// cancel moves focus to the Close button's parent object.
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom =
			UIFocusableComponent.CreateAndSetFocus(
				GetFocusObjList().ToArray(),
				UIFocusableComponent.OperationMode.LIST_NO_WRAP,
				gameObject);

		m_FocusCom.onSubmitKeyAction =
			obj =>
			{
				if (obj == null) {
					return;
				}

				if (obj.name == "EnterButton") {
					m_FocusCom.SelectObject(EnterButton, false);
				}
			};

		m_FocusCom.onCancelKeyAction =
			() =>
			{
				m_FocusCom.SelectObject(
					CloseLabel.transform.parent.gameObject, false);
			};
	}

	/// <summary>
	/// Order is the bars first, then Enter, Close and the child named Name. A missing Name child
	/// makes this throw, because Find returns null.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> lst = new List<GameObject>();

		foreach (CreateItemBar creatorList in barList) {
			lst.Add(creatorList.gameObject);
		}

		lst.Add(EnterLabel.transform.parent.gameObject);
		lst.Add(CloseLabel.transform.parent.gameObject);
		lst.Add(transform.Find("Name").gameObject);

		return lst;
	}
}
