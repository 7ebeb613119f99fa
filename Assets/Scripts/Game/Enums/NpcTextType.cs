/// <summary>How an NPC speaks (NPCElement.textType): its plain text, a text that changes with the number of talks, or a remark aside.</summary>
public enum NpcTextType
{
	Normal,
	TalkCount,
	SideTalk,
}
