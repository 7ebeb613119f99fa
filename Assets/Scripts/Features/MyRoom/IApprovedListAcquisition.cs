/*
 * Declares UpdateStart with a completion callback, plus the approved entries and the candidate
 * permission entries.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IApprovedListAcquisition
	{
		Coroutine UpdateStart(Action dst);
		PermissionBar.BarMetaData[] approved_characters { get; }
		PermissionBar.BarMetaData[] candidates { get; }
	}
}
