public partial class CommonUtil
{
	/// <summary>
	/// Error text of a web request that timed out with no error of its own; it contains "timed out"
	/// so CommonUtilBase.HasTimeoutError tells it apart.
	/// </summary>
	public const string timeout_error_text = "Request timed out";

	/// <summary>Error text of a web request that failed with no error of its own and no timeout.</summary>
	public const string network_unstable_error_text = "Network unstable";
}
