/*
 * Shows the ranking reward window for one technical battle. Create instantiates the prefab, stores
 * the close callback, looks up reward data by the battle element's id, sets the title, and builds
 * one bar per leading reward entry with a positive minRank, or shows the no-reward label instead.
 * Awake sets localized texts and makes the back button the only focus and cancel target. The back
 * key and the ButtonBack click both close through the same path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テクニカルバトルランキング報酬画面
/// </summary>
public class TechBattleRankRewardMenu : UiPanelControl
{
	[SerializeField] private ScrollBarPanel_lambda barPanel;		//バーパネル

	[SerializeField] private UILabel labelTitle;			//タイトルテキスト
	[SerializeField] private UILabel labelNonReward;        //報酬ないテキスト
	[SerializeField] private UILabel labelBackButton;       //戻るテキスト
	private List<TechBattleRewardBar> barList;				//生成バーリスト
	private UIFocusableComponent m_FocusCom;					//キャンセル検索用コンポーネント

	/// <summary>
	/// 戻る処理
	/// </summary>
	public System.Action<GameConstants.WindowResult> BackFunc { get; set; }

	/// <summary>
	/// 初期設定
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		labelBackButton.text = StringTable.GetStringTable(StringTable.TableData.BACK);
		labelNonReward.text = StringTable.GetStringTable(StringTable.TableData.TECH_BATTLE_NON_REWARD);

		SetFocus();
	}

	/// <summary>
	/// テクニカルバトルランキング報酬画面生成
	/// </summary>
	public static TechBattleRankRewardMenu Create(System.Action<GameConstants.WindowResult> backFunc, TechnicalBattleElement ele,bool isLastWeek)
	{
	    GameObject menuObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Windows/Common/TechBattleRankRewardMenu", true);
		TechBattleRankRewardMenu result = menuObj.GetComponent<TechBattleRankRewardMenu>();
		result.BackFunc = backFunc;
		// A null lookup result is handled in CreateRewardBarList as having no rewards.
		TechnicalBattleRankingRewardElement rankingReward = GlobalResources.GLOBAL_RESOURCES.technicalBattleRankingRewardData.find(ele.id);
		result.SetTitleText(ele);
		result.CreateRewardBarList(rankingReward);

		result.transform.SetLocalPosZ(0f);
		return result;
	}

	/// <summary>
	/// ランキング報酬バーリスト生成
	/// </summary>
	/// <param name="rankingReward">ランキング報酬要素</param>
	private void CreateRewardBarList(TechnicalBattleRankingRewardElement rankingReward)
	{
		int cnt = 0;
		if (rankingReward != null)
		{
			int index = 0;
			// Counting stops at the first entry whose minRank is zero or less, so later entries
			// are never shown; minRanks 1, 4, 11, 0, 0 give cnt 3.
			while (index < rankingReward.rewardList.Length)
			{
				if (rankingReward.rewardList[index].minRank <= 0)
				{
					break;
				}

				cnt++;
				index++;
			}
		}

		if (cnt > 0)
		{
			// Bar indices run from 0 to cnt-1 and map straight to rewardList entries; the created
			// bars are kept in barList through the callback.
			barPanel.CreateAndSetBar<TechBattleRewardBar>((bar, _index) => bar.SetRewardInfo(rankingReward.rewardList[_index]), list => this.barList = list, cnt, TechBattleRewardBar.BAR_PREFAB_PATH);
		}
		else
		{
			// Reached when no reward data exists or the first entry already has minRank zero or
			// less.
			labelNonReward.enabled = true;
		}
	}

	/// <summary>
	/// タイトルテキスト設定
	/// </summary>
	/// <param name="ele">テクニカルバトル要素</param>
	private void SetTitleText(TechnicalBattleElement ele)
	{
		TechnicalBattleElement.Course course = (TechnicalBattleElement.Course)ele.course;
		TechnicalBattleElement.Type type = (TechnicalBattleElement.Type)ele.type;
		// Course name, rule name and element name are joined with single spaces.
		labelTitle.text = TechBattleManager.GetCourseNameText(course) + " " + TechBattleManager.GetRuleNameText(type) + " " + ele.name;
	}

	/// <summary>
	/// 戻るボタン押された時
	/// </summary>
	public override void OnBackKey()
	{
		ClickBackButton();
	}

	/// <summary>
	/// 子の要素が押された時
	/// </summary>
	/// <param name="component">押されたボタン</param>
	public override void OnChildClick(GameObject component)
	{
		var targetName = component.name;

		// Buttons are matched by GameObject name, so renaming the prefab's button silently stops
		// the close.
		switch (targetName)
		{
			case "ButtonBack":
				ClickBackButton();
				break;
			default:
				break;
		}
	}

	private void ClickBackButton()
	{
		// BackFunc is called without a null check, so it must be set first, as Create does.
		BackFunc(GameConstants.WindowResult.CLOSE);
		// Deactivating hides the window at once, since Unity defers Destroy to the end of the
		// frame.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	/// <summary>
	/// キャンセル空間の登録とボタンのバインド
	/// </summary>
	private void SetFocus()
	{
		// The back button's parent object serves as both the single focus target and the cancel
		// binding.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE_SELECT_WITH_CANCEL_BINDING, this.gameObject);
		m_FocusCom.SetCancelButtonChange(labelBackButton.transform.parent.gameObject);
	}

	/// <summary>
	/// フォーカスイベントの追加
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();

		focusObjList.Add(labelBackButton.transform.parent.gameObject);
		return focusObjList;
	}
}
