/*
 * Team info source: a coroutine update that takes a callback, the team name and the member bars.
 */
using System;
using UnityEngine;

namespace PvPRanking
{
	public interface ITeamInfoAcquisition
	{
		Coroutine UpdateStart(System.Action dst);
		TeamMemberBar.BarMetaData[] member_list { get; }
		string name { get; }
	}
}
