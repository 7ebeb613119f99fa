/*
 * Declares UpdateMaterialInfo with a completion callback, and a read-only MaterialInfo.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IMaterialIteamManager
	{
		Coroutine UpdateMaterialInfo( System.Action dst );
		MaterialInfo material_info { get; }
	}
}
