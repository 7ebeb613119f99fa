/*
 * Drives the in-game menu button and its main and sub menu windows. A click on the menu button or
 * the back key runs a coroutine that opens or closes the main window, hiding other HUD icons while
 * it is open and restoring them after it closes. The open, opening and closing flags are shared by
 * the click handler, the back-key handler and that coroutine, and clicks are ignored while a
 * transition is running. Each frame, Update watches the player's death state: it forces the menu
 * shut once when the player dies and re-enables the button on revival, and it keeps the exit
 * button's visibility in step with the menu. The class also computes where the exit button, timer,
 * auto button and notice icons sit, measured from the left edge of the UI root.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Schema;

/// <summary>
/// 説明: メニューマネージャ
/// </summary>
public class MainMenuManager : IMainMenuManager
{
    /// <summary>メニューボタン</summary>
    [SerializeField] private GameObject m_MenuButtonObj = null;
    /// <summary>メニューボタンコライダー</summary>
    [SerializeField] private Collider m_MenuButtonColl = null;
    /// <summary>メニューボタン用背景</summary>
    [SerializeField] private UISlicedSprite m_MenuButtonBack = null;
    /// <summary>メインメニューウィンドウ</summary>
    [SerializeField] private MainMenuWindow m_MainMenuWindow = null;
    /// <summary>サブメニューウィンドウ</summary>
    [SerializeField] private SubMenuWindow m_SubMenuWindow = null;
    /// <summary>待機メニューの”！”マーク</summary>
    [SerializeField] private UISprite m_InventoryFullInformMarkSprite = null;

    /// <summary>開いた判定</summary>
    protected bool m_IsOpenFlag = false;
    /// <summary>開いている最中判定</summary>
    protected bool m_IsOpening = false;
    /// <summary>閉じている最中判定</summary>
    protected bool m_IsClosing = false;
    /// <summary>プレイヤー死亡時タスク実行判定</summary>
    protected bool m_DeadExecPassFlag = false;

    /// <summary>待機アイコンの”！”マーク表示有り判定</summary>
    public override bool IsInventoryFullInformMarkDisp
    {
        get { return base.IsInventoryFullInformMarkDisp; }
        set
        {
            base.IsInventoryFullInformMarkDisp = value;

            // The mark on the menu button shows only while the menu is closed, because the open
            // windows show their own mark; both windows receive the flag whatever their open
            // state.
            m_InventoryFullInformMarkSprite.enabled = !m_IsOpenFlag && value;
            m_MainMenuWindow.SetInformMarkEnable = value;
            m_SubMenuWindow.SetInformMarkEnable = value;
        }
    }

    public override bool isEnablePadInputCheck
    {
        get
        {
            // Pad input checks are allowed only while the main window object is inactive, that is,
            // while the menu is not showing.
            return m_MainMenuWindow.gameObject.activeSelf == false;
        }
    }

    /// <summary>退出ボタン座標</summary>
    private Vector3 exitButtonPos
    {
        // Negating half the UI root width gives the root's left edge, and the fixed numbers are
        // offsets from it; for a width of 1280, x is -640 + 134 = -506.
        get { return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 134, 286, -2); }
    }

    /// <summary>挑戦時間制限タイマーの座標</summary>
    public override Vector3 timerPos
    {
        get { return new Vector3(-GameSystemBase.UIRootWidth * 0.5f, 193, 5); }
    }

    /// <summary>挑戦時間制限の自動ボタンの座標</summary>
    public override Vector3 autoButtonPos
    {
        get { return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + 325, 145, 5); }
    }

    /// <summary>退出ボタン</summary>
    public override GameObject exitButton { get; set; }
    /// <summary>おサイフ通知アイコンの座標取得</summary>
    public override Vector3 noticeSaleIconPos
    {
        get
        {
            // The sale notice icon and the pickup event icon share the row at y 245. Whichever
            // icon is placed moves to offset 280 when the other icon exists, so the two sit side
            // by side instead of overlapping.
            float iconPosX = 180;
            if (PickupEventListExec.Instance)
            {
                if (PickupEventListExec.Instance.IsCraetedIcon())
                {
                    iconPosX = 280;
                }
            }
            return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + iconPosX, 245, -2);
        }
    }

    public override Vector3 pickupEventListIconPos
    {
        get
        {
            // Mirror of the sale icon placement: this icon shifts to 280 when the sale icon has
            // been created.
            float iconPosX = 180;
            if (SceneManager.noticeSaleExec.IsIconCreated())
            {
                iconPosX = 280;
            }
            return new Vector3(-GameSystemBase.UIRootWidth * 0.5f + iconPosX, 245, -2);
        }
    }
      
    /// <summary>メニュービジブル取得</summary>
    public override bool Visible
    {
        get { return visible; }
        set
        {
            visible = value;

            // Every change of visibility first resets the menu to closed through Init, so hiding
            // or showing never leaves a window open.
            Init();
            m_MenuButtonObj.SetActive(visible);
            // The mark appears only when the menu is visible and the flag is set.
            m_InventoryFullInformMarkSprite.enabled = visible && IsInventoryFullInformMarkDisp;
        }
    }

    /// <summary>メニュービジブル</summary>
    private bool visible = false;

    /// <summary>選択時ボタンカラー</summary>
    private readonly Color32 SELECT_BUTTON_COLOR = new Color32(84, 255, 0, 255);

    /// <summary>メニュー開閉ボタン名</summary>
    private const string MENU_BUTTON_NAME = "<menu-button>";

    /// <summary>退出ボタン名</summary>
    private const string EXIT_BUTTON_NAME = "<exit-button>";

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Going through the property clears the mark on the sprite and on both windows at startup.
        IsInventoryFullInformMarkDisp = false;
        // Both windows get a reference back to this manager.
        m_MainMenuWindow.manager = this;
        m_SubMenuWindow.mainMenuManager = this;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
    
        // Anchors the manager at the top-left corner of the UI root, 114 units below the top edge.
        transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f, GameSystemBase.UIRootHeight * 0.5f - 114, -2);
        // Starts hidden; the setter also runs Init.
        Visible = false;
    }

    /// <summary>
    /// 更新
    /// </summary>
    private void Update()
    {
        // Nothing happens until the player and network singletons exist and the menu is visible.
        if (PlayerController.inst == null)
        {
            return;
        }

        if (NetManager.inst == null)
        {
            return;
        }

        if (Visible == false)
        {
            return;
        }

        // m_DeadExecPassFlag makes the death handling run once per death. On the first dead frame
        // it closes any open window, restores the hidden HUD parts, disables the menu button
        // collider and hides the exit button. Later dead frames skip this block.
        if (m_DeadExecPassFlag == false)
        {
            if (PlayerController.inst.isDead == true)
            {
                m_DeadExecPassFlag = true;

                if (m_MainMenuWindow.IsOpenFlag == true || m_SubMenuWindow.IsOpenFlag == true)
                {
                    Init();
                    ShowPartsHiddenByMenu();
                }

                m_MenuButtonColl.enabled = false;
                UIManager.inst.exit_button_visible = false;
                return;
            }
        }
        else
        {
            // On revival the flag is cleared, and the button collider and exit button come back.
            if (PlayerController.inst.isDead == false)
            {
                m_DeadExecPassFlag = false;
                m_MenuButtonColl.enabled = true;
                UIManager.inst.exit_button_visible = true;
            }
        }

        if (PlayerController.inst.isDead == true)
        {
            return;
        }

        if (UIManager.inst.exit_button == null)
        {
            return;
        }

        // The exit button shows only while the menu is visible and not open.
        UIManager.inst.exit_button_visible = !m_IsOpenFlag && visible;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        m_IsOpenFlag = false;
        m_IsClosing = false;

        // Resets both windows and the button tint directly, without waiting for close animations.
        m_MainMenuWindow.Init();
        m_SubMenuWindow.Init();

        m_MenuButtonBack.color = Color.white;
        m_MenuButtonColl.enabled = true;
    }

    /// <summary>
    /// バックキー入力時
    /// </summary>
    public override void OnBackKey()
    {
        if (isBackKeyEnable == false)
        {
            return;
        }

        // With the menu closed, the back key goes first to the menu icon manager. Init and the
        // logout task run only when that call returns false.
        if (m_IsOpenFlag == false)
        {
            if (GameSystem.inst.uiManager.mainUi.menuIconManager.OnBackKey() == false)
            {
                Init();
                LogoutTask();
            }
            return;
        }

        // With the menu open, one back press closes one layer: the sub window if it is open,
        // otherwise the whole menu.
        if (m_SubMenuWindow.IsOpenFlag == true)
        {
            StartCoroutine(m_SubMenuWindow.ToggleExec(false));
            return;
        }
        StartCoroutine(MainMenuOpenCloseExec(false));
    }

    /// <summary>
    /// メインメニュー開閉
    /// </summary>
    /// <param name="value">開閉</param>
    /// <returns> null </returns>
    public override IEnumerator MainMenuOpenCloseExec(bool value)
    {
        // A request for the state the menu already holds does nothing.
        if (m_IsOpenFlag != value)
        {
            m_IsOpenFlag = value;

            if (m_IsOpenFlag == true)
            {
                // Opening hides the UI that competes with the menu: the event menu, large-map
                // opening, the chat pull-down, the menu icons, the sale and pickup icons and the
                // mark. ShowPartsHiddenByMenu undoes each of these.
                if (NicoEventMenuManager.m_instance != null)
                {
                    NicoEventMenuManager.m_instance.Visible = false;
                }
                MiniMapWindow.inst.IsEnableOpenBig = false;
                IChatWindow.m_instance.ClosePullDown();

                m_MenuButtonBack.color = SELECT_BUTTON_COLOR;

                m_IsOpening = true;
                m_IsClosing = false;

                MenuIconExec.IconOnOff(MenuIconDatas.IconKind.All, false);
                SceneManager.noticeSaleExec.NoticeSaleIconVisible(false);
                if (PickupEventListExec.Instance)
                {
                    if (PickupEventListExec.Instance.IsCraetedIcon())
                    {
                        PickupEventListExec.Instance.SetIconVisible(false);
                    }
                }
                m_InventoryFullInformMarkSprite.enabled = false;

                // m_IsOpening stays true until the window's open coroutine finishes, and
                // OnClickTask refuses menu clicks until then.
                yield return m_MainMenuWindow.ToggleExec(true);
                m_IsOpening = false;
            }
            else
            {
                // A close requested while the open animation is still running sets the window's
                // cancel flag.
                if (m_IsOpening == true)
                {
                    m_MainMenuWindow.IsCancelFrag = true;
                }

                m_MainMenuWindow.ButtonCollEnabledChange(false);
                m_MenuButtonColl.enabled = false;

                m_IsClosing = true;
                m_IsOpening = false;

                // The sub window closes before the main window, and each close waits for its own
                // coroutine.
                if (m_SubMenuWindow.IsOpenFlag == true)
                {
                    yield return m_SubMenuWindow.ToggleExec(false);
                }

                if (m_MainMenuWindow.IsOpenFlag == true)
                {
                    yield return m_MainMenuWindow.ToggleExec(false);
                }

                m_IsClosing = false;
                // HUD parts are restored only after both windows have finished closing.
                ShowPartsHiddenByMenu();

                m_MenuButtonBack.color = Color.white;
                m_MenuButtonColl.enabled = true;
            }
        }
    }

    /// <summary>
    /// Shows again what opening the menu hid: the menu icons, the sale and pickup icons, the
    /// full-bag mark, the large map and the event icon.
    /// </summary>
    private void ShowPartsHiddenByMenu()
    {
        MenuIconExec.IconOnOff(MenuIconDatas.IconKind.All, true);
        SceneManager.noticeSaleExec.NoticeSaleIconVisible(true);
        if (PickupEventListExec.Instance)
        {
            if (PickupEventListExec.Instance.IsCraetedIcon())
            {
                PickupEventListExec.Instance.SetIconVisible(true);
            }
        }

        // The mark follows the flag alone here, not Visible.
        m_InventoryFullInformMarkSprite.enabled = IsInventoryFullInformMarkDisp;

        MiniMapWindow.inst.IsEnableOpenBig = true;
        if (NicoEventMenuManager.m_instance != null)
        {//ニコニコイベント用アイコン表示
            NicoEventMenuManager.m_instance.Visible = true;
        }
    }

    /// <summary>
    /// 子供がクリックされた時
    /// </summary>
    /// <param name="component"> Component </param>
	public override void OnChildClick(GameObject component)
    {
        // Clicks made while paused are dropped.
        if (PauseFilter.isPause == true)
        {
            return;
        }
        StartCoroutine(OnClickTask(component));
    }
    
    /// <summary>
    /// クリック時タスク
    /// </summary>
    /// <param name="component"> Component </param>
    /// <returns> null </returns>
    private IEnumerator OnClickTask(GameObject component)
    {
        // Clicks are dispatched by the clicked object's name; names other than the two constants
        // fall through and do nothing.
        string clickName = component.name;
        if (clickName == null)
        {
            yield break;
        }

        if (clickName == MENU_BUTTON_NAME)
        {
            if (PlayerController.inst == null)
            {
                yield break;
            }

            if (PlayerController.inst.IsDead == true)
            {
                yield break;
            }

            // Any running transition, including the sub window opening, blocks the toggle, so two
            // coroutines never drive the shared flags at once.
            if (m_IsOpening == true || m_IsClosing == true || m_SubMenuWindow.IsOpening == true)
            {
                yield break;
            }

            if (m_IsOpenFlag == false)
            {
                yield return MainMenuOpenCloseExec(true);
            }
            else
            {
                yield return MainMenuOpenCloseExec(false);
            }
        }
        else if (clickName == EXIT_BUTTON_NAME)
        {
            // Waits for the room exit coroutine to finish.
            yield return CommonApi.ExitRoomTask();
        }
    }

    /// <summary>
    /// メインメニューのUIGameObject取得
    /// </summary>
    /// <returns>UIGameObject</returns>
    public override GameObject[] GetFocusObjects()
    {
        // Only the menu button is offered as a focus target.
        return new GameObject[] { m_MenuButtonObj };
    }

    /// <summary>
    /// ウインドウオープン判定
    /// </summary>
    /// <returns> Bool Value</returns>
    public override bool IsWindowOpen()
    {
        return m_IsOpenFlag;
    }

    /// <summary>
    /// 閉じている最中判定
    /// </summary>
    /// <returns> Bool Value </returns>
    public override bool IsClosing()
    {
        return m_IsClosing;
    }

    /// <summary> 退出ボタンを生成 </summary>
    /// <param name="dispText">ボタンに表示するテキスト</param>
    /// <returns>退出ボタン</returns>
    public override GameObject CreateExitButton(string dispText)
    {
        // The new button is kept in exitButton so that DestroyExitButton can remove it later.
        exitButton = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "exit-button");
        exitButton.name = "ExitButton";
        // The prefab must contain a UILabel at this child path for the text to be set.
        UILabel txt = exitButton.transform.Find("InnerSprite/Txt_DispName").GetComponent<UILabel>();
        txt.text = dispText;
        exitButton.transform.localPosition = exitButtonPos;
        return exitButton;
    }
    
    /// <summary> 退出ボタンを削除 </summary>
    public override void DestroyExitButton()
    {
        // Unity's bool conversion treats a destroyed object as false, and the reference is
        // cleared, so repeated calls do nothing.
        if (exitButton)
        {
            GameObject.Destroy(exitButton);
            exitButton = null;
        }
    }

    /// <summary> メインメニューのパッド押下判定タイミング </summary>
    public override void CheckFixedMenuEnabled()
    {
    }

    /// <summary>大サイフ用施設分岐</summary>
    public static byte TECH_BTL_ENTRANCE_NO = 14;
}
