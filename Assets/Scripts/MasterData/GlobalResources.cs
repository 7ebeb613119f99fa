/*
 * Holds the loaded master data in one shared instance, GLOBAL_RESOURCES, which start-up fills in
 * two passes. GlobalResourceLoader.LoadSystemData first scans the public instance fields. It keeps
 * those whose type implements IMasterTable and that are still null, and fills each from the file
 * "glo_" plus the field's type name. A table whose file is missing or fails to parse stays null.
 * LoadResourceTables then runs its fixed list of loaders on the same instance, plus the job and
 * character-creation loaders when this_ is set. Every List and Dictionary field starts empty
 * rather than null, so readers can enumerate them before loading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The master data the game holds once loaded (GlobalResourceLoader fills it). A table that was
/// not loaded stays null.
/// </summary>
public class GlobalResources
{
	/// <summary>
	/// The instance both load passes write to; LoadSystemData reads it once when its body starts,
	/// so assigning a new instance mid-load would leave earlier results and later steps on
	/// different objects.
	/// </summary>
	public static GlobalResources GLOBAL_RESOURCES = new GlobalResources();

	/// <summary>The first line of the data revision file (InitGameSystem.LoadXlsDatRevisionInfo).</summary>
	public static string XlsDatDateInfo;

	public static readonly string NGUI = GameConstants.UI_ROOT_PATH;
	/// <summary>
	/// Ends with a slash so a prefab name can be appended directly, as in "Prefabs/MainBase/" +
	/// name.
	/// </summary>
	public static readonly string MAINBASE_PREFAB_PATH = "Prefabs/MainBase/";

	/// <summary>
	/// A reflected table's file follows the field's type, not its name: wepTypeData, of type
	/// WeaponTypeData, is read from glo_WeaponTypeData. Only fields that are null when the scan
	/// starts are loaded, and a field is set only after its table's create returns true.
	/// </summary>
	public AchievementData achievementData;
	public AddSpecialTextToName addSpecialTextToName;
	public AISkillSetData aiSkillSetData;
	public AppTutorialMovieData appTutorialMovieData;
	/// <summary>
	/// Reflected tables load in the order GetFields returns them, which .NET does not promise to be
	/// declaration order, so no table's create may depend on another reflected table already being
	/// set.
	/// </summary>
	public AttackCollisionData attackCollisionData;
	public AttackCollisionGroupData attackCollisionGroupData;
	public AvatarRecycle2Data avatarRecycle2Data;
	public BuffExData buffExData;
	public BuffIconData buffIconData;
	public CameraShakeData cameraShakeData;
	public CameraZoomData cameraZoomData;
	public CampaignData campaignData;
	public ChallengeDungeonData challeDungeonData;
	public ChallengeDungeonFloorData challeDungeonFloorData;
	public ClientRecipesData clientRecipesData;
	public CollectBookItemData collectBookItemData;
	public ConstData constData;
	public DefaultShortcutData defaultShortcutData;
	public DefenseData defenseData;
	public DefenseMissionData defenseMissionData;
	public DefenseRankingRewardData defenseRankingRewardData;
	public EffectData effectData;
	public EmotionData emotionData;
	public EmotionEffectData emotionEffectData;
	public EquipmentData equipmentData;
	public EvolutionDungeonData evoDungeonData;
	public FieldData fieldData;
	public FieldEntranceData fieldEntranceData;
	public FieldMonsterData fieldMonsterData;
	public FieldObjectData fieldObjectData;
	public FieldPortalData fieldPortalData;
	public FieldStatusData fieldStatusData;
	public FixedCameraSettingsData fixedCameraSettingsData;
	public FixedShortcutData fixedShortcutData;
	public FixedShortcutSettingsData fixedShortcutSettingsData;
	public FurnitureData furnitureData;
	public FurniturePlacementData furniturePlacementData;
	public GameGachasData gameGachasData;
	public GuardianLevelsData guardianLevelsData;
	public GuideLineData guideLineData;
	public GuildGuardianData guildGuardianData;
	public GuildGuardianFacilityData guildGuardianFacilityData;
	public GuildGuardianFacilityExpData guildGuardianFacilityExpData;
	public GuildGuardianInfoListData guildGuardianInfoListData;
	public GuildRankUpData guildRankUpData;
	public GuildRoomFacilityData guildRoomFacilityData;
	public GuildRoomFacilityLevelUpData guildRoomFacilityLevelUpData;
	public GuildRoomFarmEffectData guildRoomFarmEffectData;
	public GuildRoomFarmLevelUpData guildRoomFarmLevelUpData;
	public GuildRoomFarmPlacementData guildRoomFarmPlacementData;
	public GuildRoomHouseCategoryData guildRoomHouseCategoryData;
	public GuildRoomHouseLevelUpData guildRoomHouseLevelUpData;
	public GuildRoomHouseRecipeData guildRoomHouseRecipeData;
	public GuildRoomHouseSlotData guildRoomHouseSlotData;
	public GuildRoomRentalSectionData guildRoomRentalSectionData;
	public GuildRoomSeedItemData guildRoomSeedItemData;
	public GuildRoomSeedLotteryData guildRoomSeedLotteryData;
	public GuildSkillData guildSkillData;
	public GuildStyleData guildStyleData;
	public GuildStyleLevelData guildStyleLevelData;
	public HairSalonColorData hairSalonColorData;
	public HairSalonFaceTypeData hairSalonFaceTypeData;
	public HairSalonSkinColorData hairSalonSkinColorData;
	public HairSalonTypeData hairSalonTypeData;
	public HelpBookData helpBookData;
	public ItemArousalData itemArousalData;
	public ItemAstraStockExpData itemAstraStockExpData;
	public ItemAvatarSetsData itemAvatarSetsData;
	public ItemData itemData;
	public ItemExchangeCategoryData itemExchangeCategoryData;
	public ItemExchangeLineupData itemExchangeLineupData;
	public ItemLevelData itemLevelData;
	public ItemTypeEnhanceData itemTypeEnhanceData;
	public JobData jobData;
	public JobDefaultShortcutData jobDefaultShortcutData;
	public JobDefaultSkillData jobDefaultSkillData;
	public JobExampleAvatarData jobExampleAvatarData;
	public LeagueRankingRewardData leagueRankingRewardData;
	public LoginBonussData loginBonussData;
	public MainTowerTransportData mainTowerTransportData;
	public MonsterCollectsData monsterCollectsData;
	public MonsterDropTable monsterDropData;
	public MonsterRaceData monsterRaceData;
	public MyRoomFurniturePlacementData myRoomFurniturePlacementData;
	public MyRoomLevelUpTableData myRoomLevelUpTableData;
	public MyRoomModelRoomData myRoomModelRoomData;
	public MyRoomRecipeCategoryData myRoomRecipeCategoryData;
	public MyRoomRecipeData myRoomRecipeData;
	public MyRoomShopItemCategoryData myRoomShopItemCategoryData;
	public MyRoomShopItemData myRoomShopItemData;
	public MyRoomSizeData myRoomSizeData;
	public MyRoomTypeData myRoomTypeData;
	public NPCData npcData;
	public NpcFilterData npcFilterData;
	public NpcShopData npcShopData;
	public NpcTextData npcTextData;
	public ObjectCollisionData objectCollisionData;
	public OfficialPvData officialPvData;
	public OfficialPvRulesData officialPvRuleData;
	public OfficialPvTournamentData officialPvTournamentData;
	public PaidShopGameGachaData paidShopGameGachaData;
	public PetCollectsData petCollectsData;
	public PetFoodItemData petFoodItemData;
	public PetLevelsData petLevelsData;
	public PetsData petsData;
	public PickupEventData pickupEventData;
	public PresetPvPData presetPvPData;
	public PreviewSettingData previewSettingData;
	public PvRuleData pvRuleData;
	public QuestData questData;
	public QuestGroupData questGroupData;
	public RecoveryInvalidFieldData recoveryInvalidFieldData;
	public RecycleShopData recycleShopData;
	public ReincarnationBonusData reincarnationBonusData;
	public ReincarnationBonusSkillData reincarnationBonusSkillData;
	public ReincarnationLevelCostData reincarnationLevelCostData;
	public ReincarnationTriggerData reincarnationTriggerData;
	public RescueableQuestData rescueableQuestData;
	public RoutineCampaignData routineCampaignData;
	public SecondFeatureSettingData secondFeatureSettingData;
	public SheatheSettingsData sheatheSettingsData;
	public SiegeFortsData siegeFortsData;
	public SiegeObjectData siegeObjectData;
	public SiegeTimeTableData siegeTimeTableData;
	public SkillBoostTableData skillBoostTableData;
	public SkillData skillData;
	public SkillItemData skillItemData;
	public SkillTreeNodeList skillTreeNodeList;
	public SlotBuffData slotBuffData;
	public StatusUpDefsData statusUpDefsData;
	public SummonEventData summonEventData;
	public SwitchActionData switchActionData;
	public TechnicalBattleData technicalBattleData;
	public TechnicalBattleRankingRewardData technicalBattleRankingRewardData;
	public TechnicalBattleRewardData technicalBattleRewardData;
	public TimeLimitResourceData timeLimitResourceData;
	public TipsData tipsData;
	public TotalPointRankingEventData totalPointRankingEventData;
	public TotalPointRankingEventPointRewardData totalPointRankingEventPointRewardData;
	public TotalPointRankingEventRankingRewardData totalPointRankingEventRankingRewardData;
	public TotalPointRankingEventRoomData totalPointRankingEventRoomData;
	public TutorialMovieData tutorialMovieData;
	public TutorialTextData tutorialTextData;
	public UnitCampaignData unitCampaignData;
	public UserRaidData userRaidData;
	public VoiceData voiceData;
	public VoiceSettingsData voiceSettingsData;
	public WeaponCategoryData weaponCategoryData;
	public WebViewUrlData webViewUrlData;
	public WeaponTypeData wepTypeData;
	public WordNGChatData wordNGChatData;
	public WvWControlObjectMenuData wvwControlObjectMenuData;
	public WvWFieldData wvwFieldData;
	public WvWForceObjectData wvwForceObjectData;
	public WvWObjectData wvwObjectData;
	public WvWRankData wvwRankData;
	public WvWTimeTableData wvwTimeTableData;
	public WvWTransportData wvwTransportData;
	public WvWWeaponData wvwWeaponData;
	public WvWWeaponSkillTableData wvwWeaponSkillTableData;
	public ContentInviteData contentInviteData;
	public MonsterListData monsterData;
	/// <summary>
	/// A plain dictionary, not a master table, so the reflective pass skips it and it keeps its
	/// initial empty instance.
	/// </summary>
	public Dictionary<int, MonsterData> monsters = new Dictionary<int, MonsterData>();
	public MonsterDropDataList monsterDropDatas = new MonsterDropDataList();
	/// <summary>
	/// Shares its type with fieldPortalData, so if the reflective pass loads that type, both fields
	/// are filled from the same glo_FieldPortalData file as separate instances.
	/// </summary>
	public FieldPortalData replaceFieldPortalData;
	public ElementData elementData;
	/// <summary>The weapon categories (weaponCategoryData) under the name some callers read them by.</summary>
	public WeaponCategoryData wepCtgriData
	{
		// Being a property rather than a field, the GetFields scan never sees it; it returns
		// whatever weaponCategoryData holds at the time, null until that table is loaded.
		get { return weaponCategoryData; }
	}
	public MotionData motionData;
	public SysmotionData sysMotionData;
	public FLDData fldDat;
	/// <summary>
	/// LoadingImageData implements no IMasterTable, so the reflective pass leaves both this field
	/// and loading_image_data as they are.
	/// </summary>
	public LoadingImageData loadingImageData;
	public LoadingImageData loading_image_data;
	/// <summary>
	/// LoadSystemData creates this with yield_point 5000 only when it is still null, so an instance
	/// made earlier is kept. It then passes SetLooks the face type, hair type, hair colour and skin
	/// colour lists, in that order.
	/// </summary>
	public CharacterCreateSelectionData charCreateSelDat;
	/// <summary>
	/// The four look lists start empty and are swapped for a parsed list only when their glo_Chara
	/// file is found, so a missing file leaves an empty list rather than null. Because
	/// LoadSystemData replaces the field itself through ref, a reference taken before loading still
	/// points at the old empty list.
	/// </summary>
	public List<CharactorPartsInfo> charaFaceTypeList = new List<CharactorPartsInfo>();
	public List<CharactorPartsInfo> charaHairTypeList = new List<CharactorPartsInfo>();
	public List<CharactorColorInfo> charaHairColorList = new List<CharactorColorInfo>();
	public List<CharactorColorInfo> charaSkinColorList = new List<CharactorColorInfo>();
	public List<FieldSpecialInfo> fieldSpecialInfoList = new List<FieldSpecialInfo>();
	/// <summary>
	/// Replaced only when glo_ServerMapping is found; otherwise this empty list stays.
	/// </summary>
	public ServerMappingInfoList serverMappingInfoList = new ServerMappingInfoList();
	public Dictionary<string, AudioClip> audioClip = new Dictionary<string, AudioClip>();
	/// <summary>Motion clips loaded so far, by motion name (PlayerController fills it).</summary>
	public Dictionary<string, AnimationClip> motionAnimClip = new Dictionary<string, AnimationClip>();
	public AccountInfo accountInfo;
	/// <summary>
	/// InitGameSystem sets this to AssetBundleManager.inst before LoadSystemData runs;
	/// LoadResourceTables loads the job and character-creation data only when it is non-null, and
	/// skips both otherwise.
	/// </summary>
	public AssetBundleManager this_;
	public SkillCoolTimeReduceExcludeData skillCoolTimeReduceExcludeData;

	/// <summary>Root the skill menu is created under, and the menu's prefab.</summary>
	public string PREFAB_GROUP = GameConstants.UI_ROOT_PATH;
	public string SKILL_MENU_PANEL_PREFAB = "Prefab/UI/Skill/SkillMenuPanel";

	/// <summary>Items a new character is created wearing (item numbers; 0 for an empty slot).</summary>
	public int[] charaCreateEquips = new int[0];

	/// <summary>The text put before a label; the given prefix itself (none for null).</summary>
	public string GetPrefix(string prefix)
	{
		// Null becomes the empty string, so the result can be concatenated as is; any other
		// prefix, the empty one included, comes back unchanged.
		return prefix ?? string.Empty;
	}

	/// <summary>The item master data (itemData).</summary>
	public ItemData ItemMaster
	{
		// Reads the field on each call, so it returns null before loading and reflects any later
		// replacement of itemData.
		get { return itemData; }
	}

	/// <summary>What the player is doing in this session.</summary>
	public PlayingData PlayingData = new PlayingData();
}
