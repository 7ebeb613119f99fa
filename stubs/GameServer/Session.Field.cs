// Stands in for the game server's field, from the shipped field data (Assets/Resources/Data): a portal the character
// touches (within its reach in the field it stands in) sends it to the field the portal leads to, at the entrance the
// portal names (glo_FieldEntranceData; any other field change at the place it names, else at the field's first); the monsters of a
// field's rows (glo_FieldMonsterData) stand in the middle of their boxes while the character is in that field, each
// on a seat above the players' (while the character asks anything, where they and the other characters in the field
// stand is reported once a second; a question about a monster's seat is answered with the monster), and a skill the character uses hits the nearest one within reach: its HP falls, at none it
// falls dead; one that stands the hit hits back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The seat of a field's first monster (players sit on their character numbers, below it).</summary>
		private const int firstMobSeat = 900;
		/// <summary>How far from the character a skill reaches a monster, and what one hit takes off.</summary>
		private const float reach = 5f;
		private const int hitDamage = 30;

		private static readonly FieldPortalData portals = Table<FieldPortalData>("glo_FieldPortalData");
		private static readonly FieldMonsterData fieldMonsters = Table<FieldMonsterData>("glo_FieldMonsterData");
		private static readonly MonsterListData monsterList = Table<MonsterListData>("glo_MonsterListData");
		private static readonly FieldEntranceData entrances = Table<FieldEntranceData>("glo_FieldEntranceData");

		/// <summary>
		/// Where the field change that led to this connection placed the character (the map in takes it from the
		/// character; Session.Events.cs warps it there at the first position the client posts), else null.
		/// </summary>
		private Vector3? arrival;

		/// <summary>A field's entrance (glo_FieldEntranceData), else null.</summary>
		private static Vector3? Entrance(int field, int no)
		{
			FieldEntranceElement entrance = entrances.find(field, no);
			return entrance == null ? (Vector3?)null : new Vector3(entrance.position_x, entrance.position_y, entrance.position_z);
		}

		/// <summary>The other characters online in the character's field.</summary>
		private List<Accounts.Character> OthersInField()
		{
			return accounts.Online().FindAll(c => c != me && c.info.inFieldNo == me.info.inFieldNo);
		}

		/// <summary>A monster standing in the character's field.</summary>
		private class Mob
		{
			public SeatNo seat;
			public Monster monster;
			public Vector3 position;
			public int hp;
		}

		private readonly List<Mob> mobs = new List<Mob>();
		private DateTime nextMobReport;

		/// <summary>What a field request implies, after its reply.</summary>
		private void FieldPushes(object request)
		{
			Accounts.Character me = Me;
			switch (request)
			{
			case MobfieldInRequest _:
				mobs.Clear();
				foreach (FieldMonster row in fieldMonsters.GetMobsInField(me.info.inFieldNo ?? 0))
				{
					Monster monster = monsterList.find(row.monster_no);
					if (monster != null)
					{
						mobs.Add(new Mob { seat = firstMobSeat + mobs.Count, monster = monster, position = (row.respawn_begin + row.respawn_end) * 0.5f, hp = monster.status_mhp });
					}
				}
				break;
			case PortalTouchRequestPacket touch:
				Vector3 at = new Vector3(touch.x, touch.y, touch.z);
				FieldPortalElement portal = Array.Find(portals.elements, p => p.field_no == me.info.inFieldNo && Vector3.Distance(p.position, at) <= Math.Max(p.collided_dist, 1));
				if (portal != null)
				{
					me.destination = portal.to_field_no;
					me.arrival = Entrance(portal.to_field_no, portal.to_spwan_no);
					Send(new MobfieldChangeResponsePacket { mapNo = portal.to_field_no });
				}
				break;
			case SkillUseRequestPacket skill when !PvpHit(skill):
				Mob hit = null;
				foreach (Mob mob in mobs.FindAll(m => m.hp > 0 && Vector3.Distance(m.position, skill.position) <= reach))
				{
					hit = hit == null || Vector3.Distance(mob.position, skill.position) < Vector3.Distance(hit.position, skill.position) ? mob : hit;
				}
				if (hit != null)
				{
					hit.hp = Math.Max(hit.hp - hitDamage, 0);
					Send(new HitSkillResponsePacket { inHitSeatNumber = hit.seat, res_owner_seat_no = me.Seat, inDamage = hitDamage, inHitHpPercent = 100 * hit.hp / hit.monster.status_mhp, viewDamage = true });
					if (hit.hp > 0 && me.hits < fatalHits)
					{
						// It hits back: the character's life falls by a hit, at none it falls dead (Session.Pushes.cs).
						me.hits++;
						Send(new HitSkillResponsePacket { inHitSeatNumber = me.Seat, res_owner_seat_no = hit.seat, inDamage = 1, inHitHpPercent = HpPercent(me), viewDamage = true });
					}
				}
				break;
			}
			// Where the living monsters and the other characters in the field stand, at most once a second, while the character asks anything.
			if (DateTime.UtcNow >= nextMobReport)
			{
				nextMobReport = DateTime.UtcNow.AddSeconds(1);
				foreach (Mob mob in mobs.FindAll(m => m.hp > 0))
				{
					Send(new MovePosResponsePacket { inSeatNumber = mob.seat, pos = mob.position });
				}
				foreach (Accounts.Character other in OthersInField())
				{
					Send(new MovePosResponsePacket { inSeatNumber = other.Seat, pos = other.session.standing });
				}
			}
		}

		/// <summary>
		/// The monster on a seat the character asks about (a MobInfo reply in place of a character's, with where it
		/// stands: the client keeps a monster that long after its last report), else null.
		/// </summary>
		private object[] MobInfo(object request)
		{
			Mob mob = request is ChrInfoRequestPacket asked ? mobs.Find(m => m.seat == asked.inSeatNumber) : null;
			return mob == null ? null : new object[] { new MobInfoResponsePacket { inSeatNumber = mob.seat, inMonsterNumber = mob.monster.monster_no, hp_rate_100 = 100 * mob.hp / mob.monster.status_mhp, teamType = GameConstants.TeamType.MONSTER, moveSpeed = 1f, attackSpeed = 1f, castSpeed = 1f, level = 1 },
				new MovePosResponsePacket { inSeatNumber = mob.seat, pos = mob.position } };
		}
	}
}
