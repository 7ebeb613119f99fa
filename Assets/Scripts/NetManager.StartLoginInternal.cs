/*
 * Runs the whole login or character-change sequence as one coroutine on the network manager,
 * driven step by step by Unity's coroutine scheduler. It first resets client state and shows a
 * loading window while asset downloads finish. It then loops on server authentication and a
 * field-entry request until it gets a usable answer, an error, or gives up and restarts login. On
 * success it loads the player's status, avatar, field, room controllers and menus in a fixed
 * order. It ends by fading back in and releasing work deferred during login. Failures are
 * collected in critical_err_text, so later stages are skipped and a single alert is shown near the
 * end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Avabel.AutoGuide;

public partial class NetManager : MonoBehaviour {
	/// <summary>
	/// With isLogin false and a PlayerInfo given, the server gets a CharaChangeRequest; with
	/// isLogin true, a first-login log and notify setting are handled instead. mapNo is overwritten
	/// by the field number the server returns, so the passed value is not used after entry.
	/// account_room_no is sent with the field request and, when nonzero, restores the room
	/// afterwards.
	/// </summary>
	IEnumerator StartLoginInternal(PlayerInfo? info, bool isLogin, int requestChannel, int mapNo, bool isAvaUpdate, bool isCheckAppVersion, int account_room_no) {
		string critical_err_text = null;
		bool isChangeOrgServer = false;
		bool isLoginOk = false;
		bool isReviewDisp = false;
		bool isSettingUpdated = false;
		MobfieldInResponse mobfieldin = null;
		ChrInfoResponsePacket playerInfo = null;
		PvpRoomDetailInfo? roomDetailInfo = null;
		FieldElement fldEle = null;

		// A running hunt-mode auto guide is stopped with a login message, because the player
		// controller state it relies on is reset just below.
		AutoGuidePlayerController autoGuide = PlayerController.inst ? PlayerController.inst.autoGuideController : null;
		if (autoGuide != null && autoGuide.IsRunning && autoGuide.CurrentAutoType == AutoGuidePlayerController.AutoType.Hunt) {
			autoGuide.StopNodeOnError(StringTable.GetStringTable(StringTable.TableData.AUTO_GUIDE_STOP_LOGIN));
		}

		isLogined = false;
		// invalidGamePlay stays true through the whole sequence and is cleared only after field
		// entry succeeds, near the end of the guild setup.
		SceneManager.invalidGamePlay = true;
		UIManager.MainUIVisible = false;
		ShortCutManager.m_inst.DisableBoostEffect();
		isDamageAnnul = false;
		isBalloonOpen = false;
		isLoginProgress = true;
		// The relogin watcher is put back into its observing state for this attempt.
		reloginState = NetManager.ReloginState.Observe;
		AcShopManager.ignore_ac_shop = false;

		NicoEventMenuManager.Delete();
		mapSpcState = default(NetManager.MapSpecialState);
		MyRoomEdit.MyRoomEditManager.GetInstance().Clear();
		CommonApiBase.AllDeleteUIObject();
		if (SceneManager.portalManager != null) {
			SceneManager.portalManager.Reset();
		}
		SoundManager.inst.BgmFadeOut(1.5f);

		// StartChangeMap is paired with EndChangeMap, which is called with the new field number
		// once login completes.
		SceneManager.autoQuestManager.StartChangeMap();
		// The player controller is reinitialised before any server data arrives, so stale buffs,
		// passives and status from the previous field cannot carry over.
		playerCtrl.InitPC();
		playerCtrl.InitPassibInfo();
		playerCtrl.InitBufInfo();
		playerCtrl.InitServerStatus();

		if (isLogin) {
			yield return FirstLoginLog(Avabel.Context.PlayerPrefsService.ApplicationConfig.FirstLaunchState.BeginLogin);
			Avabel.Context.AlvotoPushService.LastLogin();
		}

		if (isCheckAppVersion) {
			isSettingUpdated = false;
			// When the settings check reports an update, a blocking window is shown and the
			// coroutine ends without logging in. The window counts as closed once its GameObject
			// becomes inactive.
			yield return CommonUtil.CheckAvabelSettingTask((updated) => { isSettingUpdated = updated; }, true);
			if (isSettingUpdated) {
				GameObject fatalWindowObj = CommonApiBase.CreateUi("", "");
				OKWindow fatalWindow = fatalWindowObj.AddComponent<OKWindow>();
				fatalWindowObj.transform.localPosition = new Vector3(0f, 0f, -10f);
				fatalWindow.SetText("", "");
				while (fatalWindowObj.activeSelf) {
					yield return null;
				}
				UnityEngine.Object.DestroyImmediate(fatalWindowObj);
				yield break;
			}
		}

		// isLoginWorking is cleared only at the very end, after the final fade and deferred tasks.
		isLoginWorking = true;
		if (PortraitMode.instance) {
			// The second check after one frame guards against portrait mode having been torn down
			// during that frame.
			yield return null;
			if (PortraitMode.instance) {
				PortraitMode.instance.EndPortrait();
			}
		}

		{
			var sceneManagerState = SceneManager.dlAssetBundle;
			MyDebug.Log("#### CreateLoadingWindow();");
			CreateLoadingWindow(true);
			MyDebug.Log("#### Fade Out");
			FadeOutTask();
			yield return 0;
			HideUGUI();
			GlobalResources globalResources = GlobalResources.GLOBAL_RESOURCES;
			if (sceneManagerState != null) {
				float startProgress = sceneManagerState.CurrentProgressForLogin;
				LoadingWindow loading = loadingWindow.GetComponent<LoadingWindow>();
				// Progress is rescaled so that the bar starts at 0 from wherever the download
				// already was. Example: start 0.2, threshold 0.8, current 0.5 gives
				// (0.5-0.2)/(0.8-0.2) = 0.5. A download failure ends the wait early instead of
				// blocking login.
				float progressRange = displayPriorityOverThreshold - startProgress;
				while (!sceneManagerState.IsDoneForLogin) {
					if (sceneManagerState.PathDownloadFailed != null) {
						break;
					}
					float currentProgress = sceneManagerState.CurrentProgressForLogin;
					float progress = (currentProgress - startProgress) / progressRange;
					loading.SetProgress(progress);
					yield return null;
				}
			}
		}

		if (AvabelSetting.Instance.GetDataOnPlatform().ForceGetProccessMapping) {
			yield return ExchangePacket<GetProcessMappingResponse>((response)=>{
					// An empty mapping response leaves the existing server mapping table
					// untouched.
					if (response.infoS.Length > 0) {
						ServerInfo.currentServerInfo.serverMappingInfoList = TranslateToMappingTable(response.infoS);
					}
				}, new GetProcessMappingRequest());
		}

		// A remembered port pins authentication to one host on that port, while no port uses the
		// full title-server host list. last_connect_port is saved after a successful login, and
		// the port can also change through an origin-server redirect below.
		int? connectPort = last_connect_port != 0 ? (int?)last_connect_port : null;
		int retryCount = 0;
		int retryRound = 0;
		Coroutine avatarTask = null;
		bool isGMLogin = false;

		while (true) {
			int authResult = 0;
			bool authIsGM = false;

			// retryRound only rises after more than five failed auth attempts in a row, so this
			// dialog shows after four full rounds of six failures each. Closing it removes the
			// loading window and starts a relogin.
			if (retryRound > 3) {
				GameObject retryWindowObj = CommonApiBase.CreateUi("", "");
				OKWindow retryWindow = retryWindowObj.AddComponent<OKWindow>();
				retryWindowObj.transform.localPosition = new Vector3(0f, 0f, -650f);
				retryWindow.SetText(StringTable.SystemUI2, StringTable.SystemUI1);
				while (retryWindowObj.activeSelf) {
					yield return null;
				}
				UnityEngine.Object.DestroyImmediate(retryWindowObj);
				DateTime closedTime = DateTime.Now;
				double closedElapsed = (DateTime.Now - closedTime).TotalSeconds;
				if (0d < closedElapsed && closedElapsed < 0.7) {
					yield return new WaitForSeconds(fadeTime - (int)closedElapsed);
				}
				DestroyLoadingWindowNow();
				yield return ReloginStart();
				yield break;
			}

			var hostMapping = ServerInfo.currentServerInfo.serverMappingInfoList;
			HostAndPort[] hosts;
			if (connectPort.HasValue) {
				hosts = new HostAndPort[] { hostMapping.GetHost(connectPort.Value, hostMapping.GetTitleServerHostRandom()) };
			} else {
				hosts = hostMapping.GetTitleServerHostArray(true);
			}

			// The socket is closed before every authentication attempt, so each retry starts from
			// a fresh connection.
			CloseSocket();
			yield return StartAuthInternalNoDialog((result, isGM) => {
				authResult = result;
				authIsGM = isGM;
			}, hosts);

			// Result 16 is success, as in StartAuth; a GM also passes maintenance (3). Any other value
			// uses up one attempt of the current round and tries again on the next frame.
			if (authResult != 16 && !(authResult == 3 && authIsGM)) {
				retryCount++;
				if (retryCount > 5) {
					retryCount = 0;
					retryRound++;
				}
				yield return null;
				continue;
			}
			// A GM who passed maintenance is remembered, so a later critical error shows its alert
			// but continues instead of logging out.
			isGMLogin = authResult == 3 && authIsGM;

			channelLoginState = NetManager.ChannelLoginState.OK;
			// The channel given (the one chosen in the channel select; 0: any) is requested unless world select is active.
			requestChannel = ChannelSelectWindow.isWorldSelect ? channelNo : requestChannel;

			int playerNo = 0;
			if (info.HasValue) {
				playerNo = info.Value.PlayerNo;
			}
			if (isLogin) {
				string key = GameConstants.LOGIN_NOTIFY_DISABLE;
				// Notifications are enabled unless a per-character disable key (the constant plus
				// the player number) exists in PlayerPrefs. Without player info they are always
				// enabled.
				GameSystemBase.NotifyEnable = info.HasValue ? !PlayerPrefs.HasKey(key + info.Value.PlayerNo) : true;
			} else if (info.HasValue) {
				SendPacket(new CharaChangeRequest(info.Value.PlayerNo), true);
			}

			mobfieldin = null;
			ExchangePacket<MobfieldInResponse>((response) => { mobfieldin = response; },
				new MobfieldInRequest(true, isLogin, requestChannel, playerNo, account_room_no));

			// The response callback is polled each frame. Each time the current level's wait from
			// CalcLoginTimeOutWait passes, the level rises and the timer restarts. Passing level 3
			// counts as a timeout, so the total wait is the sum of the waits for levels 1, 2 and
			// 3.
			float requestTime = Time.time;
			int timeoutLevel = 1;
			bool isTimeout = false;
			while (mobfieldin == null) {
				if (Time.time - requestTime > CalcLoginTimeOutWait(timeoutLevel)) {
					timeoutLevel++;
					if (timeoutLevel > 3) {
						isTimeout = true;
						break;
					}
					requestTime = Time.time;
				}
				yield return null;
			}

			if (isTimeout) {
				DestroyLoadingWindowNow();
				yield return new WaitForSeconds(fadeTime);
				yield return CommonApiBase.AlertBoxStart(StringTable.GetStringTable(StringTable.TableData.LOGIN_ERROR_TIMEOUT));
				yield return ReloginStart();
				yield break;
			}

			MapApiResult inResult = mobfieldin.inResult;
			// An origin-server redirect re-authenticates against the returned port, or the last
			// known port when it is 0. retryCount is reset but retryRound is kept.
			// isChangeOrgServer makes a notice appear after login.
			if (inResult == MapApiResult.ChangeOriginServer) {
				int port = mobfieldin.inPort;
				retryCount = 0;
				if (port != 0) {
					connectPort = port;
				} else {
					connectPort = last_connect_port;
				}
				isChangeOrgServer = true;
				yield return null;
				continue;
			}
			if (inResult == MapApiResult.ServerFull) {
				DestroyLoadingWindowNow();
				yield return new WaitForSeconds(fadeTime);
				yield return CommonApiBase.AlertBoxStart(StringTable.GetStringTable(StringTable.TableData.LOGIN_ERROR_SERVER_FULL));
				yield return ReloginStart();
				yield break;
			}
			// Every other failure result maps to one error text and leaves the loop through the
			// break. The text makes the success stages below skip and the alert near the end show.
			if (inResult != MapApiResult.Success) {
				if (inResult == MapApiResult.Maintenance) {
					critical_err_text = AvabelSetting.Instance.MentenansText;
				} else if (inResult == MapApiResult.InSiteMap_GMMapout) {
					critical_err_text = StringTable.SystemUI3;
				} else if (inResult == MapApiResult.In_Subbag_Over) {
					critical_err_text = StringTable.SystemUI1;
				} else {
					critical_err_text = inResult == MapApiResult.Failed ? StringTable.SystemUI6 : StringTable.SystemUI7;
				}
			}
			break;
		}

		if (critical_err_text == null) {
			// The server's world channel, when sent, replaces the current channel number.
			if (mobfieldin.in_world_channel.HasValue) {
				channelNo = mobfieldin.in_world_channel.Value;
			}
			mapNo = mobfieldin.inFieldNumber;
			// Entering a siege field while world select is active switches world first; the
			// callback result is ignored.
			if (TowerAttackController.CheckSiegeField(mapNo) && ChannelSelectWindow.isWorldSelect) {
				yield return ChangeWorld((result) => {}, mapNo);
			}

			// A pending sub-bag dump switches the shortcut set to 0 before dumping, then clears
			// the flag so it runs only once.
			if (isDumpSubbag) {
				ShortCutManager.m_inst.ShortCutChange(0);
				yield return CommonApi.AllDumpInSubbagItem();
				isDumpSubbag = false;
			}

			playerCtrl.InitFinalStatus();
			var drawDist = fieldPlayerManager.GetDrawDist();
			CommonApi.SetObjRecieveRadius(drawDist);

			yield return 0;
			HideUGUI();
			// C# allows no yield inside a try with a catch, so this block runs in one frame.
			// Avatar work is only started here with StartCoroutine and awaited later. Any
			// exception becomes the SystemUI7 critical error.
			try {
				PlayerCamera.inst.enabled = true;

				GraphicsQualityDetailAccess.DetailElements detailAccess = SceneManager.inst.GQAccess_Current;
				if (info.HasValue) {
					AvatarUtilBase.GraphicsQualityType detail = playerCtrl.GetGraphicsQualityByOptionSetting(detailAccess);
					// avatarTask keeps the last avatar coroutine started in this block, and it is
					// awaited just before the field rules are applied.
					avatarTask = StartCoroutine(AvatarUtil.SetAvatarTask(playerCtrl, info.Value, detail));

					int wepCategory = ItemUtil.GetWeaponCategory(info.Value.EquipWeapon1);
					int dualType = ItemUtil.GetDualType(info.Value.EquipWeapon1, info.Value.EquipWeapon2);
					int leftWepCategory = ItemUtil.GetLeftWeaponCategory(info.Value.EquipWeapon2);

					playerCtrl.SetDefaultSkill(
						wepCategory,
						dualType,
						leftWepCategory);
				}
				// fixedAvatarType 0 is the normal avatar path. Any other value applies a pending
				// temporary avatar display first, then updates. The job's default look stands in only
				// when no look is held or coming from the login info.
				if (playerCtrl.fixedAvatarType == 0) {
					if (playerCtrl.GetAvatar != null) {
						if (isAvaUpdate) {
							avatarTask = AvatarUpdate(playerCtrl);
						} else {
							playerCtrl.UpdateGraphicsQualityByOptionSetting(detailAccess);
						}
					} else if (!info.HasValue) {
						avatarTask = StartCoroutine(AvatarUtil.SetVariousTask(playerCtrl, 1, 0));
					}
				} else {
					if (playerCtrl.tempAvatarDisplay != null) {
						playerCtrl.GetAvatar.set(playerCtrl.tempAvatarDisplay);
						playerCtrl.tempAvatarDisplay = null;
					}
					avatarTask = AvatarUpdate(playerCtrl);
				}
				playerCtrl.RemoveAllMasterAnimClip();
				// The seat number from the field response becomes both the manager's and the
				// controller's seat ID, and it is sent again in the ChrInfo request below.
				m_seatNo = mobfieldin.inSeatNumber;
				playerCtrl.seatId = m_seatNo;
				SendPacket(new SkillAdjustStatusRequest(), true);
			}
			catch (Exception) {
				critical_err_text = StringTable.SystemUI7;
			}
		}

		if (critical_err_text == null) {
			// The stat exchange is awaited only to keep request order; its response is discarded.
			yield return ExchangePacket<ChrStatResponsePacket>((response)=>{}, new ChrStatRequestPacket());

			playerInfo = null;
			// playerInfo is read directly afterwards, so this step relies on the trap predicate
			// accepting only non-null responses.
			yield return ExchangePacketWithTrap<ChrInfoResponsePacket>(
				(response) => { playerInfo = response; },
				new ChrInfoRequestPacket(mobfieldin.inSeatNumber),
				(response) => response != null);

			mainPlayer.playerNo = playerInfo.inPlayerNo;
			mainPlayer.playerName = playerInfo.inCharaName;
			// A missing guild_no falls back to the default value.
			mainPlayer.guildNo = playerInfo.guild_no.GetValueOrDefault();
			mainPlayer.alliNo = playerInfo.alli_no;
			if (info.HasValue) {
				playerCtrl.playerStatus.charaNo = info.Value.PlayerNo;
			}
			playerCtrl.guildName = playerInfo.guild_name;
			playerCtrl.LifeBarUpdate();
			if (playerInfo.teamType.HasValue) {
				mainPlayer.teamType = playerInfo.teamType.Value;
			}
			mainPlayer.FieldPlayerCtrl.EventstaffType = playerInfo.eventstaff_type;
			mainPlayer.FieldPlayerCtrl.VoiceID = VoiceSoundManager.GetInstance().VoiceIdSetting(mainPlayer);
			SettingTutorialMovieIcon();
			StartCoroutine(VoiceSoundManager.DownloadResourcePackCoroutine(mainPlayer.FieldPlayerCtrl.VoiceID));

			fldEle = GlobalResources.GLOBAL_RESOURCES.fieldData.find(mapNo);
			// Saving the port here is what makes the next login start pinned to this same server.
			last_connect_port = hostAndPort.port;
			SceneManager.noticeSaleExec.CheckNoticeSale(fldEle);

			// A main-menu layout reserved before login is applied once, then cleared.
			OptionGraphicSettingWindow.MenuType? reserveMenuType = GameSystem.inst.reserveMainMenuType;
			if (reserveMenuType.HasValue) {
				yield return GameSystem.inst.ChangeMainUITask((menu) => {}, reserveMenuType.Value);
				GameSystem.inst.reserveMainMenuType = null;
			}

			roomDetailInfo = null;
			// Room details are fetched only for PvP-rule fields. A null roomDetailInfo later means
			// no room controller is created and any guild farm controller is destroyed.
			if (fldEle.field_rule == FieldVsRule.Pvp) {
				yield return CommonApi.PvpGetRoomDetailStart((detail) => { roomDetailInfo = detail; });
			}

			// A room's map: the room the change named is set again (the login cleared it); the edit map is its layout map.
			if (account_room_no != 0) {
				yield return MyRoomEdit.MyRoomEditManager.GetInstance().SetRoomInfo(() => { }, account_room_no, GlobalResources.GLOBAL_RESOURCES.constData.GetElement("MYROOM_EDIT_FIELD_ID").value[0] == mapNo.ToString());
			}
			yield return ChangeField("", mobfieldin, roomDetailInfo);

			// These manager coroutines are started now and run in parallel with the remaining
			// steps. They are awaited in list order only after the siege-fort check, which in
			// effect waits for all of them.
			var managerCoroutines = new List<Coroutine>();

			// ブラックリスト情報を取得する
			if (!BlackListManager.IsAlreadyGet) {
				managerCoroutines.Add(StartCoroutine(BlackListManager.GetBlackListInfo()));
			}

			// クイックスロットの情報を取得
			managerCoroutines.Add(StartCoroutine(LoadShortCuts(playerInfo.inPlayerNo)));

			if (!VoiceSoundManager.GetInstance().isAlreadyGet) {
				managerCoroutines.Add(VoiceSoundManager.GetInstance().SettingReleaseVoiceList());
			}

			isLogined = true;
			CommonApi.CharSpecialBonusInfoStart((bonusInfo) => {});
			CheckFreeGachaRemaining();

			isLoginOk = true;
			// isLoginOk is preset to true so that it stays true unless the siege-fort check
			// reports otherwise.
			yield return SiegeFortRoomCheck((ok) => { isLoginOk = ok; });

			PlayerController.inst.GetLifeBarPanel().pvFlag = false;
			int idx = 0;
			while (idx < managerCoroutines.Count) {
				yield return managerCoroutines[idx];
				++idx;
			}

			if (roomDetailInfo.HasValue) {
				PvpRoomMode roomMode = roomDetailInfo.Value.roomMode;
				// Most room modes wait for their controller to finish creating. Defense and
				// TotalPointRanking are created without waiting, and modes not listed get no
				// controller.
				switch (roomMode) {
				case PvpRoomMode.Pv:
				case PvpRoomMode.PvTeam:
				case PvpRoomMode.PvFree:
					yield return PvController.CreatePvController(roomDetailInfo.Value);
					break;
				case PvpRoomMode.EvolutionDungeon:
					yield return EvolutionDungeonController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.Quest:
					yield return QuestMapController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.OfficialPv:
					yield return OfficialPvController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.QuestWorldBoss:
					yield return QuestWorldBossMapController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.CDgn:
					yield return CDgnController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.TechBattle:
					yield return TechBattleRoomController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.UserRaid:
					yield return UserRaidMapController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.Defense:
					DefenseController.Create(roomDetailInfo.Value);
					break;
				case PvpRoomMode.TotalPointRanking:
					TotalPointRankingController.Create(roomDetailInfo.Value);
					break;
				}
			}

			if (GuildRoomFarmController.instance != null) {
				if (roomDetailInfo.HasValue) {
					PvpRoomDetailInfo detailInfo = roomDetailInfo.Value;
					// An existing guild farm controller survives only when the new room has the
					// same room_uid, and then it reruns its map-in task. In every other case it is
					// destroyed.
					if (detailInfo.room_uid != GuildRoomFarmController.instance.room_uid) {
						UnityEngine.Object.Destroy(GuildRoomFarmController.instance.gameObject);
					} else {
						StartCoroutine(GuildRoomFarmController.instance.MapInTask());
					}
				} else {
					UnityEngine.Object.Destroy(GuildRoomFarmController.instance.gameObject);
				}
			}

			if (avatarTask != null) {
				yield return avatarTask;
			}

			bool isNonRuleMap = fldEle.is_non_rule_map;
			// Reserved PvP checks are skipped in random dungeons.
			if (!fldEle.is_random_dungeon) {
				CheckPvReserve();
			}

			if (PvStartTimer.inst != null) {
				PvStartTimer.inst.Destroy();
			}

			// Siege fields get their controller and a period of invincibility. The life bar and
			// shortcut set 0 are then refreshed for siege play.
			if (TowerAttackController.CheckSiegeField(fldEle.field_no)) {
				yield return TowerAttackController.Create((controller) => {});
				if (TowerAttackController.m_inst != null) {
					TowerAttackController.m_inst.StartInvincible();
				}
				playerCtrl.LifeBarUpdate();
				ShortCutManager.m_inst.ShortCutChange(0);
			}

			if (mobfieldin.ExistEvent201509) {
				Event201509.EventController.Create();
			}
			if (mobfieldin.ExistAsfGuildBattle) {
				AsfGuildBattle.EventController.Create();
			}
			if (mobfieldin.ExistNicoTeam) {
				yield return NicoEventMenuManager.CreateNicoEventMenu();
			}

			yield return SettingWvW();
			SceneManager.wvwForceObjectManager.Clear();

			if (GuideArrow.inst != null) {
				GuideArrow.inst.DestroyObject();
			}

			// The login bonus request is skipped when a CDgn controller exists (it may have just
			// been created by the room switch above) or a tutorial is running.
			if (CDgnController.m_inst == null && TutorialManager.inst == null) {
				GameSystem.inst.loginBonusReceive.StartLoginBonusRequest(isTitleLogin);
			}

			isReviewDisp = false;
			// The main UI is hidden only while the review page is shown, and visible again
			// afterwards.
			yield return ReviewReminder.CheckReviewTask((disp) => { isReviewDisp = disp; }, channelFieldNo);
			if (isReviewDisp) {
				UIManager.MainUIVisible = false;
				yield return ReviewReminder.ShowReviewPage();
				UIManager.MainUIVisible = true;
			}

			// Achievement sync runs once per session state. The coroutine waits frame by frame for
			// the callback, and the notice appears only when the sync reports true.
			if (GooglePlayGameServicesUtil.IsSignedInGooglePlus() && !GooglePlayGameServicesUtil.IsinitializedSyncGoogleAchievements()) {
				bool? syncResult = null;
				GooglePlayGameServicesUtil.SyncGoogleAchievement((result) => { syncResult = result; });
				while (!syncResult.HasValue) {
					yield return null;
				}
				if (syncResult.Value) {
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.GOOGLE_ACHIEVEMENT_SYNCED), false, Color.yellow);
				}
			}

			PortraitMode.CheckCreatePortraitIcon(fldEle);
			// At zero HP the player is killed and offered a return home only if the controller is
			// already marked dead. Zero HP without that flag does nothing here.
			if (playerCtrl.playerStatus.hp <= 0) {
				if (PlayerController.inst.isDead) {
					playerCtrl.Kill(true);
					StartReturnHomePointDialog();
				}
			} else {
				playerCtrl.SetStandbyAnimation();
			}

			MyRoomEdit.MyRoomEditManager myRoom = MyRoomEdit.MyRoomEditManager.GetInstance();
			if (myRoom.IsMyRoom(mobfieldin.inFieldNumber)) {
				// Layout rooms switch the shortcut bar to normal mode and turn the emotion icon
				// off.
				if (myRoom.is_layout_room) {
					ShortCutManager.m_inst.SetNormalMode();
					MenuIconManagerBase.inst.ChangeEmotionIconSpriteOnOff(false);
				}
			}
			// The emotes the account has unlocked are checked on entering any field (the emote menu waits for it).
			CommonUtilBase.StartCoroutine(EmotionMenuExec.EmotionReleaseCheckTask());

			MenuIconManagerBase.ChangePlace();
			// The emotion shortcut icon is on when there is no main menu manager or no window is
			// open.
			MenuIconExec.IconOnOff(MenuIconDatas.IconKind.EmotionShortCutOn, !UIManager.inst.main_menu_manager || !UIManager.inst.main_menu_manager.IsWindowOpen());
			if (!mobfieldin.isEnableHomeReturnIcon) {
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.HomeReturn);
			} else {
				MenuIconExec.CheckCreateHomeReturnIcon();
			}
			if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.Quest)
				&& PlayerPrefs.HasKey(string.Concat(new object[] { "", mainPlayer.playerNo, "", GameSystem.inst.menuIconDatas.questNo }))) {
				MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Quest);
			}
			if (!PlayerPrefs.HasKey("" + mainPlayer.playerNo.ToString())) {
				MenuIconExec.AddIcon(MenuIconDatas.IconKind.LevelUp);
			}

			// The exit button is always removed and then recreated only on non-rule maps, so it
			// never carries over from the previous field.
			UIManager.inst.DestroyExitButton();
			if (isNonRuleMap) {
				if (UIManager.inst.exit_button == null) {
					UIManager.inst.CreateExitButton();
				}
			}
			FieldElement currentField = SceneManager.currentField;
			// The map name plate is reserved only for fields with a name, and never for instance
			// dungeons or my rooms.
			if (!string.IsNullOrEmpty(currentField.field_jname)
				&& currentField.field_type != FieldType.InstanceDungeon
				&& currentField.field_type != FieldType.MyRoom) {
				SceneManager.ReserveMapNamePlateShow(currentField.field_jname, 1.7f);
			}

			//ギルド情報を取得
			GuildManager.m_inst.GuildApplyCheck();
			GuildManager.m_inst.GetGuildPermmision();
			SceneManager.invalidGamePlay = false;
			CommonApi.GuildRoomOpenCheck();

			QuestInfoPanelManager.Instance.LoadQuestID(mainPlayer.playerNo);
			isGuildRoomOpen = false;

			if (PartyManager.inst != null) {
				PartyManager.inst.PartyReset();
				PartyManager.inst.GetPartyInfoExec();
			}

			if (JobNPCJampManager.IsJump) {
				StartCoroutine(JobNPCJampManager.JumpAfter());
			} else {
				StartCoroutine(JobNPCJampManager.CheckJumpNPC(channelFieldNo, playerCtrl.playerStatus));
			}

			// These field setup tasks are queued rather than run here, so they are processed in
			// order by whatever drains asyncProcessOrderQueue.
			asyncProcessOrderQueue.Enqueue(SceneManager.fieldObjectManager.ResetFieldObjects(channelFieldNo));
			asyncProcessOrderQueue.Enqueue(SetupWvWFieldTask());
			if (GlobalResources.GLOBAL_RESOURCES.fieldStatusData.IsAdjustStatusField(channelFieldNo)) {
				// Adjust-status fields grant the player temporary damage immunity for the
				// invincible time.
				SpecifiedSecondDamageAnnul(GetInvincibleTime());
			}
			GameSystem.inst.questManager.BeginFullUpdate();
			GameSystem.inst.uiManager.main_menu_manager.CheckFixedMenuEnabled();

			ConstElement homeConst = GlobalResources.GLOBAL_RESOURCES.constData.Find("");
			if (homeConst != null && int.Parse(homeConst.value[0]) == mobfieldin.inFieldNumber) {
				LoadHomeFieldNo(() => {});
			}

			if (AccountInfo.inst.is_charged_course && !AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop) {
				CommonApi.ShopCourseAffectStart((result) => {});
			}

			SendMove(PlayerController.inst.transform.position, PlayerController.inst.transform.rotation.eulerAngles);

			if (HelpBookManager.m_inst != null) {
				HelpBookManager.m_inst.HelpUpdateMessage(1);
			}
			// Background loading is lowered once the field is ready. A pending PvP notification
			// raises it again to high after the fade-in.
			Application.backgroundLoadingPriority = ThreadPriority.Low;
		}

		// For a GM maintenance login the alert is shown but execution falls through to the normal
		// finish instead of logging out.
		if (critical_err_text != null) {
			DestroyLoadingWindowNow();
			yield return new WaitForSeconds(fadeTime);
			yield return CommonApiBase.AlertBoxStart(critical_err_text);
			if (!isGMLogin) {
				yield return LogoutStart();
				yield break;
			}
		}

		if (isChangeOrgServer) {
			yield return ChannelSelectWindow.ReturnOriginServerMsg();
		}

		if (ConnectingDialogBase.Inst != null) {
			ConnectingDialogBase.Inst.Destroy();
		}
		if (UGUI.PagedMessageWindow.IsCreated()) {
			UGUI.PagedMessageWindow.DestroyWindow();
		}

		// Login is marked as no longer in progress before the fade-in, so handlers that wait on
		// isLoginProgress can run during the fade.
		isLoginProgress = false;
		NetManager.inst.InitProgressIndex();
		DestroyLoadingWindowNow();
		FadeView.inst.StartFadeIn(fadeTime);
		yield return new WaitForSeconds(fadeTime);

		SceneManager.questProgressManager.ReservationQuestProgressCheck(1.5f, QuestProgressManager.RESERVE_TYPE.DEFAULT);
		// Portal removals deferred during login are applied only now that the field's portals
		// exist, then the list is cleared.
		foreach (int portalId in NetManager.deletePortalId) {
			portalManager.RemoveFromPortalId(portalId);
		}
		NetManager.deletePortalId.Clear();

		// A field change that arrived while login was running is started now, after the loading
		// window is removed.
		if (fieldChangePacket != null) {
			NetManager.inst.DestroyLoadingWindowNow();
			StartChangeField(fieldChangePacket);
		}

		instRoomAuthorityPlayerNo = 0;
		// Chat messages after the last known history number are fetched to fill the gap left by
		// the reconnect.
		if (lastChatHistoryNo != 0L) {
			yield return CommonApi.GetRecentChatLog((result) => {}, lastChatHistoryNo);
		}

		if (pvpNotifyResponsePacket != null) {
			GameSystem.inst.dungenController.ResponseNotify(pvpNotifyResponsePacket.type);
			pvpNotifyResponsePacket = null;
			Application.backgroundLoadingPriority = ThreadPriority.High;
		}

		var assetBundleState = SceneManager.dlAssetBundle;
		bool isFirstLoginLoad = assetBundleState != null && assetBundleState.IsFirstLoginLoad;
		// The finish log and first-login message appear only on the asset bundle state's first
		// login load.
		if (isFirstLoginLoad) {
			yield return FirstLoginLog(Avabel.Context.PlayerPrefsService.ApplicationConfig.FirstLaunchState.Finish);
			SceneManager.npcManager.CreateFirstLoginMessage();
		}

		if (TutorialFlowManager.IsGeneratable(channelFieldNo)) {
			TutorialFlowManager.Create();
		}
		if (PickupEventListExec.IsCreateField() && !PickupEventListExec.Instance) {
			PickupEventListExec.Create();
		}

		SceneManager.autoQuestManager.EndChangeMap(channelFieldNo);

		// The portrait window is initialised from the callback, once background effect loading has
		// run after the effects load.
		EffectManager.BackgroundLoadAfterLoadEffectStart((path) => {
				portraitWindow.Init();
			}, null);

		isLoginWorking = false;
		NetManager.inst.InitProgressIndex();
	}
}
