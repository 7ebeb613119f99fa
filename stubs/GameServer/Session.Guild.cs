// Stands in for the game server's guild side past making and dissolving a guild (Session.Social.cs): the guild's
// bulletin board and notice, the members a leader asks for and the list of the guilds that ask (but the asker's own),
// one application a character at a time and the leader's answer, which the applicant reads once; the guardians its
// leader employs (as many as the cages hold: the client checks that; one that asks for items once the guild's
// members have delivered them from their bags) and raises a level for the points the next level's experience asks; the items a member gives the guild (the sale
// that follows a payment list: their payment value in points) and the guild skills its leader learns with them (a passive
// one raises the guild's level of its kind, an active one joins the guild's skill list); a member uses an active skill
// for its use cost in points (refused when they are short or its effect still lasts): every member gets its row's buff
// (glo_BuffEx) and the skill list tells when the effect ends;
// the guild's next level, which asks for the skills its row of the rank-up table names, and the guild room its
// leader founds at the rank and for the points the constants ask (all members are told it opened), with one section
// the leader rents a facility into for the days asked, paying its cost a day from the guild's points (the GP the client
// shows); a rented farm's room (one a guild, on the farm's map), which members enter, and the seeds sown on its plots,
// ripe after the time of the seed's row, whose crop (the row's stand-in columns) members take into the bag before the
// plot is cleared; an ore vein or a tree (the first seed row of its kind) stands grown until worked, then grows again.
// The room's house: its level (the highest of the level table its experience reaches: a new house has none), the guild's
// store of furniture (the garage the room's windows list) and the layout of the pieces placed in the room. A layout edit
// starts on the layout map; its save (which first clears the floor blocks) sends each piece placed, and the edit's end
// makes them the room's layout: the pieces it places leave the store, the pieces it leaves out go back there (an edit
// left unsaved changes nothing). The members make furniture in the room's crafting slots: a category's recipe (the first
// whose guild points take in those offered) for those points, finished after the recipe's seconds, then taken into the
// store as a new piece; a piece of the store sold leaves it for its row's sale GP, added to the guild's points.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly GuildGuardianData guardianRows = Table<GuildGuardianData>("glo_GuildGuardianData");
		private static readonly ConditionalWeakTable<Accounts.Guild, List<GuardianData>> guardians = new ConditionalWeakTable<Accounts.Guild, List<GuardianData>>();
		/// <summary>The items a guild's members have delivered for a guardian not yet employed.</summary>
		private static readonly ConditionalWeakTable<Accounts.Guild, List<GuardianDeliveData>> deliveries = new ConditionalWeakTable<Accounts.Guild, List<GuardianDeliveData>>();
		private static readonly GuardianLevelsData levelRows = Table<GuardianLevelsData>("glo_GuardianLevelsData");
		private static readonly GuildSkillData skillRows = Table<GuildSkillData>("glo_GuildSkillData");
		/// <summary>The active skills each guild has learnt and when each one's effect ends.</summary>
		private static readonly ConditionalWeakTable<Accounts.Guild, List<GuildSkillInfo>> activeSkills = new ConditionalWeakTable<Accounts.Guild, List<GuildSkillInfo>>();
		private static readonly GuildRankUpData rankRows = Table<GuildRankUpData>("glo_GuildRankUpData");
		/// <summary>The guilds whose room is open.</summary>
		private static readonly HashSet<Accounts.Guild> guildRooms = new HashSet<Accounts.Guild>();
		/// <summary>The sections of each guild's room, by index: the facility rented there (0: none) and the seconds left.</summary>
		private static readonly ConditionalWeakTable<Accounts.Guild, List<GuildRoomRentalInfoResponsePacket.InfoData>> sections = new ConditionalWeakTable<Accounts.Guild, List<GuildRoomRentalInfoResponsePacket.InfoData>>();
		private static readonly GuildRoomFacilityData facilityRows = Table<GuildRoomFacilityData>("glo_GuildRoom_Furniture_CategoryData");
		private static readonly GuildRoomFarmLevelUpData farmLevels = Table<GuildRoomFarmLevelUpData>("glo_GuildRoom_VallyCulture_LvUpData");
		private static readonly CropData seedRows = Table<CropData>("glo_GuildRoom_SeedItem");
		/// <summary>The plots sown on each guild's farm.</summary>
		private static readonly ConditionalWeakTable<Accounts.Guild, List<GuildRoomFacilityInfo>> plots = new ConditionalWeakTable<Accounts.Guild, List<GuildRoomFacilityInfo>>();
		/// <summary>When each sown plot is ripe and how much of its crop is left to take.</summary>
		private static readonly ConditionalWeakTable<GuildRoomFacilityInfo, Growing> growing = new ConditionalWeakTable<GuildRoomFacilityInfo, Growing>();
		/// <summary>The map of a guild's farm room (glo_FieldData).</summary>
		private const int farmMap = 600;
		// The GuildInfo level of each GuildSkillElement.SkillKind, as GuildSkillMenu reads them.
		private static readonly string[] skillLevels = { "extend_member_lv", "ability_power_lv", "ability_men_lv", "ability_dex_lv", "garage_lv", "ability_gardian_lv", "ability_guard_lv", "ability_int_lv", "ability_mhp_lv", "ability_msp_lv", "ability_facility_lv" };
		/// <summary>The items the next sale takes go to the guild's points (Sell), not for money.</summary>
		private bool payingGuild;

		/// <summary>
		/// Sends the character's status unasked, where the server took its money with no status asked after (a guild's
		/// founding): the reply a status request gets, which the client keeps wherever it comes from (NetManager's
		/// PACKET_TYPE_CHRSTAT), as it keeps the one a shop asks for after a buy.
		/// </summary>
		private void SendStatus()
		{
			ChrStatRequestPacket asked = new ChrStatRequestPacket();
			ChrStatResponsePacket stat = (ChrStatResponsePacket)New(typeof(ChrStatResponsePacket));
			Fill(stat, typeof(ChrStatResponsePacket), asked, 0);
			AnswerState(asked, stat);
			Send(stat);
		}

		private void AnswerGuildJobs(object request, object reply)
		{
			Accounts.Character me = Me;
			Accounts.Guild guild = me.guild;
			AnswerGuildRoomHouse(request, reply);
			switch (request)
			{
			case GuildMessagePostRequest post:
				if (guild == null || string.IsNullOrEmpty(post.text))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.messages.Insert(0, new GuildMessageElement { name = me.Name, message = post.text, update_date = DateTime.Now });
				break;
			case GuildMessageListRequest list:
				List<GuildMessageElement> page = new List<GuildMessageElement>();
				int count = list.row_count > 0 ? list.row_count : int.MaxValue;
				for (int i = Math.Max(0, list.limit_start); guild != null && i < guild.messages.Count && page.Count < count; i++)
				{
					page.Add(guild.messages[i]);
				}
				if (reply is GuildMessageListResponse messages)
				{
					messages.info = new GuildMessageListResponse.Info { messages = page.ToArray(), has_next = guild != null && list.limit_start + page.Count < guild.messages.Count && page.Count == count ? 1 : 0 };
				}
				break;
			case GuildRecruitListRequest _:
				if (!(reply is GuildRecruitListRespons recruits))
				{
					break;
				}
				recruits.list = recruits.infoS = Recruiting(me);
				recruits.remnants = recruits.exist_next = false;
				break;
			case GuildRecruitListRecommendedRequestPacket _:
				if (!(reply is GuildRecruitListRecommendedRespons recommended))
				{
					break;
				}
				recommended.ret = recommended.infoS = Recruiting(me);
				break;
			case GuildRecruitSetRequest recruit:
				if (guild == null || guild.info.leader_no != me.No)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.recruit = new GuildRecruitListRespons.GuildRecruitInfo { guild_no = guild.info.guild_no, name = guild.info.name, min_lv = recruit.lv_min, max_lv = recruit.lv_max, message = recruit.message, policy = recruit.policy ?? 0, guild_master_no = guild.info.leader_no };
				break;
			case GuildRecruitGetRequest _:
				if (!(reply is GuildRecruitGetRespons asking))
				{
					break;
				}
				GuildRecruitListRespons.GuildRecruitInfo open = guild != null ? guild.recruit : null;
				asking.open = open != null ? 1 : 0;
				asking.satisfaction_lv_min = asking.lv_min = (short)(open != null ? open.min_lv : 0);
				asking.satisfaction_lv_max = asking.lv_max = (short)(open != null ? open.max_lv : 0);
				asking.message = open != null ? open.message : null;
				asking.policy = open != null ? open.policy : 0;
				break;
			case GuildApplicationSetRequest apply:
				// One application at a time: a new one (or 0) withdraws the last.
				accounts.guilds.ForEach(g => { g.applicants.Remove(me); g.answers.Remove(me); });
				Accounts.Guild asked = accounts.guilds.Find(g => g.info.guild_no == apply.guild_no);
				if (apply.guild_no != 0 && (asked == null || guild != null))
				{
					SetResult(reply, ServerApiResult.Error);
				}
				else if (asked != null)
				{
					asked.applicants.Add(me);
				}
				break;
			case GuildApplicationGetRequest _:
				if (!(reply is GuildApplicationGetRespons state))
				{
					break;
				}
				Accounts.Guild pending = accounts.guilds.Find(g => g.applicants.Contains(me) || g.answers.ContainsKey(me));
				state.available = state.enable = pending != null && pending.applicants.Contains(me);
				state.guildNo = state.guild_no = pending != null ? pending.info.guild_no : 0;
				state.lastResult = state.last_result = pending != null && pending.answers.ContainsKey(me) ? pending.answers[me] : (bool?)null;
				break;
			case GuildApplicationListRequest _:
				if (!(reply is GuildApplicationListRespons applications))
				{
					break;
				}
				applications.applications = applications.infoS = guild == null ? new GuildApplicationListRespons.GuildApplicationInfo[0] : guild.applicants.ConvertAll(c => new GuildApplicationListRespons.GuildApplicationInfo { name = c.Name, lv = c.info.inLv, charactor_no = c.No, job_no = c.info.inJobNo }).ToArray();
				break;
			case GuildMemberAddRequest add:
				Accounts.Character joining = guild != null ? guild.applicants.Find(c => c.No == add.charactor_no) : null;
				if (joining == null || joining.guild != null)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.applicants.Remove(joining);
				guild.answers[joining] = true;
				guild.members.Add(joining);
				joining.guild = guild;
				break;
			case GuildApplicationRefuseRequest refuse:
				Accounts.Character refused = guild != null ? guild.applicants.Find(c => c.No == refuse.charactor_no || c.No == refuse.character_no) : null;
				if (refused == null)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.applicants.Remove(refused);
				guild.answers[refused] = false;
				break;
			case GuildPermissionGetRequest permission:
				// Its leader may take members in and use the garage.
				if (!(reply is GuildPermissionGetRespons granted))
				{
					break;
				}
				Accounts.Character asker = accounts.Find(permission.charactor_no != 0 ? permission.charactor_no : permission.character_no) ?? me;
				granted.charactor_no = asker.No;
				granted.guild_no = asker.guild != null ? asker.guild.info.guild_no : 0;
				granted.scout_permission = granted.permission_scout = granted.garage_permission = granted.permission_garage = asker.guild != null && asker.guild.info.leader_no == asker.No;
				break;
			case GuildGuardianGetRequest employ:
				GuildGuardianElement row = Array.Find(guardianRows.elements ?? new GuildGuardianElement[0], e => e.id == employ.value);
				List<GuardianDeliveData> given = guild != null ? deliveries.GetOrCreateValue(guild) : null;
				if (guild == null || guild.info.leader_no != me.No || row == null
					|| !Array.TrueForAll(row.items, i => i.no == 0 || given.Exists(d => d.guardian == row.id && d.item_no == i.no && d.amout >= i.amount)))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				given.RemoveAll(d => d.guardian == row.id);
				List<GuardianData> kept = guardians.GetOrCreateValue(guild);
				kept.Add(new GuardianData { uid = kept.Count + 1, mob_no = row.mob_no, monster_jname = row.name, charactor_no = me.No });
				if (reply is GuildGuardianGetResponse employed)
				{
					employed.new_guardian = row.mob_no;
				}
				break;
			case GuildGuardianGetInfoRequest _:
				if (reply is GuildGuardianGetInfoResponse held)
				{
					held.list = held.infoS = guild != null ? guardians.GetOrCreateValue(guild).ToArray() : new GuardianData[0];
				}
				break;
			case GuildGuardianGetDeliveRequest _:
				if (reply is GuildGuardianGetDeliveResponse delivered)
				{
					delivered.list = delivered.infoS = guild != null ? deliveries.GetOrCreateValue(guild).ToArray() : new GuardianDeliveData[0];
				}
				break;
			case GuildGuardianDeliveRequest deliver:
				// value1 of the item (value2 of them, from one stack of the bag) for the guardian value3.
				GuildGuardianElement wanting = Array.Find(guardianRows.elements ?? new GuildGuardianElement[0], e => e.id == deliver.value3);
				int stack = Bag(me).FindIndex(b => b.itemNo == deliver.value1 && b.itemCount >= deliver.value2);
				InventoryListResponsePacket.Bag taken;
				if (guild == null || wanting == null || !Array.Exists(wanting.items, i => i.no == deliver.value1) || deliver.value2 <= 0
					|| stack < 0 || !Accounts.Take(Bag(me), Bag(me)[stack].itemUniqueNo, deliver.value2, out taken))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				List<GuardianDeliveData> gifts = deliveries.GetOrCreateValue(guild);
				int had = gifts.FindIndex(d => d.guardian == wanting.id && d.item_no == deliver.value1);
				GuardianDeliveData gift = had >= 0 ? gifts[had] : new GuardianDeliveData { guardian = wanting.id, item_no = deliver.value1 };
				gift.amout += deliver.value2;
				if (had >= 0)
				{
					gifts[had] = gift;
				}
				else
				{
					gifts.Add(gift);
				}
				break;
			case GuildPaymentListRequest _:
				payingGuild = guild != null;
				SetResult(reply, payingGuild ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case SellSomeItemsRequestPacket _:
				payingGuild = false;
				break;
			case LerningGuildSkillRequest learn:
				GuildSkillElement skill = skillRows.find(learn.skill_no);
				if (guild == null || guild.info.leader_no != me.No || skill == null || guild.info.lv < skill.learn_guild_lv || guild.info.deliveryPoint < skill.cost_point)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				object learnt = guild.info;
				if (skill.skill_type == (int)GuildSkillElement.SkillType.SKILL_TYPE_ACTIVE)
				{
					activeSkills.GetOrCreateValue(guild).Add(new GuildSkillInfo { skill_no = skill.skill_no });
				}
				else
				{
					typeof(GuildInfo).GetField(skillLevels[skill.effect_kind]).SetValue(learnt, skill.effect_level);
				}
				guild.info = (GuildInfo)learnt;
				guild.info.deliveryPoint -= skill.cost_point;
				break;
			case GuildSkillListRequest _:
				// An effect over is told as none (GuildStatusExec counts any end time as in effect).
				List<GuildSkillInfo> known = guild != null ? activeSkills.GetOrCreateValue(guild) : new List<GuildSkillInfo>();
				((GuildSkillListResponse)reply).list = known.ConvertAll(s => s.enable_time > DateTime.Now ? s : new GuildSkillInfo { skill_no = s.skill_no }).ToArray();
				break;
			case GuildSkillUseRequest use:
				List<GuildSkillInfo> usable = guild != null ? activeSkills.GetOrCreateValue(guild) : new List<GuildSkillInfo>();
				int inUse = usable.FindIndex(s => s.skill_no == use.skill_no);
				GuildSkillElement active = inUse >= 0 ? skillRows.find(use.skill_no) : null;
				BuffExElementList effect = active != null ? buffTable.find(active.effect_value) : null;
				if (effect == null || usable[inUse].enable_time > DateTime.Now || guild.info.deliveryPoint < active.use_cost_point)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.info.deliveryPoint -= active.use_cost_point;
				usable[inUse] = new GuildSkillInfo { skill_no = use.skill_no, enable_time = DateTime.Now.AddSeconds(effect.list[0].effect_time) };
				foreach (Accounts.Character member in guild.members)
				{
					buffs.GetOrCreateValue(member).Add(new KeyValuePair<BuffExInfo, DateTime>(new BuffExInfo { id = effect.id, isEnable = true, time_end = effect.list[0].effect_time }, DateTime.Now));
				}
				break;
			case GuildGuardianLvUpRequest up:
				List<GuardianData> raising = guild != null ? guardians.GetOrCreateValue(guild) : new List<GuardianData>();
				int at = raising.FindIndex(g => g.uid == up.guardianId);
				GuardianLevelsElement level = at >= 0 ? levelRows.find(raising[at].exp) : null;
				GuardianLevelsElement next = level != null ? levelRows.findFromLevel(level.level + 1) : null;
				if (next == null || guild.info.deliveryPoint < next.exp - raising[at].exp)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.info.deliveryPoint -= next.exp - raising[at].exp;
				GuardianData raised = raising[at];
				raised.exp = next.exp;
				raising[at] = raised;
				break;
			case GuildLevelUpCheckRequest _:
				GuildRankUpElement rank = guild != null ? rankRows.find(guild.info.lv + 1) : null;
				if (reply is GuildLevelUpCheckResponse check)
				{
					// The next level's skills, learnt or not (none past the last level); a condition unmet is no error.
					check.infoS = rank == null ? new GuildLevelUpCheckResponse.GuildLevelUpCheckInfo[0] : new[] { new GuildLevelUpCheckResponse.GuildLevelUpCheckInfo { condType = GuildLevelUpCondType.SKILL, skillarray = rank.wording_skill_array, member_cnt = guild.members.Count, wordingTitle = rank.wording_table_name } };
					check.result_count = check.infoS.Length;
					check.result = guild == null ? ServerApiResult.Error : rank != null && !CanLevelUp(guild) ? ServerApiResult.AchieveNotClear : ServerApiResult.GUILD_LEVELUP_SUCCESS;
				}
				break;
			case GuildRoomRentalInfoRequestPacket _:
				if (reply is GuildRoomRentalInfoResponsePacket rentals)
				{
					rentals.info = guild != null && guildRooms.Contains(guild) ? Sections(guild).ToArray() : new GuildRoomRentalInfoResponsePacket.InfoData[0];
					rentals.enable_open_section_id = new int[0];
				}
				break;
			case GuildRoomFacilityEnableRentalRequestPacket _:
				if (reply is GuildRoomFacilityEnableRentalResponsePacket rentable)
				{
					GuildRoomFacilityElement[] rows = facilityRows.elements ?? new GuildRoomFacilityElement[0];
					rentable.house_array = Array.ConvertAll(rows, f => f.id);
					rentable.guild_array = new int[rows.Length];
				}
				break;
			case GuildRoomFacilityRentalRequestPacket rent:
				GuildRoomRentalInfoResponsePacket.InfoData section = guild != null && guildRooms.Contains(guild) ? Sections(guild).Find(f => f.index == rent.facility_index) : null;
				GuildRoomFacilityElement facility = facilityRows.find((int)rent.facility_type);
				if (section == null || facility == null || guild.info.leader_no != me.No || rent.rental_date < facility.min_rental_day || rent.rental_date > facility.max_rental_day
					|| guild.info.deliveryPoint < facility.cost * rent.rental_date)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				guild.info.deliveryPoint -= facility.cost * rent.rental_date;
				section.facility_type = facility.id;
				section.left_time = rent.rental_date * 86400;
				break;
			case GuildRoomFacilityEntryRequestPacket entry:
				// The farm rented in the section: its room (one a guild), whose map the member then enters, its plots and their counts.
				GuildRoomRentalInfoResponsePacket.InfoData rented = guild != null && guildRooms.Contains(guild) ? Sections(guild).Find(f => f.index == entry.facility_index && f.facility_type != 0) : null;
				GuildRoomFacilityElement farm = rented != null ? facilityRows.find(rented.facility_type) : null;
				if (farm == null || !(reply is GuildRoomFacilityEntryResponsePacket entered))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				int room = accounts.rooms.FindIndex(r => r.roomMode == PvpRoomMode.Default && r.any_master_id == guild.info.guild_no);
				if (room < 0)
				{
					accounts.rooms.Add(new PvpRoomDetailInfo { room_uid = accounts.NextSerial(), roomMode = PvpRoomMode.Default, any_master_id = guild.info.guild_no, map_no = farmMap, playerInfoS = new PvpRoomPalyerInfo[0], teamInfoS = new PvpRoomTeamInfo[0] });
					room = accounts.rooms.Count - 1;
				}
				Me.roomUid = entered.TimeStamp = accounts.rooms[room].room_uid;
				GuildRoomFarmLevelUpElement counts = farmLevels.FindInExp(farm.level_up_table, rented.exp);
				entered.Section = new GuildRoomSectionInfo { section_count_field = counts.section_count_field, section_count_fish = counts.section_count_fish, section_count_mine = counts.section_count_mine, section_count_tree = counts.section_count_tree };
				entered.DecorationList = plots.GetOrCreateValue(guild).ConvertAll(f => { f.time_left = Left(f); return f; }).ToArray();
				break;
			case GuildRoomFarmPlantSeedRequestPacket plant:
				// A seed bought for its price (no item given) or one from the bag, on an empty plot of the guild's farm.
				CropElement seed = seedRows.find(plant.item_id);
				List<GuildRoomFacilityInfo> sown = guild != null ? plots.GetOrCreateValue(guild) : null;
				InventoryListResponsePacket.Bag used;
				if (seed == null || sown == null || sown.Exists(f => f.farm_kind == (int)plant.farm_kind && f.farm_index == plant.farm_index)
					|| (plant.item_unique_id == 0 ? me.money < seed.cost : !Accounts.Take(Bag(me), plant.item_unique_id, 1, out used)))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				me.money -= plant.item_unique_id == 0 ? seed.cost : 0;
				GuildRoomFacilityInfo seeded = new GuildRoomFacilityInfo { farm_kind = (int)plant.farm_kind, farm_index = plant.farm_index, seed_item_id = seed.id };
				sown.Add(seeded);
				growing.Add(seeded, Growing.Sown(seed));
				break;
			case GuildRoomFarmSingleGetRequestPacket one:
				// A plot not sown (or cleared) is empty: seed 0.
				GuildRoomFacilityInfo plot = Plot(guild, one.farm_kind, one.farm_index);
				if (guild == null || !(reply is GuildRoomFarmSingleGetResponsePacket got))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				got.info = plot == null ? new GuildRoomFarmSingleGetResponsePacket.InfoData() : new GuildRoomFarmSingleGetResponsePacket.InfoData { seed_item_id = plot.seed_item_id, time_left = Left(plot), harvest_flg = plot.harvest_flg, bonus_value = plot.bonus_value };
				break;
			case GuildRoomFarmHarvestRequestPacket harvest:
				// A ripe plot's crop that is left.
				GuildRoomFacilityInfo grown = Plot(guild, harvest.farm_kind, harvest.farm_index);
				if (grown == null || Left(grown) > 0 || !(reply is GuildRoomFarmHarvestResponsePacket crop))
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				int left = growing.GetOrCreateValue(grown).left;
				crop.harvest_info = left > 0 ? new[] { new GuildRoomHarvestInfo { item_id = seedRows.find(grown.seed_item_id).crop_item, item_count = left } } : new GuildRoomHarvestInfo[0];
				break;
			case GuildRoomFarmHarvestGainRequestPacket gain:
				// Some of a ripe plot's crop into the bag.
				GuildRoomFacilityInfo taking = Plot(guild, gain.farm_kind, gain.farm_index);
				Growing crops = taking != null && Left(taking) == 0 ? growing.GetOrCreateValue(taking) : null;
				if (crops == null || gain.gain_count <= 0 || gain.gain_count > crops.left)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				crops.left -= gain.gain_count;
				int material = seedRows.find(taking.seed_item_id).crop_item;
				GuildHouse house = House();
				if (gain.is_bag || house == null)
				{
					accounts.Give(Bag(me), material, gain.gain_count);
				}
				else
				{
					// Not to the bag: the room's materials (the house's stone and wood).
					house.materials[material] = house.Material(material) + gain.gain_count;
				}
				break;
			case GuildRoomFarmHarvestClearRequestPacket clear:
				// The plot is empty again (its crop left untaken is lost); a vein or a tree grows again.
				GuildRoomFacilityInfo cleared = Plot(guild, clear.farm_kind, clear.farm_index);
				if (cleared == null || Left(cleared) > 0)
				{
					SetResult(reply, ServerApiResult.Error);
				}
				else if (Standing(clear.farm_kind) != null)
				{
					growing.AddOrUpdate(cleared, Growing.Sown(seedRows.find(cleared.seed_item_id)));
				}
				else
				{
					plots.GetOrCreateValue(guild).Remove(cleared);
				}
				break;
			case GuildInfoSetRequest set:
				if (guild == null)
				{
					SetResult(reply, ServerApiResult.Error);
				}
				else if (set.message != null)
				{
					guild.info.message = set.message;
				}
				break;
			}
		}

		/// <summary>The leader raises the guild a level when it has learnt the skills the next level's row names.</summary>
		private string GuildLevelUp()
		{
			Accounts.Guild guild = Me.guild;
			if (guild == null || guild.info.leader_no != Me.No || !CanLevelUp(guild))
			{
				return ((int)ServerApiResult.Error).ToString();
			}
			guild.info.lv++;
			return success;
		}

		private static bool CanLevelUp(Accounts.Guild guild)
		{
			GuildRankUpElement rank = rankRows.find(guild.info.lv + 1);
			return rank != null && Array.TrueForAll(rank.wording_skill_array ?? new int[0], no =>
			{
				GuildSkillElement skill = skillRows.find(no);
				return skill != null && (int)typeof(GuildInfo).GetField(skillLevels[skill.effect_kind]).GetValue(guild.info) >= skill.effect_level;
			});
		}

		/// <summary>
		/// The leader founds the guild room at the rank and for the points the constants ask; every member in the field
		/// is told it opened (the client's notice command, under the name the obfuscator stand-in gives it).
		/// </summary>
		private void OpenGuildRoom()
		{
			Accounts.Guild guild = Me.guild;
			int rank = int.Parse(constants.Find(GameConstants.GUILD_ROOM_CREATE_RANK).value[0]);
			int points = int.Parse(constants.Find(GameConstants.GUILD_ROOM_CREATE_GP).value[0]);
			if (guild == null || guildRooms.Contains(guild) || guild.info.leader_no != Me.No || guild.info.lv < rank || guild.info.deliveryPoint < points)
			{
				return;
			}
			guild.info.deliveryPoint -= points;
			guildRooms.Add(guild);
			foreach (Accounts.Character member in guild.members)
			{
				member.session?.Send(new CommandPacket { command = "3232119153", all_args = ((int)ServerApiResult.ACCESS_DENIED).ToString() });
			}
		}

		/// <summary>The guild's sown plot of the kind and index (null: none); a vein or a tree not yet worked stands grown.</summary>
		private static GuildRoomFacilityInfo Plot(Accounts.Guild guild, StandGwFacilityFarmKind kind, int index)
		{
			List<GuildRoomFacilityInfo> sown = guild != null ? plots.GetOrCreateValue(guild) : null;
			GuildRoomFacilityInfo plot = sown != null ? sown.Find(f => f.farm_kind == (int)kind && f.farm_index == index) : null;
			CropElement standing = Standing(kind);
			if (plot == null && sown != null && standing != null)
			{
				sown.Add(plot = new GuildRoomFacilityInfo { farm_kind = (int)kind, farm_index = index, seed_item_id = standing.id });
				growing.Add(plot, new Growing { ripe = DateTime.Now, left = standing.crop_count });
			}
			return plot;
		}

		/// <summary>What a mine's or a tree's plots grow (the first seed row of the kind, as the client finds it); null for other kinds.</summary>
		private static CropElement Standing(StandGwFacilityFarmKind kind)
		{
			return (int)kind == (int)Farm_Kind.Mine || (int)kind == (int)Farm_Kind.Tree ? Array.Find(seedRows.elements ?? new CropElement[0], e => e.farm_kind == (int)kind) : null;
		}

		/// <summary>The seconds until the plot is ripe (0: ripe).</summary>
		private static int Left(GuildRoomFacilityInfo plot)
		{
			return Math.Max(0, (int)Math.Ceiling((growing.GetOrCreateValue(plot).ripe - DateTime.Now).TotalSeconds));
		}

		private class Growing
		{
			public DateTime ripe;
			public int left;

			/// <summary>A plot sown now with the seed: ripe after the row's time, with the row's crop.</summary>
			public static Growing Sown(CropElement seed)
			{
				return new Growing { ripe = DateTime.Now + seed.harvest_time, left = seed.crop_count };
			}
		}

		/// <summary>The seed rows with the crop each gives (the stand-in's columns of the seed table).</summary>
		private class CropElement : GuildRoomSeedItemElement
		{
			public int crop_item;
			public int crop_count;
		}

		private class CropData : MasterTable<CropData, CropElement>
		{
		}

		private static List<GuildRoomRentalInfoResponsePacket.InfoData> Sections(Accounts.Guild guild)
		{
			List<GuildRoomRentalInfoResponsePacket.InfoData> held = sections.GetOrCreateValue(guild);
			if (held.Count == 0)
			{
				held.Add(new GuildRoomRentalInfoResponsePacket.InfoData());
			}
			return held;
		}

		/// <summary>The guilds that ask for members, but the asker's own.</summary>
		private GuildRecruitListRespons.GuildRecruitInfo[] Recruiting(Accounts.Character asker)
		{
			return accounts.guilds.FindAll(g => g != asker.guild && g.recruit != null).ConvertAll(g => g.recruit).ToArray();
		}

		private static readonly GuildRoomHouseLevelUpData houseLevels = Table<GuildRoomHouseLevelUpData>("glo_GuildRoom_House_LvUpData");
		private static readonly HouseRecipes houseRecipes = Table<HouseRecipes>("glo_GuildRoom_House_RecipeData");
		private static readonly GuildRoomHouseCategoryData houseCategories = Table<GuildRoomHouseCategoryData>("glo_GuildRoom_House_CategoryData");
		private static readonly FurnitureData furnitureRows = Table<FurnitureData>("glo_GuildRoom_FurnitureData");
		/// <summary>The room's stone and wood (the farm's ore and timber).</summary>
		private static int stoneItem => int.Parse(constants.Find("GUILD_ROOM_MATERIAL_STONE_ITEM_ID").value[0]);
		private static int woodItem => int.Parse(constants.Find("GUILD_ROOM_MATERIAL_WOOD_ITEM_ID").value[0]);

		/// <summary>The recipe rows, with the number each is found by.</summary>
		private class HouseRecipes : MasterTable<HouseRecipes, GuildRoomHouseRecipeElement>
		{
			public int IdAt(int index)
			{
				return Convert.ToInt32(KeyAt(index));
			}
		}

		/// <summary>A guild room's house: its store, its layout, the save of the edit under way (null: none), its slots.</summary>
		private class GuildHouse
		{
			public readonly List<Bag> store = new List<Bag>();
			public List<GuildRoomLayoutInfo> layout = new List<GuildRoomLayoutInfo>();
			public List<GuildRoomLayoutInfo> saving;
			public readonly int[] recipes = new int[1];
			public readonly DateTime[] finish = new DateTime[1];
			/// <summary>The room's materials (stone, wood) by item number.</summary>
			public readonly Dictionary<int, int> materials = new Dictionary<int, int>();

			public int Material(int item)
			{
				return materials.TryGetValue(item, out int count) ? count : 0;
			}
		}

		private static readonly ConditionalWeakTable<Accounts.Guild, GuildHouse> houses = new ConditionalWeakTable<Accounts.Guild, GuildHouse>();

		/// <summary>The house of the character's guild, when its room is open; else null.</summary>
		private GuildHouse House()
		{
			Accounts.Guild guild = Me.guild;
			return guild != null && guildRooms.Contains(guild) ? houses.GetOrCreateValue(guild) : null;
		}

		private void AnswerGuildRoomHouse(object request, object reply)
		{
			GuildHouse house = House();
			switch (request)
			{
			case GuildRoomHouseGarageGetRequestPacket _:
				((GuildRoomHouseGarageGetResponsePacket)reply).dataS = house != null ? house.store.ToArray() : new Bag[0];
				break;
			case GuildRoomHouseLevelGetRequestPacket _:
				// The house's level is the highest whose experience it has (a new house has none).
				GuildRoomHouseLevelUpElement[] reached = Array.FindAll(houseLevels.elements, l => house != null && l.exp <= 0);
				((GuildRoomHouseLevelGetResponsePacket)reply).level = reached.Length > 0 ? reached[reached.Length - 1].level : 0;
				break;
			case GuildRoomHouseLayoutGetRequestPacket _:
				((GuildRoomHouseLayoutGetResponsePacket)reply).info = house != null ? house.layout.ToArray() : new GuildRoomLayoutInfo[0];
				break;
			case GuildRoomHouseLayoutStartRequestPacket start:
				// The edit's end makes the saved pieces the layout.
				if (house != null && !start.change_start && house.saving != null)
				{
					foreach (GuildRoomLayoutInfo left in house.layout.FindAll(p => !house.saving.Exists(s => s.item_unique_id == p.item_unique_id)))
					{
						house.store.Add(new Bag { itemNo = left.item_no, itemCount = 1, itemUniqueNo = left.item_unique_id });
					}
					house.store.RemoveAll(b => house.saving.Exists(s => s.item_unique_id == b.itemUniqueNo));
					house.layout = house.saving;
				}
				if (house != null)
				{
					house.saving = null;
				}
				break;
			case GuildRoomHouseLayoutChangeRequestPacket change:
				// A piece of the store or of the layout, placed where the save says.
				Bag piece = house != null ? house.store.Find(b => b.itemUniqueNo == change.item_no) : default(Bag);
				GuildRoomLayoutInfo placed = house != null ? house.layout.Find(p => p.item_unique_id == change.item_no) : null;
				int itemNo = placed != null ? placed.item_no : piece.itemNo;
				if (house == null || house.saving == null || itemNo == 0)
				{
					SetResult(reply, ServerApiResult.Failure);
					break;
				}
				house.saving.RemoveAll(p => p.item_unique_id == change.item_no);
				house.saving.Add(new GuildRoomLayoutInfo { item_no = itemNo, item_unique_id = change.item_no, parent_item_id = change.parent_item_no, attach_point = change.attach_point, client_position_1 = change.position_1, client_position_2 = change.position_2, direction = change.direction });
				break;
			case GuildRoomMaterialInfoRequestPacket _:
				List<GuildRoomMaterialInfo> held = new List<GuildRoomMaterialInfo>();
				foreach (KeyValuePair<int, int> m in house != null ? house.materials : new Dictionary<int, int>())
				{
					held.Add(new GuildRoomMaterialInfo { item_id = m.Key, item_count = m.Value });
				}
				((GuildRoomMaterialInfoResponsePacket)reply).item_array = held.ToArray();
				break;
			case GuildRoomHouseCreateCategoryGetRequestPacket _:
				((GuildRoomHouseCreateCategoryGetResponsePacket)reply).category_list = Array.ConvertAll(houseCategories.elements, c => c.category);
				break;
			case GuildRoomHouseSlotInfoRequestPacket _:
				GuildRoomHouseSlotInfo[] slots = new GuildRoomHouseSlotInfo[house != null ? house.recipes.Length : 0];
				for (int i = 0; i < slots.Length; i++)
				{
					int left = (int)Math.Ceiling(Math.Max(0, (house.finish[i] - DateTime.Now).TotalSeconds));
					slots[i] = new GuildRoomHouseSlotInfo { slot_index = i, recipe_no = house.recipes[i], left_time = left, state = house.recipes[i] == 0 ? GuildRoomHouseSloteState.Empty : left > 0 ? GuildRoomHouseSloteState.Making : GuildRoomHouseSloteState.Complete };
				}
				((GuildRoomHouseSlotInfoResponsePacket)reply).house_slot_info = slots;
				break;
			case GuildRoomHouseCreateRequestPacket create:
				int row = Array.FindIndex(houseRecipes.elements, r => r.category == create.category && r.gp_min <= create.use_guild_point && create.use_guild_point <= r.gp_max);
				GuildRoomHouseCategoryElement kind = Array.Find(houseCategories.elements, c => c.category == create.category);
				if (house == null || row < 0 || create.slot_index < 0 || create.slot_index >= house.recipes.Length || house.recipes[create.slot_index] != 0 || Me.guild.info.deliveryPoint < create.use_guild_point
					|| house.Material(stoneItem) < kind.material_stone || house.Material(woodItem) < kind.material_wood)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				Me.guild.info.deliveryPoint -= create.use_guild_point;
				house.materials[stoneItem] = house.Material(stoneItem) - kind.material_stone;
				house.materials[woodItem] = house.Material(woodItem) - kind.material_wood;
				house.recipes[create.slot_index] = houseRecipes.IdAt(row);
				house.finish[create.slot_index] = DateTime.Now.AddSeconds(houseRecipes.elements[row].create_time);
				break;
			case GuildRoomFurnitureSelRequestPacket sell:
				// A piece of the store sold: it leaves the store, and its row's sale GP go to the guild's points.
				int sold = house != null ? house.store.FindIndex(b => b.itemUniqueNo == sell.item_no) : -1;
				if (sold < 0)
				{
					SetResult(reply, ServerApiResult.Error);
					break;
				}
				Me.guild.info.deliveryPoint += furnitureRows.Find(house.store[sold].itemNo)?.sale_gp ?? 0;
				house.store.RemoveAt(sold);
				break;
			}
		}

		/// <summary>A finished piece taken from its slot into the store (the take command's slot).</summary>
		private void TakeGuildFurniture(int slot)
		{
			GuildHouse house = House();
			if (house == null || slot < 0 || slot >= house.recipes.Length || house.recipes[slot] == 0 || house.finish[slot] > DateTime.Now)
			{
				return;
			}
			GuildRoomHouseRecipeElement recipe = houseRecipes.find(house.recipes[slot]);
			house.recipes[slot] = 0;
			house.store.Add(new Bag { itemNo = recipe.create_furniture_id, itemCount = 1, itemUniqueNo = accounts.NextSerial() });
		}

		/// <summary>The save of a layout edit begins (it clears the floor blocks): the pieces it sends next are the new layout.</summary>
		private void SaveGuildLayout()
		{
			GuildHouse house = House();
			if (house != null)
			{
				house.saving = new List<GuildRoomLayoutInfo>();
			}
		}
	}
}
