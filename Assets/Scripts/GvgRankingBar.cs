/*
 * Shows one row of a ranking list: assigning RankInfo fills the name and point text, Rank and
 * Point set their labels on their own, and the two color methods restyle the text and the
 * background independently.
 */
using UnityEngine;

public class GvgRankingBar : MonoBehaviour
{
    [SerializeField]
    private UILabel rankLabel;      //順位テキスト
    [SerializeField]
    private UILabel nameLabel;      //プレイヤー名テキスト
    [SerializeField]
    private UILabel pointLabel;     //ポイントテキスト
    [SerializeField]
    private UISlicedSprite BackSprite;

    private PvpTotalRanking m_RankInfo;
    private readonly Color32 MY_RANK_COLOR = new Color32(0, 255, 0, 255);

    public PvpTotalRanking RankInfo
    {
        get
        {
            return m_RankInfo;
        }
        set
        {
            m_RankInfo = value;
            // The rank text is not filled here, so callers set it through Rank; a later Point
            // assignment replaces this suffixed point text.
            nameLabel.text = m_RankInfo.name;
            pointLabel.text = m_RankInfo.pvp_point.ToString() + Consts.GetInstance().STRING_GVGRANKING_PT;
        }
    }

    public int Rank
    {
        set
        {
            rankLabel.text = value.ToString();
        }
    }

    public string Point
    {
        set
        {
            pointLabel.text = value;
        }
    }

    /// <summary>
    /// Both branches set all three labels, so a reused bar returns to white once it no longer shows
    /// the own entry.
    /// </summary>
    public void SetLabelColor (bool IsOwn)
    {
        if (IsOwn)
        {
            rankLabel.color = MY_RANK_COLOR;
            nameLabel.color = MY_RANK_COLOR;
            pointLabel.color = MY_RANK_COLOR;
        }
        else
        {
            rankLabel.color = Color.white;
            nameLabel.color = Color.white;
            pointLabel.color = Color.white;
        }
    }

    /// <summary>
    /// A selected row gets the other sprite with a green tint at alpha 80 of 255, and deselecting
    /// restores an opaque white tint.
    /// </summary>
    public void ChangeColor(bool isSelect)
    {
        if (isSelect)
        {
            BackSprite.spriteName = "ListBoxS";
            BackSprite.color = new Color32(84, 255, 0, 80);
        }
        else
        {
            BackSprite.spriteName = "ListBoxS_back";
            BackSprite.color = new Color32(255, 255, 255, 255);
        }
    }
}
