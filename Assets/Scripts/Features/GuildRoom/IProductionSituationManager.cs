/*
 * Declares GetSituation, which looks up a ProductionSituation by int frame index, a refresh
 * coroutine with a completion callback, and the array of situations.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IProductionSituationManager
	{
		ProductionSituation GetSituation( int frame_index );
		Coroutine UpdateProductionSituation( System.Action dst );
		ProductionSituation[] situations { get; }
	}
}
