/*
 * A chat line whose name, colon and message labels are filled by SetData in the chat type's color,
 * keeping the character number and original name for later lookup. Each frame it compares its own
 * position with the clipping panel's visible area and enables its collider only while it lies
 * inside, so lines scrolled out of view cannot be clicked.
 */
using UnityEngine;

public class ChatLogBar : MonoBehaviour
{
    // -------------------------------------------------------
    // Serialize Field

    [SerializeField] UILabel    m_NameLabel;
    [SerializeField] UILabel    m_MessageLabel;
    [SerializeField] UILabel    m_ColonLabel;

    // -------------------------------------------------------
    // Private Member

    ChatTypeInfo    m_chatType  = null;
    UIPanel         m_panel     = null; // クリッピング用UIPanel
    Transform       parent      = null; // チャット欄の親
    int             m_charNo    = 0;
    string          m_OriginName = null;

    // フレームで非表示にするからコライダーの処理もしなきゃいけない
    // だから無効化に必要・・・
    readonly int WINDOW_HALF_SIZE = 210; // 枠内に表示の為の座標調整をするからの半分の数値

    // -------------------------------------------------------
	// Public Member

    public int    CharNo    { get { return m_charNo; } } // キャラ番号
    /// <summary>
    /// Returns in_originName from SetData, which can differ from the name shown in the label.
    /// </summary>
    public string CharName  { get { return m_OriginName; } } // キャラの名前
    public string Msg       { get { return m_MessageLabel.text; } }

    // -------------------------------------------------------
    // Public Function

    
    /// データセット
    public void SetData( string in_name, string in_message, ChatType in_chatType, int in_charNo, string in_originName, string in_colon )
    {
        m_NameLabel.text    = in_name;
        m_MessageLabel.text = in_message;
       
        m_chatType = ChatTypeInfo.GetChatTypeInfo(in_chatType);
        m_ColonLabel.text = in_colon;

        // All three labels share the category color from ChatTypeInfo.
        Color m_color = m_chatType.color;
        m_MessageLabel.color = m_color;
        m_ColonLabel.color = m_color;
        m_NameLabel.color = m_color;

        m_charNo         = in_charNo;
        m_OriginName     = in_originName;

    } 

    #region MonoBehaviour callbacks

    /// <summary>アクティブで最初のUpdateの直前に呼ばれる</summary>
    void Start()
    {
        parent = this.transform.parent;
        // Expects the UIPanel two levels up: this bar sits under a container that is itself a
        // child of the panel.
        m_panel = parent.parent.GetComponent<UIPanel>();
    }

    /// <summary>毎フレーム</summary>
    void Update()
    {
        // テキスト非表示
        if( m_panel.clipRange.y - parent.localPosition.y > this.transform.localPosition.y + WINDOW_HALF_SIZE )
        {
            // The clip center lies more than WINDOW_HALF_SIZE above the bar, so the bar is below
            // the visible area.
            base.GetComponent<Collider>().enabled = false;
            return;
        }

        // Example: clip y 0 and parent y -100 put the center at 100 in parent space; a bar at y
        // 400 gives 100 < 190 and is off, while a bar at y 200 falls within ±210 and stays
        // clickable.
        if( m_panel.clipRange.y - parent.localPosition.y < this.transform.localPosition.y - WINDOW_HALF_SIZE )
        {
            base.GetComponent<Collider>().enabled = false;
            return;
        }

        // 枠内に表示されている場合はコライダーを有効にする
        base.GetComponent<Collider>().enabled = true;
    }

    #endregion
}
