/*
 * A list bar that shows one evolution dungeon: its name with an optional category marker, its DP
 * cost and a remaining-time label. It is filled either straight from a dungeon element through
 * DungeonInfo, or from a room through RoomInfo, which looks up the dungeon by the room's mission
 * number. UpdateRemainingTime reads only the element stored by DungeonInfo, so a bar filled
 * through RoomInfo shows no time.
 */
using UnityEngine;

public class EvolutionDungeonMenuBar : ScrollBarBase
{
    [SerializeField] private UISprite m_tagSprite;
    [SerializeField] private UILabel m_DPLabel;
    [SerializeField] private UILabel m_TimeLabel;

    private PvpRoomInfo m_RoomInfo;
    private EvolutionDungeonElement m_EvoDunInfo;

    private int m_BarIdx;

    // Use this for initialization
    void Start()
    {
        // パネルの範囲を取得
        GetPanelRange();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int BarIdx
    {
        get
        {
            return m_BarIdx;
        }
        set
        {
            m_BarIdx = value;
        }
    }

    public EvolutionDungeonElement DungeonInfo
    {
        get
        {
            return m_EvoDunInfo;
        }
        set
        {
            m_EvoDunInfo = value;

            string tagSprite = string.Empty;
            // SetCategoryTag sets the tag sprite and reports whether it is shown, so the marker
            // prefix goes before the name only when a tag sprite is visible.
            if (SetCategoryTag(value.tag))
            {
                tagSprite = NGUIUtil.NGUI_SPRITE_LABEL;
            }

            m_NameLabel.text = string.Format("{0}{1}", tagSprite, value.dungeon_name);
            // A use_dp of 30, for example, shows as "30dp".
            m_DPLabel.text = string.Format("{0}dp", value.use_dp);
            m_TimeLabel.text = string.Empty;
        }
    }

    public PvpRoomInfo RoomInfo
    {
        get
        {
            return m_RoomInfo;
        }
        set
        {
            m_RoomInfo = value;
            
            // MissionマスターをroomInfoから取得
            EvolutionDungeonElement evoDunData = GlobalResources.GLOBAL_RESOURCES.evoDungeonData.find(value.mission_no);

            // evoDunData is the master element found by the room's mission_no. It is not stored in
            // m_EvoDunInfo, so the time label stays empty.
            string tagSprite = string.Empty;
            if (SetCategoryTag(evoDunData.tag))
            {
                tagSprite = NGUIUtil.NGUI_SPRITE_LABEL;
            }

            // A room with current_join 2 and maximum_join 4 shows the dungeon name followed by
            // "2/4".
            m_NameLabel.text = string.Format("{0}{1} {2}/{3}", tagSprite, evoDunData.dungeon_name, value.current_join, value.maximum_join);
            m_DPLabel.text = string.Format("{0}dp", evoDunData.use_dp);
            m_TimeLabel.text = string.Empty;
        }
    }

    public void BarInfoReset()
    {
        // The room becomes a fresh instance with room_uid 0 rather than null, and the element is
        // cleared. The name label and tag sprite are left as they were.
        m_RoomInfo = new PvpRoomInfo();
        m_RoomInfo.room_uid = 0;
        m_DPLabel.text = string.Empty;
        m_TimeLabel.text = string.Empty;
        m_EvoDunInfo = null;
    }

    public void SetNoneBar()
    {
        NameLabel.text = StringTable.GetStringTable(StringTable.TableData.DEVO_NONE_DUNGEON);
        m_DPLabel.text = string.Empty;
        m_TimeLabel.text = string.Empty;
        m_tagSprite.enabled = false;
    }

    public void UpdateRemainingTime(System.DateTime NowTime)
    {
        // The label is cleared first, so every early return leaves it empty.
        m_TimeLabel.text = string.Empty;
        if (m_EvoDunInfo == null)
        {
            return;
        }

        System.DateTime StartEvoDate = new System.DateTime();
        if (!string.IsNullOrEmpty(m_EvoDunInfo.end_time))
        {
            // end_time holds the date part, joined with "/" to the time part. A missing
            // end_time_hm falls back to midnight.
            string endTimeHm = string.IsNullOrEmpty(m_EvoDunInfo.end_time_hm) ? "00:00" : m_EvoDunInfo.end_time_hm;
            StartEvoDate = System.DateTime.ParseExact(m_EvoDunInfo.end_time + "/" + endTimeHm, "yyyy/MM/dd/HH:mm", null);
        }
        else
        {
            if (string.IsNullOrEmpty(m_EvoDunInfo.end_time_hm))
            {
                return;
            }
            // With no end date, the end is today at end_time_hm. The components are not
            // zero-padded, which is why the single-letter format is used.
            string date = (NowTime.Year + "/" + NowTime.Month + "/" + NowTime.Day + "/" + m_EvoDunInfo.end_time_hm);
            StartEvoDate = System.DateTime.ParseExact(date, "yyyy/M/d/H:m", null);
        }


        System.TimeSpan rmn = StartEvoDate - NowTime;

            // An end more than 20 whole days away shows no time at all.
            if (rmn.Days > 20)
            {
                m_TimeLabel.text = string.Empty;
                return;
            }

            // Only the largest unit is shown. For example, 1 day 5 hours shows 1 day, 3 hours 20
            // minutes shows 3 hours, and 45 minutes shows 45 minutes.
            if (rmn.Days >= 1)
            {
                m_TimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEVO_BAR_TIME_DAY), rmn.Days);
            }
            else
            {
                if (rmn.Hours >= 1)
                {
                    m_TimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEVO_BAR_TIME_HOURS), rmn.Hours);
                }
                else
                {
                    m_TimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.DEVO_BAR_TIME_MINITS), rmn.Minutes);
                }
            }
        
    }

    public bool SetCategoryTag(EvolutionDungeonElement.Tag tag)
    {
        switch (tag)
        {
            case EvolutionDungeonElement.Tag.MAIN_QUEST:
                m_tagSprite.spriteName = "main_quest_bar";
                break;
            case EvolutionDungeonElement.Tag.EVENT:
                m_tagSprite.spriteName = "event_quest_bar";
                break;
            case EvolutionDungeonElement.Tag.TOWER:
                m_tagSprite.spriteName = "tower_quest_bar";
                break;
            // Any other tag hides the sprite and returns false, and the name gets no marker.
            default:
                m_tagSprite.enabled = false;
                return false;
        }

        m_tagSprite.enabled = true;
        return true;
    }

}
