// Stands in for the game server's character growth: a character's status points and base status and their
// spending, its job experience and learned skills, job changes and reincarnations. A new character has five
// points to spend on a base status of five each, no job experience and no skill learned. A character made
// with the name "Vet" is a prepared veteran (one that has played): level 60, with job experience, ten status
// points, the reincarnation's quest cleared and its cost item in the bag.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The prepared veteran's name, level and job experience.</summary>
		private const string veteranName = "Vet";
		private const short veteranLevel = 60;
		private const int veteranJobExp = 5000;

		/// <summary>The quest a reincarnation needs cleared and its cost item (glo_ReincarnationTriggerData, REINCARNATION_COST_ITEM_NO).</summary>
		private const int reincarnationQuest = 3;
		private const int reincarnationItem = 2006;

		private class Growth
		{
			public short statPt = 5;
			public short str = 5, vit = 5, intel = 5, men = 5, dex = 5;
			public int jobExp;
			public int reincarnations;
			public readonly List<int> skills = new List<int>();
		}

		private static readonly ConditionalWeakTable<Accounts.Character, Growth> growths = new ConditionalWeakTable<Accounts.Character, Growth>();

		private static Growth GrowthOf(Accounts.Character character)
		{
			return growths.GetValue(character, c => new Growth());
		}

		private void AnswerGrowth(object request, object reply)
		{
			Accounts.Character me = Me;
			Growth growth = GrowthOf(me);
			switch (reply)
			{
			case ChrAddResponsePacket added:
				Accounts.Character made = accounts.Find(added.CharacterNo);
				if (made != null && made.Name == veteranName && added.CharacterNo != 0)
				{
					made.info.inLv = veteranLevel;
					GrowthOf(made).jobExp = veteranJobExp;
					GrowthOf(made).statPt = 10;
					made.clearedQuests.Add(reincarnationQuest);
					accounts.Give(made.Store(InventoryType.Bag.ToString()), reincarnationItem, 2);
				}
				break;
			case ChrStatResponsePacket stat:
				Describe(me, growth, stat);
				break;
			case ChrStatCalcResponsePacket calc:
				// The status the asked points would make, from the base as it is (nothing is spent).
				ChrStatCalcRequestPacket asked = (ChrStatCalcRequestPacket)request;
				calc.result_param = new ChrStatResponsePacket();
				Describe(me, growth, calc.result_param);
				calc.result_param.inBaseSTR += asked.in_STR;
				calc.result_param.inBaseVIT += asked.in_VIT;
				calc.result_param.inBaseINT += asked.in_INT;
				calc.result_param.inBaseMEN += asked.in_MEN;
				calc.result_param.inBaseDEX += asked.in_DEX;
				calc.result_param.inStatPt -= (short)(asked.in_STR + asked.in_VIT + asked.in_INT + asked.in_MEN + asked.in_DEX);
				break;
			case StatusApplyResponsepPacket applied:
				StatusApplyRequestPacket spend = (StatusApplyRequestPacket)request;
				short[] points = { spend.STR, spend.VIT, spend.INT, spend.MEN, spend.DEX };
				int sum = 0;
				foreach (short p in points)
				{
					sum += p;
				}
				bool can = Array.TrueForAll(points, p => p >= 0) && sum > 0 && sum <= growth.statPt;
				if (can)
				{
					growth.str += spend.STR;
					growth.vit += spend.VIT;
					growth.intel += spend.INT;
					growth.men += spend.MEN;
					growth.dex += spend.DEX;
					growth.statPt -= (short)sum;
				}
				// Not 0: applied (StatusMainWindow.ApplyStatus).
				applied.inResult = can ? 1 : 0;
				break;
			case LerningSkillLoadResponsePacket learned:
				learned.lerning_skill_skillitem = growth.skills.ConvertAll(s => (short)s).ToArray();
				learned.lerning_skill_skillitem_info = growth.skills.ConvertAll(s => new LerningSkillLoadResponsePacket.LerningSkillInfo { skillitem_no = s, enable = true }).ToArray();
				break;
			case LerningSkillLernResponsePacket learning:
				int skill = ((LerningSkillLernRequestPacket)request).skillitem_no;
				learning.result = growth.skills.Contains(skill) ? ServerApiResult.Error : ServerApiResult.Success;
				if (!growth.skills.Contains(skill))
				{
					growth.skills.Add(skill);
				}
				break;
			case JobChangeRespons changed:
				// A job change forgets the skills of the job left.
				me.info.inJobNo = (byte)((JobChangeRequest)request).job_id;
				growth.skills.Clear();
				break;
			case EquipListResponsePacket equipped:
				// Nothing worn: an empty slot for each equipment and avatar part the readers index (AvatarUtil.SetAvatarTask
				// after a job change or a reincarnation), when no one else told what is worn.
				equipped.inEquipItemList = equipped.inEquipItemList.Length > 0 ? equipped.inEquipItemList : new long[8];
				equipped.avatarItemList = equipped.avatarItemList.Length > 0 ? equipped.avatarItemList : new long[9];
				break;
			case ReinCarnationExecResponsePacket reborn:
				// A reincarnation starts the character again from level 1, paying its cost item.
				growth.reincarnations++;
				me.info.inLv = 1;
				List<InventoryListResponsePacket.Bag> bag = me.Store(InventoryType.Bag.ToString());
				int at = bag.FindIndex(b => b.itemNo == reincarnationItem);
				InventoryListResponsePacket.Bag paid;
				if (at >= 0)
				{
					Accounts.Take(bag, bag[at].itemUniqueNo, Math.Max(1, (int)((ReinCarnationExecRequestPacket)request).reinItemCount), out paid);
				}
				break;
			}
		}

		private static void Describe(Accounts.Character me, Growth growth, ChrStatResponsePacket stat)
		{
			stat.inHaveMoney = (int)me.money;
			stat.inJobNo = me.info.inJobNo;
			stat.inBaseLv = me.info.inLv;
			stat.inStatPt = growth.statPt;
			stat.inBaseSTR = growth.str;
			stat.inBaseVIT = growth.vit;
			stat.inBaseINT = growth.intel;
			stat.inBaseMEN = growth.men;
			stat.inBaseDEX = growth.dex;
			stat.inJobNowExp = growth.jobExp;
			stat.inReincarnationCount = growth.reincarnations;
		}
	}
}
