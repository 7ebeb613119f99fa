/*
 * Holds a player's level, experience, money, stats, weight and rank as plain fields, mostly filled
 * from a server status packet by SetStatus. The hp setter clamps every write to the range 0 to
 * maxHp, so maxHp has to be set before hp. The rank id changes only through SetWvWRankId, which
 * accepts ids known to the global rank data.
 */
using UnityEngine;

/// <summary>
/// プレイヤーステータス
/// </summary>
public class PlayerStatus
{
	public int charaNo;

	public byte featureNo;

	public int itemCapacity;

	public int money;

	public long experience;

	public long needExperience;

	public short level;

	public int jobExperience;

	public int needJobExperience;

	public short jobLevel;

	public short statusPoint;

	private int hp_;

	private int sp_;

	private int maxHp_;

	private int maxSp_;

	public short statusStr;

	public short statusInt;

	public short statusVit;

	public short statusMen;

	public short statusDex;

	public short statusMinAtk;

	public short statusMaxAtk;

	public short statusMinMAtk;

	public short statusMaxMAtk;

	public short statusAddDef;

	public short statusMulDef;

	public short statusAddMDef;

	public short statusMulMDef;

	public short statusHit;

	public byte atkElementNo;

	public byte defElementNo;

	public short correctStr;

	public short correctInt;

	public short correctVit;

	public short correctMen;

	public short correctDex;

	public int weight;

	public int maxWeight;

	public int reincarnationCount;

	private int wvw_rank_id;

	public int hp
	{
		get
		{
			return hp_;
		}
		set
		{
			// Clamps to 0..maxHp. With maxHp 100, writing 150 stores 100 and writing -5 stores 0.
			hp_ = value;
			hp_ = Mathf.Max(hp_, 0);
			hp_ = Mathf.Min(hp_, maxHp);
		}
	}

	public int sp
	{
		get
		{
			return sp_;
		}
		set
		{
			// Unlike hp, sp is stored as given, with no bound from maxSp.
			sp_ = value;
		}
	}

	public int maxHp
	{
		get
		{
			return maxHp_;
		}
		set
		{
			// Setting maxHp does not reclamp the current hp; only the next hp write uses the new
			// bound.
			maxHp_ = value;
		}
	}

	public int maxSp
	{
		get
		{
			return maxSp_;
		}
		set
		{
			maxSp_ = value;
		}
	}

	public int WvWRankId
	{
		get
		{
			return wvw_rank_id;
		}
	}

	public bool SetWvWRankId(int wvw_rank_id)
	{
		// An unknown id returns false and leaves the previous rank id unchanged.
		if (GlobalResources.GLOBAL_RESOURCES.wvwRankData.IsExist(wvw_rank_id))
		{
			this.wvw_rank_id = wvw_rank_id;
			return true;
		}
		return false;
	}

	public void SetStatus(ChrStatResponsePacket packet)
	{
		// charaNo and itemCapacity are not in the packet and keep their earlier values.
		featureNo = packet.inJobNo;
		experience = packet.inNowExp;
		money = packet.inHaveMoney;
		needExperience = packet.inNeedExp;
		jobExperience = packet.inJobNowExp;
		level = packet.inBaseLv;
		needJobExperience = packet.inJobNeedExp;
		jobLevel = packet.inJobLv;
		statusPoint = packet.inStatPt;
		// maxHp is updated first, so the clamp of hp uses the new maxHp.
		maxHp = packet.inMaxHP;
		hp = packet.inHP;
		// sp may be set before maxSp because sp has no clamp.
		sp = packet.inSP;
		maxSp = packet.inMaxSP;
		statusStr = packet.inBaseSTR;
		statusInt = packet.inBaseINT;
		statusVit = packet.inBaseVIT;
		statusMen = packet.inBaseMEN;
		statusDex = packet.inBaseDEX;
		statusMinAtk = packet.inMinATK;
		statusMaxAtk = packet.inMaxATK;
		statusMinMAtk = packet.inMinMATK;
		statusMaxMAtk = packet.inMaxMATK;
		statusAddDef = packet.inAddPhysicDEF;
		statusMulDef = packet.inMultiplePhysicDEF;
		statusAddMDef = packet.inAddMagicDEF;
		statusMulMDef = packet.inMultipleMagicDEF;
		statusHit = packet.inHIT;
		atkElementNo = packet.inATKAttributeNo;
		defElementNo = packet.inDEFAttributeNo;
		correctStr = packet.inRevisionSTR;
		correctInt = packet.inRevisionINT;
		correctVit = packet.inRevisionVIT;
		correctMen = packet.inRevisionMEN;
		correctDex = packet.inRevisionDEX;
		weight = packet.inNowWeight;
		maxWeight = packet.inMaxWeight;
		reincarnationCount = packet.inReincarnationCount;
		// The result is ignored, so an unknown rank id in the packet keeps the old rank.
		SetWvWRankId(packet.RankId);
	}
}
