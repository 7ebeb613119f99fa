/*
 * Builds and drives a defense result window with two switchable display pages: one page shows the
 * earned rank, score breakdown and rewards, and the other shows a paged leaderboard. Awake fills
 * the fixed captions, creates a pool of ten ranking bars and wires the buttons and the page
 * control. Callers then supply data through SetElement, SetResult, SetRanking and SetMyBestScore.
 * SetRanking stores the full ranking array, which UpdateRankingPage later slices into ten-entry
 * pages whenever the page control changes page. Closing, by button or back key, only raises
 * onClickClose, so the owner of the window decides what closing does.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;

public class DefenseRewardWindow : UiPanelControl
{
	/// <summary>
	/// Number of ranking bars shown per leaderboard page, and the size of the reusable bar pool
	/// built in CreateTeamBar.
	/// </summary>
	private const int MaxBarCount = 0xA;

	[SerializeField]
	private UILabel _leftTitleLabel;

	[SerializeField]
	private UILabel _rightTitleLabel;

	[SerializeField]
	private UILabel _closeButtonLabel;

	[SerializeField]
	private UILabel _switchButtonLabel;

	[SerializeField]
	private UILabel _rankLabel;

	[SerializeField]
	private UILabel _scoreLabel;

	[SerializeField]
	private UILabel _scoreValueLabel;

	[SerializeField]
	private UILabel _rewardLabel;

	[SerializeField]
	private UILabel _rewardValueLabel;

	[SerializeField]
	private UILabel _sumLabel;

	[SerializeField]
	private UILabel _sumValueLabel;

	[SerializeField]
	private UILabel _defenseNameLabel;

	[SerializeField]
	private GameObject _closeButton;

	[SerializeField]
	private GameObject _switchButton;

	[SerializeField]
	private UISprite _rankSprite;

	/// <summary>
	/// Display pages toggled by the switch button; exactly one is active after ChangeDispPage,
	/// chosen by currentPageIndex.
	/// </summary>
	[SerializeField]
	private GameObject[] _dispPages;

	[SerializeField]
	private UIGrid _subScoreRoot;

	[SerializeField]
	private DefenseRewardScoreBar _baseScoreBar;

	[SerializeField]
	private DefenseRewardTeamScoreBar _myBestTeamRankBar;

	[SerializeField]
	private DefenseRewardTeamScoreBar _topTeamRankBar;

	[SerializeField]
	private UIGrid _rankBarRoot;

	[SerializeField]
	private UIDraggablePanel _rankDragPanel;

	[SerializeField]
	private BarPageControl _rankPageInput;

	private DefenseRewardWindow.ClickEvent _onClickClose = new DefenseRewardWindow.ClickEvent();

	private UILabel leftTitleLabel
	{
		get { return _leftTitleLabel; }
	}

	private UILabel rightTitleLabel
	{
		get { return _rightTitleLabel; }
	}

	private UILabel closeButtonLabel
	{
		get { return _closeButtonLabel; }
	}

	private UILabel switchButtonLabel
	{
		get { return _switchButtonLabel; }
	}

	private UILabel rankLabel
	{
		get { return _rankLabel; }
	}

	private UILabel scoreLabel
	{
		get { return _scoreLabel; }
	}

	private UILabel scoreValueLabel
	{
		get { return _scoreValueLabel; }
	}

	private UILabel rewardLabel
	{
		get { return _rewardLabel; }
	}

	private UILabel rewardValueLabel
	{
		get { return _rewardValueLabel; }
	}

	private UILabel sumLabel
	{
		get { return _sumLabel; }
	}

	private UILabel sumValueLabel
	{
		get { return _sumValueLabel; }
	}

	private UILabel defenseNameLabel
	{
		get { return _defenseNameLabel; }
	}

	private GameObject closeButton
	{
		get { return _closeButton; }
	}

	private GameObject switchButton
	{
		get { return _switchButton; }
	}

	private UISprite rankSprite
	{
		get { return _rankSprite; }
	}

	private GameObject[] dispPages
	{
		get { return _dispPages; }
	}

	private UIGrid subScoreRoot
	{
		get { return _subScoreRoot; }
	}

	private DefenseRewardScoreBar baseScoreBar
	{
		get { return _baseScoreBar; }
	}

	private DefenseRewardTeamScoreBar myBestTeamRankBar
	{
		get { return _myBestTeamRankBar; }
	}

	private DefenseRewardTeamScoreBar topTeamRankBar
	{
		get { return _topTeamRankBar; }
	}

	private UIGrid rankBarRoot
	{
		get { return _rankBarRoot; }
	}

	private UIDraggablePanel rankDragPanel
	{
		get { return _rankDragPanel; }
	}

	private BarPageControl rankPageInput
	{
		get { return _rankPageInput; }
	}

	/// <summary>
	/// Fixed pool of bars, reused for every leaderboard page instead of being created per entry.
	/// </summary>
	private DefenseRewardTeamScoreBar[] rankingBars { get; set; }

	/// <summary>
	/// Full ranking list from the last SetRanking call; null until then, which UpdateRankingPage
	/// treats like an empty list.
	/// </summary>
	private DefenseRanking[] allRankings { get; set; }

	public DefenseRewardWindow.ClickEvent onClickClose
	{
		get { return _onClickClose; }
	}

	/// <summary>
	/// Starts at 0, so the first display page is shown until the switch button is pressed.
	/// </summary>
	private int currentPageIndex { get; set; }

	protected override void Awake()
	{
		base.Awake();
		leftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5681);
		rankLabel.text = StringTable.GetStringTable((StringTable.TableData)5687);
		scoreLabel.text = StringTable.GetStringTable((StringTable.TableData)5688);
		rewardLabel.text = StringTable.GetStringTable((StringTable.TableData)5689);
		sumLabel.text = StringTable.GetStringTable((StringTable.TableData)5684);
		closeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)MaxBarCount);
		switchButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)5651);
		// The bar pool is created before UpdateFunc is assigned, so any page update the control
		// triggers already has bars to fill.
		this.CreateTeamBar();
		this.switchButton.AddComponent<UiDelegateComponent>().OnClickEvent += this.SwitchDispPage;
		// The close button only forwards to onClickClose; it does not hide or destroy the window
		// itself.
		this.closeButton.AddComponent<UiDelegateComponent>().OnClickEvent += this.onClickClose.Invoke;
		this.rankPageInput.UpdateFunc = this.UpdateRankingPage;
		this.SetFocus();
	}

	public override void OnBackKey()
	{
		this.onClickClose.Invoke();
	}

	/// <summary>
	/// Loads the team bar prefab once and makes ten inactive instances under rankBarRoot;
	/// UpdateRankingPage activates only as many as the current page needs.
	/// </summary>
	private void CreateTeamBar()
	{
		GameObject item = (GameObject)Resources.Load("Prefab/defense/DefenseRewardTeamScoreBar");
		this.rankingBars = new DefenseRewardTeamScoreBar[MaxBarCount];
		for (int i = 0; i < MaxBarCount; i++)
		{
			this.rankingBars[i] = CommonApiBase.CreatePreUI(item, this.rankBarRoot.transform).GetComponent<DefenseRewardTeamScoreBar>();
			this.rankingBars[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A null element clears the name label instead of leaving the previous text.
	/// </summary>
	public void SetElement(DefenseElement element)
	{
		if (element == null)
		{
			this.defenseNameLabel.text = string.Empty;
			return;
		}
		this.defenseNameLabel.text = element.name;
	}

	public void SetResult(DefenseResult result)
	{
		this.rankSprite.spriteName = GetRankSpriteName((DefenseRewardElement.Rank)result.rank);
		this.rewardValueLabel.text = GetRewartText(result);
		this.baseScoreBar.SetLabel(StringTable.GetStringTable((StringTable.TableData)5686), result.baseScore.ToString());
		// Each mission gets its own score bar under subScoreRoot. Missions with no data entry are
		// skipped, as are missions flagged to be hidden when they were not cleared.
		for (int i = 0; i < result.missionS.Length; i++)
		{
			DefenseResult.Mission mission = result.missionS[i];
			DefenseMissionElement element = GlobalResources.GLOBAL_RESOURCES.defenseMissionData.find(mission.id);
			if (element == null || (element.isDisableDispType && !mission.clear))
			{
				continue;
			}
			GameObject barPrefab = (GameObject)Resources.Load("Prefab/defense/DefenseRewardScoreBar");
			DefenseRewardScoreBar scoreBar = CommonApiBase.CreatePreUI(barPrefab, this.subScoreRoot.transform).GetComponent<DefenseRewardScoreBar>();
			scoreBar.SetLabel(element.name, mission.score.ToString());
		}
		// Reposition lays out the newly added bars in the grid.
		this.subScoreRoot.Reposition();
		// The sum label and the score label both show the total result score.
		this.sumValueLabel.text = result.score.ToString();
		this.scoreValueLabel.text = result.score.ToString();
	}

	public void SetRanking(DefenseRanking[] ranking)
	{
		this.allRankings = ranking;
		// The top bar shows the first ranking entry, or an empty default entry when the array is
		// empty.
		DefenseRewardTeamScoreBar defenseRewardTeamScoreBar = this.topTeamRankBar;
		DefenseRanking element;
		if (ranking.Length > 0)
		{
			element = ranking[0];
		}
		else
		{
			element = default(DefenseRanking);
		}
		defenseRewardTeamScoreBar.element = element;
		// Any new ranking resets the leaderboard to its first page and recomputes the page count
		// from the entry count at ten per page.
		this.rankPageInput.NowPage = 1;
		this.rankPageInput.CalcMaxPage(this.allRankings.Length, MaxBarCount);
		this.UpdateRankingPage(this.rankPageInput.NowPage);
		// Reapplies the current display page so page visibility and the right title match
		// currentPageIndex.
		this.ChangeDispPage(this.currentPageIndex);
	}

	public void SetMyBestScore(DefenseRanking myScore, int bestScore)
	{
		this.myBestTeamRankBar.element = myScore;
		DefenseRewardTeamScoreBar defenseRewardTeamScoreBar = this.myBestTeamRankBar;
		int score;
		// A positive current score is shown; otherwise, for example a score of 0, the separate
		// bestScore value is used for the best label.
		if (myScore.score > 0)
		{
			score = myScore.score;
		}
		else
		{
			score = bestScore;
		}
		defenseRewardTeamScoreBar.SetBestLabel(score);
	}

	private void SwitchDispPage()
	{
		// Cycles through the pages and wraps at the end; with two pages the index goes 0, 1, 0.
		this.currentPageIndex++;
		if (this.currentPageIndex >= this.dispPages.Length)
		{
			this.currentPageIndex = 0;
		}
		this.ChangeDispPage(this.currentPageIndex);
	}

	private void ChangeDispPage(int pageIndex)
	{
		for (int i = 0; i < this.dispPages.Length; i++)
		{
			this.dispPages[i].SetActive(i == pageIndex);
		}
		// Page 0 gets one right-hand title, and every other page index gets the second title.
		if (0 == pageIndex)
		{
			this.rightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5682);
		}
		else
		{
			this.rightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)5683);
		}
	}

	/// <summary>
	/// pageIdx is 1-based, as set by the page control. With 23 rankings and page 3, pageStart is
	/// 20, so bars 0 to 2 show entries 20 to 22 and bars 3 to 9 are cleared and hidden.
	/// </summary>
	private void UpdateRankingPage(int pageIdx)
	{
		// With no rankings, every bar is reset and hidden, and the grid layout and scroll position
		// are left unchanged.
		if (this.allRankings == null || this.allRankings.Length == 0)
		{
			for (int i = 0; i < MaxBarCount; i++)
			{
				this.rankingBars[i].element = default(DefenseRanking);
				this.rankingBars[i].gameObject.SetActive(false);
			}
			return;
		}
		int pageStart = (pageIdx - 1) * MaxBarCount;
		for (int barIdx = 0; barIdx < MaxBarCount; barIdx++)
		{
			int rankingIdx = pageStart + barIdx;
			if (rankingIdx < this.allRankings.Length)
			{
				this.rankingBars[barIdx].element = this.allRankings[rankingIdx];
				this.rankingBars[barIdx].gameObject.SetActive(true);
			}
			else
			{
				this.rankingBars[barIdx].element = default(DefenseRanking);
				this.rankingBars[barIdx].gameObject.SetActive(false);
			}
		}
		// The grid is laid out again after bars are shown or hidden, and the panel scrolls back to
		// its start so each new page begins at the top.
		this.rankBarRoot.Reposition();
		this.rankDragPanel.SetDragAmount(0f, 0f, false);
	}

	private static string GetRankSpriteName(DefenseRewardElement.Rank rank)
	{
		// Any rank without its own case here, including values outside the named ranks, falls to
		// the default D sprite; None yields an empty sprite name.
		switch (rank)
		{
		case DefenseRewardElement.Rank.S:
			return "defense_score_s.png__GUI__defense__defense-atlus__defense_score_s_png";
		case DefenseRewardElement.Rank.A:
			return "defense_score_a.png__GUI__defense__defense-atlus__defense_score_a_png";
		case DefenseRewardElement.Rank.C:
			return "defense_score_c.png__GUI__defense__defense-atlus__defense_score_c_png";
		default:
			return "defense_score_d.png__GUI__defense__defense-atlus__defense_score_d_png";
		case DefenseRewardElement.Rank.B:
			return "defense_score_b.png__GUI__defense__defense-atlus__defense_score_b_png";
		case DefenseRewardElement.Rank.E:
			return "defense_score_e.png__GUI__defense__defense-atlus__defense_score_e_png";
		case DefenseRewardElement.Rank.None:
			return string.Empty;
		}
	}

	/// <summary>
	/// Builds multi-line reward text that starts with the two experience values. Item lines are
	/// then grouped by destination: bag, garage and mail. The bag group follows a blank line with
	/// no heading, while the garage and mail groups each get a heading line and a blank line first.
	/// </summary>
	private static string GetRewartText(DefenseResult result)
	{
		StringBuilder stringBuilder = new StringBuilder();
		StringBuilder bagSb = new StringBuilder();
		StringBuilder garageSb = new StringBuilder();
		StringBuilder mailSb = new StringBuilder();
		stringBuilder.Append(result.reward_exp).AppendLine();
		stringBuilder.Append(result.reward_jexp).AppendLine();
		for (int i = 0; i < result.reward_itemS.Length; i++)
		{
			DefenseResult.RewardItem rewardItem = result.reward_itemS[i];
			// An item id of 0 marks an empty reward slot and produces no line.
			if (rewardItem.id == 0)
			{
				continue;
			}
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(rewardItem.id);
			string value = string.Format(StringTable.GetStringTable((StringTable.TableData)5693), itemElement.jpName, rewardItem.cnt);
			// The three flags are checked independently, so an item with several flags set is
			// listed in each matching group.
			if (rewardItem.sendBag)
			{
				bagSb.AppendLine(value);
			}
			if (rewardItem.sendGarage)
			{
				garageSb.AppendLine(value);
			}
			if (rewardItem.sendMail)
			{
				mailSb.AppendLine(value);
			}
		}
		// An empty group adds nothing, not even its separating blank line.
		if (bagSb.Length > 0)
		{
			stringBuilder.AppendLine();
			stringBuilder.Append(bagSb.ToString());
		}
		if (garageSb.Length > 0)
		{
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(string.Format(StringTable.GetStringTable((StringTable.TableData)5694), new object[0])).AppendLine();
			stringBuilder.Append(garageSb.ToString());
		}
		if (mailSb.Length > 0)
		{
			stringBuilder.AppendLine();
			stringBuilder.AppendLine(string.Format(StringTable.GetStringTable((StringTable.TableData)5695), new object[0])).AppendLine();
			stringBuilder.Append(mailSb.ToString());
		}
		return stringBuilder.ToString();
	}

	private void SetFocus()
	{
		// Focus moves among the close button, the switch button and the page control's own
		// objects, and the close button is selected first.
		UIFocusableComponent uifocusableComponent = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.OR, this.gameObject);
		uifocusableComponent.SelectObject(this.closeButton, false);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(this.closeButton);
		focusObjs.Add(this.switchButton);
		focusObjs.AddRange(this.rankPageInput.GetFocusObjList());
		return focusObjs;
	}

	/// <summary>
	/// Parameterless UnityEvent that the window's owner subscribes to in order to handle closing.
	/// </summary>
	public class ClickEvent : UnityEvent
	{
	}
}
