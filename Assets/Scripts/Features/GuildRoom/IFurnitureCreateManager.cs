using System;
using UnityEngine;

namespace GuildRoom
{
	/// <summary>Makes furniture; it is also the manager that holds the chosen category.</summary>
	public interface IFurnitureCreateManager : ISelectCategoryManager
	{
		Coroutine CreateStart(Action<ServerApiResult, TimeSpan> dst);
		int cost_gp { get; set; }
		int cost_key_id { get; set; }
		int furniture_category { get; set; }
		ISelectProductionSituationManager select_frame_manager { get; set; }
	}
}
