/*
 * The player's own rank info, refreshed by a coroutine update that takes a callback.
 */
using System;
using UnityEngine;

namespace WvWRank
{
	public interface IMyRankInfoAcquisition
	{
		Coroutine UpdateStart(System.Action dst);
		MyRankInfo my_rank_info { get; }
	}
}
