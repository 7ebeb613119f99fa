using System;

public partial class CommonApi
{
	/// <summary>Hands a reply's result code to the caller's callback, when there is one.</summary>
	private static void result(Action<ServerApiResult> dst, ServerApiResult value)
	{
		if (dst != null)
		{
			dst(value);
		}
	}
}
