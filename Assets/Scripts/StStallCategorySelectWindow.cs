/*
 * Category search screen for the street stall buy view. The player picks a main category and a sub
 * category; for weapons and armor with a specific sub category, they can also pick an
 * equipment-level range and an item rank. The choices are then written into StreetStallManager and
 * a search is started. Four dropdown lists (main, sub, level, rank) are ScrollBarPanel instances
 * that open and close through TweenScale toggles; m_OpenState records which one is open so at most
 * one is expanded, and m_ModalCol blocks the open/close buttons until ScaleAnimationFinish lowers
 * it. Awake builds the category and level tables and the focus groups, Start fills texts, creates
 * the bars and hands them to the focus groups, and OnEnable collapses everything while keeping the
 * last selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StStallCategorySelectWindow : UiPanelControl
{
	/// <summary>
	/// Which dropdown list is currently expanded; CLOSE means none. Every click handler switches on
	/// it to decide which tweens to toggle.
	/// </summary>
	private enum OPEN_STATE
	{
		MAIN = 0,
		SUB = 1,
		EquipLv = 2,
		ITEM_RANK = 3,
		CLOSE = 4
	}

	/// <summary>
	/// Main categories. The numbers are the keys of m_SubCatList and are cast straight to
	/// ItemElementBase.NewItemKind in SearchClick, so they must line up with that enum; there is no
	/// 5.
	/// </summary>
	private enum MAIN_SELECT
	{
		USE = 1,
		WEAPON,
		ARMOR,
		COLLECT,
		AVA_WEAPON = 6,
		AVA_ARMOR
	}

	private enum SUB_SEL_USE
	{
		ALL
	}

	/// <summary>
	/// Enum.GetValues returns these in numeric order, not declaration order, so the sub bars read 0
	/// to 8, 10, 13, 14, 18, 19: KNUCKLE (18) comes after SPEAR (14). The same numbers are looked
	/// up in weaponCategoryData in SetText.
	/// </summary>
	private enum SUB_SEL_WEAPON
	{
		ALL,
		SHORT_SWORD,
		SWORD,
		TWO_HAND_SWORD,
		BLUNT,
		AX,
		GUN,
		TWO_HAND_BOW,
		CANE,
		TWO_HAND_GUN = 10,
		KNUCKLE = 18,
		TWO_HAND_SPEAR = 13,
		SPEAR,
		ONE_HAND_CANE = 19
	}

	/// <summary>
	/// SHIELD jumps to 52, so it is the last armor bar, after ACCE.
	/// </summary>
	private enum SUB_SEL_ARMOR
	{
		ALL,
		HEAD,
		TOP,
		BOTTOM,
		ACCE,
		SHIELD = 52
	}

	private enum SUB_SEL_COLLECT
	{
		ALL
	}

	private enum SUB_SEL_AVA_WEAPON
	{
		ALL,
		SHORT_SWORD,
		SWORD,
		TWO_HAND_SWORD,
		BLUNT,
		AX,
		GUN,
		TWO_HAND_BOW,
		CANE,
		TWO_HAND_GUN = 10,
		KNUCKLE = 18,
		TWO_HAND_SPEAR = 13,
		SPEAR,
		ONE_HAND_CANE = 19
	}

	private enum SUB_SEL_AVA_ARMOR
	{
		ALL,
		HEAD,
		TOP,
		BOTTOM,
		ACCE,
		SHIELD = 52
	}

	/// <summary>
	/// One entry of the level dropdown. min == max marks the single-level entry made from the
	/// configured first level, and (0, 0) in m_NowMinMax means no level filter.
	/// </summary>
	private struct MinMaxSet
	{
		public int min;

		public int max;

		public MinMaxSet(int min, int max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[SerializeField]
	private ScrollBarPanel m_MainCatBarPanel;

	[SerializeField]
	private ScrollBarPanel m_SubCatBarPanel;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_BackButtonLabel;

	[SerializeField]
	private UILabel m_SearchButtonLabel;

	[SerializeField]
	private UILabel m_MainCatNameLabel;

	[SerializeField]
	private UILabel m_SubCatNameLabel;

	[SerializeField]
	private UILabel m_MainCatLabel;

	[SerializeField]
	private UILabel m_SubCatLabel;

	[SerializeField]
	private TweenScale m_MainTwScl;

	[SerializeField]
	private TweenScale m_SubTwScl;

	private CompactDictionary<MAIN_SELECT, string> m_MainCatTextDict;

	/// <summary>
	/// Sub category names per main category, keyed by the raw sub value. Every value listed in
	/// m_SubCatList for a main category needs an entry here, because CreateSubBar and BarClick look
	/// it up.
	/// </summary>
	private CompactDictionary<MAIN_SELECT, CompactDictionary<int, string>> m_SubCatTextDict;

	private List<StStallCatBar> m_MainBarList;

	private List<StStallCatBar> m_SubBarList;

	private List<StStallCatBar> m_LvCatBarList;

	private List<StStallCatBar> m_ItemRankBarList;

	/// <summary>
	/// Sub values per main category, keyed by the int of MAIN_SELECT (1, 2, 3, 4, 6, 7), in the
	/// order the sub bars show them; index 0 is always the ALL value 0.
	/// </summary>
	private CompactDictionary<int, List<int>> m_SubCatList;

	private OPEN_STATE m_OpenState;

	private MAIN_SELECT m_MainSelect;

	/// <summary>
	/// Raw sub value of the current main category's enum; 0 means ALL and keeps the level and rank
	/// filters off.
	/// </summary>
	private int m_SubSelect;

	[SerializeField]
	private UIButton m_EquipLvButton;

	[SerializeField]
	private UILabel m_EquipLvLabel;

	[SerializeField]
	private UILabel m_EquipLvButtonLabel;

	[SerializeField]
	private ScrollBarPanel m_EquipLvPanel;

	[SerializeField]
	private TweenScale m_EquipLvTwScl;

	/// <summary>
	/// Level ranges built in Awake. Level bar idx maps to entry idx - 1, because bar 0 is the
	/// no-filter entry.
	/// </summary>
	private List<MinMaxSet> m_MinMaxLvList;

	private MinMaxSet m_NowMinMax;

	[SerializeField]
	private UIButton m_ItemRankButton;

	[SerializeField]
	private UILabel m_ItemRankLabel;

	[SerializeField]
	private UILabel m_ItemRankButtonLabel;

	[SerializeField]
	private ScrollBarPanel m_ItemRankPanel;

	[SerializeField]
	private TweenScale m_ItemRankTwScl;

	/// <summary>
	/// Index of the chosen rank bar; 0 means no rank filter.
	/// </summary>
	private int m_NowItemRank;

	/// <summary>
	/// Full-screen collider raised after each open/close; the four open/close handlers return early
	/// while it is enabled.
	/// </summary>
	[SerializeField]
	private BoxCollider m_ModalCol;

	/// <summary>
	/// Focus groups for controller input: m_MainFocus walks the window's buttons, and each of the
	/// others walks the bars of one list.
	/// </summary>
	private UIFocusableComponent m_MainFocus;

	private UIFocusableComponent m_MainCatFocus;

	private UIFocusableComponent m_SubCatFocus;

	private UIFocusableComponent m_LvCatFocus;

	private UIFocusableComponent m_ItemRankFocus;

	protected override void Awake()
	{
		base.Awake();
		m_OpenState = OPEN_STATE.CLOSE;
		m_MainSelect = MAIN_SELECT.USE;
		m_MainCatTextDict = new CompactDictionary<MAIN_SELECT, string>();
		m_SubCatList = new CompactDictionary<int, List<int>>();
		m_SubCatTextDict = new CompactDictionary<MAIN_SELECT, CompactDictionary<int, string>>();
		m_MainBarList = new List<StStallCatBar>();
		m_SubBarList = new List<StStallCatBar>();
		m_SubSelect = 0;
		m_MinMaxLvList = new List<MinMaxSet>();
		m_LvCatBarList = new List<StStallCatBar>();
		m_ItemRankBarList = new List<StStallCatBar>();
		// Every main category gets an empty sub list and text dictionary first, so the fills below
		// and SetText can index by key.
		foreach (MAIN_SELECT item in Enum.GetValues(typeof(MAIN_SELECT)))
		{
			m_SubCatList.Add((int)item, new List<int>());
			m_SubCatTextDict.Add(item, new CompactDictionary<int, string>());
		}
		foreach (SUB_SEL_USE useSub in Enum.GetValues(typeof(SUB_SEL_USE)))
		{
			// Keys are the MAIN_SELECT numbers: 1 USE, 2 WEAPON, 3 ARMOR, 4 COLLECT, 6 AVA_WEAPON,
			// 7 AVA_ARMOR.
			m_SubCatList[1].Add((int)useSub);
		}
		foreach (SUB_SEL_WEAPON weaponSub in Enum.GetValues(typeof(SUB_SEL_WEAPON)))
		{
			m_SubCatList[2].Add((int)weaponSub);
		}
		foreach (SUB_SEL_ARMOR armorSub in Enum.GetValues(typeof(SUB_SEL_ARMOR)))
		{
			m_SubCatList[3].Add((int)armorSub);
		}
		foreach (SUB_SEL_COLLECT collectSub in Enum.GetValues(typeof(SUB_SEL_COLLECT)))
		{
			m_SubCatList[4].Add((int)collectSub);
		}
		foreach (SUB_SEL_AVA_WEAPON avaWeaponSub in Enum.GetValues(typeof(SUB_SEL_AVA_WEAPON)))
		{
			m_SubCatList[6].Add((int)avaWeaponSub);
		}
		foreach (SUB_SEL_AVA_ARMOR avaArmorSub in Enum.GetValues(typeof(SUB_SEL_AVA_ARMOR)))
		{
			m_SubCatList[7].Add((int)avaArmorSub);
		}
		// The level setting is read as max level, step and an optional first level. Without it the
		// defaults are step 5 up to 100, starting from 0.
		ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_SEARCH_EQUIP_LV_SETTING);
		int maxLv;
		int step;
		int firstLv;
		if (constElement != null)
		{
			maxLv = int.Parse(constElement.value[0]);
			step = int.Parse(constElement.value[1]);
			// An empty third value means no separate first-level entry.
			if (string.IsNullOrEmpty(constElement.value[2]))
			{
				firstLv = 0;
			}
			else
			{
				firstLv = int.Parse(constElement.value[2]);
			}
		}
		else
		{
			step = 5;
			maxLv = 100;
			firstLv = 0;
		}
		// A non-zero first level adds a single-level entry (min == max) ahead of the ranges; for
		// example, firstLv 10 gives (10, 10).
		if (firstLv != 0)
		{
			m_MinMaxLvList.Add(new MinMaxSet(firstLv, firstLv));
		}
		// Each range starts one above the previous bound. The defaults trace to (1, 5), (6, 10) …
		// (96, 100), twenty entries; with firstLv 10 the ranges begin at (11, 15). The last max is
		// lv + step, so it passes maxLv when the span is not a multiple of step (maxLv 98 still
		// ends with (96, 100)). step must be positive for the loop to end.
		for (int lv = firstLv; lv < maxLv; lv += step)
		{
			m_MinMaxLvList.Add(new MinMaxSet(lv + 1, lv + step));
		}
		// Placed in front at z -100 and sized to the UI root so it catches every click while
		// enabled; it starts off.
		m_ModalCol.enabled = false;
		m_ModalCol.center = new Vector3(0f, 0f, -100f);
		m_ModalCol.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1f);
		// The focus groups are created while the bar lists are still empty; Start fills them with
		// SetParts once the bars exist.
		SetFocus();
	}

	private void Start()
	{
		// Order matters: the main-bar callback in CreateBar reads m_MainCatTextDict, and
		// CreateSubBar reads m_SubCatTextDict, both filled by SetText.
		SetText();
		CreateBar();
		CreateSubBar();
		m_MainCatFocus.SetParts(GetMainCatFocusObjList(), true);
		m_SubCatFocus.SetParts(GetSubCatFocusObjList(), true);
		m_LvCatFocus.SetParts(GetLvCatFocusObjList(), true);
		m_ItemRankFocus.SetParts(GetItemRankFocusObjList(), true);
		// The level and rank buttons get a UiComponentControl pointing back at this panel.
		m_EquipLvButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_ItemRankButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// The tweens are disabled so nothing animates until a click calls Toggle.
		m_MainTwScl.enabled = false;
		m_SubTwScl.enabled = false;
		m_EquipLvTwScl.enabled = false;
		m_ItemRankTwScl.enabled = false;
	}

	private void SetText()
	{
		StreetStallManager inst = StreetStallManager.inst;
		m_TitleLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_CAT);
		m_BackButtonLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BACK);
		m_SearchButtonLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_SEARCH);
		m_MainCatNameLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_MAIN_CAT);
		m_SubCatNameLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_SUB_CAT);
		// The closed-state labels start at USE and ALL, matching m_MainSelect and m_SubSelect set
		// in Awake.
		m_MainCatLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_USE);
		m_SubCatLabel.text = inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL);
		m_SubCatTextDict[MAIN_SELECT.USE].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		m_MainCatTextDict[MAIN_SELECT.USE] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_USE);
		m_MainCatTextDict[MAIN_SELECT.WEAPON] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_WEAPON);
		m_MainCatTextDict[MAIN_SELECT.ARMOR] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_ARMOR);
		m_MainCatTextDict[MAIN_SELECT.COLLECT] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_COLLECT);
		m_MainCatTextDict[MAIN_SELECT.AVA_WEAPON] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_AVA_WEAPON);
		m_MainCatTextDict[MAIN_SELECT.AVA_ARMOR] = inst.GetText(StreetStallManager.TEXT_KEY.BCS_AVA_ARMOR);
		m_SubCatTextDict[MAIN_SELECT.WEAPON].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		// Weapon sub names come from weaponCategoryData by the same numeric value. ALL is skipped
		// because its text was added just above.
		foreach (SUB_SEL_WEAPON weaponSub in Enum.GetValues(typeof(SUB_SEL_WEAPON)))
		{
			if (weaponSub == SUB_SEL_WEAPON.ALL)
			{
				continue;
			}
			m_SubCatTextDict[MAIN_SELECT.WEAPON].Add((int)weaponSub, GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find((int)weaponSub).weaponCategoryName);
		}
		// Keys 1 to 4 and 52 mirror SUB_SEL_ARMOR; a value added to that enum needs a text here as
		// well.
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(1, inst.GetText(StreetStallManager.TEXT_KEY.BCS_HEAD));
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(2, inst.GetText(StreetStallManager.TEXT_KEY.BCS_TOP));
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(3, inst.GetText(StreetStallManager.TEXT_KEY.BCS_BOTTOM));
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(4, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ACCESSARY));
		m_SubCatTextDict[MAIN_SELECT.ARMOR].Add(52, StringTable.GetStringTable((StringTable.TableData)266));
		m_SubCatTextDict[MAIN_SELECT.COLLECT].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		m_SubCatTextDict[MAIN_SELECT.AVA_WEAPON].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		foreach (SUB_SEL_AVA_WEAPON avaWeaponSub in Enum.GetValues(typeof(SUB_SEL_AVA_WEAPON)))
		{
			if (avaWeaponSub == SUB_SEL_AVA_WEAPON.ALL)
			{
				continue;
			}
			m_SubCatTextDict[MAIN_SELECT.AVA_WEAPON].Add((int)avaWeaponSub, GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find((int)avaWeaponSub).weaponCategoryName);
		}
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(0, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ALL));
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(1, inst.GetText(StreetStallManager.TEXT_KEY.BCS_HEAD));
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(2, inst.GetText(StreetStallManager.TEXT_KEY.BCS_TOP));
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(3, inst.GetText(StreetStallManager.TEXT_KEY.BCS_BOTTOM));
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(4, inst.GetText(StreetStallManager.TEXT_KEY.BCS_ACCESSARY));
		m_SubCatTextDict[MAIN_SELECT.AVA_ARMOR].Add(52, StringTable.GetStringTable((StringTable.TableData)266));
		m_EquipLvLabel.text = StringTable.GetStringTable((StringTable.TableData)232);
		m_ItemRankLabel.text = StringTable.GetStringTable((StringTable.TableData)1859);
	}

	private void CreateBar()
	{
		Array mainCatS = Enum.GetValues(typeof(MAIN_SELECT));
		// One main bar per MAIN_SELECT value, in numeric order. CatNo stores the enum number that
		// BarClick casts back.
		m_MainCatBarPanel.CreateAndSetBar(delegate(StStallCatBar bar, int idx)
		{
			bar.CatNo = (int)mainCatS.GetValue(idx);
			bar.MyActive = true;
			bar.Label.text = m_MainCatTextDict[(MAIN_SELECT)bar.CatNo];
		}, delegate(List<StStallCatBar> list)
		{
			m_MainBarList = list;
		}, mainCatS.Length, "StreetStallPanel", this);
		// A scale near zero keeps the list collapsed until its tween is toggled.
		m_MainTwScl.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		// The sub panel is created once with the largest sub list count (14, from the weapon
		// lists). CreateSubBar later shows only as many bars as the current main category needs.
		int maxSubBarCount = 0;
		foreach (List<int> current in m_SubCatList.Values)
		{
			if (maxSubBarCount < current.Count)
			{
				maxSubBarCount = current.Count;
			}
		}
		// These placeholder values are overwritten by CreateSubBar for the bars it shows.
		m_SubCatBarPanel.CreateAndSetBar(delegate(StStallCatBar bar, int idx)
		{
			bar.CatNo = 1000;
			bar.MyActive = true;
			bar.Label.text = StringTable.GetStringTable((StringTable.TableData)1849);
		}, delegate(List<StStallCatBar> list)
		{
			m_SubBarList = list;
		}, maxSubBarCount, "StreetStallSubPanel", this);
		// Bar 0 is the no-filter entry. Bar idx shows m_MinMaxLvList[idx - 1], using the
		// single-level format string when min == max and a min～max label otherwise. CatNo is the
		// bar index, which BarClick maps back the same way.
		m_EquipLvPanel.CreateAndSetBar(delegate(StStallCatBar bar, int idx)
		{
			if (idx == 0)
			{
				bar.Label.text = StringTable.GetStringTable((StringTable.TableData)1849);
			}
			else
			{
				MinMaxSet minMax = m_MinMaxLvList[idx - 1];
				if (minMax.min == minMax.max)
				{
					bar.Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1860), minMax.max);
				}
				else
				{
					bar.Label.text = string.Format("{0}Lv～{1}Lv", minMax.min, minMax.max);
				}
			}
			bar.CatNo = idx;
		}, delegate(List<StStallCatBar> list)
		{
			m_LvCatBarList = list;
		}, m_MinMaxLvList.Count + 1, "StreetStallPanel", this);
		m_EquipLvButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)199);
		// Starts disabled, because the initial selection is USE, which has no level filter.
		EQLvButtonOnOff(false);
		// Twelve rank bars: 0 is no filter; 1 to 10 use one table string with the number appended,
		// except rank 1; index 11, the only one above maxRank, uses a format string.
		int maxRank = 10;
		m_ItemRankPanel.CreateAndSetBar(delegate(StStallCatBar bar, int idx)
		{
			if (idx == 0)
			{
				bar.Label.text = StringTable.GetStringTable((StringTable.TableData)1849);
			}
			else if (idx <= maxRank)
			{
				bar.Label.text = StringTable.GetStringTable((StringTable.TableData)2273) + ((idx == 1) ? string.Empty : idx.ToString());
			}
			else
			{
				bar.Label.text = string.Format(StringTable.GetStringTable((StringTable.TableData)2276), idx);
			}
			bar.CatNo = idx;
		}, delegate(List<StStallCatBar> list)
		{
			m_ItemRankBarList = list;
		}, maxRank + 2, "StreetStallPanel", this);
		m_ItemRankButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)199);
		ItemRankButtonOnOff(false);
	}

	private void CreateSubBar()
	{
		// On the first enable, Unity runs OnEnable before Start, so the bars do not exist yet and
		// this returns.
		if (m_SubBarList.Count == 0)
		{
			return;
		}
		int barIndex = 0;
		// Every bar is hidden first, so bars left from a longer sub list do not stay visible.
		foreach (StStallCatBar current in m_SubBarList)
		{
			current.transform.localScale = new Vector3(1f, 1f, 1f);
			current.MyActive = false;
			CommonUtilBase.SetActiveRecursively(current.gameObject, false);
		}
		// Then the first N bars are shown for the current main category; for example, ARMOR shows
		// six bars with CatNo 0, 1, 2, 3, 4, 52.
		while (barIndex < m_SubCatList[(int)m_MainSelect].Count)
		{
			// Resets the bar's z to 0 and keeps its x and y.
			m_SubBarList[barIndex].transform.localPosition = new Vector3(m_SubBarList[barIndex].transform.localPosition.x, m_SubBarList[barIndex].transform.localPosition.y, 0f);
			m_SubBarList[barIndex].MyActive = true;
			CommonUtilBase.SetActiveRecursively(m_SubBarList[barIndex].gameObject, true);
			m_SubBarList[barIndex].CatNo = m_SubCatList[(int)m_MainSelect][barIndex];
			int subCatNo = m_SubCatList[(int)m_MainSelect][barIndex];
			m_SubBarList[barIndex].transform.localScale = new Vector3(1f, 1f, 1f);
			m_SubBarList[barIndex].Label.text = m_SubCatTextDict[m_MainSelect][subCatNo];
			barIndex++;
		}
		m_SubCatBarPanel.ScrollReset();
		m_SubTwScl.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
	}

	/// <summary>
	/// Routes clicks by the clicked object's name; unknown names do nothing. BUY toggles the rank
	/// list, and BAR applies a pick inside whichever list is open.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == null)
		{
			return;
		}
		switch (name)
		{
		case "MAINCAT":
			MainCatClick();
			break;
		case "SUBCAT":
			SubCatClick();
			break;
		case "LEVELBUTTON":
			EquipLvButtonClick();
			break;
		case "BUY":
			ItemRankButtonClick();
			break;
		case "BAR":
			BarClick(component);
			break;
		case "SEARCH":
			SearchClick();
			break;
		case "STREETSTALL_BUY_CHANGE":
			StreetStallManager.inst.ChangeBuySearchSelect();
			break;
		}
	}

	/// <summary>
	/// The back key does the same as the STREETSTALL_BUY_CHANGE button.
	/// </summary>
	public override void OnBackKey()
	{
		StreetStallManager.inst.ChangeBuySearchSelect();
	}

	/// <summary>
	/// Opens the main list, or closes it if it is already open. Any other open list is toggled shut
	/// in the same step, so only one stays expanded. Ignored while the modal collider is up; every
	/// transition raises it again.
	/// </summary>
	private void MainCatClick()
	{
		if (!m_ModalCol.enabled)
		{
			switch (m_OpenState)
			{
			case OPEN_STATE.MAIN:
				m_MainTwScl.Toggle();
				m_OpenState = OPEN_STATE.CLOSE;
				m_MainCatFocus.enabled = false;
				break;
			case OPEN_STATE.SUB:
				m_MainTwScl.Toggle();
				m_SubTwScl.Toggle();
				m_OpenState = OPEN_STATE.MAIN;
				m_SubCatFocus.enabled = false;
				m_MainCatFocus.enabled = true;
				break;
			case OPEN_STATE.EquipLv:
				m_MainTwScl.Toggle();
				m_EquipLvTwScl.Toggle();
				m_OpenState = OPEN_STATE.MAIN;
				m_LvCatFocus.enabled = false;
				m_MainCatFocus.enabled = true;
				break;
			case OPEN_STATE.ITEM_RANK:
				m_MainTwScl.Toggle();
				m_ItemRankTwScl.Toggle();
				m_OpenState = OPEN_STATE.MAIN;
				m_ItemRankFocus.enabled = false;
				m_MainCatFocus.enabled = true;
				break;
			case OPEN_STATE.CLOSE:
				m_MainTwScl.Toggle();
				m_OpenState = OPEN_STATE.MAIN;
				m_MainCatFocus.enabled = true;
				break;
			}
			m_ModalCol.enabled = true;
		}
	}

	/// <summary>
	/// Same pattern as MainCatClick, for the sub list: close whichever list is open and open the
	/// sub list, or close the sub list if it was already open.
	/// </summary>
	private void SubCatClick()
	{
		if (!m_ModalCol.enabled)
		{
			switch (m_OpenState)
			{
			case OPEN_STATE.MAIN:
				m_SubTwScl.Toggle();
				m_OpenState = OPEN_STATE.SUB;
				m_MainTwScl.Toggle();
				m_MainCatFocus.enabled = false;
				m_SubCatFocus.enabled = true;
				break;
			case OPEN_STATE.SUB:
				m_SubTwScl.Toggle();
				m_OpenState = OPEN_STATE.CLOSE;
				m_SubCatFocus.enabled = false;
				break;
			case OPEN_STATE.EquipLv:
				m_SubTwScl.Toggle();
				m_EquipLvTwScl.Toggle();
				m_OpenState = OPEN_STATE.SUB;
				m_LvCatFocus.enabled = false;
				m_SubCatFocus.enabled = true;
				break;
			case OPEN_STATE.ITEM_RANK:
				m_SubTwScl.Toggle();
				m_ItemRankTwScl.Toggle();
				m_OpenState = OPEN_STATE.SUB;
				m_ItemRankFocus.enabled = false;
				m_SubCatFocus.enabled = true;
				break;
			case OPEN_STATE.CLOSE:
				m_SubTwScl.Toggle();
				m_OpenState = OPEN_STATE.SUB;
				m_SubCatFocus.enabled = true;
				break;
			}
			m_ModalCol.enabled = true;
		}
	}

	/// <summary>
	/// Only reacts when WEAPON or ARMOR is selected with a sub category other than ALL; otherwise
	/// the level list stays shut.
	/// </summary>
	private void EquipLvButtonClick()
	{
		if (m_ModalCol.enabled)
		{
			return;
		}
		if (m_MainSelect != MAIN_SELECT.WEAPON && m_MainSelect != MAIN_SELECT.ARMOR)
		{
			return;
		}
		if (m_SubSelect == 0)
		{
			return;
		}
		switch (m_OpenState)
		{
		case OPEN_STATE.MAIN:
			m_MainTwScl.Toggle();
			m_OpenState = OPEN_STATE.EquipLv;
			m_EquipLvTwScl.Toggle();
			m_MainCatFocus.enabled = false;
			m_LvCatFocus.enabled = true;
			break;
		case OPEN_STATE.SUB:
			m_SubTwScl.Toggle();
			m_EquipLvTwScl.Toggle();
			m_OpenState = OPEN_STATE.EquipLv;
			m_SubCatFocus.enabled = false;
			m_LvCatFocus.enabled = true;
			break;
		case OPEN_STATE.EquipLv:
			m_EquipLvTwScl.Toggle();
			m_OpenState = OPEN_STATE.CLOSE;
			m_LvCatFocus.enabled = false;
			break;
		case OPEN_STATE.ITEM_RANK:
			m_ItemRankTwScl.Toggle();
			m_OpenState = OPEN_STATE.EquipLv;
			m_EquipLvTwScl.Toggle();
			m_ItemRankFocus.enabled = false;
			m_LvCatFocus.enabled = true;
			break;
		case OPEN_STATE.CLOSE:
			m_EquipLvTwScl.Toggle();
			m_OpenState = OPEN_STATE.EquipLv;
			m_LvCatFocus.enabled = true;
			break;
		}
		m_ModalCol.enabled = true;
	}

	/// <summary>
	/// Same gating and transitions as EquipLvButtonClick, for the rank list.
	/// </summary>
	private void ItemRankButtonClick()
	{
		if (m_ModalCol.enabled)
		{
			return;
		}
		if (m_MainSelect != MAIN_SELECT.WEAPON && m_MainSelect != MAIN_SELECT.ARMOR)
		{
			return;
		}
		if (m_SubSelect == 0)
		{
			return;
		}
		switch (m_OpenState)
		{
		case OPEN_STATE.MAIN:
			m_MainTwScl.Toggle();
			m_OpenState = OPEN_STATE.ITEM_RANK;
			m_ItemRankTwScl.Toggle();
			m_MainCatFocus.enabled = false;
			m_ItemRankFocus.enabled = true;
			break;
		case OPEN_STATE.SUB:
			m_SubTwScl.Toggle();
			m_OpenState = OPEN_STATE.ITEM_RANK;
			m_ItemRankTwScl.Toggle();
			m_SubCatFocus.enabled = false;
			m_ItemRankFocus.enabled = true;
			break;
		case OPEN_STATE.EquipLv:
			m_EquipLvTwScl.Toggle();
			m_ItemRankTwScl.Toggle();
			m_OpenState = OPEN_STATE.ITEM_RANK;
			m_LvCatFocus.enabled = false;
			m_ItemRankFocus.enabled = true;
			break;
		case OPEN_STATE.ITEM_RANK:
			m_ItemRankTwScl.Toggle();
			m_OpenState = OPEN_STATE.CLOSE;
			m_ItemRankFocus.enabled = false;
			break;
		case OPEN_STATE.CLOSE:
			m_ItemRankTwScl.Toggle();
			m_OpenState = OPEN_STATE.ITEM_RANK;
			m_ItemRankFocus.enabled = true;
			break;
		}
		m_ModalCol.enabled = true;
	}

	/// <summary>
	/// Applies a pick from the open list and marks it closed; the open state decides how CatNo is
	/// read. It does not check the modal collider.
	/// </summary>
	private void BarClick(GameObject clickedBar)
	{
		switch (m_OpenState)
		{
		case OPEN_STATE.MAIN:
		{
			// Changing the main category resets the sub selection to its first entry, ALL (0).
			// isEQLvButton then returns false, so both filters are switched off and cleared. For
			// example, picking WEAPON leaves level and rank at no filter until a weapon type is
			// chosen.
			m_MainSelect = (MAIN_SELECT)clickedBar.GetComponent<StStallCatBar>().CatNo;
			m_MainTwScl.Toggle();
			m_SubSelect = m_SubCatList[(int)m_MainSelect][0];
			// The sub bars are rebuilt for the new main category before its labels are set.
			CreateSubBar();
			m_OpenState = OPEN_STATE.CLOSE;
			m_MainCatLabel.text = m_MainCatTextDict[m_MainSelect];
			m_SubCatLabel.text = m_SubCatTextDict[m_MainSelect][m_SubSelect];
			bool filtersEnabled = isEQLvButton();
			EQLvButtonOnOff(filtersEnabled);
			ItemRankButtonOnOff(filtersEnabled);
			break;
		}
		case OPEN_STATE.SUB:
		{
			m_SubTwScl.Toggle();
			m_SubSelect = clickedBar.GetComponent<StStallCatBar>().CatNo;
			m_OpenState = OPEN_STATE.CLOSE;
			m_SubCatLabel.text = m_SubCatTextDict[m_MainSelect][m_SubSelect];
			// A sub pick turns the filters on or off; turning them off also resets level and rank
			// to no filter.
			bool filtersEnabled = isEQLvButton();
			EQLvButtonOnOff(filtersEnabled);
			ItemRankButtonOnOff(filtersEnabled);
			break;
		}
		case OPEN_STATE.EquipLv:
		{
			StStallCatBar lvBar = clickedBar.GetComponent<StStallCatBar>();
			int catNo = lvBar.CatNo;
			// Bar 0 clears the level filter to (0, 0); any other bar copies its range, and the
			// button label repeats that bar's text.
			if (catNo == 0)
			{
				m_NowMinMax.min = 0;
				m_NowMinMax.max = 0;
				m_EquipLvButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1849);
			}
			else
			{
				MinMaxSet minMax = m_MinMaxLvList[catNo - 1];
				if (minMax.min == minMax.max)
				{
					m_EquipLvButtonLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1860), minMax.max);
				}
				else
				{
					m_EquipLvButtonLabel.text = string.Format("{0}Lv～{1}Lv", minMax.min, minMax.max);
				}
				m_NowMinMax = minMax;
			}
			m_EquipLvTwScl.Toggle();
			m_OpenState = OPEN_STATE.CLOSE;
			break;
		}
		case OPEN_STATE.ITEM_RANK:
		{
			m_ItemRankTwScl.Toggle();
			StStallCatBar rankBar = clickedBar.GetComponent<StStallCatBar>();
			// CatNo is the bar index, so 0 means no rank filter and 11 is the entry above maxRank.
			m_NowItemRank = rankBar.CatNo;
			m_ItemRankButtonLabel.text = rankBar.Label.text;
			m_OpenState = OPEN_STATE.CLOSE;
			break;
		}
		}
	}

	/// <summary>
	/// Writes the selection into StreetStallManager and starts the search. The enum casts pass the
	/// raw numbers, so the main and sub values must match ItemElementBase's kinds.
	/// </summary>
	private void SearchClick()
	{
		StreetStallManager.inst.m_NowSearchCategory = (ItemElementBase.NewItemKind)m_MainSelect;
		StreetStallManager.inst.m_NowSearchSubCategory = (ItemElementBase.NewItemSubKind)m_SubSelect;
		StreetStallManager.inst.m_NowBuySearch = StreetStallManager.SerachSelect.CATEGORY;
		// Without active filters, rank and both levels are sent as 0.
		if (!isEQLvButton())
		{
			StreetStallManager.inst.CatSearchItemRank = 0;
			StreetStallManager.inst.CatSearchMinLv = 0;
			StreetStallManager.inst.CatSearchMaxLv = 0;
		}
		else
		{
			StreetStallManager.inst.CatSearchItemRank = m_NowItemRank;
			StreetStallManager inst = StreetStallManager.inst;
			int catSearchMinLv;
			// A single-level entry is sent as 0 up to that level, so (10, 10) becomes min 0, max
			// 10. A range such as (6, 10) is sent as it is, and no filter stays 0, 0.
			if (m_NowMinMax.max == m_NowMinMax.min)
			{
				catSearchMinLv = 0;
			}
			else
			{
				catSearchMinLv = m_NowMinMax.min;
			}
			inst.CatSearchMinLv = catSearchMinLv;
			StreetStallManager.inst.CatSearchMaxLv = m_NowMinMax.max;
		}
		StreetStallManager.inst.ChangeBuySearch(true);
	}

	/// <summary>
	/// Each time the window is shown, this collapses every list, resets the tweens and the state to
	/// CLOSE, and turns off the list focus groups. m_MainSelect, m_SubSelect and the filter values
	/// are kept, so the last selection reappears.
	/// </summary>
	private void OnEnable()
	{
		CreateSubBar();
		m_MainTwScl.Reset();
		m_MainTwScl.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_SubTwScl.Reset();
		m_SubTwScl.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_EquipLvTwScl.Reset();
		m_EquipLvTwScl.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_ItemRankTwScl.Reset();
		m_ItemRankTwScl.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		m_OpenState = OPEN_STATE.CLOSE;
		m_MainCatFocus.enabled = false;
		m_SubCatFocus.enabled = false;
		m_LvCatFocus.enabled = false;
		m_ItemRankFocus.enabled = false;
		CreateSubBar();
	}

	/// <summary>
	/// Decides whether the level and rank filters apply: WEAPON with any sub other than ALL, or
	/// ARMOR with a sub whose low byte is neither 0 nor 42. The byte casts compare only the low 8
	/// bits of m_SubSelect. Every other main category, including the AVA ones, gives false.
	/// </summary>
	private bool isEQLvButton()
	{
		if (m_MainSelect == MAIN_SELECT.WEAPON)
		{
			return (byte)m_SubSelect != 0;
		}
		if (m_MainSelect == MAIN_SELECT.ARMOR)
		{
			return (byte)m_SubSelect != 0 && (byte)m_SubSelect != 42;
		}
		return false;
	}

	/// <summary>
	/// Enables the level button in white, or disables it in gray and clears the level filter to (0,
	/// 0) with the no-filter label, so an old range is not kept.
	/// </summary>
	private void EQLvButtonOnOff(bool isOn)
	{
		if (isOn)
		{
			m_EquipLvButton.isEnabled = true;
			m_EquipLvLabel.color = Color.white;
			m_EquipLvButtonLabel.color = Color.white;
		}
		else
		{
			m_EquipLvButton.isEnabled = false;
			m_EquipLvLabel.color = Color.gray;
			m_EquipLvButtonLabel.color = Color.gray;
			m_NowMinMax.min = 0;
			m_NowMinMax.max = 0;
			m_EquipLvButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1849);
		}
	}

	/// <summary>
	/// Same for the rank button; turning it off resets m_NowItemRank to 0.
	/// </summary>
	private void ItemRankButtonOnOff(bool isOn)
	{
		if (isOn)
		{
			m_ItemRankButton.isEnabled = true;
			m_ItemRankButtonLabel.color = Color.white;
			m_ItemRankLabel.color = Color.white;
		}
		else
		{
			m_ItemRankButton.isEnabled = false;
			m_ItemRankButtonLabel.color = Color.gray;
			m_ItemRankLabel.color = Color.gray;
			m_NowItemRank = 0;
			m_ItemRankButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)1849);
		}
	}

	/// <summary>
	/// Lowers the modal collider so the open/close handlers accept clicks again.
	/// </summary>
	private void ScaleAnimationFinish()
	{
		m_ModalCol.enabled = false;
	}

	/// <summary>
	/// Builds the five focus groups; the bar groups start empty and are filled in Start. Submitting
	/// on a window button enables the group of the matching list, and submitting inside a list
	/// turns that list's group off again.
	/// </summary>
	private void SetFocus()
	{
		m_MainFocus = UIFocusableComponent.CreateAndSetFocus(GetMainFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		m_MainCatFocus = UIFocusableComponent.CreateAndSetFocus(GetMainCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		m_SubCatFocus = UIFocusableComponent.CreateAndSetFocus(GetSubCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		m_LvCatFocus = UIFocusableComponent.CreateAndSetFocus(GetLvCatFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		m_ItemRankFocus = UIFocusableComponent.CreateAndSetFocus(GetItemRankFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
		// The level and rank groups start off; the main and sub bar groups are turned off in
		// OnEnable.
		m_LvCatFocus.enabled = false;
		m_ItemRankFocus.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null)
			{
				m_ItemRankFocus.enabled = false;
			}
		};
		m_MainFocus.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null)
			{
				string focusName = focusedObject.name;
				if (focusName == null)
				{
					return;
				}
				if (focusName == "MAIN_CAT")
				{
					m_MainCatFocus.enabled = true;
				}
				else if (focusName == "SUB_CAT")
				{
					m_SubCatFocus.enabled = true;
				}
				else if (focusName == "LV_CAT")
				{
					m_LvCatFocus.enabled = true;
				}
				else if (focusName == "RAN_CAT")
				{
					m_ItemRankFocus.enabled = true;
				}
			}
		};
		m_MainCatFocus.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null)
			{
				m_MainCatFocus.enabled = false;
			}
		};
		m_SubCatFocus.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null)
			{
				m_SubCatFocus.enabled = false;
			}
		};
		m_LvCatFocus.onSubmitKeyAction = delegate(GameObject focusedObject)
		{
			if (focusedObject != null)
			{
				m_LvCatFocus.enabled = false;
			}
		};
		m_ItemRankFocus.enabled = false;
	}

	/// <summary>
	/// Vertical focus order: main category, sub category, level, rank, search, back. Each entry is
	/// the label's parent object; for level and rank, these are the same objects Start adds
	/// UiComponentControl to.
	/// </summary>
	private List<GameObject> GetMainFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(m_MainCatLabel.transform.parent.gameObject);
		focusObjs.Add(m_SubCatLabel.transform.parent.gameObject);
		focusObjs.Add(m_EquipLvButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_ItemRankButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_SearchButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_BackButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}

	/// <summary>
	/// Returns one list's bar objects in creation order, as do the three methods below for their
	/// lists. Called once from Awake with empty lists and again from Start after the bars exist.
	/// </summary>
	private List<GameObject> GetMainCatFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (StStallCatBar bar in m_MainBarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		return focusObjs;
	}

	private List<GameObject> GetSubCatFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (StStallCatBar bar in m_SubBarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		return focusObjs;
	}

	private List<GameObject> GetLvCatFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (StStallCatBar bar in m_LvCatBarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		return focusObjs;
	}

	private List<GameObject> GetItemRankFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		foreach (StStallCatBar bar in m_ItemRankBarList)
		{
			focusObjs.Add(bar.gameObject);
		}
		return focusObjs;
	}
}
