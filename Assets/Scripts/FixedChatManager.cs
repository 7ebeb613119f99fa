/*
 * Rate-limits fixed-phrase chat: after each sent phrase, further phrases are refused for five
 * seconds.
 */
using System;

public class FixedChatManager
{
	bool m_remark_enabled = true;

	DateTime m_remark_enabled_start_time = DateTime.Now;

    public bool remark_enabled { get { return m_remark_enabled; } }

    /// <summary>
    /// 定型文発言可能状態にする
    /// </summary>
    public void Update()
    {
        // The flag turns back on only when Update is called after the deadline; without regular
        // calls it stays off.
        if (!m_remark_enabled)
        {
            m_remark_enabled = this.m_remark_enabled_start_time < DateTime.Now;
        }
    }

    /// <summary>
    /// 定型文を発言する
    /// </summary>
    /// <param name="text">定型文発言</param>
	public void Remark(string text, int? targetCharaId = null)
    {
        if (!m_remark_enabled)
            return;

        var _type = GameSystem.inst.chatDatas.remarkType;

        // Types not accepted here, including the default value, are sent as SAY.
        if (_type == default(ChatType)
            || _type == ChatType.WHIS
            || _type == ChatType.GAME_MASTER
            || _type == ChatType.LINE
            || _type == ChatType.TWITTER
            || _type == ChatType.WVWTEAMAll)
        {
            _type = ChatType.SAY;
        }

        // With a target, the whisper call is used and the chosen type is ignored.
        if (targetCharaId != null)
        {
            // NOTE: whisper は別送信APIへ
            CommonApi.ChatSay(targetCharaId.Value, 4/* TYPE_WHISPER */, text);
        }
        else
        {
            CommonApi.ChatSay((int)_type, text);
        }

        ResetRemarkEnabledStartTime();
    }

    /// <summary>
    /// 固定文字列送信可能状態を開始する時間を設定する
    /// </summary>
    public void ResetRemarkEnabledStartTime()
    {
        // For example, a remark at time t blocks Remark until the first Update after t plus five
        // seconds.
        this.m_remark_enabled_start_time = DateTime.Now.AddSeconds(5);        
        m_remark_enabled = false;
    }
}
