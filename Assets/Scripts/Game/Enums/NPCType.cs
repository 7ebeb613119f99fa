/// <summary>
/// Kind of an NPC (NPCElement.npcType holds it as a number): the shops, the quest board, the town
/// transporter and the other NPCs that act on talk.
/// </summary>
public enum NPCType
{
	NPC_ITEMYASAN,
	NPC_BUGU,
	NPC_DOUGUYASAN,
	Questboard,
	TownTransporter,
	TowerAttack,
	NEST,
	SCRATCH_CHECK,
}
