/// <summary>
/// Shared numeric values of the connection code.
/// </summary>
public static class ConstValue
{
	/// <summary>No error (also the zero the counters and timers start from).</summary>
	public const int SUCCESS = 0;
}
