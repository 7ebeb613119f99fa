/*
 * Declares Rental, a coroutine that reports a ServerApiResult, and its inputs day, frame_index, id
 * and is_new_rental. Of these, frame_index and is_new_rental can only be written.
 */
using System;
using UnityEngine;

namespace GuildRoom
{
	public interface IRentalManager
	{
		Coroutine Rental( System.Action<ServerApiResult> dst );
		int day { get; set; }
		int frame_index { set; }
		int id { get; set; }
		bool is_new_rental { set; }
	}
}
