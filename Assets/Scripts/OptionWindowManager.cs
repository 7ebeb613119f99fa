/*
 * Builds and runs the option menu: it creates a selection window and five settings windows
 * (graphics, sound, control, chat, minimap), loads stored values into them, wires keyboard focus
 * between them, and later either saves and applies the settings across the game or discards them.
 * Awake fills the text dictionary, then Start fetches the quick-slot page maximum, then
 * CreateWindow creates the windows, then LoadSetting fills them, then AddFocus wires focus; later
 * steps depend on the earlier ones. m_NowObj tracks the one visible settings pane, and the Change*
 * methods swap it. The pre* fields snapshot values at load time, so CloseAllTask can tell what
 * changed and confirm it. m_isUpdateTask stops ChangeDefault from starting while a reset dialog or
 * a save is in progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// オプションウィンドウ管理クラス.
public partial class OptionWindowManager : MonoBehaviour {

	//! 定数管理用テキスト列挙型
	public enum TEXT_KEY {
		/// <summary>
		/// Members run consecutively from 0, and LoadText uses them as int keys into m_TextDict, so
		/// every member has a slot; a new member also needs an assignment in LoadText or it keeps
		/// the empty string from the prefill loop.
		/// </summary>
		OPTION_MENU_TITLE		= 0			,	///< オプションメニュータイトル
		MENU_GRAPHIC				,	///< グラフィックメニュー
		MENU_SOUND					,	///< サウンドメニュー
		MENU_CTRL					,	///< 操作メニュー
		MENU_CHAT					,	///< チャットメニュー
		MENU_MINIMAP				,	///< ミニマップメニュー
		MENU_DEFAULT				,	///< 設定を初期状態に戻す
		MENU_DECIDE					,	///< 決定

		GRAPHIC_SET_TITLE			,	///< グラフィック設定タイトル
		SOUND_SET_TITLE				,	///< サウンド設定タイトル
		CTRL_SET_TITLE				,	///< 操作設定タイトル
		CHAT_SET_TITLE				,	///< チャット設定タイトル
		MINIMAP_SET_TITLE			,	///< ミニマップ設定タイトル

		G_DISP_PERSON				,	///< 対人数表示
		G_DISP_DIST					,	///< 表示距離
		G_DISP_NAME					,	///< 名前表示
		LARGE						,	///< 大
		MIDDLE						,	///< 中
		SMALL						,	///< 小
		NONE						,	///< なし
		ALL_DISP					,	///< すべて表示
		NON_DISP					,	///< 非表示
		PARTY_ONLY					,	///< パーティーのみ
		EFFECT						,	///< エフェクト
		C_BATTLE_STYLE				,	///< 操作方式
		C_CAM_ROTEATE				,	///< カメラ回転速度
		C_CAM_TYPE					,	///< カメラ上下動
		C_PAD_SIZE_TYPE				,	///< パッドサイズ
		C_STYLE_SUPPORT				,	///< サポートタイプ
		C_STYLE_FREE				,	///< フリー
		C_SUPPORT_DESC				,	///< サポート操作説明
		C_FREE_DESC					,	///< フリー操作説明
		C_TYPE						,	///< タイプ
		C_SIZE_TYPE					,	///< サイズタイプ
		CH_DISP_NUM					,	///< 表示行数
		CH_ALPHA					,	///< 透過率
		CH_CHAT_TYPE				,	///< クリック時の動作
		INPUT						,	///< チャット入力状態
		FIXED						,	///< チャット固定充当状態
		NON_INDICATION				,	///< 非表示
		M_DISP						,	///< 表示
		M_SCALE						,	///< 表示倍率
		M_ALPHA						,	///< 不透明度
		DEF_CONF_TITLE				,	///< 設定値確認ウィンドウタイトル
		DE_CONF_MSG					,	///< 設定値確認ウィンドウメッセージ
		YES							,	///< はい
		NO							,	///< いいえ
		ON							,	///< オン
		OFF							,	///< オフ

		G_Q_LABEL					,	///< 描画品質設定
		G_Q_HIGHEST					,	///< 最高品質
		G_Q_HIGH					,	///< 高品質
		G_Q_MID						,	///< 標準品質
		G_Q_LOW						,	///< 省電力設定
		G_Q_CUSTOM					,	///< カスタム

		G_Q_DIA_TITLE				,	///< 設定変更確認ウィンドウタイトル
		G_Q_DIA_MSG					,	///< 設定変更確認ウィンドウメッセージ

		G_Q_CACHE_TITLE				,	///< モデルキャッシュ設定タイトル
		G_Q_CACHE_COMFIRM			,	///< モデルキャッシュ設定変更確認タイトル
		G_Q_CACHE_BTN				,	///< モデルキャッシュ解放
	}

	// 各ウィンドウオブジェクト.
	private GameObject m_SelectObj;			// 選択画面ウィンドウのオブジェクト.
	/// <summary>
	/// The public component fields are assigned in CreateWindow from the created window objects;
	/// they stay null until Start has reached that step.
	/// </summary>
	public OptionSelectWindow m_SelectCom;	// 選択画面ウィンドウのコンポーネント.
	private GameObject m_GraphicObj;		// グラフィック設定ウィンドウのオブジェクト.
	public OptionGraphicSettingWindow m_GraphicCom;	// グラフィック設定ウィンドウのコンポーネント.
	private GameObject m_ControlObj;		// 操作設定ウィンドウのオブジェクト.
	public OptionControlSettingWindow m_ControlCom;	// 操作設定ウィンドウのコンポーネント.
	private GameObject m_SoundObj;			// サウンド設定ウィンドウのオブジェクト.
	public OptionSoundSettingWindow m_SoundCom;		// サウンド設定ウィンドウのオブジェクト.
	private GameObject m_ChatObj;			// チャット設定ウィンドウのオブジェクト.
	public OptionChatSettingWindow m_ChatCom;		// チャット設定ウィンドウのコンポーネント.
	private GameObject m_MiniMapObj;			// ミニマップ設定ウィンドウのオブジェクト.
	public OptionMiniMapSettingWindow m_MiniMapCom;		// ミニマップ設定ウィンドウのオブジェクト.

	/// <summary>
	/// Points at the visible settings pane, which is always one of the five setting objects; each
	/// Change* method hides it before replacing it, ChangeDefault dispatches on its name, and
	/// ChangeOff/ChangeOn toggle it.
	/// </summary>
	private GameObject m_NowObj;			// 現在開いているオブジェクトを保持.
	/// <summary>
	/// ChangeDefault sets this while its dialog is open and clears it afterwards; CloseAllTask sets
	/// it and never clears it, because the manager destroys itself at the end of that task.
	/// </summary>
	private bool m_isUpdateTask;			// オプション処理のアップデート.


	/// <summary>
	/// Snapshots of the graphics values as loaded; CloseAllTask compares the current values against
	/// them to decide which confirmation dialogs to show, and writes them back when the player
	/// answers no.
	/// </summary>
	private OptionGraphicSettingWindow.GraphicsQuality preGQuality; //	設定保存前の描画品質
    private GraphicsQualityDetailAccess.DetailElements preGQCustom; //	設定保存前の描画品質カスタム項目
    private OptionGraphicSettingWindow.EffectDraw preEffQuality;	//	設定保存前のエフェクト描画レベル
    private OptionGraphicSettingWindow.MenuType preMenuType;		//	設定保存前のメニューレベル


    // クイックスロット関係
    private int m_ShortcutPageMax;			// EMOクイックスロットページ最大数
    /// <summary>
    /// Holds the maximum reported through the callback in Start; it stays 0 if the callback never
    /// ran, and LoadSetting skips all page clamping unless it is positive.
    /// </summary>
    public int ShortcutPageMax
    {
        get { return m_ShortcutPageMax; }
    }

	// プロパティ.
	public bool IsUpdateTask {
		// IsUpdateTask reads and writes the same flag that ChangeDefault checks, so setting it
		// from outside also blocks a reset.
		set { m_isUpdateTask = value; }
		get { return m_isUpdateTask; }
	}

    /// <summary>
    /// True only when exactly one of the loaded and current effect levels is ALL: loaded ALL and
    /// current anything else gives true, and loaded X with current Y, both not ALL, gives false, so
    /// changes between non-ALL levels never count.
    /// </summary>
    private bool IsEffectQualityChange
    {
        get
        {
            // 変更前後のどちらか一方だけが全てエフェクトON
            if (m_GraphicCom.m_Setting.effect == OptionGraphicSettingWindow.EffectDraw.ALL)
            {
                return preEffQuality != OptionGraphicSettingWindow.EffectDraw.ALL;
            }
            return preEffQuality == OptionGraphicSettingWindow.EffectDraw.ALL;
        }
    }
	// 各メニューのテキスト表示設定用辞書.
	public CompactDictionary<int, string> m_TextDict;

    /// <summary>
    /// Voice pack recorded at load; CloseAllTask unloads all voices and downloads the new pack only
    /// when the saved selection differs from this.
    /// </summary>
    private string m_voicePackId;

    /// <summary>
    /// Screen size recorded at load; CloseAllTask calls SetResolution only when the saved value
    /// differs from this.
    /// </summary>
    private ScreenResolution.ScreenSizeType preScreenSizeType;


	// テキストテーブルから文字データ読み込み.
	private void LoadText()
    {
        // Each call replaces the dictionary, so any earlier entries are discarded.
        m_TextDict = new CompactDictionary<int, string>();

		// 読み込み.
		string	str = "";
		// Counting the enum names gives one slot per TEXT_KEY member because the members run
		// 0..n-1 without gaps; the prefill with "" gives every key an entry before the assignments
		// below.
		int		keyNum = Enum.GetNames(typeof(TEXT_KEY)).Length;
		for(int i = 0; i < keyNum; i++) {
            m_TextDict.Add(i, str);
		}

        // Each line binds one TEXT_KEY slot to one string-table entry; the two naming schemes
        // differ, so match entries by the left side, not by similar names.
        m_TextDict[(int)TEXT_KEY.OPTION_MENU_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_TITLE);
        m_TextDict[(int)TEXT_KEY.MENU_GRAPHIC] = StringTable.GetStringTable(StringTable.TableData.OT_GRAPHIC);
        m_TextDict[(int)TEXT_KEY.MENU_SOUND] = StringTable.GetStringTable(StringTable.TableData.SOUND_OPTION);
        m_TextDict[(int)TEXT_KEY.MENU_CTRL] = StringTable.GetStringTable(StringTable.TableData.OT_CTRL);
        m_TextDict[(int)TEXT_KEY.MENU_CHAT] = StringTable.GetStringTable(StringTable.TableData.CHAT_OPTION);
        m_TextDict[(int)TEXT_KEY.MENU_MINIMAP] = StringTable.GetStringTable(StringTable.TableData.MINI_MAP_OPTION);
        m_TextDict[(int)TEXT_KEY.MENU_DEFAULT] = StringTable.GetStringTable(StringTable.TableData.OT_RETURN_TO_DEFAULT_SETTINGS);
        m_TextDict[(int)TEXT_KEY.MENU_DECIDE] = StringTable.GetStringTable(StringTable.TableData.OT_OK);

        m_TextDict[(int)TEXT_KEY.GRAPHIC_SET_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_G_TITLE);
        m_TextDict[(int)TEXT_KEY.SOUND_SET_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_S_TITLE);
        m_TextDict[(int)TEXT_KEY.CTRL_SET_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_C_TITLE);
        m_TextDict[(int)TEXT_KEY.CHAT_SET_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_CH_TITLE);
        m_TextDict[(int)TEXT_KEY.MINIMAP_SET_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_M_TITLE);

        m_TextDict[(int)TEXT_KEY.G_DISP_PERSON] = StringTable.GetStringTable(StringTable.TableData.OT_DISP_PERSON);
        m_TextDict[(int)TEXT_KEY.G_DISP_DIST] = StringTable.GetStringTable(StringTable.TableData.OT_DISP_DIST);
        m_TextDict[(int)TEXT_KEY.G_DISP_NAME] = StringTable.GetStringTable(StringTable.TableData.OT_NAME);
        m_TextDict[(int)TEXT_KEY.LARGE] = StringTable.GetStringTable(StringTable.TableData.OT_LARGE);
        m_TextDict[(int)TEXT_KEY.MIDDLE] = StringTable.GetStringTable(StringTable.TableData.OT_MIDDLE);
        m_TextDict[(int)TEXT_KEY.SMALL] = StringTable.GetStringTable(StringTable.TableData.OT_SMALL);
        m_TextDict[(int)TEXT_KEY.NONE] = StringTable.GetStringTable(StringTable.TableData.OT_NONE);
        m_TextDict[(int)TEXT_KEY.ALL_DISP] = StringTable.GetStringTable(StringTable.TableData.OT_ALL_DISP);
        m_TextDict[(int)TEXT_KEY.NON_DISP] = StringTable.GetStringTable(StringTable.TableData.OT_NON_REP);
        m_TextDict[(int)TEXT_KEY.PARTY_ONLY] = StringTable.GetStringTable(StringTable.TableData.OT_PARTY_ONLY);
        m_TextDict[(int)TEXT_KEY.EFFECT] = StringTable.GetStringTable(StringTable.TableData.OT_EFFEACT);
        m_TextDict[(int)TEXT_KEY.C_BATTLE_STYLE] = StringTable.GetStringTable(StringTable.TableData.OT_BATTLE_FORMAT);
        m_TextDict[(int)TEXT_KEY.C_CAM_ROTEATE] = StringTable.GetStringTable(StringTable.TableData.OT_CAMERA_MOVE_SPEED);
        m_TextDict[(int)TEXT_KEY.C_CAM_TYPE] = StringTable.GetStringTable(StringTable.TableData.OT_CAM_INOUT);
        m_TextDict[(int)TEXT_KEY.C_PAD_SIZE_TYPE] = StringTable.GetStringTable(StringTable.TableData.OPTION_PAD_SIZE);
        m_TextDict[(int)TEXT_KEY.C_STYLE_SUPPORT] = StringTable.GetStringTable(StringTable.TableData.OT_TURN_VER);
        m_TextDict[(int)TEXT_KEY.C_STYLE_FREE] = StringTable.GetStringTable(StringTable.TableData.OT_FREE_VER);
        m_TextDict[(int)TEXT_KEY.C_SUPPORT_DESC] = StringTable.GetStringTable(StringTable.TableData.OT_TURN_VER_EXP);
        m_TextDict[(int)TEXT_KEY.C_FREE_DESC] = StringTable.GetStringTable(StringTable.TableData.OT_FREE_VER_EXP);
        m_TextDict[(int)TEXT_KEY.C_TYPE] = StringTable.GetStringTable(StringTable.TableData.OT_TYPE);
        m_TextDict[(int)TEXT_KEY.C_SIZE_TYPE] = StringTable.GetStringTable(StringTable.TableData.OT_SIZE_TYPE);
        m_TextDict[(int)TEXT_KEY.CH_DISP_NUM] = StringTable.GetStringTable(StringTable.TableData.OT_DISP_NUM);
        m_TextDict[(int)TEXT_KEY.CH_ALPHA] = StringTable.GetStringTable(StringTable.TableData.OT_ALPHA);
        m_TextDict[(int)TEXT_KEY.CH_CHAT_TYPE] = StringTable.GetStringTable(StringTable.TableData.OT_CLICK_ACTION);
        m_TextDict[(int)TEXT_KEY.INPUT] = StringTable.GetStringTable(StringTable.TableData.OT_INPUT);
        m_TextDict[(int)TEXT_KEY.FIXED] = StringTable.GetStringTable(StringTable.TableData.OT_FIXED);
        m_TextDict[(int)TEXT_KEY.NON_INDICATION] = StringTable.GetStringTable(StringTable.TableData.OT_NON_REP_NEW_CHAT);
        m_TextDict[(int)TEXT_KEY.M_DISP] = StringTable.GetStringTable(StringTable.TableData.OT_MONITOR);
        m_TextDict[(int)TEXT_KEY.M_SCALE] = StringTable.GetStringTable(StringTable.TableData.OT_DISP_SCALE);
        m_TextDict[(int)TEXT_KEY.M_ALPHA] = StringTable.GetStringTable(StringTable.TableData.OT_OPACITY);
        m_TextDict[(int)TEXT_KEY.DEF_CONF_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_INITIAL_SETTINGS);
        m_TextDict[(int)TEXT_KEY.DE_CONF_MSG] = StringTable.GetStringTable(StringTable.TableData.OT_CHANGE_INITIAL_SETTING);
        m_TextDict[(int)TEXT_KEY.YES] = StringTable.GetStringTable(StringTable.TableData.OT_YES);
        m_TextDict[(int)TEXT_KEY.NO] = StringTable.GetStringTable(StringTable.TableData.OT_NO);
        m_TextDict[(int)TEXT_KEY.ON] = StringTable.GetStringTable(StringTable.TableData.OT_ON);
        m_TextDict[(int)TEXT_KEY.OFF] = StringTable.GetStringTable(StringTable.TableData.OT_OFF);

        m_TextDict[(int)TEXT_KEY.G_Q_LABEL]     = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_KEYWORD);
        m_TextDict[(int)TEXT_KEY.G_Q_HIGHEST]   = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_TOP);
        m_TextDict[(int)TEXT_KEY.G_Q_HIGH]      = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_HIGH);
        m_TextDict[(int)TEXT_KEY.G_Q_MID]       = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_STANDARD);
        m_TextDict[(int)TEXT_KEY.G_Q_LOW]       = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_LOW);
        m_TextDict[(int)TEXT_KEY.G_Q_CUSTOM]    = StringTable.GetStringTable(StringTable.TableData.OT_G_SIGN_CUSTOM);

        m_TextDict[(int)TEXT_KEY.G_Q_DIA_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_G_CHANGE_TITLE);
        m_TextDict[(int)TEXT_KEY.G_Q_DIA_MSG] = StringTable.GetStringTable(StringTable.TableData.OT_CHANGE_INITIAL_GRAPHICS_SETTING);

        m_TextDict[(int)TEXT_KEY.G_Q_CACHE_TITLE] = StringTable.GetStringTable(StringTable.TableData.OT_G_CACHE_TITLE);
        m_TextDict[(int)TEXT_KEY.G_Q_CACHE_COMFIRM] = StringTable.GetStringTable(StringTable.TableData.OT_G_CACHE_COMFIRM);
        m_TextDict[(int)TEXT_KEY.G_Q_CACHE_BTN] = StringTable.GetStringTable(StringTable.TableData.OT_G_CACHE_BTN);
	}

	/// <summary>
	/// Awake runs before Start, so the text dictionary is ready before any window is created or any
	/// dialog reads titles and button labels from it.
	/// </summary>
	private void Awake() {
		// テーブル読み込み.
		LoadText();
	}


	// 初期化.
	IEnumerator Start() 
	{
		// mainUIの非表示
		if (TitleWindowExec.m_instance == null)
		{
			// The main UI is hidden only when no title window exists; with a title window present,
			// both closing paths reopen that window instead of showing the main UI.
			UIManager.MainUIVisible = false;
		}

		//現状のメニューを削除
		m_NowObj = null;

		// クイックスロットのページ最大数を取得.
		CommonUtilBase.CreateConnectDialog();
		// The connect dialog stays up until this request's coroutine finishes; the callback stores
		// the page maximum that LoadSetting needs, which is why window creation follows it.
		yield return CommonApi.GetShortcutPageMax( delegate(int dst)
		{
			m_ShortcutPageMax = dst;
		}, this);
		CommonUtilBase.DeleteConnectDialog();

		// ウィンドウ作成→初期化 まで待つ.
		yield return CreateWindow();
	}

	// Window生成.
	IEnumerator CreateWindow() {

		// Window生成.
		m_SelectObj		=	CommonApi.CreateUi("PAGE16", "OptionSelectWindow");
		// All six windows are created under "PAGE16"; the selection window is kept active and the
		// other panes are hidden just below.
		m_GraphicObj	=	CommonApi.CreateUi("PAGE16", "OptionGraphicSettingWindow");
		m_ControlObj	=	CommonApi.CreateUi("PAGE16", "OptionControlSettingWindow");
		m_SoundObj		=	CommonApi.CreateUi("PAGE16", "OptionSoundSettingWindow");
		m_ChatObj		=	CommonApi.CreateUi("PAGE16", "OptionChatSettingWindow");
		m_MiniMapObj	=	CommonApi.CreateUi("PAGE16", "OptionMiniMapSettingWindow");

		// コンポーネント取得
		m_GraphicCom	= m_GraphicObj.GetComponent<OptionGraphicSettingWindow>();
		m_SelectCom		= m_SelectObj.GetComponent<OptionSelectWindow>();
		m_ControlCom	= m_ControlObj.GetComponent<OptionControlSettingWindow>();
		m_SoundCom		= m_SoundObj.GetComponent<OptionSoundSettingWindow>();
		m_ChatCom		= m_ChatObj.GetComponent<OptionChatSettingWindow>();
		m_MiniMapCom	= m_MiniMapObj.GetComponent<OptionMiniMapSettingWindow>();

		// 各クラスに管理クラスを通知.
		m_SelectCom.SetManager(this);
		// Every window receives the manager before LoadSetting runs, so their loading and display
		// code can already reach it.
		m_GraphicCom.SetManager(this);
		m_ControlCom.SetManager(this);
		m_SoundCom.SetManager(this);
		m_ChatCom.SetManager(this);
		m_MiniMapCom.SetManager(this);

		// グラフィック以外を非表示.
		CommonUtilBase.SetActiveRecursively(m_ControlObj, false);
		CommonUtilBase.SetActiveRecursively(m_ChatObj, false);
		CommonUtilBase.SetActiveRecursively(m_SoundObj, false);
		CommonUtilBase.SetActiveRecursively(m_MiniMapObj, false);
		m_NowObj = m_GraphicObj;

		// 各設定読み込み.
		yield return LoadSetting();

		// Focus追加.
		AddFocus();
	}

	// フォーカス追加.
	private void AddFocus() {

		// One focusable component is created per window from that window's focus list; the
		// selection list is the hub that every pane's cancel key returns to.
		UIFocusableComponent selCom;
		UIFocusableComponent graCom, sndCom, chaCom, ctlCom, minCom;

		// セレクト画面
		selCom = UIFocusableComponent.CreateAndSetFocus(m_SelectCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_SelectCom.gameObject);
		selCom.OnCursorMoveAction	= delegate(GameObject obj) {
			// Moving the cursor in the selection list sends SelectOff to the object it reports,
			// except the "OK" and "Default" entries and a null object.
			if (obj != null && obj.name != "OK" && obj.name != "Default") {
				obj.SendMessage("SelectOff");
			}
		};

		// グラフィック
		graCom = UIFocusableComponent.CreateAndSetFocus(m_GraphicCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_GraphicCom.gameObject);
		graCom.onCancelKeyAction     = delegate() { UIFocusManager.RequestFocus(selCom); };
		// Panes with a scroll list run the component's own extra-input check and then
		// ScrollFocusEx, so the newly selected row is scrolled into view.
		graCom.CheckExInputAction	 = delegate() { 
			graCom.CheckEXInput();
			ScrollFocusEx(graCom);
		};

		// サウンド
		sndCom = UIFocusableComponent.CreateAndSetFocus(m_SoundCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_SoundCom.gameObject);
		sndCom.onCancelKeyAction     = delegate() { UIFocusManager.RequestFocus(selCom); };
		sndCom.CheckExInputAction	 = delegate() { 
			sndCom.CheckEXInput();
			ScrollFocusEx(sndCom);
		};

		// 操作
		ctlCom = UIFocusableComponent.CreateAndSetFocus(m_ControlCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_ControlCom.gameObject);
		ctlCom.onCancelKeyAction     = delegate() { UIFocusManager.RequestFocus(selCom); };
		ctlCom.CheckExInputAction	 = delegate() { 
			ctlCom.CheckEXInput();
			ScrollFocusEx(ctlCom);
		};

		// チャット
		chaCom = UIFocusableComponent.CreateAndSetFocus(m_ChatCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_ChatCom.gameObject);
		chaCom.onCancelKeyAction     = delegate() { UIFocusManager.RequestFocus(selCom); };
		chaCom.CheckExInputAction	 = delegate() {
			chaCom.CheckEXInput();
			ScrollFocusEx(chaCom);
		};

		// ミニマップ
		minCom = UIFocusableComponent.CreateAndSetFocus(m_MiniMapCom.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.INPUT_KEY, m_MiniMapCom.gameObject);
		// The minimap pane gets a cancel action but no CheckExInputAction, so no scroll adjustment
		// runs for it.
		minCom.onCancelKeyAction     = delegate() { UIFocusManager.RequestFocus(selCom); };

		// ボタン操作
		selCom.onSubmitKeyAction	 = delegate(GameObject obj) {
			if (obj == null) {
				return;
			}
			switch (obj.name) {
				case "Graphic":	UIFocusManager.RequestFocus(graCom);	break;
				case "Sound":	UIFocusManager.RequestFocus(sndCom);	break;
				case "Control":	UIFocusManager.RequestFocus(ctlCom);	break;
				case "Chat":	UIFocusManager.RequestFocus(chaCom);	break;
				case "MiniMap":	UIFocusManager.RequestFocus(minCom);	break;
			}
		};

		// Focus starts on the selection list once all the actions above are attached.
		UIFocusManager.RequestFocus(selCom);

	}

	/// <summary>
	/// Keeps the focused row at least 100 units inside the visible clip area: clipRange.y is the
	/// visible center and clipRange.w its height, and widthSub is content height minus visible
	/// height, the distance a full scroll covers. Example: y 0, w 400 gives limits 200 and -200; a
	/// row at 150 is within 100 of the top, so diff = |150 - 100| = 50, and with widthSub 600
	/// scrollValue drops by 50/600, about 0.083.
	/// </summary>
	private void ScrollFocusEx( UIFocusableComponent com  ) {
		UIScrollBar	scroll;
		GameObject	panelObj		=	com.selectedObject.transform.parent.gameObject;
		Vector4	clipRange	=	panelObj.GetComponent<UIPanel>().clipRange;
		float	widthSub	=	( panelObj.GetComponent<UIDraggablePanel>().bounds.size.y - clipRange.w );
		float	posY		=	com.selectedObject.transform.localPosition.y;
		float	limitMax	=	clipRange.y + clipRange.w * 0.5f;
		float	limitMin	=	clipRange.y - clipRange.w * 0.5f;
		float	diff;

		// The upper edge is tested first, so a row near both edges in a short panel is handled as
		// if it were near the top; a diff larger than the visible height jumps straight to
		// scrollValue 0.
		if (posY > limitMax || (limitMax - posY) < 100) {
			scroll		=	panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar;
			diff		=	Mathf.Abs(posY - (limitMax - 100));
			if (diff > clipRange.w) {
				scroll.scrollValue	=	0;
			} else {
				scroll.scrollValue	=	scroll.scrollValue - diff / widthSub;
			}
		} else if (posY < limitMin || (posY - limitMin) < 100) {
			scroll		=	panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar;
			diff		=	Mathf.Abs(posY - (limitMin + 100));
			if (diff > clipRange.w) {
				scroll.scrollValue	=	1.0f;
			} else {
				scroll.scrollValue	=	scroll.scrollValue + diff / widthSub;
			}
		}
	}

	// グラフィック設定ウィンドウ表示切替.
	public void ChangeGraphic() {

		// Calling again for the already visible pane does nothing; otherwise the current pane is
		// hidden first and the graphics pane is shown and refreshed by SetupShowState.
		if(m_GraphicObj.activeSelf) {
			return;
		}

		// 現在開いているものを閉じる.
		CommonUtilBase.SetActiveRecursively(m_NowObj, false);

		CommonUtilBase.SetActiveRecursively(m_GraphicObj, true);
		m_NowObj = m_GraphicObj;

		m_GraphicCom.SetupShowState();
	}

	// サウンド設定ウィンドウ表示切替.
	public void ChangeSound() {
		// Unlike ChangeGraphic, the sound, control, chat and minimap switches show their own pane
		// before hiding m_NowObj; the early return means m_NowObj is never the pane just shown.
		if(m_SoundObj.activeSelf) {
			return;
		}
		CommonUtilBase.SetActiveRecursively(m_SoundObj, true);

		// 現在開いているものを閉じる.
		CommonUtilBase.SetActiveRecursively(m_NowObj, false);

		// ミュートで音が鳴らないように、サウンドのプレイを殺す
		m_SoundCom.SealedVoice();
		m_NowObj = m_SoundObj;
	}

	// 操作設定ウィンドウ表示切替.
	public void ChangeControl() {
		if(m_ControlObj.activeSelf) {
			return;
		}
		CommonUtilBase.SetActiveRecursively(m_ControlObj, true);

		// 現在開いているものを閉じる.
		CommonUtilBase.SetActiveRecursively(m_NowObj, false);

		// メニュー起動時の処理が重い劇重りを解消するため、ダイアログ生成時の位置情報確認をここで行う
		m_ControlCom.CheckPadSizeType();

		// HideConfigObject runs on every switch to the control pane, after the pad-size check and
		// before m_NowObj is updated.
		m_ControlCom.HideConfigObject();
		m_NowObj = m_ControlObj;
	}

	// チャット設定ウィンドウ表示切替
	public void ChangeChat() {
		if(m_ChatObj.activeSelf) {
			return;
		}
		CommonUtilBase.SetActiveRecursively(m_ChatObj, true);

		// 現在開いているものを閉じる.
		CommonUtilBase.SetActiveRecursively(m_NowObj, false);
		m_NowObj = m_ChatObj;
	}

	// ミニマップ設定ウィンドウ表示切替.
	public void ChangeMiniMap() {
		if (m_MiniMapObj.activeSelf) {
			return;
		}
		CommonUtilBase.SetActiveRecursively(m_MiniMapObj, true);

		// 現在開いているものを閉じる.
		CommonUtilBase.SetActiveRecursively(m_NowObj, false);
		m_NowObj = m_MiniMapObj;
	}
	
	// 設定を初期状態に戻す処理.
	public IEnumerator ChangeDefault() {
		// A second request while a reset dialog or a save is in progress ends here without opening
		// another dialog.
		if (IsUpdateTask) {
			yield break;
		}
		m_isUpdateTask = true;

		// ボタンを無効にする.
		m_SelectCom.ButtonOff();
		switch (m_NowObj.name) {
			case "OptionGraphicSettingWindow":	m_GraphicCom.ButtonOff();	break;
			case "OptionSoundSettingWindow":	m_SoundCom.ButtonOff();		break;
			case "OptionControlSettingWindow":	m_ControlCom.ButtonOff();	break;
			case "OptionChatSettingWindow":		m_ChatCom.ButtonOff();		break;
			case "OptionMiniMapSettingWindow":	m_MiniMapCom.ButtonOff();	break;
		}

		// The dialog is built by adding a YesNoWindow to a freshly created UI object; the loop
		// waits one frame at a time until the dialog deactivates its object, and m_result is read
		// only after that.
		GameObject dialogObj = CommonApi.CreateUi("PAGE16", "YesNoWindow");
		YesNoWindow com = dialogObj.AddComponent<YesNoWindow>();
		com.SetText( m_TextDict[(int)TEXT_KEY.DEF_CONF_TITLE], m_TextDict[(int)TEXT_KEY.DE_CONF_MSG] );
		com.SetButtonText( m_TextDict[(int)TEXT_KEY.YES], m_TextDict[(int)TEXT_KEY.NO] );
		com.SetModal();
		while(dialogObj.activeSelf) {
			yield return null;
		}
		// On yes, all five windows return to defaults, and the chat window also resets its fixed
		// strings; on no, no setting changes.
		if(com.m_result) {
			// はい.
			// 値を全て初期化.
			m_ControlCom.DefaultSetting();
			m_GraphicCom.DefaultSetting();
			m_SoundCom.DefaultSetting();
			m_ChatCom.DefaultSetting();
			m_ChatCom.DefaultFixedStringSetting();
			m_MiniMapCom.DefaultSetting();
		}
		// The dialog is destroyed after its result has been read, never before.
		DestroyImmediate(dialogObj);	// ウィンドウを消す.

		// ボタンを有効にする.
		switch (m_NowObj.name) {
			case "OptionGraphicSettingWindow":	m_GraphicCom.ButtonOn();	break;
			case "OptionSoundSettingWindow":	m_SoundCom.ButtonOn();		break;
			case "OptionControlSettingWindow":	m_ControlCom.ButtonOn();	break;
			case "OptionChatSettingWindow":		m_ChatCom.ButtonOn();		break;
			case "OptionMiniMapSettingWindow":	m_MiniMapCom.ButtonOn();	break;
		}
		m_SelectCom.ButtonOn();
		m_isUpdateTask = false;
		this.gameObject.SetActive(true);
	}

	// 保存せずにウィンドウを閉じる.
	public void CloseNotSave() {

		// Restores whichever screen Start hid from: the title window when one exists, otherwise
		// the main UI.
		if(TitleWindowExec.m_instance != null) {
			TitleWindowExec.m_instance.OpenClose(true);
		} else {
			UIManager.MainUIVisible = true;
		}

		// ウィンドウを破棄.
		GameObject.DestroyImmediate(m_ChatObj);
		GameObject.DestroyImmediate(m_SoundObj);
		GameObject.DestroyImmediate(m_ControlObj);
		GameObject.DestroyImmediate(m_GraphicObj);
		GameObject.DestroyImmediate(m_SelectObj);
		GameObject.DestroyImmediate(m_MiniMapObj);
		// Destroying this GameObject does not abort the running method, so the config reloads
		// below still run.
		GameObject.DestroyImmediate(this.gameObject);

		//ロードし直し(保存しないので)
		GameSystem.inst.soundConfig.Load();
		GameSystem.inst.uiSoundConfig.Load();
		GameSystem.inst.voiceConfig.Load();
	}

	// 操作を切り替える.
	public void ChangeOff() {
		// ChangeOff hides both the visible pane and the manager's own object; ChangeOn turns both
		// back on, so the two are meant to be called in pairs.
		m_NowObj.gameObject.SetActive(false);
		this.gameObject.gameObject.SetActive(false);
	}
	// 操作を切り替える.
	public void ChangeOn() {
		m_NowObj.gameObject.SetActive(true);
		this.gameObject.gameObject.SetActive(true);
	}

	// 各クラスの値(全て)を保存.
	public void CloseAll() {
		// Runs as a coroutine on this component; the task destroys this object as its last step,
		// which ends the coroutine with it.
		StartCoroutine( CloseAllTask() );
	}
	//! 各クラスの値(全て)を保存:タスク版
	private IEnumerator CloseAllTask() {
		// Set by any of the three confirmation dialogs below; it decides at the very end whether a
		// relogin starts.
		bool needRelogin = false;
		// Marks the save as in progress so ChangeDefault refuses to open its dialog meanwhile.
		m_isUpdateTask = true;

		// 描画品質の変更確認.
		if (m_GraphicCom.m_Setting.gQuality != preGQuality ||
			(m_GraphicCom.m_Setting.gQuality == OptionGraphicSettingWindow.GraphicsQuality.CUSTOM &&
			 !m_GraphicCom.m_Setting.gqCustomElements.Equals(preGQCustom)))
		{
			yield return CommonApi.YesNoDialogTask(delegate(bool isYes) {
				if (isYes) {
					needRelogin = true;
				} else {
					m_GraphicCom.m_Setting.gQuality = preGQuality;
					m_GraphicCom.m_Setting.gqCustomElements = preGQCustom;
				}
			}, m_TextDict[(int)TEXT_KEY.G_Q_DIA_TITLE], m_TextDict[(int)TEXT_KEY.G_Q_DIA_MSG], m_TextDict[(int)TEXT_KEY.YES], m_TextDict[(int)TEXT_KEY.NO], true, null);
			// In this branch no separate effect dialog appears: the effect flag follows
			// IsEffectQualityChange whatever the answer, and the effect level keeps its new value.
			EffectManager.needChangeEffectQuality = IsEffectQualityChange;
		}
		else if (IsEffectQualityChange)
		{
			// エフェクト描画レベルの変更確認.
			yield return CommonApi.YesNoDialogTask(delegate(bool isYes) {
				if (isYes) {
					EffectManager.needChangeEffectQuality = true;
					needRelogin = true;
				} else {
					m_GraphicCom.m_Setting.effect = preEffQuality;
				}
			}, StringTable.GetStringTable(StringTable.TableData.OT_EFFECT_CHANGE_TITLE), StringTable.GetStringTable(StringTable.TableData.OT_EFFECT_CHANGE_MSG), m_TextDict[(int)TEXT_KEY.YES], m_TextDict[(int)TEXT_KEY.NO], true, null);
		}

		// メニューレベルの変更確認.
		if (m_GraphicCom.m_Setting.menuType != preMenuType)
		{
			// With a title window present, a new menu type is only reserved, with no dialog and no
			// relogin; otherwise the player confirms, and a refusal restores the loaded menu type.
			if (TitleWindowExec.m_instance != null)
			{
				GameSystem.inst.reserveMainMenuType = m_GraphicCom.m_Setting.menuType;
			}
			else
			{
				yield return CommonApi.YesNoDialogTask(delegate(bool result) {
					if (result) {
						GameSystem.inst.reserveMainMenuType = m_GraphicCom.m_Setting.menuType;
						needRelogin = true;
					} else {
						m_GraphicCom.m_Setting.menuType = preMenuType;
					}
				}, StringTable.GetStringTable(StringTable.TableData.OT_MENU_CHANGE_TITLE), StringTable.GetStringTable(StringTable.TableData.OT_MENU_CHANGE_MSG), m_TextDict[(int)TEXT_KEY.YES], m_TextDict[(int)TEXT_KEY.NO], true, null);
			}
		}

		// 保存まで待つ.
		CommonUtilBase.CreateConnectDialog();
		yield return SaveSetting();

		// チャット.
		ChatDatas cd = GameSystem.inst.chatDatas;
		// The chat window's settings are copied into the shared chat data and the remark window,
		// and the chat window is switched to the chosen visibility mode.
		cd.dispSetting.size_type = (int)m_ChatCom.m_Setting.drawNum;
		cd.dispSetting.isLogClickEnable = m_ChatCom.m_Setting.log_type;
		cd.dispSetting.alphaType = m_ChatCom.m_Setting.alpha;
		GameSystem.inst.remark_window.IsChatCheck = m_ChatCom.m_Setting.chatCheck;
		IChatWindow chatWindow = UIManager.inst.mainUi.chat_window;
		chatWindow.ChatWindowWindowChange( (int)m_ChatCom.m_Setting.visibleChat );
		GameSystem.inst.fixedChatListAcquisiton.LoadAllSettings();
		// The stored rotate speed is scaled by 0.01 before it reaches the camera, for example 50
		// becomes 0.5.
		PlayerCamera.inst.RotateSpeedChange(m_ControlCom.m_Setting.camRotateSpd * 0.01f);
		PlayerCamera.inst.SetCameraType((int)m_ControlCom.m_Setting.camType);

		// 各種状況のお知らせ.
		GameSystemBase.RaidNotifyEnable = m_ControlCom.m_Setting.raidNotifyEnable;
		GameSystemBase.GuerrillaNotifyEnable = m_ControlCom.m_Setting.guerrillaNotifyEnable;
		GameSystemBase.SiegeNotifyEnable = m_ControlCom.m_Setting.siegeNotifyEnable;
		GameSystemBase.InspectionDispEnable = m_ControlCom.m_Setting.inspectionDispEnable;

		// ユーザープッシュ.
		yield return CommonApi.SetReceptionModePushNotifications(delegate(PushNotificationModeResponsePacket response) {}, (short)m_ControlCom.m_Setting.userPushNotifyReceiveType);

		// サウンド反映.
		if (!GameSystem.inst.uiSoundConfig.isMuteUi) {
			yield return UISoundManager.LoadSystem2DSound();
		}

		// グラフィック.
		SceneManager.inst.GraphicsQuality = m_GraphicCom.m_Setting.gQuality;
		SceneManager.inst.PetDispSetting = m_GraphicCom.m_Setting.petDisp;
		SceneManager.inst.SummonDispSetting = m_GraphicCom.m_Setting.summonDisp;
		// The name display is updated only when a field player manager exists; the other scene
		// managers below are used without a null check.
		if (FieldPlayerManager.inst != null) {
			FieldPlayerManager.inst.nameDispChange( (int)m_GraphicCom.m_Setting.distance , (int)m_GraphicCom.m_Setting.name );
		}
		SceneManager.inst.PvDamageDispSetting = m_GraphicCom.m_Setting.PvAtkDamageDisp;
		SceneManager.inst.EffectDrawSetting = m_GraphicCom.m_Setting.effect;
		SceneManager.inst.IsDmgEffDraw = m_GraphicCom.m_Setting.dmgEffFlag;
		SceneManager.inst.DamageDrawSetting = m_GraphicCom.m_Setting.damage;
		SceneManager.npcManager.opDisNum = m_GraphicCom.m_Setting.distance;
		SceneManager.mobManager.opDisNum = m_GraphicCom.m_Setting.distance;
		SceneManager.opcManager.opDisNum = m_GraphicCom.m_Setting.distance;
		SceneManager.opcManager.opPersonNum = m_GraphicCom.m_Setting.personNum;

		// カメラシェイク設定
		PlayerCamera.inst.ShakeScaleType = m_ControlCom.m_Setting.camsSakeType;

		// A tower attack takes priority and uses the maximum PvP draw distance; otherwise the
		// field player's draw distance is used, and with neither present the radius is left
		// unchanged.
		if (TowerAttackController.m_inst != null) {
			CommonApi.SetObjRecieveRadius(OPCManager.inst.MAX_PVP_DRAW_DISTANCE);
		} else if (FieldPlayerManager.inst != null) {
			CommonApi.SetObjRecieveRadius(FieldPlayerManager.inst.GetDrawDist());
		}
		OPCManager.inst.IsBlackListUnDisp = m_ControlCom.m_Setting.blacklist_disp_enable;
		PartyManager.inst.SetPartyBarEnable(m_ControlCom.m_Setting.partyBarEnable);

		if (PlayerController.inst != null) {
			PlayerController.inst.SetLifeBarAndNameEnable( m_GraphicCom.m_Setting.myLifeBarAndNameEnable );
			PlayerController.inst.SetLifeBarIconEnable( m_GraphicCom.m_Setting.showLifeBarIconEnable );
		}

		// ボイス.
		if (m_voicePackId != m_SoundCom.m_Setting.voicePack) {
			// キャラボイスのメモリ解放
			VoiceSoundManager.AllUnLoad();
			// キャラボイスのダウンロード
			yield return VoiceSoundManager.DownloadResourcePackCoroutine(m_SoundCom.m_Setting.voicePack);
		}

		// Waits one frame before removing the connect dialog.
		yield return 0;
		CommonUtilBase.DeleteConnectDialog();

		// 副画面解像度.
		if (m_GraphicCom.m_Setting.screenSizeType != preScreenSizeType && ScreenResolution.IsEnableScreenSizeSetting()) {
			ScreenResolution.SetResolution(m_GraphicCom.m_Setting.screenSizeType);
		}

		// PlayerController操作設定.
		bool b;
		OptionControlSettingWindow.BattleStyleNum style = m_ControlCom.m_Setting.style;
		// Only the FREE style passes true to the player controller; every other style passes
		// false.
		if ( style == OptionControlSettingWindow.BattleStyleNum.FREE ) {
			b = true;
		} else {
			b = false;
		}
		// When no GameObject named "Player" exists, the control style is simply not applied here.
		GameObject player = GameObject.Find("Player");
		if ( player ) {
			player.GetComponent<PlayerController>().SetControlSetting( b );
		}

		if (UIManager.inst != null) {
			// The pad size value is cast straight to SCALE_TYPE, so the two enums must keep
			// matching numeric values.
			UIManager.inst.SetScaleRate( (UIManager.SCALE_TYPE)m_ControlCom.m_Setting.padSizeType );
		}
		GameSystem.inst.guideLineManager.SettingOptionFlag(m_ControlCom.m_Setting.guideLineDispEnable, m_ControlCom.m_Setting.missionDispEnable);

		// クイックスロットのページ数.
		ShortCutManager.m_inst.NormalShortCutPageMax = m_ControlCom.m_Setting.shortcutPage;
		ShortCutManager.m_inst.EmoShortCutPageMax = m_ControlCom.m_Setting.emoShortcutPage;

		// アイコン.
		if ( m_ControlCom.IsCheckEmoIcon ) {
			if ( m_ControlCom.m_Setting.showEmoIcon ) {
				MenuIconExec.AddIcon(MenuIconDatas.IconKind.EmotionShortCutOff);
			} else {
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.EmotionShortCutOff);
			}
		}
		MenuIconManagerBase.inst.SetMode( m_ControlCom.m_Setting.shortcutIconType );
		PortraitMode.CheckCreatePortraitIcon();
		if ( m_ControlCom.IsCheckHomeReturnIcon ) {
			MenuIconExec.CheckCreateHomeReturnIcon();
		}
		if ( m_ControlCom.IsCheckQuestIcon ) {
			MenuIconExec.CheckCreateQuestAcceptIcon(null);
		}
		// Repositioning runs after every add and delete above, so the icons are laid out against
		// the final set.
		MenuIconManagerBase.IconReposition();

		// 画面を戻す.
		if (TitleWindowExec.m_instance == null) {
			UIManager.MainUIVisible = true;
		} else {
			TitleWindowExec.m_instance.OpenClose(true);
		}

		// ウィンドウを破棄.
		GameObject.DestroyImmediate(m_SoundObj);
		GameObject.DestroyImmediate(m_ControlObj);
		GameObject.DestroyImmediate(m_GraphicObj);
		GameObject.DestroyImmediate(m_SelectObj);
		GameObject.DestroyImmediate(m_ChatObj);
		GameObject.DestroyImmediate(m_MiniMapObj);

		// A relogin starts only when a dialog asked for it and a network manager exists; the UI
		// scale is reset before this object is destroyed, and without a relogin only the destroy
		// happens.
		if (needRelogin && NetManager.inst != null) {
			UIManager.inst.SetScaleRate(UIManager.inst.ScreenScaleType);//アイコン位置をリセット
			GameObject.DestroyImmediate(this.gameObject);
			NetManager.inst.ReloginStart();
		} else {
			GameObject.DestroyImmediate(this.gameObject);
		}
	}

	// 設定読み込み.
	private IEnumerator LoadSetting() {
		// GetInt returns 0 for a missing key, so a first run takes the else branch below; the byte
		// cast keeps only the low 8 bits, and SaveSetting always writes 1.
		int isSaved = (byte)PlayerPrefs.GetInt("option_setting_saved");

		// 一旦全て初期値にする.
		m_ControlCom.DefaultSetting();
		m_GraphicCom.DefaultSetting();
		m_SoundCom.DefaultSetting();
		m_ChatCom.DefaultSetting();
		m_MiniMapCom.DefaultSetting();

		preGQuality = m_GraphicCom.m_Setting.gQuality;
		preGQCustom = m_GraphicCom.m_Setting.gqCustomElements;
		preEffQuality = m_GraphicCom.m_Setting.effect;
		preMenuType = m_GraphicCom.m_Setting.menuType;

		if (isSaved != 0) {
			// それぞれのウィンドウ読み込み.
			m_GraphicCom.LoadSetting();
			preScreenSizeType = m_GraphicCom.m_Setting.screenSizeType;
			m_SoundCom.LoadSetting();
			m_ChatCom.LoadSetting();
			// ミニマップ設定読み込み.
			m_MiniMapCom.m_Setting = LoadOptionMiniMapSetting();

			m_GraphicCom.ChangeDispObj();
			m_SoundCom.ChangeDispObj();
			m_ControlCom.ChangeDispObj();
			m_ChatCom.ChangeDispObj();
			m_MiniMapCom.ChangeDispObj();

			// 変動設定用保存データ(Pre)の作成
			preGQuality = m_GraphicCom.m_Setting.gQuality;
			preGQCustom = m_GraphicCom.m_Setting.gqCustomElements;
			preEffQuality = m_GraphicCom.m_Setting.effect;
			preMenuType = m_GraphicCom.m_Setting.menuType;
			m_ControlCom.SetCheckFlag();

			m_voicePackId = m_SoundCom.m_Setting.voicePack;
			// The control settings load as a coroutine, and the page clamp below must run after
			// it, otherwise the loaded values would overwrite the clamp.
			yield return m_ControlCom.LoadSetting();

			// クイックスロットのページ数を最大数に合わせる.
			if (m_ShortcutPageMax > 0) {
				if (m_ShortcutPageMax < m_ControlCom.m_Setting.shortcutPage) {
					m_ControlCom.m_Setting.shortcutPage = m_ShortcutPageMax;
				}
				ShortCutManager.m_inst.NormalShortCutPageMax = m_ShortcutPageMax;
				PlayerPrefs.SetInt("normal_key_now_max", m_ShortcutPageMax);

				if (m_ShortcutPageMax < m_ControlCom.m_Setting.emoShortcutPage) {
					m_ControlCom.m_Setting.emoShortcutPage = m_ShortcutPageMax;
				}
				ShortCutManager.m_inst.EmoShortCutPageMax = m_ShortcutPageMax;
				PlayerPrefs.SetInt("emo_key_now_max", m_ShortcutPageMax);
			}
		} else {
			// When nothing was saved yet, no window reads stored data; only the voice pack, screen
			// size and menu lock flag are recorded.
			m_voicePackId = m_SoundCom.m_Setting.voicePack;
			preScreenSizeType = m_GraphicCom.m_Setting.screenSizeType;
			PlayerPrefs.SetInt("lock_menu_type", m_GraphicCom.m_Setting.isLockMenuType ? 1 : 0);
		}
	}

	// 隠しオプションメニュー情報(ローカル)読み込み.
	public static OptionMiniMapSettingWindow.MiniMapSetting LoadOptionMiniMapSetting() {
		// Starts from the default minimap setting and overrides only the keys that exist, so a
		// missing key keeps its default; the alpha value is cast to byte, keeping only its low 8
		// bits.
		OptionMiniMapSettingWindow.MiniMapSetting m_Setting = OptionMiniMapSettingWindow.GetDefaultMiniMapSetting();
		// とりあえずPlayerPrefsで対応
		// ミニマップON/OFF.
		if(PlayerPrefs.HasKey( "m_isDisp" )) {
			m_Setting.m_isDisp		= (OptionMiniMapSettingWindow.IsDisp)PlayerPrefs.GetInt( "m_isDisp" );
		}
		// ミニマップ表示倍率.
		if(PlayerPrefs.HasKey( "m_Scale" )) {
			m_Setting.m_Scale	= PlayerPrefs.GetInt( "m_Scale" );
		}
		// ミニマップ透過率.
		if(PlayerPrefs.HasKey( "m_DispAlpha" )) {
			m_Setting.m_DispAlpha = (byte)PlayerPrefs.GetInt( "m_DispAlpha" );
		}
		return m_Setting;
	}


	// 設定書き込み.
	private IEnumerator SaveSetting() {
		// それぞれのウィンドウ書き込み.
		m_GraphicCom.SaveSetting();
		m_SoundCom.SaveSetting();
		m_ControlCom.SaveSetting();

		// 更に追加で保存するもの
		SaveSetting_ControlNotify();
		SaveSetting_IconWindow();
		SaveSetting_ScreenShot();

		yield return SaveProfileInspectionRelease();

		m_ChatCom.SaveSetting();
		PlayerPrefs.SetInt( "m_isDisp", (int)m_MiniMapCom.m_Setting.m_isDisp );
		PlayerPrefs.SetInt( "m_Scale", (int)m_MiniMapCom.m_Setting.m_Scale );
		PlayerPrefs.SetInt( "m_DispAlpha", (int)m_MiniMapCom.m_Setting.m_DispAlpha );
		// LoadSetting reads the saved settings once this is set.
		PlayerPrefs.SetInt( "option_setting_saved", 1 );
	}

	// 操作(Control)に関すること-通知等
	public void SaveSetting_ControlNotify() {

		// お知らせ横断幕(新チャット以外).
		PlayerPrefs.SetInt( GameSystemBase.SAVE_KEY_DROP_DISPLAY, ( m_ControlCom.m_Setting.showDropEnable ) ? 1 : 0 );

		// 各種状況のお知らせ.
		PlayerPrefs.SetInt( GameSystemBase.SAVE_KEY_RAID_NOTIFY, ( m_ControlCom.m_Setting.raidNotifyEnable ) ? 1 : 0 );
		PlayerPrefs.SetInt( GameSystemBase.SAVE_KEY_GUERRILLA_NOTIFY, ( m_ControlCom.m_Setting.guerrillaNotifyEnable ) ? 1 : 0 );
		PlayerPrefs.SetInt( GameSystemBase.SAVE_KEY_SIEGE_NOTIFY, ( m_ControlCom.m_Setting.siegeNotifyEnable ) ? 1 : 0 );

		// ユーザープッシュ.
		PlayerPrefs.SetInt( GameSystemBase.USER_PUSH_NOTIFY_RECEIVE_TYPE, m_ControlCom.m_Setting.userPushNotifyReceiveType );

		// 調査に関して.
		PlayerPrefs.SetInt( GameSystemBase.SAVE_KEY_INSPECTION_DISP, ( m_ControlCom.m_Setting.inspectionDispEnable ) ? 1 : 0 );
	}

	// 操作(Control)に関すること-アイコン表示
	public void SaveSetting_IconWindow() {
		// アイコンウィンドウ.
		PlayerPrefs.SetInt( GameSystemBase.SHOW_QUEST_INFO_ICON, ( m_ControlCom.m_Setting.questInfoDispEnable ) ? 1 : 0 );
		// The icon flags are stored as 1 or 0 for each of the five icon kinds.
		PlayerPrefs.SetInt( GameSystemBase.SHOW_QUEST_ICON, ( m_ControlCom.m_Setting.showQuestIcon ) ? 1 : 0 );
		PlayerPrefs.SetInt( GameSystemBase.SHOW_EMO_ICON, ( m_ControlCom.m_Setting.showEmoIcon ) ? 1 : 0 );
		PlayerPrefs.SetInt( GameSystemBase.SHOW_PORTRAIT_CHAT_ICON, ( m_ControlCom.m_Setting.showPortraitChatIcon ) ? 1 : 0 );
		PlayerPrefs.SetInt( GameSystemBase.SHOW_HOME_RETURN_ICON, ( m_ControlCom.m_Setting.showHomeReturnIcon ) ? 1 : 0 );
	}

	// スクリーンショットに関する保存.
	public void SaveSetting_ScreenShot() {
		// The screenshot flags follow the same 1 or 0 convention as the notify and icon groups.
		PlayerPrefs.SetInt(GameSystemBase.SAVE_NPC_MONSTER_NAME	, ( m_ControlCom.m_Setting.npc_monster_name_enable ) ? 1 : 0 );
		PlayerPrefs.SetInt(GameSystemBase.SAVE_PHOTOGRAPHING_NOTIFICATION_LOG, ( m_ControlCom.m_Setting.photographing_notification_log_enable ) ? 1 : 0 );
		PlayerPrefs.SetInt(GameSystemBase.SAVE_SHUTTER_SOUND, ( m_ControlCom.m_Setting.shutter_sound_enable ) ? 1 : 0 );
	}

	// プロフィール調査Release版でも行う設定を保存.
	private IEnumerator SaveProfileInspectionRelease() {
		// The flag is sent through a request whose response callback is empty; SaveSetting waits
		// for it before writing chat and minimap.
		bool b = m_ControlCom.m_Setting.profileInspectionReleaseEnable;
		yield return CommonApi.ChangeInspectionDisplayEnabledStart(delegate(InspectionDisplayResponsePacket dst){}, b);
	}
}
