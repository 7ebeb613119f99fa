/// <summary>Event of a PvP battle that is reported to the server log.</summary>
public enum PvpLogEventTrigger
{
}
