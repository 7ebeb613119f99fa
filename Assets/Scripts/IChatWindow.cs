/*
 * Abstract contract for the chat window. Subclasses supply visibility, log display, type filtering
 * and positioning, while the static m_instance finds the current window through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class IChatWindow : UiPanelControl
{
    public abstract bool Visible { get; set; }

    ///<summary>どれかリストが開いているか</summary>
    public abstract bool IsOpenList { get; }

    /// <summary>
    /// Null when UIManager.inst or its mainUi is missing, so callers must check before using it.
    /// </summary>
    public static IChatWindow m_instance { get { return (UIManager.inst && UIManager.inst.mainUi) ? UIManager.inst.mainUi.chat_window : null; } }

    public ChatDatas chatDatas { get { return GameSystem.inst.chatDatas; } }

    public abstract Vector3 ChatLogWindowPos { get; }

    public abstract float logWindowWidth { get; }

    public abstract void SetLog(ChatLogTextBar.BarMetaData[] meta_data);

    public abstract void DispTypeChange(ChatType type, bool visible);
    public abstract void SetDisplayMask(int display_mask);

    /// <summary>
    /// チャットウィンドウ窓の表示変更
    /// </summary>
    public abstract void ChatWindowWindowChange(int windowType);

    public abstract GameObject[] GetFocusObjects();

    public abstract void PosSet(float scale);
    public abstract void ResetChatLogWindowPosition ();
    public abstract void UpdateTransformButtomMoveArea();

    public abstract void MoveChatLogWindow(Vector3 dir);

    public abstract void ClosePullDown();
}
