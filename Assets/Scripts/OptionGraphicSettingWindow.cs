/*
 * Runs the graphics panel of the options screen. It holds the player's display choices in one
 * GraphicSetting value, loads and saves that value through PlayerPrefs, and shows it on a set of
 * cycling buttons. The owning OptionWindowManager is stored by SetManager and supplies the label
 * texts, the dialog-lock flag and the sibling panels. LoadSetting or DefaultSetting fills
 * m_Setting, and ChangeDispObj rewrites every button label from it. Each click goes through
 * OnChildClick to a Click method that steps one field and refreshes only that button's label.
 * SaveSetting writes the whole value back and pushes the shadow limit and custom quality elements
 * to the field and scene managers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// オプション画面グラフィック設定ウィンドウ
/// </summary>
public class OptionGraphicSettingWindow : UiPanelControl
{
	/// <summary>
	/// Set only by SetManager. SetText in Start, every label refresh and every click read it, so
	/// SetManager must run before Start and before LoadSetting's caller refreshes the labels.
	/// </summary>
	private OptionWindowManager m_Mane;						// 親

    /// <summary>
    /// Buttons are matched in OnClickTask by their GameObject name, so these objects' names must
    /// equal the case strings there.
    /// </summary>
    [SerializeField] private GameObject m_DrawLODButton;                // 描画負荷下げボタン
    [SerializeField] private GameObject m_LODDetailButton;              // 描画負荷下げ詳細ボタン
	[SerializeField] private GameObject m_DrawPersonNumButton;			// フィールドの人表示ボタン
	[SerializeField] private GameObject m_DrawDistanceButton;			// フィールドの描画距離ボタン
    [SerializeField] private GameObject m_DrawNameButton;			    // 名前表示条件ボタン
    [SerializeField] private GameObject m_ClearCacheButton;             // キャッシュクリアボタン
    [SerializeField] private GameObject m_DrawEffectButton;				// エフェクト表示制限ボタン
	[SerializeField] private GameObject m_DrawDmgEffButton;				// ダメージ横エフェクト表示制限ボタン
    [SerializeField] private GameObject m_DrawDamageButton;             // ダメージ表示制限ボタン
    [SerializeField] private GameObject m_ScreenSizeButton;				// 画面サイズボタン
    [SerializeField] private GameObject m_ShadowNumButton;              // 影数ボタン
    [SerializeField] private GameObject m_MenuTypeButton;               // メニュータイプ

    /// <summary>
    /// Public struct field. Callers and this class change its members in place, and handing it to
    /// another method passes a copy of the whole struct.
    /// </summary>
    public GraphicSetting m_Setting;                                    // 設定値

    [SerializeField] private UIScrollBar m_ScrollBar;					// スクロールバー

	[SerializeField] private UILabel m_TitleLabel;						// タイトルラベル
    [SerializeField] private UILabel m_CharaEasyDispNameLabel;          // キャラ簡易表示名前ラベル

	[SerializeField] private UILabel m_DispPersonNumLabel;				// 表示人数ラベル
	[SerializeField] private UILabel m_DispDistanceLabel;				// 描画距離ラベル
    [SerializeField] private UILabel m_DispNameLabel;					// 名前表示条件ラべル
    [SerializeField] private UILabel m_ClearCacheLabel;                 // キャッシュクリアラベル
	[SerializeField] private UILabel m_DrawEffectLabel;					// エフェクト表示制限ラベル
	[SerializeField] private UILabel m_DrawDmgEffLabel;					// ダメージ横エフェクト表示制限ラベル
    [SerializeField] private UILabel m_DrawDamageLabel;                 // ダメージ表示制限ラベル
    [SerializeField] private UILabel m_PvAttackDrawDamageLabel;         // PvA中のダメージエフェクト
    [SerializeField] private UILabel m_PetDispLabel;                    // ペット表示設定
    [SerializeField] private UILabel m_SummonDispLabel;                 // 召喚獣ラベル
    [SerializeField] private UILabel m_ScreenSizeLabel;					// 画面サイズラベル
    [SerializeField] private UILabel m_ShadowNumLabel;                  // 影数ラベル
    [SerializeField] private UILabel m_MenuTypeLabel;                   // メニュータイプ

    [SerializeField] private UILabel m_DrawLODButtonLabel;              // 描画負荷下げボタンラベル
    [SerializeField] private UILabel m_LODDetailButtonLabel;            // 描画負荷下げ詳細ボタンラベル
	[SerializeField] private UILabel m_DrawPersonNumButtonLabel;		// フィールドの人表示ボタンラべル
	[SerializeField] private UILabel m_DrawDistanceButtonLabel;			// フィールドの描画距離ボタンラべル
    [SerializeField] private UILabel m_DrawNameButtonLabel;				// 名前表示条件ボタンラべル
    [SerializeField] private UILabel m_ClearCacheButtonLabel;           // キャッシュクリアボタンラべル
	[SerializeField] private UILabel m_DrawEffectButtonLabel;			// エフェクト表示制限ボタンラべル
	[SerializeField] private UILabel m_DrawDmgEffButtonLabel;			// ダメージ横エフェクト表示制限ボタンラべル
    [SerializeField] private UILabel m_DrawDamageButtonLabel;           // ダメージ表示制限ボタンラべル
    [SerializeField] private UILabel m_PvAttackDrawDamageButtonLabel;   // PvA中のダメージエフェクト
    [SerializeField] private UILabel m_PetDispButtonLabel;              // ペット表示設定ボタンラべル
    [SerializeField] private UILabel m_SummonDispButtonLabel;           // 召喚獣表示条件ボタンラべル
    [SerializeField] private UILabel m_ScreenSizeButtonLabel;			// 画面サイズボタンラベル
    /// <summary>
    /// Shows ShadowNum and is written only by ChangeShadowNumButtonLabel.
    /// </summary>
    [SerializeField] private UILabel m_ShadowNumBunntoLabel;            // 影数ボタンラベル
    [SerializeField] private UILabel m_MenuTypeButtonLabel;             // メニュータイプ

    /// <summary>
    /// PlayerPrefs key names for the four settings this class stores under its own keys. The rest
    /// use GlobalSettingsManager keys. Changing a string here stops old saved values from being
    /// read.
    /// </summary>
    public static readonly string GRA_PVATK_DAMAGE_DISP_PREFS_KEY;	// グラフィック設定データ項目(PvAAttackDamageDispKind)
    public static readonly string GRA_PET_DISP_PREFS_KEY;           // グラフィック設定データ項目(プレイヤーペット減面表示)
    public static readonly string GRA_SUMMON_DISP_PREFS_KEY;        // グラフィック設定データ項目(召喚獣)
    public static readonly string GRA_SCREEN_SIZE_PREFS_KEY;		// グラフィック設定データ項目(ScreenSize)

    // グラフィック設定値
    public struct GraphicSetting
    {
        /// <summary>
        /// Stored as an int under QUALITY_PREFS_KEY. A stored 0 (NONE) is replaced with a real
        /// quality when loaded.
        /// </summary>
        public GraphicsQuality gQuality;
        /// <summary>
        /// Edited only through the detail window opened by ClickLODDetailButton. It is read from
        /// and written to SceneManager.inst rather than PlayerPrefs.
        /// </summary>
        public GraphicsQualityDetailAccess.DetailElements gqCustomElements;
        public PersonNum personNum;
        public DistanceNum distance;
        public NameNum name;
        public ShadowNum shadowNum;
        public EffectDraw effect;
        public bool dmgEffFlag;
        public DamageDraw damage;
        public PvAttackDamageDisp PvAtkDamageDisp;
        public PetDisp petDisp;
        public SummonDisp summonDisp;
        public ScreenResolution.ScreenSizeType screenSizeType;
        public MenuType menuType;
        /// <summary>
        /// When true, players without GM authorisation only see the menu-type button while menuType
        /// is CLASSIC (see SetupShowState).
        /// </summary>
        public bool isLockMenuType;
        public bool myLifeBarAndNameEnable;
        public bool showLifeBarIconEnable;
    }

    // キャラ表示人数の種類
    public enum PersonNum
    {
        /// <summary>
        /// Starts at 1, so 0 (the PlayerPrefs default for a missing key) is not a member.
        /// ClickDrawPersonNumButton skips 0 when cycling.
        /// </summary>
        LOW = 1,
        MIDDLE,
        HIGH,
    }

    // 描画距離の種類
    public enum DistanceNum
    {
        /// <summary>
        /// 1-based like PersonNum, and ClickDrawDistanceButton skips 0 in the same way.
        /// </summary>
        SHORT = 1,
        MIDDLE,
        LONG,
    }

    // 名前表示条件の種類
    public enum NameNum
    {
        /// <summary>
        /// 1-based and persisted under NAME_PREFS_KEY. It is changed only through the name display
        /// window.
        /// </summary>
        NON = 1,
        PARTY,
        ALL,
    }

    /// <summary>
    /// 0-based, unlike the enums above. Its int value indexes the ShadowCount constant values in
    /// SaveSetting, so entries 0 to 2 must exist there.
    /// </summary>
    public enum ShadowNum
    {
        LOW,
        MIDDLE,
        HIGH,
    }

    // エフェクト表示条件の種類
    public enum EffectDraw
    {
        /// <summary>
        /// NON is never reached by the effect button's cycle, and a loaded 0 becomes ALL.
        /// </summary>
        NON,
        ALL,
        ME,
        PARTY,
    }

    // ダメージ表示条件の種類
    public enum DamageDraw
    {
        /// <summary>
        /// Same layout and handling as EffectDraw. NON is skipped by the button and replaced by ALL
        /// on load.
        /// </summary>
        NON,
        ALL,
        ME,
        PARTY,
    }

    // PvA中のダメージエフェクト
    public enum PvAttackDamageDisp
    {
        /// <summary>
        /// Stored as 0 or 1 under GRA_PVATK_DAMAGE_DISP_PREFS_KEY and cycled with % 2.
        /// </summary>
        OFF = 0, //  非表示
        ON,      //  表示
    }
    // ペット表示
    public enum PetDisp
    {
        /// <summary>
        /// Cycled with % 2 and stored under GRA_PET_DISP_PREFS_KEY.
        /// </summary>
        PARTY = 0, //  パーティー
        ALL,       //  全員
    }
    //召喚獣表示
    public enum SummonDisp
    {
        /// <summary>
        /// DEFAULT and ALL share the value 0. Switches name ALL, and the button cycles 0 to 3 with
        /// % 4, so NON (3) + 1 wraps back to ALL.
        /// </summary>
        DEFAULT = 0,
        ALL = 0,   // 全員
        PARTY,     // パーティー内
        ME,        // 自分
        NON,       // なし
    }

    //画質
    public enum GraphicsQuality {
        /// <summary>
        /// NONE (0) marks an unset value. The button cycle skips it, and both LoadSetting and
        /// DefaultSetting replace it.
        /// </summary>
        NONE = 0,
        HIGHEST,
        HIGH,
        MIDDLE,
        LOW,
        CUSTOM,
    }

    //メニュータイプ
    public enum MenuType {
        /// <summary>
        /// ClickMenuTypeButton cycles with % 2, so the button only moves between DEFAULT and
        /// CLASSIC. S3 (2) can only come from loaded data, and from S3 one click gives (2 + 1) % 2
        /// = 1, CLASSIC.
        /// </summary>
        DEFAULT = 0,
        CLASSIC,
        S3,
    }

    //-----
    static OptionGraphicSettingWindow() {
        // Assigns the PlayerPrefs key names once, before any instance member or static member of
        // this class is used.
        GRA_PVATK_DAMAGE_DISP_PREFS_KEY = "PvAAttackDamageDispKind";
        GRA_PET_DISP_PREFS_KEY = "petDisp";
        GRA_SUMMON_DISP_PREFS_KEY = "summonDispKind";
        GRA_SCREEN_SIZE_PREFS_KEY = "screenSizeType";
    }

    /// <summary>
    /// 初期化（インスタンスが作成された時に呼ばれる）
    /// </summary>
    protected override void Awake()
	{
		// Each button below gets a UiComponentControl whose panelControll is this window, which
		// hooks the button to this panel. The PvA, pet and summon buttons are taken as the parent
		// objects of their button labels.
		base.Awake();

		// 描画数
		m_DrawPersonNumButton.AddComponent<UiComponentControl>().panelControll = this;
		// 描画距離
		m_DrawDistanceButton.AddComponent<UiComponentControl>().panelControll = this;
        // 描画負荷下げ
        m_DrawLODButton.AddComponent<UiComponentControl>().panelControll = this;
        // 描画負荷下げ詳細
        m_LODDetailButton.AddComponent<UiComponentControl>().panelControll = this;
		// 影数
		m_ShadowNumButton.AddComponent<UiComponentControl>().panelControll = this;
        // 名前
		m_DrawNameButton.AddComponent<UiComponentControl>().panelControll = this;
        // キャッシュクリア
        m_ClearCacheButton.AddComponent<UiComponentControl>().panelControll = this;       
		// エフェクト
		m_DrawEffectButton.AddComponent<UiComponentControl>().panelControll = this;
		// ダメージ横エフェクト
		m_DrawDmgEffButton.AddComponent<UiComponentControl>().panelControll = this;
        // ダメージ
        m_DrawDamageButton.AddComponent<UiComponentControl>().panelControll = this;
        //PvAダメージ表示設定
        m_PvAttackDrawDamageButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        //ペット表示設定
        m_PetDispButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        //召喚獣表示
        m_SummonDispButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
        // 画面サイズ
        if (ScreenResolution.IsEnableScreenSizeSetting())
        {
			// The screen-size row exists only when ScreenResolution allows the setting on this
			// platform.
			m_ScreenSizeButton.AddComponent<UiComponentControl>().panelControll = this;
		}
		else
		{
			// Otherwise the button and row label are destroyed and all three references are set to
			// null. SetText, ClickScreenSizeButton, ChangeDispObj and GetFocusObjList check for
			// null instead of touching destroyed objects.
			GameObject.Destroy(m_ScreenSizeButton);
			GameObject.Destroy(m_ScreenSizeLabel.gameObject);
			m_ScreenSizeButton = null;
			m_ScreenSizeLabel = null;
			m_ScreenSizeButtonLabel = null;
		}
		// メニュータイプ
		this.m_MenuTypeButton.AddComponent<UiComponentControl>().panelControll = this;
	}
	
	/// <summary>
	/// テキスト表示設定
	/// </summary>
	private void SetText()
	{
		// Static row captions come either from the manager's m_TextDict by integer key or from
		// StringTable. The current-value button labels are left to ChangeDispObj and the Click
		// methods.
		this.m_TitleLabel.text = this.m_Mane.m_TextDict[8];
        this.m_CharaEasyDispNameLabel.text = this.m_Mane.m_TextDict[49];
		this.m_DispPersonNumLabel.text = this.m_Mane.m_TextDict[13];
		this.m_DispDistanceLabel.text = this.m_Mane.m_TextDict[14];
        this.m_DispNameLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_NAMEDISP_LABEL);
        this.m_ClearCacheLabel.text = this.m_Mane.m_TextDict[57];
		this.m_DrawEffectLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_03);
		this.m_DrawDmgEffLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_23);
        this.m_DrawDamageLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_15);
        this.m_PvAttackDrawDamageLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_35);
        this.m_PetDispLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_20);
        this.m_SummonDispLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_SUMMON_DRAW_LABEL);
        // Null once Awake has removed the screen-size row.
        if (this.m_ScreenSizeLabel != null)
        {
            this.m_ScreenSizeLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_SCREEN_SIZE);
        }
        this.m_ShadowNumLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_24);
        this.m_MenuTypeLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LABEL_32);

        this.m_DrawNameButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_NAMEDISP_BUTTON);
	}

	/// <summary>
	/// Sets captions and then visibility. SetupShowState reads m_Setting, so the setting should
	/// already be loaded or defaulted when Start runs.
	/// </summary>
	void Start()
	{
		this.SetText();
		this.SetupShowState();
	}

    /// <summary>
    /// ボタンの表示状態を更新する
    /// </summary>
    public void SetupShowState()
    {
        // Worked cases: a GM, or lock off, gives visible. With lock on and no GM, menuType CLASSIC
        // gives visible, while DEFAULT or S3 gives hidden.
        bool isEnableMenuType = false;
        if (CommonApi.isLastAuthGm || !m_Setting.isLockMenuType)
        {
            isEnableMenuType = true;
        }
        else
        {
            isEnableMenuType = m_Setting.menuType == MenuType.CLASSIC;
        }
        // The button, its caption label and its value label are shown or hidden together.
        this.m_MenuTypeButton.SetActive(isEnableMenuType);
        this.m_MenuTypeLabel.gameObject.SetActive(isEnableMenuType);
        this.m_MenuTypeButtonLabel.gameObject.SetActive(isEnableMenuType);

        SetupShowLODDetailButton();
    }

    /// <summary>
    /// The detail button is only active while gQuality is CUSTOM. It is re-run after every change
    /// to gQuality.
    /// </summary>
    private void SetupShowLODDetailButton() {
        if (m_Setting.gQuality == GraphicsQuality.CUSTOM) {
            m_LODDetailButton.SetActive(true);
        } else {
            m_LODDetailButton.SetActive(false);
        }
    }

	/// <summary>
	/// マネージャー登録
	/// </summary>
	public void SetManager(OptionWindowManager in_Mane)
	{
		// Must be called before Start, since Start uses m_Mane to set the texts.
		this.m_Mane = in_Mane;
	}

	/// <summary>
	/// ボタンをクリックしたとき
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		// tutorialのUpdateなどが走っているうちはタッチ判定を受け付けない
		if (this.m_Mane.IsUpdateTask == true) return;

		// Clicks are ignored while the manager's IsUpdateTask is true. ClickClearCacheButton sets
		// that flag, so clicks are blocked while its dialog is open.
		this.OnClickTask(component);
	}

	/// <summary>
	/// ボタンをクリックしたとき（タスク）
	/// </summary>
	private void OnClickTask(GameObject component)
	{
		// Dispatches on the clicked object's name. A renamed object falls to default and does
		// nothing.
		string name = component.name;

        switch (name) 
        {
            case "DrawPersonNumButton": 
                ClickDrawPersonNumButton(); 
                break; 
            case "DrawDistanceButton": 
                this.ClickDrawDistanceButton(); 
                break; 
            case "DrawLODButton": 
                this.ClickDrawLODButton(); 
                break; 
            case "LODDetailButton": 
                this.ClickLODDetailButton(); 
                break; 
            case "ScreenSizeButton": 
                this.ClickScreenSizeButton(); 
                break; 
            case "DrawNameButton": 
                this.ClickDrawNameButton(); 
                break; 
            case "ShadowNumButton": 
                this.ClickShadowNumButton(); 
                break; 
            case "DrawEffectButton": 
                this.ClickDrawEffectButton(); 
                break; 
            case "DrawDmgEffButton": 
                this.ClickDrawDamageEffectButton(); 
                break; 
            case "DrawDamageButton": 
                this.ClickDrawDamageButton(); 
                break; 
            case "ClearCacheButton": 
                this.ClickClearCacheButton(); 
                break; 
            // These three names belong to the label-parent objects registered in Awake, not to the
            // serialized button fields.
            case "AttackDamageDrawButton": 
                this.ClickAttackDamageDraw(); 
                break; 
            case "ClickPetDispButton": 
                this.ClickPetDispButton(); 
                break; 
            case "DrawSummonButton": 
                this.ClickSummonDispButton(); 
                break; 
            case "MenuTypeButton": 
                this.ClickMenuTypeButton(); 
                break; 
            default: 
                break; 
        } 
	}

    /// <summary>
    /// 画面負荷下げボタンを押した時
    /// </summary>
    private void ClickDrawLODButton()
    {
        // Counts all six GraphicsQuality members, NONE included, so the cycle is mod 6.
        int num = Enum.GetValues(typeof(GraphicsQuality)).Length;
        // Worked example: CUSTOM (5) + 1 = 6, and 6 % 6 = 0 (NONE), which the next check turns
        // into HIGHEST. The order is HIGHEST, HIGH, MIDDLE, LOW, CUSTOM, then back to HIGHEST.
        m_Setting.gQuality = (GraphicsQuality)(((int)m_Setting.gQuality + 1) % num);

        if (m_Setting.gQuality == GraphicsQuality.NONE) {
            m_Setting.gQuality = GraphicsQuality.HIGHEST;
        }

        // Shows or hides the detail button before the label update, because leaving CUSTOM or
        // entering it changes whether details can be edited.
        SetupShowLODDetailButton();

        // Uses the same text keys, 50 to 54, as the quality block of ChangeDispObj. The two must
        // be kept in step.
        switch (m_Setting.gQuality)
        {
            case GraphicsQuality.HIGHEST:
                this.m_DrawLODButtonLabel.text = m_Mane.m_TextDict[50];
                break;
            case GraphicsQuality.HIGH:
                this.m_DrawLODButtonLabel.text = m_Mane.m_TextDict[51];
                break;
            case GraphicsQuality.MIDDLE:
                this.m_DrawLODButtonLabel.text = m_Mane.m_TextDict[52];
                break;
            case GraphicsQuality.LOW:
                this.m_DrawLODButtonLabel.text = m_Mane.m_TextDict[53];
                break;
            case GraphicsQuality.CUSTOM:
                this.m_DrawLODButtonLabel.text = m_Mane.m_TextDict[54];
                break;
        }
    }

    /// <summary>
    /// Hides the manager's select and graphic panels while the detail window is open. The callback
    /// shows them again, so both must happen for the panels to come back.
    /// </summary>
    private void ClickLODDetailButton() {
		this.m_Mane.m_SelectCom.gameObject.SetActive(false);
		this.m_Mane.m_GraphicCom.gameObject.SetActive(false);

		// The current custom elements are handed in as the starting values. The window reports its
		// result only through this callback.
		OptionGraphicsQualityDetailSettingWindow.Create((GraphicsQualityDetailAccess.DetailElements obj) => {
			this.m_Mane.m_SelectCom.gameObject.SetActive(true);
			this.m_Mane.m_GraphicCom.gameObject.SetActive(true);

			// Only m_Setting is updated here. SaveSetting later copies the value into
			// SceneManager.inst.GQAccess_Custom.
			m_Setting.gqCustomElements = obj;
		}, m_Setting.gqCustomElements);
    }

    /// <summary>
    ///  キャラの描画人数ボタンを押した時
    /// </summary>
    private void ClickDrawPersonNumButton()
    {
        // % 4 over the 1-based enum: HIGH (3) + 1 = 4 gives 0, and the next check turns that into
        // LOW. A loaded 0 also moves to LOW on the first click.
        m_Setting.personNum = (PersonNum)(((int)m_Setting.personNum + 1) % 4);
        // The switch below then sets the label to m_TextDict 16, 17 or 18.
        if ((int)m_Setting.personNum == 0)
        {
            m_Setting.personNum = PersonNum.LOW;
        }

        switch (this.m_Setting.personNum)
        {
            case PersonNum.LOW:
                this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[16];
                break;
            case PersonNum.MIDDLE:
                this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[17];
                break;
            case PersonNum.HIGH:
                this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[18];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 描画距離ボタンを押した時
    /// </summary>
    private void ClickDrawDistanceButton()
    {
        // Same 1-based cycle as person count: LONG (3) + 1 = 4, which gives 0 and then SHORT.
        m_Setting.distance = (DistanceNum)(((int)m_Setting.distance + 1) % 4);
        if ((int)m_Setting.distance == 0)
        {
            m_Setting.distance = DistanceNum.SHORT;
        }

        switch (this.m_Setting.distance)
        {
            case DistanceNum.SHORT:
                this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[16];
                break;
            case DistanceNum.MIDDLE:
                this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[17];
                break;
            case DistanceNum.LONG:
                this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[18];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Opens the name-display window with the same hide and restore of the manager's panels as the
    /// LOD detail window.
    /// </summary>
    private void ClickDrawNameButton()
    {
		this.m_Mane.m_SelectCom.gameObject.SetActive(false);
		this.m_Mane.m_GraphicCom.gameObject.SetActive(false);

        // m_Setting is passed by value, so the window's changes come back only through the setting
        // the callback receives.
        OptionNameDispSettingWindow.Create((GraphicSetting setting) => {
            this.m_Mane.m_SelectCom.gameObject.SetActive(true);
            this.m_Mane.m_GraphicCom.gameObject.SetActive(true);

            // Only the name condition and the two life-bar flags are copied back. Other fields of
            // the returned setting are ignored.
            m_Setting.myLifeBarAndNameEnable = setting.myLifeBarAndNameEnable;
            m_Setting.showLifeBarIconEnable = setting.showLifeBarIconEnable;

            m_Setting.name = setting.name;

            // Unlike the cycling buttons, this result is saved at once through the manager rather
            // than waiting for SaveSetting.
            m_Mane.SaveSetting_IconWindow();
        }, this.m_Setting);
    }

    /// <summary>
    /// No modulo here. The value is incremented and the step past HIGH is caught explicitly, so
    /// LOW, MIDDLE, HIGH and then LOW again.
    /// </summary>
    private void ClickShadowNumButton() {
        m_Setting.shadowNum = (ShadowNum)(((int)m_Setting.shadowNum) + 1);
        if (m_Setting.shadowNum == ShadowNum.HIGH + 1) {
            m_Setting.shadowNum = ShadowNum.LOW;
        }

        ChangeShadowNumButtonLabel();
    }

    /// <summary>
    /// Called from ClickShadowNumButton and at the end of ChangeDispObj, so both places show the
    /// same text.
    /// </summary>
    private void ChangeShadowNumButtonLabel() {
        ShadowNum shadow = m_Setting.shadowNum;
        
        // LOW shows text 18 and HIGH shows text 16, the reverse of the person-count and distance
        // mapping. A value outside 0 to 2 leaves the label unchanged.
        switch (shadow) {
        case ShadowNum.LOW:
            m_ShadowNumBunntoLabel.text = m_Mane.m_TextDict[18];
            break;
        case ShadowNum.MIDDLE:
            m_ShadowNumBunntoLabel.text = m_Mane.m_TextDict[17];
            break;
        case ShadowNum.HIGH:
            m_ShadowNumBunntoLabel.text = m_Mane.m_TextDict[16];
            break;
        }
    }
   
    /// <summary>
    /// エフェクトボタンを押したとき
    /// </summary>
    private void ClickDrawEffectButton()
    {
        // NON (0) is skipped: PARTY (3) + 1 = 4 gives 0, which becomes ALL, so the cycle is ALL,
        // ME, PARTY.
        this.m_Setting.effect = (EffectDraw)(((int)this.m_Setting.effect + 1) % 4);
        // A NON value read before this click also moves to ALL rather than staying hidden.
        if (this.m_Setting.effect == EffectDraw.NON) this.m_Setting.effect = EffectDraw.ALL;

        switch (this.m_Setting.effect)
        {
            case EffectDraw.ALL:
                this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_06);
                break;
            case EffectDraw.ME:
                this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_05);
                break;
            case EffectDraw.PARTY:
                this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_07);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// ダメージ横エフェクトボタンを押したとき
    /// </summary>
    public void ClickDrawDamageEffectButton()
    {
        // Toggles the flag and shows the shown or hidden text through CheckDispUnDispLabel.
        // dispFlag is the constant true.
        bool dispFlag = true;
        this.m_Setting.dmgEffFlag = !this.m_Setting.dmgEffFlag;

        // Public, unlike the other click handlers, though OnClickTask also calls it for
        // DrawDmgEffButton.
        this.m_DrawDmgEffButtonLabel.text = CheckDispUnDispLabel(m_Setting.dmgEffFlag == dispFlag);
    }

    /// <summary>
    /// ダメージボタンを押したとき
    /// </summary>
    private void ClickDrawDamageButton()
    {
        // Same cycle as the effect button: ALL, ME, PARTY, skipping NON.
        this.m_Setting.damage = (DamageDraw)(((int)this.m_Setting.damage + 1) % 4);
        if (this.m_Setting.damage == DamageDraw.NON) this.m_Setting.damage = DamageDraw.ALL;

        switch (this.m_Setting.damage)
        {
            case DamageDraw.ALL:
                this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_06);
                break;
            case DamageDraw.ME:
                this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_05);
                break;
            case DamageDraw.PARTY:
                this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_07);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// PvAttackダメージ表示ボタンを押したとき
    /// </summary>
    private void ClickAttackDamageDraw()
    {
        // Two states, so each click flips OFF and ON.
        this.m_Setting.PvAtkDamageDisp = (PvAttackDamageDisp)(((int)this.m_Setting.PvAtkDamageDisp + 1) % 2);

        this.m_PvAttackDrawDamageButtonLabel.text = CheckDispUnDispLabel(m_Setting.PvAtkDamageDisp == PvAttackDamageDisp.ON);
    }
    /// <summary>
    /// ペット表示設定ボタンを押したとき
    /// </summary>
    private void ClickPetDispButton()
    {
        // Two states: PARTY (0) and ALL (1) alternate.
        this.m_Setting.petDisp = (PetDisp)(((int)this.m_Setting.petDisp + 1) % 2);

        switch (this.m_Setting.petDisp)
        {
            case PetDisp.PARTY:
                this.m_PetDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_PARTY);
                break;
            case PetDisp.ALL:
                this.m_PetDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_ALL);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 召喚獣表示ボタンを押した時
    /// </summary>
    private void ClickSummonDispButton()
    {
        // Worked example: ALL (0) to PARTY (1) to ME (2) to NON (3), and then (3 + 1) % 4 = 0,
        // back to ALL.
        this.m_Setting.summonDisp = (SummonDisp)(((int)this.m_Setting.summonDisp + 1) % 4);

        // The label update is shared with ChangeDispObj through UpdateSummonButtonText.
        UpdateSummonButtonText(m_Setting.summonDisp);
    }

    /// <summary>
    /// Because DEFAULT equals ALL, a DEFAULT value also reaches the ALL case. The none state reuses
    /// the same SUMMON_DRAW_NON text that CheckDispUnDispLabel shows for hidden.
    /// </summary>
    private void UpdateSummonButtonText(SummonDisp type)
    {
        switch (type)
        {
            case SummonDisp.ALL:
                this.m_SummonDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_ALL);
                break;
            case SummonDisp.PARTY:
                this.m_SummonDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_PARTY);
                break;
            case SummonDisp.ME:
                this.m_SummonDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_05);
                break;
            case SummonDisp.NON:
                this.m_SummonDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.SUMMON_DRAW_NON);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 画面サイズボタンを押した時
    /// </summary>
    private void ClickScreenSizeButton()
    {
        // Assumes ScreenSizeType's first three values are NORMAL, SIZE_960x540 and SIZE_320x180 as
        // numbered 0 to 2. The cycle wraps after 2.
        const int MAX = 3;
        // The enum is incremented before the cast to int. For example, 2 + 1 = 3, and 3 % 3 = 0.
        this.m_Setting.screenSizeType = (ScreenResolution.ScreenSizeType)((int)(this.m_Setting.screenSizeType + 1) % MAX);

        // The setting still changes when the row was removed in Awake. Only the label update is
        // skipped.
        if (this.m_ScreenSizeButtonLabel == null)
        {
            return;
        }

        switch (this.m_Setting.screenSizeType)
        {
            case ScreenResolution.ScreenSizeType.NORMAL:
                this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[16];
                break;

            case ScreenResolution.ScreenSizeType.SIZE_960x540:
                this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[17];
                break;

            case ScreenResolution.ScreenSizeType.SIZE_320x180:
                this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[18];
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// メニュータイプ切り替えボタンを押した時の処理
    /// </summary>
    private void ClickMenuTypeButton()
    {
        // Only DEFAULT and CLASSIC can be chosen here. S3 leaves through CLASSIC, as traced at the
        // enum.
        this.m_Setting.menuType = (MenuType)(((int)this.m_Setting.menuType + 1) % 2);

        switch (this.m_Setting.menuType)
        {
            case MenuType.DEFAULT:
                this.m_MenuTypeButtonLabel.text =
                    StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_10);
                break;

            case MenuType.CLASSIC:
                this.m_MenuTypeButtonLabel.text =
                    StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_09);
                break;

            default:
                break;
        } 
    }

	/// <summary>
	/// キャッシュクリアボタン押されたとき
	/// </summary>
	private void ClickClearCacheButton()
	{
		// Blocks OnChildClick until the dialog answers. The callback clears the flag on both yes
		// and no.
		this.m_Mane.IsUpdateTask = true;

		// キャッシュクリアする？
		// ダイアログ表示
        CommonUtilBase.StartCoroutine(CommonApiBase.YesNoDialogTask((bool _yes) => {
			// Cleared before the yes branch, so it is also reset when the player picks yes.
			this.m_Mane.IsUpdateTask = false;
            if (_yes)
            {
                // Runs CommonUtil.AppQuitAfterCacheDelete as a coroutine on this component. The
                // outer dialog coroutine runs on CommonUtilBase instead.
                StartCoroutine(CommonUtil.AppQuitAfterCacheDelete());
            }
		}, "", this.m_Mane.m_TextDict[58],
		 StringTable.GetStringTable(StringTable.TableData.STR_COMMON_CMN_10),
		 StringTable.GetStringTable(StringTable.TableData.STR_COMMON_CMN_11),
		 true, null, null, null, true, true));
	}

    /// <summary>
    /// ボタンを無効にする
    /// </summary>
    public void ButtonOff()
    {
        // Disables click colliders on three buttons only. Each button must carry a BoxCollider, or
        // GetComponent returns null and this line throws.
        m_DrawPersonNumButton.GetComponent<BoxCollider>().enabled = false;
        m_DrawDistanceButton.GetComponent<BoxCollider>().enabled = false;
        m_DrawNameButton.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// ボタンを有効にする
    /// </summary>
    public void ButtonOn()
    {
        // Re-enables the same three colliders that ButtonOff disables.
        m_DrawPersonNumButton.GetComponent<BoxCollider>().enabled = true;
        m_DrawDistanceButton.GetComponent<BoxCollider>().enabled = true;
        m_DrawNameButton.GetComponent<BoxCollider>().enabled = true;
    }

    // デフォルトの設定リセット
    public void DefaultSetting()
    {
        // Resets the fields in place and does not write PlayerPrefs, except for the quality fix-up
        // below. SaveSetting must be called to persist the result.
        this.m_Setting.personNum = PersonNum.MIDDLE;
        this.m_Setting.distance = DistanceNum.SHORT;
        this.m_Setting.name = NameNum.ALL;
        this.m_Setting.shadowNum = OptionGraphicSettingWindow.ShadowNum.LOW;
        this.m_Setting.effect = EffectDraw.ALL;
        this.m_Setting.dmgEffFlag = true;
        this.m_Setting.damage = DamageDraw.ME;
        this.m_Setting.PvAtkDamageDisp = PvAttackDamageDisp.ON;
        this.m_Setting.petDisp = PetDisp.PARTY;
        this.m_Setting.summonDisp = SummonDisp.ALL;
        // Screen size and menu type take their defaults from platform helpers, not fixed values.
        m_Setting.screenSizeType = ScreenResolution.GetDefaultScreenSizeType();
        m_Setting.menuType = (OptionGraphicSettingWindow.MenuType) CommonApi.LoadDefaultMenuType();
        // Defaults lock the menu type, so SetupShowState hides the button for non-GM players
        // unless the menu type is CLASSIC.
        m_Setting.isLockMenuType = true;
        m_Setting.myLifeBarAndNameEnable = true;
        m_Setting.showLifeBarIconEnable = true;

        // 画質
        this.m_Setting.gQuality = (OptionGraphicSettingWindow.GraphicsQuality)PlayerPrefs.GetInt(GlobalSettingsManager.QUALITY_PREFS_KEY);
        // Quality is reloaded rather than reset. A missing key reads as 0 (NONE), which becomes
        // HIGH here and is written straight back. LoadSetting uses HIGHEST in the same case.
        if (m_Setting.gQuality == GraphicsQuality.NONE) {
            m_Setting.gQuality = GraphicsQuality.HIGH;
            PlayerPrefs.SetInt(GlobalSettingsManager.QUALITY_PREFS_KEY, (int)m_Setting.gQuality);
        }

        // Custom quality elements return to the scene manager's default set.
        m_Setting.gqCustomElements = SceneManager.inst.GQAccess_Default;

        SetupShowLODDetailButton();

        // The clear-cache label is set only here, from text 59.
        m_ClearCacheButtonLabel.text = m_Mane.m_TextDict[59];

        // Refreshes every button label so the screen matches the defaults. This needs m_Mane to be
        // set.
        ChangeDispObj();
    }

	/// <summary>
	/// 表示物のパラメータ変更
	/// </summary>
	public void ChangeDispObj()
	{
		// 描画負荷下げ
		switch (this.m_Setting.gQuality)
		{
		// The same key mapping, 50 to 54, as ClickDrawLODButton. NONE falls to default and leaves
		// the label as it was.
		case GraphicsQuality.HIGHEST:
			this.m_DrawLODButtonLabel.text = this.m_Mane.m_TextDict[50];
			break;
		case GraphicsQuality.HIGH:
			this.m_DrawLODButtonLabel.text = this.m_Mane.m_TextDict[51];
			break;
		case GraphicsQuality.MIDDLE:
			this.m_DrawLODButtonLabel.text = this.m_Mane.m_TextDict[52];
			break;
		case GraphicsQuality.LOW:
			this.m_DrawLODButtonLabel.text = this.m_Mane.m_TextDict[53];
			break;
        case GraphicsQuality.CUSTOM:
            this.m_DrawLODButtonLabel.text = this.m_Mane.m_TextDict[54];
            break;
		default:
			break;
		}

		// 描画負荷下げ詳細
		this.m_LODDetailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_LOD_DETAIL_BUTTON);


		// キャラの描画人数
		switch (this.m_Setting.personNum)
		{
		// Values outside the enum, such as a loaded 0, hit default and keep the previous text.
		case PersonNum.LOW:
			this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[16];
			break;
		case PersonNum.MIDDLE:
			this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[17];
			break;
		case PersonNum.HIGH:
			this.m_DrawPersonNumButtonLabel.text = this.m_Mane.m_TextDict[18];
			break;
		default:
			break;
		}


		// 描画距離
		switch (this.m_Setting.distance)
		{
		case DistanceNum.SHORT:
			this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[16];
			break;
		case DistanceNum.MIDDLE:
			this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[17];
			break;
		case DistanceNum.LONG:
			this.m_DrawDistanceButtonLabel.text = this.m_Mane.m_TextDict[18];
			break;
		default:
			break;
		}



		// エフェクト
		switch (this.m_Setting.effect)
		{
		case EffectDraw.ALL:
			this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_06);
			break;
			case EffectDraw.ME:
			this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_05);
			break;
		case EffectDraw.PARTY:
			this.m_DrawEffectButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_07);
			break;
		default:
			break;
		}



		// ダメージ横エフェクト
		this.m_DrawDmgEffButtonLabel.text = CheckDispUnDispLabel(this.m_Setting.dmgEffFlag == true);


		// ダメージ
		switch (this.m_Setting.damage)
		{
		case DamageDraw.ALL:
			this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_06);
			break;
			case DamageDraw.ME:
			this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_05);
			break;
		case DamageDraw.PARTY:
			this.m_DrawDamageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_07);
			break;
		default:
			break;
		}

        // The two on/off style settings share the shown and hidden texts from
        // CheckDispUnDispLabel.
        this.m_PvAttackDrawDamageButtonLabel.text= CheckDispUnDispLabel(this.m_Setting.PvAtkDamageDisp == PvAttackDamageDisp.ON);

        switch (this.m_Setting.petDisp)
        {
            case PetDisp.PARTY:
                this.m_PetDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_PARTY);
                break;
            case PetDisp.ALL:
                this.m_PetDispButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_DISP_ALL);
                break;

            default:
                break;
        }

        // 召喚獣
        UpdateSummonButtonText(this.m_Setting.summonDisp);

        // 画面サイズ
        if (this.m_ScreenSizeButtonLabel != null)
        {
            // Skipped when Awake removed the screen-size row.
            switch (this.m_Setting.screenSizeType)
            {
                case ScreenResolution.ScreenSizeType.NORMAL:
                    this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[16];
                    break;
                case ScreenResolution.ScreenSizeType.SIZE_960x540:
                    this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[17];
                    break;
                case ScreenResolution.ScreenSizeType.SIZE_320x180:
                    this.m_ScreenSizeButtonLabel.text = this.m_Mane.m_TextDict[18];
                    break;
                default:
                    break;
            }
        }

		// メニュータイプ
		switch (this.m_Setting.menuType)
		{
		// S3 has no case, so the label keeps its previous text for that value.
		case MenuType.DEFAULT:
			this.m_MenuTypeButtonLabel.text =
				StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_10);
			break;
		case MenuType.CLASSIC:
			this.m_MenuTypeButtonLabel.text =
				StringTable.GetStringTable(StringTable.TableData.OPTIONGRA_CMN_09);
			break;
		default:
			break;
		}

        // The shadow label is refreshed last, through the helper shared with the shadow button.
        ChangeShadowNumButtonLabel();
    }

    /// <summary>
    /// 設定を読み込む
    /// </summary>
    public void LoadSetting()
    {
        // PlayerPrefs.GetInt without a default returns 0 for missing keys. For these 1-based enums
        // that gives 0, which has no fallback here and is shown by ChangeDispObj's default
        // branches.
        this.m_Setting.personNum = (PersonNum)PlayerPrefs.GetInt(GlobalSettingsManager.PERSON_PREFS_KEY);
        this.m_Setting.distance = (DistanceNum)PlayerPrefs.GetInt(GlobalSettingsManager.DISTANCE_PREFS_KEY);
        this.m_Setting.name = (NameNum)PlayerPrefs.GetInt(GlobalSettingsManager.NAME_PREFS_KEY);
        this.m_Setting.shadowNum = (ShadowNum)PlayerPrefs.GetInt(GlobalSettingsManager.SHADOW_NUM_KEY);
        // A missing or zero quality becomes HIGHEST and is written back at once, so the key exists
        // from then on.
        this.m_Setting.gQuality = (GraphicsQuality)PlayerPrefs.GetInt(GlobalSettingsManager.QUALITY_PREFS_KEY);
        if (m_Setting.gQuality == GraphicsQuality.NONE) {
            this.m_Setting.gQuality = GraphicsQuality.HIGHEST;
            PlayerPrefs.SetInt(GlobalSettingsManager.QUALITY_PREFS_KEY, (int)this.m_Setting.gQuality);
        }

        // -1 marks a missing key, so a stored 0 (PARTY, NORMAL or OFF) can be told apart from no
        // data.
        const int NODATA = -1;
        int data = NODATA;
        // A stored 1 gives ALL, and no key gives PARTY.
        data = PlayerPrefs.GetInt(GRA_PET_DISP_PREFS_KEY, NODATA);
        if(data >= 0)
        {
            this.m_Setting.petDisp = (PetDisp)data;
        }
        else
        {
            m_Setting.petDisp = PetDisp.PARTY;
        }

        // A missing key falls back straight to ALL. No range check is applied.
        data = PlayerPrefs.GetInt(GRA_SUMMON_DISP_PREFS_KEY, (int)SummonDisp.ALL);
        m_Setting.summonDisp = (SummonDisp)data;

        // Without a stored value, the platform default screen size is used instead of 0.
        data = PlayerPrefs.GetInt(GRA_SCREEN_SIZE_PREFS_KEY, NODATA);
        if(data >= 0)
        {
            m_Setting.screenSizeType = (ScreenResolution.ScreenSizeType)data;
        }else
		{
            m_Setting.screenSizeType = ScreenResolution.GetDefaultScreenSizeType();
        }

        // A missing key gives OFF, while DefaultSetting picks ON.
        data = PlayerPrefs.GetInt(GRA_PVATK_DAMAGE_DISP_PREFS_KEY, NODATA);
        if (data < 0)
        {
            m_Setting.PvAtkDamageDisp = PvAttackDamageDisp.OFF;
        }
        else
        {
            m_Setting.PvAtkDamageDisp = (PvAttackDamageDisp)data;
        }

        // エフェクト表示状態
        this.m_Setting.effect = (EffectDraw)PlayerPrefs.GetInt(GlobalSettingsManager.EFECT_PREFS_KEY);
        // NON is never kept after load. It is replaced by ALL and written back, as with damage
        // below.
        if (this.m_Setting.effect == EffectDraw.NON)
        {
            this.m_Setting.effect = EffectDraw.ALL;
            PlayerPrefs.SetInt(GlobalSettingsManager.EFECT_PREFS_KEY, (int)this.m_Setting.effect);
        }

        // ダメージ横エフェクト
        this.m_Setting.dmgEffFlag = (int)PlayerPrefs.GetInt(GlobalSettingsManager.DMG_EFFECT_PREFS_KEY, 1) == 1;

        // ダメージ
        this.m_Setting.damage = (OptionGraphicSettingWindow.DamageDraw)PlayerPrefs.GetInt(GlobalSettingsManager.DAMAGE_PREFS_KEY);
        // The same rewrite as the effect setting: a missing key or NON becomes ALL.
        if (this.m_Setting.damage == DamageDraw.NON)
        {
            this.m_Setting.damage = DamageDraw.ALL;
            PlayerPrefs.SetInt(GlobalSettingsManager.DAMAGE_PREFS_KEY, (int)this.m_Setting.damage);
        }

        //メニュータイプ
        m_Setting.menuType = (MenuType)CommonApi.LoadMenuType();

        // Any nonzero stored value means locked, and a missing key means unlocked.
        m_Setting.isLockMenuType = PlayerPrefs.GetInt(GlobalSettingsManager.MENU_TYPE_LOCK) != 0 || false;

        m_Setting.myLifeBarAndNameEnable = CommonApi.LoadMyLifeBarEnable();
        m_Setting.showLifeBarIconEnable = CommonApi.LoadLifeBarIconEnable();

        // Custom quality elements come from the scene manager, the same place SaveSetting writes
        // them.
        m_Setting.gqCustomElements = SceneManager.inst.GQAccess_Custom;
    }

    /// <summary>
    /// 設定を保存する
    /// </summary>
    public void SaveSetting()
    {
		// Every field is written, including values that were never changed.
		PlayerPrefs.SetInt(GlobalSettingsManager.PERSON_PREFS_KEY, (int)this.m_Setting.personNum);
        PlayerPrefs.SetInt(GlobalSettingsManager.DISTANCE_PREFS_KEY, (int)this.m_Setting.distance);
        PlayerPrefs.SetInt(GlobalSettingsManager.NAME_PREFS_KEY, (int)this.m_Setting.name);
        // gQuality is stored as-is, so CUSTOM (5) is saved and reloaded as CUSTOM.
        PlayerPrefs.SetInt(GlobalSettingsManager.QUALITY_PREFS_KEY, (int)this.m_Setting.gQuality);

        PlayerPrefs.SetInt(GlobalSettingsManager.EFECT_PREFS_KEY, (int)this.m_Setting.effect);
        // Booleans are stored as 1 or 0. LoadSetting treats only 1 as true for dmgEffFlag.
        PlayerPrefs.SetInt(GlobalSettingsManager.DMG_EFFECT_PREFS_KEY, this.m_Setting.dmgEffFlag ? 1 : 0);
        PlayerPrefs.SetInt(GlobalSettingsManager.DAMAGE_PREFS_KEY, (int)this.m_Setting.damage);

        PlayerPrefs.SetInt(GlobalSettingsManager.SHADOW_NUM_KEY, (int)this.m_Setting.shadowNum);
        PlayerPrefs.SetInt(GRA_PET_DISP_PREFS_KEY, (int)this.m_Setting.petDisp);
        PlayerPrefs.SetInt(GRA_SCREEN_SIZE_PREFS_KEY, (int)this.m_Setting.screenSizeType);
        PlayerPrefs.SetInt(GRA_SUMMON_DISP_PREFS_KEY, (int)this.m_Setting.summonDisp);
        PlayerPrefs.SetInt(GRA_PVATK_DAMAGE_DISP_PREFS_KEY, (int)this.m_Setting.PvAtkDamageDisp);

        // メニュータイプ
        PlayerPrefs.SetInt(GlobalSettingsManager.MENU_TYPE, (int)m_Setting.menuType);

        // The lock is written as 1 or 0, matching LoadSetting's nonzero test.
        if (m_Setting.isLockMenuType)
        {
            PlayerPrefs.SetInt(GlobalSettingsManager.MENU_TYPE_LOCK, 1);
        }
        else
        {
            PlayerPrefs.SetInt(GlobalSettingsManager.MENU_TYPE_LOCK, 0);
        }

        PlayerPrefs.SetInt(GlobalSettingsManager.MY_LIFEBAR_NAME_PREFS_KEY, m_Setting.myLifeBarAndNameEnable ? 1 : 0);
        PlayerPrefs.SetInt(GlobalSettingsManager.LIFE_BAAR_ICON_PREFS_KEY, m_Setting.showLifeBarIconEnable ? 1 : 0);

        // Looks up the ShadowCount constant. When it is absent, SHADOW_NUM_LIMIT keeps its current
        // value.
        ConstElement shadowCountData = GlobalResources.GLOBAL_RESOURCES.constData.Find(ID.ShadowCount);
        if (shadowCountData != null)
        {
            // The shadow enum value picks the entry. For example, MIDDLE (1) reads value[1] and
            // parses it as an int, so that entry must hold digits or int.Parse throws.
            FieldPlayerManager.inst.SHADOW_NUM_LIMIT = int.Parse(shadowCountData.value[(int)m_Setting.shadowNum]);
        }
        // Pushes the custom elements back to the scene manager, which LoadSetting reads next time.
        SceneManager.inst.GQAccess_Custom = m_Setting.gqCustomElements;
    }

    /// <summary>
    /// Builds a new list in the order the rows take part in focus order.
    /// </summary>
    public List<GameObject> GetFocusObjList() {
        // The LOD detail button is added even while SetupShowLODDetailButton has it inactive.
        List<GameObject> buttonObj = new List<GameObject>();

        // 描画負荷下げ
        buttonObj.Add(m_DrawLODButton);
        // 描画負荷下げ詳細
        buttonObj.Add(m_LODDetailButton);
        // 画面サイズ
        if (m_ScreenSizeButton != null)
        {
            // Skipped when Awake destroyed the screen-size button, so the list never holds a null
            // for it.
            buttonObj.Add(m_ScreenSizeButton);
        }
        // キャラの描画人数
        buttonObj.Add(m_DrawPersonNumButton);
        // 描画距離
        buttonObj.Add(m_DrawDistanceButton);
        // 名前表示条件ボタンラべル
        buttonObj.Add(m_DrawNameButton);
        // 影数
        buttonObj.Add(m_ShadowNumButton);
        // エフェクト
        buttonObj.Add(m_DrawEffectButton);
        // ダメージ横エフェクト
        buttonObj.Add(m_DrawDmgEffButton);
        // ダメージ
        buttonObj.Add(m_DrawDamageButton);
        //PvAダメージ表示設定
        buttonObj.Add(m_PvAttackDrawDamageButtonLabel.transform.parent.gameObject);
        //ぺットの表示設定
        buttonObj.Add(m_PetDispButtonLabel.transform.parent.gameObject);
        //召喚獣
        buttonObj.Add(m_SummonDispButtonLabel.transform.parent.gameObject);
        // メニュータイプ
        buttonObj.Add(m_MenuTypeButton);
        // キャッシュクリア
        buttonObj.Add(m_ClearCacheButton);
        

        // The caller owns the list. A new one is built on every call.
        return buttonObj;
    }

    /// <summary>
    /// Static helper that returns the OPTION_ON or OPTION_OFF string for a flag.
    /// </summary>
    public static string CheckOnOffLabel(bool isOn)
    {

        // Always overwritten by one of the two branches.
        string retVal = "";

        if (isOn)
        {
            retVal = StringTable.GetStringTable(StringTable.TableData.OPTION_ON);
        }
        else
        {
            retVal = StringTable.GetStringTable(StringTable.TableData.OPTION_OFF);
        }

        return retVal;
    }

    /// <summary>
    /// Static helper used for the damage-side effect and PvA labels.
    /// </summary>
    public static string CheckDispUnDispLabel(bool isDisp)
    {

        string retVal = "";

        if (isDisp)
        {
            // Shown uses the SUMMON_DRAW_ALL text, and hidden uses SUMMON_DRAW_NON, the same
            // string as the summon button's NON state.
            retVal = StringTable.GetStringTable(StringTable.TableData.SUMMON_DRAW_ALL);
        }
        else
        {
            retVal = StringTable.GetStringTable(StringTable.TableData.SUMMON_DRAW_NON);
        }

        return retVal;
    }

}
