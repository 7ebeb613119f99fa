/*
 * Holds one-line static helpers on CommonApi. Most build client request objects, and a few read
 * single values from settings, UI labels, transforms and server info. Each Create method builds a
 * new request by passing its arguments straight to the matching constructor, in the same order. It
 * adds no checks, defaults or caching, so every call returns a fresh object and any validation
 * belongs to the request types. Overloads mirror the constructor overloads, and C# picks one by
 * argument count and types. No member keeps state or needs a call order, and the getters' return
 * types line up so their results can be chained into one another.
 */
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine.Networking;
using UnityEngine;
using System.Security.Cryptography;

public partial class CommonApi : CommonUtil
{
    /// <summary>
    /// Takes twenty arguments. Only the sixteenth argument tells it apart from the other
    /// twenty-argument overload below: an int here (value9), a bool there (flag3). A call whose
    /// sixteenth argument is 5 binds here, and one whose sixteenth is true binds below. Arguments
    /// reach the constructor unchanged and in order. Swapping two of the same-typed ints value1 to
    /// value8 still compiles but builds a different request.
    /// </summary>
    internal static PvpMakeRoomRequest CreatePvpMakeRoomRequest(int value1, int value2, int value3, int value4, string text1, string text2, FieldVsRule rule, int value5, PvpRoomMode mode, int value6, int value7, int value8, bool flag1, PvRuleElement.TeamType teamType, bool flag2, int value9, int value10, string text3, bool flag3, int value11)
    {
        return new PvpMakeRoomRequest(value1, value2, value3, value4, text1, text2, rule, value5, mode, value6, value7, value8, flag1, teamType, flag2, value9, value10, text3, flag3, value11);
    }

    /// <summary>
    /// Five-argument list overload. A call comes here, not to the four-argument form, when a
    /// PvRuleElement.TeamType and a trailing bool follow the mode.
    /// </summary>
    internal static PvpListRequest CreatePvpListRequest(bool flag1, int value, PvpRoomMode mode, PvRuleElement.TeamType teamType, bool flag2)
    {
        return new PvpListRequest(flag1, value, mode, teamType, flag2);
    }

    /// <summary>
    /// With four arguments the last must be an int. For example, CreatePvpListRequest(false, 2,
    /// mode, 9) binds here because 9 cannot convert to TeamType.
    /// </summary>
    internal static PvpListRequest CreatePvpListRequest(bool flag, int value1, PvpRoomMode mode, int value2)
    {
        return new PvpListRequest(flag, value1, mode, value2);
    }

    /// <summary>
    /// roomId is a long, so an int id widens implicitly and callers holding an int need no cast.
    /// </summary>
    internal static PvpRoomDetailRequest CreatePvpRoomDetailRequest(long roomId)
    {
        return new PvpRoomDetailRequest(roomId);
    }

    /// <summary>
    /// Reserve and reserve-cancel requests both take one long roomId. This factory does not check
    /// that the room exists or that a reservation is pending.
    /// </summary>
    internal static PvpReserveRequest CreatePvpReserveRequest(long roomId)
    {
        return new PvpReserveRequest(roomId);
    }

    internal static PvpRoomPlayerDetailRequest CreatePvpRoomPlayerDetailRequest(long roomId)
    {
        return new PvpRoomPlayerDetailRequest(roomId);
    }

    internal static PvpReserveCancelRequest CreatePvpReserveCancelRequest(long roomId)
    {
        return new PvpReserveCancelRequest(roomId);
    }

    /// <summary>
    /// As with the other room factories, nothing here stops a force-start being built for any id,
    /// including 0 or a negative value.
    /// </summary>
    internal static PvpForceStartRequest CreatePvpForceStartRequest(long roomId)
    {
        return new PvpForceStartRequest(roomId);
    }

    /// <summary>
    /// First of four overloads that differ only in how many trailing arguments they take: course
    /// alone, then one int, two ints, and two ints plus a bool. C# picks by argument count, so
    /// CreatePvpTotalRankingRequest(c, 10) resolves to the two-argument form below.
    /// </summary>
    internal static PvpTotalRankingRequest CreatePvpTotalRankingRequest(PvpTotalRankingCorse course)
    {
        return new PvpTotalRankingRequest(course);
    }

    internal static PvpTotalRankingRequest CreatePvpTotalRankingRequest(PvpTotalRankingCorse course, int value1)
    {
        return new PvpTotalRankingRequest(course, value1);
    }

    internal static PvpTotalRankingRequest CreatePvpTotalRankingRequest(PvpTotalRankingCorse course, int value1, int value2)
    {
        return new PvpTotalRankingRequest(course, value1, value2);
    }

    /// <summary>
    /// The bool is accepted only after both ints. No overload takes course and flag alone, so a
    /// caller that needs the flag must also supply value1 and value2.
    /// </summary>
    internal static PvpTotalRankingRequest CreatePvpTotalRankingRequest(PvpTotalRankingCorse course, int value1, int value2, bool flag)
    {
        return new PvpTotalRankingRequest(course, value1, value2, flag);
    }

    /// <summary>
    /// Parameterless, and each call returns a separate new packet, so callers can build one per
    /// send without sharing an instance.
    /// </summary>
    internal static InspectionRankingBoardOrderRequestPacket CreateInspectionRankingBoardOrderRequestPacket()
    {
        return new InspectionRankingBoardOrderRequestPacket();
    }

    /// <summary>
    /// The single int is forwarded as given, with no range check here.
    /// </summary>
    internal static InspectionRankingBoardMyRankRequestPacket CreateInspectionRankingBoardMyRankRequestPacket(int value)
    {
        return new InspectionRankingBoardMyRankRequestPacket(value);
    }

    internal static MissionClearListRequest CreateMissionClearListRequest()
    {
        return new MissionClearListRequest();
    }

    /// <summary>
    /// MissionTotalRankingRequest and MissionBestRankingListRequest (next factory) both take one
    /// int. Because their return types differ, using one factory's result where the other type is
    /// expected fails at compile time.
    /// </summary>
    internal static MissionTotalRankingRequest CreateMissionTotalRankingRequest(int value)
    {
        return new MissionTotalRankingRequest(value);
    }

    internal static MissionBestRankingListRequest CreateMissionBestRankingListRequest(int value)
    {
        return new MissionBestRankingListRequest(value);
    }

    /// <summary>
    /// Second twenty-argument overload. After flag2 it takes two bools (flag3, flag4) and then
    /// three ints. The first overload instead takes two ints, a string, a bool and an int. This
    /// form has no string in that tail, so it cannot carry the text3 value the first overload
    /// accepts.
    /// </summary>
    internal static PvpMakeRoomRequest CreatePvpMakeRoomRequest(int value1, int value2, int value3, int value4, string text1, string text2, FieldVsRule rule, int value5, PvpRoomMode mode, int value6, int value7, int value8, bool flag1, PvRuleElement.TeamType teamType, bool flag2, bool flag3, bool flag4, int value9, int value10, int value11)
    {
        return new PvpMakeRoomRequest(value1, value2, value3, value4, text1, text2, rule, value5, mode, value6, value7, value8, flag1, teamType, flag2, flag3, flag4, value9, value10, value11);
    }

    internal static TechnicalBattleResultRequestPacket CreateTechnicalBattleResultRequestPacket()
    {
        return new TechnicalBattleResultRequestPacket();
    }

    internal static TechnicalBattleClearListRequestPacket CreateTechnicalBattleClearListRequestPacket()
    {
        return new TechnicalBattleClearListRequestPacket();
    }

    /// <summary>
    /// value and flag are forwarded in that order. C# has no conversion between bool and int, so
    /// swapping them fails to compile instead of building a wrong request.
    /// </summary>
    internal static TechnicalBattleRankingRequestPacket CreateTechnicalBattleRankingRequestPacket(int value, bool flag)
    {
        return new TechnicalBattleRankingRequestPacket(value, flag);
    }

    internal static TechnicalBattleBestRankingListRequest CreateTechnicalBattleBestRankingListRequest(int value, bool flag)
    {
        return new TechnicalBattleBestRankingListRequest(value, flag);
    }

    /// <summary>
    /// Two ints then a bool, all passed through unchanged. The two ints share a type, so their
    /// order is not caught by the compiler.
    /// </summary>
    internal static TechnicalBattleGuildMemberListRequest CreateTechnicalBattleGuildMemberListRequest(int value1, int value2, bool flag)
    {
        return new TechnicalBattleGuildMemberListRequest(value1, value2, flag);
    }

    internal static BlackListGetRequest CreateBlackListGetRequest()
    {
        return new BlackListGetRequest();
    }

    /// <summary>
    /// playerId is an int here, unlike the long ids taken by the item, room and pet factories. A
    /// long id therefore needs an explicit cast before it can be passed.
    /// </summary>
    internal static BlackListChangeRequest CreateBlackListChangeRequest(int playerId, bool flag)
    {
        return new BlackListChangeRequest(playerId, flag);
    }

    /// <summary>
    /// Two strings follow the player id. Both are strings, so passing them in the wrong order still
    /// compiles and yields a different request.
    /// </summary>
    internal static BlackReportRequest CreateBlackReportRequest(int playerId, string text1, string text2)
    {
        return new BlackReportRequest(playerId, text1, text2);
    }

    internal static AchieveStatusListRequest CreateAchieveStatusListRequest()
    {
        return new AchieveStatusListRequest();
    }

    /// <summary>
    /// Paired with the one-int overload below; C# chooses between them by argument count.
    /// </summary>
    internal static AchieveClearListRequest CreateAchieveClearListRequest()
    {
        return new AchieveClearListRequest();
    }

    internal static AchieveClearListRequest CreateAchieveClearListRequest(int value)
    {
        return new AchieveClearListRequest(value);
    }

    /// <summary>
    /// value is a long, so an int widens implicitly. achieveEvent is an enum, and an integer
    /// converts to it only with a cast, except the literal 0, which converts implicitly to any
    /// enum.
    /// </summary>
    internal static AchieveEventRequest CreateAchieveEventRequest(AchieveEvent achieveEvent, long value)
    {
        return new AchieveEventRequest(achieveEvent, value);
    }

    /// <summary>
    /// achieveId and flag are forwarded unchanged; the factory does not check that the id exists.
    /// </summary>
    internal static AchieveGainRequest CreateAchieveGainRequest(int achieveId, bool flag)
    {
        return new AchieveGainRequest(achieveId, flag);
    }

    internal static MainTowerTransportRequest CreateMainTowerTransportRequest(int value)
    {
        return new MainTowerTransportRequest(value);
    }

    /// <summary>
    /// Overload with a long second argument. CreateMainTowerTransportRequest(3, 7) binds here
    /// because 7 widens to long, while a single argument uses the one-int form above.
    /// </summary>
    internal static MainTowerTransportRequest CreateMainTowerTransportRequest(int value1, long value2)
    {
        return new MainTowerTransportRequest(value1, value2);
    }

    /// <summary>
    /// No arguments; each call creates a new request.
    /// </summary>
    internal static EverydayLoginGetInfoRequest CreateEverydayLoginGetInfoRequest()
    {
        return new EverydayLoginGetInfoRequest();
    }

    internal static LoginBonusGetRequestPacket CreateLoginBonusGetRequestPacket()
    {
        return new LoginBonusGetRequestPacket();
    }

    internal static CharSpecialBonusInfoRequest CreateCharSpecialBonusInfoRequest()
    {
        return new CharSpecialBonusInfoRequest();
    }

    /// <summary>
    /// Not a factory. It returns the IgnoreDrawRangeNoticeServerOnPlatform value of the given
    /// setting without storing it, so a later change to the setting shows up on the next call.
    /// </summary>
    internal static bool GetIgnoreDrawRangeNoticeServerOnPlatform(AvabelSetting setting)
    {
        return setting.IgnoreDrawRangeNoticeServerOnPlatform;
    }

    /// <summary>
    /// x and y are floats. Int arguments widen implicitly, but double values need a cast or the f
    /// suffix, so 1.5 must be written 1.5f.
    /// </summary>
    internal static MapRadarRequest CreateMapRadarRequest(float x, float y)
    {
        return new MapRadarRequest(x, y);
    }

    /// <summary>
    /// inventoryType and flag are forwarded as given; any InventoryType value is accepted here.
    /// </summary>
    internal static InventoryFullListRequestPacket CreateInventoryFullListRequestPacket(InventoryType inventoryType, bool flag)
    {
        return new InventoryFullListRequestPacket(inventoryType, flag);
    }

    /// <summary>
    /// locked is forwarded as given, so this one factory serves both values of the flag, for
    /// example (id, true) and (id, false).
    /// </summary>
    internal static ItemLockRequest CreateItemLockRequest(long itemId, bool locked)
    {
        return new ItemLockRequest(itemId, locked);
    }

    /// <summary>
    /// message is passed unchanged. This method does not trim it, check its length or reject null.
    /// </summary>
    internal static GuildMessagePostRequest CreateGuildMessagePostRequest(string message)
    {
        return new GuildMessagePostRequest(message);
    }

    internal static GuildMessageListRequest CreateGuildMessageListRequest()
    {
        return new GuildMessageListRequest();
    }

    /// <summary>
    /// Two-int overload; with no arguments, the parameterless form above is chosen instead.
    /// </summary>
    internal static GuildMessageListRequest CreateGuildMessageListRequest(int value1, int value2)
    {
        return new GuildMessageListRequest(value1, value2);
    }

    /// <summary>
    /// skillId is forwarded without checking that the skill is known.
    /// </summary>
    internal static GuildSkillUseRequest CreateGuildSkillUseRequest(int skillId)
    {
        return new GuildSkillUseRequest(skillId);
    }

    internal static GuildSkillListRequest CreateGuildSkillListRequest()
    {
        return new GuildSkillListRequest();
    }

    internal static NearCharacterInfoRequest CreateNearCharacterInfoRequest()
    {
        return new NearCharacterInfoRequest();
    }

    internal static GuildLevelUpCheckRequest CreateGuildLevelUpCheckRequest()
    {
        return new GuildLevelUpCheckRequest();
    }

    /// <summary>
    /// group is a MailGroup enum; an integer needs a cast to reach this parameter, except the
    /// literal 0.
    /// </summary>
    internal static MailLoadRequest CreateMailLoadRequest(MailGroup group)
    {
        return new MailLoadRequest(group);
    }

    /// <summary>
    /// Both arguments are short. An int constant in the range -32768 to 32767, such as 20, converts
    /// implicitly. An int variable needs a (short) cast, and in an unchecked context (short)40000
    /// wraps to -25536.
    /// </summary>
    internal static FriendMailRequestPacket CreateFriendMailRequestPacket(short value1, short value2)
    {
        return new FriendMailRequestPacket(value1, value2);
    }

    internal static GuildMailRequestPacket CreateGuildMailRequestPacket(short value1, short value2)
    {
        return new GuildMailRequestPacket(value1, value2);
    }

    internal static FriendSendMailRequestPacket CreateFriendSendMailRequestPacket(short value1, short value2)
    {
        return new FriendSendMailRequestPacket(value1, value2);
    }

    /// <summary>
    /// Same short pair as the friend, guild and friend-send packets above, so the same casting
    /// rules apply. Only the method name decides which of the four types is built.
    /// </summary>
    internal static GuildSendMailRequestPacket CreateGuildSendMailRequestPacket(short value1, short value2)
    {
        return new GuildSendMailRequestPacket(value1, value2);
    }

    /// <summary>
    /// value2 is the only long. A long argument in any int slot fails to compile, but an int fits
    /// every numeric slot, so positions must match the constructor. text1 and text2 are both
    /// strings and can be swapped without a compile error.
    /// </summary>
    internal static MailPostRequest CreateMailPostRequest(MailGroup group, int value1, string text1, string text2, long value2, int value3)
    {
        return new MailPostRequest(group, value1, text1, text2, value2, value3);
    }

    /// <summary>
    /// The id array is handed over as received. This method neither copies nor checks it, so null
    /// or empty arrays reach the constructor unchanged.
    /// </summary>
    internal static DeleteSendFriendMailRequestPacket CreateDeleteSendFriendMailRequestPacket(int[] mailIds)
    {
        return new DeleteSendFriendMailRequestPacket(mailIds);
    }

    internal static DeleteSendGuildMailRequestPacket CreateDeleteSendGuildMailRequestPacket(int[] mailIds)
    {
        return new DeleteSendGuildMailRequestPacket(mailIds);
    }

    /// <summary>
    /// mailId is a long, so an int id widens implicitly.
    /// </summary>
    internal static MailDeleteRequest CreateMailDeleteRequest(MailGroup group, long mailId)
    {
        return new MailDeleteRequest(group, mailId);
    }

    /// <summary>
    /// Four arguments in fixed order: group, mailId, an int, then a bool.
    /// </summary>
    internal static MailGainItemRequest CreateMailGainItemRequest(MailGroup group, long mailId, int value, bool flag)
    {
        return new MailGainItemRequest(group, mailId, value, flag);
    }

    /// <summary>
    /// Both flags are bool?, so a caller may pass null for either. This method forwards null as is
    /// and does not turn it into false.
    /// </summary>
    internal static MailModifyRequest CreateMailModifyRequest(MailGroup group, long mailId, bool? flag1, bool? flag2)
    {
        return new MailModifyRequest(group, mailId, flag1, flag2);
    }

    /// <summary>
    /// Two ints passed through in order; their meaning is defined by GuildStyleUseRequest.
    /// </summary>
    internal static GuildStyleUseRequest CreateGuildStyleUseRequest(int value1, int value2)
    {
        return new GuildStyleUseRequest(value1, value2);
    }

    internal static GuildStyleListRequest CreateGuildStyleListRequest()
    {
        return new GuildStyleListRequest();
    }

    internal static ShopCourseAffectRequest CreateShopCourseAffectRequest()
    {
        return new ShopCourseAffectRequest();
    }

    /// <summary>
    /// questId and flag are forwarded unchanged.
    /// </summary>
    internal static QuestRandomAutoAcceptRequest CreateQuestRandomAutoAcceptRequest(int questId, bool flag)
    {
        return new QuestRandomAutoAcceptRequest(questId, flag);
    }

    /// <summary>
    /// values is a long[]. C# has no implicit conversion from int[] to long[], so an int array must
    /// be converted before it can be passed. The array is forwarded without copying.
    /// </summary>
    internal static QuestFinishRequest CreateQuestFinishRequest(int questId, long[] values, bool flag, int value)
    {
        return new QuestFinishRequest(questId, values, flag, value);
    }

    internal static QuestClearReserveRequest CreateQuestClearReserveRequest(int questId)
    {
        return new QuestClearReserveRequest(questId);
    }

    /// <summary>
    /// items uses the nested QuestUtilInfo.WorldItemSendInfo type and is forwarded as the same
    /// array reference.
    /// </summary>
    internal static QuestWorldItemSendRequest CreateQuestWorldItemSendRequest(int questId, QuestUtilInfo.WorldItemSendInfo[] items)
    {
        return new QuestWorldItemSendRequest(questId, items);
    }

    internal static QuestAcceptListRequest CreateQuestAcceptListRequest()
    {
        return new QuestAcceptListRequest();
    }

    internal static QuestClearListRequest CreateQuestClearListRequest()
    {
        return new QuestClearListRequest();
    }

    internal static AchiveAccountListRequest CreateAchiveAccountListRequest()
    {
        return new AchiveAccountListRequest();
    }

    /// <summary>
    /// Both arguments are strings, so their order is not checked by the compiler.
    /// </summary>
    internal static MigrationRequest CreateMigrationRequest(string text1, string text2)
    {
        return new MigrationRequest(text1, text2);
    }

    /// <summary>
    /// Two ints in order; neither is validated here.
    /// </summary>
    internal static JobModifyRequest CreateJobModifyRequest(int value1, int value2)
    {
        return new JobModifyRequest(value1, value2);
    }

    internal static JobStrageRequest CreateJobStrageRequest()
    {
        return new JobStrageRequest();
    }

    internal static DungeonClearListRequest CreateDungeonClearListRequest()
    {
        return new DungeonClearListRequest();
    }

    internal static SkillBoostListRequestPacket CreateSkillBoostListRequestPacket()
    {
        return new SkillBoostListRequestPacket();
    }

    internal static SkillBoostUseRequestPacket CreateSkillBoostUseRequestPacket(int value)
    {
        return new SkillBoostUseRequestPacket(value);
    }

    /// <summary>
    /// Six arguments in fixed order. items and values are separate arrays, and nothing here checks
    /// that their lengths match or that either is non-null.
    /// </summary>
    internal static TradeUploadRequest CreateTradeUploadRequest(long value1, int value2, bool flag, int value3, MinimumItemInfo[] items, long[] values)
    {
        return new TradeUploadRequest(value1, value2, flag, value3, items, values);
    }

    /// <summary>
    /// Two longs then a bool; int arguments widen into the long slots.
    /// </summary>
    internal static TradeDownloadRequest CreateTradeDownloadRequest(long value1, long value2, bool flag)
    {
        return new TradeDownloadRequest(value1, value2, flag);
    }

    /// <summary>
    /// Two longs in order. Both share a type, so swapping them compiles.
    /// </summary>
    internal static TradeExchangeRequest CreateTradeExchangeRequest(long value1, long value2)
    {
        return new TradeExchangeRequest(value1, value2);
    }

    /// <summary>
    /// listType is the enum nested in TradeListRequest itself. values is forwarded as the same
    /// long[] reference.
    /// </summary>
    internal static TradeListRequest CreateTradeListRequest(int value1, int value2, TradeListRequest.ListType listType, long[] values)
    {
        return new TradeListRequest(value1, value2, listType, values);
    }

    /// <summary>
    /// teamName is forwarded unchanged, with no length or null check here.
    /// </summary>
    internal static OfficialPvPTeamEntryRequestPacket CreateOfficialPvPTeamEntryRequestPacket(string teamName, int value)
    {
        return new OfficialPvPTeamEntryRequestPacket(teamName, value);
    }

    internal static OfficialPvPRecruitOnOffRequestPacket CreateOfficialPvPRecruitOnOffRequestPacket(int value)
    {
        return new OfficialPvPRecruitOnOffRequestPacket(value);
    }

    /// <summary>
    /// CreateOPvPGetTeamInfoRequest and CreateOPvPAppRequest below both take two ints, so only the
    /// method name decides which request type is built from the same values.
    /// </summary>
    internal static OPvPGetTeamInfoRequest CreateOPvPGetTeamInfoRequest(int value1, int value2)
    {
        return new OPvPGetTeamInfoRequest(value1, value2);
    }

    internal static OPvPGetCallForJobRequest CreateOPvPGetCallForJobRequest(int value)
    {
        return new OPvPGetCallForJobRequest(value);
    }

    internal static OPvPAppRequest CreateOPvPAppRequest(int value1, int value2)
    {
        return new OPvPAppRequest(value1, value2);
    }

    internal static OPvPGetAppListRequest CreateOPvPGetAppListRequest(int value)
    {
        return new OPvPGetAppListRequest(value);
    }

    /// <summary>
    /// Three ints forwarded in order; any of them may be zero or negative as far as this method is
    /// concerned.
    /// </summary>
    internal static OPvPAnsAppResultSendRequest CreateOPvPAnsAppResultSendRequest(int value1, int value2, int value3)
    {
        return new OPvPAnsAppResultSendRequest(value1, value2, value3);
    }

    internal static OfficialPvPRecAppAnsRequest CreateOfficialPvPRecAppAnsRequest(int value)
    {
        return new OfficialPvPRecAppAnsRequest(value);
    }

    internal static OPvPTeamMemberRequest CreateOPvPTeamMemberRequest(int value)
    {
        return new OPvPTeamMemberRequest(value);
    }

    /// <summary>
    /// Two-int overload; one argument binds to the form above instead.
    /// </summary>
    internal static OPvPTeamMemberRequest CreateOPvPTeamMemberRequest(int value1, int value2)
    {
        return new OPvPTeamMemberRequest(value1, value2);
    }

    /// <summary>
    /// text comes before value here, while CreateOPvPForcedSecessionRequest below alternates
    /// string, int, string, int. Both forward their arguments without reordering.
    /// </summary>
    internal static OPvPSecessionRequest CreateOPvPSecessionRequest(string text, int value)
    {
        return new OPvPSecessionRequest(text, value);
    }

    /// <summary>
    /// The two strings and two ints alternate. Swapping text1 with text2, or value1 with value2,
    /// compiles.
    /// </summary>
    internal static OPvPForcedSecessionRequest CreateOPvPForcedSecessionRequest(string text1, int value1, string text2, int value2)
    {
        return new OPvPForcedSecessionRequest(text1, value1, text2, value2);
    }

    internal static OPvPGetAffTableRequest CreateOPvPGetAffTableRequest(int value)
    {
        return new OPvPGetAffTableRequest(value);
    }

    internal static OPvPFinalFirstRequest CreateOPvPFinalFirstRequest(int value)
    {
        return new OPvPFinalFirstRequest(value);
    }

    internal static OPvPFriendTeamInfoRequest CreateOPvPFriendTeamInfoRequest(int value)
    {
        return new OPvPFriendTeamInfoRequest(value);
    }

    /// <summary>
    /// The OGvG factories here each take a single int, forwarded unchanged.
    /// </summary>
    internal static OGvGMakeRequest CreateOGvGMakeRequest(int value)
    {
        return new OGvGMakeRequest(value);
    }

    internal static OGvGGetAffTableRequest CreateOGvGGetAffTableRequest(int value)
    {
        return new OGvGGetAffTableRequest(value);
    }

    internal static OGvGGetGuildRequest CreateOGvGGetGuildRequest(int value)
    {
        return new OGvGGetGuildRequest(value);
    }

    internal static OTPvPGetNextBattleInfoRequest CreateOTPvPGetNextBattleInfoRequest(int value1, int value2)
    {
        return new OTPvPGetNextBattleInfoRequest(value1, value2);
    }

    /// <summary>
    /// One-int variant with a different return type from the two-int request above, so the two are
    /// not overloads of each other.
    /// </summary>
    internal static OTPvPGetNextBattleInfoRequestTeamOutside CreateOTPvPGetNextBattleInfoRequestTeamOutside(int value)
    {
        return new OTPvPGetNextBattleInfoRequestTeamOutside(value);
    }

    /// <summary>
    /// itemId is the only long; the three ints after it are forwarded in the order given.
    /// </summary>
    internal static WeaponSlotInstallingRequest CreateWeaponSlotInstallingRequest(long itemId, int value1, int value2, int value3)
    {
        return new WeaponSlotInstallingRequest(itemId, value1, value2, value3);
    }

    /// <summary>
    /// The weapon factories from here through CreateWeaponElementStrRequest share the (long itemId,
    /// int) shape, apart from the installing request above. The return type is the only difference
    /// between them.
    /// </summary>
    internal static WeaponSlotLockReleaseRequest CreateWeaponSlotLockReleaseRequest(long itemId, int value)
    {
        return new WeaponSlotLockReleaseRequest(itemId, value);
    }

    internal static WeaponElementAddRequest CreateWeaponElementAddRequest(long itemId, int value)
    {
        return new WeaponElementAddRequest(itemId, value);
    }

    internal static WeaponElementStrRequest CreateWeaponElementStrRequest(long itemId, int value)
    {
        return new WeaponElementStrRequest(itemId, value);
    }

    internal static SiegeMakeAllianceRequest CreateSiegeMakeAllianceRequest()
    {
        return new SiegeMakeAllianceRequest();
    }

    internal static SiegeRecuitFlgOnOffRequest CreateSiegeRecuitFlgOnOffRequest()
    {
        return new SiegeRecuitFlgOnOffRequest();
    }

    internal static SiegeGetCallForJobListRequest CreateSiegeGetCallForJobListRequest()
    {
        return new SiegeGetCallForJobListRequest();
    }

    /// <summary>
    /// name is forwarded unchanged; an empty or null name is not rejected here.
    /// </summary>
    internal static SiegeGetCallForJobListFromNameRequest CreateSiegeGetCallForJobListFromNameRequest(string name)
    {
        return new SiegeGetCallForJobListFromNameRequest(name);
    }

    internal static SiegeGetAllianceInfoRequest CreateSiegeGetAllianceInfoRequest(int value)
    {
        return new SiegeGetAllianceInfoRequest(value);
    }

    internal static SiegeSendAppRequest CreateSiegeSendAppRequest(int value)
    {
        return new SiegeSendAppRequest(value);
    }

    internal static SiegeGetAppListRequest CreateSiegeGetAppListRequest()
    {
        return new SiegeGetAppListRequest();
    }

    /// <summary>
    /// Two ints forwarded in order; their meaning is left to SiegeAnsAppResRequest.
    /// </summary>
    internal static SiegeAnsAppResRequest CreateSiegeAnsAppResRequest(int value1, int value2)
    {
        return new SiegeAnsAppResRequest(value1, value2);
    }

    internal static SiegeRecAppAnsRequest CreateSiegeRecAppAnsRequest()
    {
        return new SiegeRecAppAnsRequest();
    }

    internal static SiegeGetAllianceGuildRequest CreateSiegeGetAllianceGuildRequest(int value)
    {
        return new SiegeGetAllianceGuildRequest(value);
    }

    /// <summary>
    /// Two ints in order; both share a type, so swapping them compiles.
    /// </summary>
    internal static SiegeAllianceReleaseRequest CreateSiegeAllianceReleaseRequest(int value1, int value2)
    {
        return new SiegeAllianceReleaseRequest(value1, value2);
    }

    /// <summary>
    /// Three ints forwarded in the order given, with no range checks.
    /// </summary>
    internal static GuildGuardianDeliveRequest CreateGuildGuardianDeliveRequest(int value1, int value2, int value3)
    {
        return new GuildGuardianDeliveRequest(value1, value2, value3);
    }

    internal static GuildGuardianGetDeliveRequest CreateGuildGuardianGetDeliveRequest()
    {
        return new GuildGuardianGetDeliveRequest();
    }

    internal static GuildGuardianGetRequest CreateGuildGuardianGetRequest(int value)
    {
        return new GuildGuardianGetRequest(value);
    }

    internal static GuildGuardianGetInfoRequest CreateGuildGuardianGetInfoRequest()
    {
        return new GuildGuardianGetInfoRequest();
    }

    /// <summary>
    /// guardianId is a long, matching the other guardian factories that act on one guardian.
    /// </summary>
    internal static GuildGuardianLvUpRequest CreateGuildGuardianLvUpRequest(long guardianId)
    {
        return new GuildGuardianLvUpRequest(guardianId);
    }

    /// <summary>
    /// Takes the guardian id plus six ints. The confirm factory below has the identical signature,
    /// so the method name alone decides which request type is built from the same values.
    /// </summary>
    internal static GuildGuardianStUpRequest CreateGuildGuardianStUpRequest(long guardianId, int value1, int value2, int value3, int value4, int value5, int value6)
    {
        return new GuildGuardianStUpRequest(guardianId, value1, value2, value3, value4, value5, value6);
    }

    internal static GuildGuardianStUpConfirmRequest CreateGuildGuardianStUpConfirmRequest(long guardianId, int value1, int value2, int value3, int value4, int value5, int value6)
    {
        return new GuildGuardianStUpConfirmRequest(guardianId, value1, value2, value3, value4, value5, value6);
    }

    internal static GuildGuardianFacilityUpRequest CreateGuildGuardianFacilityUpRequest(int value, int[] values1, int[] values2)
    {
        return new GuildGuardianFacilityUpRequest(value, values1, values2);
    }

    /// <summary>
    /// Overload that adds a third int array; with exactly three arguments the form above is chosen.
    /// None of the arrays is checked for null or for matching length.
    /// </summary>
    internal static GuildGuardianFacilityUpRequest CreateGuildGuardianFacilityUpRequest(int value, int[] values1, int[] values2, int[] values3)
    {
        return new GuildGuardianFacilityUpRequest(value, values1, values2, values3);
    }

    internal static GuildGuardianGetFacilityInfoRequest CreateGuildGuardianGetFacilityInfoRequest()
    {
        return new GuildGuardianGetFacilityInfoRequest();
    }

    internal static GuildGuardianChangeRequest CreateGuildGuardianChangeRequest(long guardianId)
    {
        return new GuildGuardianChangeRequest(guardianId);
    }

    internal static GuildGuardianReleaseRequest CreateGuildGuardianReleaseRequest(long guardianId)
    {
        return new GuildGuardianReleaseRequest(guardianId);
    }

    /// <summary>
    /// guardianId and the int are forwarded unchanged.
    /// </summary>
    internal static GuildGuardianRebirthRequest CreateGuildGuardianRebirthRequest(long guardianId, int value)
    {
        return new GuildGuardianRebirthRequest(guardianId, value);
    }

    internal static GuildGuardianGetInfoLAlliRequest CreateGuildGuardianGetInfoLAlliRequest(int value)
    {
        return new GuildGuardianGetInfoLAlliRequest(value);
    }

    /// <summary>
    /// No arguments; this differs from the one-int factory above in return type, not by
    /// overloading.
    /// </summary>
    internal static GuildGuardianGetInfoLAllAllianceRequest CreateGuildGuardianGetInfoLAllAllianceRequest()
    {
        return new GuildGuardianGetInfoLAllAllianceRequest();
    }

    /// <summary>
    /// Uses narrow types: ushort 0 to 65535, byte 0 to 255, short -32768 to 32767. Int variables
    /// need explicit casts, and in an unchecked context (byte)300 gives 44.
    /// </summary>
    internal static HairSalonModifyRequest CreateHairSalonModifyRequest(ushort value1, byte value2, byte value3, short value4, bool flag)
    {
        return new HairSalonModifyRequest(value1, value2, value3, value4, flag);
    }

    internal static CollectBookAnalyzeRequest CreateCollectBookAnalyzeRequest(long itemId)
    {
        return new CollectBookAnalyzeRequest(itemId);
    }

    /// <summary>
    /// value3 is a byte, so an int constant from 0 to 255 converts implicitly and anything else
    /// needs a cast.
    /// </summary>
    internal static CollectBookDisplayListRequest CreateCollectBookDisplayListRequest(int value1, int value2, byte value3)
    {
        return new CollectBookDisplayListRequest(value1, value2, value3);
    }

    /// <summary>
    /// Same signature as the factory above; only the method name decides the request type.
    /// </summary>
    internal static CollectBookDisplayListShortRequest CreateCollectBookDisplayListShortRequest(int value1, int value2, byte value3)
    {
        return new CollectBookDisplayListShortRequest(value1, value2, value3);
    }

    /// <summary>
    /// The permission enum is nested in CollectBookPermissionGetResponse, so the request shares
    /// that response type's enum.
    /// </summary>
    internal static CollectBookPermissionSetRequest CreateCollectBookPermissionSetRequest(CollectBookPermissionGetResponse.AccessPermission permission)
    {
        return new CollectBookPermissionSetRequest(permission);
    }

    internal static CollectBookPermissionGetRequest CreateCollectBookPermissionGetRequest(int value)
    {
        return new CollectBookPermissionGetRequest(value);
    }

    internal static CollectBookRegisterPaperRequest CreateCollectBookRegisterPaperRequest(long itemId, int value)
    {
        return new CollectBookRegisterPaperRequest(itemId, value);
    }

    /// <summary>
    /// itemId is forwarded unchanged.
    /// </summary>
    internal static CollectBookGetPaperResisteredIdRequest CreateCollectBookGetPaperResisteredIdRequest(long itemId)
    {
        return new CollectBookGetPaperResisteredIdRequest(itemId);
    }

    internal static RandomCharaListGetRequest CreateRandomCharaListGetRequest()
    {
        return new RandomCharaListGetRequest();
    }

    /// <summary>
    /// Like the flag getter above, this reads from the AvabelSetting passed in, here by calling
    /// GetDataOnPlatform. The result is returned directly and not stored.
    /// </summary>
    internal static AvabelSetting.Data GetSettingDataOnPlatform(AvabelSetting setting)
    {
        return setting.GetDataOnPlatform();
    }

    internal static ShopProductConsumeRequest CreateShopProductConsumeRequest(int value1, int value2, bool flag)
    {
        return new ShopProductConsumeRequest(value1, value2, flag);
    }

    /// <summary>
    /// Four-argument overload that adds a trailing int; three arguments bind to the form above.
    /// </summary>
    internal static ShopProductConsumeRequest CreateShopProductConsumeRequest(int value1, int value2, bool flag, int value3)
    {
        return new ShopProductConsumeRequest(value1, value2, flag, value3);
    }

    /// <summary>
    /// Two ints forwarded in order.
    /// </summary>
    internal static ShopRandomStatusProductGainRequest CreateShopRandomStatusProductGainRequest(int value1, int value2)
    {
        return new ShopRandomStatusProductGainRequest(value1, value2);
    }

    internal static FortInfoListRequest CreateFortInfoListRequest()
    {
        return new FortInfoListRequest();
    }

    internal static FortInfoDetailRequest CreateFortInfoDetailRequest()
    {
        return new FortInfoDetailRequest();
    }

    /// <summary>
    /// Three-argument overload of CreatePvpMakeRoomRequest (int, mode, int). Its arity keeps it
    /// distinct from the twenty-argument forms.
    /// </summary>
    internal static PvpMakeRoomRequest CreatePvpMakeRoomRequest(int value1, PvpRoomMode mode, int value2)
    {
        return new PvpMakeRoomRequest(value1, mode, value2);
    }

    internal static ChallengeItemListRequest CreateChallengeItemListRequest(int value)
    {
        return new ChallengeItemListRequest(value);
    }

    internal static ChallengeItemExpertRequest CreateChallengeItemExpertRequest(long itemId)
    {
        return new ChallengeItemExpertRequest(itemId);
    }

    internal static ChallengeItemPayRequest CreateChallengeItemPayRequest(int value)
    {
        return new ChallengeItemPayRequest(value);
    }

    /// <summary>
    /// value2 is a short. catalogItem is forwarded as the same reference, with no null check here.
    /// </summary>
    internal static ChallengeItemGainRequest CreateChallengeItemGainRequest(int value1, bool flag, CatalogItemInfo catalogItem, short value2)
    {
        return new ChallengeItemGainRequest(value1, flag, catalogItem, value2);
    }

    internal static ChallengeDungeonClearListRequest CreateChallengeDungeonClearListRequest()
    {
        return new ChallengeDungeonClearListRequest();
    }

    internal static EquipBuffListRequestPacket CreateEquipBuffListRequestPacket()
    {
        return new EquipBuffListRequestPacket();
    }

    internal static PvpCountResultRequest CreatePvpCountResultRequest()
    {
        return new PvpCountResultRequest();
    }

    internal static EquipListRequestPacket CreateEquipListRequestPacket()
    {
        return new EquipListRequestPacket();
    }

    internal static ChrStatRequestPacket CreateChrStatRequestPacket()
    {
        return new ChrStatRequestPacket();
    }

    internal static AreaPartyGetMyAcceptPartyRequest CreateAreaPartyGetMyAcceptPartyRequest()
    {
        return new AreaPartyGetMyAcceptPartyRequest();
    }

    internal static GuildChangeMasterAskRequest CreateGuildChangeMasterAskRequest(int value)
    {
        return new GuildChangeMasterAskRequest(value);
    }

    internal static GuildChangeMasterAnsRequest CreateGuildChangeMasterAnsRequest(int value)
    {
        return new GuildChangeMasterAnsRequest(value);
    }

    /// <summary>
    /// Two ints in order; both share a type, so the compiler does not catch a swap.
    /// </summary>
    internal static GuildSetSubLeaderRequest CreateGuildSetSubLeaderRequest(int value1, int value2)
    {
        return new GuildSetSubLeaderRequest(value1, value2);
    }

    internal static WvWGetforceInfoRequest CreateWvWGetforceInfoRequest()
    {
        return new WvWGetforceInfoRequest();
    }

    /// <summary>
    /// One-int overload; with no arguments, the form above is chosen.
    /// </summary>
    internal static WvWGetforceInfoRequest CreateWvWGetforceInfoRequest(int value)
    {
        return new WvWGetforceInfoRequest(value);
    }

    internal static WvWGetAreaInfoRequest CreateWvWGetAreaInfoRequest()
    {
        return new WvWGetAreaInfoRequest();
    }

    internal static WvWGetFieldInfoRequest CreateWvWGetFieldInfoRequest()
    {
        return new WvWGetFieldInfoRequest();
    }

    internal static WvWObjectHealRequest CreateWvWObjectHealRequest(int value1, int value2)
    {
        return new WvWObjectHealRequest(value1, value2);
    }

    /// <summary>
    /// This status request takes (value1, value2, flag). CreateWvWObjectAddStatus2Request further
    /// down takes an extra int before the flag. The two build different types and are not
    /// overloads.
    /// </summary>
    internal static WvWObjectAddStatusRequest CreateWvWObjectAddStatusRequest(int value1, int value2, bool flag)
    {
        return new WvWObjectAddStatusRequest(value1, value2, flag);
    }

    internal static WvWPassFieldRequest CreateWvWPassFieldRequest()
    {
        return new WvWPassFieldRequest();
    }

    internal static WvWTransportFieldRequest CreateWvWTransportFieldRequest(int value)
    {
        return new WvWTransportFieldRequest(value);
    }

    internal static WvWChargeRequest CreateWvWChargeRequest(int value)
    {
        return new WvWChargeRequest(value);
    }

    /// <summary>
    /// Three ints in fixed order, none checked here.
    /// </summary>
    internal static WvWSpecialSummonRequest CreateWvWSpecialSummonRequest(int value1, int value2, int value3)
    {
        return new WvWSpecialSummonRequest(value1, value2, value3);
    }

    internal static WvWObjectMenuInfoGetRequest CreateWvWObjectMenuInfoGetRequest()
    {
        return new WvWObjectMenuInfoGetRequest();
    }

    internal static WvWReturnLobbyRequest CreateWvWReturnLobbyRequest()
    {
        return new WvWReturnLobbyRequest();
    }

    internal static WvWObjectAddStatus2Request CreateWvWObjectAddStatus2Request(int value1, int value2, int value3, bool flag)
    {
        return new WvWObjectAddStatus2Request(value1, value2, value3, flag);
    }

    /// <summary>
    /// Ordering is int, bool, int. Swapping the bool with an int does not compile.
    /// </summary>
    internal static MobBookListGetRequest CreateMobBookListGetRequest(int value1, bool flag, int value2)
    {
        return new MobBookListGetRequest(value1, flag, value2);
    }

    /// <summary>
    /// flag is forwarded unchanged.
    /// </summary>
    internal static AchieveGainAllRequest CreateAchieveGainAllRequest(bool flag)
    {
        return new AchieveGainAllRequest(flag);
    }

    /// <summary>
    /// The id array is forwarded as received; an empty or null array is not turned away here.
    /// </summary>
    internal static PetSellRequest CreatePetSellRequest(long[] petIds)
    {
        return new PetSellRequest(petIds);
    }

    /// <summary>
    /// flag and value are nullable. Passing null for one and a value for the other is allowed, and
    /// both are forwarded as given.
    /// </summary>
    internal static PetChangeStateRequest CreatePetChangeStateRequest(long petId, bool? flag, int? value)
    {
        return new PetChangeStateRequest(petId, flag, value);
    }

    internal static PetListingRequest CreatePetListingRequest()
    {
        return new PetListingRequest();
    }

    internal static PetDrawAllFromShopRequest CreatePetDrawAllFromShopRequest()
    {
        return new PetDrawAllFromShopRequest();
    }

    internal static PetGetStatusEffectRequest CreatePetGetStatusEffectRequest(long petId, int value1, int value2)
    {
        return new PetGetStatusEffectRequest(petId, value1, value2);
    }

    /// <summary>
    /// items is forwarded as the same array reference; its contents and length are not checked
    /// here.
    /// </summary>
    internal static PetFeedRequest CreatePetFeedRequest(long petId, MinimumItemInfo[] items)
    {
        return new PetFeedRequest(petId, items);
    }

    /// <summary>
    /// materialIds is forwarded unchanged, and duplicates in it are not removed here.
    /// </summary>
    internal static PetMixRequest CreatePetMixRequest(long petId, long[] materialIds, bool flag)
    {
        return new PetMixRequest(petId, materialIds, flag);
    }

    internal static PetEvolveRequest CreatePetEvolveRequest(long petId)
    {
        return new PetEvolveRequest(petId);
    }

    internal static PetCollectionListingRequest CreatePetCollectionListingRequest()
    {
        return new PetCollectionListingRequest();
    }

    internal static PetDrawSpecialEventRequest CreatePetDrawSpecialEventRequest(int value)
    {
        return new PetDrawSpecialEventRequest(value);
    }

    /// <summary>
    /// items and value are forwarded as given.
    /// </summary>
    internal static WorldOverCopyRequest CreateWorldOverCopyRequest(MinimumItemInfo[] items, int value)
    {
        return new WorldOverCopyRequest(items, value);
    }

    internal static WorldOverCopy2Request CreateWorldOverCopy2Request()
    {
        return new WorldOverCopy2Request();
    }

    internal static WorldOverInfoGetRequest CreateWorldOverInfoGetRequest()
    {
        return new WorldOverInfoGetRequest();
    }

    /// <summary>
    /// Both ints are nullable. For example, (null, 5) reaches the constructor as null and 5, with
    /// no default filled in here.
    /// </summary>
    internal static WorldOverInfoSetRequest CreateWorldOverInfoSetRequest(int? value1, int? value2)
    {
        return new WorldOverInfoSetRequest(value1, value2);
    }

    internal static UserRaidStartUIDRequestPacket CreateUserRaidStartUIDRequestPacket()
    {
        return new UserRaidStartUIDRequestPacket();
    }

    /// <summary>
    /// The raid factories that take an int forward it unchanged.
    /// </summary>
    internal static UserRaidRewardRequestPacket CreateUserRaidRewardRequestPacket(int value)
    {
        return new UserRaidRewardRequestPacket(value);
    }

    internal static UserRaidAcceptRequestPacket CreateUserRaidAcceptRequestPacket(int value)
    {
        return new UserRaidAcceptRequestPacket(value);
    }

    internal static UserRaidInfoRequestPacket CreateUserRaidInfoRequestPacket(int value)
    {
        return new UserRaidInfoRequestPacket(value);
    }

    internal static GetItemStatusRequest CreateGetItemStatusRequest(long itemId)
    {
        return new GetItemStatusRequest(itemId);
    }

    /// <summary>
    /// Three AmountStackInfo arrays follow two longs. They share one type, so their positions must
    /// match the constructor, because a swap is not a compile error.
    /// </summary>
    internal static BuildArosalRequest CreateBuildArosalRequest(long value1, long value2, AmountStackInfo[] stacks1, AmountStackInfo[] stacks2, AmountStackInfo[] stacks3)
    {
        return new BuildArosalRequest(value1, value2, stacks1, stacks2, stacks3);
    }

    /// <summary>
    /// value and flag are forwarded in order.
    /// </summary>
    internal static GameGachaDoRequest CreateGameGachaDoRequest(int value, bool flag)
    {
        return new GameGachaDoRequest(value, flag);
    }

    internal static GameGachaListRequest CreateGameGachaListRequest(int value)
    {
        return new GameGachaListRequest(value);
    }

    /// <summary>
    /// itemId is a long; value is an int forwarded unchanged.
    /// </summary>
    internal static ItemTypeEnhancesRequest CreateItemTypeEnhancesRequest(long itemId, int value)
    {
        return new ItemTypeEnhancesRequest(itemId, value);
    }

    /// <summary>
    /// Passes key unchanged to ConstData.Find. What comes back for a missing key is decided by
    /// Find, not here.
    /// </summary>
    internal static ConstElement FindConstElement(ConstData data, string key)
    {
        return data.Find(key);
    }

    /// <summary>
    /// Wraps Unity's PlayerPrefs.HasKey, which reports whether a preference is saved under key.
    /// This method only reads.
    /// </summary>
    internal static bool HasPlayerPrefsKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    internal static EventCharacterResetRequest CreateEventCharacterResetRequest()
    {
        return new EventCharacterResetRequest();
    }

    internal static CrystalCaseCrystallizeRequest CreateCrystalCaseCrystallizeRequest(long value1, int value2, InventoryType inventoryType, long value3)
    {
        return new CrystalCaseCrystallizeRequest(value1, value2, inventoryType, value3);
    }

    /// <summary>
    /// Same four-part signature as the crystallize factory above, so only the name decides which
    /// type is built.
    /// </summary>
    internal static CrystalCaseRestoreRequest CreateCrystalCaseRestoreRequest(long value1, int value2, InventoryType inventoryType, long value3)
    {
        return new CrystalCaseRestoreRequest(value1, value2, inventoryType, value3);
    }

    internal static CrystalCaseListRequest CreateCrystalCaseListRequest()
    {
        return new CrystalCaseListRequest();
    }

    internal static CrystalCaseGetAddStatusRequest CreateCrystalCaseGetAddStatusRequest()
    {
        return new CrystalCaseGetAddStatusRequest();
    }

    internal static NicoTeamGetTeamDetailRequest CreateNicoTeamGetTeamDetailRequest()
    {
        return new NicoTeamGetTeamDetailRequest();
    }

    /// <summary>
    /// cookie is forwarded as received; this method does not inspect, encode or log it.
    /// </summary>
    internal static AuthenticationCookieRequest CreateAuthenticationCookieRequest(string cookie)
    {
        return new AuthenticationCookieRequest(cookie);
    }

    internal static AuthenticationSeedRequest CreateAuthenticationSeedRequest()
    {
        return new AuthenticationSeedRequest();
    }

    internal static GuildRecruitListRecommendedRequestPacket CreateGuildRecruitListRecommended()
    {
        return new GuildRecruitListRecommendedRequestPacket();
    }

    /// <summary>
    /// title comes before body. Both are strings, so swapping them compiles.
    /// </summary>
    internal static GuildAllMailRequestPacket CreateGuildAllMailRequestPacket(string title, string body)
    {
        return new GuildAllMailRequestPacket(title, body);
    }

    /// <summary>
    /// receiverIds is forwarded without being copied, deduplicated or checked for null, so a
    /// repeated id stays repeated.
    /// </summary>
    internal static FriendMailMultiPostRequestPacket CreateFriendMailMultiPostRequestPacket(int[] receiverIds, string title, string body)
    {
        return new FriendMailMultiPostRequestPacket(receiverIds, title, body);
    }

    internal static AccountVoiceListRequestPacket CreateAccountVoiceListRequestPacket()
    {
        return new AccountVoiceListRequestPacket();
    }

    internal static AccountEmotionListRequestPacket CreateAccountEmotionListRequestPacket()
    {
        return new AccountEmotionListRequestPacket();
    }

    /// <summary>
    /// This and the next three getters read font, lineWidth, supportEncoding and symbolStyle from a
    /// UILabel. Their return types match the parameters of CalculateFontPrintedSize below, so the
    /// values can be passed straight in.
    /// </summary>
    internal static UIFont GetLabelFont(UILabel label)
    {
        return label.font;
    }

    /// <summary>
    /// lineWidth is returned as an int, so a caller can compare it with the x of a measured size.
    /// </summary>
    internal static int GetLabelLineWidth(UILabel label)
    {
        return label.lineWidth;
    }

    internal static bool GetLabelSupportEncoding(UILabel label)
    {
        return label.supportEncoding;
    }

    internal static UIFont.SymbolStyle GetLabelSymbolStyle(UILabel label)
    {
        return label.symbolStyle;
    }

    /// <summary>
    /// Measures text with the given font through UIFont.CalculatePrintedSize and returns a Vector2.
    /// Passing one label's supportEncoding and symbolStyle from the getters above measures under
    /// that label's settings. Mixing values from different labels measures under a combination
    /// neither label uses.
    /// </summary>
    internal static Vector2 CalculateFontPrintedSize(UIFont font, string text, bool encoding, UIFont.SymbolStyle symbolStyle)
    {
        return font.CalculatePrintedSize(text, encoding, symbolStyle);
    }

    /// <summary>
    /// Returns the component's transform so it can be fed to GetTransformLocalScale below.
    /// </summary>
    internal static Transform GetComponentTransform(Component component)
    {
        return component.transform;
    }

    /// <summary>
    /// localScale is relative to the parent, not the world. Vector3 is a struct, so changing the
    /// returned value leaves the transform unchanged.
    /// </summary>
    internal static Vector3 GetTransformLocalScale(Transform transform)
    {
        return transform.localScale;
    }

    /// <summary>
    /// Returns worldNo from the given ServerInfo. The int matches the parameter of the two server
    /// checks below.
    /// </summary>
    internal static int GetServerWorldNo(ServerInfo serverInfo)
    {
        return serverInfo.worldNo;
    }

    /// <summary>
    /// Passes the world number unchanged to GameConstants.IsWvWServer, which decides which numbers
    /// qualify.
    /// </summary>
    internal static bool CheckWvWServer(int worldNo)
    {
        return GameConstants.IsWvWServer(worldNo);
    }

    /// <summary>
    /// Passes the world number unchanged to GameConstants.IsSportServer. A number may be checked
    /// against both predicates independently.
    /// </summary>
    internal static bool CheckSportServer(int worldNo)
    {
        return GameConstants.IsSportServer(worldNo);
    }
}
