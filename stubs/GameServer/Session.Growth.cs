// Stands in for the game server's character growth: a character's status points and base status and their
// spending, its job experience and learned skills, job changes and reincarnations, the item exchange (the shipped
// lineup's cost items for its goods), recycle points (items handed in for their points, spent on the recycle shop's goods) and crafting (a recipe's
// materials for its product). A new character has five points to spend on a base status of five each, no job
// experience and no skill learned; learning a skill takes its job points. A character made
// with a name starting "Vet" (Vet, Vet2) is a prepared veteran (one that has played): level 60, 50000 money, with job experience, ten status
// points, the reincarnation's quest cleared and its cost item in the bag, barter medals, crafting materials, makeup stones, a gender ticket, two pet coins, two pet biscuits, two skill scrolls and two pieces of furniture. A pet gacha draws the pets of the item table;
// a reincarnation grants a bonus skill, which a skill scroll changes for another of its group. A first job is opened
// for its second jobs (char.slotopen) from the second job's level on, for the job points it costs; a second or third
// job once the jobs its setting names are open and mastered (every skill of the job learned): an opened job, and a second or third job changed to, is kept in the
// character's job storage. A character's status carries the weight of its bag's items, of 1000 it may carry.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Bag = InventoryListResponsePacket.Bag;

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

		/// <summary>The most weight a character's bag carries.</summary>
		private const int carryLimit = 1000;

		/// <summary>The prepared veteran's barter medals (the item exchange's cost item).</summary>
		private const int barterMedal = 2009;

		/// <summary>The prepared veteran's money: enough for a reincarnation at its level.</summary>
		private const long veteranMoney = 50000;

		/// <summary>The prepared veteran's crafting materials (the smith's recipes).</summary>
		private const int ironOre = 2022, timber = 2023;

		/// <summary>The prepared veteran's makeup stones (the salon's cost item of a new hair or face) and gender ticket.</summary>
		private const int makeupStone = 2005, genderTicket = 2027;

		/// <summary>The prepared veteran's pieces of furniture in its room's store (glo_GuildRoom_FurnitureData).</summary>
		private const int oakTable = 4001, pineChair = 4002;

		/// <summary>The shipped item exchange lineup (Assets/Resources/Data).</summary>
		private static readonly ItemExchangeLineupData exchangeLineup = Table<ItemExchangeLineupData>("glo_ItemExchangeLineupData");

		/// <summary>The most recycle points a character holds (glo_ConstData).</summary>
		private const int recyclePointLimit = 100;

		/// <summary>The shipped recycle shop: the goods recycle points buy.</summary>
		private static readonly RecycleShopData recycleShop = Table<RecycleShopData>("glo_RecycleShopData");

		/// <summary>The shipped crafting recipes.</summary>
		private static readonly ClientRecipesData recipes = Table<ClientRecipesData>("glo_ClientRecipesData");

		/// <summary>The salon's offers by the request's order (hair type, hair colour, skin colour, face): each one's money and item cost.</summary>
		private static readonly IHairSatonTypeElement[][] salonOffers =
		{
			Table<HairSalonTypeData>("glo_HairSalonTypeData").elements, Table<HairSalonColorData>("glo_HairSalonColorData").elements,
			Table<HairSalonSkinColorData>("glo_HairSalonSkinColorData").elements, Table<HairSalonFaceTypeData>("glo_HairSalonFaceTypeData").elements,
		};

		/// <summary>The shipped pets.</summary>
		private static readonly PetsData pets = Table<PetsData>("glo_PetsData");

		/// <summary>The shipped game gachas: a pet gacha's lineup is the pets' items (isPet, the pet in generalValue1).</summary>
		private static readonly GameGachasData gachas = Table<GameGachasData>("glo_GameGachasData");

		/// <summary>The shipped skill boosts: the job experience each takes, its seconds of effect and of cool time.</summary>
		private static readonly SkillBoostTableData skillBoosts = Table<SkillBoostTableData>("glo_SkillBoostTableData");

		/// <summary>The prepared veteran's pet coins (the pet gacha's cost item) and pet biscuits (a pet's food).</summary>
		private const int petCoin = 2051, petBiscuit = 2024;

		/// <summary>The shipped pet foods (the experience each gives a pet) and pet levels (the experience each needs).</summary>
		private static readonly PetFoodItemData petFoods = Table<PetFoodItemData>("glo_PetFoodItemData");
		private static readonly PetLevelsData petLevels = Table<PetLevelsData>("glo_PetLevelsData");

		/// <summary>The prepared veteran's skill scrolls (an item that changes a reincarnation bonus skill).</summary>
		private const int skillScroll = 2054;

		/// <summary>The shipped reincarnation bonus skills: a reincarnation grants the first; one of a group is changed for another.</summary>
		private static readonly ReincarnationBonusSkillData bonusSkills = Table<ReincarnationBonusSkillData>("glo_ReincarnationBonusSkillData");
		private static readonly ReincarnationTriggerData reincarnationTriggers = Table<ReincarnationTriggerData>("glo_ReincarnationTriggerData");
		private static readonly ReincarnationLevelCostData reincarnationCosts = Table<ReincarnationLevelCostData>("glo_ReincarnationLevelCostData");

		/// <summary>The shipped jobs, and what a second or third job needs to be opened.</summary>
		private static readonly JobData jobs = Table<JobData>("glo_JobData");
		private static readonly SecondFeatureSettingData jobSettings = Table<SecondFeatureSettingData>("glo_SecondFeatureSettingData");
		private static readonly SkillItemData skillItems = Table<SkillItemData>("glo_SkillItemData");

		private class Growth
		{
			public short statPt = 5;
			public short str = 5, vit = 5, intel = 5, men = 5, dex = 5;
			public int jobExp;
			public int reincarnations;
			public readonly List<int> skills = new List<int>();
			public readonly List<int> bonusSkills = new List<int>();
			public int recyclePoints;
			public readonly List<PetData> pets = new List<PetData>();
			public SkillBoostTableElement boost;
			public int boostId;
			public DateTime boostStart;
			public readonly List<JobStrageRespons.JobStrageInfo> openJobs = new List<JobStrageRespons.JobStrageInfo>();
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
				if (made != null && made.Name.StartsWith(veteranName, StringComparison.Ordinal) && added.CharacterNo != 0)
				{
					made.info.inLv = veteranLevel;
					GrowthOf(made).jobExp = veteranJobExp;
					GrowthOf(made).statPt = 10;
					made.money = veteranMoney;
					made.clearedQuests.Add(reincarnationQuest);
					accounts.Give(Bag(made), reincarnationItem, 2);
					accounts.Give(Bag(made), barterMedal, 10);
					accounts.Give(Bag(made), ironOre, 8);
					accounts.Give(Bag(made), timber, 2);
					accounts.Give(Bag(made), makeupStone, 2);
					accounts.Give(Bag(made), genderTicket, 1);
					accounts.Give(Bag(made), petCoin, 2);
					accounts.Give(Bag(made), petBiscuit, 2);
					accounts.Give(Bag(made), skillScroll, 2);
					accounts.Give(made.Store(garage), oakTable, 1);
					accounts.Give(made.Store(garage), pineChair, 1);
				}
				break;
			case ChrStatResponsePacket stat:
				Describe(me, growth, stat);
				// The weight the bag's items make, of the most a character carries.
				stat.inMaxWeight = carryLimit;
				stat.inNowWeight = Bag(me).Sum(b => (accounts.items.find(b.itemNo)?.weight ?? 0) * b.itemCount);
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
				learned.slot_skillitem_noS = new int[0];
				learned.reincarnation_bonus_skillitem_noS = growth.bonusSkills.ToArray();
				break;
			case ReinCarnationChangeCheckBonusSkillResponsePacket changeable:
				changeable.result = growth.bonusSkills.Exists(bonusSkills.IsChangeable) ? ServerApiResult.Success : ServerApiResult.Error;
				break;
			case ReinCarnationChangeBonusSkillResponsePacket rechosen:
				// A skill scroll of the bag changes a held bonus skill for another of its group.
				ReinCarnationChangeBonusSkillRequestPacket change = (ReinCarnationChangeBonusSkillRequestPacket)request;
				List<Bag> scrolls = Bag(me);
				int scroll = scrolls.FindIndex(b => b.itemUniqueNo == change.itemUID);
				bool changes = scroll >= 0 && accounts.items.find(scrolls[scroll].itemNo)?.isChangeReincarnationBonusSkill == true && growth.bonusSkills.Contains(change.srcBonusSkillItemNo)
					&& change.changeBonusSkillItemNo != change.srcBonusSkillItemNo && Array.Exists(bonusSkills.findSameGroupFromBonusSkillItemNo(change.srcBonusSkillItemNo), e => e.bonus_skillitem_no == change.changeBonusSkillItemNo);
				rechosen.result = changes ? ServerApiResult.Success : ServerApiResult.Error;
				if (changes)
				{
					Accounts.Take(scrolls, change.itemUID, 1, out Bag _);
					growth.bonusSkills[growth.bonusSkills.IndexOf(change.srcBonusSkillItemNo)] = change.changeBonusSkillItemNo;
				}
				break;
			case LerningSkillLernResponsePacket learning:
				// Learning takes the skill's job points (its costPoint, as the skill window reads it): refused when short.
				int skill = ((LerningSkillLernRequestPacket)request).skillitem_no, skillCost = skillItems.find(skill)?.costPoint ?? 0;
				learning.result = growth.skills.Contains(skill) || growth.jobExp < skillCost ? ServerApiResult.Error : ServerApiResult.Success;
				if (learning.result == ServerApiResult.Success)
				{
					growth.skills.Add(skill);
					growth.jobExp -= skillCost;
				}
				break;
			case JobChangeRespons changed:
				// A job change forgets the skills of the job left.
				me.info.inJobNo = (byte)((JobChangeRequest)request).job_id;
				growth.skills.Clear();
				if (jobs.FindByJobID(me.info.inJobNo)?.jobRank >= 2 && !growth.openJobs.Exists(j => j.job_no == me.info.inJobNo))
				{
					growth.openJobs.Add(new JobStrageRespons.JobStrageInfo { job_no = me.info.inJobNo });
				}
				break;
			case JobStrageRespons stored:
				// A job is mastered once every skill of it is learned.
				growth.openJobs.ForEach(j => j.is_skill_complete = Mastered(growth, j.job_no));
				stored.jobStrageInfo = stored.infoS = growth.openJobs.ToArray();
				break;
			case ReinCarnationLearningBonusSkillResponsePacket bonusLearned:
				// No job master bonus skill is waiting to be learned.
				bonusLearned.result = ServerApiResult.Error;
				bonusLearned.learningSkillItemNoS = new int[0];
				break;
			case ItemExchangeExecResponsePacket exchanged:
				ItemExchangeLineupElement offer = exchangeLineup.Find(((ItemExchangeExecRequestPacket)request).item_exchagne_id);
				List<Bag> items = Bag(me);
				exchanged.result = offer == null ? ServerApiResult.Error
					: TakeItems(items, offer.cost_item_id, offer.cost_item_count) ? ServerApiResult.Success : ServerApiResult.ERROR_NOT_ENOUGH_COST_ITEM;
				if (exchanged.result == ServerApiResult.Success)
				{
					accounts.Give(items, offer.item_id, 1);
				}
				break;
			case CreationResponsePacket created when ((CreatinRequest)request).mode == CreatinRequest.CreationMode.RECYCLE:
				// A recycle hands in avatars (one of its gain item, the request's recipe_no, for them) or tickets (one each).
				CreatinRequest recycle = (CreatinRequest)request;
				long[] avatarsIn = recycle.cost_item_uidS ?? new long[0];
				MinimumItemInfo[] ticketsIn = recycle.spc_cost_itemS ?? new MinimumItemInfo[0];
				bool handedIn = avatarsIn.Length + ticketsIn.Length > 0 && Array.TrueForAll(avatarsIn, uid => Count(me, InventoryType.Bag, uid) > 0)
					&& Array.TrueForAll(ticketsIn, t => Count(me, InventoryType.Bag, t.item_uid) >= t.item_amount);
				created.result = handedIn ? ServerApiResult.Success : ServerApiResult.RECYCLE_NOT_ENOUGH_COUNT;
				if (handedIn)
				{
					Array.ForEach(avatarsIn, uid => Drop(me, InventoryType.Bag, uid, 1));
					Array.ForEach(ticketsIn, t => Drop(me, InventoryType.Bag, t.item_uid, t.item_amount));
					created.item_no = recycle.recipe_no;
					created.amount = Math.Min(avatarsIn.Length, 1) + ticketsIn.Sum(t => t.item_amount);
					accounts.Give(Bag(me), created.item_no, created.amount);
				}
				break;
			case CreationResponsePacket created:
				// A recipe takes its materials and cost from the bag and money and gives its first product.
				ClientRecipesElement recipe = Array.Find(recipes.elements, r => r.recipe_no == ((CreatinRequest)request).recipe_no);
				List<Bag> bag = Bag(me);
				bool enough = recipe != null && me.money >= recipe.create_cost
					&& Array.TrueForAll(recipe.createMaterialInfos, m => Held(bag, m.item_no) >= m.need_count);
				created.result = enough ? ServerApiResult.Success : ServerApiResult.RESULT_ERR_NO;
				if (enough)
				{
					Array.ForEach(recipe.createMaterialInfos, m => TakeItems(bag, m.item_no, m.need_count));
					me.money -= recipe.create_cost;
					created.item_no = recipe.createProductInfos[0].item_no;
					created.amount = Math.Max(1, recipe.createProductInfos[0].min_num);
					accounts.Give(bag, created.item_no, created.amount);
				}
				break;
			case Recycle.RecycleGetInfoResponsePacket held:
				held.RecyclePiont = growth.recyclePoints;
				break;
			case Recycle.RecycleExchageItemForPointResponsePacket recycled:
				// The items handed in leave the bag or the warehouse for their recycle points, all or none, up to the limit.
				Recycle.ExchangeItemInfo[] handed = ((Recycle.RecycleExchageItemForPointRequestPacket)request).changeItems ?? new Recycle.ExchangeItemInfo[0];
				List<Bag> bagged = Bag(me), kept = me.Store(InventoryType.Warehouse.ToString());
				Func<long, List<Bag>> storeOf = uid => bagged.Exists(b => b.itemUniqueNo == uid) ? bagged : kept;
				int gained = 0;
				bool found = handed.Length > 0 && Array.TrueForAll(handed, h =>
				{
					Bag held = storeOf(h.itemUniqueNo).Find(b => b.itemUniqueNo == h.itemUniqueNo);
					ItemElement row = accounts.items.find(held.itemNo);
					gained += row != null ? row.recyclePoint * h.count : 0;
					return row != null && row.recyclePoint > 0 && !held.locked && h.count > 0 && held.itemCount >= h.count;
				});
				recycled.result = found && growth.recyclePoints + gained <= recyclePointLimit ? ServerApiResult.Success : ServerApiResult.Error;
				if (recycled.result == ServerApiResult.Success)
				{
					foreach (Recycle.ExchangeItemInfo h in handed)
					{
						Bag taken;
						Accounts.Take(storeOf(h.itemUniqueNo), h.itemUniqueNo, h.count, out taken);
					}
					growth.recyclePoints += gained;
				}
				break;
			case Recycle.RecycleExchagePointForItemResponsePacket traded:
				// A good of the shop costs its points per piece, spent as the pieces go to the bag; short of them, refused.
				Recycle.RecycleExchagePointForItemRequestPacket trade = (Recycle.RecycleExchagePointForItemRequestPacket)request;
				RecycleShopElement good = recycleShop.find(trade.shopItemID);
				int spent = good != null ? good.needPoint * trade.tradeCount : 0;
				traded.result = good == null || trade.tradeCount == 0 ? ServerApiResult.Error
					: growth.recyclePoints < spent ? ServerApiResult.FailureRecyclePointLack : ServerApiResult.Success;
				if (traded.result == ServerApiResult.Success)
				{
					growth.recyclePoints -= spent;
					accounts.Give(Bag(me), good.itemID, trade.tradeCount);
				}
				break;
			case EquipListResponsePacket equipped:
				// Nothing worn: an empty slot for each equipment and avatar part the readers index (AvatarUtil.SetAvatarTask
				// after a job change or a reincarnation), when no one else told what is worn.
				equipped.inEquipItemList = equipped.inEquipItemList.Length > 0 ? equipped.inEquipItemList : new long[8];
				equipped.avatarItemList = equipped.avatarItemList.Length > 0 ? equipped.avatarItemList : new long[9];
				break;
			case HairSalonModifyResponse styled:
				// Each changed part (the face -1 when unchanged, the rest 0) costs its offer's money (unless a makeup stone pays)
				// and items, all or none; the look is kept.
				HairSalonModifyRequest look = (HairSalonModifyRequest)request;
				int[] parts = { look.value1, look.value2, look.value3, look.value4 };
				List<Bag> purse = Bag(me);
				IHairSatonTypeElement[] offers = new IHairSatonTypeElement[4];
				long price = 0;
				bool payable = true;
				for (int i = 0; i < 4; i++)
				{
					if (parts[i] != (i == 3 ? -1 : 0))
					{
						offers[i] = Array.Find(salonOffers[i], o => o.ID == parts[i]);
						price += offers[i] != null ? offers[i].Price : 0;
						payable &= offers[i] != null && (offers[i].ItemNo == 0 || Held(purse, offers[i].ItemNo) >= offers[i].ItemCount);
					}
				}
				payable &= look.flag || me.money >= price;
				styled.result = payable ? ServerApiResult.Success : ServerApiResult.Error;
				if (payable)
				{
					Array.ForEach(offers, o => { if (o != null && o.ItemNo != 0) TakeItems(purse, o.ItemNo, o.ItemCount); });
					me.money -= look.flag ? 0 : price;
					me.avatar.inHair_no = offers[0] != null ? offers[0].ID : me.avatar.inHair_no;
					me.avatar.inHair_color_no = offers[1] != null ? offers[1].ID : me.avatar.inHair_color_no;
					me.avatar.inBody_color_no = offers[2] != null ? offers[2].ID : me.avatar.inBody_color_no;
					me.avatar.inFace_no = offers[3] != null ? offers[3].ID : me.avatar.inFace_no;
				}
				break;
			case PetDrawSpecialEventResponse given:
				// The event's pet (its number) joins the character's pets at level 1.
				int petNo = (int)((PetDrawSpecialEventRequest)request).kind;
				given.result = pets.find(petNo) != null ? ServerApiResult.Success : ServerApiResult.Error;
				if (given.result == ServerApiResult.Success)
				{
					growth.pets.Add(new PetData { pet_no = petNo, pet_uid = (int)accounts.NextSerial(), st_lv = 1 });
				}
				break;
			case GameGachaListLineupResponse lineup:
				lineup.ret = new GameGachaListLineupResponse.LineupList { res = Lineup(((GameGachaListLineupRequestPacket)request).gacha_no).ConvertAll(i => new GameGachaListLineupResponse.LineupData { item_no = i.itemNo, rare = i.rare }).ToArray() };
				break;
			case GameGachaDoResponse drawn:
				// One draw (a set: its count) takes the gacha's cost from the bag; each gives a pet of the lineup at random.
				GameGachaDoRequest draw = (GameGachaDoRequest)request;
				GameGachasElement gacha = gachas.Find(draw.value);
				List<ItemElement> prizes = Lineup(draw.value);
				drawn.result = gacha != null && prizes.Count > 0 && TakeItems(Bag(me), gacha.cost_item, draw.flag ? gacha.set_cost_amount : gacha.cost_amount) ? ServerApiResult.Success : ServerApiResult.ERROR_NOT_ENOUGH_COST_ITEM;
				List<GameGachaDoResponse.GainPetInfoSData> won = new List<GameGachaDoResponse.GainPetInfoSData>();
				for (int n = drawn.result == ServerApiResult.Success ? (draw.flag ? gacha.set_count : 1) : 0; n > 0; n--)
				{
					ItemElement prize = prizes[Random.Shared.Next(prizes.Count)];
					growth.pets.Add(new PetData { pet_no = prize.generalValue1, pet_uid = (int)accounts.NextSerial(), st_lv = 1 });
					won.Add(new GameGachaDoResponse.GainPetInfoSData { pet_symbol_item_no = prize.itemNo });
				}
				drawn.gain_pet_infoS = won.ToArray();
				drawn.gain_item_infoS = new GameGachaDoResponse.GainItemInfo[0];
				drawn.overflowItemNoS = new int[0];
				break;
			case BoostAllSkillResponsePacket boosting:
				// A boost pays its job experience; one at a time, none while its cool time runs.
				SkillBoostTableElement setting = skillBoosts.Find(((BoostAllSkillRequestPacket)request).skillBoostID);
				boosting.result = setting == null ? ServerApiResult.Error : BoostState(growth) != SKILLBOOST_STATE.NONE ? ServerApiResult.SKILL_BOOST_RESULT_ERR_ALREADY_BOOSTED
					: growth.jobExp < setting.needJobExp ? ServerApiResult.SKILL_BOOST_RESULT_ERR_NOT_ENOUGH_ITEMS : ServerApiResult.SKILL_BOOST_RESULT_SUCCESS;
				if (boosting.result == ServerApiResult.SKILL_BOOST_RESULT_SUCCESS)
				{
					growth.jobExp -= setting.needJobExp;
					growth.boost = setting;
					growth.boostId = ((BoostAllSkillRequestPacket)request).skillBoostID;
					growth.boostStart = DateTime.Now;
				}
				break;
			case CancelSkillBoostResponsePacket cancelled:
				// A boost ended early: its cool time starts now.
				cancelled.result = BoostState(growth) == SKILLBOOST_STATE.BOOST ? ServerApiResult.SKILL_BOOST_RESULT_SUCCESS : ServerApiResult.SKILL_BOOST_RESULT_ERR_NOT_BOOSTED;
				growth.boostStart = cancelled.result == ServerApiResult.SKILL_BOOST_RESULT_SUCCESS ? DateTime.Now.AddSeconds(-growth.boost.effectTime) : growth.boostStart;
				break;
			case SkillBoostInfoResponsePacket boosted:
				Describe(growth, boosted);
				break;
			case MessageUpdateSkillBoostResponsePacket field:
				// The boosts of the field's players by player number: the asker's own.
				int playerNo = ((MessageUpdateSkillBoostRequestPacket)request).gameID;
				field.skillboostInfoPacket = new SkillBoostInfoResponsePacket[Math.Max(0, playerNo + 1)];
				if (playerNo >= 0)
				{
					Describe(growth, field.skillboostInfoPacket[playerNo] = new SkillBoostInfoResponsePacket());
				}
				break;
			case PetCollectionListingResponse book:
				// The pet book opens each kind of pet the character has had.
				book.pet_list = growth.pets.ConvertAll(p => p.pet_no).Distinct().Select(n => new PetCollectionData { pet_no = n }).ToArray();
				break;
			case PetListingResponse listed:
				listed.pet_list = growth.pets.ToArray();
				break;
			case PetChangeStateResponse changedPet:
				// A lock (flag) or taking along (value: 1 along, 0 back): one pet goes along with its character at a time.
				PetChangeStateRequest state = (PetChangeStateRequest)request;
				int at = growth.pets.FindIndex(p => p.pet_uid == state.pet_uid);
				changedPet.result = at >= 0 ? ServerApiResult.Success : ServerApiResult.Error;
				for (int i = 0; at >= 0 && i < growth.pets.Count; i++)
				{
					PetData pet = growth.pets[i];
					pet.lock_flg = i == at && state.flag.HasValue ? state.flag.Value : pet.lock_flg;
					pet.taking_mode = state.value.HasValue ? (i == at ? state.value.Value : 0) : pet.taking_mode;
					pet.taking_character_no = pet.taking_mode != 0 ? me.No : 0;
					growth.pets[i] = pet;
				}
				break;
			case PetSellResponse sold:
				// The pets named leave the box and pay the character their sell price (glo_PetsData).
				long[] selling = ((PetSellRequest)request).petUid ?? new long[0];
				List<PetData> leaving = growth.pets.FindAll(p => selling.Contains(p.pet_uid));
				sold.result = leaving.Count > 0 && leaving.Count == selling.Length ? ServerApiResult.Success : ServerApiResult.Error;
				if (sold.result == ServerApiResult.Success)
				{
					growth.pets.RemoveAll(leaving.Contains);
					sold.itemPrice = leaving.Sum(p => pets.find(p.pet_no)?.sell_price ?? 0);
					me.money += sold.itemPrice;
				}
				break;
			case PetFeedResponse fed:
				// The foods (each its amount) are taken from the bag and give the pet their experience; its level follows, up to its max_lv.
				PetFeedRequest feed = (PetFeedRequest)request;
				int eater = growth.pets.FindIndex(p => p.pet_uid == feed.petId);
				PetData eating = eater >= 0 ? growth.pets[eater] : default(PetData);
				fed.result = eater >= 0 && feed.items != null && feed.items.All(f => petFoods.Find(f.item_no, eating.pet_no) != null && Held(Bag(me), f.item_no) >= f.item_amount) ? ServerApiResult.Success : ServerApiResult.Error;
				if (fed.result != ServerApiResult.Success)
				{
					break;
				}
				foreach (MinimumItemInfo food in feed.items)
				{
					TakeItems(Bag(me), food.item_no, food.item_amount);
					eating.st_exp += petFoods.Find(food.item_no, eating.pet_no).exp * food.item_amount;
				}
				PetsElement kind = pets.find(eating.pet_no);
				while (kind != null && eating.st_lv < kind.max_lv && petLevels.find(kind.exp_table_no, eating.st_lv + 1)?.total_exp <= eating.st_exp)
				{
					eating.st_lv++;
				}
				growth.pets[eater] = eating;
				break;
			case ChrGenderChangeResponse regendered:
				// A gender ticket of the bag is used up: the other gender, with its default hair and face.
				List<Bag> tickets = Bag(me);
				int used = tickets.FindIndex(b => b.itemUniqueNo == ((ChrGenderChangeRequestPacket)request).selectItemUID);
				ItemElement ticketRow = used >= 0 ? accounts.items.find(tickets[used].itemNo) : null;
				regendered.result = ticketRow != null && ticketRow.isGenderChangeItem && !tickets[used].locked ? ServerApiResult.Success : ServerApiResult.Error;
				if (regendered.result == ServerApiResult.Success)
				{
					Bag ticket;
					Accounts.Take(tickets, tickets[used].itemUniqueNo, 1, out ticket);
					me.avatar.inSex_no = me.avatar.inSex_no == 0 ? 1 : 0;
					me.avatar.inHair_no = AvatarUtilBase.GetDefaultHairId(me.avatar.inSex_no);
					me.avatar.inFace_no = AvatarUtilBase.GetDefaultFaceId(me.avatar.inSex_no);
					regendered.gender = me.avatar.inSex_no;
					regendered.hair_type = me.avatar.inHair_no;
					regendered.face_type = me.avatar.inFace_no;
				}
				break;
			case ReinCarnationExecResponsePacket reborn:
				// A reincarnation needs the level and cleared quest of its count's row and pays the cost row of the character's
				// level (at least the needed one, as the client looks it up): its money, less a reduce unit for each token
				// added to its tokens, and those tokens. It starts the character again from level 1; the first grants the first
				// bonus skill.
				ReincarnationTriggerElement trigger = reincarnationTriggers.find(growth.reincarnations);
				ReincarnationLevelCostElement cost = trigger != null ? reincarnationCosts.find(Math.Max(me.info.inLv, trigger.lower_limit_lv)) : null;
				int extra = ((ReinCarnationExecRequestPacket)request).reinItemCount;
				int money = cost != null ? Math.Max(cost.cost_money - extra * (constants.GetIntValueTry(GameConstants.REINCARNATION_REDUCE_UNIT) ?? 500000), 0) : 0;
				reborn.result = cost != null && me.info.inLv >= trigger.lower_limit_lv && me.clearedQuests.Contains(trigger.quest_no) && me.money >= money
					&& TakeItems(Bag(me), reincarnationItem, cost.cost_item_num + extra) ? ServerApiResult.Success : ServerApiResult.Error;
				if (reborn.result != ServerApiResult.Success)
				{
					break;
				}
				me.money -= money;
				growth.reincarnations++;
				if (growth.bonusSkills.Count == 0)
				{
					growth.bonusSkills.Add(bonusSkills.elements[0].bonus_skillitem_no);
				}
				me.info.inLv = 1;
				break;
			}
		}

		/// <summary>Opens the job (char.slotopen): the first job held that has a second job, at the second job's level, for its job points; a second
		/// or third job at its setting's level once the jobs the setting names are open and mastered. Error when it is open or may not be.</summary>
		private ServerApiResult OpenJob(int jobNo)
		{
			Accounts.Character me = Me;
			Growth growth = GrowthOf(me);
			JobElement job = jobs.FindByJobID(jobNo);
			SecondFeatureSettingElement setting = jobSettings.find(jobNo);
			int cost = int.Parse(constants.Find(GameConstants.SECOND_JOBCHANGE_NEED_JEXP).value[0]);
			bool opens = job != null && !growth.openJobs.Exists(j => j.job_no == jobNo) && (job.jobRank == 1
				? me.info.inJobNo == jobNo && jobs.FindElementsByFormer(jobNo).Length > 0 && me.info.inLv >= int.Parse(constants.Find(GameConstants.SECOND_JOBCHANGE_LEVEL).value[0]) && growth.jobExp >= cost
				: setting != null && me.info.inLv >= setting.unlockLevel && setting.needMasterJobIDList.TrueForAll(n => growth.openJobs.Exists(j => j.job_no == n) && Mastered(growth, n)));
			if (opens)
			{
				growth.jobExp -= job.jobRank == 1 ? cost : 0;
				growth.openJobs.Add(new JobStrageRespons.JobStrageInfo { job_no = jobNo });
			}
			return opens ? ServerApiResult.Success : ServerApiResult.Error;
		}

		/// <summary>Whether the character has learned every skill of the job.</summary>
		private static bool Mastered(Growth growth, int jobNo)
		{
			return Array.TrueForAll(skillItems.elements, k => k.jobNo != jobNo || growth.skills.Contains(k.skill_item_no));
		}

		/// <summary>The character's last skill boost: its setting and start (Unix seconds); none when it is over.</summary>
		private static void Describe(Growth growth, SkillBoostInfoResponsePacket info)
		{
			bool running = BoostState(growth) != SKILLBOOST_STATE.NONE;
			info.m_skillboostID = running ? growth.boostId : 0;
			info.m_start = running ? (int)new DateTimeOffset(growth.boostStart).ToUnixTimeSeconds() : 0;
		}

		/// <summary>Where the character's last skill boost stands: in effect, in its cool time, or over.</summary>
		private static SKILLBOOST_STATE BoostState(Growth growth)
		{
			double passed = growth.boost != null ? (DateTime.Now - growth.boostStart).TotalSeconds : double.MaxValue;
			return passed < growth.boost?.effectTime ? SKILLBOOST_STATE.BOOST : passed < growth.boost?.effectTime + growth.boost?.coolTime ? SKILLBOOST_STATE.COOL : SKILLBOOST_STATE.NONE;
		}

		/// <summary>A gacha's lineup: for a pet gacha the pets' items, else none.</summary>
		private List<ItemElement> Lineup(int gachaNo)
		{
			GameGachasElement gacha = gachas.Find(gachaNo);
			return new List<ItemElement>(Array.FindAll(accounts.items.elements, i => gacha != null && gacha.petGachaFlg && i.isPet));
		}

		/// <summary>Takes count of the item out of the store, from as many stacks as it needs; false (nothing taken) when it holds fewer.</summary>
		private static bool TakeItems(List<Bag> store, int itemNo, int count)
		{
			int held = Held(store, itemNo);
			Bag taken;
			for (int at = store.FindIndex(b => b.itemNo == itemNo && !b.locked); held >= count && count > 0 && at >= 0; at = store.FindIndex(b => b.itemNo == itemNo && !b.locked))
			{
				int amount = Math.Min(count, store[at].itemCount);
				Accounts.Take(store, store[at].itemUniqueNo, amount, out taken);
				count -= amount;
			}
			return count == 0;
		}

		/// <summary>How many of the item the store holds unlocked.</summary>
		private static int Held(List<Bag> store, int itemNo)
		{
			int held = 0;
			store.ForEach(b => held += b.itemNo == itemNo && !b.locked ? b.itemCount : 0);
			return held;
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
