/*
 * Keeps a per-player set of newly accepted quest IDs, opens the quest order menu, and builds the
 * quest text shown in lists and detail views. The new-accept helpers all key m_NewAcceptQuestDic
 * by NetManager.inst.mainPlayer.playerNo, so they only ever read or change the current main
 * player's list. The NPC and PC menu creators funnel into CreateQuestMenu, which keeps a single
 * QuestOrderCategoryMenu window. The inventory-aware ConvertQuestSimpleString works out a progress
 * percentage and hands it to the overload that formats it. ConvertQuestDetailString joins clear
 * conditions, job limits, rewards, room, raid and trigger-item text into one block.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public sealed partial class QuestUtil : QuestUtilBase
{
    /// <summary>
    /// The player's list is created on first use, and an ID already in it is ignored, so the list
    /// holds no duplicates.
    /// </summary>
    public static void AddNewAcceptQuest(int quest_ID)
    {
        if (m_NewAcceptQuestDic.ContainsKey(NetManager.inst.mainPlayer.playerNo) == false)
        {
            m_NewAcceptQuestDic.Add(NetManager.inst.mainPlayer.playerNo, new List<int>());
        }
        if (m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Contains(quest_ID) == false)
        {
            m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Add(quest_ID);
        }
    }

    /// <summary>
    /// Goes through ContainsNewAcceptQuest, so a player with no list or an ID that isn't in the
    /// list makes this call do nothing.
    /// </summary>
    public static void DeleteNewAcceptQuest(int quest_ID)
    {
        if (m_NewAcceptQuestDic != null)
        {
            if (ContainsNewAcceptQuest(quest_ID) == true)
            {
                m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Remove(quest_ID);
            }
        }
    }

    /// <summary>
    /// Returns false when the player has no list yet, so the indexer is never reached with a
    /// missing key.
    /// </summary>
    public static bool ContainsNewAcceptQuest(int quest_ID)
    {
        if (m_NewAcceptQuestDic.ContainsKey(NetManager.inst.mainPlayer.playerNo) == false)
        {
            return false;
        }
        if (m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Contains(quest_ID) == true)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Gives 0 for a player with no list rather than throwing.
    /// </summary>
    public static int NewAcceptQuestNum()
    {
        return m_NewAcceptQuestDic.ContainsKey(NetManager.inst.mainPlayer.playerNo) ? m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Count : 0;
    }

    /// <summary>
    /// Clears the list but keeps the player's key.
    /// </summary>
    public static void ResetNewAcceptQuestList()
    {
        if (m_NewAcceptQuestDic != null)
        {
            if (m_NewAcceptQuestDic.ContainsKey(NetManager.inst.mainPlayer.playerNo) == true)
            {
                m_NewAcceptQuestDic[NetManager.inst.mainPlayer.playerNo].Clear();
                // Runs only when the player already had a list; -1 is passed as given.
                QuestInfoPanelManager.Instance.SuspendQuest(-1);
            }
        }
    }

    /// <summary>
    /// npc用メニュー作成
    /// </summary>
    public static GameObject CreateNPCQuestMenu(params int[] _shop_no)
    {
        // A stored PlayerPrefs flag makes the quest info panel open only on the first NPC menu;
        // the flag is set to 1 first, so later calls skip this.
        if(PlayerPrefs.GetInt(QuestInfoPanelManager.FIRST_DISP_KEY, 0) == 0)
        {
            PlayerPrefs.SetInt(QuestInfoPanelManager.FIRST_DISP_KEY, 1);
            QuestInfoPanelManager.Instance.Visible = true;
        }
        return CreateQuestMenu(QuestOrderCategoryMenu.MenuType.NPC, false, _shop_no);
    }

    /// <summary>
    /// npc用メニュー作成
    /// </summary>
    public static GameObject CreateNPCQuestMenu_ProtoDebug(params int[] _shop_no)
    {
        // Same as CreateNPCQuestMenu but skips the first-display check and turns the debug flag
        // on.
        return CreateQuestMenu(QuestOrderCategoryMenu.MenuType.NPC, true, _shop_no);
    }

    /// <summary>
    /// pc用の受注メニューを作成
    /// </summary>
    public static GameObject CreatePCQuestMenu()
    {
        // The PC menu passes a single shop number of 0.
        return CreateQuestMenu(QuestOrderCategoryMenu.MenuType.PC, false, 0);
    }

    /// <summary>
    /// When a menu already exists, its gameObject is returned and the menu type, debug flag and
    /// shop numbers given here are not applied.
    /// </summary>
    public static GameObject CreateQuestMenu(QuestOrderCategoryMenu.MenuType _menu_type, bool _debug ,params int[] _shop_no)
    {
        if (QuestOrderCategoryMenu.instance == null)
        {
            // The menu is a window of its own under the UI root (its Awake sets the instance).
            GameObject uiroot = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "prefab/ui/Menu/QuestOrderCategoryMenu");
            QuestOrderCategoryMenu scpt = uiroot.GetComponent<QuestOrderCategoryMenu>();
            // Set before InitStart is called, so the flag is already in place when initialization
            // runs.
            scpt.ProtoDebug = _debug;
            scpt.InitStart(_menu_type, _shop_no);
            return uiroot;

        }
        else
        {
            return QuestOrderCategoryMenu.instance.gameObject;
        }
    }

    /// <summary>
    /// クエストメニューをすべて削除
    /// </summary>
    public static void ForceAllDeleteQuestMenu()
    {
        // Expects a menu to be open, since instance is used without a null check.
        QuestOrderCategoryMenu.instance.WindowClose();
    }
    
    /// <summary>
    /// The NPC and PC accept categories share one string key, and so do the two report categories;
    /// any other value gives an empty string.
    /// </summary>
    public static string GetOrderCategoryName(QuestUtilInfo.OrderCategory category)
    {
        switch (category)
        {
            case QuestUtilInfo.OrderCategory.CLEAR_ORDER: return StringMaster.GetString("QuestCategory-0000");
            case QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER: return StringMaster.GetString("QuestCategory-0001");
            case QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN: return StringMaster.GetString("QuestCategory-0002");
            case QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER: return StringMaster.GetString("QuestCategory-0003");
            case QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER: return StringMaster.GetString("QuestCategory-0001");
            case QuestUtilInfo.OrderCategory.PC_REPORT_OREDR: return StringMaster.GetString("QuestCategory-0003");
            case QuestUtilInfo.OrderCategory.NO_ORDER: return StringMaster.GetString("QuestCategory-0004");
            default:
                break;
        }

        return string.Empty;
    }
    
    public static string ConvertQuestSimpleString(
        QuestElement _questElement,
        QuestUtilInfo.OrderCategory _category,
        QuestAcceptInfo? _acceptQuestInfo,
        InventoryListResponsePacket.Bag[] _bag,
        EquipListResponsePacket _eqinfo,
        PvpRoomInfo? _roominfo,
        int[] achieveList
        )
    {
        // Stays null for MAP_QUEST_JOIN, NO_ORDER or a null quest; the formatting overload doesn't
        // print progress for those cases.
        int? progress = null;
        if (_questElement != null)
        {
            //受け取ったか
            if (_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || _category == QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER
                || _category == QuestUtilInfo.OrderCategory.CLEAR_ORDER
                || _category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER || _category == QuestUtilInfo.OrderCategory.PC_REPORT_OREDR)
            {
                //数える
                if (_category == QuestUtilInfo.OrderCategory.CLEAR_ORDER || _category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER)
                {
                    // Cleared and NPC-report quests show a fixed 100; PC_REPORT_OREDR still goes
                    // through GetQuestProgress, the same as the accept categories.
                    progress = 100;
                }
                else
                {
                    progress = QuestUtil.GetQuestProgress(_questElement, _acceptQuestInfo, _bag, _eqinfo, achieveList);
                }
            }
        }
        return ConvertQuestSimpleString(_questElement, _category, _acceptQuestInfo , progress, _roominfo);
    }

    /// <summary>
    /// クエストから表示用の文字列を作る
    /// </summary>
    public static string ConvertQuestSimpleString(
        QuestElement questElement,
        QuestUtilInfo.OrderCategory category,
        QuestAcceptInfo? questAcceptInfo,
        int? progress,
        PvpRoomInfo? roomInfo
    )
    {
        // A null quest or a category not matched below returns this empty string.
        string ret = string.Empty;
        if (questElement != null)
        {
            if (category == QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN)
            {
                // roomInfo must have a value for this category, because Value on an empty nullable
                // throws InvalidOperationException.
                ret = $"{questElement.quest_name}({StringMaster.GetString("QuestStatus-09")}:{roomInfo.Value.comment})";
            }
            else if (category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || category == QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER
                || category == QuestUtilInfo.OrderCategory.CLEAR_ORDER || category == QuestUtilInfo.OrderCategory.NPC_REPORT_ORDER || category == QuestUtilInfo.OrderCategory.PC_REPORT_OREDR)
            {
                // A null progress interpolates as nothing, so the text reads like "Name(label %)"
                // with no number.
                ret = $"{questElement.quest_name}({StringMaster.GetString("QuestStatus-11")} {progress}%)";
                if (category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || category == QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER)
                {
                    if (CheckGraidQuest(questElement) == true && questElement.graid_capacity > 0)
                    {
                        // The raid-capacity suffix is added only for accept categories with a
                        // positive capacity, which fills the format's first placeholder.
                        ret += string.Format(StringMaster.GetString("UnionGraid-23"), questElement.graid_capacity);
                    }
                }
            }
            else if (category == QuestUtilInfo.OrderCategory.NO_ORDER)
            {
                //進捗関係ない
                ret = questElement.quest_name;
            }
        }
        return ret;
    }

    public static string ConvertQuestDetailString(
        QuestElement _questElement,
        QuestUtilInfo.OrderCategory _category,
        QuestAcceptInfo? _acceptQuestInfo,
        InventoryListResponsePacket.Bag[] _bag,
        EquipListResponsePacket _eqinfo,
        PvpRoomInfo? _roominfo,
        RoutineCampaignElement _campaignElement
    )
    {
        string ret = string.Empty;
        if (_questElement == null)
        {
            // A null quest gives an empty detail rather than a header with nothing under it.
            return string.Empty;
        }
        ret = ret + $"{StringMaster.GetString("QuestInfo-08")}";
        if (_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || _category == QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER)
        {
            //受注要求なら
            if (_questElement.accept_npc != 0)
            {
                // The announcer format gets the field name, then the NPC name; the line is left
                // out if either lookup fails, and an accept_npc of 0 skips it too.
                string announcer = StringMaster.GetString("QuestInfo-10");
                NPCElement acceptnpc = GlobalResources.GLOBAL_RESOURCES.npcData.Find(_questElement.accept_npc);
                if (acceptnpc != null)
                {
                    FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.Find(acceptnpc.fieldNo);
                    if (fieldElement != null)
                    {
                        ret += string.Format(announcer, fieldElement.field_jname, acceptnpc.name) + "\n";
                    }
                }
            }
        }
        // The clear conditions are followed by two line breaks wrapped in a black rich-text color
        // tag.
        string clear_condition_string = ConvertClearInfoString(_questElement, _category, _acceptQuestInfo, _bag, _eqinfo) + $"<color=black>\n\n</color>";
        ret += clear_condition_string;
        if (QuestUtilBase.CheckTribeDependQuest(_questElement))
        {
            string job = string.Empty;
            byte[] jobs = _questElement.feature_nos;
            // Builds a list where every name ends in a comma: for jobs A and B, job goes "" to
            // "A," to "A,B,". IDs with no job entry are skipped.
            for (int i = 0; i < jobs.Length; i++)
            {
                byte employ = jobs[i];
                JobElement jobElement = GlobalResources.GLOBAL_RESOURCES.jobData.Find(employ);
                if (jobElement != null)
                {
                    string _job = string.Format("{0}{1}", job, jobElement.name);
                    job = string.Format("{0},", _job);
                }
            }
            string feat = string.Empty;
            if (_questElement.is_job_master == true)
            {
                // The job-master line joins label, comma, job list and comma, e.g.
                // "\nLABEL,A,B,,".
                feat = feat + "\n" + StringMaster.GetString("QuestInfo-17") + "," + job + ",";
            }
            if (_questElement.is_rein_job == true)
            {
                feat = feat + "\n" + StringMaster.GetString("QuestInfo-16") + "\n" + job;
            }
            // The section header is added only when at least one of the two job flags added text.
            if (feat.Length != 0)
            {
                ret += StringMaster.GetString("QuestInfo-13");
                ret += feat;
            }
        }
        // The reward text also takes the campaign element, which goes to ConvertQuestRewardString.
        ret += "\n" + string.Format(StringMaster.GetString("QuestInfo-15"), ConvertQuestRewardString(_questElement, _campaignElement));

        // Unlike the simple string, this checks for room info first, so a join with no room gives
        // no room lines.
        if (_category == QuestUtilInfo.OrderCategory.MAP_QUEST_JOIN && _roominfo != null)
        {
            ret += StringMaster.GetString("QuestStatus-09") + "\n";
            ret += "\n" + string.Format(StringMaster.GetString("PVPLobby-07"), _roominfo.Value.comment) + "\n";
        }

        if (_category == QuestUtilInfo.OrderCategory.NPC_ACCEPT_ORDER || _category == QuestUtilInfo.OrderCategory.PC_ACCEPT_ORDER)
        {
            if (CheckGraidQuest(_questElement) == true && _questElement.graid_capacity > 0)
            {
                int joinnum = 0;
                if (_acceptQuestInfo != null)
                {
                    // The join count is clamped to 0..capacity, so a reported 7 with capacity 5
                    // shows 5; with no accept info it shows 0.
                    joinnum = Mathf.Clamp(_acceptQuestInfo.Value.world_server_info.graid_join_num, 0, _questElement.graid_capacity);
                }
                ret += "\n" + string.Format(StringMaster.GetString("QuestInfo-18"), joinnum, _questElement.graid_capacity);
            }
        }
        ret += StringMaster.GetString("QuestInfo-09") + "\n";
        ret += "\n" + ConvertQuestFeatureString(_questElement) + "\n";
        // The trigger-item line appears only when CheckTrigItemQuest says the quest needs one.
        if (CheckTrigItemQuest(_questElement) == true)
        {
            ret += "\n" + string.Format(StringMaster.GetString("QuestInfo-14"), ConvertQuestTrigItemString(_questElement));
        }
        return ret;
    }
}
