/*
 * Static game-wide helper API that ties UI creation, networking and skill collision setup
 * together. Many network calls follow one of two shapes: a coroutine that polls NetManager each
 * frame until it reports a login and then sends one packet, or a hand-off of a request packet to
 * NetManager.inst.ExchangePacket with the typed response forwarded to the caller's callback. Skill
 * and trap hit detection is built by resolving a skill's hit groups through GlobalResources tables
 * into AttackCollisionGroupInstance objects, which are registered on an AttackCollisionManager.
 * KPI reporting can drive a full connect-and-login handshake, stepping through NetManager user
 * states in a fixed order before it sends the event and closes the connection.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 共通API
/// </summary>
public partial class CommonApi : CommonUtil
{
	static bool isRequestedInventoryItemList = false;

	/// <summary>
	/// アプリのランダム英字配列
	/// </summary>
	static readonly char[] alphatable = new char[] {
		'A', 'a', 'B', 'b', 'C', 'c', 'D', 'd', 'E', 'e',
		'F', 'f', 'G', 'g', 'H', 'h', 'I', 'i', 'J', 'j',
		'K', 'k', 'L', 'l', 'M', 'm', 'N', 'n', 'O', 'o',
		'P', 'p', 'Q', 'q', 'R', 'r', 'S', 's', 'T', 't',
		'U', 'u', 'V', 'v', 'W', 'w', 'X', 'x', 'Y', 'y',
		'Z', 'z', '0', '1', '2', '3', '4', '5', '6', '7',
		'8', '9'
	};

	/// <summary>
	/// アセットバンドルのBuild出力先
	/// </summary>
	public static readonly string ASSET_SAVE_PATH = "./ab_save/";



	// ***************************
	//   メソッド
	// ***************************
	/// <summary>
	/// Bundle管理を開始する
	/// </summary>
	/// <param name="dst">初期化終了通知先メソッド</param>
	/// <param name="url">ルートURL</param>
	public static Coroutine InitAssetBundleManagerStart(Action<string> dst, string url)
	{
		// Reuses an AssetBundleManager already in the scene if there is one. Otherwise it creates
		// a new GameObject for it and calls Instanciate, so that setup runs only on a freshly made
		// manager.
		AssetBundleManager manager = FindUnityComponent<AssetBundleManager>();
		if (manager == null) {
			manager = new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			manager.Instanciate();
		}
		// The manager gets both the platform-specific URL built from the root and the raw root
		// URL, along with the hash DB file name. It reports completion through dst.
		return manager.initStart(dst, CommonUtil.BuildAssetBundlePatformUrl(url), url, HASH_DB_FILE_NAME);
	}

	/// <summary>
	/// ゲーム初期・起動タスク
	/// </summary>
	public static void InitGameSystemTask()
	{
		// The GameObject name "InitSystem" must match the name that GetInitGameSystemTask searches
		// for with GameObject.Find.
		InitGameSystem task = new GameObject("InitSystem").AddComponent<InitGameSystem>();
		task.StartTask();
	}

	/// <summary>
	/// InitGameSystemの取得
	/// </summary>
	public static InitGameSystem GetInitGameSystemTask()
	{
		InitGameSystem task = null;

		// Returns null when InitGameSystemTask has not run yet, or when the "InitSystem" object is
		// no longer present or inactive, because GameObject.Find only sees active objects.
		GameObject objInitSystem = GameObject.Find("InitSystem");
		if (objInitSystem != null)
		{
			task = objInitSystem.GetComponent<InitGameSystem>();
		}
		return task;
	}

	/// <summary>
	/// デバッグ用メニュー生成
	/// </summary>
	public static GameObject CreateDebugMenu()
	{
		// Loads the debug control UI prefab and attaches SimpleDebugControl to it, so the caller
		// gets a working menu object back.
		GameObject debugMenu = CreateUi("Debug/1_DebugControl");
		debugMenu.AddComponent<SimpleDebugControl>();
		return debugMenu;
	}

	/// <summary>
	/// パーティリクエストプロトコル処理タスク
	/// </summary>
	public static IEnumerator PartyRequestTask(int tgt_id, string tgt_name, string messgae)
	{
		// Prefers the NetManager.inst singleton and falls back to searching the scene when it is
		// not set.
		NetManager manager = NetManager.inst ?? FindUnityComponent<NetManager>();

		// yield return 0 waits one frame, so the request is held back until the login completes
		// rather than being dropped.
		while (manager.isLogin == false)
		{
			yield return 0;
		}

		// Only the target id and the message go into the packet. The target name is not sent.
		manager.SendPacket(MakePartyRequestPacket(tgt_id, messgae));

		yield break;
	}
	/// <summary>
	/// パーティレスポンスプロトコル処理タスク
	/// </summary>
	public static IEnumerator PartyResponsTask(int pc_no, string pc_name)
	{
		NetManager manager = NetManager.inst ?? FindUnityComponent<NetManager>();

		while (manager.isLogin == false)
		{
			yield return 0;
		}

		// Unlike PartyRequestTask, this passes true as SendPacket's second argument.
		manager.SendPacket(MakePartyResponsePacket(pc_no), true);

		yield break;
	}

	/// <summary>
	/// コミュニケーションUIを開く
	/// </summary>
	/// <param name="player">プレイヤー</param>
	/// <returns>コミュニケーションUIのゲームオブジェクト</returns>
	public static GameObject ComminicationUiStart(FieldPlayer player)
	{
		return ComminicationUiStart(player.playerNo, player.playerName, player.SeatId);
	}

	/// <summary>
	/// コミュニケーションUIを開く
	/// </summary>
	/// <param name="no">プレイヤーNo</param>
	/// <param name="name">プレイヤー名</param>
	/// <param name="seatId">配置</param>
	/// <returns>コミュニケーションUIのゲームオブジェクト</returns>
	public static GameObject ComminicationUiStart(int no, string name, SeatNo seatId)
	{
		GameObject dialogObject = null;
		NetManager netManager = FindUnityComponent<NetManager>();
		// Opening the menu on your own player number shows the party-formation dialog. Any other
		// number shows the communication dialog aimed at that player.
		if (no == netManager.mainPlayer.playerNo)
		{
			//パーティ編成ダイアログ
			dialogObject = CreateUi("Communication/1_Party");
		}
		else
		{
			//コミュニケーションダイアログ
			dialogObject = CreateUi("Communication/1_Communication");
			// These fields give the communication menu its target's seat, player number and name.
			// The party dialog for the main player gets none of them.
			dialogObject.GetComponent<ComminicationMenuControl>().targetPcSeatId = seatId;
			dialogObject.GetComponent<ComminicationMenuControl>().targetPcPlayerNo = no;
			dialogObject.GetComponent<ComminicationMenuControl>().targetPcName = name;
        }

        return dialogObject;
    }

	/// <summary>
	/// パーティ参加用通信メニューを開く
	/// </summary>
	/// <param name="no">プレイヤーNo</param>
	/// <param name="name">プレイヤー名</param>
	/// <param name="seatId">配置</param>
	/// <returns>通信メニューのゲームオブジェクト</returns>
	public static GameObject PartyComminicationUiStart(int no, string name, SeatNo seatId)
	{
		// Always builds the party-variant communication menu and fills in all three target fields,
		// with no check against the main player.
		GameObject dialogObject = CreateUi("Communication/1_CommunicationPT");
		dialogObject.GetComponent<ComminicationMenuControl>().targetPcName = name;
		dialogObject.GetComponent<ComminicationMenuControl>().targetPcSeatId = seatId;
		dialogObject.GetComponent<ComminicationMenuControl>().targetPcPlayerNo = no;

		return dialogObject;
	}

	/// <summary>
	/// パーティー申請
	/// </summary>
	/// <param name="info">パーティー申請請求先の情報</param>
	public static Coroutine PartyApplicateStart(PartyAcceptInfo info)
	{
		// Starts PartyApplicateTask through the static StartCoroutine helper, so the caller can
		// yield on the returned Coroutine.
		return StartCoroutine(PartyApplicateTask(info));
	}

	public static IEnumerator PartyApplicateTask(PartyAcceptInfo info)
	{
		NetManager manager = NetManager.inst ?? FindUnityComponent<NetManager>();

		while (manager.isLogin == false)
		{
			yield return 0;
		}

		// The whole PartyAcceptInfo is turned into the application packet only after the login
		// wait has finished.
		manager.SendPacket(MakePartyApplicatePacket(info), true);

		yield break;
	}

	public static IEnumerator PartyRejectTask(int tgt_playerNo, string tgt_name)
	{
		NetManager manager = NetManager.inst ?? FindUnityComponent<NetManager>();

		while (manager.isLogin == false)
		{
			yield return 0;
		}

		// Follows the same wait-for-login-then-send pattern as the other party tasks, sending the
		// reject packet with both the player number and the name.
		manager.SendPacket(MakePartyRejectPacket(tgt_playerNo, tgt_name), true);

		yield break;
	}

	/// <summary>
	/// チャットログを追加する
	/// </summary>
	/// <param name="type">チャット種別</param>
	/// <param name="text">表示テキストID</param>
	public static void ChatLog(ChatType type, string text)
	{
		// Local log entries use an empty sender name. The enum is cast to its int value, so this
		// overload and the int overload end up in the same Chat.AddMessage call.
		Chat.AddMessage("", text, (int)type);
	}

	/// <summary>
	/// チャットログを追加する
	/// </summary>
	/// <param name="type">チャット種別</param>
	/// <param name="text">表示テキストID</param>
	public static void ChatLog(int type, string text)
	{
		Chat.AddMessage("", text, type);
	}

	/// <summary>
	/// サーバ全体チャットを送信する
	/// </summary>
	/// <param name="type">チャット種別</param>
	/// <param name="text">発言内容</param>
	public static void ChatSay(int type, string text)
	{
		NetManager mine = NetManager.inst ?? FindUnityComponent<NetManager>();
		// Nothing is sent while logged out or when the text is empty. The send sound still plays
		// in both cases, unlike the private-chat overload.
		if (mine.isLogin && text != string.Empty)
		{
			string id = "Player";

			// Global chat text is wrapped with the global special wrapper before packing. Private
			// chat uses the local wrapper instead.
			text = ConvertSpecialWapper(text, SPECIAL_WRAPPER_GLOBAL_CHAT);

			// The sender id is the fixed string "Player", and the chat type is narrowed to sbyte
			// for the packet.
			mine.SendPacket(MakeChatSendPacket(id, text, (sbyte)type), true);
		}
		UISoundManager.PlaySound(UISoundManager.SoundType.SendChat);
	}
	/// <summary>
	/// 個人チャットを送信する
	/// </summary>
	/// <param name="targetCharacterNo">送信相手</param>
	/// <param name="type">チャット種別</param>
	/// <param name="text">発言内容</param>
	public static void ChatSay(int targetCharacterNo, int type, string text)
	{
		NetManager mine = NetManager.inst ?? FindUnityComponent<NetManager>();
		if (mine.isLogin && text != string.Empty)
		{
			string id = "Player";

			// The target character number goes into the packet alongside the same fixed id. The
			// sound plays only after a packet is actually sent.
			text = ConvertSpecialWapper(text, SPECIAL_WRAPPER_LOCAL_CHAT);

			mine.SendPacket(MakeChatSendPacket(targetCharacterNo, id, text, (sbyte)type), true);
			UISoundManager.PlaySound(UISoundManager.SoundType.SendChat);
		}
	}

	/// <summary>
	/// 1人目キャラクタ作成
	/// </summary>
	/// <param name="act">キャラ追加結果</param>
	public static Coroutine MakePlayerStart(Action<ChrAddResponsePacket> act, string name, int sexNo, int faceNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo, int setNo)
	{
		return StartCoroutine(MakePlayerTask(act, name, sexNo, faceNo, hairType, hairColorNo, bodyColorNo, jobNo, setNo));
	}

	/// <param name="act">キャラ追加結果</param>
	public static Coroutine MakePlayerStart(Action<ChrAddResponsePacket> act, string name, int sexNo, int faceNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo)
	{
		// This overload forwards setNo as 0.
		return StartCoroutine(MakePlayerTask(act, name, sexNo, faceNo, hairType, hairColorNo, bodyColorNo, jobNo, 0));
	}

	/// <summary>
	/// 1人目キャラクタ作成
	/// </summary>
	static IEnumerator MakePlayerTask(Action<ChrAddResponsePacket> act, string name, int sexNo, int faceNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo, int setNo)
	{
		NetManager mine = NetManager.inst ?? FindUnityComponent<NetManager>();
		// Waits on isAuthLogin rather than isLogin, which is the condition the party and chat
		// helpers use.
		while (!mine.isAuthLogin)// until signed in (the creation screen signs in before it asks)
		{
			yield return 0;
		}

		//キャラの作成
		ChrAddResponsePacket chrAdd = null;
		// Yielding the exchange coroutine suspends this task until ExchangePacket finishes. The
		// lambda stores the response into chrAdd.
		yield return mine.ExchangePacket((ChrAddResponsePacket res) => { chrAdd = res; }, MakeChrAddPacket(name, sexNo, faceNo, hairType, hairColorNo, bodyColorNo, jobNo, setNo));

		//結果は関数を通して返す
		if (null != act)
		{
			// act receives whatever the callback stored, and chrAdd starts as null.
			act(chrAdd);
		}

		yield break;
	}

	/// <summary>
	/// キャラクタ削除
	/// </summary>
	public static Coroutine DeletePlayerStart(Action<PacketResult> act, int playerNo)
	{
		return StartCoroutine(DeletePlayerTask(act, playerNo));
	}
	static IEnumerator DeletePlayerTask(Action<PacketResult> act, int playerNo)
	{
		NetManager mine = NetManager.inst ?? FindUnityComponent<NetManager>();
		while (!mine.isAuthLogin)// until signed in (the select screen signs in before it asks)
		{
			yield return 0;
		}

		//キャラの削除
		PacketResult res = null;
		// Same exchange-and-capture pattern as character creation. res starts null and is filled
		// by the response callback.
		yield return mine.ExchangePacket((PacketResult r) => { res = r; }, MakeChrDeletePacket(playerNo));

		//完了通知
		if (null != act)
		{
			act(res);
		}

		yield break;
	}

	/// <summary>
	/// トラップコリジョン初期化。
	/// プレイヤーの出現位置、ゲートなどのトラップ情報を反映する
	/// </summary>
	/// <param name="mane">移動対象</param>
	/// <param name="trapInfoS">設置トラップ情報</param>
	public static void InitTrapCollision(AttackCollisionManager mane, TrapInfo[] trapInfoS)
	{
		// Every existing collision group on the manager is discarded before the traps are rebuilt,
		// so calling this replaces rather than adds.
		mane.atkColGroupList.Clear();
		GlobalResources gResources = GlobalResources.GLOBAL_RESOURCES;

		for (int i = 0; i < trapInfoS.Length; ++i)
		{
			SkillElement skill = gResources.skillData.GetSkillElement(trapInfoS[i].skill_id);
			// Each trap becomes a collision set keyed by its trap_uid and owned by the trap's team
			// and seat. It has no owner player and no target, uses a fixed selected position at
			// the trap's location, and runs at speed 1.0.
			GenerateSkillAttackCollisions(
				mane,
				trapInfoS[i].trap_uid,
				trapInfoS[i].owner_teamType,
				trapInfoS[i].owner_seatId,
				null,
				skill,
				trapInfoS[i].invokeStartTime,
				null,
				true,
				trapInfoS[i].position,
				1.0f
				);
		}
	}

	public static void GenerateSkillAttackCollisions(FieldPlayerController owner, SkillElement skill, float invokeStartTime, FieldPlayer targetPlayer, bool tgtPosSelected, UnityEngine.Vector3 selectedPosition, float speed, SkillAdjustStatus? skill_adjust, UnityEngine.Vector3? Direction = null)
	{
		// A player-cast skill always passes trap_id 0 and has no start position or angles. Because
		// of the check in the full overload, a skill with skill_type 5 produces no collisions from
		// this path.
		GenerateSkillAttackCollisions(owner.attackCollisionManager,
			0,
			owner.fieldPlayer.teamType,
			owner.fieldPlayer.SeatId,
			owner.fieldPlayer,
			skill,
			invokeStartTime,
			targetPlayer,
			tgtPosSelected,
			selectedPosition,
			speed,
			null,
			null,
			skill_adjust,
			Direction
			);
	}
	/// <summary>
	/// スキルの当たり判定を生成する
	/// 
	/// 当たり判定は移動する可能性があり、需要が高い可能性もあるため、
	/// プールしない。終了後に破棄される
	/// </summary>
	public static void GenerateSkillAttackCollisions(AttackCollisionManager mane,
		int trap_id,
		GameConstants.TeamType owner_teamType,
		SeatNo owner_seatId,
		FieldPlayer owner_opt,
		SkillElement skill,
		float invokeStartTime,
		FieldPlayer targetPlayer,
		bool tgtPosSelected,
		UnityEngine.Vector3 selectedPosition,
		float speed
		)
	{
		// Convenience overload that forwards with start position, start angles, skill adjustment
		// and direction all null.
		GenerateSkillAttackCollisions(mane, trap_id, owner_teamType, owner_seatId, owner_opt, skill, invokeStartTime,
			targetPlayer, tgtPosSelected, selectedPosition, speed, null, null, null, null);
	}

	/// <summary>
	/// スキルの当たり判定を生成する
	/// 
	/// 当たり判定は移動する可能性があり、需要が高い可能性もあるため、
	/// プールしない。終了後に破棄される
	/// </summary>
	public static void GenerateSkillAttackCollisions(AttackCollisionManager mane
		, int trap_id
		, GameConstants.TeamType owner_teamType
		, SeatNo owner_seatId
		, FieldPlayer owner_opt
		, SkillElement skill
		, float invokeStartTime
		, FieldPlayer targetPlayer
		, bool tgtPosSelected
		, UnityEngine.Vector3 selectedPosition
		, float speed
		, UnityEngine.Vector3? startOwnerPos
		, UnityEngine.Vector3? startOwnerAngles
		, SkillAdjustStatus? skill_adjust
		, UnityEngine.Vector3? Direction
	)
	{
		GlobalResources gResources = GlobalResources.GLOBAL_RESOURCES;

		// A skill of type 5 generates collisions only when a nonzero trap id is given, as
		// InitTrapCollision does with trap_uid. When trap_id is 0 the method returns without
		// adding anything.
		if (skill.skill_type == 5 && trap_id == 0)
		{
			return;
		}

		// Walks at most the first 10 hit group numbers and stops at the first entry that is not
		// positive. For example, hit_group_no {3, 7, 0, ...} creates two collision groups, for
		// groups 3 and 7.
		for (int i = 0; i < 10 && 0 < skill.hit_group_no[i]; ++i)
		{
			AttackCollisionGroupElement[] atkColGrp = gResources.attackCollisionGroupData.find(
				skill.hit_group_no[i]);
			// atkCol is kept parallel to atkColGrp. Entry j holds the collision shape looked up
			// from group element j's hit_area_no.
			AttackCollisionElement[] atkCol = new AttackCollisionElement[atkColGrp.Length];
			for (int j = 0; j < atkColGrp.Length; ++j)
			{
				int hit_area_no = atkColGrp[j].hit_area_no;
				atkCol[j] = gResources.attackCollisionData.find(hit_area_no);
			}

			// One instance is created per hit group, given the current NetManager,
			// FieldPlayerManager and EffectManager singletons, and registered on the manager right
			// after.
			AttackCollisionGroupInstance atkColGrpObj = AttackCollisionGroupInstance.Create(
															trap_id,
															skill,
															atkColGrp,
															atkCol,
															invokeStartTime,
															owner_teamType,
															owner_seatId,
															owner_opt,
															targetPlayer,
															selectedPosition,
															tgtPosSelected,
															NetManager.inst,
															FieldPlayerManager.inst,
															EffectManager.inst,
															speed,
															startOwnerPos,
															startOwnerAngles,
															skill_adjust,
															Direction);
			mane.AddAttackCollisionGroup(atkColGrpObj);
		}
	}

	public static void DoHitEvent(SkillElement skill, AttackCollisionElement atkCol, FieldPlayerController hitTgt, UnityEngine.Vector3 targetLandPos)
	{
	}
	//以下、共通API関数

	public static Coroutine BuyItemStart(Action<ServerApiResult> dst, int item_id, int amount)
	{
		// There is no login wait here. The request goes straight to NetManager.inst, and the typed
		// BuyResponsePacket is passed on to dst as a ServerApiResult.
		return NetManager.inst.ExchangePacket<BuyResponsePacket>(
				(BuyResponsePacket noResponse) => {
					dst(noResponse);
				}, MakeBuyItemRequestPacket(item_id, amount));

	}

	public static Coroutine SelItemStart(Action<ServerApiResult> dst, long item_uid, int amount)
	{
		// Sells one item by its unique id rather than its item id. The response reaches dst as a
		// ServerApiResult.
		return NetManager.inst.ExchangePacket<SelResponsePacket>(
			(SelResponsePacket noResponse) => {
				dst(noResponse);
			}, MakeSelItemRequestPacket(item_uid, amount));

	}

	public static Coroutine SelSomeItemsStart(Action<SellSomeItemsResponsePacket> dst, long[] item_uids, int[] amounts)
	{
		// item_uids and amounts are passed as separate arrays, and the full
		// SellSomeItemsResponsePacket is handed to dst.
		return NetManager.inst.ExchangePacket<SellSomeItemsResponsePacket>(
			(SellSomeItemsResponsePacket dat) => {
				dst(dat);
			}, MakeSelSomeItemsRequestPacket(item_uids, amounts));

	}

	public static Coroutine SelSomeItemsStart(Action<SellSomeItemsResponsePacket> dst, System.Collections.Generic.List<ItemUidAndAmount> itemDatas)
	{
		// Same batch sale, but the uid and amount pairs come as a list of ItemUidAndAmount.
		return NetManager.inst.ExchangePacket<SellSomeItemsResponsePacket>(
			(SellSomeItemsResponsePacket dat) => {
				dst(dat);
			}, MakeSelSomeItemsRequestPacket(itemDatas));

	}

	public static void CheatChangeMoney(int x)
	{
		// Forwards the amount as the single argument of a debug command request through
		// GameCommandApi.
		GameCommandApi.RequestDebugCommand("PushLt ", new object[] {x });
	}
	public static void CheatGetItem(int item_id, int amount)
	{
		// Forwards the item id and amount as the two arguments of a debug command request.
		GameCommandApi.RequestDebugCommand("PushNn ", new object[] { item_id, amount });
	}

	/// <summary>
	/// KPI送信リクエスト
	/// </summary>
	/// <param name="dst">結果格納先(ログインサーバにつながった/つながらなかった)</param>
	/// <param name="kpi_type">情報の種類</param>
	public static IEnumerator KpiCallTask(Action<bool> dst, KpiEventRequest.KpiType kpi_type, HostAndPort? connectTo)
	{
		// The loop body always ends in break or yield break, so it runs only once. It works as a
		// block that can be left early.
		while (true)
		{
			NetManager netManager = FindUnityComponent<NetManager>();
			if (netManager != null)
			{

				//ログインサーバへ
				if (connectTo == null) {
					HostAndPort hap = new HostAndPort();
					hap.host = URL_CUSTOMER_REQUEST_SERVER;
					hap.port = PORT_CUSTOMER_REQUEST_SERVER;
					connectTo = hap;
				}

				// A failed connect reports false and ends the task without sending anything.
				if (false == netManager.Connect(connectTo.Value))
				{//接続出来なかった

					//コールバック引数をfalseで返却
					dst(false);

					yield break;
				}

				//コールバック引数をtrueで返却
				dst(true);

				//送信用のリクエストプロトコルを生成
				while (0 == netManager.dstServerId)
				{
					yield return 0;
				}
				LoginRequestPacket packet = MakeLoginRequestPacket(netManager);

				//送信処理
				netManager.SendPacket(packet);

				//送信準備のリクエストプロトコルを生成
				while (NetManager.UserState.LOGIN_INFORMING != netManager.curUserState)
				{
					yield return 0;
				}

				//送信処理
				netManager.SendPacket(MakeInformingRequestPacket(netManager));

				//送信用のリクエストプロトコルを生成
				while (NetManager.UserState.KPI_INFORM != netManager.curUserState)
				{
					yield return 0;
				}
				packet = MakeLoginRequestPacket(netManager);

				//送信処理
				netManager.SendPacket(packet);

				//送信用のリクエストプロトコルを生成
				while (!netManager.isLogin)
				{
					yield return 0;
				}
				KpiEventRequest kpiPacket = MakeKpiEventRequestPacket(netManager, kpi_type);

				//送信処理
				netManager.SendPacket(kpiPacket);
				// The connection is closed right after the KPI event is sent, so the whole
				// handshake is repeated on every call.
				netManager.Close();

			}
			else
			{
				//コールバック引数をfalseで返却
				dst(false);
			}

			break;
		}
	}

	/// <summary>
	/// KPI送信リクエスト
	/// </summary>
	/// <param name="kpi_type">情報の種類</param>
	public static IEnumerator KpiCallTask(KpiEventRequest.KpiType kpi_type)
	{
		while (true)
		{
			// This overload does no connect or login. It sends the KPI event over the current
			// NetManager, then closes it, and does nothing if no NetManager is found.
			NetManager netManager = FindUnityComponent<NetManager>();
			if (netManager != null)
			{

				//送信用のリクエストプロトコルを生成
				KpiEventRequest kpiPacket = MakeKpiEventRequestPacket(netManager, kpi_type);

				//送信処理
				netManager.SendPacket(kpiPacket);
				netManager.Close();

			}

			break;
		}
		yield break;
	}

	public static IEnumerator KpiCallTaskNoAuth(KpiEventRequest.KpiType kpi_type)
	{
		while (true)
		{
			NetManager netManager = FindUnityComponent<NetManager>();
			if (netManager != null)
			{

				//送信用のリクエストプロトコルを生成
				KpiEventRequest kpiPacket = MakeKpiEventRequestPacket(netManager, kpi_type);
				// Identical to KpiCallTask(kpi_type) except that the built packet's
				// authenticationId is overwritten with 0 before sending.
				kpiPacket.authenticationId = 0;

				//送信処理
				netManager.SendPacket(kpiPacket);
				netManager.Close();

			}

			break;
		}
		yield break;
	}


	/// <summary>
	/// PartySetting情報
	/// </summary>
	public static Coroutine SetPartyInfoStart(Action<ServerApiResult> dst, bool isShareExp, bool isLevelSync=false)
	{
		// isLevelSync defaults to false, so callers that set only experience sharing also send
		// level sync off.
		return NetManager.inst.ExchangePacket<SetPartySettingRespons>(
				(SetPartySettingRespons noResponse) => { dst(noResponse); },
				MakeSetPartySettingRequestPacket(isShareExp, isLevelSync));
	}

	/// <summary>
	/// PartySetting情報
	/// </summary>
	public static Coroutine GetPartyInfoStart(Action<ServerApiResult, bool, bool> dst)
	{
		// Besides the result, dst receives the server's current experience-sharing and level-sync
		// flags from the response.
		return NetManager.inst.ExchangePacket<GetPartySettingRespons>(
				(GetPartySettingRespons noResponse) => { dst(noResponse, noResponse.isShareExp, noResponse.isLevelSync); },
				MakeGetPartySettingRequestPacket());
	}

	/// <summary>
	/// フレンド申請
	/// </summary>
	public static Coroutine AskApplicationFriend(Action<ServerApiResult, bool> dst, int charactor_no, string message)
	{
		// The third lambda, given to ExchangePacketWithTrap, returns true only when the response
		// status is 114. dst gets the result plus the response's requestConfirmed flag.
		return NetManager.inst.ExchangePacketWithTrap<FriendAskRespons>(
				(FriendAskRespons noResponse) => { dst(noResponse, noResponse.requestConfirmed); },
				MakeFriendAskRequestPacket(charactor_no, message),
				(FriendAskRespons FriendAskRespons) => { return (FriendAskRespons.status == 114); });
	}

	/// <summary>
	/// フレンド申請の返答
	/// </summary>
	public static Coroutine AnswerApplicationFriend(Action<ServerApiResult> dst, int charactor_no, bool answer)
	{
		return NetManager.inst.ExchangePacket<FriendAnswerRespons>(
				(FriendAnswerRespons noResponse) => { dst(noResponse); }, 
				MakeFriendAnswerRequestPacket(charactor_no, answer));

	}

	/// <summary>
	/// フレンド解除
	/// </summary>
	public static Coroutine DelFriend(Action<ServerApiResult> dst, int charactor_no)
	{
		return NetManager.inst.ExchangePacket<FriendDelRespons>(
				(FriendDelRespons noResponse) => { dst(noResponse); }, 
				MakeFriendDelRequestPacket(charactor_no));

	}

	/// <summary>
	/// フレンドリスティング
	/// </summary>
	public static Coroutine ListingFriend(Action<FriendInfo[]> dst, bool request_login)
	{
		// Only the friendInfoList array from the response reaches dst. request_login is passed
		// into the request packet.
		return NetManager.inst.ExchangePacket<FriendInfoResponsePacket>(
			(FriendInfoResponsePacket dat) => { dst(dat.friendInfoList); },
			MakeFriendInfoRequestPacket(request_login));
	}

	/// <summary>
	/// 通知に対して反応するコールバックを登録する
	/// </summary>
	/// <param name="dst"></param>
	public static void ObserveFriendPromptStart(Action<FriendPromptRespons> dst)
	{
		// The handler is never removed, so each call adds another listener and dst fires once per
		// registration.
		NetManager.inst.packetRecieveEvent += (type, recvPacket) => {
			// The handler sees every received packet, ignores the type argument, and forwards only
			// FriendPromptRespons instances.
			if (recvPacket is FriendPromptRespons)
			{
				dst((FriendPromptRespons)recvPacket);
			}
		};
	}

    /// <summary>
    /// パーティ加入申請
    /// </summary>
    public static Coroutine AskPartyInviteStart(Action<ServerApiResult, bool> dst, int charactor_no, string message)
	{
		// Same pattern as AskApplicationFriend: a trap predicate that matches status 114, and dst
		// receiving requestConfirmed.
		return NetManager.inst.ExchangePacketWithTrap<PartyInviteAskRespons>(
				(PartyInviteAskRespons noResponse) => { dst(noResponse, noResponse.requestConfirmed); },
				MakePartyInviteAskRequestPacket(charactor_no, message),
                (PartyInviteAskRespons PartyInviteAskRespons) => { return (PartyInviteAskRespons.status == 114); });
	}

    /// <summary>
    /// パーティ加入返事
    /// </summary>
    public static Coroutine AnswerPartyInviteStart(Action<ServerApiResult> dst, int charactor_no, bool answer)
	{
        // Sends the accept or decline answer for the given character and forwards the response to
        // dst as a ServerApiResult.
        return NetManager.inst.ExchangePacket<PartyInviteAnswerRespons>(
				(PartyInviteAnswerRespons noResponse) => { dst(noResponse); },
				MakePartyInviteAnswerRequestPacket(charactor_no, answer));

    }

    /// <summary>
    /// パーティ加入申請を受け付けた際に、通知を受け取れるようにする
    /// </summary>
    public static void ObservePartyInvitePromptStart(Action<PartyInvitePromptRespons> dst)
	{
        // As with friend prompts, each call adds a permanent listener, so calling it twice
        // delivers every prompt twice.
        NetManager.inst.packetRecieveEvent += (type, recvPacket) => {
            // Filters the shared receive event down to PartyInvitePromptRespons packets and passes
            // each one to dst cast to that type.
            if (recvPacket is PartyInvitePromptRespons)
            {
                dst((PartyInvitePromptRespons)recvPacket);
            }
        };

    }


}
