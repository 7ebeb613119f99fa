/// <summary>Event that advances achievements.</summary>
public enum AchieveEvent
{
	NPC_COMM = 0,
}
