/*
 * Builds one instance per hit group and ends it at the first Update. Create copies its arguments
 * straight into the public fields, but the net, field-player and effect managers it receives are
 * not stored. Update checks IsDestroyed and then calls Dispose, so the manager passed to it is not
 * read. Dispose only raises the flag, which the caller checks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hit areas of one hit group of a skill (CommonApi.GenerateSkillAttackCollisions), kept by an
/// AttackCollisionManager until destroyed. hitHistry lists who was hit and when (GetLastDamagedTarget).
/// The rows name no lifetime that callers read, so a group ends at its first Update.
/// </summary>
public class AttackCollisionGroupInstance
{
	/// <summary>
	/// One entry of hitHistry: the player that was hit and the time of that hit.
	/// </summary>
	public class HitInfo
	{
		public FieldPlayerController player;
		public float hitLastTime;
	}

	public List<HitInfo> hitHistry = new List<HitInfo>();
	public int trapId;
	public SkillElement skill;
	public AttackCollisionGroupElement[] groupElements;
	public AttackCollisionElement[] collisions;
	public float invokeStartTime;
	public GameConstants.TeamType ownerTeamType;
	public SeatNo ownerSeatId;
	public FieldPlayer owner;
	public FieldPlayer targetPlayer;
	public Vector3 selectedPosition;
	public bool tgtPosSelected;
	public float speed;
	public Vector3? startOwnerPos;
	public Vector3? startOwnerAngles;
	public SkillAdjustStatus? skillAdjust;
	public Vector3? direction;

	/// <summary>
	/// Set only by Dispose and never cleared, so once it is true, Update returns at once.
	/// </summary>
	public bool IsDestroyed { get; private set; }

	/// <summary>
	/// Each stored field takes the argument of the same meaning, so the order of the parameters
	/// must match.
	/// </summary>
	public static AttackCollisionGroupInstance Create(int trap_id, SkillElement skill, AttackCollisionGroupElement[] atkColGrp, AttackCollisionElement[] atkCol,
		float invokeStartTime, GameConstants.TeamType owner_teamType, SeatNo owner_seatId, FieldPlayer owner_opt, FieldPlayer targetPlayer,
		Vector3 selectedPosition, bool tgtPosSelected, NetManager netManager, FieldPlayerManager fieldPlayerManager, EffectManager effectManager,
		float speed, Vector3? startOwnerPos, Vector3? startOwnerAngles, SkillAdjustStatus? skill_adjust, Vector3? Direction)
	{
		AttackCollisionGroupInstance inst = new AttackCollisionGroupInstance();
		inst.trapId = trap_id;
		inst.skill = skill;
		inst.groupElements = atkColGrp;
		inst.collisions = atkCol;
		inst.invokeStartTime = invokeStartTime;
		inst.ownerTeamType = owner_teamType;
		inst.ownerSeatId = owner_seatId;
		inst.owner = owner_opt;
		inst.targetPlayer = targetPlayer;
		inst.selectedPosition = selectedPosition;
		inst.tgtPosSelected = tgtPosSelected;
		inst.speed = speed;
		inst.startOwnerPos = startOwnerPos;
		inst.startOwnerAngles = startOwnerAngles;
		inst.skillAdjust = skill_adjust;
		inst.direction = Direction;
		return inst;
	}

	/// <summary>
	/// The first call disposes the group and later calls do nothing, so calling it again on the
	/// same frame or after has no further effect.
	/// </summary>
	public void Update(AttackCollisionManager mane)
	{
		if (IsDestroyed)
		{
			return;
		}
		Dispose();
	}

	/// <summary>
	/// Only raises the flag: hitHistry, the element arrays and the references to players stay as
	/// they were.
	/// </summary>
	public void Dispose()
	{
		IsDestroyed = true;
	}
}
