/*
 * Runs a two-panel pet synthesis screen where the player moves pets from an owned list into a
 * material list for one base pet, then confirms. Create instantiates the window and calls
 * Initialize, which fills the owned list, sets up the sort pull-down and focus, and calls
 * UpdateInfo. Each click on a bar moves one pet between the two lists, either directly or through
 * a PetStatusWindow when the detail checkbox is ticked. Every move ends in UpdateInfo, which
 * refreshes labels, bars, focus and sort order and asks the server for the experience and cost of
 * the current materials. The confirm window gets the base pet, the materials, the total experience
 * and the displayed cost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class PetSynthesisMenu : UiPanelControl
{
	/// <summary>
	/// Pairs a pet with the name and rank read from the pets table, so the sort comparers can read
	/// them without looking each pet up again.
	/// </summary>
	private class PetDataAddName
	{
		public PetData petData;
		public string name;
		public int rank;

		public PetDataAddName(PetData _data, string _name, int _rank)
		{
			petData = _data;
			name = _name;
			rank = _rank;
		}
	}

	[SerializeField]
	private UILabel labelRightTitle;

	[SerializeField]
	private UILabel labelEnhancePet;

	[SerializeField]
	private UILabel labelSelectPet;

	[SerializeField]
	private ScrollBarPanelInfo panelSelectPetList;        //選択したペット.
	/// <summary>
	/// Bars of the material list; bar i shows listSelectPetData[topIndex + i] in UpdateSelectPanel.
	/// </summary>
	private ScrollBarList<MaterialPetBar> barlistSelectPet;
	private List<PetData> listSelectPetData;          //合成素材ペットのデータ.
	/// <summary>
	/// Kept in step with listSelectPetData: every add and remove touches both lists, and this one
	/// is sent to the server as an array in RequestCalculatePrice.
	/// </summary>
	private List<long> listSelectPetUid;              //合成素材ペットのUID.
	/// <summary>
	/// Non-null exactly while the placeholder exists; UpdateSelectPanel and ClickSelectBar return
	/// early while it is set.
	/// </summary>
	private MaterialPetBar notSelectedBar;            //ペットが不存在した時用のバー.

	[SerializeField]
	private UILabel labelRestNextExp;                 //レベルアップまで.

	[SerializeField]
	private UILabel valueLabelSelectCount;            //所持ペット数 / 合成可能数.

	[SerializeField]
	private UILabel labelExp;                         //上昇経験値表示用.

	[SerializeField]
	private UILabel valueLabelExp;                    //上昇経験値.

	[SerializeField]
	private UILabel labelCost;                        //合成費用表示用.

	[SerializeField]
	private UILabel valueLabelCost;                   //合成費用.

	[SerializeField]
	private UILabel labelMoney;                       //所持金表示用.

	[SerializeField]
	private UILabel valueLabelMoney;                  //所持金.

	/*buttonPart*/
	[SerializeField]
	private UIButton buttonDecide;                    //合成実行ボタン.

	[SerializeField]
	private UILabel buttonLabelDecide;                //合成実行用ボタン用文字.

	[SerializeField]
	private BoxCollider boxcolDecideButton;           //合成実行用ボタン用当たり判定.

	[SerializeField]
	private UISprite spriteDecideButton;              //合成実行用ボタン用.

	[SerializeField]
	private UILabel buttonLabelCancel;                //戻る用ボタン用文字.


	/*bottomListPart*/
	[SerializeField]
	private UILabel labelLeftTitle;

	[SerializeField]
	private UILabel labelSort;

	[SerializeField]
	private PullDownListButton pullDownButton;

	/// <summary>
	/// Maps each displayed sort label back to its category id, so the pull-down callback can turn
	/// the chosen text into a Sort argument.
	/// </summary>
	private CompactDictionary<string, byte> dicCategory;
	private byte currentCategory = 0;

	//カテゴリーID.
	private const byte CATEGORY_NAME = 0;
	private const byte CATEGORY_DESC_LEVEL = 1;
	private const byte CATEGORY_ASC_LEVEL = 2;
	private const byte CATEGORY_DESC_RARE = 3;
	private const byte CATEGORY_ASC_RARE = 4;

	[SerializeField]
	private UICheckbox checkboxOpenDetail;            //ペットの詳細メニュー表示制御チェックボックス.

	[SerializeField]
	private UILabel checkboxLabelOpenDetail;          //ペットの詳細メニュー表示制御チェックボックス用文字.

	[SerializeField]
	private ScrollBarPanelInfo panelHavingPet;        //合成先ペット.
	private ScrollBarList<MaterialPetBar> barlistHavingPet;
	private List<PetDataAddName> listHavingPetData;
	/// <summary>
	/// Non-null exactly while the placeholder exists; ClickPetBar and UpdatePetPanel return early
	/// while it is set.
	/// </summary>
	private MaterialPetBar notExistPetBar;            //ペットが不存在した時用のバー.

	[SerializeField]
	private SynthesisPetBar barEnhancePet;            //合成者バー.
	private PetData enhancePet;                       //合成したあとのペットのデータ.

	/// <summary>
	/// Set from the server reply in RequestCalculatePrice and passed to the confirm window; it
	/// stays 0 until the first reply arrives.
	/// </summary>
	private int totalExp;                             //合成経験値の合計値.

	private System.Action<GameConstants.WindowResult> callBack;
	private UIFocusableComponent focusCom;
	/// <summary>
	/// Index of the bar to refocus after a move: the left index is set when a pet leaves the owned
	/// list, the right one when a pet leaves the material list, and the other is reset to -1, which
	/// means none.
	/// </summary>
	private int leftSelectBarIndex = -1;
	private int rightSelectBarIndex = -1;

	private int maxMaterial;          //合成時使用できる素材数の最大値.

	public static PetSynthesisMenu Create(System.Action<GameConstants.WindowResult> _callBack, List<PetData> petList, PetData base_pet)
	{
		// Initialize runs right after instantiation, so the lists built in Awake already exist
		// when it fills them.
		var windowObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PetSynthesisWindow");
		var menu = windowObj.GetComponent<PetSynthesisMenu>();
		menu.Initialize(_callBack, petList, base_pet);
		return menu;
	}

	protected override void Awake()
	{
		base.Awake();

		barlistHavingPet = new ScrollBarList<MaterialPetBar>();
		barlistSelectPet = new ScrollBarList<MaterialPetBar>();

		listHavingPetData = new List<PetDataAddName>();
		listSelectPetData = new List<PetData>();

		listSelectPetUid = new List<long>();

		dicCategory = new CompactDictionary<string, byte>();
	}

	private void Start()
	{
		SetTextLabel();

		// These components point back at this panel, and OnChildClick then tells the two buttons
		// apart by GameObject name.
		buttonLabelDecide.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		buttonLabelCancel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	private void Initialize(System.Action<GameConstants.WindowResult> _callBack, List<PetData> petList, PetData base_pet)
	{
		barlistHavingPet.Initialize(panelHavingPet);
		barlistSelectPet.Initialize(panelSelectPetList);

		enhancePet = base_pet;
		barEnhancePet.PetData = enhancePet;

		callBack = _callBack;

		// The material limit comes from the constant table, and 30 is used when the entry is
		// absent; int.Parse throws if the stored value is not an integer.
		ConstElement xClass = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PET_FUSION_LIMIT_NUM);
		if(xClass != null)
			maxMaterial = int.Parse(xClass.value[0]);
		else
			maxMaterial = 30;

		//表記順はここで入れ替える.
		GenericDictionaryExtention.Add(dicCategory, StringTable.GetStringTable(StringTable.TableData.COMMON_QA_CATEGORY_NAME), CATEGORY_NAME);
		GenericDictionaryExtention.Add(dicCategory, StringTable.GetStringTable(StringTable.TableData.TIP_MISSING_PETLV), CATEGORY_DESC_LEVEL);
		GenericDictionaryExtention.Add(dicCategory, StringTable.GetStringTable(StringTable.TableData.TIP_MISSING_PETLV_ASC), CATEGORY_ASC_LEVEL);
		GenericDictionaryExtention.Add(dicCategory, StringTable.GetStringTable(StringTable.TableData.TIP_MISSING_PETRANK_DESC), CATEGORY_DESC_RARE);
		GenericDictionaryExtention.Add(dicCategory, StringTable.GetStringTable(StringTable.TableData.TIP_MISSING_PETRANK_ASC), CATEGORY_ASC_RARE);

		List<string> category = new List<string>();
		// Each category id is looked up again by value, so the pull-down shows the labels in id
		// order: name, level down, level up, rank down, rank up.
		var nameElem = GenericDictionaryExtention.FirstOrDefault<string, byte>(dicCategory, obj => obj.Value == CATEGORY_NAME);
		var leastLvElem = GenericDictionaryExtention.FirstOrDefault<string, byte>(dicCategory, obj => obj.Value == CATEGORY_DESC_LEVEL);
		var highestLvElem = GenericDictionaryExtention.FirstOrDefault<string, byte>(dicCategory, obj => obj.Value == CATEGORY_ASC_LEVEL);
		var leastRareElem = GenericDictionaryExtention.FirstOrDefault<string, byte>(dicCategory, obj => obj.Value == CATEGORY_DESC_RARE);
		var highestRareElem = GenericDictionaryExtention.FirstOrDefault<string, byte>(dicCategory, obj => obj.Value == CATEGORY_ASC_RARE);

		category.Add(nameElem.Key);
		category.Add(leastLvElem.Key);
		category.Add(highestLvElem.Key);
		category.Add(leastRareElem.Key);
		category.Add(highestRareElem.Key);

		pullDownButton.Init(
			category,
			(string str) =>
			{
				// Sorting alone does not redraw, so the bars are refilled from the current top
				// index.
				Sort(dicCategory[str]);
				UpdatePetPanel(panelHavingPet.BarRoot.topIndex);
			});

		barlistHavingPet.BarClickFunc = (GameObject bar) => { ClickPetBar(bar); };

		// Bars get no data here; UpdatePetPanel assigns their pets once listHavingPetData is
		// filled.
		barlistHavingPet.CreateAndSetBar((MaterialPetBar bar, int index) => { }, petList.Count, MaterialPetBar.BAR_RES_PATH);

		if(petList.Count > 0)
		{
			// The table lookup is reused while consecutive pets share a pet_no; for pet_no values
			// 5, 5, 7 only two finds run, one before the loop and one at the 7.
			PetsElement petElem = GlobalResources.GLOBAL_RESOURCES.petsData.find(petList[0].pet_no);

			int i;
			for(i = 0;i < petList.Count;i++)
			{
				if(petElem.pet_no != petList[i].pet_no)
					petElem = GlobalResources.GLOBAL_RESOURCES.petsData.find(petList[i].pet_no);

				listHavingPetData.Add(new PetDataAddName(petList[i], petElem.pet_name, petElem.rank));
			}
		}

		// An empty list gets the owned-list placeholder, and the material list always starts with
		// its placeholder because nothing is selected yet.
		if(listHavingPetData.Count <= 0)
			CreateNotExistBar();
		CreateNoSelectedBar();

		// category[0] is the name label, so the first sort UpdateInfo applies is by name.
		currentCategory = dicCategory[category[0]];
		SetFocus();

		UpdateInfo();

		panelHavingPet.BarScrollFunc = UpdatePetPanel;

		barlistSelectPet.BarClickFunc = (GameObject bar) => { ClickSelectBar(bar); };
		panelSelectPetList.BarScrollFunc = UpdateSelectPanel;

		// The decide button starts disabled, since no materials have been chosen.
		EnableDecideButton(listSelectPetData.Count > 0);
	}

	private void SetTextLabel()
	{
		labelLeftTitle.text = StringTable.GetStringTable(StringTable.TableData.MEIT_3959);
		labelSort.text = StringTable.GetStringTable(StringTable.TableData.QA_DIALOG_CATEGORY);
		labelRightTitle.text = StringTable.GetStringTable(StringTable.TableData.PMA_028);
		labelEnhancePet.text = StringTable.GetStringTable(StringTable.TableData.COMMON_ENHANCE);
		labelSelectPet.text = StringTable.GetStringTable(StringTable.TableData.COMMON_FOODPET);

		valueLabelCost.text = "-";
		// Shows 0 out of maxMaterial; it reads the limit set by Initialize, which has already run
		// by the time Start calls this.
		valueLabelSelectCount.text = string.Format(StringTable.GetStringTable(StringTable.TableData.COMPOUND_1681), 0, maxMaterial);
		StartCoroutine(LoadMyMoney());
		checkboxLabelOpenDetail.text = StringTable.GetStringTable(StringTable.TableData.MEIT_3939);

		labelExp.text = StringTable.GetStringTable(StringTable.TableData.MEIT_3964);
		valueLabelExp.text = "-";

		labelCost.text = StringTable.GetStringTable(StringTable.TableData.MEIT_3952);
		labelMoney.text = StringTable.GetStringTable(StringTable.TableData.MEIT_3953);
		buttonLabelDecide.text = StringTable.GetStringTable(StringTable.TableData.MENU_3942);
		buttonLabelCancel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
	}

	public override void OnChildClick(GameObject component)
	{
		string btnName = component.name;
		// ButtonClose cancels; the synthesis button name starts the confirm flow, and any other
		// name is ignored.
		if(btnName == "ButtonClose")
			ClickCancelButton();
		else if(btnName == GameConstants.PET_SYNTHESIS_WINDOW_BTN_NAME)
			ClickOKButton();
	}

	private void ClickPetBar(GameObject bar)
	{
		// Clicks are ignored when the material list is full, the base pet is at maximum level, or
		// the only owned bar is the placeholder.
		if(maxMaterial <= listSelectPetData.Count || barEnhancePet.isLvMax || notExistPetBar != null)
			return;

		MaterialPetBar selectBar = bar.GetComponent<MaterialPetBar>();

		if(!checkboxOpenDetail.isChecked)
		{
			//右のパネルからペットがなくなるのでペットのデータを追加する.
			AddPetDataToRightPanel(selectBar);
			return;
		}

		// The synthesis window is hidden while the status window is open and shown again in its
		// callback, whatever button closed it.
		gameObject.SetActive(false);
		// menu is declared first so the callback can capture it; the callback runs only when the
		// status window closes, after Create has returned and menu is assigned.
		PetStatusWindow menu = null;
		menu = PetStatusWindow.Create((string btnName) =>
		{
			this.gameObject.SetActive(true);
			// Only the OK button moves the pet; any other button just returns to this window.
			if(btnName == GameConstants.PETMANAGE_OK_BTN_NAME)
				AddPetDataToRightPanel(selectBar);

			Destroy(menu.gameObject);
		}, selectBar.PetData, selectBar.Element, PetManageWindow.WindowMode.Status);
		menu.ToFeedButtonObj.gameObject.SetActive(false);
		menu.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_3932);
		menu.CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
	}

	private void ClickSelectBar(GameObject bar)
	{
		// The placeholder bar stands for an empty material list, so clicks on it do nothing.
		if(notSelectedBar != null)
			return;

		MaterialPetBar selectBar = bar.GetComponent<MaterialPetBar>();

		if(!checkboxOpenDetail.isChecked)
		{
			//左のパネルにペットを追加する.
			AddPetDataToLeftPanel(selectBar);
			return;
		}

		gameObject.SetActive(false);

		PetStatusWindow menu = null;
		menu = PetStatusWindow.Create((string btnName) =>
		{
			this.gameObject.SetActive(true);
			if(btnName == GameConstants.PETMANAGE_OK_BTN_NAME)
				AddPetDataToLeftPanel(selectBar);

			Destroy(menu.gameObject);
		}, selectBar.PetData, selectBar.Element, PetManageWindow.WindowMode.Status);
		menu.ToFeedButtonObj.gameObject.SetActive(false);
		menu.OkButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_3936);
		menu.CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
	}

	//合成実行ボタンを押したときの処理.
	private void ClickOKButton()
	{
		gameObject.SetActive(false);
		// YES hands the result to the caller and destroys this window; any other result shows it
		// again so the selection can be changed.
		PetSynthesisConfirmWindow.Create((GameConstants.WindowResult res) =>
		{
			if(res == GameConstants.WindowResult.YES)
			{
				callBack(res);
				Destroy(gameObject);
			}
			else
				gameObject.SetActive(true);

		}, 
		enhancePet,
		listSelectPetData,
		totalExp,
		valueLabelCost.text);
	}

	//合成実行ボタンの有効／無効を切り替える.
	private void EnableDecideButton(bool enable)
	{
		// Turning off the collider stops the button from receiving clicks; the gray label and
		// sprite only show that state.
		boxcolDecideButton.enabled = enable;
		UISprite temp = spriteDecideButton;

		Color _color = Color.white;
		if(!enable)
			_color = Color.gray;

		buttonLabelDecide.color = _color;
		temp.color = _color;
		buttonDecide.defaultColor = Color.white;
	}

	//戻るボタンを押したときの処理.
	private void ClickCancelButton()
	{
		callBack(GameConstants.WindowResult.UI_CANCEL);
		Destroy(gameObject);
	}

	//ダイアログのOnBackKey.
	public override void OnBackKey()
	{
		callBack(GameConstants.WindowResult.UI_CANCEL);
		Destroy(gameObject);
	}

	//合成先.
	private void UpdatePetPanel(int startIndex)
	{
		if(notExistPetBar != null)
			return;

		// Precedence when disabling bars: a full material list wins over a base pet at maximum
		// level; for example, with a limit of 30 and 30 chosen, every owned bar shows the full
		// message.
		bool isMaterialFull = listSelectPetData.Count >= maxMaterial;

		int i = 0;

		// Bar i is given listHavingPetData[startIndex + i]; startIndex moves forward in step with
		// i.
		for(; i < barlistHavingPet.listCount;startIndex++)
		{
			barlistHavingPet.list[i].PetData = listHavingPetData[startIndex].petData;

			if(isMaterialFull)
				barlistHavingPet.list[i].DisableSelect(StringTable.GetStringTable(StringTable.TableData.MEIT_342));
			else if(barEnhancePet.isLvMax)
				barlistHavingPet.list[i].DisableSelect(StringTable.GetStringTable(StringTable.TableData.COMMON_CANT_CHOOSE));
			else
				barlistHavingPet.list[i].EnableSelect();

			i++;
		}
	}

	//合成素材.
	private void UpdateSelectPanel(int startIndex)
	{
		if(notSelectedBar != null)
			return;

		int i = 0;

		for(; i < barlistSelectPet.listCount;startIndex++)
		{
			barlistSelectPet.list[i].PetData = listSelectPetData[startIndex];
			i++;
		}
	}

	//右のパネルからペットを追加する.
	private void AddPetDataToRightPanel(MaterialPetBar selectBar)
	{
		rightSelectBarIndex = -1;
		// Remembers where the clicked bar was, so UpdateFocus can put the focus back near the same
		// place.
		leftSelectBarIndex = barlistHavingPet.FindIndex(selectBar);

		listSelectPetData.Add(selectBar.PetData);
		listSelectPetUid.Add(selectBar.PetData.pet_uid);

		// The placeholder is removed before the new bar is created, so the material list does not
		// hold both.
		DestroyNoSelectedBar();

		barlistSelectPet.CreateAddBar(MaterialPetBar.BAR_RES_PATH);
		panelSelectPetList.RepositionBottom();

		// The pet is found by pet_uid, not by bar position, because the sort order can differ from
		// the order the bars were made in.
		int index = listHavingPetData.FindIndex(data => { return data.petData.pet_uid == selectBar.PetData.pet_uid; });

		if(index >= 0)
		{
			listHavingPetData.RemoveAt(index);
			barlistHavingPet.DestroyBar(selectBar);
		}

		panelHavingPet.RepositionHoldScroll();

		// Moving out the last owned pet leaves the list empty, so the placeholder takes its place.
		if(listHavingPetData.Count <= 0)
			CreateNotExistBar();

		UpdateInfo();
	}

	//左のパネルからペットを戻す.
	private void AddPetDataToLeftPanel(MaterialPetBar selectBar)
	{
		leftSelectBarIndex = -1;
		rightSelectBarIndex = barlistSelectPet.FindIndex(selectBar);

		// Both parallel lists must lose the pet, or the server request would still count it as a
		// material.
		listSelectPetData.Remove(selectBar.PetData);
		listSelectPetUid.Remove(selectBar.PetData.pet_uid);

		barlistSelectPet.DestroyBar(selectBar);
		panelSelectPetList.RepositionHoldScroll();

		if(listSelectPetData.Count <= 0)
			CreateNoSelectedBar();

		// Moving a pet back always leaves at least one owned pet, so the placeholder is no longer
		// needed.
		DestroyNotExistBar();

		// Name and rank come from the bar's own element, with no pets table lookup.
		listHavingPetData.Add(new PetDataAddName(selectBar.PetData, selectBar.Element.pet_name, selectBar.Element.rank));
		barlistHavingPet.CreateAddBar(MaterialPetBar.BAR_RES_PATH);
		panelHavingPet.RepositionHoldScroll();

		UpdateInfo();
	}

	//ペットが選択できないときの空のバーを作る.
	private void CreateNotExistBar()
	{
		if(notExistPetBar == null)
		{
			// The placeholder is added to the bar list, so it counts in listCount and receives
			// focus like a real bar.
			notExistPetBar = CommonApiBase.CreateUi(barlistHavingPet.BarRoot.name, MaterialPetBar.BAR_RES_PATH, true).GetComponent<MaterialPetBar>();

			notExistPetBar.gameObject.name = "notExistPetBar";
			// Both callers create it only when there are no pets, so it is always shown.
			notExistPetBar.gameObject.SetActive(true);
			notExistPetBar.NotExist(StringTable.GetStringTable(StringTable.TableData.MEIT_3938));

			barlistHavingPet.AddBar(notExistPetBar);

			// Z is set to 0 and the scroll is reset, so the single placeholder is shown at the top
			// of the panel.
			notExistPetBar.transform.SetLocalPosZ(0);
			panelHavingPet.ScrollReset();
		}
		else
			notExistPetBar.NotExist(StringTable.GetStringTable(StringTable.TableData.MEIT_3938));
	}

	//空のバーを消す.
	private void DestroyNotExistBar()
	{
		if(notExistPetBar != null)
		{
			barlistHavingPet.DestroyBar(notExistPetBar);
			notExistPetBar = null;
		}
	}

	//合成素材ペットを選択できないときのバーを作る.
	private void CreateNoSelectedBar()
	{
		if(notSelectedBar == null)
		{
			notSelectedBar = CommonApiBase.CreateUi(barlistSelectPet.BarRoot.name, MaterialPetBar.BAR_RES_PATH, true).GetComponent<MaterialPetBar>();

			notSelectedBar.gameObject.name = "notSelectedBar";

			barlistSelectPet.AddBar(notSelectedBar);

			// In both callers the material list is empty here, so the placeholder is shown.
			notSelectedBar.gameObject.SetActive(listSelectPetData.Count <= 0);
			panelSelectPetList.ScrollReset();

			notSelectedBar.transform.SetLocalPosZ(0);
			notSelectedBar.NotExist(StringTable.GetStringTable(StringTable.TableData.MEIT_343));
		}
		else
			notSelectedBar.NotExist(StringTable.GetStringTable(StringTable.TableData.MEIT_343));
	}

	//合成素材ペットを選択できないバーを消す.
	private void DestroyNoSelectedBar()
	{
		if(notSelectedBar != null)
		{
			barlistSelectPet.DestroyBar(notSelectedBar);
			notSelectedBar = null;
		}
	}

	//情報更新＆ソートを行う.
	private void UpdateInfo()
	{
		// Count text over the limit, for example 3 of 30; it turns red once the count reaches the
		// limit.
		valueLabelSelectCount.text = string.Format(StringTable.GetStringTable(StringTable.TableData.COMPOUND_1681), listSelectPetData.Count, maxMaterial);
		valueLabelSelectCount.color = listSelectPetData.Count >= maxMaterial ? Color.red : Color.white;

		// The bars are refilled before Sort runs, so the new order is drawn by the UpdatePetPanel
		// call at the end of RequestCalculatePrice.
		UpdatePetPanel(barlistHavingPet.topIndex);
		UpdateSelectPanel(barlistSelectPet.topIndex);

		UpdateFocus();

		EnableDecideButton(listSelectPetData.Count > 0);
		Sort(currentCategory);

		// Every move sends a new server request for the current set of materials.
		StartCoroutine(RequestCalculatePrice());
	}

	//ソートを行う.
	private void Sort(byte category)
	{
		currentCategory = category;
		switch(category)
		{
			case CATEGORY_NAME:
				listHavingPetData.Sort((PetDataAddName a, PetDataAddName b) =>
				{
					// Ties in name are broken by level, highest first; the other sorts break ties
					// by name.
					int x = a.name.CompareTo(b.name);
					if(x == 0)
						x = b.petData.st_lv.CompareTo(a.petData.st_lv);
					return x;
				});
				break;
			case CATEGORY_ASC_LEVEL:
				listHavingPetData.Sort((PetDataAddName a, PetDataAddName b) =>
				{
					int x = a.petData.st_lv.CompareTo(b.petData.st_lv);
					if(x == 0)
						x = a.name.CompareTo(b.name);
					return x;
				});
				break;
			case CATEGORY_DESC_LEVEL:
				listHavingPetData.Sort((PetDataAddName a, PetDataAddName b) =>
				{
					int x = b.petData.st_lv.CompareTo(a.petData.st_lv);
					if(x == 0)
						x = a.name.CompareTo(b.name);
					return x;
				});
				break;
			case CATEGORY_DESC_RARE:
				listHavingPetData.Sort((PetDataAddName a, PetDataAddName b) =>
				{
					int x = b.rank.CompareTo(a.rank);
					if(x == 0)
						x = a.name.CompareTo(b.name);
					return x;
				});
				break;
			case CATEGORY_ASC_RARE:
				listHavingPetData.Sort((PetDataAddName a, PetDataAddName b) =>
				{
					int x = a.rank.CompareTo(b.rank);
					if(x == 0)
						x = a.name.CompareTo(b.name);
					return x;
				});
				break;
			default:
				break;
		}
	}

	//所持金の取得から開始する.
	private IEnumerator LoadMyMoney()
	{
		// The connect dialog stays up until the returned object has been yielded, then it is
		// removed; money shows as, for example, "1500G".
		CommonUtilBase.CreateConnectDialog();
		object o = CommonApi.GetCharaStatusStart((ChrStatResponsePacket resPacket) =>
		{
			valueLabelMoney.text = string.Format("{0}G", resPacket.inHaveMoney);
		});
		yield return o;

		CommonUtilBase.DeleteConnectDialog();
	}

	//合成経験値と合成費用の計算を行う.
	private IEnumerator RequestCalculatePrice()
	{
		CommonUtilBase.CreateConnectDialog();

		object o = CommonApi.PetMixCalcStart(
			(ServerApiResult res, int lv, int exp, int cost) =>
			{
				// The reply gives the experience the materials add, for example "+ 250", and the
				// cost, for example "300G".
				valueLabelExp.text = string.Format("+ {0}", exp);
				valueLabelCost.text = string.Format("{0}G", cost);
				totalExp = exp;

				// The base bar works out its level after the added experience, and the label shows
				// the experience still needed for the next level.
				barEnhancePet.CalculateSynthesisLv(totalExp);
				labelRestNextExp.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PMR_008), CommonUtil.GetTextOfMoneyAmount(barEnhancePet.restNextExp,false));

				// The cost turns red when it is higher than the player's money; for example, a
				// cost of 500 with 300 in hand shows in red.
				if(cost > PlayerController.inst.playerStatus.money)
					valueLabelCost.color = Color.red;
				else
					valueLabelCost.color = Color.white;
			},
			enhancePet.pet_uid,
			listSelectPetUid.ToArray());

		yield return o;

		CommonUtilBase.DeleteConnectDialog();

		// Redraws the owned bars once the reply is in, which also applies the order sorted in
		// UpdateInfo.
		UpdatePetPanel(panelHavingPet.BarRoot.topIndex);
	}

	private void SetFocus()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SELECT, gameObject);
		barlistHavingPet.SetFocusMoveAction(focusCom);
		barlistSelectPet.SetFocusMoveAction(focusCom);

		// After the usual extra input check, landing on the first owned bar resets that list's
		// scroll to the top.
		focusCom.CheckExInputAction = () =>
			{
				focusCom.CheckEXInput();
				if(barlistHavingPet.listCount > 0 && focusCom.selectedObject.Equals(barlistHavingPet.list[0].gameObject))
					barlistHavingPet.ScrollReset();
				return;
			};
	}

	private void UpdateFocus()
	{
		// The current selection is kept unless a stored bar index overrides it.
		GameObject focusTarget = focusCom.selectedObject;

		focusCom.SetParts(GetFocusObjList(), true);
		if(leftSelectBarIndex >= 0)
		{
			// The index is clamped to the last bar; for example, if the pet at index 4 of 5 moves
			// out, 4 bars remain and focus goes to index 3.
			if(leftSelectBarIndex >= barlistHavingPet.listCount)
				leftSelectBarIndex = barlistHavingPet.listCount - 1;

			focusTarget = barlistHavingPet.GetBarObject(leftSelectBarIndex);
		}
		else if(rightSelectBarIndex >= 0)
		{
			if(rightSelectBarIndex >= barlistSelectPet.listCount)
				rightSelectBarIndex = barlistSelectPet.listCount - 1;

			focusTarget = barlistSelectPet.GetBarObject(rightSelectBarIndex);
		}

		if(focusTarget != null)
			focusCom.SelectObject(focusTarget, false);

		UpdateFocusLink();
	}

	private void UpdateFocusLink()
	{
		focusCom.ResetItemLinkElem();
		// The lists are linked to the pull-down and decide button only when the owned list has at
		// least one bar, which can be the placeholder.
		if(barlistHavingPet.listCount > 0)
		{
			barlistHavingPet.SetFocusLink(focusCom, pullDownButton.ButtonObj, buttonLabelDecide.transform.parent.gameObject);
			barlistSelectPet.SetFocusLink(focusCom, pullDownButton.ButtonObj, buttonLabelDecide.transform.parent.gameObject);
		}

		// The pull-down is linked to the first owned bar, or to null when there is none, and to
		// the detail checkbox.
		GameObject firstBarObj = barlistHavingPet.listCount <= 0 ? null : barlistHavingPet.list[0].gameObject;
		UIFocusableItemLinkElem link = new UIFocusableItemLinkElem(pullDownButton.ButtonObj, null, firstBarObj, checkboxOpenDetail.gameObject, null);

		focusCom.AddItemLinkElem(link);
	}

	private List<GameObject> GetFocusObjList()
	{
		// Order sets the focus sequence: pull-down, detail checkbox, owned bars, material bars,
		// decide button, back button.
		List<GameObject> objList = new List<GameObject>();

		objList.AddRange(pullDownButton.GetFocusObjList());
		objList.Add(checkboxOpenDetail.gameObject);
		objList.AddRange(barlistHavingPet.GetFocusList());

		objList.AddRange(barlistSelectPet.GetFocusList());

		objList.Add(buttonLabelDecide.transform.parent.gameObject);
		objList.Add(buttonLabelCancel.transform.parent.gameObject);

		return objList;
	}
}
