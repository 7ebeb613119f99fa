/*
 * Lets the player choose item-kind filters and either a sort order or a name search, and hands the
 * result back as a SortFilterSettings. One of the static Create methods instantiates a prefab and
 * stores the callback, the starting settings and the save key on the new window. The crystal-case
 * and WvW variants destroy some filter buttons, and every later step treats a null button as
 * hidden. Awake wires the controls and sets their texts, Start runs InitInfo to load the settings
 * and build focus navigation, and clicks toggle the buttons. The back button or back key calls
 * WindowClose, which assembles the settings, saves them, invokes the callback and destroys the
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public partial class ItemSortFilterWindow : UiPanelControl
{
	/// <summary> ソート／フィルター設定 </summary>
	public class SortFilterSettings
	{
		/// <summary>検索種別</summary>
		public enum SearchType
		{
			/// <summary>
			/// CheckKeyWord compares the item's jpName with the search word: KeyWord tests for a
			/// substring, Match tests for exact equality.
			/// </summary>
			KeyWord = 0,
			Match
		}

		/// <summary> ソート順 ※順番変更禁止 </summary>
		public enum SortKind
		{
			/// <summary>
			/// Awake gives display labels only to None, Alphabet_Asc and Alphabet_Desc, so only
			/// those three can be picked from the sort pull-down.
			/// </summary>
			None = 0,
			Alphabet_Asc,	//	アイテム名昇順
			Alphabet_Desc,	//	アイテム名降順
			Category,		//	装備と使用アイテムとかの並び
			Older,			//	古い順（メール系）
			FixElement_Asc	//	固定値昇順（効果アイテム系）
		}

		/// <summary> 武器フィルター </summary>
		public bool WeaponFilterFlg { get; set; }
		/// <summary> アバター武器フィルター </summary>
		public bool AvaWeaponFilterFlg { get; set; }
		/// <summary> 装備フィルター </summary>
		public bool ClothFilterFlg { get; set; }
		/// <summary> アバター防具フィルター </summary>
		public bool AvaClothFilterFlg { get; set; }
		/// <summary> 使用フィルター </summary>
		public bool UseFilterFlg { get; set; }
		/// <summary> 収集フィルター </summary>
		public bool CollectFilterFlg { get; set; }
		/// <summary> ソート順 </summary>
		public SortKind SortMode { get; set; }

		/// <summary>
		/// The search fields are read only by CheckKeyWord and filled only in name-search mode;
		/// Equals and ToString ignore them.
		/// </summary>
		public SearchType searchType { get; set; }
		public string searchWord { get; set; }

		/// <summary>
		/// Checks only the six kind flags, so a settings object with a search word set can still
		/// report true.
		/// </summary>
		public bool FilterAllON { get { return (WeaponFilterFlg && AvaWeaponFilterFlg && ClothFilterFlg && AvaClothFilterFlg && UseFilterFlg && CollectFilterFlg); } }

		/// <summary>
		/// All six filters start on and there is no sort; searchWord stays null and searchType is
		/// KeyWord, the enum's zero value, so CheckKeyWord lets every item through.
		/// </summary>
		public SortFilterSettings()
		{
			SetFilterAllON();
			SortMode = SortKind.None;
		}

		/// <summary>
		/// Touches only the six kind flags and leaves the sort mode and search fields as they were.
		/// </summary>
		public void SetFilterAllON()
		{
			WeaponFilterFlg = true;
			AvaWeaponFilterFlg = true;
			ClothFilterFlg = true;
			AvaClothFilterFlg = true;
			UseFilterFlg = true;
			CollectFilterFlg = true;
		}

		/// <summary>
		/// Unlike SetFilterAllON, this also clears the search so the keyword check passes every
		/// item; SortMode is left unchanged.
		/// </summary>
		public void SetFilterAllOFF()
		{
			WeaponFilterFlg = false;
			AvaWeaponFilterFlg = false;
			ClothFilterFlg = false;
			AvaClothFilterFlg = false;
			UseFilterFlg = false;
			CollectFilterFlg = false;
			searchWord = string.Empty;
			searchType = SearchType.KeyWord;
		}

		/// <summary>
		/// Only the first matching kind test decides which flag applies, in the order weapon,
		/// armor, avatar weapon, avatar armor, use, collect. An item that is both weapon and armor
		/// follows WeaponFilterFlg alone. An item of none of these kinds skips the flags and only
		/// has to pass the keyword check. For example, with ClothFilterFlg false an armor item is
		/// rejected whatever its name.
		/// </summary>
		public bool isEnableItemKindFilter(ItemElement ele)
		{
			if (ele.isWeapon)
			{
				return WeaponFilterFlg && CheckKeyWord(ele);
			}
			else if (ele.isArmor)
			{
				return ClothFilterFlg && CheckKeyWord(ele);
			}
			else if (ele.isAvatarWeapon)
			{
				return AvaWeaponFilterFlg && CheckKeyWord(ele);
			}
			else if (ele.isAvatarArmor)
			{
				return AvaClothFilterFlg && CheckKeyWord(ele);
			}
			else if (ele.isUseItem)
			{
				return UseFilterFlg && CheckKeyWord(ele);
			}
			else if (ele.isCollectItem)
			{
				return CollectFilterFlg && CheckKeyWord(ele);
			}

			return CheckKeyWord(ele);
		}

		/// <summary>
		/// This is an overload, not an override of object.Equals. It compares the six flags and
		/// SortMode, so two settings that differ only in the search word or search type count as
		/// equal.
		/// </summary>
		public bool Equals(SortFilterSettings p)
		{
			if (p == null)
			{
				return false;
			}

			if (WeaponFilterFlg != p.WeaponFilterFlg)		{ return false; }
			if (AvaWeaponFilterFlg != p.AvaWeaponFilterFlg)	{ return false; }
			if (ClothFilterFlg != p.ClothFilterFlg)			{ return false; }
			if (AvaClothFilterFlg != p.AvaClothFilterFlg)	{ return false; }
			if (UseFilterFlg != p.UseFilterFlg)				{ return false; }
			if (CollectFilterFlg != p.CollectFilterFlg)		{ return false; }
			if (SortMode != p.SortMode)						{ return false; }

			return true;
		}

		/// <summary>
		/// Builds debug text with one "name : value" line for each flag and for SortMode, without
		/// the search fields.
		/// </summary>
		public override string ToString()
		{
			string summary = string.Empty; 

			summary += "WeaponFilterFlg : " + (WeaponFilterFlg) + "\n";
			summary += "AvaWeaponFilterFlg : " + (AvaWeaponFilterFlg) + "\n";
			summary += "ClothFilterFlg : " + (ClothFilterFlg) + "\n";
			summary += "AvaClothFilterFlg : " + (AvaClothFilterFlg) + "\n";
			summary += "UseFilterFlg : " + (UseFilterFlg) + "\n";
			summary += "CollectFilterFlg : " + (CollectFilterFlg) + "\n";
			summary += "SortMode : " + SortMode + "\n";

			return summary;
		}

		/// <summary>
		/// 条件にあてはまるキーワードがあればtrue
		/// </summary>
		/// <param name="ele"></param>
		/// <returns></returns>
		private bool CheckKeyWord(ItemElement ele)
		{
			// 空白はチェックなし
			if(string.IsNullOrEmpty(searchWord))
			{
				return true;
			}

			// string.Contains is an ordinal, case-sensitive test. With the word "ab", the name
			// "xaby" passes under KeyWord but fails under Match, which needs the whole name to be
			// "ab".
			switch(searchType)
			{
				case SearchType.KeyWord:
					return ele.jpName.Contains(searchWord);
				case SearchType.Match:
					return ele.jpName == searchWord;
			}

			// Reached only when searchType holds a value outside the two members; it is then
			// treated like Match.
			return ele.jpName == searchWord;
		}
	}

	[SerializeField]
	private UILabel					m_titleLabel;			//	タイトルラベル
	[SerializeField]
	private UILabel					m_filterTitleLabel;		//	フィルターのタイトルラベル
	[SerializeField]
	private UILabel					m_sortTitleLabel;		//	ソートラベル
	[SerializeField]
	private UILabel					m_closeButtonLabel;		//	閉じるボタン
	[SerializeField]
	private UILabel					m_searchTitleLable;		//	検索タイトル
	[SerializeField]
	private UILabel					m_searchTypeLabel;		//	検索タイプ選択のラベル

	/// <summary>
	/// The filter buttons must all exist in every prefab because Awake uses them unguarded. The
	/// variant setups may later destroy and null some of them, and every use after that point
	/// checks for null.
	/// </summary>
	[SerializeField]
	private FilterButton			m_weaponFilterButton;	//	武器フィルター
	[SerializeField]
	private FilterButton			m_avaWeaponFilterButton;//	アバター武器フィルター
	[SerializeField]
	private FilterButton			m_clothFilterButton;	//	装備フィルター
	[SerializeField]
	private FilterButton			m_avaClothFilterButton;	//	アバター装備フィルター
	[SerializeField]
	private FilterButton			m_useFilterButton;		//	使用フィルター
	[SerializeField]
	private FilterButton			m_collectFilterButton;	//	収集フィルター
	[SerializeField]
	private PullDownListButton		m_sortPullDownButton;	//	ソートプルダウン
	/// <summary>
	/// Used only when isNameSerchMode is set; m_sortPullDownButton is used only when it is not.
	/// </summary>
	[SerializeField]
	private PullDownListButton		searchTypePullDownButton;
	[SerializeField]
	private UIInput					nameInputCom;			//	入力窓
	[SerializeField]
	private UILabel					keyWordMessageLabel;	//	キーワード未入力時に表示
	/// <summary>
	/// Set in the prefab, never by the Create methods. It decides which controls InitInfo,
	/// GetFocusObjList, SetFocus and WindowClose use.
	/// </summary>
	[SerializeField]
	private bool					isNameSerchMode;		//	検索モード用フラグ

	// Panel機能を無視して開放できるか設定するフラグ
	private bool					m_backEventSkip = false;
	/// <summary>
	/// Stored by a Create method after Awake has run, then read once by Start when it calls
	/// InitInfo.
	/// </summary>
	private SortFilterSettings		m_initSettings = null;
	/// <summary>
	/// Assigned by SetFocus to the focus component it creates on this object.
	/// </summary>
	private UIFocusableComponent	m_focusCom;

	//ソートアイテム名とソートenumの対比表
	private CompactDictionary<SortFilterSettings.SortKind, string>	m_sortKindDic = null;

	/// <summary>
	/// Passed to SortFilterUtil.SaveItemSortFilterSettings when the window closes.
	/// </summary>
	private SortFilterUtil.ItemSortFilterUI                         m_save_ui;

	//	選択中のソート種別
	private SortFilterSettings.SortKind m_selectSortKind = SortFilterSettings.SortKind.None;
	/// <summary>
	/// Invoked directly in WindowClose with the built settings, just before the window is
	/// destroyed.
	/// </summary>
	private System.Action<SortFilterSettings>	m_Result;						//	確定時に呼ばれるコールバック
	/// <summary>
	/// Working copy of the search type. The search-type pull-down updates it, and it reaches the
	/// result only in name-search mode.
	/// </summary>
	private SortFilterSettings.SearchType		m_searchType;

	//--------------------------------------------------------------
	//------ PUBLIC	METHOD --------------------------
	//--------------------------------------------------------------

	/// <summary> アイテムソート・フィルターウィンドウ生成 </summary>
	public static ItemSortFilterWindow Create(
					System.Action<SortFilterSettings> in_result, SortFilterSettings in_initSettings, SortFilterUtil.ItemSortFilterUI in_save_ui)
	{
		// Awake has already run inside CreateUi when these fields are set, but Start has not, so
		// Start still sees m_initSettings.
		ItemSortFilterWindow ret = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Item/ItemSortFilterWindow").GetComponent<ItemSortFilterWindow>();
		ret.m_Result = in_result;
		ret.m_initSettings = in_initSettings;
		ret.m_save_ui =  in_save_ui;
		return ret;
	}

	/// <summary> 収集アイテムソート・フィルターウィンドウ生成 </summary>
	public static ItemSortFilterWindow CreateCrystalCase(
					System.Action<SortFilterSettings> in_result, SortFilterSettings in_initSettings, SortFilterUtil.ItemSortFilterUI in_save_ui)
	{
		// Uses a separate prefab, then SetCrystalCaseUI removes four of the six filter buttons,
		// leaving weapon and cloth.
		ItemSortFilterWindow ret = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Item/ItemSortFilterWindowForCrystalCase").GetComponent<ItemSortFilterWindow>();
		ret.m_Result = in_result;
		ret.SetCrystalCaseUI();			//	収集アイテムの表示に変更
		ret.m_initSettings = in_initSettings;
		ret.m_save_ui =  in_save_ui;
		return ret;
	}

	/// <summary> 名前検索 </summary>
	public static ItemSortFilterWindow CreateNameSearch(
		System.Action<SortFilterSettings> in_result, SortFilterSettings in_initSettings, SortFilterUtil.ItemSortFilterUI in_save_ui)
	{
		// Same wiring as Create, but with the name-search prefab and no buttons removed.
		ItemSortFilterWindow ret = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Item/ItemSortFilterWindowForSearchName").GetComponent<ItemSortFilterWindow>();
		ret.m_Result = in_result;
		ret.m_initSettings = in_initSettings;
		ret.m_save_ui =  in_save_ui;
		return ret;
	}
	
	/// <summary> WvWの事前準備時の持ち込みアイテム選択 </summary>
	public static ItemSortFilterWindow CreateWvWPrepareItemSelect(
					System.Action<SortFilterSettings> in_result, SortFilterSettings in_initSettings, SortFilterUtil.ItemSortFilterUI in_save_ui)
	{
		// SetWvWPrepareItemSelectUI removes the use and collect buttons, leaving the four weapon
		// and armor filters.
		ItemSortFilterWindow ret = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Item/ItemSortFilterWindowForWvWPrepareItemSelect").GetComponent<ItemSortFilterWindow>();
		ret.m_Result = in_result;
		ret.SetWvWPrepareItemSelectUI();	//	WvWの事前準備時の持ち込みアイテムの表示に変更
		ret.m_initSettings = in_initSettings;
		ret.m_save_ui =  in_save_ui;

		return ret;
	}

	/// <summary>
	/// Runs during instantiation, before any variant setup. It attaches a UiComponentControl
	/// pointing back at this window to each clickable control, and it sets the fixed texts.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		//--------------------------------------------------------------
		// ボタンイベント設定
		//--------------------------------------------------------------
		m_weaponFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_avaWeaponFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_clothFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_avaClothFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_useFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_collectFilterButton.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_closeButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;

		if(isNameSerchMode)
		{
			nameInputCom.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		}

		//--------------------------------------------------------------
		// 文言設定
		//--------------------------------------------------------------
		m_titleLabel.text			= StringTable.GetStringTable((StringTable.TableData)4583);
		m_filterTitleLabel.text		= StringTable.GetStringTable((StringTable.TableData)4584);
		m_closeButtonLabel.text		= StringTable.GetStringTable((StringTable.TableData)4604);

		//	フィルター内のラベル
		m_weaponFilterButton.LabelText		= StringTable.GetStringTable((StringTable.TableData)201);
		m_avaWeaponFilterButton.LabelText	= StringTable.GetStringTable((StringTable.TableData)203);
		m_clothFilterButton.LabelText		= StringTable.GetStringTable((StringTable.TableData)202);
		m_avaClothFilterButton.LabelText	= StringTable.GetStringTable((StringTable.TableData)204);
		m_useFilterButton.LabelText			= StringTable.GetStringTable((StringTable.TableData)200);
		m_collectFilterButton.LabelText		= StringTable.GetStringTable((StringTable.TableData)205);

		//	ソート関係
		m_sortKindDic = new CompactDictionary<SortFilterSettings.SortKind, string>();
		m_sortKindDic.Add(SortFilterSettings.SortKind.None,			StringTable.GetStringTable((StringTable.TableData)4586));
		m_sortKindDic.Add(SortFilterSettings.SortKind.Alphabet_Asc,	StringTable.GetStringTable((StringTable.TableData)4587));
		m_sortKindDic.Add(SortFilterSettings.SortKind.Alphabet_Desc,StringTable.GetStringTable((StringTable.TableData)4588));

		if (!isNameSerchMode)
		{
			// The sort title label is optional, so a prefab may leave it unassigned.
			if (m_sortTitleLabel != null)
			{
				m_sortTitleLabel.text	= StringTable.GetStringTable((StringTable.TableData)4585);
			}
		}

		m_searchTitleLable.text		= StringTable.GetStringTable((StringTable.TableData)4591);
		m_searchTypeLabel.text		= StringTable.GetStringTable((StringTable.TableData)4592);

		//--------------------------------------------------------------
		// 注意文言表示
		//--------------------------------------------------------------
		keyWordMessageLabel.text = StringTable.GetStringTable((StringTable.TableData)4598);
	}

	private IEnumerator Start()
	{
		// Start runs after the Create method has stored m_initSettings, so InitInfo receives the
		// caller's settings.
		yield return InitInfo(m_initSettings);
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update()
	{

	}

	/// <summary>
	/// アイテムソート・フィルターの収集アイテムの表示に変更
	/// </summary>
	private void SetCrystalCaseUI()
	{
		// Destroy takes effect later in the frame, but clearing each field at once makes every
		// null check after this point treat the button as gone.
		Destroy(m_avaWeaponFilterButton.gameObject);
		m_avaWeaponFilterButton = null;
		Destroy(m_avaClothFilterButton.gameObject);
		m_avaClothFilterButton = null;
		Destroy(m_useFilterButton.gameObject);
		m_useFilterButton = null;

		Destroy(m_collectFilterButton.gameObject);
		m_collectFilterButton = null;
	}

	/// <summary>
	/// WvWの事前準備時の持ち込みアイテム選択の表示に変更
	/// </summary>
	private void SetWvWPrepareItemSelectUI()
	{
		Destroy(m_useFilterButton.gameObject);
		m_useFilterButton = null;

		Destroy(m_collectFilterButton.gameObject);
		m_collectFilterButton = null;
	}

	/// <summary>
	/// 設定値を受け取り各パラメータに値をセットする
	/// </summary>
	public IEnumerator InitInfo(SortFilterSettings initSettings)
	{
		// While this is true, OnBackKey does nothing, so the back key cannot close the window
		// during setup.
		m_backEventSkip = true;

		//	データがなければデフォルトを作成
		if (initSettings == null)
		{
			initSettings = new SortFilterSettings();
		}

		//	名前入力かどうか
		if (!isNameSerchMode)
		{
			//	ソートボタン
			List<string> sortItemNameList = new List<string>();

			// The labels are listed in the dictionary's insertion order: None, ascending,
			// descending.
			foreach (var pair in m_sortKindDic.GetEnumerable())
			{
				sortItemNameList.Add(pair.Value);
			}

			m_sortPullDownButton.Init(sortItemNameList, (string str) =>
			{
				// Reverse lookup by label text. An unknown label leaves None, and if two kinds
				// share a label the one found last wins.
				SortFilterSettings.SortKind sortKind = SortFilterSettings.SortKind.None;

				foreach (var pair in m_sortKindDic.GetEnumerable())
				{
					if (pair.Value == str)
					{
						sortKind = pair.Key;
					}
				}

				m_selectSortKind = sortKind;
			});

			// ソート切り替え処理有効
			m_sortPullDownButton.disableDefaultLR = true;

			//	ソート設定
			m_selectSortKind = initSettings.SortMode;

			// 保持していたソート条件をセット
			m_sortPullDownButton.SelectBar(m_sortKindDic[m_selectSortKind]);
		}
		else
		{
			//	検索種別選択
			List<string> searchTypeList = new List<string>();
			// Entry 0 stands for KeyWord and entry 1 for Match. The callback maps any label other
			// than entry 0 to Match.
			searchTypeList.Add(StringTable.GetStringTable((StringTable.TableData)4593));
			searchTypeList.Add(StringTable.GetStringTable((StringTable.TableData)4594));

			searchTypePullDownButton.Init(searchTypeList, delegate(string str)
			{
				m_searchType = str == StringTable.GetStringTable((StringTable.TableData)4593) ? SortFilterSettings.SearchType.KeyWord : SortFilterSettings.SearchType.Match;
			});

			//	保持していた検索種別をセット
			m_searchType = initSettings.searchType;
			searchTypePullDownButton.SelectBar(m_searchType == SortFilterSettings.SearchType.KeyWord ? searchTypeList[0] : searchTypeList[1]);

			//	キーワード検索設定
			nameInputCom.text				= initSettings.searchWord;
			// The hint label shows only when there is no saved word to put in the input.
			keyWordMessageLabel.enabled		= string.IsNullOrEmpty(initSettings.searchWord);
		}

		// The null checks skip buttons that a variant setup removed.
		if (m_weaponFilterButton != null)
		{
			m_weaponFilterButton.FilterFlg		= initSettings.WeaponFilterFlg;
		}
		if (m_avaWeaponFilterButton != null)
		{
			m_avaWeaponFilterButton.FilterFlg	= initSettings.AvaWeaponFilterFlg;
		}
		if (m_clothFilterButton != null)
		{
			m_clothFilterButton.FilterFlg		= initSettings.ClothFilterFlg;
		}
		if (m_avaClothFilterButton != null)
		{
			m_avaClothFilterButton.FilterFlg	= initSettings.AvaClothFilterFlg;
		}
		if (m_useFilterButton != null)
		{
			m_useFilterButton.FilterFlg			= initSettings.UseFilterFlg;
		}
		if (m_collectFilterButton != null)
		{
			m_collectFilterButton.FilterFlg		= initSettings.CollectFilterFlg;
		}

		// Setup is finished, so the back key can close the window again.
		m_backEventSkip = false;

		SetFocus();				//	フォーカスを可能にする

		yield break;
	}

	void WindowClose()
	{
		// Starts from the defaults, so the search fields stay unset unless name-search mode fills
		// them. A removed button counts as on, so that kind is not filtered out; in the
		// crystal-case window, for example, avatar, use and collect all come back true.
		SortFilterSettings returnFilterSettings = new SortFilterSettings();
		returnFilterSettings.WeaponFilterFlg		= (m_weaponFilterButton == null)		? true : m_weaponFilterButton.FilterFlg;
		returnFilterSettings.AvaWeaponFilterFlg		= (m_avaWeaponFilterButton == null)	? true : m_avaWeaponFilterButton.FilterFlg;
		returnFilterSettings.ClothFilterFlg			= (m_clothFilterButton == null)		? true : m_clothFilterButton.FilterFlg;
		returnFilterSettings.AvaClothFilterFlg		= (m_avaClothFilterButton == null)	? true : m_avaClothFilterButton.FilterFlg;
		returnFilterSettings.UseFilterFlg			= (m_useFilterButton == null)		? true : m_useFilterButton.FilterFlg;
		returnFilterSettings.CollectFilterFlg		= (m_collectFilterButton == null)		? true : m_collectFilterButton.FilterFlg;
		returnFilterSettings.SortMode				= m_selectSortKind;

		// Name-search mode returns the input text and search type and forces the sort to None.
		if(isNameSerchMode)
		{
			returnFilterSettings.searchType				= m_searchType;
			returnFilterSettings.searchWord				= nameInputCom.text;
			returnFilterSettings.SortMode				= SortFilterSettings.SortKind.None;
		}

		// The settings are saved before the callback runs, and the window is destroyed afterwards.
		SortFilterUtil.SaveItemSortFilterSettings(returnFilterSettings, m_save_ui);

		m_Result(returnFilterSettings);
		Destroy(gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		// Each click runs as its own coroutine, although OnClickTask finishes in its first step.
		StartCoroutine(OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		string compobentName = component.name;	//	タッチされたオブジェクトの名前を格納
		FilterButton filterButton = component.GetComponent<FilterButton>();

		// Controls are recognised by their GameObject names from the prefab. There is no return
		// here, so the checks below still run after the close.
		if (compobentName == "BackButton")
		{
			WindowClose();
		}

		//--------------------------------------------------------------
		// ボタン処理
		//--------------------------------------------------------------
		if (filterButton != null)
		{
			// Any clicked object that carries a FilterButton flips its own flag; the final value
			// is read in WindowClose.
			filterButton.FilterFlg = !filterButton.FilterFlg; 
		}

		if (compobentName == "KeyWordInput")
		{
			// Hides the hint as soon as the input is clicked; OnChildSubmit decides whether it
			// comes back.
			keyWordMessageLabel.enabled = false;
		}

		yield break;
	}

	public override void OnBackKey()
	{
		// Panel機能をスキップしないときはそのまま終了
		if(m_backEventSkip == false)
		{
			WindowClose();
		}
	}

	/// <summary>
	/// The list holds the filter buttons still present, then the close button, then the entries of
	/// the current mode's pull-down, then the input if one is assigned.
	/// </summary>
	public GameObject[] GetFocusObjList()
	{
		List<GameObject> m_objectArray = new List<GameObject>();

		if(m_weaponFilterButton != null)	{ m_objectArray.Add(m_weaponFilterButton.gameObject); }
		if(m_avaWeaponFilterButton != null)	{ m_objectArray.Add(m_avaWeaponFilterButton.gameObject); }
		if(m_clothFilterButton != null)	{ m_objectArray.Add(m_clothFilterButton.gameObject); }
		if(m_avaClothFilterButton != null)	{ m_objectArray.Add(m_avaClothFilterButton.gameObject); }
		if(m_useFilterButton != null)	{ m_objectArray.Add(m_useFilterButton.gameObject); }
		if(m_collectFilterButton != null)	{ m_objectArray.Add(m_collectFilterButton.gameObject); }
		
		m_objectArray.Add(m_closeButtonLabel.transform.parent.gameObject);

		if(!isNameSerchMode)
		{
			m_objectArray.AddRange(m_sortPullDownButton.GetFocusObjList());
		}
		else
		{
			m_objectArray.AddRange(searchTypePullDownButton.GetFocusObjList());
		}

		if( nameInputCom!=null )
		{
			m_objectArray.Add(nameInputCom.gameObject);
		}

		return m_objectArray.ToArray();
	}

	private void SetFocus()
	{
		GameObject[]	targetArray		= GetFocusObjList();
		// Registers every focus target with a new focus component on this object, in
		// user-operation mode.
		UIFocusableComponent	focusCom	= UIFocusableComponent.CreateAndSetFocus(
			targetArray, //登録対象オブジェクト配列
			UIFocusableComponent.OperationMode.USER_OPERATION, //操作可能にする
			gameObject);//このフォーカスコンポーネントを保持するオブジェクト

		m_focusCom  = focusCom;

		//--------------------------------------------------------------
		// フォーカスしたときの移動先指定
		//--------------------------------------------------------------
		GameObject weaponFilterBtn		= (m_weaponFilterButton != null)	? m_weaponFilterButton.gameObject : null;
		GameObject avaWeaponFilterBtn	= (m_avaWeaponFilterButton != null)	? m_avaWeaponFilterButton.gameObject : null;
		GameObject clothFilterBtn		= (m_clothFilterButton != null)		? m_clothFilterButton.gameObject : null;
		GameObject avaClothFilterBtn	= (m_avaClothFilterButton != null)	? m_avaClothFilterButton.gameObject : null;
		GameObject useFilterBtn			= (m_useFilterButton != null)		? m_useFilterButton.gameObject : null;
		GameObject collectFilterBtn		= (m_collectFilterButton != null)	? m_collectFilterButton.gameObject : null;
		GameObject backButton			= m_closeButtonLabel.transform.parent.gameObject;

		List<GameObject> pullDownObjectList;
		if (isNameSerchMode)
		{
			pullDownObjectList	= searchTypePullDownButton.GetFocusObjList();
		}
		else
		{
			pullDownObjectList	= m_sortPullDownButton.GetFocusObjList();
		}

		GameObject nowLeftObject;
		// The first pull-down entry becomes the neighbour after the use and collect buttons; it is
		// null if the pull-down has no entries.
		if (pullDownObjectList.Count > 0)
		{
			nowLeftObject		= pullDownObjectList[0];
		}
		else
		{
			nowLeftObject = null;
		}

		// The links form two columns: weapon, cloth and use in one, avatar weapon, avatar cloth
		// and collect in the other. The top row links to the back button, the bottom row to the
		// pull-down, and each pair links across; a removed button is passed as null.
		if (weaponFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(weaponFilterBtn, backButton, clothFilterBtn, avaWeaponFilterBtn, null));
		}

		if (avaWeaponFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(avaWeaponFilterBtn, backButton, avaClothFilterBtn, null, weaponFilterBtn));
		}

		if (clothFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(clothFilterBtn, weaponFilterBtn, useFilterBtn, avaClothFilterBtn, null));
		}

		if (avaClothFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(avaClothFilterBtn, avaWeaponFilterBtn, collectFilterBtn, null, clothFilterBtn));
		}

		if (useFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(useFilterBtn, clothFilterBtn, nowLeftObject, collectFilterBtn, null));
		}

		if (collectFilterBtn != null)
		{
			m_focusCom.AddItemLinkElem(new UIFocusableItemLinkElem(collectFilterBtn, avaClothFilterBtn, nowLeftObject, null, useFilterBtn));
		}
	}

	public override void OnChildSubmit(GameObject component)
	{
		// Strips line breaks so the search word is a single line.
		nameInputCom.text = nameInputCom.text.Replace("\n", string.Empty);
		nameInputCom.text = nameInputCom.text.Replace("\r", string.Empty);

		// A non-empty word hides the hint; an empty one brings it back.
		if (nameInputCom.text.Length != 0)
		{
			keyWordMessageLabel.enabled		= false;
		}
		else
		{
			nameInputCom.text				= string.Empty;
			keyWordMessageLabel.enabled		= true;
		}
	}
}
