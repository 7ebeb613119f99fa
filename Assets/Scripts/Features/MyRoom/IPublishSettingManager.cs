/*
 * Declares UpdateStart and two coroutines that report a ServerApiResult, one of which takes an int
 * person. It also declares a settable absence flag and a read-only maxPerson.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public interface IPublishSettingManager
	{
		Coroutine ReflectionAbsenceStart(Action<ServerApiResult> dst);
		Coroutine ReflectionProfileStart(Action<ServerApiResult> dst,int person);
		Coroutine UpdateStart(Action dst);
		bool entry_in_absence { get; set; }
		int maxPerson { get; }
	}
}
