/*
 * Runs the menu an NPC opens for official PvP tournaments. It fetches the server time, finds the
 * tournaments being held for the given shop numbers, shows the NPC's message, and then opens the
 * window that fits the current phase and the player's team. Create builds one instance, whose
 * Awake stores it in inst, and starts the init coroutine. Delete destroys that instance and clears
 * the cached time. The static helpers share the cached nowTime, and GetOfficialPvState returns Non
 * until it has been fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UGUI;
using ICSharpCode.SharpZipLib.Zip;
using static GameConstants;


public class OfficialPvMenuManager : MonoBehaviour
{
	public enum OfficialPvState
	{
		Non = 1,
		Entry,				// エントリー期間
		Qualifying,			// 予選大会期間
		FinalSelection,		// 決勝トーナメント選出期間
		End,
	}

	public static OfficialPvMenuManager inst;
	/// <summary>
	/// Cached server time shared by all static members; null means it has not been fetched yet or
	/// was cleared by Delete.
	/// </summary>
	private static	DateTime? nowTime = null;
	public static DateTime? NowTime
	{
		set {
			nowTime = value;
		}
		get { return nowTime; }
	}

	/// <summary>
	/// On a cache miss or a forced update, returns the request's Coroutine so the caller can yield
	/// on it, and the callback later gets the converted time. On a hit, the callback runs at once
	/// and null is returned, so yielding on it only waits one frame.
	/// </summary>
	public static Coroutine GetNowTime(Action<DateTime?> time, bool update)
	{
		if (nowTime == null || update == true)
		{
			return CommonApi.GetServerTime( ( t ) =>
			{
				nowTime = GetServerTime( t ); ;
				time( nowTime );
			} );
		}
		else 
		{
			time(nowTime);
		}
		return null;
	}

	[System.Obsolete("<廃止>CommonUtilBase.GetTimeOnLocaleに切り替えて下さい。")]
	public static DateTime GetServerTime(DateTime localTIme)
	{
		return CommonUtilBase.GetTimeOnLocale(localTIme);
	}

	/// <summary>
	/// The checks run in order, so for an entrant a time inside both the qualifying and the final
	/// selection windows counts as Qualifying. Each end date is inclusive by whole day. For
	/// example, a qualifying_end_date of the 10th at 00:00 covers times up to, but not including,
	/// the 11th at 00:00.
	/// </summary>
	public static OfficialPvState GetOfficialPvState(OfficialPvElement ele, bool isEntry)
	{
		if (nowTime == null)
			return OfficialPvState.Non;
		if (ele != null)
		{
			var now = nowTime.Value;
			if (isEntry && now >= ele.qualifying_start_date && now < ele.qualifying_end_date.AddDays(1)) {		// 予選大会中
				return OfficialPvState.Qualifying;
			} else if (now >= ele.finalselection_start_date && now < ele.finalselection_end_date.AddDays(1)) {  //決勝トーナメント選出期間
				return OfficialPvState.FinalSelection;
			} else if (now >= ele.tournament_start_date) {
				if (now < ele.qualifying_end_date.AddDays(1))
				{
					return OfficialPvState.Entry;
				}
				if (now < ele.tournament_end_date.AddDays(1))//本大会
				{
					return OfficialPvState.End;
				}
			}
		}
		return OfficialPvState.Non;
	} 

	/// <summary>
	/// If an instance exists, it is returned as is and init is not run again.
	/// </summary>
	public static OfficialPvMenuManager Create(int npc_no, int[] shopNos)
	{
		if (inst == null)
		{
			GameObject go = new GameObject("OfficialPvMenuManager");
			OfficialPvMenuManager manager = go.AddComponent<OfficialPvMenuManager>();
			manager.Init(npc_no, shopNos);
			return manager;
		}
		return inst;
	}

	public static void Delete()
	{
		if (inst != null)
		{
			UnityEngine.Object.Destroy(inst.gameObject);
			OfficialPvMenuManager.NowTime = null;
		}
	}

	private Coroutine Init(int npc_no, int[] shopNos)
	{
		return StartCoroutine(init(npc_no, shopNos));

	}
	[DebuggerHidden]
	public IEnumerator init(int npc_no, int[] shopNos)
	{
		CommonUtilBase.CreateConnectDialog();
		// Forces a fresh server time so that NowTime.Value below reflects the current time.
		yield return GetNowTime(t => { }, true);

		CommonUtilBase.DeleteConnectDialog();
		var tournaments = GlobalResources.GLOBAL_RESOURCES.officialPvData.GetTournamentsBeingHeld(NowTime.Value, shopNos);

		string npc_name = GlobalResources.GLOBAL_RESOURCES.npcData.find(npc_no).name;

		// With no tournament held, text 1 is shown, and the loop waits until the window object is
		// destroyed before removing this manager.
		if (tournaments.Length <= 0)
		{
			//開催期間外
			string npc_mes = GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 1);
			var win = UGUI.PagedMessageWindow.Create(null, 0f);
			win.SetMessageInfo(npc_mes, npc_name);
			while (win != null) yield return null;
			Delete();
		}
		else if (tournaments.Length > 1)
		{
			//次善大会が2件以上あった場合
			string npc_mes2 = GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 2);
			var win = UGUI.PagedMessageWindow.Create(null, 0f);
			win.SetMessageInfo(npc_mes2, npc_name);
			while (win != null) yield return null;
			// The manager is not deleted on this path.
			OfficialPvInSessionWindow.Create(tournaments);
		}
		else
		{
			string npc_mes2 = GlobalResources.GLOBAL_RESOURCES.npcTextData.GetText(npc_no, 2);
			var win = UGUI.PagedMessageWindow.Create(null, 0f);
			win.SetMessageInfo(npc_mes2, npc_name);
			while (win != null) yield return null;

			OfficialPvpTeamdata? myTeam = null;
			var tournamet = tournaments[0];

			// The team is fetched first because the phase depends on whether the player has one.
			yield return GetMyTeamData(t => myTeam = t, tournamet);

			OfficialPvState type = OfficialPvMenuManager.GetOfficialPvState(tournamet, myTeam.HasValue);

			if (myTeam.HasValue && type == OfficialPvState.Qualifying)
			{
				// 予選大会中
				OfficialPvPreliminaryMenuWindow.Create((res) => { Delete(); }, myTeam.Value, tournamet);
			}
			else if (type == OfficialPvState.FinalSelection)
			{
				// 決勝トーナメント選出期間
				if (tournamet.tournament_type == OfficialPvElement.TournamentType.SingleOrigin || tournamet.tournament_type == OfficialPvElement.TournamentType.GvG)
				{
					int rank = 0;
					// Only a rank from 1 to 50 opens the final selection menu. The -1 returned for
					// a missing team or an unlisted team falls through to the watching window.
					yield return GetMyTeamRank(r => rank = r, myTeam, false, tournamet);
					if (rank > 0 && rank <= 50)
					{
						OfficialPvFinalSelectionMenuWindow.WindowCreate((res) => { Delete(); }, myTeam.Value, tournamet);
					}
					else
					{
						OfficialPvWatchingMenuWindow.Create((res) => { Delete(); }, tournamet, GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(tournamet.finalselection_rule_no), myTeam);
					}
				}
				else if (myTeam.HasValue)
				{
					TournamentData? tournamentData = null;
					yield return CommonApi.OTPvPGetNextBattleInfo((data) =>
					{
						// A round_no of 0 or less means there is no next battle, so the watching
						// window is shown instead.
						if (data.round_no > 0)
							tournamentData = data;
						else
							tournamentData = null;
					}, tournamet.tournament_no, myTeam.Value.team_no);

					if (tournamentData.HasValue)
					{
						OfficialPvTournamentMenuWindow.Create((res) => { Delete(); }, myTeam.Value, tournamet, tournamentData.Value);
					}
					else
					{
						OfficialPvWatchingMenuWindow.Create((res) => { Delete(); }, tournamet, GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(tournamet.finalselection_rule_no), myTeam);
					}
				}
				else
				{
					OfficialPvWatchingMenuWindow.Create((res) => { Delete(); }, tournamet, GlobalResources.GLOBAL_RESOURCES.officialPvRuleData.find(tournamet.finalselection_rule_no), myTeam);
				}
			}
			else if (type == OfficialPvState.End)
			{
				// 本大会(観戦のみ)
				OfficialPvEndMenuWindow.Create((res) => { Delete(); }, tournamet);
			}
			else if (!myTeam.HasValue || type == OfficialPvState.Entry)
			{
				OfficialPvMenu.Create(myTeam, tournamet, (res) =>
				{
					Delete( );
				});
			}
			else
			{
				// Reached when the player has a team but the phase is Non, so the manager is
				// removed without opening a window.
				Delete();
			}
		}
	}

	void Awake()
	{
		inst = this;
	}

	[DebuggerHidden]
	public static IEnumerator GetMyTeamData(Action<OfficialPvpTeamdata?> myTeam, OfficialPvElement ele)
	{
		if (ele != null)
		{
			if (ele.tournament_type != OfficialPvElement.TournamentType.SingleOrigin && ele.tournament_type != OfficialPvElement.TournamentType.CombinedOrigin)
			{
				yield return CommonApi.OGvGGetGuild(new Action<OfficialPvpTeamdata>((dst) =>
				  {
					  if (dst.team_no > 0)
					  {
						  myTeam(dst);
					  }
					  else
					  {
						  myTeam(null);
					  }
				  }), ele.tournament_no);
			}
			else
			{
				yield return CommonApi.OPvPGetTeamInfo(new Action<OfficialPvpTeamdata>((dst) =>
				  {
					  if (dst.team_no > 0)
					  {
						  myTeam(dst);
					  }
					  else
					  {
						  myTeam(null);
					  }
				  }), ele.tournament_no, -1);
			}
		}
		else
		{
			myTeam(null);
		}
	}

	[DebuggerHidden]
	public static IEnumerator GetMyTeamRank( Action<int> myRank, OfficialPvpTeamdata? myTeam, bool isFinal, OfficialPvElement ele )
	{
		if ( !myTeam.HasValue || ele == null )
		{
			myRank( -1 );
			yield break;
		}

		PvpTotalRankingCorse corse = default( PvpTotalRankingCorse );

		// The two origin types use the Main or Final course, and all other types use Main2 or
		// Final2.
		if ( ele.tournament_type == OfficialPvElement.TournamentType.SingleOrigin || ele.tournament_type == OfficialPvElement.TournamentType.CombinedOrigin )
		{
			if( isFinal ) corse = PvpTotalRankingCorse.Final;
			else corse = PvpTotalRankingCorse.Main;
		}
		else {
			if ( isFinal ) corse = PvpTotalRankingCorse.Final2;
			else corse = PvpTotalRankingCorse.Main2;
		}

		// Starts empty, so a request that never calls back leads to a result of -1.
		PvpTotalRanking[] rankings = new PvpTotalRanking[0];
		CommonUtilBase.CreateConnectDialog();
		yield return CommonApi.PvpGetTotalRankingStart( ( dst ) =>
		{
			rankings = dst;
		}, corse, ele.tournament_no);
		CommonUtilBase.DeleteConnectDialog();

		int index = Array.FindIndex( rankings, item => myTeam.Value.team_no == item.character_no );
		if ( index < 0 )
		{
			myRank( -1 );
			yield break;
		}
		else
		{

			PvpTotalRanking team = rankings[index];
			int rank = 1;
			for ( int i = 0; i < rankings.Length; i++ )
			{
				if ( rankings[i].character_no != team.character_no &&
					team.pvp_point < rankings[i].pvp_point )
				{
					rank++;
				}
			}
			myRank( rank );
		}

	}

	[DebuggerHidden]
	public static IEnumerator GetGuildTeamInfo( Action<OfficialPvpTeamdata> dst, OfficialPvpTeamdata team_data)
	{
		OfficialPvpTeamdata data = team_data;
		yield return CommonApi.GetGuildInfoStart( ( info, mem ) =>
		{
			data.team_name = info.name;
			data.leader_no = info.leader_no;
			data.member_num = mem.Length;
			// The leader's name is filled in only when a leader is set and there are members.
			// Otherwise leader_name keeps the value passed in.
			if ( info.leader_no > 0 && mem.Length > 0 )
			{
				GuildMemberInfo leader = Array.Find( mem, item => item.charactor_no == info.leader_no );
				data.leader_name = leader.name;
			}
		}, team_data.team_no, true );
		dst( data );
	}
}
