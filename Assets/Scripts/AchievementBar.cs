/*
 * One row in an achievement list. SetInfo shows the name and hides the cleared label and the
 * present icon. Assign AchiveInfo before setting ClearFlag, because its setter reads clearInfo.
 * ChangeColor swaps the background to show selection.
 */
using UnityEngine;

// 実績のバー
public class AchievementBar : MonoBehaviour
{
    [SerializeField]
    private UILabel m_NameLabel;

    [SerializeField]
    private UILabel m_ClearLabel;

    [SerializeField]
    private UISprite m_PresentSprite;

    [SerializeField]
    private UISlicedSprite m_Background;

    private AchievementManager.AchievementInfo m_AchiveInfo;

    public AchievementManager.AchievementInfo AchiveInfo
    {
        get { return m_AchiveInfo; }
        set { m_AchiveInfo = value; }
    }

    public string AchiveName
    {
        set { m_NameLabel.text = value; }
    }

    public bool ClearFlag
    {
        set
        {
            // Setting ClearFlag true without clearInfo calls the setter again with false. The row
            // then shows as not cleared: gray name, hidden label and no present icon.
            if (value)
            {
                if (m_AchiveInfo.clearInfo.HasValue)
                {
                    m_ClearLabel.enabled = true;
                    m_NameLabel.color = Color.white;
                    AchieveClearInfo info = m_AchiveInfo.clearInfo.Value;
                    // The present icon turns on only when the achievement is cleared but its
                    // reward is not yet gained. Otherwise RewardFlag is left as it was.
                    if (!info.gained)
                    {
                        RewardFlag = true;
                    }
                    m_ClearLabel.text = StringTable.GetStringTable(StringTable.TableData.Text_0032);
                }
                else
                {
                    ClearFlag = false;
                }
            }
            else
            {
                m_NameLabel.color = Color.gray;
                m_ClearLabel.enabled = false;
                RewardFlag = false;
            }
        }
    }

    public bool RewardFlag
    {
        set { m_PresentSprite.enabled = value; }
    }

    public void SetInfo(AchievementElement ele)
    {
        AchiveName = ele.name;
        m_ClearLabel.enabled = false;
        RewardFlag = false;
    }

    public void ChangeColor(bool isSelect)
    {
        if (isSelect)
        {
            m_Background.spriteName = GameConstants.UI_STRING_COMMON_DLG_footer_frame;
            // The selected row gets the footer frame sprite tinted green at alpha 80 out of 255.
            // Deselecting restores the list frame sprite with opaque white.
            m_Background.color = new Color32(84, 255, 00, 80);
        }
        else
        {
            m_Background.spriteName = GameConstants.UI_STRING_COMMON_LIST_dialog_frame;
            m_Background.color = new Color32(255, 255, 255, 255);
        }
    }
}
