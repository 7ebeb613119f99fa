using UnityEngine;

/// <summary>
/// What the player does on the field, sent without waiting for a reply (PacketRequestProxy makes them).
/// </summary>

/// <summary>Hit of the player's skill on a target.</summary>
[Packet(PacketType.ATTACK_SKILL_REQ)]
public class AttackSkillRequestPacket : RequestPacket
{
	public int skill_no;
	public int hitAreaNo;
	public SeatNo seatId;
	public float length;
	public Vector3 hit_pos;
	public Vector3 col_angle;
	public int partNumber;

	public AttackSkillRequestPacket()
	{
	}

	public AttackSkillRequestPacket(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
	{
		this.skill_no = skill_no;
		this.hitAreaNo = hitAreaNo;
		this.seatId = seatId;
		this.length = length;
		this.hit_pos = hit_pos;
		this.col_angle = col_angle;
		this.partNumber = partNumber;
	}
}

/// <summary>Hit of an attacker's skill on the player.</summary>
[Packet(PacketType.DEFENSE_SKILL_REQ)]
public class DefenseSkillRequestPacket : RequestPacket
{
	public int skill_no;
	public int hitAreaNo;
	public SeatNo seatId;
	public float length;
	public Vector3 hit_pos;
	public Vector3 col_angle;

	public DefenseSkillRequestPacket()
	{
	}

	public DefenseSkillRequestPacket(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle)
	{
		this.skill_no = skill_no;
		this.hitAreaNo = hitAreaNo;
		this.seatId = seatId;
		this.length = length;
		this.hit_pos = hit_pos;
		this.col_angle = col_angle;
	}
}

/// <summary>Hit of a summoned mob's skill on a target.</summary>
[Packet(PacketType.ATTACK_SUMMON_MOB_REQ)]
public class AttackSummonMobRequestPacket : RequestPacket
{
	public int skill_no;
	public int hitAreaNo;
	public SeatNo attackerSeatNumber;
	public SeatNo defenderSeatNumber;
	public float length;
	public Vector3 hit_pos;
	public Vector3 col_angle;
	public int partNumber;

	public AttackSummonMobRequestPacket()
	{
	}

	public AttackSummonMobRequestPacket(int skill_no, int hitAreaNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
	{
		this.skill_no = skill_no;
		this.hitAreaNo = hitAreaNo;
		this.attackerSeatNumber = attackerSeatNumber;
		this.defenderSeatNumber = defenderSeatNumber;
		this.length = length;
		this.hit_pos = hit_pos;
		this.col_angle = col_angle;
		this.partNumber = partNumber;
	}
}

/// <summary>Hit of an attacker's skill on a summoned mob.</summary>
[Packet(PacketType.DEFENSE_SUMMON_MOB_REQ)]
public class DefenseSummonMobRequestPacket : RequestPacket
{
	public int skill_no;
	public int hitAreaNo;
	public SeatNo attackerSeatNumber;
	public SeatNo defenderSeatNumber;
	public float length;
	public Vector3 hit_pos;
	public Vector3 col_angle;

	public DefenseSummonMobRequestPacket()
	{
	}

	public DefenseSummonMobRequestPacket(int skill_no, int hitAreaNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle)
	{
		this.skill_no = skill_no;
		this.hitAreaNo = hitAreaNo;
		this.attackerSeatNumber = attackerSeatNumber;
		this.defenderSeatNumber = defenderSeatNumber;
		this.length = length;
		this.hit_pos = hit_pos;
		this.col_angle = col_angle;
	}
}

/// <summary>The player's position and facing.</summary>
[Packet(PacketType.POST_POSITION_REQ)]
public class PostPositionRequestPacket : RequestPacket
{
	public Vector3 position;
	public Vector3 rotation;

	public PostPositionRequestPacket()
	{
	}

	public PostPositionRequestPacket(Vector3 position, Vector3 rotation)
	{
		this.position = position;
		this.rotation = rotation;
	}
}

/// <summary>A jump: inertia on the two axes and where it starts.</summary>
[Packet(PacketType.JUMP_REQ)]
public class JumpRequestPacket : RequestPacket
{
	public float inputH;
	public float inputV;
	public Vector3 position;

	public JumpRequestPacket()
	{
	}

	public JumpRequestPacket(float inputH, float inputV, Vector3 position)
	{
		this.inputH = inputH;
		this.inputV = inputV;
		this.position = position;
	}
}

/// <summary>A roll: its facing and where it starts.</summary>
[Packet(PacketType.ROLLING_REQ)]
public class RollingRequestPacket : RequestPacket
{
	public Vector3 rotation;
	public Vector3 position;

	public RollingRequestPacket()
	{
	}

	public RollingRequestPacket(Vector3 rotation, Vector3 position)
	{
		this.rotation = rotation;
		this.position = position;
	}
}

/// <summary>A skill use: the skill, its target point, the user's position and whether a target was picked on the ground.
/// The wire type tells a moving skill, a cast, a weapon cast and an invoke apart.</summary>
public abstract class SkillUseRequestPacket : RequestPacket
{
	public int skillNo;
	public Vector3 target;
	public Vector3 position;
	public bool tgtPosSelected;

	protected SkillUseRequestPacket()
	{
	}

	protected SkillUseRequestPacket(int skillNo, Vector3 target, Vector3 position, bool tgtPosSelected)
	{
		this.skillNo = skillNo;
		this.target = target;
		this.position = position;
		this.tgtPosSelected = tgtPosSelected;
	}
}

[Packet(PacketType.ADJUST_MOVE_REQ)]
public class AdjustMoveRequestPacket : SkillUseRequestPacket
{
	public AdjustMoveRequestPacket()
	{
	}

	public AdjustMoveRequestPacket(int skillNo, Vector3 target, Vector3 position, bool tgtPosSelected) : base(skillNo, target, position, tgtPosSelected)
	{
	}
}

[Packet(PacketType.CAST_SPELL_REQ)]
public class CastSpellRequestPacket : SkillUseRequestPacket
{
	public CastSpellRequestPacket()
	{
	}

	public CastSpellRequestPacket(int skillNo, Vector3 target, Vector3 position, bool tgtPosSelected) : base(skillNo, target, position, tgtPosSelected)
	{
	}
}

[Packet(PacketType.CAST_SPELL_IN_WEAPON_REQ)]
public class CastSpellInWeaponRequestPacket : SkillUseRequestPacket
{
	public CastSpellInWeaponRequestPacket()
	{
	}

	public CastSpellInWeaponRequestPacket(int skillNo, Vector3 target, Vector3 position, bool tgtPosSelected) : base(skillNo, target, position, tgtPosSelected)
	{
	}
}

/// <summary>A skill invoked while boarding, with the direction the user faces.</summary>
[Packet(PacketType.INVOKE_SKILL_REQ)]
public class InvokeSkillRequestPacket : SkillUseRequestPacket
{
	public Vector3 direction;

	public InvokeSkillRequestPacket()
	{
	}

	public InvokeSkillRequestPacket(int skillNo, Vector3 target, Vector3 position, bool tgtPosSelected, Vector3 direction) : base(skillNo, target, position, tgtPosSelected)
	{
		this.direction = direction;
	}
}

/// <summary>The player's automatic play state.</summary>
[Packet(PacketType.AUTO_STATE_REQ)]
public class AutoStateRequestPacket : RequestPacket
{
	public byte state;

	public AutoStateRequestPacket()
	{
	}

	public AutoStateRequestPacket(byte state)
	{
		this.state = state;
	}
}

/// <summary>Asks for the world gateway list.</summary>
[Packet(PacketType.HYBRID_GW_LIST_REQ, typeof(HybridGwListResponsePacket))]
public class HybridGwListRequestPacket : RequestPacket
{
	public HybridGwListRequestPacket()
	{
	}
}

[Packet(PacketType.HYBRID_GW_LIST_RES)]
public class HybridGwListResponsePacket : ResponsePacket
{
}
