/*
 * Builds and runs the control-settings page of the options screen, keeping every value in one
 * ControlSetting struct, m_Setting. LoadSetting fills the struct from PlayerPrefs and CommonApi,
 * DefaultSetting resets it, ChangeDispObj copies it onto the labels, and SaveSetting writes part
 * of it back to PlayerPrefs. Button clicks go through OnChildClick and ClickTask to one handler
 * per button, and each handler changes m_Setting and its own label. Three buttons open
 * sub-windows: the page hides the manager's panels, and the sub-window's callback copies some
 * fields back and saves them. SetManager must be called before Start, because SetText and the
 * handlers read m_Mane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class OptionControlSettingWindow : UiPanelControl
{
    /// <summary>
    /// Holds every value on this page. It is a value type, so passing m_Setting to a sub-window's
    /// Create hands over a copy, and a change comes back only through the fields that the callback
    /// copies.
    /// </summary>
    public struct ControlSetting
    {
        //基本情報
        public BattleStyleNum style;                     //バトルスタイル
        /// <summary>
        /// Stored scale is 0 to 200, which is the slider position times CAM_SPEED_SLIDER_RATIO; the
        /// text field shows the same setting as 0 to 100.
        /// </summary>
        public byte camRotateSpd;                        //カメラ回転速度
        public CameraType camType;                       // カメラタイプ
        public PadSizeType padSizeType;                  // 基本操作盤サイズ
        /// <summary>
        /// One-based page count. The click handler wraps it back to 1 once it goes past
        /// m_Mane.ShortcutPageMax.
        /// </summary>
        public int shortcutPage;                         // ショートカット
        public int emoShortcutPage;                      // エモーション
        public bool showEmoIcon;                         // エモティコン表示
        public bool questInfoDispEnable;                 // クエスト進捗表示
        public bool showQuestIcon;                       // クエスト受注表示
        public bool showHomeReturnIcon;                  // ホーム帰還アイコン表示
        public bool showPortraitChatIcon;                // ポートレートチャットで回想をカットインするか
        public bool profileInspectionReleaseEnable;      // プロフ検査済み解除
        public bool partyBarEnable;                      // パーティバー表示
        public bool showDropEnable;                      // 残弾表示
        public bool raidNotifyEnable;                    // レイド募集確認
        public bool guerrillaNotifyEnable;               // ゲリラ募集確認
        public bool siegeNotifyEnable;                   // 防衛戦募集確認
        /// <summary>
        /// Loaded from CommonApi and copied back from the notify sub-window; DefaultSetting sets it
        /// to 3.
        /// </summary>
        public int userPushNotifyReceiveType;           // ユーザー成り行き通知の受信タイプ
        public bool inspectionDispEnable;                // 検査済み
        public bool npc_monster_name_enable;
        public bool photographing_notification_log_enable;
        public bool shutter_sound_enable;
        public bool blacklist_disp_enable;
        public bool guideLineDispEnable;
        public bool missionDispEnable;
        public bool shortcutIconType;
        /// <summary>
        /// Cycled through the four CameraShakeType values by ClickScreenShakeEnableButton and saved
        /// as its int value.
        /// </summary>
        public CameraShakeType camsSakeType;
    }

    /// <summary>
    /// Toggled with (value + 1) % 2, so adding a third member would change the toggle into a
    /// three-step cycle.
    /// </summary>
    public enum BattleStyleNum
    {
        SUPPORT = 0, //戦闘支援
        FREE,        //自由
    }

    public enum CameraType
    {
        ONE = 0, //カメラ１
        TWO      //カメラ２
    }

    public enum PadSizeType
    {
        ONE = 0, //基本
        TWO      //共闘補助の時
    }

    /// <summary>
    /// The explicit values 0 to 3 matter: the shake button cycles with % 4, and SaveSetting and
    /// LoadSetting store the plain int.
    /// </summary>
    public enum CameraShakeType
    {
        NONE = 0,
        SMALL = 1,
        MIDDLE = 2,
        BIG = 3,
    }

    //==============================================================
    // 定数定義
    //==============================================================
    const float CAM_SPEED_SLIDER_RATIO = 200;

    //==============================================================
    // プライベート変数
    //==============================================================
    private OptionWindowManager m_Mane;                      //オプションウィンドウマネージャー
    /// <summary>
    /// Public so that the manager and the sub-window callbacks can read and write the settings that
    /// are being edited; every label refresh in this class reads from here.
    /// </summary>
    public OptionControlSettingWindow.ControlSetting m_Setting; //設定情報
    GameObject m_CamRotateSpdSlider;                         //カメラ回転速度変更スライダー

    //基本情報
    GameObject m_BattleStyleButton;       //バトルスタイル
    GameObject m_Description;             //バトルスタイル解説文
    GameObject m_CameraTypeButton;        //カメラタイプ
    GameObject m_PadConfigButton;         //操作盤
    GameObject m_PadSizeTypeButton;       //固定盤サイズタイプ
    GameObject m_ShortcutPageButton;      //ショートカットアイコン
    GameObject m_EmoShortcutPageButton;   //エモーションショートカットアイコン
    GameObject m_IconWindowDispSettingButton; //アイコンウインドウ表示設定
    GameObject m_ProfileInspectionReleaseButton;  //プロフ検査済み解除
    GameObject m_PartyBarButton;          //パーティバー表示
    GameObject m_NotifySettingButton;     //プッシュ通知ボタン
    GameObject m_npc_monster_name_button;
    GameObject m_BlackListDispSettingButton;  //ブラックリスト非表示ボタン
    GameObject m_guideLineDispButton;     // 誘導線表示設定
    GameObject m_missionDispButtion;      // ミッション表示有無設定
    GameObject m_shakeEnableButton;       //画面揺れ有効設定

    //==============================================================
    // プロパティ(エディタ接続用)
    //==============================================================

    [SerializeField] UILabel m_TitleLabel;
    [SerializeField] UILabel m_BattleStyleNameLabel;
    [SerializeField] UILabel m_CamRotateNameLabel;
    [SerializeField] UIInput m_CamRotateSpeedInput;
    [SerializeField] UILabel m_CameraTypeNameLabel;
    [SerializeField] UILabel m_PadConfigLabel;
    [SerializeField] UILabel m_PadSizeTypeNameLabel;
    [SerializeField] UILabel m_PadSizeTypeButtonLabel;
    [SerializeField] UILabel m_ShortcutPageLabel;
    [SerializeField] UILabel m_ShortcutPageButtonLabel;
    [SerializeField] UILabel m_EmoShortcutPageLabel;
    [SerializeField] UILabel m_EmoShortcutPageButtonLabel;
    [SerializeField] UILabel m_IconWindowDispSettingLabel;
    [SerializeField] UILabel m_IconWindowDispSettingButtonLabel;
    [SerializeField] UILabel m_ProfileInspectionReleaseLabel;
    [SerializeField] UILabel m_ProfileInspectionReleaseButtonLabel;
    [SerializeField] UILabel m_PartyBarLabel;
    [SerializeField] UILabel m_PartyBarButtonLabel;
    [SerializeField] UILabel m_NotifySettingLabel;
    [SerializeField] UILabel m_NotifySettingButtonLabel;
    [SerializeField] UILabel m_guideLineButtonLabel;
    [SerializeField] UILabel m_missionButtonLabel;
    [SerializeField] UILabel m_screenshot_label;
    [SerializeField] UILabel m_screenshot_button_label;
    [SerializeField] UILabel m_BlackListDispSetting_label;
    [SerializeField] UILabel m_BlackListDispSetting_Button_label;
    [SerializeField] UILabel m_tutorialDescLlabel;
    [SerializeField] UILabel m_guiudeLineLabel;
    [SerializeField] UILabel m_missionLabel;
    [SerializeField] UILabel m_shakeEnableLabel;
    [SerializeField] UILabel m_shakeEnableButtonLabel;

    /// <summary>
    /// Snapshots taken by SetCheckFlag after a load. The IsCheck properties compare them with the
    /// live values to report whether those three icon settings have changed since then.
    /// </summary>
    bool m_isCheckEmoIcon;
    bool m_isCheckQuestIcon;
    bool m_isCheckHomeReturnIcon;
    bool m_isBlackListSettingNow;

    //プロフ検査済み解除ボタンを削除しているかどうか
    bool m_IsInspectionReleaseDestroy = false;

    //操作盤関連
    GameObject pad_config_obj;                  //操作盤オブジェクト
    OptionPadConfigWindow pad_config_com;       //操作盤コンポーネント
    /// <summary>
    /// True only when showEmoIcon differs from its value at the last SetCheckFlag; toggling twice
    /// gives false again.
    /// </summary>
    public bool IsCheckEmoIcon { get { return (m_isCheckEmoIcon != m_Setting.showEmoIcon); } }
    public bool IsCheckQuestIcon { get { return (m_isCheckQuestIcon != m_Setting.showQuestIcon); } }
    public bool IsCheckHomeReturnIcon { get { return (m_isCheckHomeReturnIcon != m_Setting.showHomeReturnIcon); } }





    /*====================================================*/
    /// <summary>
    /// テキスト設定
    /// </summary>
    private void SetText()
    {
        // Indexes m_Mane.m_TextDict, so this throws if SetManager has not run before Start.
        m_TitleLabel.text = m_Mane.m_TextDict[10];
        m_BattleStyleNameLabel.text = m_Mane.m_TextDict[24];
        m_CamRotateNameLabel.text = m_Mane.m_TextDict[25];
        m_CameraTypeNameLabel.text = m_Mane.m_TextDict[26];
        m_PadConfigLabel.text = StringTable.GetStringTable(StringTable.TableData.COMM_SETTING);
        m_PadSizeTypeNameLabel.text = m_Mane.m_TextDict[27];
        m_ShortcutPageLabel.text = StringTable.GetStringTable(StringTable.TableData.RIPEN_SHORTCUT);
        m_EmoShortcutPageLabel.text = StringTable.GetStringTable(StringTable.TableData.EMOTION_SHORTCUT);
        m_IconWindowDispSettingLabel.text = StringTable.GetStringTable(StringTable.TableData.ICON_DISP_SETTING);
        m_IconWindowDispSettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RIP_START_ACT);
        m_ProfileInspectionReleaseLabel.text = StringTable.GetStringTable(StringTable.TableData.PROFILE_INSPECTION_RELEASE);
        m_PartyBarLabel.text = StringTable.GetStringTable(StringTable.TableData.PARTY_BAR_DISP);
        m_NotifySettingLabel.text = StringTable.GetStringTable(StringTable.TableData.NOTIFY_SETTING);
        m_screenshot_label.text = StringTable.GetStringTable(StringTable.TableData.SCREENSHOT_SETTING);
        m_tutorialDescLlabel.text = StringTable.GetStringTable(StringTable.TableData.TUTORIAL_CHAT);
        m_guiudeLineLabel.text = StringTable.GetStringTable(StringTable.TableData.GUIDE_LINE_LABEL);
        m_missionLabel.text = StringTable.GetStringTable(StringTable.TableData.MISSION_DISP_LABEL);
        m_BlackListDispSetting_label.text = StringTable.GetStringTable(StringTable.TableData.BLACKLIST_DISP_SETTING_LABEL);
        m_shakeEnableLabel.text = StringTable.GetStringTable(StringTable.TableData.SHAKE_ENABLE_LABEL);
    }

    /*====================================================*/
    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        //テキスト登録
        SetText();
        //固定ボタン表示有無
        CheckPadSizeType();

    }

    /// <summary>
    /// Finds each button, registers this panel on it, may remove the inspection-release row, and
    /// creates the pad-config panel once. Buttons found through a label's parent need that label to
    /// be a direct child of its button.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //ボタンオブジェクト取得
        m_CamRotateSpdSlider = transform.Find("ControlSettingPanel/CameraRotateSpeedSetting/CameraRotateSpeedHalfPanel/CameraRotateSpeedSlider").gameObject;
        m_BattleStyleButton = transform.Find("ControlSettingPanel/BattleStyleSetting/BattleStyleButton").gameObject;
        m_Description = transform.Find("ControlSettingPanel/BattleStyleSetting/BattleStyleDescriptionLabel").gameObject;
        m_CameraTypeButton = transform.Find("ControlSettingPanel/CameraTypeSetting/CameraTypeButton").gameObject;
        m_PadConfigButton = transform.Find("ControlSettingPanel/ControlSettingRegister/ButtonMapConfigButton").gameObject;
        m_PadSizeTypeButton = transform.Find("ControlSettingPanel/PadSizeTypeSetting/PadSizeTypeButton").gameObject;
        m_ShortcutPageButton = transform.Find("ControlSettingPanel/CommandShortcutSetting/ShortcutPageButton").gameObject;
        // Uses the serialized label's parent rather than a path lookup, so the button is whatever
        // object directly holds m_EmoShortcutPageButtonLabel.
        m_EmoShortcutPageButton = m_EmoShortcutPageButtonLabel.transform.parent.gameObject;
        m_ProfileInspectionReleaseButton = m_ProfileInspectionReleaseButtonLabel.transform.parent.gameObject;    //プロフ検査済み解除ボタンの取得
        m_PartyBarButton = transform.Find("ControlSettingPanel/PartyBarSetting/PartyBarButton").gameObject;              //パーティバー表示設定
        m_IconWindowDispSettingButton = m_IconWindowDispSettingButtonLabel.transform.parent.gameObject;

        m_NotifySettingButton = transform.Find("ControlSettingPanel/NotifySetting/NotifySettingButton").gameObject;
        m_npc_monster_name_button = m_screenshot_button_label.transform.parent.gameObject;
        m_BlackListDispSettingButton = m_BlackListDispSetting_Button_label.transform.parent.gameObject;
        m_guideLineDispButton = m_guideLineButtonLabel.transform.parent.gameObject;
        m_missionDispButtion = m_missionButtonLabel.transform.parent.gameObject;
        m_shakeEnableButton = m_shakeEnableButtonLabel.transform.parent.gameObject;

        //コンポーネント登録
        m_BattleStyleButton.AddComponent<UiComponentControl>().panelControll = this;
        // Sets this panel as the panelControll of each button. ClickTask later tells the clicks
        // apart by comparing the clicked object against these same GameObject references.
        m_CameraTypeButton.AddComponent<UiComponentControl>().panelControll = this;
        m_PadConfigButton.AddComponent<UiComponentControl>().panelControll = this;
        m_PadSizeTypeButton.AddComponent<UiComponentControl>().panelControll = this;
        m_ShortcutPageButton.AddComponent<UiComponentControl>().panelControll = this;
        m_EmoShortcutPageButton.AddComponent<UiComponentControl>().panelControll = this;
        m_ProfileInspectionReleaseButton.AddComponent<UiComponentControl>().panelControll = this;
        m_PartyBarButton.AddComponent<UiComponentControl>().panelControll = this;
        m_IconWindowDispSettingButton.AddComponent<UiComponentControl>().panelControll = this;
        m_NotifySettingButton.AddComponent<UiComponentControl>().panelControll = this;
        m_npc_monster_name_button.AddComponent<UiComponentControl>().panelControll = this;
        m_BlackListDispSettingButton.AddComponent<UiComponentControl>().panelControll = this;
        m_guideLineDispButton.AddComponent<UiComponentControl>().panelControll = this;
        m_missionDispButtion.AddComponent<UiComponentControl>().panelControll = this;
        m_shakeEnableButton.AddComponent<UiComponentControl>().panelControll = this;
        // The pad-config button shows the shared "settings" caption instead of a value, because it
        // opens a separate panel.
        m_PadConfigButton.transform.Find("BattleStyleButton1").GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.RIP_START_ACT);


        m_isBlackListSettingNow = false;
        // Runs before the pad panel is created. After it, m_IsInspectionReleaseDestroy tells the
        // later code to skip the removed row.
        CheckHideInspectionDestroy();

        //標準操作盤インスタンス化
        if (pad_config_obj == null)
        {
            // Created once per page instance and destroyed in OnDestroy; the null check stops a
            // second Awake-time creation while the reference is still set.
            pad_config_obj = CommonApiBase.CreateUi("UI", "OptionPadConfigPanel");
            pad_config_com = pad_config_obj.GetComponent<OptionPadConfigWindow>();
            pad_config_com.Owner = this;
        }
        // Starts the pad panel hidden. If m_Mane has not been assigned yet, the setter only
        // changes pad_config_com.Enable and leaves the manager's panels alone.
        enablePadConfig = false;
    }

    public void HideConfigObject()
    {
    }

    public void CheckPadSizeType()
    {
        // When the UI is not a scale target, the pad-size row is hidden. Callers run this again
        // after showing panels again, so a recursive reactivation does not leave the row visible.
        if (!UIManager.inst.IsScaleTarget)
        {
            //PadSizeTypeの場合は非表示
            m_PadSizeTypeNameLabel.gameObject.SetActive(false);
            m_PadSizeTypeButton.SetActive(false);
        }
    }

    /// <summary>
    /// プロフ検査済み解除設定の非表示
    /// ※状況依存により非表示にしたりする
    /// </summary>
    public void CheckHideInspectionDestroy()
    {
        // While a TitleWindowExec instance exists, the inspection-release label and button are
        // destroyed outright instead of being deactivated. The flag set below makes the click,
        // default, refresh and focus code skip them from then on.
        if(TitleWindowExec.m_instance != null)
        {
            Destroy(m_ProfileInspectionReleaseLabel.gameObject);
            Destroy(m_ProfileInspectionReleaseButton);
            m_IsInspectionReleaseDestroy = true;
        }
    }

    /// <summary>
    /// 検査済み解除設定の非表示
    /// </summary>
    public void CheckHideInspectionRankingDestroy()
    {
    }
    private void OnDestroy()
    {
        // The pad-config panel is a separate UI object created in Awake, so it has to be destroyed
        // here together with this page.
        Destroy(pad_config_obj);
    }
    //==============================================================
    // コールバック処理
    //==============================================================
    /*====================================================*/
    /// <summary>
    /// 子オブジェクトクリック時	：	コールバック
    /// </summary>
    /// <param name="component">クリックしたオブジェクトのコンポーネント</param>
    public override void OnChildClick(GameObject component)
    {
        //クリック受付判定
        if (m_Mane.IsUpdateTask)
        {
            // m_Mane.IsUpdateTask is true while the blacklist confirmation dialog is open, so
            // clicks on this page are dropped until the dialog closes.
            return;
        }

        //コル―チン登録
        StartCoroutine( ClickTask(component));
    }

    /*====================================================*/
    /// <summary>
    /// クリックされたボタンごとの処理
    /// </summary>
    /// <param name="component">クリックしたオブジェクト</param>
    private IEnumerator ClickTask(GameObject component)
    {
        // Only one branch can match, and each handler runs synchronously before the single yield
        // break. A clicked object that matches none of the fields, such as a destroyed button,
        // does nothing.
        if (component == m_BattleStyleButton)
        {
            ClickBattleStyleButton();
        }
        else if (component == m_CameraTypeButton)
        {
            ClickCameraTypeButton();
        }
        else if (component == m_shakeEnableButton)
        {
            ClickScreenShakeEnableButton();
        }
        else if (component == m_PadConfigButton)
        {
            // Opens the pad-config panel. The enablePadConfig setter also hides the manager's
            // select and control panels, and setting closePadConfig to true reverses this.
            enablePadConfig = true;
        }
        else if (component == m_PadSizeTypeButton)
        {
            ClickPadSizeTypeButton();
        }
        else if (component == m_ShortcutPageButton)
        {
            ClickShortcutPageButton();
        }
        else if (component == m_EmoShortcutPageButton)
        {
            ClickEmoShortcutPageButton();
        }
        else if (component == m_IconWindowDispSettingButton)
        {
            ClickIconWindowSetting();
        }
        else if (component == m_ProfileInspectionReleaseButton)
        {
            ClickProfileInspectionReleaseSetting();
        }
        else if (component == m_PartyBarButton)
        {
            ClickPartyBarButton();
        }
        else if (component == m_BlackListDispSettingButton)
        {
            ClickBlackListDispButton();
        }
        else if (component == m_NotifySettingButton)
        {
            ClickNotifySettingButton();
        }
        else if (component == m_npc_monster_name_button)
        {
            ClickScreenshotButton();
        }
        else if (component == m_guideLineDispButton)
        {
            ClickGuideLineButton();
        }
        else if (component == m_missionDispButtion)
        {
            ClickMissionButton();
        }
        // The method is a coroutine only so that OnChildClick can start it; none of the handlers
        // waits for a frame.
        yield break;
    }

    //キーコンフィグ表示フラグ
    bool enablePadConfig
    {
        // Write-only switch. It shows or hides the pad panel and sets the manager's select and
        // control panels to the opposite state, so only one of them is visible at a time.
        set
        {
            pad_config_com.Enable = value;

            // The guard covers the call made from Awake, where m_Mane may still be null. It checks
            // m_SelectCom but not m_ControlCom before using both.
            if (m_Mane != null && m_Mane.m_SelectCom != null)
            {
                CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, !value);
                CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, !value);
                // Showing the manager panels again can reactivate the pad-size row, so the
                // scale-target check is applied again.
                CheckPadSizeType();
            }
        }
    }

    /// <summary>
    /// Only true does anything: it hides the pad panel and shows the manager panels again. False is
    /// ignored.
    /// </summary>
    public bool closePadConfig
    {
        set
        {
            if (value)
            {
                enablePadConfig = false;
            }
        }
    }

    public static int padCfgPanelOffset
    {
        get { return 10; }
    }

    /*====================================================*/
    /// <summary>
    /// バトルスタイル切り替えボタン	：	クリック
    /// </summary>
    private void ClickBattleStyleButton()
    {
        //今のスタイルとは反転させる
        this.m_Setting.style = (BattleStyleNum)((((int)this.m_Setting.style) + 1) % 2);
        //ボタンラベル更新
        m_BattleStyleButton.transform.Find("BattleStyleButton1").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[29];
        // After the style flips, the two caption labels are rewritten from text entries 29 and 28,
        // and the description below is chosen from entries 30 and 31 by the new style.
        m_BattleStyleButton.transform.Find("BattleStyleButton2").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[28];
        //バトルスタイルで表示切替
        BattleStyleNum l_style = m_Setting.style;   //ローカル変数
        // SUPPORT uses text entry 30 and FREE uses entry 31. A style value outside the enum
        // matches neither branch and leaves the description as it was.
        if(l_style == BattleStyleNum.SUPPORT)
        {
            m_Description.GetComponent<UILabel>().text = m_Mane.m_TextDict[30];
        }
        else if (l_style == BattleStyleNum.FREE)
        {
            m_Description.GetComponent<UILabel>().text = m_Mane.m_TextDict[31];
        }
    }


    private void ClickCameraTypeButton()
    {
        // Swaps ONE and TWO. Each caption label gets text entry 32 followed by its fixed camera
        // name, whichever type is now selected.
        CameraType type = m_Setting.camType;
        //今のスタイルとは反転させる
        if (type == CameraType.ONE)
        {
            m_Setting.camType = CameraType.TWO;
        }
        else if (type == CameraType.TWO)
        {
            //視点切り替えさせます
            m_Setting.camType = CameraType.ONE;
        }
        //ボタンラベル更新
        m_CameraTypeButton.transform.Find("CameraTypeLabelButton1").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[32] + "カメラ１";
        m_CameraTypeButton.transform.Find("CameraTypeLabelButton2").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[32] + "カメラ２";
    }

    private void ClickPadSizeTypeButton()
    {
        // Swaps ONE and TWO. The caption comes from the static CheckPadSizeType overload, which
        // gives MEDIUM for ONE and LARGE for anything else.
        PadSizeType type = m_Setting.padSizeType;
        //今のスタイルとは反転させる
        if (type == PadSizeType.ONE)
        {
            m_Setting.padSizeType = PadSizeType.TWO;
        }
        else if (type == PadSizeType.TWO)
        {
            m_Setting.padSizeType = PadSizeType.ONE;
        }
        //ボタンラベル更新
        m_PadSizeTypeButtonLabel.text = CheckPadSizeType(m_Setting.padSizeType);
    }

    /*==========================================================*/
    private void ClickScreenShakeEnableButton()
    {
        // Steps through the shake types and wraps with % 4. For example BIG (3) becomes (3 + 1) %
        // 4 = 0, which is NONE.
        this.m_Setting.camsSakeType = (CameraShakeType)(((int)this.m_Setting.camsSakeType + 1) % 4);
        m_shakeEnableButtonLabel.text = GetCamerShakeTypeWord();
    }
    private string GetCamerShakeTypeWord()
    {
        // Maps each shake type to its caption. A value outside 0 to 3 falls through to the NONE
        // caption after the switch.
        switch (this.m_Setting.camsSakeType)
        {
            case (CameraShakeType.NONE):
                return StringTable.GetStringTable(StringTable.TableData.SCREENSHAKE_NOT);
            case (CameraShakeType.SMALL):
                return StringTable.GetStringTable(StringTable.TableData.SCREENSHAKE_SMALL);
            case (CameraShakeType.MIDDLE):
                return StringTable.GetStringTable(StringTable.TableData.SCREENSHAKE_MEDIAM);
            case (CameraShakeType.BIG):
                return StringTable.GetStringTable(StringTable.TableData.SCREENSHAKE_LARGE);
        }
        return StringTable.GetStringTable(StringTable.TableData.SCREENSHAKE_NOT);
    }

    private void ClickShortcutPageButton()
    {
        // Increments first and then checks the limit. With ShortcutPageMax = 3, page 3 becomes 4,
        // which is over the limit, so it is reset to 1; the lowest page is therefore 1, never 0.
        m_Setting.shortcutPage++;
        if (m_Setting.shortcutPage > m_Mane.ShortcutPageMax)
        {
            m_Setting.shortcutPage = 1;
        }
        //ボタンラベル更新
        m_ShortcutPageButtonLabel.text = m_Setting.shortcutPage.ToString();
    }

    private void ClickEmoShortcutPageButton()
    {
        
        // Uses the same wrap rule and the same ShortcutPageMax as the command shortcut page, so
        // both counters share a limit.
        m_Setting.emoShortcutPage++;
        if (m_Setting.emoShortcutPage > m_Mane.ShortcutPageMax)
        {
            m_Setting.emoShortcutPage = 1;
        }
        //ボタンラベル更新
        m_EmoShortcutPageButtonLabel.text = m_Setting.emoShortcutPage.ToString();
    }

    /// <summary>
    /// アイコンウインドウ表示設定
    /// </summary>
    private void ClickIconWindowSetting()
    {
        // Hides the manager's panels while the icon sub-window is open; the callback shows them
        // again.
        CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, false);
        CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, false);
        // The sub-window gets a copy of m_Setting. When it closes, the callback takes back only
        // the six icon-related fields and ignores the rest.
        OptionIconWindowDispSettingWindow.Create((OptionControlSettingWindow.ControlSetting setting) =>
        {
            CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, true);

            m_Setting.showEmoIcon = setting.showEmoIcon;
            m_Setting.showQuestIcon = setting.showQuestIcon;
            m_Setting.showHomeReturnIcon = setting.showHomeReturnIcon;
            m_Setting.showPortraitChatIcon = setting.showPortraitChatIcon;
            m_Setting.shortcutIconType = setting.shortcutIconType;
            m_Setting.questInfoDispEnable = setting.questInfoDispEnable;
            // Saves through the manager as soon as the sub-window closes, not when the whole
            // options screen is saved.
            m_Mane.SaveSetting_IconWindow();
            CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, true);
            // Runs after the control panel is shown again, so the pad-size row is hidden again
            // when the UI is not a scale target.
            CheckPadSizeType();
        }, m_Setting);
    }

    /// <summary>
    /// プロフ検査済み解除の設定表示
    /// </summary>
    private void ClickProfileInspectionReleaseSetting()
    {
        //すでに削除されているなら
        if (this.m_IsInspectionReleaseDestroy)
        {
            return;
        }
        // Reached only while the row still exists; after the TitleWindowExec check destroyed it,
        // the early return above leaves the value unchanged.
        this.m_Setting.profileInspectionReleaseEnable = !this.m_Setting.profileInspectionReleaseEnable;
        m_ProfileInspectionReleaseButtonLabel.text = CheckPublicPrivateLabel(this.m_Setting.profileInspectionReleaseEnable);
    }

    /// <summary>
    /// 検査済み解除の設定表示
    /// </summary>
    private void ClickInspectionRankingReleaseSetting()
    {
    }

    /// <summary>
    /// パーティバー表示設定切り替えボタン
    /// </summary>
    private void ClickPartyBarButton()
    {
        this.m_Setting.partyBarEnable = !this.m_Setting.partyBarEnable;
        m_PartyBarButtonLabel.text = CheckDispUnDispLabel(this.m_Setting.partyBarEnable);
    }

    /// <summary>
    /// ブラックリスト非表示設定切り替えボタン
    /// </summary>
    private void ClickBlackListDispButton()
    {
        // Prevents a second confirmation coroutine from starting while the first one is still
        // running.
        if (m_isBlackListSettingNow)
        {
            return;
        }
        // Runs as a coroutine because turning the setting on waits frame by frame for a Yes/No
        // answer.
        StartCoroutine(BlackListDispSetting());
    }

    /// <summary>
    /// 誘導線表示を切り替える
    /// </summary>
    private void ClickGuideLineButton()
    {
        this.m_Setting.guideLineDispEnable = !this.m_Setting.guideLineDispEnable;
        m_guideLineButtonLabel.text = CheckDispUnDispLabel(this.m_Setting.guideLineDispEnable);
    }

    /// <summary>
    /// ミッション表示を切り替える
    /// </summary>
    private void ClickMissionButton()
    {
        this.m_Setting.missionDispEnable = !this.m_Setting.missionDispEnable;
        m_missionButtonLabel.text = CheckDispUnDispLabel(this.m_Setting.missionDispEnable);
    }
    

    private void ClickNotifySettingButton()
    {
        // Uses the same hide, edit-copy and copy-back pattern as the icon window, here for the
        // notification fields.
        CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, false);
        CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, false);
        OptionNotifySettingWindow.Create((OptionControlSettingWindow.ControlSetting setting) =>
        {
            CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, true);
            CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, true);
            // Copies the six notification fields, including showDropEnable and
            // inspectionDispEnable, back from the sub-window's copy, and then saves them through
            // SaveSetting_ControlNotify.
            this.m_Setting.showDropEnable = setting.showDropEnable;
            this.m_Setting.raidNotifyEnable = setting.raidNotifyEnable;
            this.m_Setting.guerrillaNotifyEnable = setting.guerrillaNotifyEnable;
            this.m_Setting.siegeNotifyEnable = setting.siegeNotifyEnable;
            this.m_Setting.userPushNotifyReceiveType = setting.userPushNotifyReceiveType;
            this.m_Setting.inspectionDispEnable = setting.inspectionDispEnable;
            m_Mane.SaveSetting_ControlNotify();
            this.CheckPadSizeType();
        }, m_Setting);
    }

    /// <summary>
    /// スクリーンショット設定ボタンクリック時の処理
    /// </summary>
    private void ClickScreenshotButton()
    {
        // Uses the same hide and restore pattern, for the three screenshot fields.
        CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, false);
        CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, false);
        OptionScreenShotSettingWindow.Create((OptionControlSettingWindow.ControlSetting setting) =>
        {
            CommonUtilBase.SetActiveRecursively(m_Mane.m_SelectCom.gameObject, true);
            this.m_Setting.npc_monster_name_enable = setting.npc_monster_name_enable;
            this.m_Setting.photographing_notification_log_enable = setting.photographing_notification_log_enable;
            this.m_Setting.shutter_sound_enable = setting.shutter_sound_enable;
            // The screenshot fields are saved through the same manager call that the icon window
            // uses, SaveSetting_IconWindow.
            m_Mane.SaveSetting_IconWindow();
            CommonUtilBase.SetActiveRecursively(m_Mane.m_ControlCom.gameObject, true);
            this.CheckPadSizeType();
        }, m_Setting);
    }

    /*----------------------------------------------------*/
    /// <summary>
    /// オプションウィンドウマネージャー情報	：	セット
    /// </summary>
    /// <param name="in_Mane">>オプションウィンドウマネージャー情報</param>
    public void SetManager( OptionWindowManager in_Mane )
    {
        // Must run before Start, because SetText, the click handlers and the label refreshes all
        // read m_Mane.
        m_Mane = in_Mane;
    }
    
    /// <summary>
    /// カメラ回転速度スライダー	：	値変更時処理
    /// </summary>
    void OnCamSpdSliderChange()
    {
        //スライダー未登録時
        if (!m_CamRotateSpdSlider)
        {
            // Looks the slider up again when the reference is null. This path is different from
            // the one used in Awake, so it finds the slider only if that hierarchy exists.
            m_CamRotateSpdSlider = transform.Find("CameraRotateSpeedsetting/CameraRotateSpeedDescriptionstatus/CameraRotateSpeedSlider").gameObject;
        }

        float value01 = m_CamRotateSpdSlider.GetComponent<UISlider>().sliderValue;
        // Turns the slider position into the stored speed. For example, 0.5 × 200 rounds to 100
        // and is stored as a byte; the text field then shows round(0.5 × 100) = 50.
        m_Setting.camRotateSpd = (byte)(Mathf.RoundToInt(value01 * CAM_SPEED_SLIDER_RATIO));
        SetCameraSpeedText(value01);
    }

    void OnCamSpdSubmit(string valueText)
    {
        int value;
        float value01 = 0.0f;

        // A number typed into the field is clamped to 0 to 100, scaled to 0 to 1, and pushed to
        // both the slider and the text. For example, "150" becomes 100, then 1.0, and is stored as
        // 200.
        if (int.TryParse(valueText, out value))
        {
            value = Mathf.Clamp(value, 0, 100);
            value01 = (float)value * 0.01f;
            SetCameraSpeed(value01);
        }
        else if (string.IsNullOrEmpty(valueText))
        {
            // For empty input, the text is rewritten from the current slider position and the
            // stored speed is left unchanged.
            SetCameraSpeedText(m_CamRotateSpdSlider.GetComponent<UISlider>().sliderValue);
            return;
        }

        // Runs for both parsed and unparsable non-empty text. With unparsable text, value01 is
        // still 0.0, so the stored speed becomes 0 while the slider and text stay as they were.
        m_Setting.camRotateSpd = (byte)(Mathf.RoundToInt(value01 * CAM_SPEED_SLIDER_RATIO));
    }

    void SetCameraSpeed(float value01)
    {
        // Updates both widgets from one 0 to 1 value. Setting sliderValue from code may also cause
        // the slider's change callback to run.
        SetCameraSpeedSlider(value01);
        SetCameraSpeedText(value01);
    }
    
    void SetCameraSpeedSlider(float value01)
    {
        m_CamRotateSpdSlider.GetComponent<UISlider>().sliderValue = value01;
    }
    
    void SetCameraSpeedText(float value01)
    {
        // Shows the speed as a whole percentage. For example, 0.755 × 100 rounds to 76.
        m_CamRotateSpeedInput.text = Mathf.RoundToInt(value01 * 100.0f).ToString();
    }


    /* ----------------------------------------------- */
    //設定値読込のコール―チン
    public IEnumerator LoadSetting()
    {
        //戦闘スタイルを読み込む
        m_Setting.style = (BattleStyleNum)PlayerPrefs.GetInt(GameDefine.BATTLE_MODE_PLAYERPREFS_KEY); //バトルスタイル
        // GetInt returns 0 for a missing key, so a first run starts with speed 0, SUPPORT style,
        // camera ONE and pad size ONE unless the keys were saved before.
        m_Setting.camRotateSpd = (byte)PlayerPrefs.GetInt(GameDefine.CAM_SPEED_PLAYERPREFS_KEY); //カメラ回転速度
        m_Setting.camType = (CameraType)PlayerPrefs.GetInt(GameDefine.CAMERA_TYPE_PLAYERPREFS_KEY);                // カメラタイプ
        // The ints are cast to enums without a range check, so a stored value outside an enum is
        // kept as that unnamed value.
        m_Setting.padSizeType = (PadSizeType)PlayerPrefs.GetInt(GameDefine.CONTROL_MODE_PLAYERPREFS_KEY);          // 基本操作盤サイズ
        m_Setting.shortcutPage = CommonApi.LoadShortcutPage();                   // ショートカットページ
        m_Setting.emoShortcutPage = CommonApi.LoadEmotionShortcutPage();         // エモーション
        m_Setting.showEmoIcon = CommonApi.LoadEmotionShortcutIconEnable();       // エモティコン表示
        m_Setting.showDropEnable = CommonApi.LoadShowDropEnable();               // 残弾表示
        m_Setting.partyBarEnable = CommonApi.LoadPartyBarEnable();               // パーティバー表示
        m_Setting.raidNotifyEnable = CommonApi.LoadUserRaidNotifyEnable();       // レイド募集確認
        m_Setting.guerrillaNotifyEnable = CommonApi.LoadGuerrillaQuestNotifyEnable();    // ゲリラ募集確認
        m_Setting.siegeNotifyEnable = CommonApi.LoadSiegeNotifyEnable();
        m_Setting.userPushNotifyReceiveType = CommonApi.LoadUserPushNotifyReceiveType(); // プッシュ通知受信タイプ
        m_Setting.shortcutIconType = CommonApi.LoadShortCutIconType();                   // ショートカットアイコンタイプ
        m_Setting.questInfoDispEnable = CommonApi.LoadQuestInfoDispEnbale();     //クエスト進捗
        m_Setting.showQuestIcon = CommonApi.LoadQuestAcceptIconEnable();             // 依頼受注表示
        m_Setting.showHomeReturnIcon = CommonApi.LoadHomeReturnIconEnable();         // ホーム帰還アイコン表示
        m_Setting.showPortraitChatIcon = CommonApi.LoadPortraitChatIconEnable();     //ポートレートチャット関連を読み込む
        //プロフ検査済み解除設定を読み込む
        yield return CommonApi.LoadProfileInspectionReleaseEnable((bool dst) => { m_Setting.profileInspectionReleaseEnable = dst; });
        // Every field read after the yielded inspection load is filled only once that load has
        // finished. Callers must run this coroutine to completion before they use m_Setting.
        m_Setting.inspectionDispEnable = CommonApi.LoadInspectionDispEnable(); //検査済み表示
        m_Setting.npc_monster_name_enable = CommonApi.LoadScreenshotNPCMonsterNameEnable();
        m_Setting.photographing_notification_log_enable = CommonApi.LoadScreenshotLogEnable(); //スクリーンショット設定を取得
        m_Setting.shutter_sound_enable = CommonApi.LoadScreenshotShutterSoundEnable(); //スクリーンショット音
        m_Setting.blacklist_disp_enable = CommonApi.LoadBlackListDispSettingEnable(); //ブラックリスト非表示設定
        m_Setting.guideLineDispEnable = CommonApi.LoadGuideLineDipsEnable();    //誘導線設定
        m_Setting.missionDispEnable = CommonApi.LoadMissionDispEnbale();       //ミッション表示切り替え
        // This read has a default of 1, so a player with no saved shake setting gets SMALL, which
        // matches DefaultSetting.
        m_Setting.camsSakeType = (CameraShakeType)PlayerPrefs.GetInt(GameDefine.SCREEN_SHAKE_PLAYERPREFS_KEY, 1);    //画面揺れ設定

        //フラグの値をいれておく
        SetCheckFlag();

    }
    //設定値を保存しておく
    public void SaveSetting()
    { 
        //ここにバトルスタイルの保存コードを入れておく
        PlayerPrefs.SetInt(GameDefine.BATTLE_MODE_PLAYERPREFS_KEY, (int)m_Setting.style);
        //カメラ回転速度調整の保存を行う
        PlayerPrefs.SetInt(GameDefine.CAM_SPEED_PLAYERPREFS_KEY, m_Setting.camRotateSpd);
        //カメラタイプを保存
        PlayerPrefs.SetInt(GameDefine.CAMERA_TYPE_PLAYERPREFS_KEY, (int)m_Setting.camType);
        //固定ボタンタイプを保存
        PlayerPrefs.SetInt(GameDefine.CONTROL_MODE_PLAYERPREFS_KEY, (int)m_Setting.padSizeType);
        //ショートカットページを保存
        PlayerPrefs.SetInt("ShortcutPage", m_Setting.shortcutPage);
        //エモーションショートカットページを保存
        PlayerPrefs.SetInt("EmoShortcutPage", m_Setting.emoShortcutPage);
        //パーティバー表示
        PlayerPrefs.SetInt(GameDefine.PLAY_PREFS_PARTY_BAR_ENABLE, m_Setting.partyBarEnable ? 1 : 0);
        //ブラックリスト非表示設定
        PlayerPrefs.SetInt(GameDefine.PLAY_PREFS_BLACK_LIST_DISP_KEY, m_Setting.blacklist_disp_enable ? 1 : 0);
        //誘導線設定
        PlayerPrefs.SetInt(GameDefine.PLAY_PREFS_GUIDE_LINE_DISP_KEY, m_Setting.guideLineDispEnable ? 1 : 0);
        //ミッション表示
        PlayerPrefs.SetInt(GameDefine.PLAY_PREFS_MISSION_DISP_KEY, m_Setting.missionDispEnable ? 1 : 0);
        //ショートカット表示
        PlayerPrefs.SetInt(GameDefine.PLAY_PREFS_SHORTCUT_ICON_TYPE, m_Setting.shortcutIconType ? 1 : 0);
        //画面揺れ
        PlayerPrefs.SetInt(GameDefine.SCREEN_SHAKE_PLAYERPREFS_KEY, (int)m_Setting.camsSakeType);
    }

    //オプション設定のデフォを入れておく
    public void DefaultSetting()
    {
        // Resets only the in-memory struct and then refreshes the labels. Nothing is written to
        // PlayerPrefs until SaveSetting or a manager save runs.
        m_Setting.camType = CameraType.ONE;
        m_Setting.style = BattleStyleNum.SUPPORT;
        // 200 is the top of the stored range, which puts the slider at 1.0 and shows 100 in the
        // text field.
        m_Setting.camRotateSpd = 200;
        m_Setting.padSizeType = PadSizeType.ONE;
        ConstElement shortcutPageConst = GlobalResources.GLOBAL_RESOURCES.constData.Find("ShortcutPage");
        // Reads the first value of the "ShortcutPage" constant and falls back to 3 when that
        // constant is missing. int.Parse throws if the value is not an integer.
        m_Setting.shortcutPage = (shortcutPageConst != null) ? int.Parse(shortcutPageConst.value[0]) : 3;
        // The emotion page count starts equal to the command page count.
        m_Setting.emoShortcutPage = m_Setting.shortcutPage;
        m_Setting.showEmoIcon = true;
        m_Setting.showDropEnable = false;
        m_Setting.inspectionDispEnable = true;
        m_Setting.raidNotifyEnable = true;
        m_Setting.guerrillaNotifyEnable = true;
        m_Setting.siegeNotifyEnable = true;
        m_Setting.userPushNotifyReceiveType = 3;
        m_Setting.partyBarEnable = true;
        // Once the row has been destroyed, this field keeps its current value instead of being
        // reset.
        if (!m_IsInspectionReleaseDestroy)
        {
            m_Setting.profileInspectionReleaseEnable = true;
        }
        m_Setting.npc_monster_name_enable = false;
        m_Setting.photographing_notification_log_enable = true;
        m_Setting.shutter_sound_enable = true;
        m_Setting.blacklist_disp_enable = false;
        m_Setting.guideLineDispEnable = true;
        m_Setting.missionDispEnable = true;
        m_Setting.questInfoDispEnable = true;
        m_Setting.showQuestIcon = true;
        m_Setting.showHomeReturnIcon = true;
        m_Setting.showPortraitChatIcon = true;
        m_Setting.shortcutIconType = false;
        m_Setting.camsSakeType = CameraShakeType.SMALL;
        // Refreshes every label from the reset values, so DefaultSetting needs m_Mane and the
        // button references from Awake.
        ChangeDispObj();
    }


    public void SetCheckFlag()
    {
        // Records the current icon flags as the baseline for the IsCheck properties. LoadSetting
        // calls it at the end, so loading a setting never counts as a change.
        m_isCheckEmoIcon = m_Setting.showEmoIcon;
        m_isCheckQuestIcon = m_Setting.showQuestIcon;
        m_isCheckHomeReturnIcon = m_Setting.showHomeReturnIcon;
    }


    //各オブジェクトの表示内容の変更
    public void ChangeDispObj()
    {
        //バトルスタイル
        BattleStyleNum setting01 = m_Setting.style;
        //ボタンラベル更新
        if (setting01 == BattleStyleNum.SUPPORT)
        {
            // Writes m_Setting onto every label. The battle style sets only caption 2 and the
            // description, and the camera type sets only the label for the current type; the speed
            // is shown as camRotateSpd / 200, so a stored 150 gives slider 0.75 and text 75.
            m_BattleStyleButton.transform.Find("BattleStyleButton2").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[28];
            m_Description.GetComponent<UILabel>().text = m_Mane.m_TextDict[30];
            
        }
        else if (setting01 == BattleStyleNum.FREE)
        {
            m_BattleStyleButton.transform.Find("BattleStyleButton2").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[29];
            m_Description.GetComponent<UILabel>().text = m_Mane.m_TextDict[31];
        }
        /*カメラタイプ*/
        CameraType setting02 = m_Setting.camType;
        if (setting02 == CameraType.ONE)
        {
            m_CameraTypeButton.transform.Find("CameraTypeLabelButton1").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[32] + "カメラ１";
        }
        else if (setting02 == CameraType.TWO)
        {
            m_CameraTypeButton.transform.Find("CameraTypeLabelButton2").gameObject.GetComponent<UILabel>().text = m_Mane.m_TextDict[32] + "カメラ２";
        }
        /*カメラ移動スライダーの値を更新*/
        SetCameraSpeed(m_Setting.camRotateSpd / CAM_SPEED_SLIDER_RATIO);
        /*ショートカットページ*/
        //ボタンラベル更新
        m_ShortcutPageButtonLabel.text = m_Setting.shortcutPage.ToString();
        /*エモーションショートカットページ*/
        //ボタンラベル更新
        m_EmoShortcutPageButtonLabel.text = m_Setting.emoShortcutPage.ToString();
        //ボタンラベル更新
        m_PadSizeTypeButtonLabel.text = CheckPadSizeType(m_Setting.padSizeType);
        //プロフ検査済みが削除されていないなら
        if (!m_IsInspectionReleaseDestroy)
        {
            //プロフィール公開設定
            m_ProfileInspectionReleaseButtonLabel.text = CheckPublicPrivateLabel(m_Setting.profileInspectionReleaseEnable);
        }
        //パーティバー表示設定
        m_PartyBarButtonLabel.text = CheckDispUnDispLabel(m_Setting.partyBarEnable);
        //プッシュ通知設定
        m_NotifySettingButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RIP_START_ACT);//設定
        // The notification and screenshot buttons only open sub-windows, so they always show the
        // shared "settings" caption instead of a value.
        m_screenshot_button_label.text = StringTable.GetStringTable(StringTable.TableData.RIP_START_ACT);//設定
        // The label is inverted: blacklist_disp_enable set to true shows the non-display caption.
        m_BlackListDispSetting_Button_label.text = CheckDispUnDispLabel(!m_Setting.blacklist_disp_enable);       //ブラックリスト非表示設定
        m_guideLineButtonLabel.text = CheckDispUnDispLabel(m_Setting.guideLineDispEnable);  //誘導線表示設定
        m_missionButtonLabel.text = CheckDispUnDispLabel(m_Setting.missionDispEnable);      //ミッション表示設定
        m_shakeEnableButtonLabel.text = GetCamerShakeTypeWord();                            //画面揺れ設定
    }

    //ボタンのコルライダーをOffにする
    public void ButtonOff()
    {
        // Disables the BoxCollider on every descendant of this page; ButtonOn enables them again.
        CollsionChange(gameObject, false);
    }

    //ボタンのコルライダーを元に戻す
    public void ButtonOn()
    {
        CollsionChange(gameObject, true);
    }
    //判定除去用
    void CollsionChange(GameObject rootobj, bool isFlag)
    {
        // Walks the children depth first and changes each one's whole subtree before its own
        // collider. The root's own BoxCollider is never changed, and objects without a BoxCollider
        // are skipped.
        int i = 0;
        while(i < rootobj.transform.childCount)
        {
            GameObject l_obj = rootobj.transform.GetChild(i).gameObject;
            CollsionChange(l_obj, isFlag);
            BoxCollider boxCol = l_obj.GetComponent<BoxCollider>();
            if (boxCol != null)
            {
                boxCol.enabled = isFlag;
            }
            i++;
        }
    }

    public static string CheckOnOffLabel(bool isOn)
    {
        // Shared caption helpers that turn a bool or a pad size into a table string; they are
        // static so that other windows can use them.
        return isOn ? StringTable.GetStringTable(StringTable.TableData.ON) : StringTable.GetStringTable(StringTable.TableData.OFF);
    }

    public static string CheckDispUnDispLabel(bool isDisp)
    {
        return isDisp ? StringTable.GetStringTable(StringTable.TableData.DISP) : StringTable.GetStringTable(StringTable.TableData.NON_DISP);
    }

    public static string CheckPublicPrivateLabel(bool isPublic)
    {
        return isPublic ? StringTable.GetStringTable(StringTable.TableData.OPEN) : StringTable.GetStringTable(StringTable.TableData.CLOSE);
    }

    public static string CheckPadSizeType(PadSizeType type)
    {
        // Any value other than ONE, including an out-of-range one, gets the LARGE caption.
        return (type == PadSizeType.ONE) ? StringTable.GetStringTable(StringTable.TableData.MEDIUM) : StringTable.GetStringTable(StringTable.TableData.LARGE);
    }

    public List<GameObject> GetFocusObjList()
    {
        // Returns the focusable controls in display order, grouped as upper, middle and lower
        // rows. The pad-size button is included even when CheckPadSizeType has hidden it.
        var focusObjs = new List<GameObject>();

        //上段
        focusObjs.Add(m_CamRotateSpdSlider);
        focusObjs.Add(m_CamRotateSpeedInput.gameObject);
        focusObjs.Add(m_BattleStyleButton);
        focusObjs.Add(m_CameraTypeButton);
        focusObjs.Add(m_shakeEnableButton);


        //中段
        focusObjs.Add(m_ShortcutPageButton);
        focusObjs.Add(m_EmoShortcutPageButton);
        focusObjs.Add(m_IconWindowDispSettingButton);
        // A destroyed inspection-release button is left out, so the list is one shorter while a
        // TitleWindowExec instance existed at Awake.
        if (!m_IsInspectionReleaseDestroy)
        {
            focusObjs.Add(m_ProfileInspectionReleaseButton);
        }
        focusObjs.Add(m_PadSizeTypeButton);
        focusObjs.Add(m_npc_monster_name_button);
        focusObjs.Add(m_guideLineDispButton);
        focusObjs.Add(m_missionDispButtion);
        //下段
        focusObjs.Add(m_PartyBarButton);
        focusObjs.Add(m_BlackListDispSettingButton);
        focusObjs.Add(m_NotifySettingButton);
        focusObjs.Add(m_PadConfigButton);

        return focusObjs;
    }
    
    private IEnumerator BlackListDispSetting()
    {
        // Set here and cleared at the end, so ClickBlackListDispButton cannot start this again
        // while the dialog is open.
        m_isBlackListSettingNow = true;
        // Only turning the setting on asks for confirmation; turning it off flips the value in the
        // else branch with no dialog.
        if (!m_Setting.blacklist_disp_enable)
        {
            // Blocks OnChildClick for the whole page while the modal dialog is open.
            m_Mane.IsUpdateTask = true;
            GameObject yesNoWin_obj = CommonApiBase.CreateUi("UI", "YesNoWindow");
            YesNoWindow yesNoWin = yesNoWin_obj.AddComponent<YesNoWindow>();
            yesNoWin.SetText(StringTable.GetStringTable(StringTable.TableData.BLACKLIST_DISP_SETTING_MES_L), StringTable.GetStringTable(StringTable.TableData.BLACKLIST_DISP_SETTING_MES));
            //YesNoボタンのラベルを変更しておく
            yesNoWin.SetButtonText(StringTable.GetStringTable(StringTable.TableData.YES), StringTable.GetStringTable(StringTable.TableData.NO));
            yesNoWin.SetModal();
            //結果を待ちます
            while (yesNoWin_obj.activeSelf)
            {
                // Waits one frame at a time until the dialog deactivates itself, which marks the
                // end of the user's choice.
                yield return null;
            }
            // The answer is stored as the value: Yes sets the flag to true, and No leaves it
            // false.
            this.m_Setting.blacklist_disp_enable = yesNoWin.m_result;
            // Destroys the dialog immediately, so nothing reads it after its result has been
            // taken.
            GameObject.DestroyImmediate(yesNoWin_obj);
            m_Mane.IsUpdateTask = false;
        }
        else
        {
            this.m_Setting.blacklist_disp_enable = !this.m_Setting.blacklist_disp_enable;
        }
        // Uses the same inverted caption as ChangeDispObj, so the button shows the non-display
        // caption while blacklist_disp_enable is true.
        m_BlackListDispSetting_Button_label.text = OptionControlSettingWindow.CheckDispUnDispLabel(!this.m_Setting.blacklist_disp_enable);
        // Clearing the flag lets the next click start a new confirmation.
        m_isBlackListSettingNow = false;
    }
}
