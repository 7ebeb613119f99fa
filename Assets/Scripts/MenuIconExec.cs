/*
 * Static entry point for the menu icon bar, working through the MenuIconDatas held by GameSystem.
 * AddIcon filters each request through IsCreatable, and IconOnOff forces icons off while certain
 * event or overlay objects exist. IconClickAction dispatches each icon kind to its window, confirm
 * dialog or mode switch, and the private callbacks finish those flows. executeGameObj acts as a
 * click lock while a window it opened is alive. The Quest flow carries fieldNo and questNo in
 * menuIconDatas from the click to its confirm callback, and the HomeReturn flow runs click, then
 * confirm, then ReturnHome's countdown, then onFinish, which restores the UI.
 */
using System;
using UnityEngine;
using System.Linq;

public static class MenuIconExec
{
	/// <summary>
	/// WvWサーバーかどうか
	/// </summary>
	private static bool isWvW
	{
		get
		{
			// Uses serverGroupNo, while CheckCreateHomeReturnIcon tests worldNo with the same
			// IsWvWServer call.
			return GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
		}
	}

	/// <summary>
	/// メニューアイコンデータ
	/// </summary>
	private static MenuIconDatas menuIconDatas
	{
		// Re-read from GameSystem.inst on every access, so GameSystem.inst must exist before any
		// method here runs.
		get
		{
			//n_ID1915、ゲームシステムからメニューアイコンデータを取得して返す
			return GameSystem.inst.menuIconDatas;
		}
	}

	/// <summary>
	/// Set by the Mail, PortraitChat and LoginBonus clicks. While it refers to a live object,
	/// IconClickAction ignores every click. Unity's overloaded null comparison treats a destroyed
	/// object as null, so clicks resume once that window's GameObject is destroyed.
	/// </summary>
	private static GameObject executeGameObj
	{
		get;
		set;
	}

	/// <summary>
	/// n_ID1421、指定メニューアイコンの追加を試みる
	/// </summary>
	/// <param name="kind">メニューアイコン種別</param>
	public static void AddIcon(MenuIconDatas.IconKind kind)
	{
		//n_ID1531、指定メニューアイコンが生成可能でない場合
		if (!IsCreatable(kind))
		{
			// Rejected kinds are dropped silently, and menuIconDatas is not touched.
			return;
		}

		//n_ID1532、生成可能な場合

		//n_ID1533、メニューアイコンデータにメニューアイコンを追加させる
		menuIconDatas.AddIcon(kind);
	}

	//n_ID1532、生成が可能かどうか
	private static bool IsCreatable(MenuIconDatas.IconKind kind)
	{
		// QuestAccept is the only kind blocked by WvW alone, so it can never be added on a WvW
		// server.
		if (MenuIconDatas.IconKind.QuestAccept == kind)
		{
			return !isWvW;
		}

		// Every kind except QuestAccept, FreeGacha and PortraitChat is always creatable. For
		// example, Mail returns true here even in WvW with ASF mode on.
		if (MenuIconDatas.IconKind.FreeGacha != kind && MenuIconDatas.IconKind.PortraitChat != kind)
		{
			return true;
		}

		//n_ID1563、wvwモードの場合
		if (isWvW)
		{
			//n_ID1564、wvw内ASFモードが有効な場合
			if (PlannerSetting.instance.isWvWASFMode)
			{
				return false;
			}
		}

		// FreeGacha and PortraitChat are refused only when both WvW and ASF mode hold. WvW with
		// ASF off, or a non-WvW server, reaches this line and allows them.
		return true;
	}

	/// <summary>
	/// n_ID1434、指定したメニューアイコンを削除する
	/// </summary>
	/// <param name="kind">削除対象</param>
	public static void DeleteIcon(MenuIconDatas.IconKind kind)
	{
		//n_ID1457、全削除の場合
		if (kind == MenuIconDatas.IconKind.All)
		{
			//n_ID1458、全削除
			menuIconDatas.DeleteAllIcon();
		}
		//n_ID1458、全削除以外の場合
		else
		{
			//n_ID1458、指定したメニューアイコンを削除
			menuIconDatas.DeleteIcon(kind);
		}
	}

	/// <summary>
	/// n_ID1826、指定したメニューアイコンをオンオフする
	/// </summary>
	/// <param name="kind"></param>
	/// <param name="enable"></param>
	public static void IconOnOff(MenuIconDatas.IconKind kind, bool enable)
	{
		//有効化時
		if (enable)
		{
			//ダンジョンイベント中、初回サイン用画面、狭間イベント中、ACS合戦イベント中、生放送イベント中は無効化する
			if (null != GameSystem.inst.dungenController
				|| null != FirstLoginPleaseTouch.inst
				|| null != GameSystem.inst.battleRoyaleEventController
				|| null != GameSystem.inst.asfGuildBattleEventController
				|| null != NicoEventMenuManager.m_instance)
			{
				// Only a request to enable can be overridden. If any listed controller or instance
				// exists, enabling becomes disabling, while a disable request always passes
				// through unchanged.
				enable = false;
			}
		}

		//全メニューボタンの場合
		if (kind == MenuIconDatas.IconKind.All)
		{
			//n_ID1868、すべてのメニューボタンの有効無効を切り替え
			menuIconDatas.SetAllIconActive(enable);
		}
		else
		{
			//n_ID1876、メニューボタンの有効無効を切り替え
			menuIconDatas.SetIconActive(kind, enable);
		}

		//n_ID1869、クエストバナー
		if (null != QuestInfoPanelManager.Instance)
		{
			// The quest banner follows the final enable value, including the forced false, whether
			// one kind or All was toggled.
			QuestInfoPanelManager.Instance.Visible = enable;
		}
	}

	/// <summary>
	/// n_ID1455、指定したメニューアイコンが登録されているかどうかを返す
	/// </summary>
	/// <param name="kind">対象</param>
	/// <returns>存在したかどうか</returns>
	public static bool IsExistsIcon(MenuIconDatas.IconKind kind)
	{
		//n_ID1456、指定したメニューアイコンが存在したかどうかを返す
		return menuIconDatas.IsExistIcon(kind);
	}

	/// <summary>
	/// メニューアイコンがクリックされた時の実行処理
	/// </summary>
	/// <param name="kind"></param>
	public static void IconClickAction(MenuIconDatas.IconKind kind)
	{
		// Click lock: nothing below runs while a previously opened Mail, PortraitChat or
		// LoginBonus object still exists.
		if (null != executeGameObj)
		{
			return;
		}

		switch (kind)
		{
			case MenuIconDatas.IconKind.Mail:
				//n_ID1467、メールメニューが開いていない場合
				if (MailNotifyWindow.inst == null)
				{
					//n_ID1468、メールメニュー表示
					executeGameObj = MailNotifyWindow.Create();
				}
				//メールメニューが開いている場合は閉じる
				else
				{
					// A second Mail click closes the open window. Only the create branch sets
					// executeGameObj, so closing leaves the lock as it was.
					MailNotifyWindow.inst.Delete();
				}
				break;


			case MenuIconDatas.IconKind.Apply:
				CommonApiBase.CreateUi("UI/Root", "UI/Apply");
				break;


			case MenuIconDatas.IconKind.Achieve:
				//n_ID1469、実績のUIを開く
				AchievementCategoryMenu.Create();
				break;


			case MenuIconDatas.IconKind.FreeGacha:
				//n_ID1474、ガチャページ起動処理
				AcShopManager.Create(OnFreeGachaWindowResult, AcShopTopWindow.AcShopCategory.FREE_GACHA_ID, GameSystem.inst.freeGachaNo);
				break;


			case MenuIconDatas.IconKind.Sale:
				//セールページ起動処理
				AcShopManager.Create(OnSaleWindowResult, AcShopTopWindow.AcShopCategory.SALE_ID);
				// The Sale icon is removed right after the shop opens, and
				// CommonApi.ConfirmNewSale is called, so one click consumes the icon.
				DeleteIcon(MenuIconDatas.IconKind.Sale);
				CommonApi.ConfirmNewSale();
				break;


			case MenuIconDatas.IconKind.WvWReturn:
				//n_ID1475、時空の割れ目確認ウィンドウ表示
				WvWReturnLobbyWindow.Create();
				break;


			case MenuIconDatas.IconKind.WvWCircumstances:
				//n_ID1482、UI非表示
				UIManager.MainUIVisible = false;

				//n_ID1483、募集状況ウィンドウ起動、閉じたらUI表示
				var wvw = new WvWMenu.UIClient();
				// The main UI stays hidden until the WvW menu client invokes this completion
				// callback.
				wvw.Start(() => { UIManager.MainUIVisible = true; });
				break;


			case MenuIconDatas.IconKind.WvWFixedChat:
				//n_ID1484、定型文選択ウィンドウを表示
				WvWFixedChatSelectWindow.Create();
				break;


			// The PlayerPrefs key is per player, for example player 42 gives
			// "NewSkillHighLight_42". The LevelUp icon is deleted only when that key existed. The
			// animation and help message run on every click.
			case MenuIconDatas.IconKind.LevelUp:
				//n_ID1485、新規スキルハイライトキー生成
				string newSkillHighLightKey = "NewSkillHighLight_" + NetManager.inst.mainPlayer.playerNo.ToString();

				//n_ID1486、新規スキルハイライトキーが登録されている場合
				if (UnityEngine.PlayerPrefs.HasKey(newSkillHighLightKey))
				{
					//n_ID1487、キー登録削除
					UnityEngine.PlayerPrefs.DeleteKey(newSkillHighLightKey);

					//n_ID1488、レベルアップメニューアイコンを削除
					DeleteIcon(MenuIconDatas.IconKind.LevelUp);
				}

				//アニメーションオブジェクト表示
				UnityEngine.Object.Instantiate((GameObject)Resources.Load("SnowFairGraduationAnime"));
				HelpBookManager.m_inst.HelpUpdateMessage(4);
				break;


			case MenuIconDatas.IconKind.Quest:
				//n_ID1490、クエストのフィールドを探す
				FieldElement currentField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(menuIconDatas.fieldNo);

				if (currentField != null)
				{
					// The message template is filled with the quest field's name. The dialog
					// appears only when menuIconDatas.fieldNo resolves to a field, so an unknown
					// field makes the click do nothing.
					string msg = string.Format(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2805), currentField.field_jname);

					//n_ID1716、クエスト移動確認ボックス表示（YesNoExec）
					YesNoExec.Create(OnQuestAcceptYesNoButtonClick, StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2804), msg, false).SetButtonText(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2778), StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.NO));
				}
				break;


			case MenuIconDatas.IconKind.GuildRoomEdit:
				//n_ID1493、ギルドハウス家具レイアウト変更画面を表示
				CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, GuildRoomEdit.UIClient.kResourcePath, false);
				PlayerController.inst.DoIdling();
				UIManager.MainUIVisible = false;
				SceneManager.invalidGamePlay = true;
				break;


			case MenuIconDatas.IconKind.EmotionShortCutOff:
				//エモーションモードでない場合
				if (ShortCutManager.m_inst.Mode != ShortcutMode.Emotion)
				{
					//n_ID1495、ショートカットモードをエモーションモードに設定
					ShortCutManager.m_inst.ShortCutChange(0);
					// Both branches call ShortCutChange(0) before setting the new mode and then
					// sync the icon sprite, so the click toggles between Emotion and Normal.
					ShortCutManager.m_inst.Mode = ShortcutMode.Emotion;
					MenuIconManagerBase.inst.ChangeEmotionIconSpriteOnOff(true);
				}
				else
				{
					//n_ID1495、ショートカットモードを通常モードに設定
					ShortCutManager.m_inst.ShortCutChange(0);
					ShortCutManager.m_inst.Mode = ShortcutMode.Normal;
					MenuIconManagerBase.inst.ChangeEmotionIconSpriteOnOff(false);
				}

				//説明表示中の場合は閉じて既読を記録
				if (menuIconDatas.isShowEmotionShortcutDesc)
				{
					// The flag is true inside this branch, so negating it always clears it. The
					// read flag is then persisted under "EmotionShortcutDescRead".
					menuIconDatas.isShowEmotionShortcutDesc = !menuIconDatas.isShowEmotionShortcutDesc;
					UnityEngine.PlayerPrefs.SetInt("EmotionShortcutDescRead", 1);
				}
				break;


			case MenuIconDatas.IconKind.TutorialVideo:
				//n_ID1498、チュートリアルビデオ視聴表示
				TutorialMovieMenu.Create();
				break;


			case MenuIconDatas.IconKind.HomeReturn:
				//n_ID1899、ホームのフィールドを探す
				FieldElement homeField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.homeFieldNo);

				//見つからなかった場合、チュートリアル後のホームのフィールドを探す
				if (homeField == null)
				{
					// Used only when NetManager's homeFieldNo has no field entry. The constant's
					// first value is parsed with int.Parse, which throws if it is not an integer.
					ConstElement afterHomeConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TUTORIAL_AFTER_HOME);

					int afterHomeFieldNo;

					if (afterHomeConst != null)
					{
						afterHomeFieldNo = int.Parse(afterHomeConst.value[0]);
					}
					else
					{
						// This fixed field number is used when the TUTORIAL_AFTER_HOME constant is
						// missing.
						afterHomeFieldNo = 10002;
					}

					homeField = GlobalResources.GLOBAL_RESOURCES.fieldData.find(afterHomeFieldNo);
				}

				if (homeField != null)
				{
					//n_ID1900、メッセージボックスを表示
					YesNoExec yesNoExec = YesNoExec.Create(OnReturnHomeYesNoButtonClick, StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2128), string.Format(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2805), homeField.field_jname), false);

					yesNoExec.SetButtonText(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2386), StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.NO));

					//UIを非表示にして、ジョイスティックをメッセージボックスの手前に表示
					UIManager.MainUIVisible = false;

					UIManager.playerControlPad.directionJoystick.Visible = true;

					var localposition = UIManager.playerControlPad.directionJoystick.transform.localPosition;
					// The joystick keeps its x and y and gets a z one unit below the dialog's. For
					// example, a dialog z of 0 gives a joystick z of -1, placing it in front of
					// the dialog while the main UI is hidden.
					UIManager.playerControlPad.directionJoystick.transform.localPosition = new Vector3(localposition.x, localposition.y, yesNoExec.transform.localPosition.z - 1.0f);
				}
				break;


			case MenuIconDatas.IconKind.QuestAccept:
			// Accept and report share a single screen.
			case MenuIconDatas.IconKind.QuestReport:
				//クエスト受領・報告画面を表示
				CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/QuestReport");
				break;


			case MenuIconDatas.IconKind.MyRoomEdit:
				//マイルーム編集画面を表示
				CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, MyRoomEdit.UIClient.kResourcePath, false);
				PlayerController.inst.DoIdling();
				UIManager.MainUIVisible = false;
				SceneManager.invalidGamePlay = true;
				break;


			case MenuIconDatas.IconKind.PortraitChat:
				//縦向きのゲーム表示設定のゲームオブジェクト
				PortraitMode.instance = new GameObject("PortraitMode", new System.Type[] { typeof(PortraitMode) }).GetComponent<PortraitMode>();
				executeGameObj = PortraitMode.instance.gameObject;
				break;


			case MenuIconDatas.IconKind.LoginBonus:
				UIManager.MainUIVisible = false;

				// The main UI is hidden here and restored by OnLoginBonusClose when the bonus
				// display closes.
				LoginBonusDispExec loginBonus = LoginBonusDispExec.Create(OnLoginBonusClose);

				executeGameObj = loginBonus.gameObject;
				break;
		}
	}

	/// <summary>
	/// 無料ガチャページからの戻り値
	/// </summary>
	/// <param name="res"></param>
	private static void OnFreeGachaWindowResult(GameConstants.WindowResult res)
	{
	}

	/// <summary>
	/// セールページからの戻り値
	/// </summary>
	/// <param name="res"></param>
	private static void OnSaleWindowResult(GameConstants.WindowResult res)
	{
	}

	/// <summary>
	/// クエストフィールド移動確認ボックスからの戻り値
	/// </summary>
	/// <param name="res"></param>
	private static void OnQuestAcceptYesNoButtonClick(bool res)
	{
		// Runs only on Yes. QuestFieldPrepare is requested even when no entrance is found, in
		// which case no move command is issued.
		if (res)
		{
			//n_ID1513、クエストのフィールドの入口を探す
			FieldEntranceElement entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(menuIconDatas.fieldNo, 0);

			if (entrance != null)
			{
				//n_ID1518、クエストフィールドに移動するコマンドを実行
				GameCommandApi.RequestCommand("MoveCommon", new object[] { entrance.field_no, entrance.position_x, entrance.position_y, entrance.position_z, entrance.angle });
			}

			// The PlayerPrefs key below is built from questNo, so it must be written before
			// fieldNo and questNo are reset to 0. For example, player 12 with quest 7 gives
			// "QuestAccept_12_7".
			GameCommandApi.RequestCommand("QuestFieldPrepare", new object[] { menuIconDatas.fieldNo });

			//受領済みを記録
			UnityEngine.PlayerPrefs.SetInt(string.Format("QuestAccept_{0}_{1}", NetManager.inst.mainPlayer.playerNo, menuIconDatas.questNo), 1);

			//n_ID1720、フィールド番号とクエスト番号を初期化
			menuIconDatas.fieldNo = 0;
			menuIconDatas.questNo = 0;

			//メニューアイコン削除
			DeleteIcon(MenuIconDatas.IconKind.Quest);
		}
	}

	/// <summary>
	/// n_ID1431、帰還するかの問い合わせウィンドウからの戻り値
	/// </summary>
	/// <param name="res"></param>
	private static void OnReturnHomeYesNoButtonClick(bool res)
	{
		// On Yes, any running auto-guide is stopped before the countdown starts. On No, this
		// restores the main UI and joystick that the HomeReturn click had hidden.
		if (res)
		{
			//n_ID1967、自動移動中の場合
			if (PlayerController.inst.autoGuideController.IsRunning)
			{
				//n_ID1968、移動を終了
				PlayerController.inst.autoGuideController.StopNodeOnError(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID5858));
			}

			ReturnHome(OnMoveToHomeReturnAreaComplete);
		}
		else
		{
			UIManager.MainUIVisible = true;
			UIManager.playerControlPad.directionJoystick.ResetPos();
		}
	}

	/// <summary>
	/// ログインボーナスを閉じた時の処理
	/// </summary>
	private static void OnLoginBonusClose()
	{
		// Restores the main UI hidden when the LoginBonus click opened the display.
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// n_ID1432、ホーム帰還処理の完了時の処理
	/// </summary>
	private static void OnMoveToHomeReturnAreaComplete()
	{
		UIManager.MainUIVisible = true;
		UIManager.playerControlPad.directionJoystick.ResetPos();
	}


	/// <summary>
	/// ホームへの帰還カウントダウンを表示し、確定時にホームへ移動する
	/// </summary>
	/// <param name="onFinish"></param>
	public static void ReturnHome(Action onFinish)
	{
		//n_ID1591、ホームに戻るまでの秒数
		ConstElement constData = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.HOME_RETURN_WAIT_SEC);

		// The wait in seconds comes from the first value of the HOME_RETURN_WAIT_SEC constant,
		// defaulting to 5 when the constant is absent.
		int homeReturnSec;

		//n_ID1592、定数データが見つかった場合
		if (constData != null)
		{
			//n_ID1593、int型に変換
			homeReturnSec = int.Parse(constData.value[0]);
		}
		else
		{
			//n_ID1594、見つからなかった場合、固定値として5を設定
			homeReturnSec = 5;
		}

		// The callback receives isOK from the countdown. On OK it moves to the home entrance if
		// one is found, and always requests RendererDeform for the home field. On cancel it stops
		// a running auto-guide. onFinish is invoked in both cases and must not be null.
		CountDownUI.Create(homeReturnSec, StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2128), StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID5512), StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID2770), (isOK) => {

			if (isOK)
			{
				//n_ID1595、ホームフィールドの入口を探す
				FieldEntranceElement fieldEntry = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(NetManager.inst.homeFieldNo, 0);

				//入口が見つかった場合
				if (fieldEntry != null)
				{
					//n_ID1979、フィールドに移動する
					GameCommandApi.RequestCommand("MoveCommon", new object[] { fieldEntry.field_no, fieldEntry.position_x, fieldEntry.position_y, fieldEntry.position_z, fieldEntry.angle });
				}

				//n_ID1980、ホームのフィールド番号を指定してコマンドを実行
				GameCommandApi.RequestCommand("RendererDeform", new object[] { NetManager.inst.homeFieldNo });
			}
			//n_ID1967、キャンセル時、自動移動中の場合
			else if (PlayerController.inst.autoGuideController.IsRunning)
			{
				//n_ID1968、移動を終了
				PlayerController.inst.autoGuideController.StopNodeOnError(StringTable.GetStringTable((StringTable.TableData)GameDefine.message.MessageText_C_ElementID.m_ID5858));
			}

			//n_ID1582、終了時の処理を実行
			onFinish.Invoke();
		});
	}

	
	/// <summary>
	/// ホーム帰還アイコンを表示する条件が満たされているかを判定し、UIに表示する
	/// </summary>
	public static void CheckCreateHomeReturnIcon()
	{
		//n_ID1599、ネットマネージャーが見つからない場合
		if (NetManager.inst == null)
		{
			// Without NetManager there is no channel or home field to compare, so the icon is left
			// as it is.
			return;
		}

		//WvWサーバーの場合
		if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
		{
			// On WvW worlds the icon is neither added nor removed here.
			return;
		}

		//n_ID1600、チャンネルフィールド番号
		int channelFieldNo = NetManager.inst.channelFieldNo;

		//n_ID1601、ホームフィールド番号
		int homeFieldNo = NetManager.inst.homeFieldNo;

		//n_ID1602、ホーム帰還エリアのフィールド番号を取得
		int? homeReturnFieldNo = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry("HOME_RETURN_FIELD_NO");

		//n_ID1603、UI表示条件
		//1、ホーム帰還アイコンの表示設定が有効
		//2、ホーム帰還エリアのフィールド番号が取得できる
		//3、チャンネルフィールドとホームフィールドが異なる
		//4、ホーム帰還エリアのフィールド番号と、ホームのフィールド番号が一致する

		//n_ID1604、条件に当てはまらない場合
		if (!CommonApi.LoadHomeReturnIconEnable() || null == homeReturnFieldNo || channelFieldNo.Equals(homeFieldNo) || !homeFieldNo.Equals(homeReturnFieldNo.Value))
		{
			//n_ID1919、UIにホーム帰還アイコンは表示しない
			DeleteIcon(MenuIconDatas.IconKind.HomeReturn);
		}
		//n_ID1606、条件に当てはまる場合
		else
		{
			//n_ID1912、UIにホーム帰還アイコンを表示する
			AddIcon(MenuIconDatas.IconKind.HomeReturn);
		}
	}


	/// <summary>
	/// クエスト受領機能のアイコンを表示する条件が満たされているかを判定し、UIに表示する
	/// </summary>
	public static void CheckCreateQuestAcceptIcon(FieldElement ele)
	{
		// Returns without changes when NetManager is missing, or when ele is null and the channel
		// field cannot be found.
		if (NetManager.inst == null)
		{
			return;
		}

		//フィールドが指定されていない場合、チャンネルフィールドを探す
		if (ele == null)
		{
			ele = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);

			if (ele == null)
			{
				return;
			}
		}

		// The icon is always cleared first and then re-added only if the setting is on and the
		// field type is Map or PublicSpace. AddIcon's own check still blocks it on WvW servers.
		DeleteIcon(MenuIconDatas.IconKind.QuestAccept);

		//表示設定が無効な場合、UIにクエスト受領を表示しない
		if (CommonApi.LoadQuestAcceptIconEnable() == false)
		{
			return;
		}

		if (ele.field_type == FieldType.Map || ele.field_type == FieldType.PublicSpace)
		{
			AddIcon(MenuIconDatas.IconKind.QuestAccept);
		}
	}
}
