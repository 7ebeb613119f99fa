/*
 * Runs the final-selection stage menu of an official PvP tournament by building on the preliminary
 * menu window and overriding its setup, info refresh and click handling. WindowCreate instantiates
 * the UI prefab and calls Init, which switches to the final-selection rule and shows the combined
 * score. InfoUpdate is a coroutine that keeps a connect dialog open while it reads server time,
 * loads the remaining match count, rank and team info. On a team's first final visit it then shows
 * a notice and reports it to the server. OnClickTask hides this window while a child window is
 * open, then restores or closes it from that window's result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using static GameConstants;

public class OfficialPvFinalSelectionMenuWindow : OfficialPvPreliminaryMenuWindow
{
	/// <summary>
	/// Grey tints applied to the matching button outside the rule's allowed play hours.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(81,81,81,255);
	private readonly Color32 OFF_BUTTON_LABEL_COLOR = new Color32(121,121,121,255);

	/// <summary>
	/// Instantiates the prefab through CommonApiBase.CreateUi and runs Init before returning, so
	/// the caller receives an already configured window.
	/// </summary>
	public static OfficialPvFinalSelectionMenuWindow WindowCreate(Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
	{
		OfficialPvFinalSelectionMenuWindow main = CommonApiBase.CreateUi("OfficialPvFinalSelectionMenuWindow", "OfficialPvFinalSelectionMenuWindow").GetComponent<OfficialPvFinalSelectionMenuWindow>();
		main.Init(res, teamData, ele);
		return main;
	}

	protected override void Init(Action<GameConstants.WindowResult> res, OfficialPvpTeamdata teamData, OfficialPvElement ele)
	{
		base.Init(res, teamData, ele);

		// Replaces the rule chosen by the base Init with the one named by finalselection_rule_no,
		// so the time checks and child windows below use final-selection rules.
		PvInSessionRule = GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(PvInSessionEle.finalselection_rule_no);

		// Shows points from both stages added together, e.g. score 120 and final_score 30 display
		// "150pt".
		PointLabel.text = (myTeamData.score + myTeamData.final_score) + "pt";
	}

    protected override IEnumerator InfoUpdate()
    {
        TimeSpan startTimeTimeSpan;
        TimeSpan endTimeTimeSpan;
		bool saleFlag;
		bool isFirstFinalFlag = false;
        // The local clock is only a fallback, because the callback below overwrites it with the
        // server time.
        System.DateTime dateTime = System.DateTime.Now;

		CommonUtilBase.CreateConnectDialog();

		yield return OfficialPvMenuManager.GetNowTime(t => dateTime = t.Value, true);

		//ルールに基づいた時間の中にいるかを調べる
		startTimeTimeSpan = TimeSpan.Parse(PvInSessionRule.game_start_time);
		endTimeTimeSpan = TimeSpan.Parse(PvInSessionRule.game_end_time);
		// Both bounds are inclusive, and equal start and end times mean no limit. With 10:00 and
		// 22:00, a check at 23:00 closes matching. When start is later than end, the first test
		// can never pass.
		saleFlag = (dateTime.TimeOfDay >= startTimeTimeSpan && dateTime.TimeOfDay <= endTimeTimeSpan) || startTimeTimeSpan == endTimeTimeSpan;

		if(saleFlag == false)
		{
			RemainingLabel.text = StringTable.GetStringTable(3323) + "\n" + string.Format(StringTable.GetStringTable(3324), PvInSessionRule.game_start_time, PvInSessionRule.game_end_time);
			// Disabling the collider blocks taps while the button stays visible in grey.
			MatchingButtonObj.GetComponent<Collider>().enabled = false;
			MatchingButtonBack.color = OFF_BUTTON_COLOR;
			MatchingButtonLabel.color = OFF_BUTTON_LABEL_COLOR;
		}
		else
		{
			MatchingButtonObj.GetComponent<Collider>().enabled = true;
			MatchingButtonBack.color = Color.white;
			MatchingButtonLabel.color = Color.white;

			//ターン
			int remaining = 0;
			if(PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.personal || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.team)
			{
				yield return CommonApi.OPvPGetAffTable(dst =>
				{
					remaining = dst.possTimes;
					// A final_flg of 0 marks the team's first entry to the final stage and
					// triggers the notice after loading.
					isFirstFinalFlag = dst.final_flg == 0;
				}
				,PvInSessionEle.tournament_no);
			}
			else if(PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.guild || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.guild_team)
			{
				yield return CommonApi.OGvGGetAffTable(dst =>
				{
					remaining = dst.possTimes;
					isFirstFinalFlag = dst.final_flg == 0;
				}
				,PvInSessionEle.tournament_no);
			}

			RemainingLabel.text = string.Format(StringTable.GetStringTable(3322), remaining);
			// With no matches left, both matching and watching are hidden even inside the time
			// window.
			if(remaining <= 0)
			{
				MatchingButtonObj.SetActive(false);
				WatchingButtonObj.SetActive(false);
			}
			else
			{
				MatchingButtonObj.SetActive(true);
				WatchingButtonObj.SetActive(true);
			}
		}

		int myRank = 0;
		yield return OfficialPvMenuManager.GetMyTeamRank((int rank) => 
		{
			myRank = rank;
		},myTeamData,true,PvInSessionEle);
		// A rank of 0 or less displays as blank.
		RankLabel.text = (myRank > 0)?myRank.ToString():string.Empty;

		yield return OfficialPvMenuManager.GetGuildTeamInfo((OfficialPvpTeamdata data) => 
		{
			// Later clicks pass this refreshed team data to child windows.
			myTeamData = data;
			RightTitleLabel.text = myTeamData.team_name;
			LeaderLabel.text = myTeamData.leader_name;
			//単位は人なので納得かいかないかもしれない
			MemberLabel.text = myTeamData.member_num.ToString();
		},myTeamData);

		// Removed only after all requests have finished; the first-final notice opens after this.
		CommonUtilBase.DeleteConnectDialog();

		if(isFirstFinalFlag == true)
		{
			string title = StringTable.GetStringTable(3325);
			string message = string.Empty;
			if(PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.personal)
			{
				message = StringTable.GetStringTable(3326);
			}
			else
			{
				message = StringTable.GetStringTable(3327);
			}
			OkWindowExec.Create((bool o_res) => 
			{
				// Runs whatever the OK window returns, and the server response is ignored.
				CommonApi.OPvPFinalFirst((ServerApiResult s_res) => { }, PvInSessionEle.tournament_no);
			},title,message);
		}
    }

    protected override IEnumerator OnClickTask(GameObject component)
    {
		string name = component.name;

		switch(name)
		{
		case "MatchingButton":
			// Each child button hides this window instead of destroying it, so the callback can
			// reactivate it.
			gameObject.SetActive(false);
			OfficialPvMatchingWindow.Create((GameConstants.WindowResult res) => 
			{
				if(res == GameConstants.WindowResult.OK)
				{
					// OK from the child is forwarded to this window's caller and the window is
					// destroyed; any other result shows it again.
					result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				}
				else
				{
					gameObject.SetActive(true);
				}
			},PvInSessionEle,PvInSessionRule,myTeamData.team_no,OfficialPvMenuManager.OfficialPvState.FinalSelection);
			break;
		case "RankingButton":
			gameObject.SetActive(false);
			OfficialPvRankingMenu.Create((GameConstants.WindowResult res) => 
			{
				gameObject.SetActive(true);
			},PvInSessionEle,myTeamData.team_no);
			break;
		case "TeamInfoButton":
			gameObject.SetActive(false);
			OfficialPvTeamInfoWindow.Create((GameConstants.WindowResult res) => 
			{
				if(res == GameConstants.WindowResult.OK)
				{
					result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				}
				else
				{
					gameObject.SetActive(true);
				}
			},myTeamData,PvInSessionEle);
			break;
		case "ScheduleButton":
			gameObject.SetActive(false);
			OfficialPvScheduleWindow.Create((GameConstants.WindowResult res) => 
			{
				gameObject.SetActive(true);
			},PvInSessionEle,OfficialPvMenuManager.GetOfficialPvState(PvInSessionEle,true));
			break;
		case "WatchingButton":
			gameObject.SetActive(false);
			OfficialPvWatchingMenuWindow.Create((GameConstants.WindowResult res) => 
			{
				if(res == GameConstants.WindowResult.OK)
				{
					result(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				}
				else
				{
					gameObject.SetActive(true);
				}
			},PvInSessionEle,PvInSessionRule,myTeamData);
			break;
		case "CloseButton":
			// Reports Close to the caller and destroys the window without opening a child.
			result(GameConstants.WindowResult.Close);
			Destroy(gameObject);
			break;
		}

        // Yields once so the override still completes as a coroutine.
        yield return null;
    }
}
