/*
 * Declares Take, a coroutine with a completion callback, and a settable production situation
 * selection.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFurnitureTakeManager
	{
		Coroutine Take(Action dst);
		ISelectProductionSituationManager select_frame_manager { get; set; }
	}
}
