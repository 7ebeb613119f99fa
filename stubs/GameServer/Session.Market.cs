// Stands in for the game server's achievements, books, quests and market: what a character has reached is judged
// from what the stand-in keeps of it (level, money, friends, cleared quests) against the shipped achievement table,
// and a reward is given once; the monster book holds the monsters whose drops the character has; quests are taken
// on and reported as the shipped quest table describes them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>What a character has done here beyond Accounts: achievements whose reward it took, quests it took on.</summary>
		private class Deeds
		{
			public readonly HashSet<int> gained = new HashSet<int>();
			public readonly List<int> accepted = new List<int>();
		}

		private static readonly ConditionalWeakTable<Accounts.Character, Deeds> deeds = new ConditionalWeakTable<Accounts.Character, Deeds>();
		private static readonly AchievementData achievements = Table<AchievementData>("glo_Achievement");
		private static readonly MonsterCollectsData bookMonsters = Table<MonsterCollectsData>("glo_MonsterCollectsData");
		private static readonly MonsterDropTable drops = Table<MonsterDropTable>("glo_MonsterDropTable");
		private static readonly QuestData quests = Table<QuestData>("glo_QuestData");
		/// <summary>The street stall's goods, of every character (kept while the server runs).</summary>
		private static readonly List<AuctionDisplayInfo> stall = new List<AuctionDisplayInfo>();
		/// <summary>The items on the stall as the sellers' bags held them (their details).</summary>
		private static readonly List<InventoryListResponsePacket.Bag> stallGoods = new List<InventoryListResponsePacket.Bag>();

		/// <summary>A table of the shipped master data (Assets/Resources/Data), empty when it is missing.</summary>
		internal static T Table<T>(string name) where T : IMasterTable, new()
		{
			T table = new T();
			string file = Path.Combine(Path.GetDirectoryName(LocalWebServer.FindServerFolder()), "Data", name + ".bytes");
			if (File.Exists(file))
			{
				byte[] bytes = File.ReadAllBytes(file);
				table.create(bytes, bytes.Length);
			}
			return table;
		}

		private void AnswerMarket(object request, object reply)
		{
			Accounts.Character me = Me;
			Deeds mine = deeds.GetOrCreateValue(me);
			switch (reply)
			{
			case CommandPacket command when command.command == "quest.accept":
				int questNo = int.Parse(((CommandRequestPacket)request).args_str.Split(' ')[0], CultureInfo.InvariantCulture);
				command.all_args = success + " " + (int)Accept(me, mine, questNo);
				break;
			case QuestAcceptListResponse accepts:
				accepts.infoS = mine.accepted.ConvertAll(q => new QuestAcceptInfo { quest_id = q }).ToArray();
				break;
			case QuestClearListResponse clears:
				clears.infoS = new List<int>(me.clearedQuests).ConvertAll(q => new QuestClearInfo { quest_id = q, crear_flag = 1 }).ToArray();
				break;
			case QuestFinishResponse finished:
				// Reported: the quest taken on takes the items it asks for out of the pieces the request names (one a
				// target, QuestUtil.CreateFinishItemUniqueID) and gives its reward to the bag (the command module keeps it
				// cleared); a piece missing or short of them refuses it, the quest kept taken and not cleared.
				QuestFinishRequest report = (QuestFinishRequest)request;
				QuestElement quest = quests.find(report.questId);
				if (quest != null && mine.accepted.Contains(quest.quest_id))
				{
					QuestTargetInfo[] targets = { quest.targetItem1, quest.targetItem2, quest.targetItem3 };
					long[] pieces = report.values ?? new long[0];
					Predicate<int> held = i => targets[i].id == 0 || i < pieces.Length && Bag(me).Exists(b => b.itemUniqueNo == pieces[i] && b.itemNo == targets[i].id && b.itemCount >= targets[i].num && !b.locked);
					if (!(held(0) && held(1) && held(2)))
					{
						finished.result = ServerApiResult.Error;
						me.clearedQuests.Remove(quest.quest_id);
						break;
					}
					for (int i = 0; i < targets.Length; i++)
					{
						if (targets[i].id != 0)
						{
							Accounts.Take(Bag(me), pieces[i], targets[i].num, out InventoryListResponsePacket.Bag _);
						}
					}
					mine.accepted.Remove(quest.quest_id);
					accounts.Give(Bag(me), quest.rewardItem1.id, quest.rewardItem1.num);
				}
				break;
			case AuctionUploadRespons uploaded:
				// Goods put on the stall leave the bag.
				AuctionUploadRequest upload = (AuctionUploadRequest)request;
				InventoryListResponsePacket.Bag goods = default(InventoryListResponsePacket.Bag);
				uploaded.result = upload.unitprice > 0 && Accounts.Take(Bag(me), upload.uniqueNo, upload.amount, out goods) ? ServerApiResult.Success : ServerApiResult.Error;
				if (uploaded.result == ServerApiResult.Success)
				{
					stallGoods.RemoveAll(b => b.itemUniqueNo == goods.itemUniqueNo);
					stallGoods.Add(goods);
					stall.Add(new AuctionDisplayInfo { display_no = (AuctionDisplayNo)accounts.NextSerial(), owner_no = me.No, item_no = goods.itemNo, item_uid = goods.itemUniqueNo, unitprice = upload.unitprice, first_item_count = upload.amount, current_item_count = upload.amount, has_password = !string.IsNullOrEmpty(upload.password), password_option = upload.password, rest_hour = 72 });
				}
				break;
			case AuctionDisplayListRespons listed:
				// The character's own goods, or the goods still for sale (of the items asked for), all in one reply: none follow (exist_repeat false).
				AuctionDisplayListRequest wanted = (AuctionDisplayListRequest)request;
				listed.display_lists = listed.infoS = stall.FindAll(g => wanted.by_own ? g.owner_no == me.No : g.current_item_count > 0 && (wanted.item_noS == null || wanted.item_noS.Length == 0 || Array.IndexOf(wanted.item_noS, g.item_no) >= 0)).ToArray();
				break;
			case AuctionDownloadRespons bought:
				// A buy pays the owner; the owner's own goods, too dear or sold out are refused. The owner's withdrawal
				// (amount -1) takes the goods off the stall, those left back into its bag (a full bag: the warehouse, when
				// to_garage allows it, else refused). Either gets the piece as the seller's bag held it.
				AuctionDownloadRequest buy = (AuctionDownloadRequest)request;
				AuctionDisplayInfo sold = stall.Find(g => g.display_no == buy.auction_display_no);
				if (sold != null && sold.owner_no == me.No && buy.amount == -1)
				{
					bool room = Bag(me).Count < Accounts.Capacity;
					bought.result = room || buy.to_garage ? ServerApiResult.Success : ServerApiResult.Error;
					if (bought.result == ServerApiResult.Success && stall.Remove(sold))
					{
						accounts.Give(room ? Bag(me) : me.Store(InventoryType.Garage.ToString()), stallGoods.Find(b => b.itemUniqueNo == sold.item_uid), sold.current_item_count);
					}
					break;
				}
				bought.result = sold != null && sold.owner_no != me.No && buy.amount > 0 && (!sold.has_password || sold.password_option == buy.password)
					? buy.amount > sold.current_item_count ? ServerApiResult.SOLD_OUT : me.money < (long)sold.unitprice * buy.amount ? ServerApiResult.MONEY_SHORTAGE : ServerApiResult.Success
					: ServerApiResult.Error;
				if (bought.result == ServerApiResult.Success)
				{
					sold.current_item_count -= buy.amount;
					me.money -= (long)sold.unitprice * buy.amount;
					Accounts.Character owner = accounts.Find(sold.owner_no);
					if (owner != null)
					{
						owner.money += (long)sold.unitprice * buy.amount;
					}
					accounts.Give(Bag(me), stallGoods.Find(b => b.itemUniqueNo == sold.item_uid), buy.amount);
					bought.unitprice = sold.unitprice;
				}
				break;
			case AchieveStatusListResponsePacket status:
				status.achieve_status = Array.ConvertAll(achievements.elements, a => new AchieveStatus { achive_no = a.achive_no, value_a = Reached(me, a) });
				break;
			case AchieveClearListResponsePacket clear:
				// a profile's list names its character (no number: the asker's own)
				Accounts.Character whose = accounts.Find(((AchieveClearListRequestPacket)request).character_no) ?? me;
				Deeds itsDeeds = deeds.GetOrCreateValue(whose);
				List<AchieveClearInfo> cleared = new List<AchieveClearInfo>();
				foreach (AchievementElement a in achievements.elements)
				{
					if (Cleared(whose, a))
					{
						cleared.Add(new AchieveClearInfo { achive_no = a.achive_no, gained = itsDeeds.gained.Contains(a.achive_no), isEnable = true });
					}
				}
				clear.achieve_clear_info = cleared.ToArray();
				break;
			case AchieveGainResponsePacket gain:
				int no = request is AchieveGainRequestPacket asked ? asked.achieve_id : ((AchieveGainRequest)request).achieveId;
				AchievementElement achievement = achievements.find(no);
				gain.result = achievement == null || !Cleared(me, achievement) || mine.gained.Contains(no) ? ServerApiResult.AchieveNotClear : ServerApiResult.Success;
				if (gain.result == ServerApiResult.Success)
				{
					mine.gained.Add(no);
					Reward(me, achievement);
				}
				break;
			case AchieveGainAllResponsePacket all:
				foreach (AchievementElement a in achievements.elements)
				{
					if (Cleared(me, a) && mine.gained.Add(a.achive_no))
					{
						Reward(me, a);
						all.gain_money += a.reward_money;
						all.gain_exp += a.reward_exp;
					}
				}
				all.gain_itemS = new MinimumItemInfo[0];
				break;
			case MobBookListGetResponse book:
				// A page of the book: each monster with each of its drops the character holds.
				MobBookListGetRequest page = (MobBookListGetRequest)request;
				List<MobBookListGetResponse.MobInfo> registered = new List<MobBookListGetResponse.MobInfo>();
				foreach (MonsterCollectsElement monster in bookMonsters.elements)
				{
					MonsterDropElement drop = drops.find(monster.monster_no);
					foreach (int item in drop == null ? new int[0] : new[] { drop.item_id1, drop.item_id2, drop.item_id3, drop.item_id4, drop.item_id5, drop.item_id6 })
					{
						if (item != 0 && Bag(me).Exists(b => b.itemNo == item))
						{
							registered.Add(new MobBookListGetResponse.MobInfo { mob_no = monster.monster_no, item_no = item });
						}
					}
				}
				int from = Math.Min(page.value1, registered.Count);
				book.PlayerList = new MobBookListGetResponse.MobBookListData { list = registered.GetRange(from, Math.Min(page.value2, registered.Count - from)).ToArray() };
				break;
			}
		}

		/// <summary>
		/// A quest is taken on once, and not while another taken on asks for the same item (the client's
		/// DUPLICATE_ACCEPT_COLLECT message).
		/// </summary>
		private static ServerApiResult Accept(Accounts.Character me, Deeds mine, int questNo)
		{
			QuestElement quest = quests.find(questNo);
			if (quest == null || mine.accepted.Contains(questNo) || me.clearedQuests.Contains(questNo))
			{
				return ServerApiResult.DUPLICATE_ACCEPT;
			}
			if (quest.targetItem1.id != 0 && mine.accepted.Exists(q => quests.find(q).targetItem1.id == quest.targetItem1.id))
			{
				return ServerApiResult.DUPLICATE_ACCEPT_COLLECT;
			}
			mine.accepted.Add(questNo);
			return ServerApiResult.Success;
		}

		/// <summary>The achievement's money and items go to the character (its bag).</summary>
		private void Reward(Accounts.Character me, AchievementElement achievement)
		{
			me.money += achievement.reward_money;
			foreach (AchievementElement.RewardItemInfo item in achievement.rewardItems ?? new AchievementElement.RewardItemInfo[0])
			{
				accounts.Give(Bag(me), item.item_no, item.item_num);
			}
		}

		/// <summary>How far the character has come towards the achievement (the kinds the stand-in keeps), else 0.</summary>
		private static long Reached(Accounts.Character me, AchievementElement achievement)
		{
			switch ((AchieveType)achievement.kind)
			{
			case AchieveType.ReachLevelOfPlayer:
				return me.info.inLv;
			case AchieveType.HasMoney:
				return me.money;
			case AchieveType.QuestClear:
				return me.clearedQuests.Count;
			case AchieveType.MyFriendCheck:
				return me.friends.Count;
			}
			return 0;
		}

		private static bool Cleared(Accounts.Character me, AchievementElement achievement)
		{
			long goal;
			return achievement.value != null && achievement.value.Length > 0 && long.TryParse(achievement.value[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out goal)
				&& Reached(me, achievement) >= goal && Reached(me, achievement) > 0;
		}
	}
}
