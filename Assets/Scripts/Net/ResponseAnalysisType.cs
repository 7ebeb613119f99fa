/// <summary>
/// How far the socket layer has got with the reply to a request: None while waiting, Set when a
/// reply has been matched, SetGox when the wait is cut off (socket closed), Trap for a reply that
/// was picked out of the pushed packets.
/// </summary>
public enum ResponseAnalysisType
{
	None = 0,
	Set,
	SetGox,
	Trap,
}
