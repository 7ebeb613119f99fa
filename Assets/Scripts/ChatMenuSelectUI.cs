/*
 * Chat menu panel that binds four buttons to click handlers and switches between two sub-panels:
 * the remark-type selector and the fixed-chat selector. Opening either sub-panel closes the other,
 * and the menu button swaps this panel for the default menu. A static instance is kept for outside
 * access. The remark-type selector follows the chat data's remark type through a listener added in
 * Start and removed in OnDestroy. Every click handler does nothing while this panel or any related
 * panel is still tweening.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// チャットメニューボタンから開くメニューのクラス
/// </summary>
public class ChatMenuSelectUI : TweenStoragePanel
{
    /// <summary>
    /// 表示/非表示の切り替え
    /// </summary>
    [SerializeField]
    GameObject m_display_root;

    /// <summary>
    /// 定型文ボタン
    /// </summary>
    [SerializeField]
    CustomButton m_remark_button;

    /// <summary>
    /// チャットタイプ変更ボタン
    /// </summary>
    [SerializeField]
    CustomButton m_chat_type_button;

    /// <summary>
    /// 定形文ボタン
    /// </summary>
    [SerializeField]
    CustomButton m_fixed_chat_button;

    /// <summary>
    /// デフォルトメニューを開くボタン
    /// </summary>
    [SerializeField]
    CustomButton m_default_menu_button;

    /// <summary>
    /// 定型文発言のチャットタイプ選択用UI
    /// </summary>
    [SerializeField]
    RemarkTypeSelectUI m_remark_type_select_ui;

    /// <summary>
    /// 定形文選択UI
    /// </summary>
    [SerializeField]
    FixedChatSelectUI m_fixed_chat_select_ui;

    /// <summary>
    /// 通常メニュー
    /// </summary>
    [SerializeField]
    TweenStoragePanel m_default_menu;


    //シングルトン
    public static ChatMenuSelectUI inst { get; private set; }

    /// <summary>
    /// デフォルトメニューを開くボタン
    /// </summary>
    public CustomButton DefaultMenuButton
    {
        get { return m_default_menu_button; }
    }

    /// <summary>
    /// 発言ウィンドウ
    /// </summary>
    RemarkWindow m_remark_window
    {
        get { return GameSystem.inst.remark_window; }
    }

    protected override void Awake()
	{
		// The static instance is set here and cleared in OnDestroy, so a later instance overwrites
		// an earlier one.
		inst = this;

		base.Awake();

        //ボタンのパネル設定
        {
            m_remark_button.SetPanelControl(this);
            m_chat_type_button.SetPanelControl(this);
            m_fixed_chat_button.SetPanelControl(this);
            m_default_menu_button.SetPanelControl(this);
        }

        //ボタンラベル
        {
            // The fixed-chat button gets no label here.
            m_remark_button.label_text = StringTable.GetStringTable(StringTable.TableData.ChatRemark);
            m_chat_type_button.label_text = StringTable.GetStringTable(StringTable.TableData.ChatType);
            m_default_menu_button.label_text = StringTable.GetStringTable(StringTable.TableData.CommonMenu);
        }

        //各種コマンドコンポーネント
        {
            // The handlers are attached as command components instead of being called directly, so
            // clicks reach them through the component's action.
            m_remark_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickRemarkButton;
            m_chat_type_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickChatTypeButton;
            m_fixed_chat_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickFixedChatButton;
            m_default_menu_button.gameObject.AddComponent<ActionCommandComponent>().action = ClickMenuButton;
        }
    }

    void Start()
    {
        // The current remark type is applied once before subscribing, so the selector starts in
        // sync; later changes arrive through the listener.
        m_remark_type_select_ui.ChangeChatType(GameSystem.inst.chatDatas.remarkType);
        GameSystem.inst.chatDatas.onChatRemarkTypeChanged.AddListener(m_remark_type_select_ui.ChangeChatType);
    }

    void OnDestroy()
    {
        inst = null;
        // Removing the listener stops the chat data event from calling into this selector after
        // this panel is destroyed.
        GameSystem.inst.chatDatas.onChatRemarkTypeChanged.RemoveListener(m_remark_type_select_ui.ChangeChatType);
    }

    public override bool CloseStart()
    {
        // Both sub-panels start closing together with the menu, so neither stays open once the
        // menu is gone.
        m_remark_type_select_ui.CloseStart();
        m_fixed_chat_select_ui.CloseStart();

        return base.CloseStart();
    }

    public override void Close()
    {
        m_remark_type_select_ui.Close();
        m_fixed_chat_select_ui.Close();

        base.Close();
    }

    /// <summary>
    /// メニュー全体を隠す
    /// </summary>
    public void Hide()
    {
        // Hide only deactivates the root and closes the sub-panels; is_opening is left as it was,
        // so Show can restore the earlier state.
        m_display_root.SetActive(false);
        m_remark_type_select_ui.Close();
        m_fixed_chat_select_ui.Close();
	}

    /// <summary>
    /// メニュー全体を表示する
    /// </summary>
    public void Show()
    {
        m_display_root.SetActive(true);

        // The base Open and Close are called instead of the overrides, so the stored open or
        // closed state is reapplied without touching the sub-panels.
        if(is_opening)
        {
            base.Open();
        }
        else
        {
            base.Close();
        }
    }

    public override void OnChildClick(GameObject component)
    {
        // A click runs only when the object has both a Collider and a ButtonCommandComponent and
        // the collider is enabled; otherwise it is ignored.
        ButtonCommandComponent c = component.GetComponent<ButtonCommandComponent>();
        Collider collider = component.GetComponent<Collider>();

        //2Dコライダ or ButtonCommandComponentのないもの
        if (collider == null || c == null)
            return;

        //非アクティブ状態
        if (!collider.enabled)
            return;

        //実行処理
        c.Execute();
    }

    /// <summary>
    /// メニューボタン以外の開閉UIがひとつでも開いているかどうか
    /// </summary>
    public bool IsOpeningSubMenu()
    {
        return m_remark_type_select_ui.is_opening || m_fixed_chat_select_ui.is_opening;
    }

    /// <summary>
    /// メニューボタン以外の開閉UIを閉じる。
    /// </summary>
    public void CloseSubMenuStart()
    {
        m_remark_type_select_ui.CloseStart();
        m_fixed_chat_select_ui.CloseStart();
    }

    void ClickRemarkButton()
    {
        if (isMenuTweening)
            return;

        //ポートレイトモードでは開かない
        if (!PortraitMode.instance)
        {
            m_remark_window.StartWindow();
        }
    }

    void ClickChatTypeButton()
    {
        if (isMenuTweening)
            return;

        // The other sub-panel is closed first, so at most one sub-panel stays open.
        m_fixed_chat_select_ui.CloseStart();

        // The button toggles: a true result from CloseStart leads to focus returning to the top
        // UI, and a false result opens the selector instead.
        if(m_remark_type_select_ui.CloseStart())
        {
            UIFocusManager.RequestFocus(UIManager.inst.top_ui_focus);
        }
        else
        {
            m_remark_type_select_ui.OpenStart();
        }
    }

    void ClickFixedChatButton()
    {
        if (isMenuTweening)
            return;

        m_remark_type_select_ui.CloseStart();

        // Same toggle as the chat type button, with the roles of the two sub-panels reversed.
        if (m_fixed_chat_select_ui.CloseStart())
        {
            UIFocusManager.RequestFocus(UIManager.inst.top_ui_focus);
        }
        else
        {
            m_fixed_chat_select_ui.OpenStart();
        }
    }

    void ClickMenuButton()
    {
        if (isMenuTweening)
            return;

        m_remark_type_select_ui.CloseStart();
        m_fixed_chat_select_ui.CloseStart();

        // The default menu opens while this menu starts closing, and the top UI focus selection is
        // reset.
        m_default_menu.OpenStart();

        CloseStart();
        UIManager.inst.top_ui_focus.SelectReset();
	}

    /// <summary>
    /// 開閉動作中の場合はtrue
    /// </summary>
    public bool isMenuTweening
    {
        get
        {
            // True if any one of the four panels is mid-tween, for example while the default menu
            // is still opening.
            if (
                isTweening
                || m_remark_type_select_ui.isTweening
                || m_fixed_chat_select_ui.isTweening
                || m_default_menu.isTweening
            )
                return true;

            return false;
        }
    }
}
