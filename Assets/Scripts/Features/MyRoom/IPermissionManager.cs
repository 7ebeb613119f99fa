/*
 * Declares PermissionSettingStart, which reports a ServerApiResult, and settable int arrays of
 * approved and not approved characters.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IPermissionManager
	{
		UnityEngine.Coroutine PermissionSettingStart(System.Action<ServerApiResult> dst);
		int[] approved_characters { get; set; }
		int[] not_approved_characters { get; set; }
	}
}
