/*
 * Declares a coroutine that hands a Facility array to the given callback.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface ICanRentalFacilityManager
	{
		Coroutine GetCanRentalFacility(Action<Facility[]> dst);
	}
}
