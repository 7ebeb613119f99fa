/// <summary>
/// What a guild message tells the members (GuildPacket.GuildMessagePost sends its number).
/// </summary>
public enum GuildMessageType
{
}
