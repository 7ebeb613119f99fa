/*
 * A settable rank and a RegisterRankStart coroutine whose callback receives a server API result.
 */
using System;
using UnityEngine;

namespace WvWRank
{
	public interface IRankRegisterManager
	{
		Coroutine RegisterRankStart(System.Action<ServerApiResult> dst);
		int rank { get; set; }
	}
}
