/*
 * Declares a coroutine that hands an array of FacilityRentalInfo entries to the given callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IFacilityFrameManager
	{
		Coroutine GetFacilityFrameInfo(Action<FacilityRentalInfo[]> dst);
	}
}
