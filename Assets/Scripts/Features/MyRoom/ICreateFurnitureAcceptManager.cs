/*
 * Declares AcceptStart, which reports a ServerApiResult, and a settable frame_index.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface ICreateFurnitureAcceptManager
	{
		Coroutine AcceptStart(Action<ServerApiResult> dst);
		int frame_index { get; set; }
	}
}
