using System;
using System.Collections;
using UnityEngine;

public partial class CommonUtil
{
	/// <summary>
	/// Runs begin, then waits frame by frame until isDone answers true, begin's done callback has
	/// been called, or period seconds (real time) have passed; end runs after the wait either way.
	/// </summary>
	protected static IEnumerator WaitForPeriod(Action<Action> begin, Func<Action, bool> isDone, Action end, float period)
	{
		bool finished = false;
		Action done = () => finished = true;
		float limit = Time.realtimeSinceStartup + period;
		if (begin != null)
		{
			begin(done);
		}
		while (!finished && (isDone == null || !isDone(done)) && Time.realtimeSinceStartup < limit)
		{
			yield return null;
		}
		if (end != null)
		{
			end();
		}
	}
}
