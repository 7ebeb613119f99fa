/*
 * Shows a list of technical battle ranking reward entries, filtered by course, rule and week.
 * Create stores the starting course and rule, and Start then loads the list. Start next waits for
 * the manager's current and past best-score updates, and only after that attaches the bar click
 * handler. The course, rule and week buttons change the shared filter fields and reload the list
 * through CreateRankingRewardList, whose bars carry indexes into listElement. Opening a bar or the
 * reset description hides this panel until the opened window calls back, while the back button
 * reports Removed and destroys the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TechBattleRankRewardSelectMenu : UiPanelControl {
	[SerializeField] private ScrollBarPanel_lambda barPanel;
	[SerializeField] private BarPageControl barPageCtrl;
	[SerializeField] private UILabel labelLeftTitle;
	[SerializeField] private UILabel labelRightTitle;
	[SerializeField] private UILabel labelRoomName;
	[SerializeField] private UILabel labelCourse;
	[SerializeField] private UILabel labelRule;
	[SerializeField] private UILabel labelSpan;
	[SerializeField] private UILabel labelRuleDesc;
	[SerializeField] private UILabel labelCourseButton;
	[SerializeField] private UILabel labelRuleButton;
	[SerializeField] private UILabel labelSpanButton;
	[SerializeField] private UILabel labelRankResetDescButton;
	[SerializeField] private UILabel labelBackButton;

	/// <summary>
	/// These are the filters for the loaded list: Create sets course and rule, and isLastWeek
	/// starts false, so the first load uses the GetCreateDungeonList source.
	/// </summary>
	private TechnicalBattleElement.Course categoryCourse;
	private TechnicalBattleElement.Type categoryRule;
	private bool isLastWeek;

	/// <summary>
	/// Holds the entries from the most recent fetch, and each bar's BarIdx is its index in this
	/// list.
	/// </summary>
	private List<TechnicalBattleElement> listElement;

	private UIFocusableComponent m_FocusCom;

	public Action<GameConstants.WindowResult> BackFunc {
		get;
		set;
	}

	protected override void Awake() {
		base.Awake();

		labelLeftTitle.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_MENU_6);
		labelRightTitle.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_RANK_REWARD_BUTTON_2);
		labelRoomName.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_START_FAIL_DESC_1);
		labelCourse.text = StringTable.GetStringTable(StringTable.TableData.MENU_LABEL_TEMP_ROOM_COURSE_0);
		labelRule.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_MENU_5) + Module.gwn<string>(1671494968u);
		labelSpan.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_TOP_PAGE_DUNGEON_STATUS_0);
		labelRuleDesc.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_RANK_REWARD_DESC_4);
		labelSpanButton.text = StringTable.GetStringTable(StringTable.TableData.STR_TERMS_BUTTON_OK);
		labelRankResetDescButton.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_RANK_REWARD_DESC_11);
		labelBackButton.text = StringTable.GetStringTable(StringTable.TableData.STR_COMMON_BUTTON_16);

		SetFocus();
	}

	private IEnumerator Start() {
		yield return StartCoroutine(CreateRankingRewardList());
		yield return TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdateBestScoreInfo());
		yield return TechBattleManager.Inst.StartCoroutine(TechBattleManager.Inst.UpdatePastBestScoreInfo());

		// Bar clicks are only handled once this assignment runs, which happens after the list load
		// and both score updates have finished.
		barPanel.BarClickFunc = (System.Action<GameObject>)((GameObject barObject) => {
      var comp = barObject.GetComponent<NameBar>();
      // The placeholder bar built for an empty list has BarIdx -1, so clicking it does nothing.
      if (comp.BarIdx >= 0) {
        gameObject.SetActive(false);
        // The detail menu receives the clicked entry and the current week flag, and its callback
        // makes this panel visible again.
        TechBattleRankRewardMenu.Create((System.Action<GameConstants.WindowResult>)((GameConstants.WindowResult result) => {
          gameObject.SetActive(true);
          return;
        }), listElement[comp.BarIdx], isLastWeek);
        return;
      }
      return;
    });
	}

	/// <summary>
	/// The fields set here are already in place when Start runs its first load, because Unity calls
	/// Start later than the instantiation that runs Awake.
	/// </summary>
	public static TechBattleRankRewardSelectMenu Create(Action<GameConstants.WindowResult> backFunc, TechnicalBattleElement.Course defaultCourse = TechnicalBattleElement.Course.Light, TechnicalBattleElement.Type defaultRule = TechnicalBattleElement.Type.grade_rank_normal_first) {
		TechBattleRankRewardSelectMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Module.gwl<string>(3489117460u), true).GetComponent<TechBattleRankRewardSelectMenu>();
		menu.BackFunc = backFunc;
		menu.categoryCourse = defaultCourse;
		menu.categoryRule = defaultRule;
		menu.transform.SetLocalPosZ(0f);
		return menu;
	}

	private IEnumerator CreateRankingRewardList() {

		// The fetch coroutine returns its result through this callback, so listElement must be
		// assigned by the time the yield below returns.
		var getFunc = (Action<List<TechnicalBattleElement>>)((List<TechnicalBattleElement> list) => {
			listElement = list;
		});

		// The week flag picks the data source, and both sources take the same course and rule
		// filters.
		if (isLastWeek) {
			yield return StartCoroutine(TechBattleManager.Inst.GetLastWeekRankingList(getFunc, categoryCourse, categoryRule));
		}
		else {
			yield return StartCoroutine(TechBattleManager.Inst.GetCreateDungeonList(getFunc, categoryCourse, categoryRule, true, true));
		}

		// Old bars are cleared before the rebuild, and each click starts a new run without
		// stopping earlier ones, so the last run to finish decides which bars are shown.
		barPanel.AllBarDestroy();
		int rewardNum = listElement.Count;

		// An empty list still gets one bar, with a message text and index -1, so the panel never
		// shows no bars.
		if (rewardNum <= 0) {
			barPanel.CreateAndSetBar<NameBar>((Action<NameBar, int>)((NameBar bar, int index) => {
				bar.NameText = StringTable.GetStringTable(StringTable.TableData.CTALK_00_213);
				bar.BarIdx = -1;
			}), (System.Action<System.Collections.Generic.List<NameBar>>)((List<NameBar> list) => {
				return;
			}), 1, NameBar.ResPath);
		}
		else {
			barPanel.CreateAndSetBar<NameBar>((Action<NameBar, int>)((NameBar bar, int index) => {
				bar.NameText = listElement[index].name;
				bar.BarIdx = index;
			}), (System.Action<System.Collections.Generic.List<NameBar>>)((List<NameBar> list) => {
				return;
			}), rewardNum, NameBar.ResPath);
		}

		// The button labels are set after the fetch, so they reflect any rule change made by the
		// course or rule handlers.
		labelCourseButton.text = TechBattleManager.GetCourseNameText(categoryCourse);
		labelRuleButton.text = TechBattleManager.GetRuleNameText(categoryRule);
	}

	public override void OnChildClick(GameObject component) {
		string componentName = component.name;
		if (componentName != null)
		{
			// Dispatches on the clicked child's name, and a name that matches none of the five is
			// ignored.
			if (!(componentName == Module.gwp<string>(337142505u)))
			{
				if (componentName == Module.gwl<string>(2304762083u))
				{
					ClickCourseButton();
				}
				else if (!(componentName == Module.gwl<string>(492129024u)))
				{
					if (componentName == Module.gwp<string>(821028143u))
					{
						ClickRuleButton();
					}
					else if (componentName == Module.gwn<string>(3955209770u))
					{
						ClickSpanButton();
					}
				}
				else
				{
					ClickRankingResetDescButton();
				}
			}
			else
			{
				ClickBackButton();
			}
		}
	}

	public override void OnBackKey() {
		ClickBackButton();
		return;
	}

	private void ClickCourseButton() {
		// Steps the course through four values with wraparound: for example, a value of 3 becomes
		// (3+1)%4 = 0, the default, which the next check replaces with Light.
		categoryCourse = (TechnicalBattleElement.Course)(((byte)((int)(categoryCourse + 1) % 4)));
		if (categoryCourse == default(TechnicalBattleElement.Course))
		{
			categoryCourse = TechnicalBattleElement.Course.Light;
		}
		// Advance and Demon cannot keep grade_rank_wm_first, so that rule is moved to
		// grade_rank_wm_second.
		if ((categoryCourse == TechnicalBattleElement.Course.Advance || categoryCourse == TechnicalBattleElement.Course.Demon) && categoryRule == TechnicalBattleElement.Type.grade_rank_wm_first)
		{
			categoryRule = TechnicalBattleElement.Type.grade_rank_wm_second;
		}

		StartCoroutine(CreateRankingRewardList());

		return;
	}

	private void ClickRuleButton() {
		// Steps the rule through five values. For Advance or Demon, landing on grade_rank_wm_first
		// steps once more, and only afterwards is a wrap to the default replaced by
		// grade_rank_normal_first, so the extra step can also end on the default.
		categoryRule = (TechnicalBattleElement.Type)(((byte)((int)(categoryRule + 1) % 5)));
		if ((categoryCourse == TechnicalBattleElement.Course.Advance || categoryCourse == TechnicalBattleElement.Course.Demon) && categoryRule == TechnicalBattleElement.Type.grade_rank_wm_first)
		{
			categoryRule = (TechnicalBattleElement.Type)(((byte)((int)(categoryRule + 1) % 5)));
		}
		if (categoryRule == default(TechnicalBattleElement.Type))
		{
			categoryRule = TechnicalBattleElement.Type.grade_rank_normal_first;
		}

		StartCoroutine(CreateRankingRewardList());
		return;
	}

	private void ClickSpanButton() {
		// Switches between the two data sources and changes the button text to match the flag.
		isLastWeek ^= true;
		if (isLastWeek)
		{
			labelSpanButton.text = StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_TOP_PAGE_DUNGEON_STATUS_2);
		}
		else
		{
			labelSpanButton.text = StringTable.GetStringTable(StringTable.TableData.STR_TERMS_BUTTON_OK);
		}

		StartCoroutine(CreateRankingRewardList());
		return;
	}

	private void ClickRankingResetDescButton() {
		// The panel stays hidden while the description window is open, and its callback shows the
		// panel again whatever result it returns.
		gameObject.SetActive(false);
		OkWindowExec.CreateLabelScrollMenu((Action<bool>)((bool res) => {
			gameObject.SetActive(true);
		}), StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_RANK_REWARD_DESC_11), StringTable.GetStringTable(StringTable.TableData.STR_TECH_BATTLE_RANK_REWARD_DESC_12));
		return;
	}

	private void ClickBackButton() {
		// BackFunc is called before the panel is destroyed; it is assigned in Create and is not
		// null-checked here.
		BackFunc(GameConstants.WindowResult.Removed);
		gameObject.SetActive(false);
		Destroy(gameObject);
		return;
	}

	private void SetFocus() {
		// Focus moves vertically through the objects from GetFocusObjList, with default left/right
		// moves turned off and the cancel input sent to the back button.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);
		m_FocusCom.disableDefaultLRMove = true;
		m_FocusCom.SetCancelButtonChange(labelBackButton.transform.parent.gameObject);
		return;
	}

	private List<GameObject> GetFocusObjList() {
		List<GameObject> listFocus = new List<GameObject>();
		// The focus targets are the button objects that hold each label, and the span button is
		// not among them; the page control's own targets come last.
		listFocus.Add(labelCourseButton.transform.parent.gameObject);
		listFocus.Add(labelRuleButton.transform.parent.gameObject);
		listFocus.Add(labelRankResetDescButton.transform.parent.gameObject);
		listFocus.Add(labelBackButton.transform.parent.gameObject);
		listFocus.AddRange(barPageCtrl.GetFocusObjList());
		return listFocus;
	}
}
