/*
 * Declares FrameExtension, a coroutine that reports a ServerApiResult, and GetNeedGP, which
 * returns an int.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFrameExtensionManager
	{
		Coroutine FrameExtension(Action<ServerApiResult> dst);
		int GetNeedGP();
	}
}
