using System;

/// <summary>
/// Per reply type, the handler that the event components call when that reply arrives. One static
/// slot per type: assigning it replaces the previous handler.
/// </summary>
public static class APIResponse<T> where T : ResponsePacket
{
	public static Action<T> complete_callback;
}
