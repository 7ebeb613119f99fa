/*
 * Shows a modal window for choosing upgrade filter criteria through four pull-down lists: main
 * category, sub category, equip level range and item rank. Create instantiates the UI, and Init
 * must then hand over the caller's setting and callback before Start runs, because Start reads
 * nowSetting to label the buttons and fill the lists. Picks from the lists are written to
 * workSetting. The filtering button copies them into nowSetting and passes workSetting to the
 * callback with true, while back passes null and false, and both destroy the window. openState
 * records the one list that is open, and m_ModalCol, switched on when a list button starts a scale
 * tween, makes the list buttons ignore clicks until a tween reports it has finished.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Overrides OnChildClick and OnBackKey from UiPanelControl. Everything else is driven by Unity's
/// Awake and Start and by the tween finish callback.
/// </summary>
public class UpgradeFilterSettingWindow : UiPanelControl{

	[SerializeField] private UILabel titleTextLabel								= null;
	[SerializeField] private UILabel mainCategoryTextLabel						= null;
	[SerializeField] private UILabel subCategoryTextLabel						= null;
	[SerializeField] private UILabel equipLevelTextLabel						= null;
	[SerializeField] private UILabel itemRankTextLabel							= null;
	/// <summary>
	/// Sized in Awake to cover the whole UI root and switched on by ClickPullDown. While it is on,
	/// the four list buttons return early, and ScaleAnimationFinish switches it off again.
	/// </summary>
	[SerializeField] private BoxCollider m_ModalCol								= null;

	[SerializeField] private UILabel backButtonLabel							= null;
	[SerializeField] private GameObject backButton								= null;
	[SerializeField] private GameObject filteringButton							= null;
	[SerializeField] private UILabel filteringButtonLabel						= null;

	[SerializeField] private UIButton maincategoryButton						= null;
	[SerializeField] private UILabel mainCategoryButtonLabel					= null;
	/// <summary>
	/// Each pull-down has a button, a label showing the current choice, a scroll panel that builds
	/// its bars and a TweenScale that opens and closes the panel. The sub category, equip level and
	/// item rank groups below follow the same pattern.
	/// </summary>
	[SerializeField] private ScrollBarPanel mainCategoryScrollPanel				= null;
	[SerializeField] private TweenScale mainCategoryTween						= null;

	[SerializeField] private UIButton subCategoryButton							= null;
	[SerializeField] private UILabel subCategoryButtonLabel						= null;
	[SerializeField] private ScrollBarPanel subCategoryScrollPanel				= null;
	[SerializeField] private TweenScale subCategoryTween						= null;
	[SerializeField] private UISprite subCategoryButtonSprite					= null;
	/// <summary>
	/// Disabled together with the greyed label while the main category is ALL, so the sub category
	/// list cannot be opened then.
	/// </summary>
	[SerializeField] private Collider subCategoryButtonCollider					= null;

	[SerializeField] private UIButton equipLevelButton							= null;
	[SerializeField] private UILabel equipLevelButtonLabel						= null;
	[SerializeField] private ScrollBarPanel equipLevelScrollPanel				= null;
	[SerializeField] private TweenScale equipLevelTween							= null;

	[SerializeField] private UIButton itemRankButton							= null;
	[SerializeField] private UILabel itemRankButtonLabel						= null;
	[SerializeField] private ScrollBarPanel itemRankScrollPanel					= null;
	[SerializeField] private TweenScale itemRankTween							= null;

	/// <summary>
	/// Names the pull-down that is currently open, or CLOSE when none is open. ExecPullDown maps
	/// each value to its tween.
	/// </summary>
	private enum OPEN_STATE {
		CLOSE,
		MAIN,
		SUB,
		EQUIP,
		ITEMRANK,
	}

	/// <summary>
	/// At most one list is open. ClickPullDown closes the current list before opening another, and
	/// every bar click resets this to CLOSE.
	/// </summary>
	OPEN_STATE openState					= OPEN_STATE.CLOSE;
	/// <summary>
	/// Caller's callback, invoked as the window closes: with the edited setting and true on
	/// filtering, or with null and false on back. It is invoked without a null check, so Init must
	/// set it first.
	/// </summary>
	System.Action<UpgradeFilteringSetting, bool> result		= null;

	/// <summary>
	/// nowSetting is the caller's object, and this class writes its fields only in
	/// ClickFilteringButton. workSetting, built from it in Init, receives every selection while the
	/// window is open.
	/// </summary>
	private UpgradeFilteringSetting nowSetting					= null;
	private UpgradeFilteringSetting workSetting = null;
	/// <summary>
	/// Label lookups: main category to text, and for each main category a map from the int sub
	/// category value to text. CreateList adds the empty inner maps and SetText fills them.
	/// </summary>
	private CompactDictionary<UpgradeFilteringSetting.MAIN_CATEGORY, string> mainCategoryTextDic = null;
	private CompactDictionary<UpgradeFilteringSetting.MAIN_CATEGORY, CompactDictionary<int, string>> subCategoryTextDic = null;

	/// <summary>
	/// Near-zero scale that CreateBar gives every list panel, so each starts collapsed until its
	/// tween is toggled.
	/// </summary>
	private Vector3 tweenScale					= new Vector3(0.001f, 0.001f, 0.001f);

	/// <summary>
	/// Keyed by the int of each MAIN_CATEGORY value and holding the sub category values offered for
	/// it, in enum order. Main categories other than WEAPON and CLOTH keep an empty list, so
	/// UpdateSubCategoryBar hides every sub bar for them.
	/// </summary>
	CompactDictionary<int, List<int>> subCatList = null;

	/// <summary>
	/// Bar lists are assigned by the CreateAndSetBar callbacks. The matching names become each
	/// bar's GameObject name, which OnChildClick uses to tell which list a click came from.
	/// </summary>
	List<StStallCatBar> mainBarList				= null;
	private readonly string mainCategoryBarName	= "MainCategoryBar";

	List<StStallCatBar> subBarList				= null;
	private readonly string subCategoryBarName	= "SubCategoryBar";

	List<StStallCatBar> equipLevelBarList		= null;
	private readonly string equipLevelBarName	= "EquipLevelBar";
	/// <summary>
	/// Entry i describes equip level bar i + 1. Bar 0 is the not-specified choice, so every read of
	/// this list shifts the index by one.
	/// </summary>
	List<UpgradeFilteringSetting.MinMaxSet> minMaxLvList		= null;

	List<StStallCatBar> itemRankBarList			= null;
	private readonly string itemRankBarName 	= "ItemRankBar";

	/// <summary>
	/// One focus group for the six main buttons and one group per pull-down list. SetFocus leaves
	/// only mainFocus enabled.
	/// </summary>
	UIFocusableComponent mainFocus				= null;
	UIFocusableComponent mainCategoryFocus		= null;
	UIFocusableComponent subCategoryFocus		= null;
	UIFocusableComponent equipLevelFocus		= null;
	UIFocusableComponent rankFocus				= null;

	public UpgradeFilterSettingWindow(){}

	/// <summary>
	/// Instantiates the window under the UI root and returns its component. Init has to follow
	/// before Start runs.
	/// </summary>
	public static UpgradeFilterSettingWindow Create() {

		UpgradeFilterSettingWindow n = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UpgradeFilterSettingWindow").GetComponent<UpgradeFilterSettingWindow>();

		return n;
	}

	/// <summary>
	/// Stores the caller's setting and callback and builds workSetting from the setting through
	/// UpgradeFilteringSetting's constructor, so list picks go to workSetting until filtering is
	/// confirmed.
	/// </summary>
	public void Init(System.Action<UpgradeFilteringSetting, bool> dst, UpgradeFilteringSetting setting) {
		nowSetting = setting;
		while(true) { workSetting = new UpgradeFilteringSetting(nowSetting); break; }
		result = dst;
	}

	//UnityEvent
	protected override void Awake() {
		// The lookup maps and lists must exist before CreateList fills them. The tweens are
		// disabled so that no panel animates until Toggle, and each tween calls
		// ScaleAnimationFinish on this GameObject when it ends, which switches the modal collider
		// off.
		base.Awake();
		mainCategoryTextDic = new CompactDictionary<UpgradeFilteringSetting.MAIN_CATEGORY, string>();
		subCategoryTextDic = new CompactDictionary<UpgradeFilteringSetting.MAIN_CATEGORY, CompactDictionary<int, string>>();
		while(true) {
			subCatList = new CompactDictionary<int, List<int>>();
			minMaxLvList = new List<UpgradeFilteringSetting.MinMaxSet>();

			subCategoryTween.enabled = false;
			equipLevelTween.enabled = false;

			// The collider spans the UI root's width and height, sits at z -100 and starts
			// disabled.
			m_ModalCol.center = new Vector3(0f,0f,-100f);
			m_ModalCol.size = new Vector3(GameSystemBase.UIRootWidth,GameSystemBase.UIRootHeight,1f);
			m_ModalCol.enabled = false;

			// Runs only after subCatList, subCategoryTextDic and minMaxLvList are created, since
			// it adds to all three.
			CreateList();

			subBarList = new List<StStallCatBar>();
			equipLevelBarList = new List<StStallCatBar>();
			itemRankBarList = new List<StStallCatBar>();

			itemRankTween.enabled = false;
			mainCategoryTween.enabled = false;

			mainBarList = new List<StStallCatBar>();

			mainCategoryTween.eventReceiver = this.gameObject;
			mainCategoryTween.callWhenFinished = "ScaleAnimationFinish";
			subCategoryTween.eventReceiver = this.gameObject;
			subCategoryTween.callWhenFinished = "ScaleAnimationFinish";
			equipLevelTween.eventReceiver = this.gameObject;
			equipLevelTween.callWhenFinished = "ScaleAnimationFinish";
			itemRankTween.eventReceiver = this.gameObject;
			itemRankTween.callWhenFinished = "ScaleAnimationFinish";
			break;
		}
		openState = OPEN_STATE.CLOSE;
	}

	/// <summary>
	/// Gives every main category an empty text map and an empty sub list. It then fills the WEAPON
	/// and CLOTH sub lists with every value of their enums, ALL included, and finally builds the
	/// equip level ranges.
	/// </summary>
	private void CreateList() {
		foreach(UpgradeFilteringSetting.MAIN_CATEGORY main_category in typeof(UpgradeFilteringSetting.MAIN_CATEGORY).GetEnumValues()) {
			subCategoryTextDic.Add(main_category, new CompactDictionary<int, string>());
			subCatList.Add((int)main_category, new List<int>());
		}

		foreach(UpgradeFilteringSetting.SUB_WEAPON_CATEGORY sub_weapon_category in typeof(UpgradeFilteringSetting.SUB_WEAPON_CATEGORY).GetEnumValues()) {
			subCatList[(int)UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON].Add((int)sub_weapon_category);
		}

		foreach(UpgradeFilteringSetting.SUB_CLOTH_CATEGORY sub_cloth_category in typeof(UpgradeFilteringSetting.SUB_CLOTH_CATEGORY).GetEnumValues()) {
			subCatList[(int)UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add((int)sub_cloth_category);
		}

		CreateEquipLevelList();

	}

	/// <summary>
	/// Builds consecutive level ranges from the const entry's maximum, interval and optional
	/// minimum, or from 100, 5 and 0 when the entry is absent. With the defaults it gives (1,5),
	/// (6,10) ... (96,100), which is twenty ranges. Minimum 10, interval 5 and maximum 20 give
	/// (10,10), (11,15), (16,20). The last range can pass the maximum: with interval 30 and maximum
	/// 100, the last range is (91,120).
	/// </summary>
	private void CreateEquipLevelList() {
		int minLv = 0;

		//共通部分から探して、ない場合はここが初期値として使用される
		ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.AUCTION_SEARCH_EQUIP_LV_SETTING);
		int interval = 5;
		int maxLv = 100;

		int max = 0;

		// Values are read by position and parsed with int.Parse, so a non-numeric value throws.
		// Only the third value may be empty, which means a minimum of 0.
		if(element != null) {
			maxLv = int.Parse(element.value[0]);
			interval = int.Parse(element.value[1]);
			minLv = string.IsNullOrEmpty(element.value[2]) ? 0 : int.Parse(element.value[2]);
		}

		// A nonzero minimum gets its own single-level range ahead of the stepped ones.
		if(minLv != 0) {
			minMaxLvList.Add(new UpgradeFilteringSetting.MinMaxSet(minLv, minLv));
		}

		max = minLv;
		// Each pass adds the range max + 1 to max + interval. The loop ends only if interval is
		// positive.
		while(max < maxLv) {
			minMaxLvList.Add(new UpgradeFilteringSetting.MinMaxSet(max + 1, max + interval));
			max += interval;
		}
	}

	// Use this for initialization
	void Start () {
		// SetText must come first because it fills the text maps that SetButtonText and the main
		// category bars read. The sub bars are created with placeholders and then filled for the
		// current main category. SetFocus runs last because it reads the bar lists.
		SetText();
		SetButtonText(nowSetting);
		while(true) {
			// The sub category button is usable only when the main category is something other
			// than ALL.
			SetSubCategoryButtonEnable((nowSetting.mainCategory != UpgradeFilteringSetting.MAIN_CATEGORY.ALL));

			CreateBar();
			break;
		}
		UpdateSubCategoryBar(nowSetting.mainCategory);

		SetFocus();
	}

	/// <summary>
	/// Sets every static label and fills the category text maps. Weapon sub names come from
	/// weaponCategoryData for every value except ALL, key 0 gets the not-specified text, and the
	/// cloth keys are fixed. UpdateSubCategoryBar looks up each value in subCatList here, so every
	/// weapon and cloth enum value needs a key.
	/// </summary>
	private void SetText() {
		UpgradeFilteringSetting.SUB_WEAPON_CATEGORY subCategory;

		titleTextLabel.text									= StringTable.GetStringTable(StringTable.TableData.UPGRADE_FILTER_TITLE);

		mainCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.ALL]			= StringTable.GetStringTable(StringTable.TableData.FILTER_ALL);
		mainCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON]		= StringTable.GetStringTable(StringTable.TableData.FILTER_WEAPON);
		mainCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH]		= StringTable.GetStringTable(StringTable.TableData.FILTER_CLOTH);

		foreach(UpgradeFilteringSetting.SUB_WEAPON_CATEGORY iter in typeof(UpgradeFilteringSetting.SUB_WEAPON_CATEGORY).GetEnumValues()) {
			subCategory = iter;
			if (subCategory == UpgradeFilteringSetting.SUB_WEAPON_CATEGORY.ALL)
				continue;
			subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON].Add((int)subCategory, GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find((int)subCategory).weaponCategoryName);
		}
		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON].Add(0, StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED));

		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add(0, StringTable.GetStringTable(StringTable.TableData.FILTER_ALL));
		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add(1, StringTable.GetStringTable(StringTable.TableData.FILTER_CLOTH_TYPE_1));
		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add(2, StringTable.GetStringTable(StringTable.TableData.FILTER_CLOTH_TYPE_2));
		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add(3, StringTable.GetStringTable(StringTable.TableData.FILTER_CLOTH_TYPE_3));
		subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH].Add(52, StringTable.GetStringTable(StringTable.TableData.FILTER_CLOTH_TYPE_EXTRA));

		backButtonLabel.text								= StringTable.GetStringTable(StringTable.TableData.BACK);
		filteringButtonLabel.text							= StringTable.GetStringTable(StringTable.TableData.FILTER_EXECUTE);

		mainCategoryTextLabel.text							= StringTable.GetStringTable(StringTable.TableData.FILTER_MAIN_CATEGORY);

		subCategoryTextLabel.text							= StringTable.GetStringTable(StringTable.TableData.FILTER_SUB_CATEGORY);

		equipLevelTextLabel.text							= StringTable.GetStringTable(StringTable.TableData.EQUIP_LEVEL);

		itemRankTextLabel.text								= StringTable.GetStringTable(StringTable.TableData.FILTER_ITEM_RANK);
	}

	/// <summary>
	/// Builds each list's bars and then shrinks that list's tween object to tweenScale, so every
	/// list starts closed.
	/// </summary>
	private void CreateBar() {
		CreateMainCategoryBar();
		mainCategoryTween.gameObject.transform.localScale		= tweenScale;
		CreateSubCategoryBar();
		subCategoryTween.gameObject.transform.localScale		= tweenScale;
		CreateEquipLevelBar();
		equipLevelTween.gameObject.transform.localScale		= tweenScale;
		CreateItemRankBar();
		itemRankTween.gameObject.transform.localScale		= tweenScale;
	}

	/// <summary>
	/// Creates one bar per MAIN_CATEGORY value in enum order. Bar idx takes the value at idx as its
	/// CatNo, which ClickMainCategoryBar casts back.
	/// </summary>
	private void CreateMainCategoryBar() {
		System.Array mainCategoryS								= typeof(UpgradeFilteringSetting.MAIN_CATEGORY).GetEnumValues();

		mainCategoryScrollPanel.CreateAndSetBar<StStallCatBar>((StStallCatBar bar, int idx) => {
			bar.CatNo		= (int)mainCategoryS.GetValue(idx);
			bar.MyActive	= true;
			bar.Label.text	= this.mainCategoryTextDic[(UpgradeFilteringSetting.MAIN_CATEGORY)bar.CatNo];
			bar.gameObject.name		= mainCategoryBarName;
		}, (List<StStallCatBar> list) => {
			this.mainBarList = list;
		}, mainCategoryS.Length, this.mainCategoryBarName, this);
	}

	/// <summary>
	/// Makes as many bars as the longest sub list, so any main category fits. Every bar gets a
	/// placeholder CatNo and label, which UpdateSubCategoryBar overwrites or hides.
	/// </summary>
	private void CreateSubCategoryBar() {
		int maxCnt			= 0;
		foreach(List<int> category_list in subCatList.Values) {
			if (maxCnt >= category_list.Count)
				continue;
			maxCnt			= category_list.Count;
		}

		subCategoryScrollPanel.CreateAndSetBar<StStallCatBar>((StStallCatBar bar, int idx) => {
            bar.CatNo			= 1000;
			bar.Label.text		= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
			bar.MyActive		= true;
			bar.gameObject.name = subCategoryBarName;
		}, (List<StStallCatBar> list) => {
			subBarList	= list;
		}, maxCnt, subCategoryBarName, this);
	}

	/// <summary>
	/// Creates minMaxLvList.Count + 1 bars. Bar 0 is "not specified", and bar idx shows range idx -
	/// 1, as a min-max range or, when min equals max, as a single level. With the defaults there
	/// are 21 bars and bar 1 shows 1 to 5. CatNo is the bar index, which ClickEquipLevelBar maps
	/// back the same way.
	/// </summary>
	private void CreateEquipLevelBar() {
		equipLevelScrollPanel.CreateAndSetBar<StStallCatBar>((StStallCatBar bar, int idx) => {
			if (idx != 0) {
				UpgradeFilteringSetting.MinMaxSet minmax	= minMaxLvList[idx - 1];
				if (minmax.min != minmax.max) {
					bar.Label.text								= string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_CA_KAN_WORD , 231) , minmax.min , minmax.max);
				} else {
					bar.Label.text								= string.Format(string.Format(StringTable.GetStringTable(StringTable.TableData.FILTER_EQUIP_LEVEL_FORMAT) , minmax.max));
				}
			} else {
				bar.Label.text								= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
			}
			bar.CatNo					= idx;
			bar.gameObject.name			= equipLevelBarName;
		}, (List<StStallCatBar> list) => {
			equipLevelBarList			= list;
		}, minMaxLvList.Count + 1, "EquipLevelBar", this);
	}

	/// <summary>
	/// Creates maxRank + 2 = 12 bars. Bar 0 is "not specified". Bars 1 to 10 append their number to
	/// the rank text, except bar 1, which adds no number; bar 3, for example, reads the rank text
	/// plus "3". Bar 11 uses the rank format string. CatNo equals the index and becomes itemLv when
	/// the bar is picked.
	/// </summary>
	private void CreateItemRankBar() {

		int maxRank						= 10; //ランクの上限値(横画面に収まる値とする)

		itemRankScrollPanel.CreateAndSetBar<StStallCatBar>((StStallCatBar bar, int idx) => {
			if (idx == 0) {
				bar.Label.text				= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
			} else if (idx <= maxRank) {
				string rank_str				= StringTable.GetStringTable(StringTable.TableData.ITEM_RANK);
				string suffix				= (idx == 1) ? string.Empty : idx.ToString();
				string rankText				= rank_str + suffix;

				bar.Label.text				= rankText;
			} else {
				bar.Label.text				= string.Format(StringTable.GetStringTable(StringTable.TableData.ITEM_RANK_FORMAT), idx);
			}
			bar.CatNo						= idx;
			bar.gameObject.name				= itemRankBarName;

		}, (List<StStallCatBar> list) => {
			itemRankBarList					= list;
		}, maxRank + 2, "ItemRankBar", this);
	}

	/// <summary>
	/// Fills the first bars with the chosen main category's sub values and labels and hides the
	/// rest, with the count capped at subBarList.Count. For a main category with an empty list,
	/// every bar is hidden.
	/// </summary>
	private void UpdateSubCategoryBar(UpgradeFilteringSetting.MAIN_CATEGORY mainCategory) {
		int idx		= 0;
		for(;idx < subCatList[(int)mainCategory].Count; ++idx) {
			if (idx >= subBarList.Count)
				break;
			subBarList[idx].gameObject.SetActive(true);
			int subCategory				= subCatList[(int)mainCategory][idx];
			subBarList[idx].CatNo		= subCategory;
			subBarList[idx].Label.text	= subCategoryTextDic[mainCategory][subCategory];
			subBarList[idx].MyActive	= true;
		}
		// Hidden bars get scale one and MyActive false before they are deactivated.
		for(;idx < subBarList.Count; ++idx) {
			subBarList[idx].transform.localScale		= Vector3.one;
			subBarList[idx].MyActive					= false;
			subBarList[idx].gameObject.SetActive(false);
		}

		subCategoryScrollPanel.ScrollReset(false);
	}

	/// <summary>
	/// Dispatches on the clicked GameObject's name, so these strings must match the scene's button
	/// names and the names given to the bars. All bars of one list share a name, and the handler
	/// reads the bar's CatNo to learn which entry was picked. Names missing from the map are
	/// ignored.
	/// </summary>
	public override void OnChildClick(GameObject component) {
		string componentName		= component.name;

		Dictionary<string, int> dic	= new Dictionary<string, int>(10);
		dic.Add(mainCategoryBarName	, 1);
		dic.Add(subCategoryBarName	, 2);
		dic.Add("MainCategoryButton", 3);
		dic.Add("SubCategoryButton"	, 4);
		dic.Add("EquipLevelButton"	, 5);
		dic.Add("ItemRankButton"	, 6);
		dic.Add("EquipLevelBar"		, 7);
		dic.Add("ItemRankBar"		, 8);
		dic.Add("BackButton"		, 9);
		dic.Add("FilteringButton"	, 0);

		int result;
		if (dic != null && dic.TryGetValue(componentName, out result)) {
			switch(result) {
			case 1 : ClickMainCategoryBar(component);		break; // "MainCategoryBar"
			case 2 : ClickSubCategoryBar(component);		break; // "SubCategoryBar"
			case 3 : ClickMainCategoryButton();			break; // "MainCategoryButton"
			case 4 : ClickSubCategoryButton();				break; // "SubCategoryButton"
			case 5 : ClickEquipLevelButton();				break; // "EquipLevelButton"
			case 6 : ClickItemRankButton();					break; // "ItemRankButton"
			case 7 : ClickEquipLevelBar(component);			break; // "EquipLevelBar"
			case 8 : ClickItemRankBar(component);			break; // "ItemRankBar"
			case 9 : ClickBackButton();						break; // "BackButton"
			case 0 : ClickFilteringButton();				break; // "FilteringButton"
			}
		}
	}

	/// <summary>
	/// The back key acts exactly as the back button does.
	/// </summary>
	public override void OnBackKey() {
		ClickBackButton();
	}

	/// <summary>
	/// Reports a cancel with null and false, then destroys the window without writing nowSetting.
	/// </summary>
	private void ClickBackButton() {
		result(null, false);
		while(true) {
			Destroy(this.gameObject);
			break;
		}
	}

	/// <summary>
	/// Copies the chosen fields into the caller's nowSetting, hands workSetting to the callback
	/// with true, then destroys the window.
	/// </summary>
	private void ClickFilteringButton() {
		nowSetting.mainCategory			= workSetting.mainCategory;
		nowSetting.weaponSubCategory	= workSetting.weaponSubCategory;
		nowSetting.clothSubCategory		= workSetting.clothSubCategory;
		nowSetting.equipLevel			= workSetting.equipLevel;
		nowSetting.itemLv				= workSetting.itemLv;
		while(true) {
			result(workSetting, true);
			break;
		}
		while(true) {
			Destroy(this.gameObject);
			break;
		}
	}

	/// <summary>
	/// Ignored while the modal collider is on, that is, between a ClickPullDown call and the next
	/// tween finish. The other three list buttons guard the same way.
	/// </summary>
	private void ClickMainCategoryButton() {
		if (m_ModalCol.enabled) {
			return;
		}
		ClickPullDown(openState, OPEN_STATE.MAIN);
	}

	private void ClickSubCategoryButton() {
		if (m_ModalCol.enabled) {
			return;
		}
		ClickPullDown(openState, OPEN_STATE.SUB);
	}

	private void ClickEquipLevelButton() {
		if (m_ModalCol.enabled) {
			return;
		}
		ClickPullDown(openState, OPEN_STATE.EQUIP);
	}

	private void ClickItemRankButton() {
		if (m_ModalCol.enabled) {
			return;
		}
		ClickPullDown(openState, OPEN_STATE.ITEMRANK);
	}

	/// <summary>
	/// Stores the picked main category, refreshes the sub bars and resets the matching sub category
	/// to ALL, so no sub value carries over from the previous main category. For ALL the sub button
	/// is disabled. Toggling the tween closes the list.
	/// </summary>
	private void ClickMainCategoryBar(GameObject bar) {
		StStallCatBar n				= bar.GetComponent<StStallCatBar>();
		workSetting.mainCategory	= (UpgradeFilteringSetting.MAIN_CATEGORY)n.CatNo;
		mainCategoryButtonLabel.text = mainCategoryTextDic[workSetting.mainCategory];
		UpdateSubCategoryBar(workSetting.mainCategory);
		if (workSetting.mainCategory == UpgradeFilteringSetting.MAIN_CATEGORY.ALL) {
			workSetting.weaponSubCategory = UpgradeFilteringSetting.SUB_WEAPON_CATEGORY.ALL;
			SetSubCategoryButtonEnable(false);
		} else {
			SetSubCategoryButtonEnable(true);
			if (workSetting.mainCategory == UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON) {
				workSetting.weaponSubCategory = UpgradeFilteringSetting.SUB_WEAPON_CATEGORY.ALL;
				subCategoryButtonLabel.text = subCategoryTextDic[workSetting.mainCategory][(int)workSetting.weaponSubCategory];
			} else {
				workSetting.clothSubCategory	= UpgradeFilteringSetting.SUB_CLOTH_CATEGORY.ALL;
				subCategoryButtonLabel.text		= subCategoryTextDic[workSetting.mainCategory][(int)workSetting.clothSubCategory];
			}
		}
		while(true) {
			mainCategoryTween.Toggle();
			break;
		}
		while(true) {
			openState						= OPEN_STATE.CLOSE;
			break;
		}
	}

	/// <summary>
	/// Closes the list, then records CatNo as the weapon sub category when the main category is
	/// WEAPON, and as the cloth sub category otherwise.
	/// </summary>
	private void ClickSubCategoryBar(GameObject bar) {
		StStallCatBar n			= bar.GetComponent<StStallCatBar>();
		while(true) {
			subCategoryTween.Toggle();
			break;
		}
		while(true) {
			openState			= OPEN_STATE.CLOSE;
			break;
		}
		subCategoryButtonLabel.text	= subCategoryTextDic[workSetting.mainCategory][n.CatNo];
		if (workSetting.mainCategory == UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON) {
			workSetting.weaponSubCategory		= (UpgradeFilteringSetting.SUB_WEAPON_CATEGORY)n.CatNo;
		} else {
			workSetting.clothSubCategory		= (UpgradeFilteringSetting.SUB_CLOTH_CATEGORY)n.CatNo;
		}
	}

	/// <summary>
	/// CatNo 0 clears the level filter through equipMinLevel and equipMaxLevel. Any other index
	/// stores minMaxLvList[idx - 1] in equipLevel; with the defaults, bar 2 stores (6,10).
	/// </summary>
	private void ClickEquipLevelBar(GameObject bar) {
		StStallCatBar n		= bar.GetComponent<StStallCatBar>();
		int idx				= n.CatNo;
		if (idx == 0) {
			workSetting.equipMinLevel	= 0;
			workSetting.equipMaxLevel	= 0;
			equipLevelButtonLabel.text	= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
		} else {
			UpgradeFilteringSetting.MinMaxSet minmax		= minMaxLvList[idx - 1];
			if (minmax.max != minmax.min) {
				equipLevelButtonLabel.text			= string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_CA_KAN_WORD , 218) , minmax.min , minmax.max);
			} else {
				equipLevelButtonLabel.text			= string.Format(StringTable.GetStringTable(StringTable.TableData.FILTER_EQUIP_LEVEL_FORMAT) , minmax.max);
			}
			workSetting.equipLevel		= minmax;
		}
		while(true) {
			equipLevelTween.Toggle();
			break;
		}
		while(true) {
			openState					= OPEN_STATE.CLOSE;
			break;
		}
	}

	/// <summary>
	/// CatNo is stored as itemLv, and the bar's own label is copied to the button.
	/// </summary>
	private void ClickItemRankBar(GameObject bar) {
		StStallCatBar n		= bar.GetComponent<StStallCatBar>();
		workSetting.itemLv	= n.CatNo;
		itemRankButtonLabel.text	= n.Label.text;
		while(true) {
			itemRankTween.Toggle();
			break;
		}
		while(true) {
			openState				= OPEN_STATE.CLOSE;
			break;
		}
	}

	/// <summary>
	/// Tween finish callback registered in Awake. It lets the list buttons respond again.
	/// </summary>
	private void ScaleAnimationFinish() {
		m_ModalCol.enabled = false;
	}

	/// <summary>
	/// Labels the four buttons from a setting. Start passes nowSetting.
	/// </summary>
	private void SetButtonText(UpgradeFilteringSetting setting) {
		UpdateMainCategoryButtonText(setting.mainCategory);
		UpdateSubCategoryButtonText(setting.mainCategory, setting.weaponSubCategory, setting.clothSubCategory);
		UpdateEquipLevelButtonText(setting.equipMinLevel, setting.equipMaxLevel);
		UpdateItemRankButtonText(setting.itemLv);
	}

	private void UpdateMainCategoryButtonText(UpgradeFilteringSetting.MAIN_CATEGORY main) {
		mainCategoryButtonLabel.text			= mainCategoryTextDic[main];
	}

	/// <summary>
	/// Any main category other than WEAPON, ALL included, takes its label from the cloth map.
	/// </summary>
	private void UpdateSubCategoryButtonText(UpgradeFilteringSetting.MAIN_CATEGORY main, UpgradeFilteringSetting.SUB_WEAPON_CATEGORY subWeapon, UpgradeFilteringSetting.SUB_CLOTH_CATEGORY subCloth) {
		switch	(main) {
			case UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON	: subCategoryButtonLabel.text	= subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.WEAPON][(int)subWeapon];		return;
			default												: subCategoryButtonLabel.text	= subCategoryTextDic[UpgradeFilteringSetting.MAIN_CATEGORY.CLOTH][(int)subCloth];		return;
		}
	}

	/// <summary>
	/// min 0 means no level filter. Equal bounds show a single level, and different bounds show a
	/// range.
	/// </summary>
	private void UpdateEquipLevelButtonText(int min , int max) {
		if (min == 0) {
			equipLevelButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
			return;
		}
		if (max != min) {
			equipLevelButtonLabel.text		= string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_CA_KAN_WORD , 218) , min , max);
		} else {
			equipLevelButtonLabel.text		= string.Format(StringTable.GetStringTable(StringTable.TableData.FILTER_EQUIP_LEVEL_FORMAT) , max);
		}
	}

	/// <summary>
	/// Builds the rank label the same way bars 0 to 10 do: "not specified" for 0, the plain rank
	/// text for 1, and the rank text plus the number above that.
	/// </summary>
	private void UpdateItemRankButtonText(int idx) {
		string rank_str = null;
		if (idx == 0) {
			itemRankButtonLabel.text		= StringTable.GetStringTable(StringTable.TableData.FILTER_NOT_SPECIFIED);
			return;
		}
		rank_str	= StringTable.GetStringTable(StringTable.TableData.ITEM_RANK);
		string suffix = (idx == 1) ? string.Empty : idx.ToString();
		rank_str += suffix;
        itemRankButtonLabel.text		= rank_str;
	}

	/// <summary>
	/// Closes the open list by toggling its tween, then opens the requested list unless it is the
	/// one just closed, so pressing an open list's button closes it. If MAIN is open and equip is
	/// pressed, the main tween toggles shut, the state becomes EQUIP and the equip tween opens.
	/// Pressing main instead leaves every list closed with the state at CLOSE. The modal collider
	/// is switched on in every case.
	/// </summary>
	private void ClickPullDown(OPEN_STATE nowState, OPEN_STATE nextState) {
        ExecPullDown(nowState);

		while(true) {
			m_ModalCol.enabled = true;
			if (nowState == nextState) {
				openState = OPEN_STATE.CLOSE;
				return;
			}
			break;
		}

		if (nextState == OPEN_STATE.CLOSE) {
			openState = nextState;
			return;
		}

		openState = nextState;
		ExecPullDown(nextState);
	}

	/// <summary>
	/// Toggle plays the tween one way or the other, so one call opens a closed list and the next
	/// call closes it. CLOSE has no tween.
	/// </summary>
	private void ExecPullDown(OPEN_STATE state) {
		switch (state) {
			case OPEN_STATE.CLOSE			: break;
			case OPEN_STATE.MAIN			: mainCategoryTween.Toggle();		break;
			case OPEN_STATE.SUB				: subCategoryTween.Toggle();		break;
			case OPEN_STATE.EQUIP			: equipLevelTween.Toggle();			break;
			case OPEN_STATE.ITEMRANK		: itemRankTween.Toggle();			break;
		}
	}

	/// <summary>
	/// Updates the button's colour, makes its label white or grey, and switches its collider so a
	/// disabled button cannot be clicked.
	/// </summary>
	private void SetSubCategoryButtonEnable(bool isEnable) {
		subCategoryButton.UpdateColor(isEnable, true);
		if (isEnable) {
			while(true) {
				subCategoryButtonLabel.color = Color.white;
				break;
			}
		} else {
			subCategoryButtonLabel.color = Color.gray;
		}
		subCategoryButtonCollider.enabled = isEnable;
	}

	/// <summary>
	/// Builds all five focus groups, then enables only the main one. The list groups are switched
	/// on from mainFocus's submit action.
	/// </summary>
	private void SetFocus() {
		SetMainFocus();
		while(true) {
			SetMainCategoryFocus();
			while(true) {
				mainCategoryFocus.enabled		= false;
				SetSubCategoryFocus();
				subCategoryFocus.enabled		= false;
				SetEquipLevelFocus();
				equipLevelFocus.enabled			= false;
				SetItemRankFocus();
				rankFocus.enabled				= false;
				mainFocus.enabled				= true;
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Submitting on one of the four list buttons enables that list's focus group. The back and
	/// filtering buttons change nothing here.
	/// </summary>
	private void SetMainFocus() {
		mainFocus									= UIFocusableComponent.CreateAndSetFocus(GetMainFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLAT, this.gameObject);
		mainFocus.onSubmitKeyAction					=
			(GameObject button) => {
				if (button == null)
					return;
				string buttonName					= button.name;
				if (buttonName == "MainCategoryButton")		mainCategoryFocus.enabled		= true;
				if (buttonName == "SubCategoryButton")		subCategoryFocus.enabled		= true;
				if (buttonName == "EquipLevelButton")		equipLevelFocus.enabled			= true;
				if (buttonName == "ItemRankButton")			rankFocus.enabled				= true;
		};
	}

	/// <summary>
	/// The six buttons in the order the main focus group receives them.
	/// </summary>
	private List<GameObject> GetMainFocusObjList() {
		List<GameObject> objList					= new List<GameObject>();
		objList.Add(maincategoryButton.gameObject);
		objList.Add(subCategoryButton.gameObject);
		objList.Add(equipLevelButton.gameObject);
		objList.Add(itemRankButton.gameObject);
		objList.Add(backButton);
		objList.Add(filteringButton);

		return objList;
	}

	/// <summary>
	/// Each list group disables itself when an entry is submitted.
	/// </summary>
	private void SetMainCategoryFocus() {
		mainCategoryFocus							= UIFocusableComponent.CreateAndSetFocus(GetMainCategoryFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLAT, this.gameObject);
		mainCategoryFocus.onSubmitKeyAction			=
			(GameObject button) => {
				mainCategoryFocus.enabled		= false;
				return;
		};
	}

	/// <summary>
	/// Built from mainBarList, so this must run after CreateBar's callback has stored that list.
	/// </summary>
	private List<GameObject> GetMainCategoryFocusObjList() {
		List<GameObject> objList					= new List<GameObject>();
		for (int idx = 0 ; idx < mainBarList.Count ; ++idx) {
			objList.Add(mainBarList[idx].gameObject);
		}

		return objList;
	}

	private void SetSubCategoryFocus() {
		subCategoryFocus							= UIFocusableComponent.CreateAndSetFocus(GetSubCategoryFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLAT, this.gameObject);
		subCategoryFocus.onSubmitKeyAction			=
			(GameObject button) => {
				subCategoryFocus.enabled		= false;
				return;
		};
	}

	/// <summary>
	/// Takes every bar in subBarList, including bars currently hidden by UpdateSubCategoryBar.
	/// </summary>
	private List<GameObject> GetSubCategoryFocusObjList() {
		List<GameObject> objList					= new List<GameObject>();
		for (int idx = 0 ; idx < subBarList.Count ; ++idx) {
			objList.Add(subBarList[idx].gameObject);
		}

		return objList;
	}

	private void SetEquipLevelFocus() {
		equipLevelFocus								= UIFocusableComponent.CreateAndSetFocus(GetEquipLevelFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLAT, this.gameObject);
		equipLevelFocus.onSubmitKeyAction			=
			(GameObject button) => {
				equipLevelFocus.enabled			= false;
				return;
		};
	}

	/// <summary>
	/// Holds one entry per equip level bar, the "not specified" bar included.
	/// </summary>
	private List<GameObject> GetEquipLevelFocusObjList() {
		List<GameObject> objList					= new List<GameObject>();
		for (int idx = 0 ; idx < equipLevelBarList.Count ; ++idx) {
			objList.Add(equipLevelBarList[idx].gameObject);
		}

		return objList;
	}

	private void SetItemRankFocus() {
		rankFocus									= UIFocusableComponent.CreateAndSetFocus(GetItemRankFocusObjList().ToArray(), UIFocusableComponent.OperationMode.FLAT, this.gameObject);
		rankFocus.onSubmitKeyAction					=
			(GameObject button) => {
				rankFocus.enabled				= false;
				return;
		};
	}

	/// <summary>
	/// Holds one entry for each of the item rank bars.
	/// </summary>
	private List<GameObject> GetItemRankFocusObjList() {
		List<GameObject> objList					= new List<GameObject>();
		for (int idx = 0 ; idx < itemRankBarList.Count ; ++idx) {
			objList.Add(itemRankBarList[idx].gameObject);
		}

		return objList;
	}
};
