/*
 * Fills one player row of a PvP result list and keeps the row's collider enabled only while the
 * row lies near the visible area of the scrolling panel. SetInfo formats the record text by game
 * rule, while the two league variants widen the row, move the record label and hide the level
 * details.
 */
using UnityEngine;

public class PvResultPlayerBar : MonoBehaviour
{
    [SerializeField]
    private UILabel nameLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel recordLabel;
    [SerializeField]
    private UISprite killMark;
    [SerializeField]
    private UILabel levelTitleLabel;
    [SerializeField]
    private UISprite back;
    private UIPanel m_panel;
    private float windowSize = 160f;

    void Start()
    {
        // The panel sits two levels up: the row's parent is the team column and that column's
        // parent holds the clipping UIPanel.
        m_panel = transform.parent.parent.GetComponent<UIPanel>();
    }

    private void Update()
    {
        Vector4 clipRange = m_panel.clipRange;
        // Subtracts the parent's y from the clip center to get column space, then tests it within
        // ±160 of the row's y. Example: clip y 0, parent y 0 and a row at -120 give 0 between -280
        // and 40, so enabled; a row at -240 gives an upper bound of -80, so disabled.
        if (clipRange.y - transform.parent.localPosition.y >= transform.localPosition.y - windowSize
            && clipRange.y - transform.parent.localPosition.y <= transform.localPosition.y + windowSize)
        {
            base.GetComponent<Collider>().enabled = true;
        }
        else
        {
            base.GetComponent<Collider>().enabled = false;
        }
    }

    public void SetInfo( PvpRoomPalyerInfo info, FieldVsRule in_rule )
    {
        nameLabel.text = info.name;
        levelLabel.text = info.base_lv.ToString();

        // SUBJUGATION is tested first, so it gets the score-only text even if IsSubjugation also
        // matches it.
        if( in_rule == FieldVsRule.SUBJUGATION )
        {
            recordLabel.text = info.score + StringTable.GetStringTable( StringTable.TableData.SCORE_POINT2 );
        }
        else if( in_rule.IsSubjugation() || in_rule == FieldVsRule.COUNT_GATHERING )
        {
            recordLabel.text = info.score + StringTable.GetStringTable( StringTable.TableData.CTGT_POINT_TEXT ) + info.all_dead_count;
        }
        else
        {
            recordLabel.text = info.all_kill_count + StringTable.GetStringTable( StringTable.TableData.CONC_TEXT2 ) + info.all_dead_count;
        }
        // The mark shows only under CONQUEST with a positive score.
        killMark.enabled = in_rule == FieldVsRule.CONQUEST ? info.score > 0 : false;
    }

    /// <summary>
    /// 競技リーグでのチーム人数用
    /// </summary>
    public void SetLeagueTeamInfo(PvpRoomPalyerInfo info, FieldVsRule in_rule)
    {
        // Widens the background and moves the record label to fill the space left by the hidden
        // level column.
        back.transform.localScale = new Vector3(450, 60, 1);
        recordLabel.transform.localPosition = new Vector3(100, 0, -1);

        nameLabel.text = info.name;
        levelLabel.text = string.Empty;
        recordLabel.text = info.all_kill_count + StringTable.GetStringTable(StringTable.TableData.LEAGUE_INFO_KILL_COUNT) + info.all_dead_count;
        killMark.enabled = false;
        levelTitleLabel.enabled = false;
    }

    /// <summary>
    /// 競技リーグでのチーム戦績用
    /// </summary>
    public void SetLeagueTeamInfoForInspector(PvpRoomPalyerInfo info, FieldVsRule in_rule, int rank_point)
    {
        back.transform.localScale = new Vector3(450, 60, 1);
        recordLabel.transform.localPosition = new Vector3(100, 0, -1);
        nameLabel.text = info.name;
        levelLabel.text = string.Empty;
        // rank_point fills the format placeholder of the table string.
        recordLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.LEAGUE_INSPECTOR_RANKING_POINT), rank_point);
        killMark.enabled = false;
        levelTitleLabel.enabled = false;
    }
}
