/*
 * Runs the title screen from startup to game entry. Awake lays out the buttons, removes the shop
 * and sign-in menus where disabled, turns clicks off and builds the main focus group. The Start
 * coroutine then sets the resolution, loads the title animation, authenticates, checks the server
 * version, fetches the latest-information date and builds the other-link buttons. After that it
 * turns input back on and runs SkipExec. Child clicks go through OnChildClick to OnClickTask,
 * which maps the button name to an id and dispatches on it. m_IsEnableBackKey is a shared busy
 * flag that blocks new clicks and the back key while any task runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class TitleWindowExec : UiPanelControl
{
	/// <summary>
	/// Used both as the asset-bundle load key in Start and as the name given to the instantiated
	/// title animation object.
	/// </summary>
	public static readonly string TITLE_ANIM_PATH = "WindowResources/Title/MenuTitle";

	[SerializeField]private UILabel m_touchLabel;// タイトル画面で画面タッチを促すラベル
	[SerializeField]private GameObject m_GooglePlusMenu;// GooglePlus関連メニューオブジェクト
	[SerializeField]private GooglePlusSignInButton m_GooglePlusButton;
	/// <summary>
	/// Buttons whose colliders are toggled together. ButtonPositionChange can destroy the shop menu
	/// entry and set it to null, so every loop over this array skips null entries.
	/// </summary>
	[SerializeField] GameObject[] m_Buttons;
	/// <summary>
	/// Stays null when the title animation fails to load. The logo lookup in Start checks for that.
	/// </summary>
	GameObject mapObj;
	/// <summary>
	/// Resized in Awake to the full UI height and the UI width minus COLLISION_OFF_SET on each
	/// side.
	/// </summary>
	[SerializeField]private BoxCollider m_StartCollider;// タップ範囲
	[SerializeField]private GameObject m_ShopButton;// ショップボタン

	[SerializeField]private UILabel MenuLabel;
	[SerializeField]private UILabel CopyrightLabel;
	[SerializeField]private UILabel AppVersionLabel;
	[SerializeField] private TitleMenuListExec MenuListL;
	[SerializeField] private TitleMenuListExec MenuListR;
	private UIFocusableComponent titleMenuListFocusableComponent;

	/// <summary>メインメニューのフォーカスコンポーネント</summary>
	private UIFocusableComponent m_MainMenuFocusCom;
	[SerializeField] private GameObject m_OtherLinkButtonParent; // 他リンクボタンのコンテナ
	readonly string OTHER_LINK_BUTTON_RESOUCE_PATH = "WindowResources/BeforeWindow/MenuList/MenuListBase"; //リソースのパス
	readonly string OtherLinkButtonName = "LinkCategory"; // 他リンクボタンのオブジェクト名（もとのオブジェクト（prefabで言うButtonRectBase）を置き換える）
    /// <summary>
    /// Margin removed from each side of the start tap area. With a UI width of 1280 the collider is
    /// 1280 - 600 = 680 wide.
    /// </summary>
    readonly float COLLISION_OFF_SET = 300f; // タイトルの長い開始タップ範囲オフセット
	/// <summary>
	/// Holds the other-link buttons in creation order. OnClickTask uses a button's index here to
	/// pick its URL from the platform's link list.
	/// </summary>
	private List<GameObject> m_OtherLinkButtons = new List<GameObject> ();

	private Color defColor = Color.white;
	private float m_fadeTime = 1.5f;
	/// <summary>
	/// Busy flag. It is false while a click task, SkipExec or the shop runs. OnClickTask, OnBackKey
	/// and IsEnableDebugMenu all check it first.
	/// </summary>
	private bool m_IsEnableBackKey = true;

	/// <summary>他リンクボタンの配置用X座標</summary>
	private float m_tmp_nx;

	/// <summary>ボタン名とボタンIDの対応表</summary>
	private static Dictionary<string, int> s_ButtonIdDictionary;

	/// <summary>
	/// Last alpha given to the touch prompt by Update.
	/// </summary>
	float alpha;

	/// <summary>
	/// Last value passed to OpenClose, which tells whether the title contents are shown.
	/// </summary>
	bool m_IsOpenClose;

	/// <summary>コマンドメニューのアニメーションフラグ</summary>
	bool m_MenuListPlayFlag;
	/// <summary>左側メニュー制御用</summary>
	UITweener[] m_MenuListTweensL;
	/// <summary>右側メニュー制御用</summary>
	UITweener[] m_MenuListTweensR;
	/// <summary>
	/// Open and close duration for the menu lists. MenuListPlay replaces it with a near-zero value
	/// when it should snap.
	/// </summary>
	const float m_MenuListTweenDuration = 0.2f;

	/// <summary>インスタンス変数</summary>
	public static TitleWindowExec m_instance;

    /// <summary> アバ設定を無視して起動時ボタンを表示するステートを使用するかのフラグ </summary>
    public static bool IgnoreAvabelSettingIgnoreButton = false;

	/// <summary>最新情報の日付取得用</summary>
	private string latestInformationDate = null;
	/// <summary>最新情報の日付が取得し終わったかどうか</summary>
	private bool isDoneGetLatestInfoDate = false;
	/// <summary>最新情報の既読状態保存用のPlayerPrefeKey名</summary>
	private static string latestInfoDatePlayerPrefsKeyName = "LatestInfoDatePlayerPrefsKeyName";

	// タイトル画面のオブジェクト名
	const string MENU_BUTTON_NAME = "TitleMenuButton";
	const string MENU_LIST_L_NAME = "TitleMenuListL";
	const string MENU_LIST_R_NAME = "TitleMenuListR";
	const string TITLE_SHOP_MENU_NAME = "TitleShopMenu";
	const string TITLE_SHOP_LABEL_NAME = "TitleShopLabel";
	const string GOOGLE_PLUS_REFRESH_BUTTON_NAME = "MenuBaseTitle";
	const string MENU_CLOSE_IGNORE_BUTTON_NAME = "TitleMenuCloseIgnoreButton";
	const string TITLE_LOGO_OBJECT_NAME = "TitleLogo";
	const string CANCEL_KEY_MESSAGE_NAME = "OnCancelKeyMessage";

	// タイトル画面のボタン名
	const string BUTTON_NAME_WEB_PAGE_1 = "TitleWebPageButton1";
	const string BUTTON_NAME_WEB_PAGE_2 = "TitleWebPageButton2";
	const string BUTTON_NAME_WEB_PAGE_3 = "TitleWebPageButton3";
	const string BUTTON_NAME_CACHE_DELETE = "TitleCacheDeleteButton";
	const string BUTTON_NAME_SUB_WINDOW = "TitleSubWindowButton";
	const string BUTTON_NAME_SHOP = "TitleShopButton";
	const string BUTTON_NAME_PROMOTION = "TitlePromotionButton";
	const string BUTTON_NAME_EXTERNAL_LINK = "TitleExternalLinkButton";
	const string BUTTON_NAME_INHERITING_SMS = "TitleInheritingSmsButton";
	const string BUTTON_NAME_FACEBOOK = "TitleFacebookButton";
	const string BUTTON_NAME_SERIAL_CODE = "TitleSerialCodeButton";
	const string BUTTON_NAME_FRIEND_INVITE = "TitleFriendInviteButton";
	const string BUTTON_NAME_USER_AFFILIATE = "TitleUserAffiliateButton";
	const string BUTTON_NAME_RESOURCE_DOWNLOAD = "TitleResourceDownloadButton";
	const string BUTTON_NAME_GAME_START = "TitleGameStartButton";

	/// <summary>他リンクボタンのID</summary>
	const int OTHER_LINK_BUTTON_ID = 16;

	// 遷移先
	const string WEB_PAGE_URL_1 = "https://www.example/page1";
	const string WEB_PAGE_URL_2 = "https://www.example/page2";
	const string WEB_PAGE_URL_3 = "https://www.example/page3";
	const string EXTERNAL_LINK_URL = "https://www.example/link";
	const string BAN_INQUIRY_URL = "https://www.example/inquiry";
	const string LATEST_INFORMATION_URL = "https://www.example/information";
	const string SUB_WINDOW_RESOURCE_PATH = "WindowResources/Title/SubWindow";
	const string CHARACTER_SELECT_SCENE_NAME = "CharacterSelectScene";
	const string CHARACTER_CREATE_SCENE_NAME = "CharacterCreateScene";

	/// <summary>
	/// True only in a development build, while no task holds the busy flag and while the title
	/// contents are open.
	/// </summary>
	public bool IsEnableDebugMenu {
		get {
			return GameSystemBase.DevelopFlag && m_IsEnableBackKey && m_IsOpenClose;
		}
	}

	/// <summary>
	/// Order matters here. ButtonPositionChange may destroy and null the shop entry before the
	/// colliders are disabled. SetFocus must create m_MainMenuFocusCom before it is deactivated,
	/// and Start reactivates it later.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_instance = this;
        // Resets the runtime shop-ignore flag each time the title is built. The shop decisions
        // below then depend only on the platform setting and IgnoreAvabelSettingIgnoreButton.
        AcShopManager.ignore_ac_shop = false;

		// Example: a 1280x720 UI root gives a collider size of (680, 720, 0).
		m_StartCollider.size = new Vector3 (GameSystemBase.UIRootWidth - (COLLISION_OFF_SET * 2f), GameSystemBase.UIRootHeight, 0f);

		//Google Play スマイル 初期化
		SettingGooglePlayPlusButton();
		//ハローヴォーグショップボタン初期化
		SettingShopButton();

		//ステート更新処理
		ButtonPositionChange ();
		// Clicks stay off until Start has finished its network work and calls
		// ButtonEnabledChange(true).
		ButtonEnabledChange(false);
		//FadeView
		FadeView.inst.SetSprite(NetManager.inst.fadeBgSprite, true);

		MenuLabel.text = StringTable.GetStringTable (StringTable.TableData.TITLE_MENULIST_OPTION);
		AppVersionLabel.text = PluginUtil.GetAppVersionName ();

		SetFocus ();
		// Hidden until Start finishes authentication. Start then reactivates it and gives it fresh
		// parts.
		m_MainMenuFocusCom.gameObject.SetActive (false);
	}

	/// <summary>
	/// Google Play スマイル 初期化
	/// </summary>
	private void SettingGooglePlayPlusButton()
	{
		// When Google Play Games is off, the menu is destroyed and both references are nulled.
		// OpenClose, ButtonActiveChange and GetMainFocusObjList test for null and skip it.
		if(!GameSystemBase.IsEnableGooglePlus)
		{
			Destroy (m_GooglePlusMenu);
			m_GooglePlusButton = null;
			m_GooglePlusMenu = null;
			return;
		}

		int iconSize = 64, rightMargin = 16;
		// Places the icon center in the top-left corner, with a margin. iconSize/2 is integer
		// division (32). For a 1280x720 root, x = -640 + 32 + 16 = -592 and y = 360 - 32 - 16 =
		// 312.
		m_GooglePlusMenu.transform.localPosition = new Vector3 (-GameSystemBase.UIRootWidth/2f + iconSize/2+rightMargin, GameSystemBase.UIRootHeight/2f - iconSize/2 - rightMargin, 0f);

		//アイコン表示されないので一度非表示に
		CommonUtilBase.SetActiveRecursively (m_GooglePlusMenu.gameObject, false);

		m_GooglePlusButton.RefreshGooglePlusButton();
	}

	/// <summary>
	/// ハローヴォーグショップボタン初期化
	/// </summary>
	private void SettingShopButton()
	{
		if(m_ShopButton == null)
		{
			return;
		}

		// The shop button is removed when the platform or the runtime flag ignores the shop,
		// unless the override flag is set. ButtonPositionChange and OnClickTask case 5 use the
		// same condition.
		if((AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop ||
			AcShopManager.ignore_ac_shop) &&
			!IgnoreAvabelSettingIgnoreButton)
		{
			Destroy (m_ShopButton);
			m_ShopButton = null;
		}
	}

	private IEnumerator Start()
	{
        // 表示解像度設定可能OSの場合は表示解像度を再セット
		if (ScreenResolution.IsEnableScreenSizeSetting ())
		{
			Camera mainCamera = Camera.main;
			if (mainCamera)
			{
				// The camera is turned off while the resolution changes. A frame is yielded after
				// each step so the change takes effect before rendering resumes.
				mainCamera.enabled = false;
			}
			yield return null;

			// Reads the saved screen-size choice and falls back to the platform default when none
			// is stored.
			int screenSizeType = PlayerPrefs.GetInt (OptionGraphicSettingWindow.GRA_SCREEN_SIZE_PREFS_KEY, (int)ScreenResolution.GetDefaultScreenSizeType ());
			ScreenResolution.SetResolution ((ScreenResolution.ScreenSizeType)screenSizeType);
			yield return null;

			if (mainCamera)
			{
				mainCamera.enabled = true;
			}
			yield return null;

			if (UIManager.inst != null)
			{
				// Rescales the UI and repositions the menu icons for the new resolution.
				UIManager.inst.SetScaleRate(UIManager.inst.ScreenScaleType);
			}
			MenuIconManagerBase.IconReposition();
		}

		// Waits for the title animation load to finish. The callback leaves mapObj null on error.
		yield return AssetBundleManager.LoadResourceStart(
			(errorText, asset) => {
				// On an error or an empty asset, mapObj stays null. The logo lookup below then
				// skips it.
				if (!string.IsNullOrEmpty (errorText) || asset == null) {
					return;
				}
				mapObj = (GameObject)Instantiate(asset);
				mapObj.name = TITLE_ANIM_PATH;
			}
			, TITLE_ANIM_PATH
			, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.HIGH);

		// 日本語以外ではタイトルロゴを非表示
		if (StringTable.languageType != LanguageType.JAPANESE && mapObj != null)
		{
			Transform logo = mapObj.transform.Find (TITLE_LOGO_OBJECT_NAME);
			if (logo != null)
			{
				logo.gameObject.SetActive (false);
			}
		}

		FadeView.inst.StartFadeIn(m_fadeTime);

		m_touchLabel.text = StringTable.GetStringTable (StringTable.TableData.TITLE_TOUCH_SCREEN);
		m_touchLabel.enabled = false;
		// Hides the buttons during loading. OpenClose(true), reached through SkipExec, shows them
		// again.
		ButtonActiveChange (false);

		// Runs the connect dialog in parallel. DeleteConnectDialog removes it once the network
		// steps and the fade are done.
		StartCoroutine (CommonUtilBase.CreateConnectDialog (3f));

		// The Facebook gain check and the server version check run inside this auth session, and
		// EndAuth closes it.
		yield return NetManager.inst.StartAuth ();
		NetManager.inst.last_connect_port = 0;

		//引き継ぎ状態確認
		yield return NetManager.inst.ExchangePacket<FacebookGainCheckResponse>(delegate (FacebookGainCheckResponse obj)
		{
			NetManager.inst.isFacebookGain = obj.facebook;
			NetManager.inst.isGoogleReviewGain = obj.google_review;
			ReviewReminder.isReceivedReward = obj.ios_review;
		}, new FacebookGainCheckRequest());

		yield return InitGameSystem.ServerVersionCheck ();
		NetManager.inst.EndAuth ();

		// The callback sets isDoneGetLatestInfoDate. SkipExec waits on that flag before it decides
		// whether to show the information page.
		yield return CommonUtil.GetLatestInformationDateTask (delegate(string dateStr) {
			this.isDoneGetLatestInfoDate = true;
			this.latestInformationDate = dateStr;
		}, this);

		if (!GameSystemBase.IsAndroidTVPlatform ())
		{
			// Started without waiting, and skipped on Android TV. PrepareOtherLinkButton refreshes
			// the main focus parts itself when it finishes.
			StartCoroutine (PrepareOtherLinkButton (AvabelSetting.Instance.OtherLinkIconList));
		}

		// Waits for the fade-in started above to complete.
		while (FadeView.inst.IsFadeout)
		{
			yield return null;
		}

		CommonUtilBase.DeleteConnectDialog();

		if (GameSystemBase.IsEnableGooglePlus)
		{
			GooglePlayGameServicesUtil.StartGooglePlayGameServices ();
		}

		// メニューリストのフォーカス設定
		List<GameObject> menuListButtons = new List<GameObject> ();
		// One focus group covers both menu lists. It gets focus only when MenuListPlay opens the
		// lists.
		foreach (GameObject button in MenuListL.GetButtons ()) {
			menuListButtons.Add (button);
		}
		foreach (GameObject button in MenuListR.GetButtons ()) {
			menuListButtons.Add (button);
		}
		this.titleMenuListFocusableComponent = UIFocusableComponent.CreateAndSetFocus (
			menuListButtons.ToArray (),
			UIFocusableComponent.OperationMode.RT,
			this.gameObject
		);
		// The cancel key hands the menu button to any OnCancelKeyMessage receiver on this object.
		// If several entries share the name, the last one wins. DontRequireReceiver makes the call
		// a no-op when no receiver exists.
		this.titleMenuListFocusableComponent.onCancelKeyAction = delegate {
			GameObject menuButton = null;
			foreach (GameObject button in m_Buttons) {
				if (button != null && button.name == MENU_BUTTON_NAME) {
					menuButton = button;
				}
			}
			this.gameObject.SendMessage (CANCEL_KEY_MESSAGE_NAME, menuButton, SendMessageOptions.DontRequireReceiver);
		};

		// Parts are rebuilt here because the other-link buttons may have been created since Awake.
		m_MainMenuFocusCom.gameObject.SetActive (true);
		m_MainMenuFocusCom.SetParts (GetMainFocusObjList (), true);
		UIFocusManager.RequestFocus (m_MainMenuFocusCom);

		m_touchLabel.enabled = true;
		ButtonEnabledChange (true);

		// SkipExec runs inline, so Start ends only after any unread-information page is closed and
		// the title is opened.
		yield return SkipExec ();
	}

	/// <summary>
	/// The cursor m_tmp_nx starts at the right edge of the UI. The buttons are created one at a
	/// time, so each is placed left of the previous one, and the focus parts are refreshed once all
	/// are done.
	/// </summary>
	private IEnumerator PrepareOtherLinkButton (LinkIconData[] linkIconDatas)
	{
		m_OtherLinkButtons.Clear ();
		m_tmp_nx = GameSystemBase.UIRootWidth * 0.5f;

		if (linkIconDatas != null) {
			foreach (LinkIconData data in linkIconDatas) {
				yield return this.CreateOtherLinkButton (data);
			}
		}

		m_MainMenuFocusCom.SetParts (GetMainFocusObjList (), false);
	}

	/// <summary>
	/// 他リンクボタン生成処理
	/// </summary>
	/// <param name="data">リンク情報</param>
	private IEnumerator CreateOtherLinkButton(LinkIconData data)
	{
		// A null entry is skipped without adding to m_OtherLinkButtons, so it uses no index.
		if (data == null) {
			yield break;
		}

		string link = data.LinkUrl;
		string img = data.LinkImg;

		// The index is the list count before adding. The third created button gets the name
		// "LinkCategory2" and the material "m_LinkIcons2".
		int btnIndex = this.m_OtherLinkButtons.Count;

		var rbtn = CommonApiBase.CreateUi(m_OtherLinkButtonParent, "OtherLinkButtonRootTmp", OTHER_LINK_BUTTON_RESOUCE_PATH, true);
		// Kept inactive until its image, scale and position are set.
		rbtn.SetActive (false);

		rbtn.name = OtherLinkButtonName + btnIndex.ToString();
		Vector3 scale = rbtn.transform.localScale;
		this.m_OtherLinkButtons.Add (rbtn);

		// imgの設定
		string materialName = "m_LinkIcons" + btnIndex;
		UISprite sprite = rbtn.GetComponent<UISprite>();

		// リンク画像タップ時の動作を追加する場合は、こちらに動作を追加してください
		if (!string.IsNullOrEmpty (link)) {
			// Click routing is added only when a link URL exists. Only those buttons reach
			// OnChildClick and the other-link case.
			if (rbtn.GetComponent<UiComponentControl>() == null) {
				rbtn.AddComponent<UiComponentControl>().panelControll = this;
			}
		}

		if (!string.IsNullOrEmpty(img))
		{
			string errorStr = null;
			Texture2D texture = null;
			// Waits for the image download. The callback stores the texture and the error for the
			// checks below.
			yield return WWWUtil.LoadWWW((string error, Texture2D tex) => {
					texture = tex;
					errorStr = error;
				}, img, new byte[1], new Dictionary<string, string>(){
					{"User-Agent", "britevex/0.0.0 (iOS 8.3;ja;iPad2,5_8GMB)"}
				}, 30f, 6);

			// A button without a texture is destroyed. With a texture and no error, an atlas is
			// built per index, and spriteName below uses the same material name passed to
			// CreateAtlas.
			if (texture == null)
			{
				Destroy (rbtn);
			}
			else if (errorStr == null)
			{
				sprite.atlas = UIUtil.CreateAtlas (texture, "ICON_ATLAS" + btnIndex, materialName);
			}
		}
		// A positive width replaces only the x scale. Otherwise the prefab's scale is kept.
		if (data.LinkImgWidth > 0.0f)
		{
			scale.x = data.LinkImgWidth;
			rbtn.transform.localScale = scale;
		}
		sprite.spriteName = materialName;

		// ボタンの位置を指定する
		float btn_x = this.m_tmp_nx - (scale.x * 0.5f) - 10f;
		float btn_y = (GameSystemBase.UIRootHeight * 0.5f) - (scale.y * 0.5f) - 10f;
		rbtn.transform.localPosition = new Vector3 (btn_x, btn_y, rbtn.transform.localPosition.z);
		this.m_tmp_nx = btn_x - (scale.x * 0.5f);

		rbtn.SetActive (true);
	}

	// Update is called once per frame
	void Update ()
	{
		//フェード操作
		if (m_touchLabel.enabled) {
			// PingPong with length m_fadeTime moves alpha from 0 up to 1.5 and back, one full
			// cycle every 3 seconds.
			alpha = Mathf.PingPong (Time.time, m_fadeTime);
            m_touchLabel.color = new Color(defColor.r, defColor.g, defColor.b, alpha);
		}

	}

	/// <summary>
	/// メニューの表示、非表示切り替え
	/// </summary>
	/// <param name="in_active">If set to <c>true</c> in_active.</param>
	public void OpenClose (bool in_active)
	{
		// Recorded for IsEnableDebugMenu.
		m_IsOpenClose = in_active;
		
		// Activates or deactivates every child recursively, which includes the buttons hidden in
		// Start.
		for (int i = 0; i < this.transform.childCount; ++i) {
			GameObject child = this.transform.GetChild (i).gameObject;
			CommonUtilBase.SetActiveRecursively (child, in_active);
		}

		if (in_active) {
			//スマイル更新
			if (m_GooglePlusButton != null) {
				m_GooglePlusButton.RefreshGooglePlusButton ();
			}
		} else {
			// メインメニュー非表示
			MenuListPlay (false, true);
		}
	}

	/// <summary>
	/// ゲーム開始処理
	/// </summary>
	public IEnumerator Delete()
	{
		// Set from the character list response. A non-zero count selects the character select
		// scene.
		byte charaCount = 0;
		yield return NetManager.inst.StartAuth ();

		// 利用停止中のアカウント
		if (NetManager.inst.banLv >= 2)
		{
			// At ban level 2 or above, a modal notice is shown instead of starting the game. The
			// inquiry button opens a web view, and the method returns after both windows close.
			WebViewShopWindow webViewWin = null;
			YesNoWindow yw = YesNoWindow.Create (delegate(bool result) {
				if (result) {
					webViewWin = WebViewShopWindow.LoginWebShop (BAN_INQUIRY_URL, -500f);
				}
			});
			yw.SetText (StringTable.GetStringTable (StringTable.TableData.SYSTEM), StringTable.GetStringTable (StringTable.TableData.BAN_MESSAGE));
			// During inspection the message is replaced with the inspection variant.
			if (NetManager.inst.isInspection) {
				yw.SetText (StringTable.GetStringTable (StringTable.TableData.SYSTEM), StringTable.GetStringTable (StringTable.TableData.BAN_MESSAGE_INSPECTION));
			}
			yw.MessageLabel.pivot = UIWidget.Pivot.TopLeft;
			TransformExtend.SetLocalPosY (yw.MessageLabel.transform, 100f);
			yw.SetModal ();
			yw.SetButtonText (StringTable.GetStringTable (StringTable.TableData.INQUIRY), StringTable.GetStringTable (StringTable.TableData.CLOSE));
			yw.gameObject.transform.localScale = new Vector3 (1.2f, 1.2f, 1.2f);

			// Waits for the dialog to close, then for the inquiry web view if one was opened.
			while (yw.gameObject.activeSelf) {
				yield return null;
			}
			if (webViewWin != null) {
				while (webViewWin.IsOpenWebView) {
					yield return null;
				}
			}
			DestroyImmediate (yw.gameObject);
			yield break;
		}

		// Buttons stay disabled from here. The method ends by destroying the title object.
		ButtonEnabledChange (false);

		if (GameSystemBase.IsEnableGooglePlus && !GooglePlayGameServicesUtil.IsSignedInGooglePlus ()) {
			//ログインしていなければGOOGLEPLUS認証処理呼び出し

			bool ignorePgsAutoLoginFlag = AvabelSetting.Instance.GetDataOnPlatform ().IgnorePGSAutoLoginOnTitle;
			bool useDialogPgsAutoLoginFlag = AvabelSetting.Instance.GetDataOnPlatform ().UseDialogPGSAutoLoginOnTitle;

			string keyName = GooglePlayGameServicesUtil.PL_PREFS_PGS_LOGIN_FLOW_PASSED;
			// True once a previous start has passed through this sign-in flow.
			bool boolFlag = (PlayerPrefs.HasKey (keyName) && PlayerPrefs.GetInt (keyName) == 1);

			// Sign-in runs when the flow was passed before or auto-login is not ignored. Because
			// the key is set to 1 afterwards whatever the answer, later starts always attempt it,
			// even when the ignore setting is on.
			if (boolFlag || ignorePgsAutoLoginFlag == false) 
            {
				bool exeLoginOk = true;
                if (useDialogPgsAutoLoginFlag)
                {
                    yield return CommonApiBase.YesNoDialogTask (delegate(bool isOk) {
                        exeLoginOk = isOk;
                    }, StringTable.GetStringTable (StringTable.TableData.GOOGLE_PLAY_LOGIN_CW_TITLE), 
                        StringTable.GetStringTable (StringTable.TableData.GOOGLE_PLAY_LOGIN_CW_TEXT), 
                        StringTable.GetStringTable (StringTable.TableData.GOOGLE_PLAY_LOGIN_OK), 
                        StringTable.GetStringTable (StringTable.TableData.GOOGLE_PLAY_LOGIN_NG), true, null);
                }

                if (exeLoginOk)
                {
                    yield return GooglePlayGameServicesUtil.LoginGooglePlusTask(); 
                }

				//以降同じキーチェックを実施しないようにする。
				PlayerPrefs.SetInt (keyName, 1);
			}
		}

		// Fades out and waits before the maintenance check and the requests.
		FadeView.inst.StartFadeOut(m_fadeTime);

		while (FadeView.inst.IsFadeout)
		{
			yield return null;
		}

		yield return CommonUtil.CheckMaintenance (this);

		// The response is kept for the character select window, and its count picks the next
		// scene.
		yield return NetManager.inst.ExchangePacket<ChrListResponsePacket> (delegate (ChrListResponsePacket obj) {
			CharacterSelectWindow.m_ChrListResPacket = obj;
			charaCount = obj.inChrNum;
		}, new ChrListRequestPacket ());

		yield return NetManager.inst.ExchangePacket<WvWGetServerInfoResponsePacket> (delegate (WvWGetServerInfoResponsePacket obj) {
			// Applies the server group number returned by the server.
			GameConstants.SetCustomWvWServerNo (obj.group_no);
		}, new WvWGetServerInfoRequestPacket ());

		NetManager.inst.EndAuth ();

		// Example: inChrNum 0 loads the character create scene, and 3 loads character select.
		if (charaCount > 0) {
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (CHARACTER_SELECT_SCENE_NAME);
		} else {
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync (CHARACTER_CREATE_SCENE_NAME);
		}

		// Runs after the new scene has loaded.
		DestroyImmediate (this.gameObject);
	}

	/// <summary>
	/// ボタン押下処理有効無効切り替え
	/// </summary>
	/// <param name="in_enabled">If set to <c>true</c> in_enabled.</param>
	public void ButtonEnabledChange( bool in_enabled )
	{
		// Only collider enabled states change. Visibility is handled by ButtonActiveChange.
		for( int i = 0; i < m_Buttons.Length; i++ )
		{
			if( m_Buttons[ i ] == null )
			{
				continue;
			}
			if( m_Buttons[ i ].GetComponent<Collider>() != null )
			{
				m_Buttons[ i ].GetComponent<Collider>().enabled = in_enabled;
			}
		}
	}

	/// <summary>
	/// ボタン表示切り替え
	/// </summary>
	/// <param name="in_active">If set to <c>true</c> in_active.</param>
	public void ButtonActiveChange( bool in_active )
	{
		for( int i = 0; i < m_Buttons.Length; i++ )
		{
			if( m_Buttons[ i ] == null )
			{
				continue;
			}
			// The sign-in entry also refreshes its button state each time it is shown or hidden.
			CommonUtilBase.SetActiveRecursively( m_Buttons[ i ], in_active );

			if (m_Buttons [i].transform.name == GOOGLE_PLUS_REFRESH_BUTTON_NAME)
            {
				//スマイル更新
				if (m_GooglePlusButton != null) 
                {
					m_GooglePlusButton.RefreshGooglePlusButton ();
				}
			}
		}
	}

	/// <summary>
	/// ボタンポジションの変更
	/// </summary>
	void ButtonPositionChange()
	{
		for (int i = 0; i < m_Buttons.Length; i++) {
			if (m_Buttons [i] == null) {
				continue;
			}

			Vector3 pos = m_Buttons [i].transform.localPosition;

			if (m_Buttons [i].name == TITLE_SHOP_MENU_NAME) {
				pos = new Vector3 (-GameSystemBase.UIRootWidth * 0.5f, pos.y, pos.z);

				for (int j = 0; j < m_Buttons [i].transform.childCount; j++) {
					Transform child = m_Buttons [i].transform.GetChild (j);
					if (child.name != TITLE_SHOP_LABEL_NAME) {
						continue;
					}
					UILabel label = child.GetComponent<UILabel> ();
					if (label != null) {
						label.text = StringTable.GetStringTable (StringTable.TableData.TITLE_SHOP_BUTTON);
					}
				}

				// The same shop-ignore rule as SettingShopButton. The entry is destroyed and
				// nulled, and continue skips the position write.
				if ((AvabelSetting.Instance.GetDataOnPlatform ().IgnoreACShop || AcShopManager.ignore_ac_shop) &&
					!IgnoreAvabelSettingIgnoreButton) {
					Destroy (m_Buttons [i]);
					m_Buttons [i] = null;
					continue;
				}
			} else if (m_Buttons [i].name == MENU_BUTTON_NAME) {
				pos = new Vector3 (-GameSystemBase.UIRootWidth * 0.5f, pos.y, pos.z);
			} else if (m_Buttons [i].name == MENU_LIST_L_NAME) {
				// 左側メニュー（画面外から差し込み）
				Vector3 hidePos = new Vector3 (-GameSystemBase.UIRootWidth * 0.5f - 280f, pos.y, pos.z);
				pos = hidePos;

				TweenPosition[] tweens = m_Buttons [i].GetComponents<TweenPosition> ();
				if (tweens != null) {
					foreach (TweenPosition tween in tweens) {
						tween.from = hidePos;
						tween.to = new Vector3 (-GameSystemBase.UIRootWidth * 0.5f + 140f, pos.y, pos.z);
					}
				}

				for (int j = 0; j < m_Buttons [i].transform.childCount; j++) {
					Transform child = m_Buttons [i].transform.GetChild (j);
					// Every child of each menu list gets click routing back to this panel.
					UiComponentControl UCC = child.gameObject.AddComponent<UiComponentControl> ();
					if (UCC != null) {
						UCC.panelControll = this;
					}
				}

				m_MenuListTweensL = m_Buttons [i].GetComponents<UITweener> ();
				// Snaps the list closed immediately with a near-zero duration.
				MenuListPlay (false, true);
			} else if (m_Buttons [i].name == MENU_LIST_R_NAME) {
				// 右側メニュー（画面外から差し込み）
				Vector3 hidePos = new Vector3 (GameSystemBase.UIRootWidth * 0.5f + 500f, pos.y, pos.z);
				pos = hidePos;

				TweenPosition[] tweens = m_Buttons [i].GetComponents<TweenPosition> ();
				if (tweens != null) {
					foreach (TweenPosition tween in tweens) {
						tween.from = hidePos;
						tween.to = new Vector3 (GameSystemBase.UIRootWidth * 0.5f - 250f, pos.y, pos.z);
					}
				}

				for (int j = 0; j < m_Buttons [i].transform.childCount; j++) {
					Transform child = m_Buttons [i].transform.GetChild (j);
					UiComponentControl UCC = child.gameObject.AddComponent<UiComponentControl> ();
					if (UCC != null) {
						UCC.panelControll = this;
					}
				}

				m_MenuListTweensR = m_Buttons [i].GetComponents<UITweener> ();
				MenuListPlay (false, true);
			}

			// Stores the computed position. Other entries keep their own y and z and only the
			// anchored ones change x.
			m_Buttons [i].transform.localPosition = pos;
		}

		Vector3 copyrightLabelPos =  CopyrightLabel.transform.localPosition;
		CopyrightLabel.transform.localPosition = new Vector3 (GameSystemBase.UIRootWidth * 0.5f - 140f, copyrightLabelPos.y, copyrightLabelPos.z);
	}

	/// <summary>
	/// OnDestory.
	/// </summary>
	void OnDestroy() 
	{
		// Clears the static instance so it does not point at a destroyed object.
		m_instance = null;
		m_GooglePlusButton = null;
		m_Buttons = null;
		mapObj = null;
		m_StartCollider = null;

		m_MenuListTweensL = null;
		m_MenuListTweensR = null;

		m_touchLabel = null;
		m_GooglePlusMenu = null;
	}

	public override void OnChildClick (GameObject component)
	{
		// Clicks run as a coroutine so dialogs and web views can be awaited.
		this.StartCoroutine(OnClickTask(component));
	}

	/// <summary>
	/// 押されたボタンの処理を行う。
	/// </summary>
	/// <param name="component">Component.</param>

	IEnumerator OnClickTask(GameObject component)
	{
		// Drops clicks while another task holds the busy flag. The flag is restored at the end of
		// the switch.
		if (!m_IsEnableBackKey) {
			yield break;
		}

		//以降ボタンタップを許さない
		m_IsEnableBackKey = false;

		// Any button other than the menu button or the close-ignore button closes the menu lists
		// first. The menu button toggles them itself in case 10.
		if (component.name != MENU_BUTTON_NAME && component.name != MENU_CLOSE_IGNORE_BUTTON_NAME) {
			MenuListPlay (false, false);
		}

		// Built once on first click and shared by all instances through the static field.
		if (TitleWindowExec.s_ButtonIdDictionary == null) {
			Dictionary<string, int> switchDic = new Dictionary<string, int> (16);
			switchDic.Add (BUTTON_NAME_WEB_PAGE_1, 0);
			switchDic.Add (BUTTON_NAME_WEB_PAGE_2, 1);
			switchDic.Add (BUTTON_NAME_WEB_PAGE_3, 2);
			switchDic.Add (BUTTON_NAME_CACHE_DELETE, 3);
			switchDic.Add (BUTTON_NAME_SUB_WINDOW, 4);
			switchDic.Add (BUTTON_NAME_SHOP, 5);
			switchDic.Add (BUTTON_NAME_PROMOTION, 6);
			switchDic.Add (BUTTON_NAME_EXTERNAL_LINK, 7);
			switchDic.Add (BUTTON_NAME_INHERITING_SMS, 8);
			switchDic.Add (BUTTON_NAME_FACEBOOK, 9);
			switchDic.Add (MENU_BUTTON_NAME, 10);
			switchDic.Add (BUTTON_NAME_SERIAL_CODE, 11);
			switchDic.Add (BUTTON_NAME_FRIEND_INVITE, 12);
			switchDic.Add (BUTTON_NAME_USER_AFFILIATE, 13);
			switchDic.Add (BUTTON_NAME_RESOURCE_DOWNLOAD, 14);
			switchDic.Add (BUTTON_NAME_GAME_START, 15);
			TitleWindowExec.s_ButtonIdDictionary = switchDic;
		}

		WebViewShopWindow webView = null;
		string buttonName = component.name;

		int keyNum = -1;
		// A name not in the dictionary becomes OTHER_LINK_BUTTON_ID. A null name keeps -1, which
		// matches no case.
		if(buttonName != null && TitleWindowExec.s_ButtonIdDictionary.TryGetValue (buttonName, out keyNum) == false)
		{
			// 登録されていないボタンは他リンクボタン
			keyNum = OTHER_LINK_BUTTON_ID;
		}

		switch(keyNum)
		{
		// Cases 0 to 2 open a web page and wait until it is closed.
		case 0:
			webView = WebViewShopWindow.LoginWebShop(WEB_PAGE_URL_1, -500f);
			while( webView.IsOpenWebView )
				yield return null;
			break;
		case 1:
			webView = WebViewShopWindow.LoginWebShop(WEB_PAGE_URL_2, -500f);
			while( webView.IsOpenWebView )
				yield return null;
			break;
		case 2:
			webView = WebViewShopWindow.LoginWebShop(WEB_PAGE_URL_3, -500f);
			while( webView.IsOpenWebView )
				yield return null;
			break;
		case 3: // キャッシュ削除
			// After confirmation, cache deletion runs and then the app quits.
			yield return CommonApiBase.YesNoDialogTask (delegate(bool _yes) {
				if (_yes) {
					StartCoroutine (CommonUtil.AppQuitAfterCacheDelete ());
				}
			}, string.Empty,
				StringTable.GetStringTable (StringTable.TableData.CONFIRM_CACHE_DELETE),
				StringTable.GetStringTable (StringTable.TableData.YES),
				StringTable.GetStringTable (StringTable.TableData.NO),
				true, null, null, null, true, true);
			break;
		case 4: // サブウィンドウ
			{
				// Hides the title and waits until the sub window object is destroyed.
				OpenClose (false);
				GameObject subWindow = Instantiate (Resources.Load<GameObject> (SUB_WINDOW_RESOURCE_PATH));
				while (subWindow != null)
					yield return null;
			}
			break;
		case 5: // ショップ
			// The shop opens only for accounts below ban level 2 and when the shop is allowed,
			// using the same rule as SettingShopButton.
			if (NetManager.inst.banLv < 2) {
				if ((!AvabelSetting.Instance.GetDataOnPlatform ().IgnoreACShop && !AcShopManager.ignore_ac_shop) ||
					IgnoreAvabelSettingIgnoreButton) {
					yield return ClickShopButton ();
				}
			}
			break;
		case 6: // プロモーション
			CommonUtilBase.SpawnBrowser (AvabelSetting.Instance.PromotionUrlOnPlatform, false);
			break;
		case 7: // 外部リンク
			CommonUtilBase.SpawnBrowser (EXTERNAL_LINK_URL, false);
			break;
		case 8: // SMS引き継ぎ
			{
				bool isChange = false;
				// If the transfer changed the account, the paid shop cache is cleared and a
				// close-application dialog is shown.
				yield return InheritingManager.ExecuteSms (delegate(bool change) {
					isChange = change;
				});
				if (isChange) {
					PaidShop.PaidShopUtil.DeleteCache ();
					yield return Avabel.DialogUtil.ApplicationCloseDialog ();
				}
			}
			break;
		case 9: // フェイスブック
			yield return CommonUtil.FacebookTask ();
			break;
		case 10: // メニュー
			MenuListToggle();
			break;
		case 11: // シリアルコード入力
			yield return CommonUtil.SerialCodeInputTask();
			break;
		case 12: // フレンド招待
			yield return CommonUtil.FriendInviteTask ();
			break;
		case 13:
			yield return CommonUtil.UserAffiliateTask();
			break;
		case 14: // リソースダウンロード
			{
				ResourceDownload resourceDownload = ResourceDownload.Create ();
				// Waits until the download window object has been destroyed.
				while (resourceDownload != null)
					yield return null;
			}
			break;
		case 15: // ゲーム開始
			// Starts the game. Delete ends by loading another scene and destroying this object.
			yield return Delete ();
			break;
		case OTHER_LINK_BUTTON_ID: // 他リンク
			{
				// The button's index in m_OtherLinkButtons selects the entry in the platform link
				// list. An index outside the list opens nothing.
				int linkIndex = m_OtherLinkButtons.FindIndex (button => button == component);
				LinkIconData[] linkIconList = AvabelSetting.Instance.GetDataOnPlatform ().OtherLinkIconList;
				if (linkIndex >= 0 && linkIndex < linkIconList.Length) {
					CommonUtilBase.SpawnBrowser (linkIconList [linkIndex].LinkUrl, false);
				}
			}
			break;
		}
		// 処理が 終了したら、再度有効化する

		m_IsEnableBackKey = true;
	}

	/// <summary>
	/// バックキー処理
	/// </summary>
	public override void OnBackKey()
	{
		// The back key first closes open menu lists. Otherwise it offers to quit the app, except
		// on iPhone.
		if (m_IsEnableBackKey) {
			if (m_MenuListPlayFlag == true) {
				MenuListPlay (false, false);
			} else if (Application.platform != RuntimePlatform.IPhonePlayer) {
				StartCoroutine (OnBackKeyTask_GameEnd ());
			}
		}
	}

	IEnumerator OnBackKeyTask_GameEnd()
	{
		// Buttons are disabled while the quit dialog is open and re-enabled if the player stays.
		ButtonEnabledChange (false);

		bool yes_noFlag = false;
		yield return GuildManager.CreateYesNoWindowTask (delegate(bool flag) {
			yes_noFlag = flag;
		}, StringTable.GetStringTable (StringTable.TableData.APPLICATION_END_TITLE),
			StringTable.GetStringTable (StringTable.TableData.APPLICATION_END_MESSAGE));

		if (yes_noFlag) {
			Application.Quit ();
		}

		ButtonEnabledChange (true);
    }

	/// <summary>
	/// 左側メニューリストの表示非表示を切り替える
	/// </summary>
	private void MenuListToggle()
	{
		// Opens the lists when they are closed and closes them when they are open, with animation.
		MenuListPlay(!this.m_MenuListPlayFlag, false);
	}

	/// <summary>
	/// メニューリストの表示非表示を切り替える
	/// </summary>
	private void MenuListPlay(bool _enable, bool _ignoreAnm)
	{
		// Stored before the tweens start, because OnBackKey and MenuListToggle read this flag.
		this.m_MenuListPlayFlag = _enable;

		float animTime = m_MenuListTweenDuration;

		if (_ignoreAnm) {
			// A near-zero duration makes the tween finish almost at once, so hidden lists appear
			// already in place.
			animTime = 0.0001f;
		}

		ChangeEnableMenuList (this.m_MenuListTweensL, animTime, _enable);
		ChangeEnableMenuList (this.m_MenuListTweensR, animTime, _enable);

		// Opening gives focus to the combined menu-list group, and closing removes it.
		if (_enable) {
			UIFocusManager.RequestFocus (this.titleMenuListFocusableComponent);
		} else {
			UIFocusManager.RemoveFocus (this.titleMenuListFocusableComponent);
		}
	}

	private void ChangeEnableMenuList(UITweener[] menuTweenList, float animTime, bool enable)
	{
		// Null until ButtonPositionChange finds the matching menu list.
		if (menuTweenList == null) {
			return;
		}
		UITweener tween;
		// tweenのduration変更してからじゃないと負数になる
		for( int i = 0; i < menuTweenList.Length; i++ )
		{
			tween = menuTweenList[ i ];

			if( tween != null )
			{
				tween.duration = animTime;
				tween.Play(enable);
			}
		}
	}

	/// <summary>
	/// ショップボタンクリック
	/// </summary>
	private IEnumerator ClickShopButton()
	{
		// Hides the title while the shop is open and reopens it once the shop object is destroyed.
		OpenClose (false);

		// ハローヴォーグショップ表示
		GameObject commonShopObj = AcShopManager.Create (delegate(GameConstants.WindowResult res) {
			}, AcShopTopWindow.AcShopCategory.SALE_ID, null).gameObject;

		// Blocks clicks and the back key for as long as the shop is open.
		m_IsEnableBackKey = false;

		while (commonShopObj) {
			yield return null;
		}

		m_IsEnableBackKey = true;
		OpenClose (true);
	}

	/// <summary>
	/// スキップ実行処理
	/// </summary>
	IEnumerator SkipExec()
	{
		// Blocks input until the information check and OpenClose have finished.
		m_IsEnableBackKey = false;
		WebViewShopWindow webView = null;

		// 最新情報の日付取得待ち
		while (!this.isDoneGetLatestInfoDate) {
			yield return null;
		}

		bool isNewInformation;
		// Decision table: no fetched date means not new. A saved date that differs means new, so
		// saved "A" and fetched "B" shows the page. No saved date also means new.
		if (this.latestInformationDate == null) {
			isNewInformation = false;
		} else if (PlayerPrefs.HasKey (TitleWindowExec.latestInfoDatePlayerPrefsKeyName)) {
			string savedDate = PlayerPrefs.GetString (TitleWindowExec.latestInfoDatePlayerPrefsKeyName);
			isNewInformation = savedDate != this.latestInformationDate;
		} else {
			isNewInformation = true;
		}

		// 未読の最新情報があれば表示
		if (isNewInformation) {
			// The date is saved before showing, so the same information opens only once.
			PlayerPrefs.SetString (TitleWindowExec.latestInfoDatePlayerPrefsKeyName, this.latestInformationDate);

			webView = WebViewShopWindow.LoginWebShop (LATEST_INFORMATION_URL, -500f);
			while (webView.IsOpenWebView) {
				yield return null;
			}
		}

		// Opens the title contents and frees input only after any information page has closed.
		OpenClose (true);
		m_IsEnableBackKey = true;
	}

	/// <summary>
	/// フォーカスの設定
	/// </summary>
	private void SetFocus()
	{
		// メインメニューのフォーカスコンポーネント
		this.m_MainMenuFocusCom = UIFocusableComponent.CreateAndSetFocus (
			new List<GameObject> (this.GetMainFocusObjList ()).ToArray (),
			UIFocusableComponent.OperationMode.RT,
			this.gameObject
		);
	}

	/// <summary>
	/// メインメニューのフォーカスオブジェクトを取得する
	/// </summary>
	/// <returns>The main focus object list.</returns>
	private List<GameObject> GetMainFocusObjList()
	{
		// Focus order: sign-in menu children left to right, shop menu, start tap area, other-link
		// buttons left to right, and the menu label's parent.
		List<GameObject> list = new List<GameObject> ();
		// UI_AccessGoogleplusのフォーカスオブジェクト
		if (this.m_GooglePlusMenu != null) {
			List<GameObject> tmpList = new List<GameObject> ();
			for (int i = 0; i < this.m_GooglePlusMenu.transform.childCount; i++) {
				Transform tfOfGooglePlusMenu = this.m_GooglePlusMenu.transform.GetChild (i);
				tmpList.Add (tfOfGooglePlusMenu.gameObject);
			}
			// 並べ替え（X昇順）
			tmpList.Sort (delegate(GameObject a, GameObject b) {
				// The x difference is cast to int, so children less than one unit apart compare as
				// equal. For example, 10.5 and 10.2 give 0.
				return (int)(a.transform.localPosition.x - b.transform.localPosition.x);
			});
			list.AddRange (tmpList);
		}

		{
			Transform tf = this.transform.Find (TITLE_SHOP_MENU_NAME);
			if (tf != null) {
				list.Add (tf.gameObject);
			}
		}

		if (this.m_StartCollider != null) {
			list.Add (this.m_StartCollider.gameObject);
		}

		// 右下のメニューのフォーカスオブジェクトのリスト
		if (this.m_OtherLinkButtons != null) {
			List<GameObject> tmpList = new List<GameObject> ();
			tmpList.AddRange (this.m_OtherLinkButtons);
			// 並べ替え（X昇順）
			tmpList.Sort (delegate(GameObject a, GameObject b) {
				return (int)(a.transform.localPosition.x - b.transform.localPosition.x);
			});
			list.AddRange (tmpList);
		}
		if (this.MenuLabel != null) {
			// The label's parent object is the focus target, not the label itself.
			list.Add(this.MenuLabel.transform.parent.gameObject);
		}
		return list;
	}

}
