using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFurnitureCreateManager
	{
		Coroutine CreateStart(Action<ServerApiResult, TimeSpan> dst);
		int cost_gp { get; set; }
		int cost_key_id { get; set; }
		int furniture_category { get; set; }
		ISelectProductionSituationManager select_frame_manager { get; set; }
	}
}
