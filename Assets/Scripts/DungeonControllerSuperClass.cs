/*
 * Abstract base for multiplayer room controllers. It builds on-screen timer, member-count, start,
 * auto and exit UI under the UI root. On each fixed update it polls the server for room detail
 * about every 10 seconds and compares the player list with the previous one to post join and leave
 * chat messages. It then runs the per-state hook chosen by `state`. Subclasses set `state`, call
 * SetCountTime to define the countdown window, and override the hooks and the
 * StartButtonExec/ExitButtonExec coroutines, whose yes/no callback drives OnClickTask. The
 * countdown, measured in Time.fixedTime, is passed to every PvpStageEffect found at Awake.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class DungeonControllerSuperClass : UiPanelControl
{
	public enum RoomType
	{
		Challenge,
		Defense,
		Evolution,
		OfficialPv,
		PvGv,
		QuestMap,
		QuestWorldBoss,
		TechBattle,
		TowerAttack,
		UserRaid,
		TotalPointRanking,
	}
	/// <summary>
	/// Implemented by each subclass to identify which kind of room it controls; the base class
	/// never reads it.
	/// </summary>
	public abstract RoomType roomType { get; }

	// オートボタンを消さないタイプか(緑ナミダ用)
	protected abstract bool isMemberDisp { get; }

	/// <summary>
	/// 最大待機時間（秒）
	/// </summary>
	public const int MAX_WAIT_TIME = 600;

	/// <summary>
	/// 最大実行時間（秒）
	/// </summary>
	public const int MAX_PLAY_TIME = 3600;

	/// <summary>
	/// 一人用の最大参加人数
	/// </summary>
	public const int SINGLE_MAX_JOIN_MEMBER = 1;

	/// <summary>
	/// パーティの最大参加人数
	/// </summary>
	public const int PARTY_MAX_JOIN_MEMBER = 6;	

	/// <summary>
	/// ギルドの最大参加人数
	/// </summary>
	public const int GUILD_MAX_JOIN_MEMBER = 20;

	// 背景に使うスプライト名
	protected readonly string BACKGROUND_SPRITE_NAME = "ui_shadow_back.png__GUI__001-183__ui_shadow_back_png";

	// 指定秒表示したら消えるやつ
	protected readonly float DISP_TIME = 5f;

	// 結果画面の表示限界時間
	protected readonly float RESULT_DISP_TIME = 30f;

	// 判定結果表示前の止まり時間
	protected readonly float RESULTDISP_WAIT_TIME = 4f;

	// 情報取得時間
	protected DateTime prevInfoTime = DateTime.FromFileTime(0);

	// 待機表示メッセージ
	protected string waitMsg = string.Empty;

	// マルチ状態
	protected PvController.PvState state;

	// 毎フレーム更新される部屋情報
	protected PvpRoomDetailInfo myRoomDetailInfo;

	// 参加者に名前を流す用
	protected PvpRoomPalyerInfo[] beforeRoomPlayerInfoS;

	// UI表示中かどうか
	private bool uiVisible = true;
	/// <summary>
	/// FixedUpdate re-shows the UI objects only while this is true, so setting it false keeps them
	/// hidden even after a menu window closes.
	/// </summary>
	public bool visible
	{
		get { return uiVisible; }
		set
		{
            // Unity's bool conversion on a GameObject is also false for destroyed objects, so
            // objects already removed with DestroyImmediate are skipped.
            if (countObj)
            {
                CommonUtilBase.SetActiveRecursively(countObj, value);
            }
            if (count2ndObj)
            {
                CommonUtilBase.SetActiveRecursively(count2ndObj, value);
            }
            if (startButton)
            {
                CommonUtilBase.SetActiveRecursively(startButton, value);
            }
            uiVisible = value;
            if (autoButton)
            {
                CommonUtilBase.SetActiveRecursively(autoButton, value);
            }
            if (exitButton)
            {
                CommonUtilBase.SetActiveRecursively(exitButton, value);
            }
        }
	}

    public GameObject StartButtonObj
    {
        get { return startButton; }
    }

    public GameObject ExitButtonObj
    {
        get { return exitButton; }
    }

	#region Count Object

	// 制限時間（カウント）
	protected GameObject countObj;
	protected UILabel countLabel;

	// メンバー人数表示
	protected GameObject memberCountButton { get; set; }
	protected UILabel memberLabel { get; set; }
	/// <summary>
	/// Write-only; it silently does nothing until MemberCountUICreate has located the label.
	/// </summary>
	protected string memberLabelText
	{
		set
		{
			if (memberLabel)
			{
				memberLabel.text = value;
			}
		}
	}

	// プレイヤー人数
	protected GameObject count2ndObj;
	protected UILabel count2ndLabel;

	// カウント表示開始時間
	protected float countStartTime = 0;
	// カウント表示終了時間
	private float countEndTime = 0;

	protected GameObject autoButton;

	protected GameObject startButton;

	protected GameObject exitButton;

	#endregion

	// 一定時間表示してたら消えるやつ用
	protected float dispTime = 0;

    // 参加者リスト
    protected List<int> participantList = null;

    // 制限
    protected int authorityPlayer;
    /// <summary>
    /// Assigned only in MemberExitCheck, so it stays 0 until some participant leaves.
    /// </summary>
    public int AuthorityPlayer
    {
        get { return authorityPlayer; }
    }

    // ダンジョンギミック
    protected Designer.PvpStageEffect[] stageEffects;

	public PvController.PvState GetState()
	{
		return state;
	}

	/// <summary>
	/// 生成したUIと自身を破棄する
	/// </summary>
	public virtual void Delete()
	{
		// startButton and memberCountButton are parented to countObj when they are created, so
		// destroying countObj removes them too.
		if (countObj != null)
		{
			GameObject.DestroyImmediate(countObj, true);
		}
		if (count2ndObj != null)
		{
			GameObject.DestroyImmediate(count2ndObj, true);
		}
		if (autoButton != null)
		{
			GameObject.DestroyImmediate(autoButton, true);
		}
		// Destroying the own object runs OnDestroy, which clears NetManager's damage-annul flag.
		GameObject.DestroyImmediate(gameObject, true);
	}

	protected override void Awake()
	{
		base.Awake();

		// Hides all menu icons and puts shortcuts into normal mode for as long as this controller
		// runs.
		MenuIconExec.IconOnOff(MenuIconDatas.IconKind.All, false);
		ShortCutManager.m_inst.SetNormalMode();

		// The entry and exit checks append to and remove from this list, so they depend on Awake
		// having run first.
		participantList = new List<int>();

        GameSystem.inst.dungenController = this;
		// Stage effects are collected once, so effects spawned later never receive state updates.
		stageEffects = GameObject.FindObjectsOfType<Designer.PvpStageEffect>();
    }

	protected virtual void Start()
	{
		// Only a controller starting in Create shows the waiting message. The {0} slot takes the
		// remaining time as m:ss, e.g. a 600 second countdown gives "10:00". A subclass can
		// replace waitMsg before Start runs.
		if (state == PvController.PvState.Create)
		{
			if (waitMsg == string.Empty)
			{
				waitMsg = StringTable.GetStringTable(StringTable.TableData.PM_LABEL_WAITING_CHARACTER);
			}
			GainItemWindow.ShowGainItemWindow(string.Format(waitMsg, GetCountTimeMinutesText(GetCountTime())), true);
			BattleStartUICreate();
		}
		// Reference time for displays that disappear after DISP_TIME seconds.
		dispTime = Time.fixedTime;
	}

	protected virtual void FixedUpdate()
	{
		// After logout the whole controller and its UI are torn down and nothing else runs this
		// frame.
		if (!NetManager.inst.isLogin)
		{
			Delete();
			return;
		}

		#region アクティブ制御

		// The activeInHierarchy checks make each object toggle once per change instead of on every
		// frame.
		if (UIManager.inst.main_menu_manager && UIManager.inst.main_menu_manager.IsWindowOpen())
		{
			if (startButton != null && startButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(startButton, false);
			}
			if (exitButton != null && exitButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(exitButton, false);
			}
			if (countObj != null && countObj.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(countObj, false);
			}
			if (count2ndObj != null && count2ndObj.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(count2ndObj, false);
			}
			if (autoButton != null && autoButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(autoButton, false);
			}
		}
		else if (visible)
		{
			if (startButton != null && !startButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(startButton, true);
			}
			if (exitButton != null && !exitButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(exitButton, true);
			}
			if (countObj != null && !countObj.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(countObj, true);
			}
			if (count2ndObj != null && !count2ndObj.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(count2ndObj, true);
			}
			if (autoButton != null && !autoButton.activeInHierarchy)
			{
				CommonUtilBase.SetActiveRecursively(autoButton, true);
			}
		}

		#endregion

		#region フレーム落ち防止で10秒置きに更新

		// prevInfoTime starts at the file-time epoch, so the first eligible frame polls
		// immediately. It is stamped before the request, so a slow reply does not cause repeated
		// requests.
		if (state != PvController.PvState.Non && state != PvController.PvState.End &&
			DateTime.Now - prevInfoTime >= TimeSpan.FromSeconds(10))
		{
			prevInfoTime = DateTime.Now;

			// The reply arrives asynchronously; only a reply that carries a value replaces the
			// room info.
			CommonApi.PvpGetRoomDetailStart(dst =>
				{
					if (dst.HasValue)
					{
						RoomInfoUpdate(dst.Value);
					}
                    // Only the player listed first in the room keeps the start button; every other
                    // client removes it.
                    if (startButton != null &&
                        myRoomDetailInfo.playerInfoS[0].character_no != PlayerController.inst.fieldPlayer.playerNo)
                    {
                        GameObject.DestroyImmediate(startButton);
                    }
                }
			);
		}

		#endregion

		// Non and any other state run no hook, so such a controller only keeps its UI visibility
		// in sync.
		switch (state)
		{
			case PvController.PvState.Create:
				CreateStateExec();
				break;
			case PvController.PvState.Waiting:
				WaitingStateExec();
				break;
			case PvController.PvState.Stundby:
				StundbyStateExec();
				break;
			case PvController.PvState.Playing:
				PlayingStateExec();
				break;
			case PvController.PvState.End:
				EndStateExec();
				break;
			case PvController.PvState.ExitWait:
				ExitWaitStateExec();
				break;
		}

		// カウントダウン
		int countTime = GetCountTimeRaw();

		// The raw value goes negative once time runs out, and effects receive it unclamped, unlike
		// GetCountTime.
		for (int i = 0; i < stageEffects.Length; i++)
		{
			var stageEffect = stageEffects[i];
			stageEffect.UpdatePvState(state, countTime);
		}
	}

	/// <summary>
	/// The old list must be saved before myRoomDetailInfo is overwritten, because both checks
	/// compare old against new. While the saved array is null, both checks return early, so that
	/// snapshot announces nobody.
	/// </summary>
	protected virtual void RoomInfoUpdate(PvpRoomDetailInfo in_info)
	{
		// 参加者変化を見る前はmyRoomDetailInfoに古いボスルーム情報が入っているので別に取っておく
		beforeRoomPlayerInfoS = myRoomDetailInfo.playerInfoS;

		// 受信タイムと取得部屋を格納
		prevInfoTime = DateTime.Now;
		myRoomDetailInfo = in_info;

		// 参加者追加チェック
		MemberEntryCheck();
		// 参加者退出チェック
		MemberExitCheck();
	}

	protected virtual void CreateStateExec() { }
	protected virtual void WaitingStateExec() { }
	protected virtual void StundbyStateExec() { }
	protected virtual void PlayingStateExec() { }
	protected virtual void EndStateExec() { }
	/// <summary>
	/// Returning to Non stops both the server polling and the per-state dispatch.
	/// </summary>
	protected virtual void ExitWaitStateExec() { state = PvController.PvState.Non; }

	#region UI

	/// <summary>
	/// カウントのUIを生成する
	/// </summary>
	protected virtual void CountUICreate()
	{
		// 戦いの残り時間を表示

		if (countObj)
		{
			// Idempotent: a second call keeps the existing panel.
			return;
		}

		var parent = GameObject.Find(GameConstants.UI_ROOT_PATH);

		countObj = NGUITools.AddChild(parent);
		countObj.name = "Wait Time";
		countObj.transform.localPosition = UIManager.inst.GetTimerPosition();

		UISlicedSprite backSurface = UIUtil.CreateUIFilledSprite(AtlasResources.inst.main_atlas1, BACKGROUND_SPRITE_NAME, countObj, "backSurface");
		backSurface.pivot = UIWidget.Pivot.TopLeft;
		backSurface.enabled = true;

		countLabel = UIUtil.CreateTextLabel(countObj);
		countLabel.effectStyle = UILabel.Effect.Outline;
		countLabel.effectColor = Color.black;

		// The member-display layout uses a larger panel that leaves room for the member count
		// button. The label x sits near the middle of the backing: 135 of 270, or 103 of 200.
		if (isMemberDisp)
		{
			backSurface.transform.localScale = new Vector3(270, 95, 1);
			countLabel.transform.localScale = new Vector3(32, 34, 1);
			countLabel.transform.localPosition = new Vector3(135, -48, -5);
		}
		else
		{
			backSurface.transform.localScale = new Vector3(200, 75, 1);
			countLabel.transform.localScale = new Vector3(28, 30, 1);
			countLabel.transform.localPosition = new Vector3(103, -38, -5);
		}
	}

	/// <summary>
	/// Needs countObj, because this panel is positioned relative to it and is left out without it.
	/// </summary>
	protected virtual void Count2ndUICreate()
	{
		// プレイヤー人数を表示

		if (countObj == null)
		{
			return;
		}
		if (count2ndObj != null)
		{
			return;
		}

		var parent = GameObject.Find(GameConstants.UI_ROOT_PATH);
		count2ndObj = NGUITools.AddChild(parent);
		count2ndObj.name = "Member count";

		var back = UIUtil.CreateUIFilledSprite(AtlasResources.inst.main_atlas1, "ui_shadow_back.png__GUI__001-183__ui_shadow_back_png", count2ndObj, "backSurface");
		back.pivot = UIWidget.Pivot.TopLeft;
		back.transform.localPosition = new Vector3(back.transform.localPosition.x, back.transform.localPosition.y - 10, back.transform.localPosition.z);
		back.transform.localScale = new Vector3(270, 70, 1);
		back.enabled = true;

		count2ndLabel = UIUtil.CreateTextLabel(count2ndObj);
		count2ndLabel.transform.localScale = new Vector3(32, 34, 1);
		count2ndLabel.transform.localPosition = new Vector3(135, -48, -5);
		count2ndLabel.effectStyle = UILabel.Effect.Outline;
		count2ndLabel.effectColor = Color.black;

		if (isMemberDisp)
		{
			// x is the left edge of the UI root. The panel sits 70 or 100 units below the timer,
			// matching the taller or shorter timer backing.
			count2ndObj.transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f, countObj.transform.localPosition.y - 70, 5);
		}
		else
		{
			count2ndObj.transform.localPosition = new Vector3(-GameSystemBase.UIRootWidth * 0.5f, countObj.transform.localPosition.y - 100, 5);
		}
	}

	/// <summary>
	/// Idempotent, like the other creators.
	/// </summary>
	protected virtual void AutoButtonCreate()
	{
		if (autoButton)
		{
			return;
		}

		this.autoButton = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "AutoButton_GUI_019", true);
		this.autoButton.transform.localPosition = UIManager.inst.GetAutoButtonPosition();
	}

	/// <summary>
	/// The button is parented to countObj, so nothing is created without it.
	/// </summary>
	protected virtual void StartButtonCreate()
	{
		if (!countObj)
		{
			return;
		}
		if (startButton)
		{
			return;
		}

		// OnClickTask dispatches on the clicked object's name, "ButtonStart".
		startButton = CommonApiBase.CreateUi("W4_01", "ButtonStart");
		startButton.AddComponent<UiComponentControl>().panelControll = this;
		startButton.transform.parent = countObj.transform;

		var label = startButton.transform.Find("label_title").GetComponent<UILabel>();
		label.text = StringTable.GetStringTable(StringTable.TableData.PVP_LABEL_BATTLE_START);

		if (isMemberDisp)
		{
			startButton.transform.localPosition = new Vector3(195, 12.5F, 0);
			// The first listed player, the one who keeps the start button after polling, gets it
			// moved to (-5, -80).
			if (myRoomDetailInfo.playerInfoS[0].character_no == PlayerController.inst.fieldPlayer.playerNo)
			{
				startButton.transform.localPosition = new Vector3(-5, -80, 0);
			}
		}
	}

	protected virtual void BattleStartUICreate()
	{
		// The start caption is scaled explicitly, while the finish caption below keeps its
		// pixel-perfect size.
		BattleUICreate(AtlasResources.inst.main_atlas1, "GetCaption_26", new Vector3(563, 93, 1));
	}

	protected virtual void BattleFinishUICreate()
	{
		BattleUICreate(AtlasResources.inst.main_atlas2, "GetCaption_23", null);
	}

	/// <summary>
	/// Creates a caption that fades in from alpha 0 over one second, independent of time scale.
	/// When the fade finishes it calls End on the caption, and the receiver is set with a still
	/// time of 2 and to destroy the caption at its end.
	/// </summary>
	protected void BattleUICreate(UIAtlas atlas, string spriteName, Vector3? localScale)
	{
		var parent = GameObject.Find(GameConstants.UI_ROOT_PATH);
		var back = NGUITools.AddSprite(parent, atlas, spriteName);
		back.MakePixelPerfect();
		if (localScale != null)
		{
			back.transform.localScale = localScale.Value;
		}
		var fade = back.gameObject.AddComponent<TweenColor>();
		fade.from.a = 0;
		fade.duration = 1;
		fade.delay = 0;
		fade.method = UITweener.Method.EaseInOut;
		fade.style = UITweener.Style.Once;
		fade.ignoreTimeScale = true;
		fade.eventReceiver = back.gameObject;
		fade.callWhenFinished = "End";
		var eventReceiver = back.gameObject.AddComponent<TweenColorOutReceiver>();
		eventReceiver.endToDestroy = true;
		eventReceiver.stillTime = 2;
	}

	#endregion

	#region Member Count System

	/// <summary>
	/// メンバーカウント管理の生成
	/// </summary>
	protected virtual void MemberCountUICreate()
	{
		// Member counts exist only for room types with isMemberDisp.
		if (!isMemberDisp)
		{
			return;
		}

		memberCountButton = CommonApiBase.CreateUi("MemberCountButton", "BikkuriButton_Scale");
		memberCountButton.AddComponent<UiDelegateComponent>().OnClickEvent += () =>
		{
			StartCoroutine(MemberCountButtonExec());
		};
		memberCountButton.transform.localPosition = new Vector3(0, -80, 0);
		memberLabel = memberCountButton.transform.Find("label_title").GetComponent<UILabel>();

		// If countObj is missing, the button stays unparented and its label is not filled in.
		if (!countObj)
		{
			return;
		}
		else if (!memberCountButton)
		{
			return;
		}
		memberCountButton.transform.parent = countObj.transform;
		UpdateMemberCountUI();
	}

	/// <summary>
	/// 参加人数の更新
	/// </summary>
	protected virtual void UpdateMemberCountUI()
	{
		if (!isMemberDisp)
		{
			return;
		}

		// Counts every entry, including authority-type ones. With 3 entries and maximum_join 6,
		// the values 3 and 6 fill GUILD_UI_1.
		var currentNum = myRoomDetailInfo.playerInfoS.Length;
		var maxNum = myRoomDetailInfo.maximum_join;
		memberLabelText = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_UI_1), currentNum, maxNum);
	}

	/// <summary>
	/// 参加人数ボタンを押した時の処理
	/// </summary>
	protected virtual IEnumerator MemberCountButtonExec()
	{
		// The main UI is hidden and a connect dialog is shown while the friend list loads. If the
		// callback never fires, the empty array is passed on.
		UIManager.MainUIVisible = false;
		CommonUtilBase.CreateConnectDialog();
		FriendInfo[] firendInfo = new FriendInfo[0];
		yield return CommonApi.ListingFriend(info => firendInfo = info, true);
		CommonUtilBase.DeleteConnectDialog();

		var window = RoomMemberListExec.Create(res =>
		{
		}, firendInfo);

		// Waits until the member list window has been destroyed, then restores the main UI.
		yield return new WaitWhile(() => window);

		UIManager.MainUIVisible = true;
	}

	#endregion

	#region Count Time

	/// <summary>
	/// startTime is a Time.fixedTime stamp and endTime is the duration in seconds, not an absolute
	/// end time.
	/// </summary>
	protected virtual void SetCountTime(float startTime, float endTime)
	{
		countStartTime = startTime;
		countEndTime = endTime;
	}

	protected virtual int GetCountTime()
	{
		int countTime = GetCountTimeRaw();

		// 0未満にはしない
		if (countTime < 0)
		{
			countTime = 0;
		}

		return countTime;
	}

	protected virtual int GetCountTimeRaw()
	{
		// Remaining time is the duration minus the elapsed time, truncated toward zero. With start
		// 100, duration 600 and fixedTime 130.7, this gives 569.3, which becomes 569. At fixedTime
		// 701 it gives -1.
		return (int)(countEndTime - (Time.fixedTime - countStartTime));
	}

	#endregion

	#region プレイヤー入退出判定

	/// <summary>
	/// 参加者追加チェック
	/// </summary>
	protected virtual void MemberEntryCheck()
	{
		// Matches players by character_no with a nested scan and skips authority entries. Each
		// unmatched current player is announced and appended to participantList in list order.
		if (beforeRoomPlayerInfoS == null)
		{
			return;
		}

		PvpRoomPalyerInfo[] currentList = myRoomDetailInfo.playerInfoS;
		PvpRoomPalyerInfo[] beforeList = beforeRoomPlayerInfoS;
		for (int i = 0; i < currentList.Length; i++)
		{
			PvpRoomPalyerInfo _c = currentList[i];
			if ((int)_c.team_type == (int)DeckPosition.PvpAuthority)
			{
				continue;
			}

			bool isEquals = false;
			for (int j = 0; j < beforeList.Length; j++)
			{
				PvpRoomPalyerInfo _b = beforeList[j];
				if (_c.character_no == _b.character_no)
				{
					isEquals = true;
					break;
				}
			}
			if (!isEquals)
			{
				// 同一プレイヤーが存在しない場合は入ってきたときの挙動
				PlayerAccessLogCreate(_c.name, true);
				participantList.Add(_c.character_no);
			}
		}
	}

	/// <summary>
	/// 参加者退出チェック
	/// </summary>
	private void MemberExitCheck()
	{
		// Private, unlike the entry check, so subclasses cannot change how departures are handled.
		if (beforeRoomPlayerInfoS == null)
		{
			return;
		}

		PvpRoomPalyerInfo[] beforeList = beforeRoomPlayerInfoS;
		PvpRoomPalyerInfo[] currentList = myRoomDetailInfo.playerInfoS;
		for (int i = 0; i < beforeList.Length; i++)
		{
			PvpRoomPalyerInfo _b = beforeList[i];
			if ((int)_b.team_type == (int)DeckPosition.PvpAuthority)
			{
				continue;
			}

			bool isEquals = false;

			for (int j = 0; j < currentList.Length; j++)
			{
				PvpRoomPalyerInfo _c = currentList[j];
				if (_c.character_no == _b.character_no)
				{
					isEquals = true;
					break;
				}
			}

			if (!isEquals)
			{
				// 同一プレイヤーが存在しない場合は出ていったときの挙動
				participantList.Remove(_b.character_no);

				// Authority passes to the earliest remaining participant in join order. If none
				// remain, the previous value is kept.
				if (0 < participantList.Count)
				{
					authorityPlayer = participantList[0];
				}

				PlayerAccessLogCreate(_b.name, false);
			}
		}
	}

    /// <summary>
    /// 参加者の通知
    /// </summary>
    protected virtual void PlayerAccessLogCreate(string name, bool access)
    {
        // Both messages go to chat as SYSTEM entries, with the player name in the {0} slot.
        string msg = access ?
            string.Format(StringTable.GetStringTable(StringTable.TableData.PVP_LABEL_PLAYER_ENTRY), name) :
            string.Format(StringTable.GetStringTable(StringTable.TableData.PVP_LABEL_PLAYER_EXIT), name);

        // ログを残す
        Chat.AddMessage("System", msg, ChatType.SYSTEM);
    }

	/// <summary>
	/// チーム戦攻撃開始ボタンを押した時の処理
	/// </summary>
	protected virtual IEnumerator StartButtonExec(System.Action<bool> res)
    {
		// The default answer false means the base class never force-starts a room.
		res(false);
		yield return null;
    }

    #endregion

    /// <summary>
    /// 退出ボタンを押した時の処理
    /// </summary>
    protected virtual IEnumerator ExitButtonExec(System.Action<bool> res)
	{
		// The default answer false means ExitStart is not reached unless a subclass answers true.
		res(false);
		yield return null;
    }

	/// <summary>
	/// 退出時にしておきたいことがあったら
	/// </summary>
	protected virtual void ExitExec() { }

	/// <summary>
	/// 強制退出
	/// </summary>
	protected void ExitStart()
	{
		// Removes the timer together with its child buttons, runs the subclass hook, then clears
		// the damage-annul and life-bar PvP flags. `state` is left unchanged.
		GameObject.DestroyImmediate(countObj);
		ExitExec();
		NetManager.inst.isDamageAnnul = false;
        PlayerController.inst.GetLifeBarPanel().pvFlag = false;
	}

    /// <summary>
    /// PVP開始をリクエストする
    /// </summary>
    protected System.Collections.IEnumerator PvpForceStart()
    {
        // A force start is requested only from Waiting.
        if (state != PvController.PvState.Waiting)
        {
            yield break;
        }

        // Starts as a failure value, so a request whose callback never fires changes nothing.
        ServerApiResult result = ServerApiResult.LIMIT_OVER;
        yield return CommonApi.PvpForceStart(
            dst => result = dst
        );

        if (result == ServerApiResult.SUCCESS)
        {
            GameObject.DestroyImmediate(countObj);
            // State is checked again because FixedUpdate hooks keep running during the request and
            // may have moved on.
            if (state == PvController.PvState.Waiting)
            {
                state = PvController.PvState.Stundby;
            }
        }
    }

    /// <summary>
    /// イベント受信
    /// </summary>
	public override void OnChildClick(GameObject component)
	{
		// Runs as a coroutine so that confirmation dialogs can be awaited.
		StartCoroutine(OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		string url = component.name;
		bool yesNoFlag = false;
		if (url != null)
		{
			if (url == "ButtonStart")
			{
				UIManager.MainUIVisible = false;
				// A running auto guide is stopped before the start confirmation.
				if (PlayerController.inst.autoGuideController.IsRunning)
				{
					PlayerController.inst.autoGuideController.StopNodeOnError(
						StringTable.GetStringTable(StringTable.TableData.AUTO_GUIDE_STOP_MESSAGE));
				}

				yesNoFlag = false;
				yield return StartButtonExec((bool res) =>
				{
					yesNoFlag = res;
				});
				// Waiting is checked again because the state may have changed while the dialog was
				// open.
				if (yesNoFlag && state == PvController.PvState.Waiting)
				{
					yield return PvpForceStart();
				}
				UIManager.MainUIVisible = true;
			}
			else if (url == "ExitButton")
			{
				UIManager.MainUIVisible = false;
				// The exit button stays hidden during confirmation so that it cannot be pressed
				// again. Afterwards it is restored only if ExitStart did not remove it.
				CommonUtilBase.SetActiveRecursively(this.exitButton, false);

				yesNoFlag = false;
				yield return ExitButtonExec((bool res) =>
				{
					yesNoFlag = res;
				});
				if (yesNoFlag)
				{
					ExitStart();
				}

				UIManager.MainUIVisible = true;
				if (this.exitButton != null)
				{
					CommonUtilBase.SetActiveRecursively(this.exitButton, true);
				}
			}
		}
	}

    void OnDestroy()
    {
        // Also runs when Delete destroys the object, so the damage-annul flag is cleared on every
        // teardown path.
        NetManager.inst.isDamageAnnul = false;
    }

    /// <summary>
    /// 受信通知イベント
    /// </summary>
	public virtual void ResponseNotify(PvpNotifyType in_type) { }

    /// <summary>
    /// 残り人数変化の受信通知イベント
    /// </summary>
	public virtual void ReceiveEnemyCountNotify(int _remainingCount, int _maxCount) { }

    /// <summary>
    /// 操作可能なオブジェクトを返します。
    /// </summary>
    /// <returns>The focus objects.</returns>
    public virtual GameObject[] GetFocusObjects()
    {
        // Entries may be null when either button was never created or has been destroyed.
        return new GameObject[] { exitButton, startButton };
    }

	/// <summary>
	/// 表示する時間を文字列で表記して返す
	/// </summary>
	/// <param name="in_time">秒表示</param>
	/// <returns>00:00</returns>
	public static string GetCountTimeText(float in_time)
	{
		// Formats as minutes:seconds:centiseconds, e.g. 75.5 gives "01:15:50". Hours are dropped,
		// so 3661 gives "01:01:00".
		if (in_time <= 0)
		{
			return "00:00";
		}

		TimeSpan renketsuTimeSpan = TimeSpan.FromSeconds(in_time);
		return string.Format("{0:00}:{1:00}:{2:00}", renketsuTimeSpan.Minutes, renketsuTimeSpan.Seconds, renketsuTimeSpan.Milliseconds / 10);
	}

	public static string GetCountTimeText(int in_time)
	{
		// The int overload treats its input as milliseconds, e.g. 75500 becomes 75.5 seconds.
		return GetCountTimeText(in_time * 0.001f);
	}

    /// <summary>
    /// With 3725 seconds (1 h 2 m 5 s) this gives "2:05", or "62:05" with includeHour. Days are
    /// always dropped.
    /// </summary>
    public static string GetCountTimeMinutesText(int in_time, bool includeHour = false)
    {
        TimeSpan renketsuTimeSpan = TimeSpan.FromSeconds(in_time);
        return string.Format("{0}:{1:00}", renketsuTimeSpan.Hours * (includeHour ? 60 : 0) + renketsuTimeSpan.Minutes, renketsuTimeSpan.Seconds);
    }

    public static string GetCountTimeMinutesText2(int in_time)
	{
		// Zero or negative input shows "--:--". Hours are dropped, as in the plain variant.
		if (in_time <= 0)
		{
			return "--:--";
		}

		TimeSpan renketsuTimeSpan = TimeSpan.FromSeconds(in_time);
		return string.Format("{0}:{1:00}", renketsuTimeSpan.Minutes, renketsuTimeSpan.Seconds);
	}

	/// <summary>
	/// Gives hours:mm:ss with days dropped, and an empty string for zero or negative input.
	/// </summary>
	public static string GetCountHoursTimeText(float in_time)
	{
		if (in_time <= 0)
		{
			return string.Empty;
		}

		TimeSpan renketsuTimeSpan = TimeSpan.FromSeconds(in_time);
		return string.Format("{0}:{1:00}:{2:00}", renketsuTimeSpan.Hours, renketsuTimeSpan.Minutes, renketsuTimeSpan.Seconds);
	}

	/// <summary>
	/// Days are folded into hours, so 90061 seconds (1 d 1 h 1 m 1 s) gives "25:01:01".
	/// </summary>
	public static string GetCountDayHoursTimeText(float in_time)
	{
		if (in_time <= 0)
		{
			return string.Empty;
		}

		TimeSpan raidTimeSpan = TimeSpan.FromSeconds(in_time);
		return string.Format("{0:00}:{1:00}:{2:00}", raidTimeSpan.Days * 24 + raidTimeSpan.Hours, raidTimeSpan.Minutes, raidTimeSpan.Seconds);
	}
}
