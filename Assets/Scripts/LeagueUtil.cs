/*
 * Reads league settings from the global const table and turns rank numbers, entry rules and server
 * error codes into sprite names and display text. Each getter reads only the first element of its
 * const's value list and falls back to a built-in default when the key is missing. A value that is
 * present but malformed throws from int.Parse or DateTime.ParseExact instead of using the default.
 * The two date getters switch to debug keys and debug defaults on a development server. The
 * methods share no state, and the nested LeagueInspectionInfo bundles the room and per-player data
 * that the inspection dialog reads.
 */
using UnityEngine;

public sealed partial class LeagueUtil
{
    /// <summary>
    /// Compared against plain ints in GetEntryRuleString, where Invalid is 0 and FreeDeathMatch is
    /// 1.
    /// </summary>
    public enum EntryRule
    {
        Invalid,
        FreeDeathMatch,
        TeamDeathMatch,
        GuildDeathMatch,
        RankMatch,
        RankPracticeMatch,
    }

    /// <summary>
    /// Rank_None is 0, so Rank_E through Rank_SSS take the values 1 to 8, the same numbers that
    /// SetRankSprite and GetRankString accept.
    /// </summary>
    public enum LeagueRank
    {
        Rank_None,
        Rank_E,
        Rank_D,
        Rank_C,
        Rank_B,
        Rank_A,
        Rank_S,
        Rank_SS,
        Rank_SSS,
    }

    /// <summary>
    /// Numbering starts at 1, so Week is 2, Total is 3 and Job is 4, and default(RankingType) is
    /// not a named member.
    /// </summary>
    public enum RankingType
    {
        Month = 1,
        Week,
        Total,
        Job,
    }

    public static bool IsEnableLeagueMode()
    {
        // The flag stays 0 when the key is absent, so league mode is off unless the const table
        // turns it on with any positive value.
        int number = 0;
        ConstElement constElem = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USE_LEAGUE_UI);
        if (constElem != null)
        {
            // int.Parse throws FormatException on non-numeric text rather than falling back to 0.
            number = int.Parse(constElem.value[0]);
        }
        return number > 0;
    }

    public static bool IsEnableGvGLeagueMode()
    {
        int constValue = 0;
        ConstElement constElem = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USE_GVG_LEAGUE_UI);
        if (constElem != null)
        {
            constValue = int.Parse(constElem.value[0]);
        }
        // Both flags must be on: a GvG value of 1 with a league value of 0 still returns false.
        return constValue > 0 && IsEnableLeagueMode();
    }

    public static bool IsEnableInspectorUI()
    {
        int number = 0;
        ConstElement constElem = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USE_LEAGUE_INSPECTOR_UI);
        if (constElem != null)
        {
            number = int.Parse(constElem.value[0]);
        }
        // Unlike the GvG check, this flag does not depend on IsEnableLeagueMode.
        return number > 0;
    }

    public static int GetStaminaMax()
    {
        int maxStamina = 5;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_STAMINA_MAX);
        if (c != null)
        {
            maxStamina = int.Parse(c.value[0]);
        }
        return maxStamina;
    }

    public static int GetUseTicketMax()
    {
        int maxUse = 5;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_TICKET_USE_LIMIT);
        if (c != null)
        {
            maxUse = int.Parse(c.value[0]);
        }
        return maxUse;
    }

    public static int GetStaminaRecoverTime()
    {
        // The const value is returned unchanged when present, and 120 is used when the key is
        // missing.
        int maxStamina = 120;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_STAMINA_RECOVER_TIME);
        if (c != null)
        {
            maxStamina = int.Parse(c.value[0]);
        }
        return maxStamina;
    }

    public static ItemElement GetStaminaRecoverItemElement()
    {
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_STAMINA_RECOVER_ITEM);
        // Returns null when the const is missing; otherwise it returns whatever itemData.find
        // gives for the parsed id.
        ItemElement itemElem = (c != null) ? GlobalResources.GLOBAL_RESOURCES.itemData.find(int.Parse(c.value[0])) : null;

        return itemElem;
    }

    public static int GetGvNeedGuildRank()
    {
        int needGuildRank = 3;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_GV_NEED_GUILD_RANK);
        if (c != null)
        {
            needGuildRank = int.Parse(c.value[0]);
        }
        return needGuildRank;
    }

    public static int GetGvNeedLevel()
    {
        int needLevel = 30;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_GV_NEED_CHARACATER_LV);
        if (c != null)
        {
            needLevel = int.Parse(c.value[0]);
        }
        return needLevel;
    }

    public static int GetLeagueRankingRewardNeedCount()
    {
        int needLeagueCount = 10;
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_RANKING_REWARD_NEED_COUNT);
        if (c != null)
        {
            needLeagueCount = int.Parse(c.value[0]);
        }
        return needLeagueCount;
    }

    public static System.DateTime GetLeagueRankingRewardNeedCountCheckDate()
    {
        string date = "2018/04/18 00:00:00";
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE);
        // On a development server both the key and the fallback string switch to the debug
        // variants, so the release const is never read there, even when the debug const is
        // missing.
        if (GameSystemBase.isDevelopServer)
        {
            c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_RANKING_REWARD_NEED_COUNT_CHECK_DATE_DEBUG);
            date = "2020/10/18 00:00:00";
        }

        // The const value must match this exact pattern, such as "2018/04/18 00:00:00", or
        // ParseExact throws FormatException. The invariant culture keeps the slash a slash
        // whatever the device's culture.
        System.DateTime checkDate = (c == null) ? System.DateTime.ParseExact(date, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : System.DateTime.ParseExact(c.value[0], "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        return checkDate;
    }

    public static System.DateTime GetLeagueMatchingV2Date()
    {
        string date = "2018/05/16 00:00:00";
        ConstElement c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_MATCHING_V2_DATE);
        if (GameSystemBase.isDevelopServer)
        {
            c = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.LEAGUE_MATCHING_V2_DATE_DEBUG);
            date = "2020/10/16 00:00:00";
        }

        // Uses the same exact pattern and invariant culture as the check-date getter, so a const
        // value in any other layout throws FormatException.
        System.DateTime checkDate = (c == null) ? System.DateTime.ParseExact(date, "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) : System.DateTime.ParseExact(c.value[0], "yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        return checkDate;
    }

    //ランクに合ったアイコンを設定する
    public static void SetRankSprite(UISprite sprite, int rank)
    {
        // A null sprite is ignored without error.
        if (sprite != null)
        {
            if (rank == 1)
            {
                sprite.spriteName = "icon_rank_51";
            }
            else if (rank == 2)
            {
                sprite.spriteName = "icon_rank_52";
            }
            else if (rank == 3)
            {
                sprite.spriteName = "icon_rank_53";
            }
            else if (rank == 4)
            {
                sprite.spriteName = "icon_rank_54";
            }
            else if (rank == 5)
            {
                sprite.spriteName = "icon_rank_55";
            }
            else if (rank == 6)
            {
                sprite.spriteName = "icon_rank_56";
            }
            else if (rank == 7)
            {
                sprite.spriteName = "icon_rank_57";
            }
            else if (rank == 8)
            {
                sprite.spriteName = "icon_rank_58";
            }
            else
            {
                // Any other rank, including 0 (Rank_None) and out-of-range values, gets the
                // default icon.
                sprite.spriteName = "icon_rank_50";
            }
        }
    }

    public static string GetEntryRuleString(int entryRule)
    {
        // Only FreeDeathMatch and TeamDeathMatch have text; every other value, including
        // GuildDeathMatch and RankMatch, returns an empty string.
        string ruleName = string.Empty;
        if (entryRule == (int)EntryRule.FreeDeathMatch)
        {
            //フリー
            ruleName = StringTable.GetStringTable((StringTable.TableData)2007);
        }
        else if (entryRule == (int)EntryRule.TeamDeathMatch)
        {
            //チーム
            ruleName = StringTable.GetStringTable((StringTable.TableData)1983);
        }

        return ruleName;
    }

    public static string GetRankString(int rank)
    {
        string rankText = StringTable.GetStringTable((StringTable.TableData)4962);
        rankText = string.Empty;
        // Ranks outside 1 to 8 match no branch, so an empty string is returned.
        if (rank == 1)
        {
            rankText += "Rank1";
        }
        else if (rank == 2)
        {
            rankText += "Rank2";
        }
        else if (rank == 3)
        {
            rankText += "Rank3";
        }
        else if (rank == 4)
        {
            rankText += "Rank4";
        }
        else if (rank == 5)
        {
            rankText += "Rank5";
        }
        else if (rank == 6)
        {
            rankText += "Rank6";
        }
        else if (rank == 7)
        {
            rankText += "Rank6";
        }
        else if (rank == 8)
        {
            rankText += "Rank6";
        }

        return rankText;
    }

    public static string GetLeagueEntryErrorMessage(ServerApiResult result)
    {
        // Any result not matched below keeps the generic system message.
        string ErrMesage = StringTable.SystemUI1;
        if (result == ServerApiResult.ERROR_CODE_20110001)
        {
            ErrMesage = StringTable.GetStringTable((StringTable.TableData)4940);
        }
        else if (result == ServerApiResult.ERROR_CODE_20110002)
        {
            ErrMesage = StringTable.GetStringTable((StringTable.TableData)4908);
        }
        else if (result == ServerApiResult.ERROR_CODE_21110006)
        {
            ErrMesage = StringTable.GetStringTable((StringTable.TableData)4925);
        }
        return ErrMesage;
    }

    /// <summary>
    /// Filled by the caller and read by YesNoWindowWithLeagueInspectBar, which indexes the arrays
    /// with 0 and 1, one index per player.
    /// </summary>
    public class LeagueInspectionInfo
    {
        public PvpRoomInfo roomInfo;
        /// <summary>
        /// This is a nullable value, so readers must check it before using .Value.
        /// </summary>
        public PvpRoomDetailInfo? roomDetailInfo;
        public LeagueStatusGetResponse[] leagueStatusS;
        public LeagueResultGetResponse[] leagueResultS;
    }
}
