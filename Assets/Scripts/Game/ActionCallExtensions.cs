using System;

/// <summary>
/// dst.Call(...): hands the value to a callback that callers may leave null (then nothing happens).
/// </summary>
public static class ActionCallExtensions
{
	public static void Call<T>(this Action<T> action, T arg)
	{
		if (action != null)
		{
			action(arg);
		}
	}

	public static void Call<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
	{
		if (action != null)
		{
			action(arg1, arg2);
		}
	}
}
