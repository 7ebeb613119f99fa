/// <summary>Adjustments the server applies to one skill's speeds (from equipment and buffs).</summary>
public struct SkillAdjustStatus
{
	public int skillitem_no;
	/// <summary>Added to the player's charge speed while charging this skill.</summary>
	public float chargeSpeed;
	public float attackSpeed;
	public float castSpeed;
	public float coolSpeed;
}
