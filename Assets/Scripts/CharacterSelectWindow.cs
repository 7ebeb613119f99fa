/*
 * Runs the character select screen: it authenticates, requests the character list, collects one
 * avatar packet per character, builds a scroll bar per slot and shows the selected character's
 * model, or returns to the title scene if the list or the avatars do not arrive. The received list
 * is held in the instance field m_ChrResPacket and in the static m_ChrListResPacket at once, and
 * m_NowSelectNo indexes that list, m_PlayerInfo and m_BarList in the same order. Clicks are routed
 * by object name to coroutines for login, delete, rename, WvW entry, returning to the title,
 * character creation or buying more slots. Most of these bracket their dialogs and server calls
 * with ButtonOff and ButtonOn so input stays blocked meanwhile. SetMane must run before Start,
 * because labels and dialogs read their text from the manager's m_TextDict.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Avabel.Context.PlayerPrefsService;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class CharacterSelectWindow : UiPanelControl
{
	// ～～～～～～～～～～～～～～～～～～～～～～
	/*好感度システム変更*/
	//受信したキャラクターリスト
	public static ChrListResponsePacket m_ChrListResPacket = null;


	// ～～～～～～～～～～～～～～～～～～～～～～


	[SerializeField]
	private GameObject m_DeleteButton;

	[SerializeField]
	private GameObject m_LoginButton;

	[SerializeField]
	private GameObject m_DeleteBack;

	[SerializeField]
	private GameObject m_LoginBack;

	[SerializeField]
	private GameObject m_TitleButton;

	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel;

	[SerializeField]
	private UILabel m_CharaSelTitleLabel;

	[SerializeField]
	private UILabel m_TitleButtonLabel;

	[SerializeField]
	private UILabel m_LoginButtonLabel;

	[SerializeField]
	private UILabel m_DeleteButtonLabel;

	//WvW開始ボタン
	[SerializeField]
	UILabel m_WvWLoginButtonLabel;



	private const int CHAR_LIMIT		= 2;		//利用可能最大キャラクター数

	/// <summary>
	/// The "nothing selected" value of m_NowSelectNo; CreateBar leaves it in place when the list
	/// has no characters, and ClickLogin, ClickDelete and ButtonOn check for it before acting on a
	/// selection.
	/// </summary>
	private const int NON_CHAR_SELECT	= 255;		//キャラクターが未選択の番号

	/// <summary>
	/// Set through SetMane; it supplies m_TextDict for labels and dialog texts, and CloseAll, which
	/// runs before every scene change here and after a completed login.
	/// </summary>
	private CharacterSelectWindowManager m_Mane;
	/// <summary>
	/// Replaced by the list handed back from ScrollBarPanel.CreateAndSetBar in CreateBar; entry i
	/// is the bar whose BarNo is i.
	/// </summary>
	private List<CharacterSelectBar> m_BarList;
	/// <summary>
	/// One entry per received character, in the order of the packet's inCharaInfo, so m_NowSelectNo
	/// addresses the same character here and in the packet.
	/// </summary>
	private LoginCharaInfo[] m_PlayerInfo;

	private int[] m_playerReeincarnationNumArray;										//プレイヤー名前横に転生回数表示用配列

	/// <summary>
	/// Upper bound on the bar count, including the slot-extension bar; Awake replaces the default
	/// of 6 from const data when an entry exists.
	/// </summary>
	private byte m_ChrFrameMaxCnt = 6;	//キャラフレーム最大数

	/// <summary>
	/// Refers to the same packet object as the static m_ChrListResPacket, because CreateBar assigns
	/// both in one statement, so a change to an entry through either is seen by both.
	/// </summary>
	private ChrListResponsePacket m_ChrResPacket;
	private GameObject m_PlayerModel;
	private GameObject m_CharacterShowSet;
	private GameObject m_NowLoadingLabel;

	/// <summary>
	/// Read by Update; cleared while a button is held, while dialogs are open and while the name
	/// input is focused.
	/// </summary>
	private bool m_isRotateModel;
	private bool m_isThumbPush;
	private bool m_isOtherWindow;
	private bool m_isBackKey;

	/// <summary>
	/// Index of the selected character, or NON_CHAR_SELECT.
	/// </summary>
	private int m_NowSelectNo;

	[SerializeField]
	GameObject m_RenameButton;

	[SerializeField]
	UILabel m_RenameButtonLabel;

	[SerializeField]
	UIInput m_NameInput;

	[SerializeField]
	GameObject m_InputMessageLabel;

	/// <summary>
	/// Set only by OnNameInputSubmit when the checked text is non-empty, and reset to null by
	/// ClearRenameInput; ClickRename does nothing while it is empty.
	/// </summary>
	private string renameInputName;

	[SerializeField]
	GameObject m_BanDispObject;
	[SerializeField]
	UILabel m_BanInfoLabel;
	private UIFocusableComponent m_FocusCom;

	private List<UIFocusableItemLinkElem> m_FocusLinkList;

	//キャラ削除カウント
	private int m_chrDeleteCount = 0;
	//キャラ削除リミット
	private int m_deleteLimit = 0;
	//タッチマネージャー
	private TouchManager m_touchMane;
	/// <summary>
	/// クリックされたオブジェクト名と処理番号の対応表
	/// </summary>
	static Dictionary<string, int> soundDataDic;

	/// <summary>
	/// キャラクターリスト内のキャラクター名を更新する
	/// </summary>
	public static void UpdateCharacterName(int playerNo, string name)
	{
		// Matches by character number, not by position; an unknown number leaves the list
		// unchanged. The static list must already have been received by CreateBar, since it is
		// read without a null check.
		int index = Array.FindIndex(m_ChrListResPacket.inCharaInfo, item => item.inCharaNo == playerNo);
		if (index < 0)
			return;

		// Indexing the array writes into the stored entry, so later lookups through FindCharacter
		// see the new name.
		m_ChrListResPacket.inCharaInfo[index].inCharaName = name;
	}

	/// <summary>
	/// キャラクターリストからキャラクター情報を探す
	/// </summary>
	public static ChrListResponsePacket.LoginCharacterInfo FindCharacter(int playerNo)
	{
		// Returns the first entry whose inCharaNo matches; when none does, Array.Find gives the
		// default value of the element type.
		return Array.Find(m_ChrListResPacket.inCharaInfo, item => item.inCharaNo == playerNo);
	}

	/// <summary>
	/// Puts the screen into a locked state before any list is loaded: delete and login colliders
	/// off, rename and name input hidden, WvW button hidden and both button backgrounds at half
	/// alpha. CreateBar restores full alpha and the colliders once bars exist.
	/// </summary>
	protected override void Awake()
	{

		base.Awake();

		m_DeleteButton.GetComponent<BoxCollider>().enabled = false;
		m_WvWLoginButtonLabel.transform.parent.gameObject.SetActive(false);

		//LoginButtonの子供のlabelが有効ではない状態で隠したらエラーになったので、ここで非表示
		CommonUtilBase.SetActiveRecursively(m_RenameButton, false);
		m_LoginButton.GetComponent<BoxCollider>().enabled = false;

		//名前入力欄は非表示
		CommonUtilBase.SetActiveRecursively(m_NameInput.gameObject, false);
		CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, false);

		m_BarList = new List<CharacterSelectBar>();
		var wkSelectBackColor = m_DeleteBack.GetComponent<UISlicedSprite>().color;
		m_DeleteBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 0.5f);


		wkSelectBackColor = m_LoginBack.GetComponent<UISlicedSprite>().color;
		m_LoginBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 0.5f);

		// The model display set is instantiated as its own object, not under this window, and is
		// removed through DeleteCharacterObj.
		m_CharacterShowSet =
			Instantiate(Resources.Load(GameConstants.HIERARCHY_OBJ_PATH + "CharacterUI/CharPosForCharacterWindow")) as
				GameObject;
		m_PlayerModel = m_CharacterShowSet.transform.Find("view_model").gameObject;
		m_isRotateModel = true;
		m_NowLoadingLabel = transform.Find("NowLoadingLabel").gameObject;
		UILabel label = m_NowLoadingLabel.GetComponent<UILabel>();

		label.text = StringTable.GetStringTable(StringTable.TableData.LOADING);

		//ロードしただけだと日本語化が効かないので、無理やり読みこむことで日本語化情報を呼び込む。
		string path = "Prefab/Map/CommonObject/LockonTarget";

		//初回ロード時に日本語化情報を登録するために使用するダミーゲームオブジェクト。
		//必要なパスに必要な日本語化情報が存在すればどれでもOK
		GameObject dummy = CommonApiBase.CreateUi(path, PrefabType.GameUi, true);
		// The dummy exists only for its side effect on the localization data and is destroyed in
		// the same frame.
		DestroyImmediate(dummy);

		ConstElement constElement;

		constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHARACTER_FRAME_MAX_COUNT);
		if (constElement != null)
		{
			// byte.Parse throws if the configured value is not a whole number from 0 to 255;
			// without the const entry the default of 6 stays.
			m_ChrFrameMaxCnt = byte.Parse(constElement.value[0]);
		}

		//キャラ削除リミット数の決定
		constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.CHARACTER_DELETE_LIMIT);
		if (constElement != null)
		{
			// TryParse leaves the limit at 0 when the text does not parse, which switches off both
			// the daily count fetch in CreateBar and the count window in PlayerDeleteTask.
			int.TryParse(constElement.value[0], out m_deleteLimit);
		}

		// m_BarList is still empty here, so the first focus list holds only the title, delete,
		// login and WvW buttons; Start and CreateBar later pass a list that includes the bars.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE_SELECT, this.gameObject);

		m_FocusCom.onSubmitKeyAction = (GameObject focusedObject) =>
		{
			if (focusedObject != null)
			{
				// Submitting on the object named by UI_OBJ_ACTIVE_NAME moves focus to the login
				// button instead of acting on that object.
				if (focusedObject.name == GameConstants.UI_OBJ_ACTIVE_NAME)
				{
					m_FocusCom.SelectObject(m_LoginButton, false);
				}
			}
		};

		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(m_TitleButton, false);
		};

		// Kept inactive so pad input does nothing until Start has built the bars and their links.
		m_FocusCom.gameObject.SetActive(false);
		m_FocusLinkList = new List<UIFocusableItemLinkElem>();

		//BAN情報は非表示
		m_BanDispObject.SetActive(false);
		m_BanInfoLabel.text = string.Empty;

		m_isBackKey = true;
		m_isOtherWindow = false;

		m_touchMane = CommonUtilBase.FindUnityComponent<TouchManager>();
	}

	/// <summary>
	/// The order decides the focus list: bars first, then title, delete, login and the WvW button,
	/// which is the parent of its label. The loop adds the delete button exactly once.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		var commonList = new List<GameObject>();
		foreach (var barObj in m_BarList)
		{
			commonList.Add(barObj.gameObject);
		}

		commonList.Add(m_TitleButton);

		for (var i = 0; i < 1; i++)
		{
			commonList.Add(m_DeleteButton);
		}
		commonList.Add(m_LoginButton);
		commonList.Add(m_WvWLoginButtonLabel.transform.parent.gameObject);

		return commonList;
	}

	/// <summary>
	/// Scales the name input down when its right edge would cross the right side of the UI root.
	/// Example: root width 1000, input x 300, background width 500: the edge at 550 exceeds 495, so
	/// scale = (500 - 300 - 10) / 250 = 0.76, and the hint label gets the same factor.
	/// </summary>
	private IEnumerator Start()
	{
		//名前入力欄が画面からはみ出す場合は縮小する
		const float margin = 10f;
		Transform inputBack = m_NameInput.transform.Find(GameConstants.NAME_INPUT_BACKGROUND);
		if (GameSystemBase.UIRootWidth / 2f - margin / 2f < m_NameInput.transform.localPosition.x + inputBack.localScale.x / 2f)
		{
			float scale = (GameSystemBase.UIRootWidth / 2f - m_NameInput.transform.localPosition.x - margin) / (inputBack.localScale.x / 2f);
			m_NameInput.transform.localScale = m_NameInput.transform.localScale * scale;
			m_InputMessageLabel.transform.localScale = m_InputMessageLabel.transform.localScale * scale;
		}

		SetLabelText();

		//本体サーバーに接続していなければ切り替える
		if (NetManager.originServerGroupNo != ServerInfo.currentServerInfo.worldNo)
		{
			// Waits for the server info rewrite to finish before CreateBar starts authenticating.
			yield return ChannelSelectWindow.OverWriteCurrentServerInfo(NetManager.originServerGroupNo);
		}

		m_NowLoadingLabel.SetActive(false);

		//認証、charalist取得
		yield return CreateBar();

		// The fade-in starts only after CreateBar has built the bars and started loading the
		// avatar.
		FadeView.inst.StartFadeIn(1.5f);

		while (FadeView.inst.IsFadeout)
		{
			yield return null;
		}

		//初回のみお知らせを表示
		if (PlayerPrefs.GetInt(GameConstants.CHARACTER_SELECT_NOTICE_KEY) == 0)
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so the notice shows on the first
			// visit; the key is set to 1 before the code waits for the window to close.
			ButtonOff();

			GameObject noticeWindowObj = CommonApiBase.CreateUi(GameConstants.UI_WINDOW_PATH, GameConstants.KEY_OK_WINDOW);
			OKWindow okWindow = noticeWindowObj.AddComponent<OKWindow>();
			okWindow.SetText(m_Mane.m_TextDict[0], m_Mane.m_TextDict[1]);
			okWindow.SetButtonText(m_Mane.m_TextDict[19]);
			PlayerPrefs.SetInt(GameConstants.CHARACTER_SELECT_NOTICE_KEY, 1);

			while (noticeWindowObj.activeSelf)
			{
				yield return null;
			}

			DestroyImmediate(noticeWindowObj);
			ButtonOn();
		}

		// Links and parts are set only after the notice closes; the focus component then becomes
		// active and the bar chosen in CreateBar receives focus.
		SetFocusLink();

		m_FocusCom.gameObject.SetActive(true);
		m_FocusCom.SetParts(GetFocusObjList(), true);

		// With no characters, CreateBar leaves NON_CHAR_SELECT and no bar gets focus.
		if (m_NowSelectNo != NON_CHAR_SELECT)
		{
			m_FocusCom.SelectObject(m_BarList[m_NowSelectNo].gameObject, true);
		}
	}

	/// <summary>
	/// ラベルテキストを差し替える
	/// Replace label text with translated text
	/// </summary>
	private void SetLabelText()
	{
		// Reads m_Mane.m_TextDict, so SetMane must have run before Start calls this.
		m_LoginButtonLabel.text = m_Mane.m_TextDict[16];
		m_CharaSelTitleLabel.text = m_Mane.m_TextDict[3];
		m_DeleteButtonLabel.text = m_Mane.m_TextDict[4];
		m_TitleButtonLabel.text = m_Mane.m_TextDict[13];
		m_RenameButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.RENAME_SHORT);//キャラクター名変更ボタンの文字列
		m_InputMessageLabel.GetComponent<UILabel>().text = StringTable.GetStringTable(StringTable.TableData.INPUT_CHARACTER_NAME);//名前変更入力メッセージの文字列
		//WvWスタートボタン
		m_WvWLoginButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.DEBUG_ENTER_WVW_SERVER);
	}

	// シーン表示時のキャラクターを大きくする動き
	private IEnumerator ScaleUp()
	{
		// Grows the window from 0 to full size at 3 units per second, about a third of a second.
		// The last step can overshoot 1.0, so the final line sets exactly 1. With 16 ms frames the
		// scale rises about 0.048 per step and reaches 1 after about 21 steps.
		const float maxScale = 1.0f;
		float pluScale = 0;

		while (pluScale < maxScale)
		{
			yield return new WaitForSeconds(0.001f);

			pluScale = pluScale + Time.deltaTime * 3;
			this.gameObject.transform.localScale = new Vector3(pluScale, pluScale, pluScale);
		}

		this.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	//キャラクターのモデルの回転の処理
	private void Update()
	{
		//キャラクターのモデルの回転の処理
		if (m_isRotateModel)
		{
			//プレイヤー回転方向の記録
			int playerRotateState = 0;

			//モデルが手動で回転しているときは自動回転しない。
			float mouseRotateY = 0;

			// L and K turn the model at 180 degrees per second and take priority. Otherwise a
			// mouse drag turns it by 360 * deltaX / screen width degrees, so a drag across the
			// full width is one turn (480 px on a 1920 px screen gives 90 degrees), and the right
			// stick adds 180 degrees per second on top in the same frame.
			if (Input.GetKey(KeyCode.L))
			{
				m_PlayerModel.transform.Rotate(Vector3.up, -180 * Time.deltaTime);
				playerRotateState = -1;
			}
			else if (Input.GetKey(KeyCode.K))
			{
				m_PlayerModel.transform.Rotate(Vector3.up, 180 * Time.deltaTime);
				playerRotateState = 1;
			}
			else
			{
				mouseRotateY = 360 * m_touchMane.deltaMousePos.x / (Screen.width);
				m_PlayerModel.transform.Rotate(Vector3.up, -mouseRotateY);

				//右スティックを左に倒した場合
				if (PadController.inst.isDown(ControllerAnalogSticks.RIGHT_STICK_LEFT))
				{
					m_PlayerModel.transform.Rotate(Vector3.up, -180 * Time.deltaTime);
					playerRotateState = -1;
				}

				//右スティックを右に倒した場合
				if (PadController.inst.isDown(ControllerAnalogSticks.RIGHT_STICK_RIGHT))
				{
					m_PlayerModel.transform.Rotate(Vector3.up, 180 * Time.deltaTime);
					playerRotateState = 1;
				}
			}
		}
	}

	// キャラクター名の横に生成するバーの生成処理

	private IEnumerator CreateBar()
	{
		//ネットワークマネージャーの生成を待つ
		while (NetManager.inst == null)
		{
			// Rebuilds the whole list at start, after a delete and after a slot purchase. It waits
			// for NetManager, clears the old bars, locks delete and login, hides the model and
			// then authenticates.
			yield return null;
		}

		NetManager netMane = NetManager.inst;

		byte barCount = 0;
		int charaNo = 0;
		PacketRecieveHandler recieveHandler = null;
		bool isRecieve = false;
		int chrNum = -1;
		ChrListResponsePacket chrListPacket = null;

		m_ScrollBarPanel.AllBarDestroy();
		m_BarList.Clear();

		m_DeleteButton.GetComponent<BoxCollider>().enabled = false;
		m_LoginButton.GetComponent<BoxCollider>().enabled = false;
		m_WvWLoginButtonLabel.transform.parent.gameObject.SetActive(false);

		var wkSelectBackColor = m_LoginBack.GetComponent<UISlicedSprite>().color;
		m_LoginBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 0.5f);

		wkSelectBackColor = m_DeleteBack.GetComponent<UISlicedSprite>().color;
		m_DeleteBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 0.5f);

		CommonUtilBase.SetActiveRecursively(m_PlayerModel, false);

		yield return netMane.StartAuth();

		var chrAvatar2Packets = new List<ChrAvatar2ResponsePacket>();

		// Subscribed before the list request is sent so that avatar packets arriving with or right
		// after the list are collected; the order of arrival decides which character each packet
		// is paired with.
		recieveHandler = (packetType, packet) =>
			{
				if (packetType == PacketType.CHR_AVATAR2_RESPONSE)
				{
					chrAvatar2Packets.Add((ChrAvatar2ResponsePacket)packet);
				}
			};

		netMane.packetRecieveEvent += recieveHandler;

		// One response fills the local, instance and static references together, so FindCharacter
		// and UpdateCharacterName work on the same list this screen shows.
		yield return NetManager.inst.ExchangePacket<ChrListResponsePacket>((res) =>
			{
				chrListPacket = this.m_ChrResPacket = m_ChrListResPacket = res;
			}, (RequestPacket) new ChrListRequestPacket(), 15f, 3);

		//本日のキャラ削除数を取得
		if (m_deleteLimit > 0)
		{
			// Fetched only when a daily limit is configured; PlayerDeleteTask reads the value.
			yield return CommonApi.AccountCharacterTodayDeleteCount(res => m_chrDeleteCount = res);
		}

		isRecieve = false;
		chrNum = -1;

		if (chrListPacket != null)
		{
			chrNum = chrListPacket.inChrNum;
			m_PlayerInfo = new LoginCharaInfo[chrNum];
			this.m_playerReeincarnationNumArray = new int[chrNum];

			//アバター情報がキャラクター数分届くまで待つ
			float timeLimit = Time.time + 15f;
			// Waits at most 15 seconds of game time for at least one avatar packet per character.
			// With zero characters the count check passes on the first frame.
			while (Time.time <= timeLimit)
			{
				yield return null;

				if (chrAvatar2Packets.Count >= chrNum)
				{
					isRecieve = true;
					break;
				}
			}
		}

		// The handler is removed and the auth session ended on both the success and the failure
		// path.
		netMane.packetRecieveEvent -= recieveHandler;
		netMane.EndAuth();

		//受信に失敗した場合はタイトルへ戻る
		if (chrListPacket == null || !isRecieve)
		{
			// A missing list, or too few avatars before the time limit, both lead here; the
			// coroutine ends after the title scene loads, so nothing below runs.
			yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
			// The select screen's objects go before the next scene (CharacterSelectWindowManager.CloseAll).
			m_Mane.CloseAll();
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameConstants.TITLE_SCENE_NAME);
			yield break;
		}

		for (int idx = 0; idx < chrNum; idx++)
		{
			m_PlayerInfo[idx].info.PlayerNo = chrListPacket.inCharaInfo[idx].inCharaNo;
			m_PlayerInfo[idx].info.Lv = chrListPacket.inCharaInfo[idx].inLv;
			// A null field number becomes map 0.
			m_PlayerInfo[idx].info.mapNo = chrListPacket.inCharaInfo[idx].inFieldNo ?? 0;
			m_PlayerInfo[idx].info.JobNo = chrListPacket.inCharaInfo[idx].inJobNo;
			m_PlayerInfo[idx].info.CountryNumber = chrListPacket.inCharaInfo[idx].inCountryNo;
			m_playerReeincarnationNumArray[idx] = chrListPacket.inCharaInfo[idx].reincarnationCount;
		}

		for (int idx = 0; idx < chrNum; idx++)
		{
			// Pairs the i-th avatar packet received with the i-th list entry; packets beyond
			// chrNum are ignored.
			m_PlayerInfo[idx].info.SetInfo(chrAvatar2Packets[idx]);
		}

		//最後にログインしたキャラクター番号と作成可能数
		charaNo = chrListPacket.inLastLoginCharacterNo;
		// Example: inChrMax 3, frame maximum 6, AC shop allowed, two characters: four bars, where
		// 0 and 1 are characters, 2 is new-create and 3 is extension.
		barCount = chrListPacket.inChrMax;

		//キャラ枠拡張用のバーを追加する
		if (barCount < m_ChrFrameMaxCnt
			&& !AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop
			&& !AcShopManager.ignore_ac_shop)
		{
			// The extension bar is added only while the slot limit is below the frame maximum and
			// the AC shop is enabled on this platform.
			barCount++;
		}

		//スクロールバー作成メソッドをコールバックとして投げ、 それによって作られたスクロールバーを受け取って格納する。
		m_ScrollBarPanel.CreateAndSetBar<CharacterSelectBar>((bar, idx) =>
		{
			if (bar == null)
				return;

			// BarNo is the index into m_BarList and, for character bars, into m_PlayerInfo;
			// ClickCharacterBar relies on both.
			bar.BarNo = idx;

			// ～～～～～～～～～～～～～～～～～～～～～～
			if (idx >= chrListPacket.inChrMax)
			{
				// Bars at or past the frame maximum are left with only their BarNo set.
				if (idx >= m_ChrFrameMaxCnt)
					return;

				//キャラの枠を増やすボタン
				bar.InfoInputLabel = StringTable.GetStringTable(StringTable.TableData.CHARASEL_BAND_EXPAND);
				bar.NotPlayerInfo();
				bar.BarType = ChrSelectBarType.Extension;
				bar.SetCharaExtentionBar();
			}
			else if (idx >= m_PlayerInfo.Length)
			{
				//キャラを新規作成するボタン
				bar.NotPlayerInfo();
				bar.InfoInputLabel = m_Mane.m_TextDict[2];
				bar.BarType = ChrSelectBarType.NewCreate;
			}
			else
			{
				// The same label format is rebuilt in ClickRename after a successful rename.
				bar.PlayerNo = m_PlayerInfo[idx].info.PlayerNo;
				bar.SetReincarnationNum(m_playerReeincarnationNumArray[idx]);	//プレイヤー名前横に転生回数のセット

				//キャラクターの情報を入力するボタン
				var sex = string.Format(GameConstants.FORMAT_AT_CHARASELECT, bar.PlayerNo);
				var jobClass = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(m_PlayerInfo[idx].info.JobNo);

				bar.NameLabel = m_PlayerInfo[idx].info.CharaName;
				bar.InfoInputLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.CHARASEL_BAND_LEVEL) + GameConstants.FORMAT_AT_LV_PLACE,
					sex, m_PlayerInfo[idx].info.Lv, jobClass);
				bar.BarType = ChrSelectBarType.Character;
			}
			// ～～～～～～～～～～～～～～～～～～～～～～
		},
		bars => m_BarList = bars, barCount, COMMON_BUNDLE, this);

		//選択しているキャラ番号セット
		m_NowSelectNo = NON_CHAR_SELECT;
		// Selects the bar of the last logged-in character, or the first character if none matches;
		// with no characters the selection stays NON_CHAR_SELECT.
		if (m_PlayerInfo.Length != 0)
		{
			for (int idx = 0; idx < m_PlayerInfo.Length; idx++)
			{
				//最後にログインしたキャラ番号と一致したら
				if (charaNo == m_PlayerInfo[idx].info.PlayerNo)
				{
					//番号を格納して抜ける
					m_NowSelectNo = idx;
					((m_BarList[idx]).GetComponent<CharacterSelectBar>()).Select();
					break;
				}
			}

			//見つからなければ先頭を選択
			if (m_NowSelectNo == NON_CHAR_SELECT)
			{
				m_NowSelectNo = 0;
				((m_BarList[m_NowSelectNo]).GetComponent<CharacterSelectBar>()).Select();
			}
		}

		//生成が完了した時にボタンを使用可能にする。
		m_DeleteButton.GetComponent<BoxCollider>().enabled = true;

		wkSelectBackColor = m_DeleteBack.GetComponent<UISlicedSprite>().color;
		m_DeleteBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 1.0f);

		wkSelectBackColor = m_LoginBack.GetComponent<UISlicedSprite>().color;
		m_LoginBack.GetComponent<UISlicedSprite>().color = new Color(wkSelectBackColor.r, wkSelectBackColor.g,
			wkSelectBackColor.b, 1.0f);

		PlayerPrefs.SetInt(GameConstants.CHARACTER_SELECT_VISITED_KEY, 1);

		m_LoginButton.GetComponent<BoxCollider>().enabled = true;

		CommonUtilBase.SetActiveRecursively(m_PlayerModel, true);

		// DispAvatar is started without waiting, so the rename, WvW and ban displays below are set
		// while the model is still loading.
		StartCoroutine(DispAvatar());

		//リネームボタンの有効化
		TryRenameButtonOn();

		//WvWボタンの有効化
		ChangeWvWLoginButtonState();

		ShowBanInfo();

		// Hands the focus component the new bar list.
		this.m_FocusCom.SetParts(GetFocusObjList(), true);
	}

	//アバター情報変更遷移時のキャラ表示処理
	private IEnumerator DispAvatar()
	{
		// Runs after the list is built and on each character switch; the loading label stays up
		// until AvatarUtil.SetAvatarTask finishes for the selected character.
		m_NowLoadingLabel.SetActive(true);

		var showPlayer = m_PlayerModel.GetComponent<CharacterSelectPlayer>();

		yield return CommonUtilBase.StartCoroutine(
			AvatarUtil.SetAvatarTask(showPlayer, m_PlayerInfo[m_NowSelectNo].info, AvatarUtilBase.GraphicsQualityType.Active));

		// セットアバター処理後に剣の状態を変更
		showPlayer.ChangeSheatheState();

		m_NowLoadingLabel.SetActive(false);
	}

	/// <summary>
	/// BANユーザー告知表示
	/// </summary>
	private void ShowBanInfo()
	{
		// BANされていない場合は非表示
		if (NetManager.inst.banLv <= 0)
		{
			// A ban level of 0 or less hides the panel and clears any earlier text.
			m_BanDispObject.SetActive(false);
			m_BanInfoLabel.text = string.Empty;
			return;
		}

		m_BanDispObject.SetActive(true);

		// Builds the text one line at a time: the start date with the displayed ban level, then
		// the play ban, trade ban and account move lines when they apply.
		string banInfo = string.Empty;

		// BAN開始日表示
		banInfo += string.Format(
			StringTable.GetStringTable(StringTable.TableData.BAN_START_DATE_DISPLAY),
			NetManager.inst.banStartTime.Year, NetManager.inst.banStartTime.Month, NetManager.inst.banStartTime.Day, NetManager.inst.dispBanLv);
		banInfo += "\n";

		// BAN期間表示
		if (NetManager.inst.banLostHour != 0)
		{
			// Zero hours skip this line. A negative value uses the BAN_LIMIT text with no number;
			// a positive one, such as 48, is formatted into BAN_LIMIT_AT_PERIOD.
			string banLostHour = NetManager.inst.banLostHour < 0 ?
				StringTable.GetStringTable(StringTable.TableData.BAN_LIMIT) :
				string.Format(StringTable.GetStringTable(StringTable.TableData.BAN_LIMIT_AT_PERIOD), NetManager.inst.banLostHour);
			banInfo += string.Format(StringTable.GetStringTable(StringTable.TableData.BAN_END_TIME), banLostHour);
			banInfo += "\n";
		}

		// 取引BAN表示
		if (NetManager.inst.banTradeLostHour != 0)
		{
			// Same choice as above with the test reversed; 0 is already excluded, so a negative
			// value still gives BAN_LIMIT.
			string banTradeLostHour = NetManager.inst.banTradeLostHour >= 0 ?
				string.Format(StringTable.GetStringTable(StringTable.TableData.BAN_LIMIT_AT_PERIOD), NetManager.inst.banTradeLostHour) :
				StringTable.GetStringTable(StringTable.TableData.BAN_LIMIT);
			banInfo += string.Format(StringTable.GetStringTable(StringTable.TableData.BAN_TRADE_END_TIME), banTradeLostHour);
			banInfo += "\n";
		}

		if (NetManager.inst.isBanAccountMove)
		{
			banInfo += StringTable.GetStringTable(StringTable.TableData.BAN_TEXT);
			banInfo += "\n";
		}

		if (NetManager.inst.isInspection)
		{
			// Assignment, not append: during inspection every line built above is replaced by this
			// one text.
			banInfo = StringTable.GetStringTable(StringTable.TableData.FOR_YOUR_INFO);
			banInfo += Environment.NewLine;
		}

		m_BanInfoLabel.text = banInfo;
	}

	/// <summary>
	/// タッチ感知用イベント
	/// 子オブジェクトが押すと起動する。
	/// </summary>
	/// <param name="component">選択したオブジェクト</param>
	/// <param name="isPressed">押されているかどうか</param>
	public override void OnChildPress(GameObject component, bool isPressed)
	{
		// Each listed object stops the model rotation while held and resumes it on release; the
		// object named by LINKIN_BUTTON_NAME, which OnChildClick treats as a character bar, also
		// records m_isThumbPush.
		var objectName = component.name;
		//選択したオブジェクトによって処理を分ける。
		if (objectName != null)
		{
			switch (objectName)
			{
				//進むボタンが押された。
				case GameConstants.LOGIN_BUTTON_NAME:
					PressButton(isPressed);
					break;
				//戻るボタンが押された
				case GameConstants.BACK_BUTTON_NAME:
					PressButton(isPressed);
					break;
				case GameConstants.WVW_LOGIN_BUTTON_NAME:
					PressButton(isPressed);
					break;
				case GameConstants.DELETE_BUTTON_NAME:
					PressButton(isPressed);
					break;
				case GameConstants.RENAME_BUTTON_NAME_1:
					PressButton(isPressed);
					break;
				case GameConstants.LINKIN_BUTTON_NAME:
					m_isThumbPush = isPressed;
					PressButton(isPressed);
					break;
			}
		}
	}

	/// <summary>
	/// ボタンが押して離したタイミングで送られてくる処理
	/// </summary>
	/// <param name="isPress">押しているか</param>
	private void PressButton(bool isPress)
	{
		// Called with true on press and false on release.
		m_isRotateModel = !isPress;
	}

	/// <summary>
	/// ボタンが選択されたときに起動する
	/// </summary>
	/// <param name="component">選択したオブジェクト</param>
	public override void OnChildClick(UnityEngine.GameObject component)
	{
		var objectName = component.name;

		// The name-to-case table is static, so it is built once on the first click and shared by
		// every instance; Dictionary.Add throws if two of the constants are equal.
		if (soundDataDic == null)
		{
			var dic = new Dictionary<string, int>(7);
			dic.Add(GameConstants.WVW_LOGIN_BUTTON_NAME, 0);
			dic.Add(GameConstants.DELETE_BUTTON_NAME, 1);
			dic.Add(GameConstants.LOGIN_BUTTON_NAME, 2);
			dic.Add(GameConstants.LINKIN_BUTTON_NAME, 3);
			dic.Add(GameConstants.BACK_BUTTON_NAME, 4);
			dic.Add(GameConstants.RENAME_BUTTON_NAME_1, 5);
			dic.Add(GameConstants.NAME_INPUT_NAME, 6);
			soundDataDic = dic;
		}

		int soundValue;

		//選択したオブジェクトによって処理を分ける。
		if (objectName != null && soundDataDic.TryGetValue(objectName, out soundValue))
		{
			switch (soundValue)
			{
				case 0:	//WvWスタートボタン
					// Uses the selected entry's clone player number, and with 0 the click does
					// nothing. On Yes the buttons stay off while LoginWvsWStart runs; on No they
					// come back.
					if (m_ChrListResPacket.inCharaInfo[m_NowSelectNo].wvw_clone_player_no != 0)
					{
						ButtonOff();
						YesNoExec.Create(res =>
						{
							if (res)
							{
								NetManager.inst.LoginWvsWStart(m_ChrListResPacket.inCharaInfo[m_NowSelectNo].wvw_clone_player_no);
							}
							else
							{
								ButtonOn();
							}
						}, StringTable.GetStringTable(StringTable.TableData.WVW_LOGIN_CONFIRM), StringTable.GetStringTable(StringTable.TableData.WVW_LOGIN_TITLE));
					}
					break;
				case 1:	//キャラ削除
					StartCoroutine(ClickDelete());
					break;
				case 2:	//キャラ選択
					StartCoroutine(ClickLogin());
					break;
				case 3:	//スクロールバー（キャラ情報画面）
					StartCoroutine(ClickCharacterBar(component));
					break;
				case 4:	//戻る（タイトルまで戻る）
					StartCoroutine(ClickTitle());
					break;
				case 5:	//名前変更
					StartCoroutine(ClickRename());
					break;
				case 6:	//名前入力欄
					// Focusing the name input hides the hint and locks the other controls;
					// OnNameInputSubmit unlocks them.
					CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, false);
					SetButtonEnableOnRenameInput(false);
					break;
			}
		}
	}

	//戻る
	public override void OnBackKey()
	{
		// Ignored while m_isBackKey is false, which ButtonOff, the focused name input and the slot
		// purchase dialog each set.
		if (!m_isBackKey) return;
		StartCoroutine(ClickTitle());
	}

	//キャラクターを削除する。
	private IEnumerator ClickDelete()
	{
		// PlayerDeleteTask reports true once the server call has been made, whether or not it
		// succeeded, so the list is rebuilt from the server in both cases, and CreateBar also
		// refreshes the daily delete count.
		bool isDelete = false;

		//ボタン等の機能の停止
		ButtonOff();

		if (m_NowSelectNo != NON_CHAR_SELECT)
		{
			yield return PlayerDeleteTask(res => isDelete = res);

			if (isDelete)
			{
				AllDestroyBar();

				//削除中の表示
				CommonUtilBase.CreateConnectDialog();

				yield return CreateBar();

				//削除中の表示の削除
				CommonUtilBase.DeleteConnectDialog();

				UpdateFocusLink();
			}
		}

		ButtonOn();
	}

	//キャラクター選択
	private IEnumerator ClickLogin()
	{
		// Does nothing without a selection, and returns before any button is locked.
		if (m_NowSelectNo == NON_CHAR_SELECT)
		{
			yield break;
		}

		ButtonOff();

		//選択したキャラクターの現在いるマップナンバーを記録する。
		int? selectPlayerMapNo = m_ChrResPacket.inCharaInfo[m_NowSelectNo].inFieldNo;

		//特殊なマップにいる場合はチャンネル選択を経由せずにログインする
		bool isDirectLogin = !selectPlayerMapNo.HasValue
			|| selectPlayerMapNo.Value == 0
			|| selectPlayerMapNo.Value == 40000
			|| TowerAttackController.CheckSiegeField(selectPlayerMapNo.Value)
			|| TowerAttackController.CheckAfterSiegeField(selectPlayerMapNo.Value);

		// When the selected character's field is missing or one of the listed special fields,
		// login goes straight to StartLogin with the stored map number; otherwise the channel
		// window handles it.
		if (!isDirectLogin)
		{
			ChannelSelectWindow channelSelectWindow = ChannelSelectWindow.CreateFromTitle();

			channelSelectWindow.PlayerInfo = this.m_PlayerInfo[this.m_NowSelectNo].info;
			channelSelectWindow.CharaInfo = this.m_ChrResPacket.inCharaInfo[this.m_NowSelectNo];

			if (ChannelSelectWindow.isWorldSelect)
			{
				channelSelectWindow.IsInGame = false;
			}

			GameObject channelWindowObj = channelSelectWindow.gameObject;

			// Started without waiting, so the server info rewrite runs while the channel window is
			// open.
			StartCoroutine(ChannelSelectWindow.OverWriteCurrentServerInfo(ChannelSelectWindow.interNationalServerNo));

			//チャンネル選択ウインドウが閉じられるまで待つ (a login destroys it)
			while (channelWindowObj != null && channelWindowObj.activeSelf)
			{
				yield return null;
			}

			DestroyImmediate(channelWindowObj);
		}
		else
		{
			// Direct login records the international server with channel 0 as the last choice
			// before logging in.
			ChannelSelectWindow.SaveLastSelectWorldAndChannel(ChannelSelectWindow.interNationalServerNo, 0);

			yield return NetManager.inst.FirstLoginLog(ApplicationConfig.FirstLaunchState.ClickLogin);

			yield return NetManager.inst.StartLogin(m_PlayerInfo[m_NowSelectNo].info, true, 0, m_PlayerInfo[m_NowSelectNo].info.mapNo);
		}

		// Buttons come back whether or not the login succeeded; only a completed login closes the
		// select screen objects.
		ButtonOn();
		// Logged in: the field comes on top of the select screen, whose objects go.
		if (NetManager.inst.isLogin)
		{
			m_Mane.CloseAll();
		}
	}

	//タイトルに戻る。
	private IEnumerator ClickTitle()
	{
		// Asks for confirmation. The result is read before DestroyImmediate, because the
		// YesNoWindow component goes with its object.
		ButtonOff();

		//タイトルへ戻るか確認する
		GameObject windowObj = CommonApiBase.CreateUi(GameConstants.UI_WINDOW_PATH, GameConstants.KEY_YES_NO_WINDOW);
		YesNoWindow yesNoWindow = windowObj.AddComponent<YesNoWindow>();
		yesNoWindow.SetText(m_Mane.m_TextDict[14], m_Mane.m_TextDict[15]);
		yesNoWindow.SetButtonText(m_Mane.m_TextDict[17], m_Mane.m_TextDict[18]);

		while (windowObj.activeSelf)
		{
			yield return null;
		}

		bool isYes = yesNoWindow.m_result;
		DestroyImmediate(windowObj);

		if (isYes)
		{
			// Fades out for 1.5 seconds before closing the screen objects and loading the title
			// scene.
			FadeView.inst.StartFadeOut(1.5f);

			while (FadeView.inst.IsFadeout)
			{
				yield return null;
			}

			// The select screen's objects go before the next scene (CharacterSelectWindowManager.CloseAll).
			m_Mane.CloseAll();
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameConstants.TITLE_SCENE_NAME);
		}

		ButtonOn();
	}

	/// <summary>
	/// キャラクター名変更ボタンが押されたとき
	/// </summary>
	/// <returns></returns>
	private IEnumerator ClickRename()
	{
		// 名前が入力されていない場合は何もしない
		if (string.IsNullOrEmpty(renameInputName))
		{
			// With no name submitted, ButtonOn restores the controls and, through
			// TryRenameButtonOn, clears the rename input again.
			ButtonOn();
			yield break;
		}

		//キャラクター名変更実施確認ダイアログを表示
		var isYes = false;
		yield return CommonApiBase.YesNoDialogTask(
			(accepted) => { isYes = accepted; },
			StringTable.GetStringTable(StringTable.TableData.RENAME_CONFIRM), string.Format(StringTable.GetStringTable(StringTable.TableData.RENAME_TO_BEFORE_NAME), renameInputName),
			StringTable.GetStringTable(StringTable.TableData.YES_INPUT), StringTable.GetStringTable(StringTable.TableData.NO_INPUT),
			true, this.gameObject);
		if (!isYes)
		{
			ButtonOn();
			yield break;
		}

		ButtonOff();

		yield return NetManager.inst.StartAuth();

		// Starts as BadRequest, so a call that never reports a result falls into the generic error
		// branch.
		var renameRes = ServerApiResult.BadRequest;
		yield return CommonApi.RenameSelfStart(res =>
		{
			renameRes = res;
		}, m_PlayerInfo[m_NowSelectNo].info.PlayerNo, renameInputName);

		NetManager.inst.EndAuth();

		if (renameRes == ServerApiResult.Ok)
		{
			// Clearing need_rename on the shared packet makes the ButtonOn below see no pending
			// rename, so TryRenameButtonOn swaps the rename input back for the login button.
			m_ChrResPacket.inCharaInfo[m_NowSelectNo].need_rename = false;
			m_PlayerInfo[m_NowSelectNo].info.CharaName = renameInputName;

			var plInfo = m_PlayerInfo[m_NowSelectNo].info;
			//キャラクター名を入力
			foreach (var bar in m_BarList)
			{
				// Only the bar of the renamed character is relabelled, with the same format
				// CreateBar uses.
				if (bar.PlayerNo == plInfo.PlayerNo)
				{
					bar.PlayerNo = plInfo.PlayerNo;

					//スクロールバーに表示するキャラクラスを取得
					var sex = string.Format(GameConstants.FORMAT_AT_CHARASELECT, bar.PlayerNo);
					var jobClass = GlobalResources.GLOBAL_RESOURCES.jobData.GetFullName(plInfo.JobNo);

					bar.NameLabel = plInfo.CharaName;
					bar.InfoInputLabel = string.Format(StringTable.GetStringTable(StringTable.TableData.CHARASEL_BAND_LEVEL) + GameConstants.FORMAT_AT_LV_PLACE,
						sex, plInfo.Lv, jobClass);
				}
			}
			ButtonOn();
			yield break;
		}

		string title = StringTable.GetStringTable(StringTable.TableData.RENAME_CONFIRM);
		string message;
		// InvalidInput and FailedRenameTransaction get their own texts; every other result uses
		// the generic error message under the confirm title.
		switch (renameRes)
		{
			case ServerApiResult.InvalidInput:
				message = StringTable.GetStringTable(StringTable.TableData.RENAME_ERROR);
				break;
			case ServerApiResult.FailedRenameTransaction:
				title = StringTable.GetStringTable(StringTable.TableData.RENAME_FAILED_TITLE);
				message = StringTable.GetStringTable(StringTable.TableData.RENAME_FAILED);
				break;
			default:
				message = StringTable.ErrorUI2;
				break;
		}

		yield return CommonApiBase.MessageBoxTask(null, title, message, true);

		ButtonOn();
	}

	//キャラクターバーを選択
	private IEnumerator ClickCharacterBar(GameObject component)
	{
		// The bar type set in CreateBar decides the outcome: character bars change the selection,
		// new-create bars leave for the creation scene and extension bars open the slot purchase
		// dialog.
		var bar = component.GetComponent<CharacterSelectBar>();
		if (bar == null)
		{
			yield break;
		}

		if (bar.BarType == ChrSelectBarType.Character)
		{
			//同じキャラクターを選択した場合は何もしない
			if (m_NowSelectNo == bar.BarNo)
			{
				yield break;
			}

			if (m_NowSelectNo != NON_CHAR_SELECT)
			{
				m_BarList[m_NowSelectNo].GetComponent<CharacterSelectBar>().NotSelect();
			}

			m_NowSelectNo = component.GetComponent<CharacterSelectBar>().BarNo;
			m_BarList[m_NowSelectNo].GetComponent<CharacterSelectBar>().Select();

			// PlayerNo 0 skips the avatar reload and the rename check, though the selection still
			// moves.
			if (bar.PlayerNo != 0)
			{
				StartCoroutine(DispAvatar());
				TryRenameButtonOn();
			}

			ChangeWvWLoginButtonState();

			if (AvabelSetting.Instance.GetDataOnPlatform().ForceDispLoginButton)
			{
				m_LoginButton.SetActive(true);
			}

			UpdateFocusLink();
		}
		else if (bar.BarType == ChrSelectBarType.NewCreate)
		{
			//キャラクター作成画面へ
			ButtonOff();
			// Fades out over 0.3 seconds, closes the select screen objects, then loads the
			// character creation scene; the buttons are not turned back on along this path.
			FadeView.inst.StartFadeOut(0.3f);

			while (FadeView.inst.IsFadeout)
			{
				yield return null;
			}

			// The select screen's objects go before the next scene (CharacterSelectWindowManager.CloseAll).
			m_Mane.CloseAll();
			yield return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(GameConstants.CHARACTER_CREATE_SCENE_NAME);
		}
		else if (bar.BarType == ChrSelectBarType.Extension)
		{
			ChrFrameExtensionExec();
		}
	}

	/// <summary>
	/// Must run before Start, which reads the manager's text table for labels and dialogs.
	/// </summary>
	public void SetMane(CharacterSelectWindowManager in_Mane)
	{
		m_Mane = in_Mane;
	}

	/// <summary>
	/// Destroys each stored bar and empties the list so nothing refers to the old bars while
	/// CreateBar rebuilds them.
	/// </summary>
	private void AllDestroyBar()
	{
		for (int i = 0; i < m_BarList.Count; i++)
		{
			DestroyImmediate(m_BarList[i]);
		}
		m_BarList.Clear();
	}

	//ボタン等の機能の停止
	private void ButtonOff()
	{
		// Locks the screen for dialogs: it hides the title, login, delete, WvW, name input, hint
		// and rename controls, stops rotation and the back key, and turns off each bar's collider.
		m_isBackKey = false;

		CommonUtilBase.SetActiveRecursively(m_TitleButton, false);
		CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
		CommonUtilBase.SetActiveRecursively(m_DeleteButton, false);
		m_WvWLoginButtonLabel.transform.parent.gameObject.SetActive(false);
		CommonUtilBase.SetActiveRecursively(m_NameInput.gameObject, false);
		CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, false);
		CommonUtilBase.SetActiveRecursively(m_RenameButton, false);

		m_isRotateModel = false;
		m_isOtherWindow = true;

		for (int i = 0; i < m_BarList.Count; i++)
		{
			m_BarList[i].GetComponent<BoxCollider>().enabled = false;
		}
	}

	//ボタン等の機能の再開
	private void ButtonOn()
	{
		// Shows title, login and delete unconditionally, then leaves the login-or-rename choice to
		// TryRenameButtonOn when a character is selected, and the WvW button to
		// ChangeWvWLoginButtonState.
		m_isOtherWindow = false;
		m_isBackKey = true;

		CommonUtilBase.SetActiveRecursively(m_TitleButton, true);
		CommonUtilBase.SetActiveRecursively(m_LoginButton, true);
		CommonUtilBase.SetActiveRecursively(m_DeleteButton, true);
		m_isRotateModel = true;

		for (int i = 0; i < m_BarList.Count; i++)
		{
			m_BarList[i].GetComponent<BoxCollider>().enabled = true;
		}

		if (m_NowSelectNo != NON_CHAR_SELECT)
		{
			TryRenameButtonOn();
		}

		ChangeWvWLoginButtonState();

		if (AvabelSetting.Instance.GetDataOnPlatform().ForceDispLoginButton)
		{
			m_LoginButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// WvW開始ボタンの表示切り替え
	/// </summary>
	private void ChangeWvWLoginButtonState()
	{
		var wvwButton = m_WvWLoginButtonLabel.transform.parent.gameObject;

		// With NON_CHAR_SELECT the range check fails for any list shorter than 256 entries, so the
		// button is hidden.
		if (m_PlayerInfo.Length != 0
			&& m_NowSelectNo < m_ChrListResPacket.inCharaInfo.Length
			&& m_ChrListResPacket.inCharaInfo[m_NowSelectNo].wvw_clone_player_no != 0)
		{
			wvwButton.SetActive(true);
		}
		else
		{
			wvwButton.SetActive(false);
		}
	}

	/// <summary>
	/// Removes the model display set instantiated in Awake, which holds m_PlayerModel.
	/// </summary>
	public void DeleteCharacterObj()
	{
		DestroyImmediate(m_CharacterShowSet);
	}

	/// <summary>
	/// 指定したキャラクターの名前変更可能確認処理
	/// </summary>
	private void TryRenameButtonOn()
	{
		// 名前変更入力欄を消す
		ClearRenameInput();

		// 名前変更可能か確認
		var isCanRename = false;
		// ClearRenameInput runs first, so switching characters discards a half-typed name.
		// need_rename from the instance packet decides, and a selection that is absent or out of
		// range counts as no rename.
		if (m_NowSelectNo != NON_CHAR_SELECT && m_NowSelectNo < m_ChrResPacket.inCharaInfo.Length)
		{
			isCanRename = m_ChrResPacket.inCharaInfo[m_NowSelectNo].need_rename;
		}

		// 表示設定
		if (isCanRename)
		{
			// A pending rename replaces the login button with the rename button and input, unless
			// the platform setting below forces the login button back.
			CommonUtilBase.SetActiveRecursively(m_RenameButton, true);
			CommonUtilBase.SetActiveRecursively(m_LoginButton, false);
			CommonUtilBase.SetActiveRecursively(m_NameInput.gameObject, true);
			CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, true);
		}
		else
		{
			CommonUtilBase.SetActiveRecursively(m_RenameButton, false);
			CommonUtilBase.SetActiveRecursively(m_NameInput.gameObject, false);
			CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, false);
			CommonUtilBase.SetActiveRecursively(m_LoginButton, true);
		}

		if (AvabelSetting.Instance.GetDataOnPlatform().ForceDispLoginButton)
		{
			m_LoginButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 名前変更用インプットフィールドをクリアする
	/// </summary>
	private void ClearRenameInput()
	{
		// 名前変更フィールドを表示状態に戻す
		CommonUtilBase.SetActiveRecursively(m_InputMessageLabel, true);
		// Clears both the visible label and the input text, and nulls renameInputName so
		// ClickRename ignores the next press until a new name is submitted.
		m_NameInput.label.text = string.Empty;
		
		m_NameInput.text = string.Empty;
		renameInputName = null;
	}

	/// <summary>
	/// 名前変更用入力ボックスの確定処理
	/// </summary>
	private void OnNameInputSubmit()
	{
		// Cleans the typed text and checks its length through CommonUtilBase; if nothing valid
		// remains, the input is cleared rather than kept.
		var inputText = string.Empty;

		// 入力不備チェックの置き換え
		inputText = CommonUtilBase.ReplaceInvalidChars(m_NameInput.text);

		// 名前長さチェック
		inputText = CommonUtilBase.CheckPlayerName(inputText);

		m_NameInput.text = inputText;
		if (!string.IsNullOrEmpty(inputText))
		{
			renameInputName = inputText;
		}
		else
		{
			ClearRenameInput();
		}

		// Re-enables the controls that were locked when the input was clicked.
		SetButtonEnableOnRenameInput(true);
	}

	/// <summary>
	/// 名前変更ボタンの有効化・無効化
	/// </summary>
	/// <param name="enable"></param>
	private void SetButtonEnableOnRenameInput(bool enable)
	{
		// Unlike ButtonOff, this keeps every control visible and only toggles colliders and flags,
		// so the layout stays in place while typing.
		m_isOtherWindow = !enable;
		m_isBackKey = enable;
		m_isRotateModel = enable;

		m_TitleButton.GetComponent<BoxCollider>().enabled = enable;
		m_LoginButton.GetComponent<BoxCollider>().enabled = enable;
		m_RenameButton.GetComponent<BoxCollider>().enabled = enable;
		m_DeleteButton.GetComponent<BoxCollider>().enabled = enable;

		for (var i = 0; i < m_BarList.Count; ++i)
		{
			m_BarList[i].GetComponent<BoxCollider>().enabled = enable;
		}
	}

	/// <summary>
	/// プレイヤー情報を削除する際に確認を行うダイアログを表示し、削除を行う。
	/// </summary>
	/// <param name="dst_isDelete">削除したか。</param>
	/// <returns></returns>
	private IEnumerator PlayerDeleteTask(Action<bool> dst_isDelete)
	{
		// Takes the player through up to five dialogs and a countdown, then deletes on the server;
		// any No, or a countdown that does not reach zero, reports false at once. After the server
		// call it reports true whether the call succeeded or not.
		var isYesNo = false;
		var isSuccess = false;
		var charaName = m_PlayerInfo[m_NowSelectNo].info.CharaName;

		//本日の削除回数の確認
		if (m_deleteLimit != 0 && m_chrDeleteCount > 0)
		{
			// The daily-limit window appears only when a limit is set and at least one character
			// was already deleted today.
			var windowObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GameConstants.KEY_OK_YES_NO_WINDOW);
			var yesNoWindow = windowObj.GetComponent<YesNoWindowWithMultiMessage>();

			yesNoWindow.title_label_text = StringTable.GetStringTable(StringTable.TableData.DELETE_COUNT_TITLE);
			// Shows the limit and the remaining count: a limit of 3 with 1 deleted shows 3 and 2.
			yesNoWindow.SetMessageLabelText(0, string.Format(StringTable.GetStringTable(StringTable.TableData.DELETE_COUNT_REMAIN), m_deleteLimit, m_deleteLimit - m_chrDeleteCount));

			// With the limit reached the Yes button is hidden, and the No button, relabelled as
			// close and moved to the centre, is the only choice.
			if (m_deleteLimit <= m_chrDeleteCount)
			{
				//これ以上削除できないので閉じるボタンのみ表示
				yesNoWindow.SetMessageLabelText(1, StringTable.GetStringTable(StringTable.TableData.LIMIT_CHAR_DELETE));
				yesNoWindow.YesButtonLabel.transform.parent.gameObject.SetActive(false);
				TransformExtend.SetLocalPosX(yesNoWindow.NoButtonLabel.transform.parent, 0f);
				yesNoWindow.no_button_label_text = StringTable.GetStringTable(StringTable.TableData.CLOSE_INPUT);
			}
			else
			{
				yesNoWindow.SetMessageLabelText(1, string.Format(StringTable.GetStringTable(StringTable.TableData.FILE_DEL_BEFORE_NAME), charaName));
				yesNoWindow.yes_button_label_text = StringTable.GetStringTable(StringTable.TableData.YES_INPUT);
				yesNoWindow.no_button_label_text = StringTable.GetStringTable(StringTable.TableData.NO_INPUT);
			}

			yesNoWindow.call_back = res => { isYesNo = res; };

			// This window is awaited until its object is destroyed, not just deactivated.
			while (windowObj != null)
			{
				yield return null;
			}

			if (!isYesNo)
			{
				dst_isDelete(false);
				yield break;
			}
		}

		yield return ShowPlayerDeleteYesNoWindow(string.Format(m_Mane.m_TextDict[9], charaName), res => { isYesNo = res; });
		if (!isYesNo)
		{
			dst_isDelete(false);
			yield break;
		}

		yield return ShowPlayerDeleteYesNoWindow(m_Mane.m_TextDict[10], res => { isYesNo = res; });
		if (!isYesNo)
		{
			dst_isDelete(false);
			yield break;
		}

		yield return ShowPlayerDeleteYesNoWindow(m_Mane.m_TextDict[11], res => { isYesNo = res; });
		if (!isYesNo)
		{
			dst_isDelete(false);
			yield break;
		}

		//カウントダウンウィンドウ
		GameObject countWindowObj = CommonApiBase.CreateUi(GameConstants.UI_WINDOW_PATH, GameConstants.KEY_DELETE_COUNT_WINDOW);
		countWindowObj.GetComponent<CharacterDeleteCountWindow>().SetText(m_Mane.m_TextDict[5], m_Mane.m_TextDict[6]);

		while (countWindowObj.activeSelf)
		{
			yield return null;
		}

		// The countdown window's m_isCountZERO must be true to continue; otherwise the delete is
		// cancelled.
		bool isCountZero = countWindowObj.GetComponent<CharacterDeleteCountWindow>().m_isCountZERO;
		Destroy(countWindowObj);

		if (!isCountZero)
		{
			dst_isDelete(false);
			yield break;
		}

		yield return ShowPlayerDeleteYesNoWindow(string.Format(m_Mane.m_TextDict[12], charaName), res => { isYesNo = res; });
		if (!isYesNo)
		{
			dst_isDelete(false);
			yield break;
		}

		CommonUtilBase.CreateConnectDialog();

		yield return NetManager.inst.StartAuth();

		yield return CommonApi.DeletePlayerStart(
			(res) => {
				if (res == PacketResult.OK)
				{
					isSuccess = true;
				}
			}, this.m_PlayerInfo[this.m_NowSelectNo].info.PlayerNo);

		NetManager.inst.EndAuth();

		CommonUtilBase.DeleteConnectDialog();

		if (isSuccess)
		{
			// Removes local data keyed by the deleted character's number: its shortcut data and
			// three PlayerPrefs keys.
			var playerNo = m_PlayerInfo[m_NowSelectNo].info.PlayerNo;

			//削除したキャラクターの保存データを消す
			ShortCutManager.m_inst.DeleteShortCutData(playerNo);
			PlayerPrefs.DeleteKey(GameConstants.FIRST_LOGIN_PLEASE_TOUCH + playerNo);
			PlayerPrefs.DeleteKey(GameConstants.LOGIN_NOTIFY_DISABLE + playerNo);
			PlayerPrefs.DeleteKey(playerNo + GameConstants.CHARA_SETTING_KEY_SUFFIX);

			//削除完了の表示
			GameObject deleteInfoWindow = CommonApiBase.CreateUi(GameConstants.UI_WINDOW_PATH, GameConstants.KEY_OK_WINDOW);
			OKWindow okWindow = deleteInfoWindow.AddComponent<OKWindow>();
			okWindow.EnableSupportEncoding = false;
			okWindow.SetText(m_Mane.m_TextDict[5], string.Format(m_Mane.m_TextDict[7], charaName));
			okWindow.SetButtonText(m_Mane.m_TextDict[19]);

			while (deleteInfoWindow.activeSelf)
			{
				yield return null;
			}

			DestroyImmediate(deleteInfoWindow);
		}
		else
		{
			yield return CommonApiBase.MessageBoxStart(StringTable.SystemUI1, true);
		}

		dst_isDelete(true);
	}

	/// <summary>
	/// プレイヤー情報削除の確認を行うダイアログを表示する。
	/// </summary>
	private IEnumerator ShowPlayerDeleteYesNoWindow(string message, Action<bool> dst)
	{
		// Shows one confirmation with the shared delete title and Yes and No labels from the
		// manager's table, waits until the window deactivates, then reads the result before
		// destroying the window and passes it on.
		var windowObj = CommonApiBase.CreateUi(GameConstants.UI_WINDOW_PATH, GameConstants.KEY_YES_NO_WINDOW);

		var yesNoWindow = windowObj.AddComponent<YesNoWindow>();
		var title = m_Mane.m_TextDict[5];
		yesNoWindow.SetText(title, message);

		var yesText = m_Mane.m_TextDict[17];
		var noText = m_Mane.m_TextDict[18];
		yesNoWindow.SetButtonText(yesText, noText);

		while (windowObj.activeSelf)
		{
			yield return null;
		}

		var yesNo = yesNoWindow.m_result;
		DestroyImmediate(windowObj);

		dst(yesNo);
	}

	/// <summary>
	/// Builds the pad navigation graph once in Start: every bar links to the delete button on two
	/// sides, the first bar's left leads to the title button, and the title, delete, login and WvW
	/// buttons get their own elements. The WvW button becomes a target only if it is active at this
	/// moment.
	/// </summary>
	private void SetFocusLink()
	{
		var wvwButton = m_WvWLoginButtonLabel.transform.parent.gameObject;
		foreach (var bar in m_BarList)
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar.gameObject, null, null, this.m_DeleteButton, this.m_DeleteButton));
		}

		if (0 < m_BarList.Count)
		{
			var curObj = m_BarList[0].gameObject;
			// キャラ選択
			m_FocusCom.UpdateItemLinkElem(curObj, UIFocusableComponent.PadInputDir.LEFT, this.m_TitleButton);
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_TitleButton, m_BarList[m_BarList.Count - 1].gameObject, curObj, wvwButton.activeSelf ? wvwButton : this.m_LoginButton, this.m_LoginButton));
			// 削除ボタン
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(this.m_DeleteButton, this.m_LoginButton, this.m_LoginButton, this.m_BarList[0].gameObject, this.m_BarList[0].gameObject));
		}

		// ログインボタン
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_LoginButton, this.m_DeleteButton, this.m_DeleteButton, this.m_TitleButton, wvwButton.activeSelf ? wvwButton : this.m_TitleButton));
		// WvWボタン
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(wvwButton, this.m_DeleteButton, this.m_DeleteButton, this.m_LoginButton, this.m_TitleButton));
	}

	/// <summary>
	/// Runs after the list changes: it first drops link elements whose owner was destroyed, then
	/// re-adds the bar links and updates the existing title and delete elements with the new first
	/// and last bars.
	/// </summary>
	private void UpdateFocusLink()
	{
		m_FocusCom.RemoveOwnerNullLinkElement();
		var wvwButton = m_WvWLoginButtonLabel.transform.parent.gameObject;
		foreach (var bar in m_BarList)
		{
			m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar.gameObject, null, null, this.m_DeleteButton, this.m_DeleteButton));
		}

		if (0 < m_BarList.Count)
		{
			var curObj = m_BarList[0].gameObject;
			//キャラ選択
			m_FocusCom.UpdateItemLinkElem(curObj, UIFocusableComponent.PadInputDir.LEFT, this.m_TitleButton);
			m_FocusCom.UpdateItemLinkElem(this.m_TitleButton, m_BarList[m_BarList.Count - 1].gameObject, curObj, this.m_LoginButton, wvwButton.activeSelf ? wvwButton : this.m_LoginButton);
			m_FocusCom.UpdateItemLinkElem(this.m_DeleteButton, this.m_LoginButton, this.m_LoginButton, this.m_BarList[0].gameObject, this.m_BarList[0].gameObject);
		}

		// ログインボタン
		m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_LoginButton, m_DeleteButton, m_DeleteButton, m_TitleButton, wvwButton.activeSelf ? wvwButton : this.m_TitleButton));
	}

	/// <summary>
	/// The back key is off while the purchase dialog is open; YES or OK rebuilds the bars so the
	/// new slot count shows.
	/// </summary>
	private void ChrFrameExtensionExec()
	{
		m_isBackKey = false;
		ChrFrameExtensionItemBuyDialog.Create(result =>
		{
			m_isBackKey = true;
			if (result == GameConstants.WindowResult.YES || result == GameConstants.WindowResult.OK)
			{
				StartCoroutine(CreateBar());
			}
		});
	}

	/// <summary>
	/// Set per bar in CreateBar and checked in ClickCharacterBar to choose between selecting a
	/// character, opening character creation and buying a slot.
	/// </summary>
	public enum ChrSelectBarType
	{
		Character = 0,
		NewCreate = 1,
		Extension = 2,
	}

	/// <summary>
	/// One per received character; CreateBar fills info from the list entry and from its avatar
	/// packet.
	/// </summary>
	public struct LoginCharaInfo
	{
		public PlayerInfo info;
	}
}
