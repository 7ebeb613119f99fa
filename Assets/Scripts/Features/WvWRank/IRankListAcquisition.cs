/*
 * Rank bars, refreshed by a coroutine update that takes a callback.
 */
using System;
using UnityEngine;

namespace WvWRank
{
	public interface IRankListAcquisition
	{
		Coroutine UpdateStart(System.Action dst);
		RankBar.BarMetaData[] ranks { get; }
	}
}
