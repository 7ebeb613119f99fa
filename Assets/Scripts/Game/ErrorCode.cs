/// <summary>
/// Codes shown in the official-site error dialog for failures of the web requests of CommonUtil
/// (numbered after InitGameSystem.InitErrorCode, whose codes end at 60).
/// </summary>
public enum ErrorCode
{
	TIMEOUT_ERROR = 70,
	POPLAR_UNKNOWN_ERROR = 71,
}
