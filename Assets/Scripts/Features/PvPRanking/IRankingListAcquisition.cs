/*
 * Ranking list source: a display name, a coroutine update that takes a callback, the player's own
 * bar and the list bars.
 */
using System;
using UnityEngine;

namespace PvPRanking
{
	public interface IRankingListAcquisition
	{
		string GetDisplayName();
		UnityEngine.Coroutine UpdateRankingListStart(System.Action dst);
		RankingBar.BarMetaData my_ranking { get; }
		RankingBar.BarMetaData[] ranking_list { get; }
	}
}
