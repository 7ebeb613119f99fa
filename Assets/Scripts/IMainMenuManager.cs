/*
 * Abstract base for the in-game main menu that opens one sub-window per menu kind and decides
 * which kinds are currently allowed. CreateUIManager creates the window for a kind and usually
 * keeps it in m_NowManagerObj. Because most cases create only while that slot is empty, one
 * slot-held window exists at a time. DeleteNowManagerObj destroys whatever the slot holds.
 * GetEnable gives a per-kind availability answer from scene, PvP and server state. Subclasses
 * supply visibility, open/close animation, focus objects, button positions and the exit button.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// メインメニューマネージャー
/// </summary>
public abstract class IMainMenuManager : UiPanelControl
{
	/// <summary>
	/// UIManagerの種類
	/// </summary>
	public enum UIManagerKind
	{
		/// <summary>
		/// ステータス
		/// </summary>
		STATUS,
		/// <summary>
		/// プロフィール
		/// </summary>
		PROFILE,
		/// <summary>
		/// スキル
		/// </summary>
		SKILL,
		/// <summary>
		/// エモーション
		/// </summary>
		EMOTION,
		/// <summary>
		/// チャットログ
		/// </summary>
		CHAT_LOG,
		/// <summary>
		/// 装備
		/// </summary>
		EQUIP,
		/// <summary>
		/// アバター
		/// </summary>
		AVATAR,
		/// <summary>
		/// 荷物
		/// </summary>
		ITEM_BAG,
		/// <summary>
		/// ボーナス 
		/// </summary>
		BORNUS,
		/// <summary>
		/// フレンド
		/// </summary>
		FRIEND,
		/// <summary>
		///  ブラックリスト
		/// </summary>
		BLACK_LIST,
		/// <summary>
		///  メール
		/// </summary>
		MAIL,
		/// <summary>
		///  パーティー
		/// </summary>
		PARTY,
		/// <summary>
		///  ギルド
		/// </summary>
		GUILD,
		/// <summary>
		///  設定
		/// </summary>
		CONFIG,
		/// <summary>
		///  チャンネル選択
		/// </summary>
		CHANNEL,
		/// <summary>
		///  ヘルプブック
		/// </summary>
		HELP_BOOK,
		/// <summary>
		///  入会希望
		/// </summary>
		APPLY,
		/// <summary>
		///  アチーブ
		/// </summary>
		ACHIEVE,
		/// <summary>
		///  ゲーム内クエスト
		/// </summary>
		QUEST,
		/// <summary>
		/// ログアウト確認
		/// </summary>
		LOG_OUT,
		/// <summary>
		/// マイページ
		/// </summary>
		MYPAGE,
		/// <summary>
		/// WEB_SHOP
		/// </summary>
		WEB_SHOP,
		/// <summary>
		/// ショップのメール抜きメールボックス
		/// </summary>
		SHOP_MAIL_BOX,
		/// <summary>
		/// ステータスエフェクト
		/// </summary>
		STATUS_EFFECT,
		/// <summary>
		/// メール全一覧
		/// </summary>
		MANAGEMENT_MAIL,
		/// <summary>
		/// 情報表示
		/// </summary>
		INFORMATION,
		/// <summary>
		/// 図鑑一覧
		/// </summary>
		COLLECT_BOOK,
		/// <summary>
		/// ペット図鑑
		/// </summary>
		PET_COLLECTS,
		/// <summary>
		/// モンスター図鑑
		/// </summary>
		MONSTER_COLLECTS,
		/// <summary>
		///  自動ケースセレクト
		/// </summary>
		CASE_SELECT,
		/// <summary>
		/// All all .
		/// </summary>
		All,
	}


	/// <summary>
	/// メニューウィンドウ
	/// </summary>
	public enum MenuWindowKind
	{
		/// <summary>
		/// メインメニュー
		/// </summary>
		MAIN,
		/// <summary>
		/// サブメニュー
		/// </summary>
		SUB,
		ALL,
	}

	/// <summary>
	/// メインメニューが表示中かを返す
	/// </summary>
	public abstract bool Visible { get; set; }

	/// <summary>
	/// 保有しているフォーカスオブジェクトを取得
	/// </summary>
	public abstract GameObject[] GetFocusObjects();
	/// <summary>
	/// コントローラー入力を受け付けるかどうかを返す（trueだと受け付けない）
	/// </summary>
	public abstract bool isEnablePadInputCheck { get; }
	/// <summary>
	/// メインメニューの開く閉じるアニメーション
	/// </summary>
	public abstract IEnumerator MainMenuOpenCloseExec(bool value);

	/// <summary>
	/// ウインドウが開いているかを返す
	/// </summary>
	public abstract bool IsWindowOpen();

	/// <summary>
	/// 閉じるアニメ中かを返す
	/// </summary>
	public abstract bool IsClosing();
	/// <summary>
	/// タイマーの位置
	/// </summary>
	public abstract Vector3 timerPos { get; }
	/// <summary>
	/// 戦闘オプションのボタンの位置
	/// </summary>
	public abstract Vector3 autoButtonPos { get; }

	/// <summary>
	/// 戻るボタンオブジェクト
	/// </summary>
	public abstract GameObject exitButton { get; set; }

	/// <summary>
	/// 戻るボタンオブジェクト生成
	/// </summary>
	public abstract GameObject CreateExitButton(string dispText);

	/// <summary>
	/// 戻るボタンオブジェクト削除
	/// </summary>
	public abstract void DestroyExitButton();

	/// <summary>
	/// 固定メニューが表示できるならON
	/// </summary>
	public abstract void CheckFixedMenuEnabled();

	/// <summary>
	/// 売却中のアイコンの座標
	/// </summary>
	public abstract Vector3 noticeSaleIconPos { get; }
	/// <summary>
	/// イベントのアイコンの座標
	/// </summary>
	public abstract Vector3 pickupEventListIconPos { get; }

	/// <summary>
	/// マネージャー削除用
	/// </summary>
	protected GameObject m_NowManagerObj = null;

	/// <summary>
	/// バッグがいっぱいメッセージフラグ
	/// </summary>
	bool isInventoryFullInformMarkDisp = false;

	/// <summary>
	/// Base implementation only reads and writes the private flag, which starts false; being
	/// virtual, a subclass can route it to other storage.
	/// </summary>
	public virtual bool IsInventoryFullInformMarkDisp
	{
		get { return isInventoryFullInformMarkDisp; }
		set { isInventoryFullInformMarkDisp = value; }
	}

	/// <summary>
	/// 戻る操作可能かのフラグ
	/// </summary>
	protected virtual bool isBackKeyEnable
	{
		// The checks run in order and the first one that fails returns false, so the cheaper
		// menu-state checks run before the player, chat and animation lookups; Visible and
		// IsClosing come from the subclass.
		get
		{
			// メインメニューが表示されていないなら戻るキー入力無効
			if (!Visible)
			{
				return false;
			}

			// 前面に出るポップアップが表示されているなら戻るキー入力無効
			if (OverlayUiPanelControl.isExist)
			{
				return false;
			}

			// プレイヤーが生存しているかのチェック
			if (PlayerController.inst.isDead)
			{
				return false;
			}

			// チャットウィンドウの開閉状態のチェック
			if (UIManager.inst.mainUi.chat_window.IsOpenList)
			{
				return false;
			}

			// 閉じるアニメ中かのチェック
			if (IsClosing())
			{
				return false;
			}

			// Reached only when the menu is shown, no overlay popup exists, the player is alive,
			// the chat list is closed and no close animation is running.
			return true;
		}
	}

	/// <summary>
	/// アレ
	/// </summary>
	public void CreateUIManager(UIManagerKind in_kind)
	{

		// The dead-player and login-in-progress guards return before the switch, so no kind,
		// including LOG_OUT, opens anything in those states.
		if (PlayerController.inst.IsDead)
		{
			return;
		}

		// ログイン処理中は開かない
		if (NetManager.inst.isLoginWorking)
		{
			return;
		}

		// Most cases act only while m_NowManagerObj is null, so a second request while a window is
		// held does nothing until DeleteNowManagerObj clears it; kinds with no case, such as All,
		// fall through and nothing happens.
		switch (in_kind)
		{
			// ステータス
			case UIManagerKind.STATUS:
				{
					// STATUS follows the common pattern: create, store in the slot, then send the
					// help-book message.
					if (m_NowManagerObj == null)
					{
						//ステータスManagerの作成
						m_NowManagerObj = UnityEngine.Object.Instantiate((GameObject)Resources.Load(""));
						m_NowManagerObj.GetComponent<StatusWindowManager>();
						HelpBookManager.m_inst.HelpUpdateMessage(4);
					}
					break;
				}
			// プロフィール
			case UIManagerKind.PROFILE:
				{
					if (m_NowManagerObj == null)
					{
						//プロフィールManagerの作成
						m_NowManagerObj = CommonApi.CreateUi("MainMenu", "");
						m_NowManagerObj.GetComponent<ProfileWindow>();
					}
					break;
				}
			// スキル
			case UIManagerKind.SKILL:
				{
					if (m_NowManagerObj == null)
					{
						//スキルManagerの作成
						m_NowManagerObj = UnityEngine.Object.Instantiate((GameObject)Resources.Load(""));
						m_NowManagerObj.GetComponent<SkillWindowManager>();
						HelpBookManager.m_inst.HelpUpdateMessage(5);
					}
					break;
				}
			// エモーション
			case UIManagerKind.EMOTION:
				{
					// The window is created with an empty result callback, so closing it triggers
					// no follow-up here.
					if (m_NowManagerObj == null)
					{
						//エモーションManagerの作成
						m_NowManagerObj = EmotionMenuExec.Create(delegate(GameConstants.WindowResult res) { }).gameObject;
					}
					break;
				}
			// チャットログ
			case UIManagerKind.CHAT_LOG:
				{
					if (m_NowManagerObj == null)
					{
						//チャットログ
						m_NowManagerObj = CommonApi.CreateUi("MainMenu", "");
						m_NowManagerObj.GetComponent<DetailChatExec>();
					}
					break;
				}
			// 装備
			case UIManagerKind.EQUIP:
				{
					if (m_NowManagerObj == null)
					{
						// Unlike the other kinds, EQUIP sends its help-book message before the
						// window is created.
						HelpBookManager.m_inst.HelpUpdateMessage(2);
						//装備Managerの作成
						m_NowManagerObj = EquipSetManager.Create(EquipSetManager.UI_TYPE.EQUIP);
					}
					break;
				}
			// アバター
			case UIManagerKind.AVATAR:
				{
					if (m_NowManagerObj == null)
					{
						//アバターManagerの作成
						m_NowManagerObj = EquipSetManager.Create(EquipSetManager.UI_TYPE.AVATAR);
					}
					break;
				}
			// 荷物
			case UIManagerKind.ITEM_BAG:
				{
					if (m_NowManagerObj == null)
					{
						//荷物Managerの作成
						m_NowManagerObj = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Menu/ItemBag"));
					}
					break;
				}
			// ボーナス
			case UIManagerKind.BORNUS:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = CommonApi.CreateUi("MainMenu", "Prefabs/Menu/BonusCanpain");
					}
					break;
				}
			// フレンド
			case UIManagerKind.FRIEND:
				{
					// FRIEND does not use m_NowManagerObj; it is gated by the FriendManager
					// instance existing and its own open flag. As a result, DeleteNowManagerObj
					// never closes it, and it can open while another window holds the slot.
					if (FriendManager.m_inst != null && !FriendManager.m_inst.windowOpenFlag)
					{
						FriendManager.m_inst.Create();
						HelpBookManager.m_inst.HelpUpdateMessage(8);
					}
					break;
				}
			// ブラックリスト
			case UIManagerKind.BLACK_LIST:
				{
					if (m_NowManagerObj == null)
					{
						//ブラックリストManagerの作成
						m_NowManagerObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(""));
						// OpenMain is called right after instantiation, so the black list opens on
						// its main view as soon as it is created.
						m_NowManagerObj.GetComponent<BlackListManager>().OpenMain();
					}
					break;
				}
			// メール
			case UIManagerKind.MAIL:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = MailMenuWindow.Create(delegate(GameConstants.WindowResult res) { }).gameObject;
					}
					break;
				}
			// パーティ
			case UIManagerKind.PARTY:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = PartyWindowManager.Create();
						HelpBookManager.m_inst.HelpUpdateMessage(7);
					}
					break;
				}
			// ギルド
			case UIManagerKind.GUILD:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = GuildManager.m_inst.GuildMenuCreate();
						HelpBookManager.m_inst.HelpUpdateMessage(9);
					}
					break;
				}
			// 設定
			case UIManagerKind.CONFIG:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = UnityEngine.Object.Instantiate((GameObject)Resources.Load("Prefabs/Menu/ConfigWindow"));
					}
					break;
				}
			// チャンネル
			case UIManagerKind.CHANNEL:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = CommonApi.CreateUi("MainMenu", "Prefabs/Menu/ChannelWindow");
						// IsInGame is set on the channel window immediately after creation, before
						// it is used.
						m_NowManagerObj.GetComponent<ChannelSelectWindow>().IsInGame = true;
					}
					break;
				}
			// ヘルプブック
			case UIManagerKind.HELP_BOOK:
				{
					// HELP_BOOK also bypasses the slot and only needs the HelpBookManager instance
					// to exist.
					if (HelpBookManager.m_inst != null)
					{
						HelpBookManager.m_inst.Create();
					}
					break;
				}
			// 入会希望
			case UIManagerKind.APPLY:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = CommonApi.CreateUi("MainMenu", "Prefabs/Menu/GuildSidePanel");
					}
					break;
				}
			// アチーブ
			case UIManagerKind.ACHIEVE:
				{
					if (m_NowManagerObj == null)
					{
						// アチーブ
						m_NowManagerObj = AchievementCategoryMenu.Create().gameObject;
					}
					break;
				}
			// ゲーム内クエスト
			case UIManagerKind.QUEST:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = QuestUtil.CreatePCQuestMenu();
					}
					break;
				}
			// ログアウト
			case UIManagerKind.LOG_OUT:
				{
					// 処理
					LogoutTask();
					// LOG_OUT starts LogoutTask without looking at m_NowManagerObj, so the logout
					// dialog can appear even while another window is held.
					break;
				}
			// マイページ
			case UIManagerKind.MYPAGE:
				{
					if (m_NowManagerObj == null)
					{
						// When creation returns null, the slot stays empty and the main UI stays
						// visible; the main UI is hidden only on success.
						var mm = MyPageWindow.CreateMyPageWindow(MyPageWindow.eCalledKind.GAME_MENU);
						if (mm != null)
						{
							m_NowManagerObj = mm.gameObject;
							UIManager.MainUIVisible = false;
						}
					}
					break;
				}
			case UIManagerKind.WEB_SHOP:
				{
					// The two opt-out checks return from the method. Since nothing follows the
					// switch, this has the same effect as break.
					if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop)
					{
						return;
					}

					if (AcShopManager.ignore_ac_shop)
					{
						return;
					}

					if (m_NowManagerObj == null)
					{
						// The shop opens on the sale category with an empty result callback.
						m_NowManagerObj = AcShopManager.Create((result) => { }, AcShopTopWindow.AcShopCategory.SALE_ID).gameObject;
					}
					break;
				}
			// 荷物
			case UIManagerKind.SHOP_MAIL_BOX:
				{
					if (m_NowManagerObj == null)
					{
						// Same pattern as MYPAGE: the slot is filled and the main UI is hidden
						// only when a window is actually returned.
						var window = ShopBoxWindow.Create();
						if (window != null)
						{
							m_NowManagerObj = window.gameObject;
							UIManager.MainUIVisible = false;
						}
					}
					break;
				}
			// ステータスエフェクト
			case UIManagerKind.STATUS_EFFECT:
				{
					// The slot is checked but not filled, so this window is not destroyed by
					// DeleteNowManagerObj. The main UI is hidden here and made visible again only
					// by the window's result callback.
					if (m_NowManagerObj == null)
					{
						//表示をOFF
						UIManager.MainUIVisible = false;
						MyPageStatusEffectWindow.Create(delegate (GameConstants.WindowResult res)
						{
							//表示をONに
							UIManager.MainUIVisible = true;
						});
					}
					break;
				}
			case UIManagerKind.MANAGEMENT_MAIL:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = NoticeMailMenuWindow.Create(delegate (GameConstants.WindowResult res) { }).gameObject;
					}
					break;
				}
			case UIManagerKind.INFORMATION:
				{
					if (m_NowManagerObj == null)
					{
						// The web view runs as a coroutine on this component, so it depends on
						// this object staying active; the slot is left empty.
						StartCoroutine(WebViewShopWindow.OpenInformationWebView(() => { }));
					}
					break;
				}
			// 図鑑共通
			case UIManagerKind.COLLECT_BOOK:
				{
					if (m_NowManagerObj == null)
					{
						// The book is opened for the current player's character number, with no
						// further argument.
						m_NowManagerObj = CollectBookMenuManager.Create(PlayerController.inst.playerStatus.charaNo, null).gameObject;
					}
					break;
				}
			// ペット図鑑
			case UIManagerKind.PET_COLLECTS:
				{
					if (m_NowManagerObj == null)
					{
						m_NowManagerObj = PetCollectionMenu.Create().gameObject;
					}
					break;
				}
			// モンスター図鑑
			case UIManagerKind.MONSTER_COLLECTS:
				{
					if (m_NowManagerObj == null)
					{
						//表示をOFF
						UIManager.MainUIVisible = false;
						// The client is a plain object created with new and not kept anywhere; the
						// slot stays empty, and only the Start callback restores the main UI.
						var d = new MobBook.UIClient();
						d.Start(() =>
						{
							//表示をONに
							UIManager.MainUIVisible = true;
						});
					}
					break;
				}

			// ケースセレクト
			case UIManagerKind.CASE_SELECT:
				{
					// The main UI is hidden before the case menu is created and restored by the
					// close callback passed to CreateMainMenu.
					if (m_NowManagerObj == null)
					{
						//表示をOFF
						UIManager.MainUIVisible = false;
						//コレクションケースマネージャー作成
						m_NowManagerObj = CaseSelectMenu.CreateMainMenu(() =>
						{
							//表示をONに
							UIManager.MainUIVisible = true;
						}).gameObject;
					}
					break;
				}
		}
	}

	/// <summary>
	/// 指定した種類のメニューが可能かどうかを取得する
	/// </summary>
	public virtual bool GetEnable(UIManagerKind menuKind)
	{
		// Groups of kinds share one rule set. Each branch returns directly, so later checks never
		// run once an earlier one decides.
		switch (menuKind)
		{
			// ステータス
			case UIManagerKind.STATUS:
			// プロフィール
			case UIManagerKind.PROFILE:
			// スキル
			case UIManagerKind.SKILL:
			// エモーション
			case UIManagerKind.EMOTION:
			// チャットログ
			case UIManagerKind.CHAT_LOG:
			// ボーナス 
			case UIManagerKind.BORNUS:
				// For the first group, a fixed-shortcut field blocks first; with no PvController
				// the kinds are allowed. Otherwise, for example, isFixedAvatarRules false and
				// isFixedShortcutRules true gives false.
				if (SceneManager.isFixedShortcutField)
				{
					return false;
				}
				if (!PvController.m_inst)
				{
					return true;
				}
				if (PvController.m_inst.isFixedAvatarRules)
				{
					return false;
				}
				return !PvController.m_inst.isFixedShortcutRules;
			// 装備
			case UIManagerKind.EQUIP:
			// アバター
			case UIManagerKind.AVATAR:
			// 荷物
			case UIManagerKind.ITEM_BAG:
				if (SceneManager.isFixedShortcutField)
				{
					return false;
				}
				if (PvController.m_inst)
				{
					if (PvController.m_inst.isFixedAvatarRules)
					{
						return false;
					}
					if (PvController.m_inst.isFixedShortcutRules)
					{
						return false;
					}
				}
				// In league mode the equipment-type menus close once server time reaches the
				// league matching date. If serverTimeManager is missing, this check is skipped and
				// the result is true.
				if (PvController.m_inst && PvController.m_inst.isLeagueMode)
				{
					if (SceneManager.serverTimeManager && SceneManager.serverTimeManager.SeverTime >= LeagueUtil.GetLeagueMatchingV2Date())
					{
						return false;
					}
				}
				return true;
			// フレンド
			case UIManagerKind.FRIEND:
				// Friends, black list, guild, achievements, quests and the collection books all
				// share the same rule: unavailable on a WvW server group.
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			// ブラックリスト
			case UIManagerKind.BLACK_LIST:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			// メール
			case UIManagerKind.MAIL:
				// Mail needs both tests to pass: not a WvW group and not a sport server group.
				if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo))
				{
					return false;
				}
				return !GameConstants.IsSportServer(ServerInfo.currentServerInfo.serverGroupNo);
			// パーティ
			case UIManagerKind.PARTY:
				return true;
			// ギルド
			case UIManagerKind.GUILD:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			case UIManagerKind.CONFIG:
				return true;
			// チャンネル
			case UIManagerKind.CHANNEL:
				// サーバー番号が3万以上の時はかえれない
				if (30000 <= NetManager.inst.channelFieldNo)
				{
					return false;
				}
				// For the channel case, the field-number test above runs first; for example,
				// channelFieldNo 30000 returns false there. After that come an active tower
				// attack, a post-siege field, a non-lobby WvW field, a field with any versus rule
				// and a field carrying the VS_WISS2019 attribute, and any of these returns false.
				if (TowerAttackController.m_inst != null)
				{
					return false;
				}
				if (TowerAttackController.CheckAfterSiegeField(NetManager.inst.channelFieldNo))
				{
					return false;
				}
				// WvWではロビー以外不可
				if (GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo) &&
					!GlobalResources.GLOBAL_RESOURCES.wvwFieldData.IsLobbyField(NetManager.inst.channelFieldNo))
				{
					return false;
				}
				if (SceneManager.currentField != null)
				{
					if (SceneManager.currentField.field_rule != FieldVsRule.VS_NONE)
					{
						return false;
					}
					if (SceneManager.currentField.add_attr.Contains("VS_WISS2019"))
					{
						return false;
					}
				}
				// The last condition allows channel change only when no guild room edit session
				// exists.
				return GuildRoomEdit.GuildRoomEditManager.GetInstance().edit_manager == null;
			// ヘルプブック
			case UIManagerKind.HELP_BOOK:
				return true;
			// 入会希望
			case UIManagerKind.APPLY:
				return true;
			// アチーブ
			case UIManagerKind.ACHIEVE:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			// ゲーム内クエスト
			case UIManagerKind.QUEST:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			// ログアウト
			case UIManagerKind.LOG_OUT:
				return true;
			// マイページ
			case UIManagerKind.MYPAGE:
				{
					return true;
				}
			case UIManagerKind.WEB_SHOP:
				{
					return true;
				}
			// 荷物
			case UIManagerKind.SHOP_MAIL_BOX:
				// The shop mail box uses the same WvW-only restriction as the other
				// server-dependent kinds.
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			case UIManagerKind.STATUS_EFFECT:
				{
					return true;
				}
			case UIManagerKind.INFORMATION:
				{
					return true;
				}
			case UIManagerKind.MANAGEMENT_MAIL:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			case UIManagerKind.COLLECT_BOOK:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			
			// 図鑑系
			case UIManagerKind.PET_COLLECTS:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);
			case UIManagerKind.MONSTER_COLLECTS:
				return !GameConstants.IsWvWServer(ServerInfo.currentServerInfo.serverGroupNo);

			// ケースセレクト
			case UIManagerKind.CASE_SELECT:
				// The case select menu applies the same field and PvP restrictions as the
				// equipment group, but without the league date check.
				if (SceneManager.isFixedShortcutField)
				{
					return false;
				}
				if (PvController.m_inst)
				{
					// 対人戦ではケース生成不可
					if (PvController.m_inst.isFixedAvatarRules)
					{
						return false;
					}
					if (PvController.m_inst.isFixedShortcutRules)
					{
						return false;
					}
				}
				// After those restrictions pass, the menu is available when either the crystal
				// case or the element case check allows it.
				return CrystalCaseUtil.CrystalCaseEnableCheck() || ElementCaseUtil.ElementCaseEnableCheck();
		}

		// Kinds not listed in the switch, such as All, reach here and count as enabled.
		return true;
	}

	/// <summary>
	/// ログアウト処理
	/// </summary>
	protected void LogoutTask()
	{
		// 表示をOFF
		UIManager.MainUIVisible = false;
		// ログアウトメッセージ
		CommonApi.CreateLogoutDialog((result) =>
		{
			// A false result means the dialog was declined, so the main UI hidden above is shown
			// again. A true result starts the logout, and the UI stays hidden.
			if (!result)
			{
				//表示をON
				UIManager.MainUIVisible = true;
			}
			else
			{
				NetManager.inst.LogoutStart();
			}
		});
	}

	/// <summary>
	/// メニューマネージャ削除
	/// </summary>
	public void DeleteNowManagerObj()
	{
		// The field is not set to null here. Unity's overloaded null check reports a destroyed
		// object as null, which is what lets the null checks in CreateUIManager fill the slot
		// again.
		if (m_NowManagerObj)
		{
			// Unity defers destruction until the end of the current frame, so a CreateUIManager
			// call later in the same frame may still see the slot as occupied.
			Destroy(m_NowManagerObj);
		}
	}
}
