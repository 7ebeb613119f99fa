/*
 * Fills a two-player league inspection bar from a LeagueInspectionInfo. SetInfo stores the info
 * and clears all four labels. It then reads each player's overall ranking and rank icon from
 * leagueStatusS, and each name from the optional roomDetailInfo. Index 0 feeds the 1P widgets and
 * index 1 feeds the 2P widgets. The stored info is read back through InspectionInfo.
 */
using UnityEngine;

public class LeagueInspectionBar : MonoBehaviour
{
    [SerializeField]
    private UILabel m_player1RankingLabel;//1P 순위 텍스트
    [SerializeField]
    private UILabel m_player1NameLabel;//1P 이름 텍스트

    [SerializeField]
    private UILabel m_player2RankingLabel;//2P 순위 텍스트
    [SerializeField]
    private UILabel m_player2NameLabel;//2P 이름 텍스트

    [SerializeField]
    private UISprite m_player1RankIconSprite;//1P 등급 아이콘
    [SerializeField]
    private UISprite m_player2RankIconSprite;//2P 등급 아이콘

    private LeagueUtil.LeagueInspectionInfo m_inspectionInfo;

    public static string ResPath { get { return "LeagueInspectionBarPopup"; } }

    public LeagueUtil.LeagueInspectionInfo InspectionInfo { get { return m_inspectionInfo; } }

    public void SetInfo(LeagueUtil.LeagueInspectionInfo info)
    {
        m_inspectionInfo = info;

        // Labels are cleared first so that text from an earlier call is gone, including when the
        // info is null.
        m_player1RankingLabel.text = string.Empty;
        m_player1NameLabel.text = string.Empty;
        m_player2RankingLabel.text = string.Empty;
        m_player2NameLabel.text = string.Empty;

        // With null info, both icons are hidden, the labels stay empty, and SetRankSprite is not
        // called.
        if (m_inspectionInfo == null)
        {
            m_player1RankIconSprite.enabled = false;
            m_player2RankIconSprite.enabled = false;
            return;
        }

        // These defaults stay in place when a status entry is missing or null: the rank -1 later
        // shows as "-", and icon value 1 still goes to SetRankSprite.
        int player1OverallRank = -1;
        int player1Rankicon = 1;
        string player1Name = string.Empty;

        int player2OverallRank = -1;
        int player2Rankicon = 1;
        string player2Name = string.Empty;

        if (m_inspectionInfo.leagueStatusS != null)
        {
            if (m_inspectionInfo.leagueStatusS.Length > 0 && m_inspectionInfo.leagueStatusS[0] != null)
            {
                player1OverallRank = m_inspectionInfo.leagueStatusS[0].total_ranking_rank;
                player1Rankicon = m_inspectionInfo.leagueStatusS[0].rank;         
            }
            if (m_inspectionInfo.leagueStatusS.Length > 1 && m_inspectionInfo.leagueStatusS[1] != null)
            {
                player2OverallRank = m_inspectionInfo.leagueStatusS[1].total_ranking_rank;
                player2Rankicon = m_inspectionInfo.leagueStatusS[1].rank;       
            }
        }

        // Without room details, both names stay empty.
        if (m_inspectionInfo.roomDetailInfo.HasValue == true)
        {
            PvpRoomDetailInfo roomInfo = m_inspectionInfo.roomDetailInfo.Value;

            if (roomInfo.playerInfoS.Length > 0)
            {
                player1Name = roomInfo.playerInfoS[0].name;
            }
            if (roomInfo.playerInfoS.Length > 1)
            {
                player2Name = roomInfo.playerInfoS[1].name;
            }
        }

        // Only a positive rank is shown. For example, 0 or the default -1 both display "-", while
        // 12 displays "12".
        m_player1RankingLabel.text = string.Format("{0}", player1OverallRank > 0 ? player1OverallRank.ToString() : "-");
        m_player1NameLabel.text = player1Name;
        LeagueUtil.SetRankSprite(m_player1RankIconSprite, player1Rankicon);

        m_player2RankingLabel.text = string.Format("{0}", player2OverallRank > 0 ? player2OverallRank.ToString() : "-");
        m_player2NameLabel.text = player2Name;
        LeagueUtil.SetRankSprite(m_player2RankIconSprite, player2Rankicon);
    }
}
