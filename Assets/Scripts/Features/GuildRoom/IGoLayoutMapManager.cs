/*
 * Declares GoLayoutMap, a void call that reports a ServerApiResult through its callback.
 */
using System;

namespace GuildRoom
{
	public interface IGoLayoutMapManager
	{
		void GoLayoutMap( System.Action<ServerApiResult> dst );
	}
}
