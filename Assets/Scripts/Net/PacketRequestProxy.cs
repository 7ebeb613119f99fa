/*
 * Turns the loose values of the player's field actions into request packet objects, packing each
 * float triple into a Vector3 in x, y, z order and keeping the argument order of the packet
 * constructors. The Request* builders only construct a packet and leave sending to the caller.
 * RequestHybridGwList alone sends, through NetManager's exchange, and returns its coroutine.
 */
using System;
using UnityEngine;

/// <summary>
/// Makes the request packets of the player's field actions from the values NetManager's Send* methods take.
/// </summary>
public class PacketRequestProxy
{
	/// <summary>
	/// One shared proxy, made when the class is first used and handed out by inst.
	/// </summary>
	private static readonly PacketRequestProxy instance = new PacketRequestProxy();

	public static PacketRequestProxy inst
	{
		get { return instance; }
	}

	public RequestPacket RequestAttackSkill(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
	{
		return new AttackSkillRequestPacket(skill_no, hitAreaNo, seatId, length, hit_pos, col_angle, partNumber);
	}

	public RequestPacket RequestDefenseSkill(int skill_no, int hitAreaNo, SeatNo seatId, float length, Vector3 hit_pos, Vector3 col_angle)
	{
		// Takes the same values as RequestAttackSkill except partNumber, which the defense packet
		// does not take.
		return new DefenseSkillRequestPacket(skill_no, hitAreaNo, seatId, length, hit_pos, col_angle);
	}

	public RequestPacket RequestAttackSummonMob(int skill_no, int hitAreaNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle, int partNumber)
	{
		// Both seats are passed on in the same order they arrive: attacker seat, then defender
		// seat.
		return new AttackSummonMobRequestPacket(skill_no, hitAreaNo, attackerSeatNumber, defenderSeatNumber, length, hit_pos, col_angle, partNumber);
	}

	public RequestPacket RequestDefenseSummonMob(int skill_no, int hitAreaNo, SeatNo attackerSeatNumber, SeatNo defenderSeatNumber, float length, Vector3 hit_pos, Vector3 col_angle)
	{
		// Takes the same values as RequestAttackSummonMob without partNumber.
		return new DefenseSummonMobRequestPacket(skill_no, hitAreaNo, attackerSeatNumber, defenderSeatNumber, length, hit_pos, col_angle);
	}

	public RequestPacket RequestPostPosition(float x, float y, float z, float rotX, float rotY, float rotZ)
	{
		// Position goes first and rotation second: (1, 2, 3, 0, 90, 0) gives position (1, 2, 3)
		// and rotation (0, 90, 0).
		return new PostPositionRequestPacket(new Vector3(x, y, z), new Vector3(rotX, rotY, rotZ));
	}

	public RequestPacket RequestJump(float inputH, float inputV, float x, float y, float z)
	{
		// The two input axes pass through as they are; only the position is packed, so (0.5, -1,
		// 1, 2, 3) gives inputs 0.5 and -1 with position (1, 2, 3).
		return new JumpRequestPacket(inputH, inputV, new Vector3(x, y, z));
	}

	public RequestPacket RequestRolling(float rotationX, float rotationY, float rotationZ, float x, float y, float z)
	{
		// Unlike RequestPostPosition, the rotation comes before the position, both in the
		// arguments and in the packet.
		return new RollingRequestPacket(new Vector3(rotationX, rotationY, rotationZ), new Vector3(x, y, z));
	}

	/// <summary>
	/// The target point comes first, then the player's own position, and tgtPosSelected passes
	/// through unchanged; RequestCastSpell and RequestCastSpellInWeapon use the same layout.
	/// </summary>
	public RequestPacket RequestAdjustMove(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected)
	{
		return new AdjustMoveRequestPacket(skillNo, new Vector3(targetX, targetY, targetZ), new Vector3(x, y, z), tgtPosSelected);
	}

	public RequestPacket RequestCastSpell(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected)
	{
		return new CastSpellRequestPacket(skillNo, new Vector3(targetX, targetY, targetZ), new Vector3(x, y, z), tgtPosSelected);
	}

	public RequestPacket RequestCastSpellInWeapon(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected)
	{
		return new CastSpellInWeaponRequestPacket(skillNo, new Vector3(targetX, targetY, targetZ), new Vector3(x, y, z), tgtPosSelected);
	}

	public RequestPacket RequestInvokeSkill(int skillNo, float targetX, float targetY, float targetZ, float x, float y, float z, bool tgtPosSelected, float dirX, float dirY, float dirZ)
	{
		// The direction triple becomes a last Vector3, after tgtPosSelected.
		return new InvokeSkillRequestPacket(skillNo, new Vector3(targetX, targetY, targetZ), new Vector3(x, y, z), tgtPosSelected, new Vector3(dirX, dirY, dirZ));
	}

	public RequestPacket RequestAutoState(byte state)
	{
		return new AutoStateRequestPacket(state);
	}

	/// <summary>
	/// Asks the server for the world gateway list; dst gets the reply.
	/// </summary>
	public Coroutine RequestHybridGwList(Action<HybridGwListResponsePacket> dst)
	{
		// A new request object is made on each call, so two calls share no wait state; yielding on
		// the returned coroutine waits for dst.
		return NetManager.inst.ExchangePacket<HybridGwListResponsePacket>(dst, new HybridGwListRequestPacket());
	}
}
