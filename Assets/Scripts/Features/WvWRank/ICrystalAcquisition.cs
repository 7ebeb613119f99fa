/*
 * Crystal count, refreshed by a coroutine update that takes a callback.
 */
using System;
using UnityEngine;

namespace WvWRank
{
	public interface ICrystalAcquisition
	{
		Coroutine UpdateStart(System.Action dst);
		int crystal { get; }
	}
}
