/*
 * Shows a scrolling list of forwarding addresses, one bar per BarMetaData entry, beneath a title,
 * a message and a back button. Create instantiates the UI, stores the callback and fills the list.
 * Any click or the back key runs the callback, if set, and destroys the window. Focus is rebuilt
 * after every fill over the bars followed by the back button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// メール転送リストウィンドウ
/// </summary>
public class MailTransmissionListWindow : UiPanelControl
{
    // タイトルラベル
    [SerializeField]
    private UILabel m_title_label;
    // メッセージラベル
    [SerializeField]
    private UILabel m_message_label;
    // 戻るボタンラベル
    [SerializeField]
    private UILabel m_back_button_label;
    // スクロールバーパネル
    [SerializeField]
    private ScrollBarPanel_lambda m_scroll_bar_panel;
    // フォーカス
    private UIFocusableComponent m_focus;
    // コールバック
    private Action m_call_back;

    public Action call_back { set { m_call_back = value; } }

    /// <summary>
    /// コンポーネント生成
    /// </summary>
    public static MailTransmissionListWindow Create(Action dst, MailMultiAddressSelectBar.BarMetaData[] player_infos)
    {
        MailTransmissionListWindow window =
            CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "MailTransmissionListWindow")
            .GetComponent<MailTransmissionListWindow>();
        window.call_back = dst;
        window.CreateBar(player_infos);
        return window;
    }

    protected override void Awake()
    {
        base.Awake();

        m_title_label.text = StringTable.GetStringTable(StringTable.TableData.MAIL_FORWARD_SELECT_TITLE);
        m_message_label.text = StringTable.GetStringTable(StringTable.TableData.MAIL_FORWARD_SELECT_MESSAGE);
        m_back_button_label.text = StringTable.GetStringTable(StringTable.TableData.COMMON_BACK);
    }

    /// <summary>
    /// バー生成
    /// </summary>
    public void CreateBar(MailMultiAddressSelectBar.BarMetaData[] player_infos)
    {
        // Old bars are cleared first, so calling CreateBar again replaces the list instead of
        // appending to it.
        m_scroll_bar_panel.AllBarDestroy();
        // The bar at index i receives player_infos[i], and one bar is made per array entry; the
        // completion callback does nothing.
        m_scroll_bar_panel.CreateAndSetBar<MailMultiAddressSelectBar>(
            (bar, index) => bar.MetaData = player_infos[index],
            (list) =>
            {

            },
            player_infos.Length,
            MailMultiAddressSelectBar.kResourcePath);
        m_scroll_bar_panel.ScrollReset();

        UpdateFocus();
    }

    /// <summary>
    /// クリック
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        // Every child click, whichever component it came from, closes the window the same way as
        // the back key.
        OnBackKey();
    }

    /// <summary>
    /// バックキー
    /// </summary>
    public override void OnBackKey()
    {
        if (m_call_back != null)
        {
            // The callback runs before the window is destroyed; with no callback set, the window
            // just closes.
            m_call_back();
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// フォーカス更新
    /// </summary>
    private void UpdateFocus()
    {
        var focusObjs = new List<GameObject>();
        focusObjs.AddRange(m_scroll_bar_panel.BarList.ToArray());
        // The back button's parent object is the last focus target, after all bars.
        focusObjs.Add(m_back_button_label.transform.parent.gameObject);

        // The previous focus component is destroyed so that repeated CreateBar calls do not stack
        // focus handlers.
        if (m_focus != null) Destroy(m_focus.gameObject);

        m_focus = UIFocusableComponent.CreateAndSetFocus(
            focusObjs.ToArray(),
            UIFocusableComponent.OperationMode.UP, gameObject);
    }
}
