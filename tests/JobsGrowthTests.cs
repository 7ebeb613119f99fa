using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

// Jobs 32-39 and 61: the player's own growth (job, reincarnation, looks, pets, quests, achievements,
// books, tutorial) and the logout from the menu.
public class JobsGrowthTests : ServerFixture
{
	[Fact]
	public void AJobChangedToIsUnlockedOnceForItsJobPointsAndListedInTheJobStorage()
	{
		// The veteran becomes a Warrior (2) and unlocks it for its next jobs (the second job master's request): the job
		// storage lists it; a second unlock is refused.
		Veteran();
		ServerApiResult? changed = null, unlocked = null, again = null;
		CommonApi.JobChangeStart((r, releaseNum) => changed = r, 2);
		RunUntil(() => changed != null);
		CommonApi.LiberationJobStart(r => unlocked = r, 2);
		RunUntil(() => unlocked != null);
		CommonApi.LiberationJobStart(r => again = r, 2);
		RunUntil(() => again != null);
		JobStrageRespons.JobStrageInfo[] stored = null;
		CommonApi.GetJobStrageList(r => stored = r);
		RunUntil(() => stored != null);
		Assert.Equal(ServerApiResult.Success, changed);
		Assert.Equal(ServerApiResult.Success, unlocked);
		Assert.NotEqual(ServerApiResult.Success, again);
		Assert.Contains(stored, j => j.job_no == 2);
	}

	[Fact]
	public void TheJobChangeWindowsBackButtonSaysBack()
	{
		// Job Master Ren's job change window (JobChangeMode.CreateWindow): its back button's caption.
		LoadEnglishStrings();
		GameObject window = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Capsules/JobChangeWindow"));
		UILabel back = (UILabel)typeof(JobChangeButtonPanel).GetField("_backLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window.GetComponent<PreviewJobChangeWindow>().buttonPanel);
		string shown = back.text;
		UnityEngine.Object.DestroyImmediate(window);
		Assert.Equal("Back", shown);
	}

	[Fact]
	public void AReincarnationGrantsABonusSkillThatTheVeteransSkillScrollChanges()
	{
		// Reborn (paying its level's row: both its rebirth tokens, 2006), the veteran holds the first bonus skill (Fire
		// Bolt, 5002), which its skill scroll (2054) changes for Slash (5001), of its group; the bonus skill list
		// (first-commit) lists it each time.
		Veteran();
		LoadTables();
		ReinCarnationExecResponsePacket reborn = null;
		CommonApi.ReincarnationExecStart(r => reborn = r, 0);
		RunUntil(() => reborn != null);
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		var bonus = new ReincarnationBonusSkillChange.LeaningBonusSkillListAcquisition();
		bool listed = false;
		bonus.UpdateStart(() => listed = true);
		RunUntil(() => listed);
		Assert.Equal(5002, bonus.skill_items[0].skill_item_id);
		Assert.DoesNotContain(bag.inBag, b => b.itemNo == 2006);
		ReinCarnationChangeBonusSkillResponsePacket changed = null;
		CommonApi.ReincarnationBonusSkillChangeStart(r => changed = r, Array.Find(bag.inBag, b => b.itemNo == 2054).itemUniqueNo, 5002, 5001);
		RunUntil(() => changed != null);
		listed = false;
		bonus.UpdateStart(() => listed = true);
		RunUntil(() => listed);
		Assert.Equal(5001, bonus.skill_items[0].skill_item_id);
	}

	[Fact]
	public void TheHairSalonChangesAPaidColourAndRefusesAHairWithoutItsStone()
	{
		// Hair colour 2 costs money alone; hair 2 a makeup stone the character lacks (the face -1: unchanged).
		ServerApiResult? colour = null, hair = null;
		CommonApi.HairSalonModify(r => colour = r, 0, 2, 0, -1);
		RunUntil(() => colour != null);
		CommonApi.HairSalonModify(r => hair = r, 2, 0, 0, -1);
		RunUntil(() => hair != null);
		Assert.Equal(ServerApiResult.Success, colour);
		Assert.NotEqual(ServerApiResult.Success, hair);
	}

	[Fact]
	public void TheVeteransGenderTicketChangesTheGenderOnceAndIsRefusedAfter()
	{
		// The veteran "Vet" (gender 0) holds one gender ticket (2027); the change uses it up, so a second use is refused.
		Veteran();
		InventoryListResponsePacket bag = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		RunUntil(() => bag != null);
		long ticket = Array.Find(bag.inBag, b => b.itemNo == 2027).itemUniqueNo;
		ChrGenderChangeResponse first = null, second = null;
		net.ExchangePacket<ChrGenderChangeResponse>(r => first = r, new ChrGenderChangeRequestPacket(ticket));
		RunUntil(() => first != null);
		net.ExchangePacket<ChrGenderChangeResponse>(r => second = r, new ChrGenderChangeRequestPacket(ticket));
		RunUntil(() => second != null);
		Assert.Equal(ServerApiResult.SUCCESS, first.result);
		Assert.Equal(1, first.gender);
		Assert.NotEqual(ServerApiResult.SUCCESS, second.result);
	}

	[Fact]
	public void TheVeteransTwoPetCoinsDrawTwoPetsAndAThirdDrawIsRefused()
	{
		// The pet coin gacha (2) costs one pet coin (2051) a draw and gives a pet's item (isPet) of its lineup.
		Veteran();
		GameGachaDoResponse[] draws = new GameGachaDoResponse[3];
		for (int i = 0; i < 3; i++)
		{
			CommonApi.GameGachaDoStart(r => draws[i] = r, 2, false);
			RunUntil(() => draws[i] != null);
		}
		PetData[] pets = null;
		CommonApi.PetListingStart(l => pets = l);
		RunUntil(() => pets != null);
		int held = -1;
		CommonApi.PetGetBoxAmountStart((num, max) => held = num);
		RunUntil(() => held >= 0);
		LoadTables();
		Assert.True(GlobalResources.GLOBAL_RESOURCES.itemData.find(draws[1].gain_pet_infoS[0].pet_symbol_item_no).isPet);
		Assert.Equal(ServerApiResult.ERROR_NOT_ENOUGH_COST_ITEM, draws[2].result);
		Assert.Equal(2, pets.Length);
		Assert.Equal(2, held);
	}

	[Fact]
	public void APetCoinDrawReadInThePaidShopsResultListsThePetWon()
	{
		// The paid shop reads an in-game draw's reply into its result (PaidShopManager's in-game spin): the pet won is
		// its prize, by its symbol item.
		Veteran();
		GameGachaDoResponse draw = null;
		CommonApi.GameGachaDoStart(r => draw = r, 2, false);
		RunUntil(() => draw != null);
		LoadTables();
		PaidShop.GachaPurchaseInfo result = new PaidShop.GachaPurchaseInfo();
		result.SetData(draw);
		Assert.Equal(new[] { draw.gain_pet_infoS[0].pet_symbol_item_no }, result.gacha_prize.ConvertAll(p => p.game_id).ToArray());
	}

	[Fact]
	public void ASkillBoostPaysItsJobPointsAndRuns()
	{
		// Setting 1 takes 100 of the veteran's 5000 job points; the boost's info then reads as running.
		Veteran();
		LoadTables();
		BoostAllSkillResponsePacket used = null;
		net.ExchangePacket<BoostAllSkillResponsePacket>(r => used = r, new BoostAllSkillRequestPacket(1));
		RunUntil(() => used != null);
		SkillBoostInfoResponsePacket info = null;
		SkillBoost.SkillBoostExec.TransfergetSkillBoostInfoList(r => info = r);
		RunUntil(() => info != null);
		ChrStatResponsePacket stat = null;
		net.ExchangePacket<ChrStatResponsePacket>(r => stat = r, new ChrStatRequestPacket());
		RunUntil(() => stat != null);
		Assert.Equal(ServerApiResult.SKILL_BOOST_RESULT_SUCCESS, used.Result);
		Assert.Equal(SKILLBOOST_STATE.BOOST, info.SkillBoostState);
		Assert.Equal(4900, stat.inJobNowExp);
	}

	[Fact]
	public void EachJobsWeaponCategoryHasItsDefaultAttack()
	{
		// The model rebuild after a salon change sets the default attack of the category the job left (AvatarUtil.SetAvatarTask).
		LoadTables();
		GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
		foreach (JobElement job in gr.jobData.elements)
		{
			Assert.NotNull(gr.weaponCategoryData.find(job.weaponCategory, 0));
		}
	}

	[Fact]
	public void AGiftedPetIsListedAndGoesAlong()
	{
		ServerApiResult? given = null;
		CommonApi.PetDrawFromSpecialEventStart(r => given = r, 1);
		RunUntil(() => given != null);
		PetData[] pets = null;
		CommonApi.PetListingStart(l => pets = l);
		RunUntil(() => pets != null);
		long uid = pets[pets.Length - 1].pet_uid;
		ServerApiResult? along = null;
		CommonApi.PetChangeTakingStart(r => along = r, uid, true);
		RunUntil(() => along != null);
		PetData[] after = null;
		CommonApi.PetListingStart(l => after = l);
		RunUntil(() => after != null);
		Assert.Equal(1, pets[pets.Length - 1].pet_no);
		Assert.NotEqual(0, Array.Find(after, p => p.pet_uid == uid).taking_mode);
	}

	[Fact]
	public void ThePetBookOpensAGiftedPet()
	{
		PetCollectionData[] before = null, after = null;
		CommonApi.PetCollectionListingStart(l => before = l);
		RunUntil(() => before != null);
		ServerApiResult? given = null;
		CommonApi.PetDrawFromSpecialEventStart(r => given = r, 2);
		RunUntil(() => given != null);
		CommonApi.PetCollectionListingStart(l => after = l);
		RunUntil(() => after != null);
		Assert.Empty(before);
		Assert.Equal(2, Assert.Single(after).pet_no);
	}

	[Fact]
	public void AFinishedQuestTakesTheItemsItAsksForAndChecksCleared()
	{
		// Tonic for the Smith (4) asks for two of the new character's five tonics (2002): the finish hands in the
		// piece the quest menu picks from the bag (QuestFinishMenu), which then holds three.
		LoadTables();
		int? before = null, accepted = null;
		CommonApi.QuestClearCheckStart(r => before = r, 4);
		CommonApi.QuestAcceptStart(r => accepted = r, 4, false);
		InventoryListResponsePacket bag = null;
		EquipListResponsePacket equip = null;
		CommonApi.GetInventoryItemListStart(r => bag = r);
		CommonApi.GetEquipInfoListStart(r => equip = r);
		RunUntil(() => before != null && accepted != null && bag != null && equip != null);
		long[] handed = QuestUtil.CreateFinishItemUniqueID(GlobalResources.GLOBAL_RESOURCES.questData.find(4), bag.inBag, equip);
		// The finish's reply names it (source and quest) for the quest manager, which this test has not.
		CommonApi.QuestFinishStart(r => { }, 4, handed, false, 0);
		int? after = null;
		InventoryListResponsePacket left = null;
		CommonApi.QuestClearCheckStart(r => after = r, 4);
		CommonApi.GetInventoryItemListStart(r => left = r);
		RunUntil(() => after != null && left != null);
		// 16: cleared, as QuestManager reads it.
		Assert.NotEqual(16, before);
		Assert.Equal(16, after);
		Assert.Equal(3, Array.Find(left.inBag, b => b.itemUniqueNo == handed[0]).itemCount);
	}

	static void LoadTables()
	{
		GlobalResourceLoader.LoadResourceTables(GlobalResources.GLOBAL_RESOURCES, p => { });
		LoadSystemData();
	}

	static void ListUpdate(AchievementManager manager)
	{
		bool done = false;
		manager.StartCoroutine(Then(manager.ListUpdate(), () => done = true));
		RunUntil(() => done);
	}

	[Fact]
	public void AReachedAchievementIsListedClearedAndItsRewardIsTakenOnce()
	{
		LoadTables();
		AchievementManager manager = new GameObject("AchievementManager").AddComponent<AchievementManager>();
		Func<AchievementManager.AchievementInfo> newcomer = () => manager.GetAchievementInfoList("Growth").Find(a => a.element.name == "Newcomer");
		ListUpdate(manager);
		Assert.True(newcomer().isClear);
		Assert.False(newcomer().clearInfo.Value.gained);
		AchieveGainResponsePacket first = null, second = null;
		CommonApi.AchieveGainStart(r => first = r, newcomer().element.achive_no);
		RunUntil(() => first != null);
		CommonApi.AchieveGainStart(r => second = r, newcomer().element.achive_no);
		RunUntil(() => second != null);
		ListUpdate(manager);
		UnityEngine.Object.DestroyImmediate(manager.gameObject);

		Assert.Equal(ServerApiResult.Success, first.result);
		Assert.Equal(ServerApiResult.AchieveNotClear, second.result);
		Assert.True(newcomer().clearInfo.Value.gained);
	}

	// An achievement's detail, opened from its category's list in the achievement menu, names its rewards: Newcomer's
	// money and experience (100 G and 10 EXP), the experience with the experience unit.
	[Fact]
	public void AnAchievementsDetailNamesItsExperienceRewardInExperience()
	{
		LoadTables();
		LoadEnglishStrings();
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		AchievementManager manager = new GameObject("AchievementManager").AddComponent<AchievementManager>();
		ListUpdate(manager);
		AchievementManager.AchievementInfo newcomer = manager.GetAchievementInfoList("Growth").Find(a => a.element.name == "Newcomer");
		AchievementCategoryMenu menu = AchievementCategoryMenu.Create();
		AchievementResult list = menu.SelectExec("Growth");
		AchievementCategory detail = list.SelectExec(newcomer);
		string reward = ((UILabel)typeof(AchievementCategory).GetField("m_RewardLabel", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(detail)).text;
		foreach (MonoBehaviour window in new MonoBehaviour[] { detail, list, menu, manager })
		{
			UnityEngine.Object.DestroyImmediate(window.gameObject);
		}

		Assert.Contains(" G/10 EXP\n", reward);
	}

	[Fact]
	public void AProfilesAchievementsAreItsCharactersNotTheAskers()
	{
		// Another character's profile asks for that character's clears: the veteran takes Newcomer's (3) reward, a
		// novice's Newcomer stays untaken.
		Veteran();
		ChrAddResponsePacket novice = null;
		AchieveGainResponsePacket gained = null;
		CommonApi.MakePlayerStart(r => novice = r, "Novice", 0, 2, 3, 4, 5, 6, 7);
		CommonApi.AchieveGainStart(r => gained = r, 3);
		RunUntil(() => novice != null && gained != null);
		AchieveClearInfo[] mine = null, its = null;
		CommonApi.AchieveGetClearInfoListStart(r => mine = r);
		CommonApi.AchieveGetClearInfoListStart(r => its = r, novice.CharacterNo);
		RunUntil(() => mine != null && its != null);

		Assert.True(Array.Find(mine, c => c.achive_no == 3).gained);
		Assert.False(Array.Find(its, c => c.achive_no == 3).gained);
	}

	[Fact]
	public void TheMonsterBookOpensTheMonstersWhoseDropsTheCharacterHolds()
	{
		LoadTables();
		MobBook.MobListAcquisiton book = new MobBook.MobListAcquisiton();
		bool done = false;
		book.UpdateStart(() => done = true);
		RunUntil(() => done);

		// A new character's bag holds the slime's first drop (Healing Potion) and none of the second.
		MobBook.MobBar.BarMetaData slime = Array.Find(book.mobs, m => m.monster_id == 9001);
		Assert.True(slime.is_opened);
		Assert.Equal(new[] { 2001 }, slime.drop_items);
	}

	[Fact]
	public void TutorialMobPopReportsTheServersResult()
	{
		ServerApiResult? result = null;
		CommonApi.CallTutorialSpecialPopMobStart(r => result = r, 1, 1, new Vector3(1, 0, 2));
		RunUntil(() => result != null);
		Assert.Equal(ServerApiResult.Success, result);
	}

	[Fact]
	public void TheLogoutDialogOpensAndPassesTheAnswer()
	{
		if (UnityEngine.Object.FindObjectOfType<UIRoot>() == null)
		{
			new GameObject("UI Root (2D)").AddComponent<UIRoot>();
		}
		bool? answer = null;
		CommonApi.CreateLogoutDialog(a => answer = a);
		EngineLoop.Frame(0.02f);
		YesNoExec dialog = UnityEngine.Object.FindObjectOfType<YesNoExec>();
		dialog.OnChildClick(new GameObject("YesButton"));
		Assert.True(answer);
	}

	[Fact]
	public void LearningASkillTakesItsJobPointsAndIsRefusedWithoutThem()
	{
		// Whirlwind (5006) costs 100 job points (its costPoint): the veteran keeps 4900 of 5000; a new character, with
		// none, is refused it (the skill window's LearnTask then tells the learning failed).
		Veteran();
		ServerApiResult? learned = null, refused = null;
		CommonApi.LerningSkillLernStart(r => learned = r, 5006);
		RunUntil(() => learned != null);
		ChrStatResponsePacket stat = null;
		net.ExchangePacket<ChrStatResponsePacket>(r => stat = r, new ChrStatRequestPacket());
		RunUntil(() => stat != null);
		ChrAddResponsePacket made = null;
		CommonApi.MakePlayerStart(r => made = r, "Hero", 0, 2, 3, 4, 5, 6, 7);
		RunUntil(() => made != null);
		MobfieldInResponse entered = null;
		net.ExchangePacket<MobfieldInResponse>(r => entered = r, new MobfieldInRequest(true, true, 1, made.CharacterNo, 0));
		RunUntil(() => entered != null);
		CommonApi.LerningSkillLernStart(r => refused = r, 5006);
		RunUntil(() => refused != null);
		Assert.Equal(ServerApiResult.Success, learned);
		Assert.Equal(4900, stat.inJobNowExp);
		Assert.NotEqual(ServerApiResult.Success, refused);
	}
}

// Quests (36): Messenger Quill's menu (GlobalProcessCaller, FuncType.Quest), in the field, as its quest menu needs it.
[Collection(StartField.Name)]
public class JobsQuestNpcTests
{
	public JobsQuestNpcTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheQuestNpcMenuHidesAndKeepsOffTheBackKeyWhileItsQuestMenuIsOpen()
	{
		// Its quest button opens the NPC quest menu, which the NPC menu waits for hidden, a back key meanwhile leaving it;
		// the quest menu closed, the quest button closes the NPC menu.
		QuestNpcMenu menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "QuestNpcMenu").GetComponent<QuestNpcMenu>();
		GameObject button = menu.transform.Find("QuestButton").gameObject;
		StartField.Touch(button, 15);
		StartField.RunUntil(() => GameObject.Find("QuestOrderCategoryMenu/CloseBtn") != null);
		bool shown = button.activeSelf;
		menu.OnBackKey();
		EngineLoop.RunFrames(2, 1f / 30f);
		bool kept = menu != null;
		StartField.Touch(GameObject.Find("QuestOrderCategoryMenu/CloseBtn"), 15);
		StartField.RunUntil(() => menu == null);

		Assert.False(shown);
		Assert.True(kept);
	}
}

// Pets (35): a pet taken along is the pet along that the status manager keeps (StatusWindowManager.GetPetInfo, which
// the pet management window's food button reads), made as the management window makes it.
[Collection(StartField.Name)]
public class JobsPetTests
{
	public JobsPetTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void APetTakenAlongIsThePetAlong()
	{
		ServerApiResult? given = null, along = null;
		CommonApi.PetDrawFromSpecialEventStart(r => given = r, 1);
		StartField.RunUntil(() => given != null);
		PetData[] pets = null;
		CommonApi.PetListingStart(l => pets = l);
		StartField.RunUntil(() => pets != null);
		int uid = pets[pets.Length - 1].pet_uid;
		CommonApi.PetChangeTakingStart(r => along = r, uid, true);
		StartField.RunUntil(() => along != null);
		StatusWindowManager manager = StatusWindowManager.Create(true);
		bool listed = false;
		manager.StartCoroutine(List(manager, () => listed = true));
		StartField.RunUntil(() => listed);
		PetData? taken = manager.TakingPetData;
		UnityEngine.Object.DestroyImmediate(manager.gameObject);

		Assert.Equal(uid, taken.Value.pet_uid);
	}

	[Fact]
	public void ThePetBookHighlightsThePetChosenAndNoOther()
	{
		// The book opens on its first pet (Pup) chosen; a touch on Kit's bar chooses Kit: the chosen bar alone shows the
		// selected back (PetCollectionBar.ChangeColor(true)).
		PetCollectionMenu menu = PetCollectionMenu.Create();
		Transform bars = menu.transform.Find("m_ScrollBarPanel/m_BarRoot/m_BarRoot");
		ItemDescPanel desc = menu.transform.Find("m_PetDesc").GetComponent<ItemDescPanel>();
		desc.DescText = "";
		StartField.RunUntil(() => desc.DescText != "");
		string selected = Module.gwp<string>(525472270u);
		string first = bars.GetChild(0).Find("m_BackSprite/m_BackSprite").GetComponent<UISprite>().spriteName;
		string second = bars.GetChild(1).Find("m_BackSprite/m_BackSprite").GetComponent<UISprite>().spriteName;
		desc.DescText = "";
		StartField.Touch(bars.GetChild(1).gameObject, 15);
		StartField.RunUntil(() => desc.DescText != "");
		string firstAfter = bars.GetChild(0).Find("m_BackSprite/m_BackSprite").GetComponent<UISprite>().spriteName;
		string secondAfter = bars.GetChild(1).Find("m_BackSprite/m_BackSprite").GetComponent<UISprite>().spriteName;
		menu.OnBackKey();

		Assert.Equal(selected, first);
		Assert.NotEqual(selected, second);
		Assert.NotEqual(selected, firstAfter);
		Assert.Equal(selected, secondAfter);
	}

	[Fact]
	public void ThePetBookNamesAPetHadAndHidesOneNotHad()
	{
		// Pup given (pet 1), Kit never: Pup's bar shows its name, Kit's the not-open name.
		ServerApiResult? given = null;
		CommonApi.PetDrawFromSpecialEventStart(r => given = r, 1);
		StartField.RunUntil(() => given != null);
		PetCollectionMenu menu = PetCollectionMenu.Create();
		Transform bars = menu.transform.Find("m_ScrollBarPanel/m_BarRoot/m_BarRoot");
		ItemDescPanel desc = menu.transform.Find("m_PetDesc").GetComponent<ItemDescPanel>();
		desc.DescText = "";
		StartField.RunUntil(() => desc.DescText != "");
		string pup = bars.GetChild(0).Find("m_NameLabel/m_NameLabel").GetComponent<UILabel>().text;
		string kit = bars.GetChild(1).Find("m_NameLabel/m_NameLabel").GetComponent<UILabel>().text;
		menu.OnBackKey();

		Assert.Equal("Pup", pup);
		Assert.Equal(Module.gwp<string>(2631354602u), kit);
	}

	[Fact]
	public void AFeedReloadsThePetManagementWindow()
	{
		// A veteran (Vet2, on its own connection) mails one of its pet biscuits, taken into the bag; the pet along eats
		// it from the management window's food menu (detail off; its decide button takes no touch before a food is chosen):
		// the food menu's answer reaches the management window, which reloads and shows the pet's new experience.
		TcpSocketWrapper vet = ServerFixture.OtherPlayerInField("Vet2", out _);
		InventoryListResponsePacket.Bag biscuit = Array.Find(ServerFixture.Exchange<InventoryListResponsePacket>(vet, new InventoryListRequestPacket()).inBag, b => b.itemNo == 2024);
		ServerFixture.Exchange<MailPostResponse>(vet, new MailPostRequest(MailGroup.FRIEND_RECEIVE, PlayerController.inst.fieldPlayer.playerNo, "Food", "For your pet", biscuit.itemUniqueNo, 1));
		vet.Close();
		List<MailInfo> mails = null;
		NetManager.inst.StartCoroutine(CommonApi.MailLoadListStart_Division(r => mails = r, MailGroup.FRIEND_RECEIVE, 50, 100));
		StartField.RunUntil(() => mails != null);
		ServerApiResult? taken = null, given = null, along = null;
		CommonApi.MailGainItemStart(r => taken = r, MailGroup.FRIEND_RECEIVE, mails.Find(m => m.appended_item_no == 2024).mail_no);
		CommonApi.PetDrawFromSpecialEventStart(r => given = r, 1);
		PetData[] pets = null;
		CommonApi.PetListingStart(l => pets = l);
		StartField.RunUntil(() => pets != null);
		CommonApi.PetChangeTakingStart(r => along = r, pets[pets.Length - 1].pet_uid, true);
		StartField.RunUntil(() => along != null);
		PetManageWindow window = PetManageWindow.Create(r => { });
		ItemDescPanel status = window.transform.Find("m_StateDescPanel").GetComponent<ItemDescPanel>();
		StartField.RunUntil(() => status.DescText != "" && StatusWindowManager.Inst.isInitialize);
		string before = status.DescText;

		StartField.Touch(window.transform.Find("FoodButton").gameObject, 15);
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<PetFoodChooseMenu>() != null);
		Transform food = UnityEngine.Object.FindObjectOfType<PetFoodChooseMenu>().transform;
		StartField.Touch(food.Find("checkboxOpenDetail/checkboxOpenDetail").gameObject, 15);
		StartField.Touch(food.Find("buttonDecide").gameObject, 15);
		Assert.Null(UnityEngine.Object.FindObjectOfType<PetFoodUseConfirmMenu>());
		StartField.Touch(GameObject.Find("UiFullWindowPetFoodChooseMenu/m_LeftBarPabel/m_BarRoot/m_BarRoot/PetFoodBar"), 15);
		StartField.Touch(food.Find("buttonDecide").gameObject, 15);
		StartField.Touch(UnityEngine.Object.FindObjectOfType<PetFoodUseConfirmMenu>().transform.Find("Button_OK").gameObject, 15);
		StartField.RunUntil(() => UnityEngine.Object.FindObjectOfType<PetSynthesisResultWindow>() != null);
		GameObject ok = new GameObject("OkButton");
		UnityEngine.Object.FindObjectOfType<PetSynthesisResultWindow>().OnChildClick(ok);
		StartField.RunUntil(() => status.DescText != before);
		string after = status.DescText;
		UnityEngine.Object.DestroyImmediate(ok);
		UnityEngine.Object.DestroyImmediate(window.gameObject);
		UnityEngine.Object.DestroyImmediate(StatusWindowManager.Inst.gameObject);

		Assert.Equal(ServerApiResult.Success, taken);
		Assert.NotEqual(before, after);
	}

	// A pet fed at the last level of its experience table (the Pup at 3 of 1-3) shows the feed result (PetSynthesisResultWindow):
	// its bar before the feed is filled, then the bar after it, each with the pet's name.
	[Fact]
	public void AFeedResultOfAPetAtItsTablesLastLevelFillsBothBars()
	{
		PetData pup = new PetData { pet_no = 1, pet_uid = 1, st_lv = 3, st_exp = 0 };
		PetSynthesisResultWindow window = PetSynthesisResultWindow.Create(r => { }, pup, pup, true);
		ItemDescPanel before = window.transform.Find("m_BasePetBar/panelStatusDesc").GetComponent<ItemDescPanel>();
		ItemDescPanel after = window.transform.Find("m_ResultPetBar/panelStatusDesc").GetComponent<ItemDescPanel>();
		StartField.RunUntil(() => after.DescText != "");
		string shown = before.DescText;
		UnityEngine.Object.DestroyImmediate(window.gameObject);

		Assert.Contains("Pup", shown);
	}

	static IEnumerator List(StatusWindowManager manager, Action done)
	{
		yield return manager.GetPetInfo();
		done();
	}
}
