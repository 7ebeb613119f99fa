/*
 * Shows one friend row. Setting _FriendInfo fills the name, level, short job name and number
 * labels. An online friend shows the login channel and an empty date. An offline friend shows the
 * offline text and a last-login string. ChangeColor switches the background and the login-date
 * frame together between the selected and unselected looks.
 */
using UnityEngine;

// フレンド１人分
public class FriendBar : MonoBehaviour
{
    //===============================================
    // ○変数定義部
    //===============================================
    [SerializeField] private UILabel	m_NameLabel;	// 名前ラベル
    [SerializeField] private UILabel	m_LevelLabel;	// レベルラベル
    [SerializeField] private UILabel	m_JobLabel;		// 職業ラベル
    [SerializeField] private UILabel	m_OnlineLabel;	// オンラインラベル
    [SerializeField] private UILabel	m_IDLabel;		// キャラNoラベル
	[SerializeField] private UILabel 	m_LoginDateLabel;	// ログイン日時ラベル
    [SerializeField] private UISprite	m_Background;	// 背景色
    [SerializeField] private UISprite   m_LoginDateFrame;	// ログイン日時の背景色
	
	/// <summary>
	/// Written only through _FriendInfo, whose setter refreshes every label at once.
	/// </summary>
	FriendInfo							m_FriendInfo;	// フレンド情報

    //===============================================
    // ○メソッド定義部
    //===============================================

    /// <summary>
    /// フレンド情報
    /// </summary>
    public FriendInfo _FriendInfo
    {
        get
        {
            return m_FriendInfo;
        }

        set
        {
            m_FriendInfo = value;
            m_NameLabel.text = m_FriendInfo.inCharaName;
			m_LevelLabel.text = m_FriendInfo.inLevel.ToString();
			m_JobLabel.text = GlobalResources.GLOBAL_RESOURCES.jobData.GetShortName( m_FriendInfo.inJobNo );
			// Online: the channel number is converted to text, and the login date is cleared so
			// stale text from an earlier friend does not remain.
			if (m_FriendInfo.inLogined) {
				m_OnlineLabel.text = "" + m_FriendInfo.login_channel;
				m_LoginDateLabel.text = "";
			}
			else{
				m_OnlineLabel.text = StringTable.GetStringTable( StringTable.TableData.UI_SOCIAL_FRIEND_002 );
				m_LoginDateLabel.text = GuildUtil.GetLastLoginTimeString(m_FriendInfo.login_date);
			}
            // The number is formatted into the UI_SOCIAL_FRIEND_006 template after its double
            // quotes are trimmed.
            m_IDLabel.text = string.Format(StringTable.TrimDoubleQuotes(StringTable.GetStringTable(StringTable.TableData.UI_SOCIAL_FRIEND_006)), m_FriendInfo.inCharaNo);
        }
    }

     // バーの色を変更
    public void ChangeColor(bool isSelect)
    {
        // Selected uses the color2 sprite tinted green at alpha 80 of 255, so it is
        // semi-transparent. Unselected uses color1 with an opaque white tint, which leaves the
        // sprite's own colors unchanged. Both sprites change together so the row stays uniform.
        if (isSelect)
        {
            m_Background.spriteName = "myfriendbar_color2";
            m_LoginDateFrame.spriteName = "myfriendbar_color2";
            m_Background.color = new Color32(84, 255, 0, 80);
            m_LoginDateFrame.color = new Color32(84, 255, 0, 80);
        }
        else
        {
            m_Background.spriteName = "myfriendbar_color1";
            m_LoginDateFrame.spriteName = "myfriendbar_color1";
            m_Background.color = new Color32(255, 255, 255, 255);
            m_LoginDateFrame.color = new Color32(255, 255, 255, 255);
        }
    }
}
