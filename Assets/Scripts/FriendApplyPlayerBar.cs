/*
 * Shows one application row, either a friend application or a guild application. Callers fill it
 * through property setters. _ApplyInfo sets the name, the New marker and the number. Profile then
 * either fills level, job and number, or blanks the row and raises IsDeleteFlag when job_no is 0
 * or less. _GuildApplyInfo fills the same labels from a guild application, and Kind is only stored
 * for callers.
 */
using UnityEngine;

// 申請プレイヤー１人分
public class FriendApplyPlayerBar : MonoBehaviour
{
    //===============================================
    // ○変数定義部
    //===============================================
    [SerializeField] private UILabel	m_NameLabel;	// 名前ラベル
    [SerializeField] private UILabel	m_LevelLabel;	// レベルラベル
    [SerializeField] private UILabel	m_JobLabel;		// 職業ラベル
    [SerializeField] private UILabel	m_NewLabel;		// Newラベル
    /// <summary>
    /// This label is hidden for profiles with job_no at most 0 and for guild applications with
    /// master_trust set, and shown otherwise.
    /// </summary>
    [SerializeField] private UILabel    m_Label;
    [SerializeField] private UILabel	m_IDLabel;		// キャラNoラベル

    FriendManager.ApplyInfo				m_ApplyInfo;	// 申請情報
	ApplyCheckExec.BarKind				m_Kind;			// バーの種類

    /// <summary>
    /// Only the Profile setter writes this flag. Before Profile is set, it stays false.
    /// </summary>
    bool m_DeleteFlag;

    //軍団用の追加情報
    private GuildApplicationListRespons.GuildApplicationInfo m_GuildApplyInfo;

    //===============================================
    // ○メソッド定義部
    //===============================================

    /// <summary>
    /// 申請情報
    /// </summary>
    public FriendManager.ApplyInfo _ApplyInfo
    {
        get
        {
            return m_ApplyInfo;
        }

        set
        {
            m_ApplyInfo = value;
            m_NameLabel.text = m_ApplyInfo.name;
            // The New label shows only for the New value, and every other value hides it.
            IsNew = m_ApplyInfo.newOld == FriendManager.ApplyInfo.NewOld.New ? true : false;
            // Fills the localized template, with its double quotes trimmed, with playerNo. A later
            // Profile set overwrites this label.
            m_IDLabel.text = string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.UI_SOCIAL_MAIL_002)), m_ApplyInfo.playerNo);
        }
    }

    /// <summary>
    /// バーの種類
    /// </summary>
    public ApplyCheckExec.BarKind Kind
    {
        // Only stored here. Nothing in this class reads it.
        set { m_Kind = value; }
        get { return m_Kind; }
    }

    /// <summary>
    /// Write-only: it just toggles the visibility of the New label.
    /// </summary>
    public bool IsNew
    {
        set
        {
            m_NewLabel.enabled = value;
        }
    }
    
    public bool IsDeleteFlag
    {
        get { return m_DeleteFlag; }
    }

    public GetCharacterProfileRespons.CharacterProfileInfo Profile
    {
        set {
            // A job_no of 0 or less blanks the level, job and ID, shows the table's placeholder
            // name, and flags the row through IsDeleteFlag.
            if ( value.job_no <= 0 )
            {
                m_LevelLabel.text = "";
                m_JobLabel.text = "";
                m_IDLabel.text = "";
                m_NameLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_BIKA_NAME);
                m_DeleteFlag = true;
                m_Label.enabled = false;
                
            }
            else
            {
                m_NameLabel.text = value.character_name;
                m_LevelLabel.text = value.level.ToString();
                m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(value.job_no);
                m_IDLabel.text = string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.UI_SOCIAL_MAIL_002)), value.character_no);
            
                // A valid profile shows the label again and clears the flag, so a reused row
                // recovers from an earlier blank state.
                m_Label.enabled = true;
                m_DeleteFlag = false;
            }
        }
    }

    public GuildApplicationListRespons.GuildApplicationInfo _GuildApplyInfo
    {
        get
        {
            return m_GuildApplyInfo;
        }

        set
        {
            m_GuildApplyInfo = value;

            // master_trust hides both the extra label and the level. The name, job and number are
            // shown either way.
            m_Label.enabled = m_GuildApplyInfo.master_trust ? false : true;
            m_NameLabel.text = m_GuildApplyInfo.name;
            m_LevelLabel.text = m_GuildApplyInfo.master_trust ? string.Empty : m_GuildApplyInfo.lv.ToString();
            m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName(m_GuildApplyInfo.job_no);
            m_IDLabel.text = string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.UI_SOCIAL_MAIL_002)), m_GuildApplyInfo.charactor_no);
        }
    }



}
