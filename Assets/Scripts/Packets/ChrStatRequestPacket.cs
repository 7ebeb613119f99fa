/*
 * Asks for the character's full stat sheet with an empty body. The reply lists money, experience,
 * levels, base and revised stats, attack and defense ranges, HP, SP, weight and rank. Each of the
 * eight attack and defense values has a bool field_change_ flag beside it. Attack, defense, magic
 * attack, magic defense and hit also have IsLevelSync flags. The System import is needed for
 * TimeSpan, which holds inAdventureHealTime.
 */
using System;

[Packet(PacketType.CHR_STAT_REQ, typeof(ChrStatResponsePacket))]
public class ChrStatRequestPacket : RequestPacket
{
	public ChrStatRequestPacket()
	{
	}
}

[Packet(PacketType.PACKET_TYPE_CHRSTAT)]
public class ChrStatResponsePacket : ResponsePacket
{
	public int inHaveMoney;
	public int inJobNowExp;
	public byte inJobNo;
	public short inBaseLv;
	public int inAdventurePoint;
	public TimeSpan inAdventureHealTime;
	public short inStatPt;
	public short inBaseSTR;
	public short inBaseVIT;
	public short inBaseINT;
	public short inBaseMEN;
	public short inBaseDEX;
	public short inMinATK;
	public bool field_change_min_physics_atk;
	public bool IsLevelSyncAtk;
	public short inMaxATK;
	public bool field_change_max_physics_atk;
	public short inAddPhysicDEF;
	public bool field_change_add_physics_def;
	public bool IsLevelSyncDef;
	public short inMultiplePhysicDEF;
	public bool field_change_mul_physics_def;
	public short inMinMATK;
	public bool field_change_min_magic_atk;
	public bool IsLevelSyncMatk;
	public short inMaxMATK;
	public bool field_change_max_magic_atk;
	public short inAddMagicDEF;
	public bool field_change_add_magic_def;
	public bool IsLevelSyncMdef;
	public short inMultipleMagicDEF;
	public bool field_change_mul_magic_def;
	public short inHIT;
	public bool IsLevelSyncHit;
	public int inHP;
	public int inMaxHP;
	/// <summary>
	/// This one is an int, unlike the bool field_change_ flags beside attack and defense, so it
	/// holds a number rather than on or off; the same goes for field_change_max_sp.
	/// </summary>
	public int field_change_max_hp;
	public int inSP;
	public int inMaxSP;
	public int field_change_max_sp;
	/// <summary>
	/// Base experience uses long, while job experience (inJobNowExp, inJobNeedExp) fits in an int.
	/// </summary>
	public long inNeedExp;
	public long inNowExp;
	public long Inspection;
	public bool InspectionDisplay;
	public int InspectionRank;
	public int InspectionRankRate;
	public short inRevisionSTR;
	public short inRevisionINT;
	public short inRevisionVIT;
	public short inRevisionMEN;
	public short inRevisionDEX;
	public int inReincarnationCount;
	public int inMaxWeight;
	public string inGuildName;
	public int inJobNeedExp;
	public short inJobLv;
	public byte inATKAttributeNo;
	public byte inDEFAttributeNo;
	public int inNowWeight;
	public int RankId;

	public ChrStatResponsePacket()
	{
	}
}
