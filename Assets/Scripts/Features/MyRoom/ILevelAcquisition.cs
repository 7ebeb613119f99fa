/*
 * Declares UpdateStart with a completion callback and a read-only int level.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface ILevelAcquisition
	{
		UnityEngine.Coroutine UpdateStart(System.Action dst);
		int level { get; }
	}
}
