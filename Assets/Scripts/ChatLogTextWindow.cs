/*
 * Shows chat log entries in a clipped, scrollable panel whose height and background opacity follow
 * the chat display settings. It also restores the scroll position when the window is hidden and
 * shown again. Start applies the current settings and subscribes to their change events, and
 * OnDestroy removes those listeners. OnDisable saves the scroll value, OnEnable sets a flag, and
 * Update applies the saved value once no enabled tweener remains on this object.
 */
using UnityEngine;

public class ChatLogTextWindow : UiPanelControl {

    [SerializeField]
    private DynamicLayoutBarListManager m_bar_list_manager = null;
    [SerializeField]
    private UIDraggablePanel m_draggable_panel = null;
    [SerializeField]
    private UIScrollBar m_scroll_bar = null;
    [SerializeField]
    private UISprite m_background = null;
    [SerializeField]
    private BoxCollider m_drag_collider = null;
    [SerializeField]
    private float defaultScrollValue = 1f;

    private ChatDatas chatDatas { get { return GameSystem.inst.chatDatas; } }



    //ログが全てなくなった際に、初期設定のスクロールバー(右下)が発見されてOKを押し、
    //OnDisable->Update->OnEnableを同じstackで実行する不具合
    //回避用にこの変数を追加
    private bool isRevertScrollValue { get; set; } = false;

    //ログウィンドウの背景。この画像により当たり判定がある
    protected Transform background_transform { get { return m_background.transform; } }

    //上下のスクロールバー。右下に表示するが、クリックして一番上まで移動できる
    protected UIScrollBar scroll_bar { get { return m_scroll_bar; } }

    //ドラッグによりスクロール可能な範囲
    protected UIDraggablePanel draggable_panel { get { return m_draggable_panel; } }

    //ドラッグ可能な範囲。表示領域内にしかない
    public BoxCollider drag_collider { get { return m_drag_collider; } }

    /// <summary>
    /// Holds at most max_bar_count entries and starts empty.
    /// </summary>
    private ChatLogTextBar.BarMetaData[] m_display_logs = new ChatLogTextBar.BarMetaData[0];

    private bool isLogPanelEnabled { get { return chatDatas.dispSetting.size_type > 0; } }

    public class ChatLogTextBarCommand
        : IBarCommand
    {
        private bool m_log_click_enabled
        {
            get { return GameSystem.inst.chatDatas.dispSetting.isLogClickEnable && !PlayerController.inst.IsDead; }
        }
        

        /// <summary>
        /// Opens a menu for the sender only when log clicking is enabled, the player is alive, and
        /// the sender is not the system (id 0), the local player or a GM.
        /// </summary>
        public void Execute(BarBase bar)
        {
            if (m_log_click_enabled == false)
            {
                return;
            }

            // The cast requires every bar in this list to carry ChatLogTextBar.BarMetaData.
            ChatLogTextBar.BarMetaData bar_data = (ChatLogTextBar.BarMetaData)bar.MetaData;

            //キャラNOが0以外(System以外)で、自分でもGMでもない場合
            if (bar_data.character_id != 0 && bar_data.character_id != PlayerController.inst.fieldPlayer.playerNo && !bar_data.is_gm)
            {
                // Hides the main UI while the menu is open. The callback passed to Init shows it
                // again and clears invalidGamePlay.
                UIManager.MainUIVisible = false;
                GameObject menuObject = CommonApiBase.CreateUi(GameModel.SELECT_TARGET_TO_MENU, GameModel.CANVAS_EVENT_ROOT);
                ChatLogMenuWindow chatLogMenu = menuObject.GetComponent<ChatLogMenuWindow>();

                chatLogMenu.Init(bar_data.character_id, bar_data.name, bar_data.message, () => {
                    UIManager.MainUIVisible = true;
                    SceneManager.invalidGamePlay = false;
                });
            }
        }
    }

    private ChatLogTextBarCommand m_command;


    //起動時に呼ばれる
    protected override void Awake()
    {
        base.Awake();

        m_command = new ChatLogTextBarCommand();
        // Routes bar clicks from the list manager into ChatLogTextBarCommand.Execute.
        m_bar_list_manager.bar_command = m_command;

        m_last_active_scroll_value = defaultScrollValue;
        isRevertScrollValue = false;
    }

    protected virtual void Start()
    {
        SetWindowAlpha(chatDatas.dispSetting.alphaType);
        chatDatas.dispSetting.onAlphaTypeChanged.AddListener(SetWindowAlpha);

        SetLogDrawNum(chatDatas.dispSetting.size_type);
        chatDatas.dispSetting.onSizeTypeChanged.AddListener(SetLogDrawNum);
    }

    //スクロールバーの位置を再現するための変数
    private float m_last_active_scroll_value;
    private void OnDisable()
    {
        m_last_active_scroll_value = m_scroll_bar.scrollValue;
    }


    private void OnEnable()
    {
        isRevertScrollValue = true;
    }

    private void Update()
    {
        if (isRevertScrollValue)
        {
            // While an enabled UITweener on this object is running, the restore is postponed. The
            // flag stays set, so later frames retry.
            UITweener t = GetComponent<UITweener>();
            if (t && t.enabled)
            {
                return;
            }

            m_scroll_bar.scrollValue = m_last_active_scroll_value;

            // Refreshes the scroll bars so they match the scroll value just written.
            m_draggable_panel.UpdateScrollBarsMaintainScroll();

            isRevertScrollValue = false;
        }
    }

    private void OnDestroy()
    {
        chatDatas.dispSetting.onAlphaTypeChanged.RemoveListener(SetWindowAlpha);
        chatDatas.dispSetting.onSizeTypeChanged.RemoveListener(SetLogDrawNum);
    }

    public void SetAllLogs(ChatLogTextBar.BarMetaData[] meta_datas)
    {
        // At or under capacity, the caller's array is stored as is, not copied.
        if( meta_datas.Length <= m_bar_list_manager.max_bar_count)
        {
            m_display_logs = meta_datas;
        }
        else
        {
            m_display_logs = new ChatLogTextBar.BarMetaData[m_bar_list_manager.max_bar_count];

            // Keeps the newest tail. For example, with max_bar_count 50 and 60 logs, copying
            // starts at index 10 and keeps entries 10 to 59.
            System.Array.Copy(meta_datas, meta_datas.Length - m_bar_list_manager.max_bar_count, m_display_logs, 0, m_bar_list_manager.max_bar_count);
        }

        m_bar_list_manager.meta_datas = m_display_logs;

        m_draggable_panel.UpdateScrollBarsMaintainScroll();
    }

    public virtual void SetWindowAlpha(int alphaType)
    {
        // Maps each step to 0.2 alpha, so alphaType 3 gives 0.6 and 5 gives fully opaque.
        m_background.alpha = alphaType * 0.2f;
    }



    //表示個数を変更
    public virtual void SetLogDrawNum(int sizeType)
    {
        // Any size type outside 0 to 3 keeps this default, the same as medium.
        float verticalSize = 150;

        switch (sizeType)
        {
            //テキストエリアなし
            case 0:
                verticalSize = 1;
                break;

            //小
            case 1:
                verticalSize = 120;
                break;

            //中
            case 2:
                verticalSize = 150;
                break;

            //大
            case 3:
                verticalSize = 200;
                break;
        }

        SetSize(verticalSize);
        SetTextAreaEnabled(sizeType > 0);
    }

    public virtual void SetSize(float vertical_size)
    {
        m_background.transform.SetLocalScaleY(vertical_size);
        m_draggable_panel.transform.SetLocalPosY(-10);

        Vector4 clip = m_draggable_panel.panel.clipRange;
        // Leaves a 20-unit margin and centres the clip below the top. For example, a size of 150
        // gives a clip height of 130 centred at y -65.
        clip.w = vertical_size - 20;
        clip.y = -clip.w * 0.5f;

        // With size type 0 (vertical size 1), clip.w is -19, so the old clip range is kept.
        // SetTextAreaEnabled(false) hides the area instead.
        if (clip.w > 0)
        {
            m_draggable_panel.panel.clipRange = clip;
        }
        // Centring half the height down makes the collider span from y 0 to -vertical_size.
        m_drag_collider.center = new Vector3(0, -vertical_size * 0.5f, 0);

        Vector3 size = m_drag_collider.size;
        size.y = vertical_size;
        m_drag_collider.size = size;
        m_scroll_bar.background.transform.SetLocalScaleY(vertical_size);

        m_draggable_panel.UpdateScrollBarsMaintainScroll();
        // The width comes from clip.z, which this method never changes.
        m_bar_list_manager.SetWidth(clip.z);
    }

    // true = 表示、false = 非表示 / パネル呼び出し時にfalseになる可能性がある
    public virtual void SetTextAreaEnabled(bool panel_enabled)
    {
        // Only the text panel, drag collider and scroll bar background are switched. The window
        // background stays visible.
        m_draggable_panel.panel.enabled = panel_enabled;
        m_drag_collider.enabled = panel_enabled;
        m_scroll_bar.background.gameObject.SetActive(panel_enabled);
    }
}
