/*
 * Keeps the client's copy of the player's party, meaning the members, the leader, the party id and
 * the area flag, together with the list of open recruitments and the recruit buttons shown over
 * seated characters. Update polls the server every ten seconds and fetches the member list first,
 * otherwise the recruitment list, and each fetch stamps its own timer. Member results also fill in
 * pets for other members and decide whether to join or leave the voice chat room. Recruitment
 * results are matched to buttons by seat and leader number, so buttons are added, updated or
 * destroyed to follow the list. A static inst is set in Awake, and the object survives scene
 * loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


//------------------------------------------------------------------------------
// パーティーマネージャー
//------------------------------------------------------------------------------
public class PartyManager : MonoBehaviour
{
	static public readonly int PARTY_SHARE_LEVEL_LIMIT = 11;
	/// <summary>
	/// Starts at 6 and is replaced in Awake when the constant table has the max-member entry;
	/// because it is static, every reader sees the replaced value.
	/// </summary>
	static public int PARTY_MEMBER_MAX = 6;
	// パーティー情報
	private NetManager netMane;                     // サーバーマネージャー
	/// <summary>
	/// Filled when a fetched recruitment entry has the same seat as the leader, and cleared by
	/// cancelling, by the resets and by an empty member list.
	/// </summary>
	public PartyAcceptInfo?	myPartyAcceptInfo = null;   // 自分が募集している場合の募集情報
	/// <summary>
	/// Zero after PartyReset; a changed value triggers a voice chat status refresh in
	/// GetPartyInfoExec, and the value as text names the voice room.
	/// </summary>
	public long partyId;		                // パーティーID（パーティー参加時のみ有効）
	public int leaderCharaNo;	                // リーダーのキャラ番号
	public PartyMemberInfo? leaderInfo = null;// リーダーの情報
	public PartyMemberInfo[] memberInfoS = new PartyMemberInfo[0];// 参加しているメンバーの情報
	public PartyAcceptInfo[] acceptInfoS = new PartyAcceptInfo[0];// 募集している人の情報
	[HideInInspector]
	public bool memberInfoUiShowable = true;
	/// <summary>
	/// Starts at the earliest file time, so the first Update after login fetches at once.
	/// </summary>
	private DateTime prevInfoTime = DateTime.FromFileTime(0);	//  前回パーティー情報を更新した日時（パーティー情報の取得を行うと現時刻で更新）
	private DateTime lastAcceptListTime = DateTime.FromFileTime(0); // 最終募集リスト取得時刻
	public bool recruitFlag = false;	// 募集中フラグ
	private GameObject m_RecruitButtonPre;//募集を見つけるボタンPrefab
	/// <summary>
	/// Destroyed buttons compare equal to null in Unity, so the loops below drop such entries
	/// before reading PartyInfo.
	/// </summary>
	private List<PartyRecruitButton> m_RecruitButtonList;//募集中の人達一時格納場所
	private bool m_IsAreaParty = false;
	public bool IsAreaParty { get { return m_IsAreaParty; } set{ m_IsAreaParty = value; } }
	private bool m_partyBarDispEnable = true;//パーティーバー表示ON/OFF(refer #13156)
	public static PartyManager inst = null;
	/// <summary>
		/// 起動時処理
		/// </summary>
		/// 
	private void Awake()
	{
		// Set in Awake so components that read inst in their Start find it assigned.
		inst = this;
		// シーン間で保持するオブジェクトにする
		DontDestroyOnLoad( gameObject );
		m_RecruitButtonList = new List<PartyRecruitButton>();

		ConstElement maxcons = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.PARTY_MAX_MEMBER_CONST_NAME);
		if (maxcons != null)
		{
			// Only the first value of the entry is read, and int.Parse throws if it is not an
			// integer.
			PARTY_MEMBER_MAX = int.Parse(maxcons.value[0]);
		}
	}

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start()
	{
		// Update dereferences netMane every frame, so it must be resolved here before the first
		// Update.
		netMane = CommonUtilBase.FindUnityComponent<NetManager>();
		m_RecruitButtonPre = Resources.Load(ResourceFileListManager.PARTY_RECURUIT_BUTTON_PREFAB) as GameObject;
		m_partyBarDispEnable = CommonApi.LoadPartyBarEnable();
	}
	void OnDstroy()
	{
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	void Update()
	{
		// Because this is if/else, at most one request is sent per frame: when both lists are
		// stale, frame one fetches members and stamps prevInfoTime, and frame two then fetches the
		// recruitment list.
		if (DateTime.Now - prevInfoTime >= TimeSpan.FromSeconds(10) && netMane.isLogin)
		{
			GetPartyInfoExec();
		}
		else if (DateTime.Now - lastAcceptListTime >= TimeSpan.FromSeconds(10) && netMane.isLogin)
		{
			GetPartyAcceptInfo();
		}
	}
	// パケット受信処理
	void packetWachTask(PacketType paketType, ResponsePacket packet)
	{
		// Only invite prompts are handled; the inviter's number and name are passed to a coroutine
		// that asks the player to answer.
		if (packet is PartyInvitePromptRespons)
		{
			PartyInvitePromptRespons partyPacket = (PartyInvitePromptRespons)packet;
			CommonUtilBase.StartCoroutine(CommonApi.PartyResponsTask(partyPacket.charactor_no, partyPacket.charactor_name));
		}
	}
	/// <summary>
	/// Stamping both timers pushes the next poll of each list back a full ten seconds.
	/// </summary>
	public void notifyPartyInfoUpdate()
	{
		prevInfoTime = DateTime.Now;
		lastAcceptListTime = DateTime.Now;
	}

	public void CancelRecruit(PartyAcceptInfo in_PartyAcceptInfo)
	{
		// Does nothing unless the entry is the player's own active recruitment. When it is, an
		// empty accept change is sent, plus an all-channel one for area parties, and then the
		// local entry and its button are cleared.
		if (isMyRecruit(in_PartyAcceptInfo))
		{
			//募集状態ならキャンセルする
			recruitFlag = false;
			//キャンセルを伝える
			NetManager.inst.SendPacket(new PartyChangeAcceptRequest(false, 0, 0, 0,
																	string.Empty, string.Empty, 0, 0), true);
			if (IsAreaParty)
			{
				NetManager.inst.SendPacket(new PartyChangeAcceptAllChannelRequest(false, 0, 0, 0,
																	string.Empty, string.Empty, 0, 0), true);
			}
			// 自身の募集情報を解除
			myPartyAcceptInfo = null;
			//募集中のボタンを消す
			PartyButtonDelete(in_PartyAcceptInfo.seatNo);
		}
	}

	PartyRecruitButton CreatePartyRecruitButton(PartyAcceptInfo info)
	{
		// Returns null when no player sits on the seat or that player is not rendered, and callers
		// skip null results.
		GameObject partyButtonObj = null;
		//席にキャラクターがいない場合、応募ボタンを作らない
		FieldPlayerController target_pc = FieldPlayerManager.inst.GetFieldPlayerBySeatId(info.seatNo);
		if (target_pc == null)
		{
			return null;
		}
		//キャラクターが描画されていない場合も作らない
		if (!target_pc.isRendering)
		{
			return null;
		}
		partyButtonObj = UnityEngine.Object.Instantiate(m_RecruitButtonPre) as GameObject;

		partyButtonObj.transform.parent = GameSystemBase.AnchorParty.transform;

		PartyRecruitButton buttonRecruit = partyButtonObj.GetComponent<PartyRecruitButton>();
		buttonRecruit.SetData(info, target_pc);
		// The player's own recruit button ignores the bar visibility setting and stays shown.
		if (!isMyRecruit(info))
		{
			buttonRecruit.DispEnable = m_partyBarDispEnable;
		}
		return buttonRecruit;
	}

	public void AddPartyButton(PartyAcceptInfo info)
	{
		PartyRecruitButton buttonRecruit = CreatePartyRecruitButton(info);
		if (buttonRecruit == null) return;
		m_RecruitButtonList.Add(buttonRecruit);
	}

	//パーティーの募集ボタンを全部削除
	public void PartyButtonAllDelete()
	{
		if (m_RecruitButtonList != null)
		{
			for (int i = 0; i < m_RecruitButtonList.Count; i++)
			{
				if (m_RecruitButtonList[i] != null)
				{
					GameObject target_button = m_RecruitButtonList[i].gameObject;
					//ボタンを削除
					UnityEngine.Object.DestroyImmediate(target_button);
				}
			}
		}
		m_RecruitButtonList.Clear();
	}
	//パーティーの募集ボタンを特定の席のみ削除
	public void PartyButtonDelete(SeatNo seet_id)
	{
		GameObject target_button;
		// Each destroyed entry is removed and i is stepped back so the element that shifted into
		// its place is still checked. For [null, A], index 0 is removed, i becomes -1, then 0, and
		// A is read. The loop stops at the first button on the seat.
		for (int i = 0; i < m_RecruitButtonList.Count; i++)
		{
			//既に破棄されているボタンはリストから外す
			if (m_RecruitButtonList[i] == null)
			{
				m_RecruitButtonList.RemoveAt(i);
				i--;
				continue;
			}
			PartyAcceptInfo target_info = m_RecruitButtonList[i].PartyInfo;
			//募集ボタンがあった場合は席を指定して削除
			if (target_info.seatNo == seet_id)
			{
				target_button = m_RecruitButtonList[i].gameObject;
				m_RecruitButtonList.RemoveAt(i);
				//ボタンを削除
				UnityEngine.Object.DestroyImmediate(target_button);
				break;
			}
		}
	}

	/// <summary>
	/// CancelRecruit has to run first, while recruitFlag and leaderCharaNo still hold values,
	/// because isMyRecruit needs both. The timers are stamped at the end, so polling pauses for ten
	/// seconds after a reset.
	/// </summary>
	public void PartyReset()
	{
		// 自身の募集情報を解除
		if (myPartyAcceptInfo != null)
			CancelRecruit(myPartyAcceptInfo.Value);
		memberInfoUiShowable = false;
		recruitFlag = false;
		// パーティ募集リストもリセット
		acceptInfoS = new PartyAcceptInfo[0];
		// メンバ情報もリセット
		memberInfoS = new PartyMemberInfo[0];
		leaderCharaNo = 0;
		leaderInfo = null;
		PartyButtonAllDelete();
		prevInfoTime = DateTime.Now;
		lastAcceptListTime = DateTime.Now;
		partyId = 0;
		if (VoiceChatStatus.Instance != null) VoiceChatStatus.Instance.OnRefreshParty();
	}
	/// <summary>
	/// Clears only the player's own membership and recruitment; the recruitment list, the buttons
	/// and partyId stay as they are.
	/// </summary>
	public void MyPartyInfoReset()
	{
		recruitFlag = false;
		memberInfoS = new PartyMemberInfo[0];
		leaderCharaNo = 0;
		leaderInfo = null;
		m_IsAreaParty = false;
		memberInfoUiShowable = false;
		myPartyAcceptInfo = null;
		//最後にパーティを抜けた時にボイスチャットのルームからも抜ける.
		if (VoiceChatManager.Instance != null) VoiceChatManager.Instance.LeaveCurrentRoom();
	}
	/// <summary>
	/// 指定したプレイヤーがパーティーメンバーかどうかのチェック
	/// </summary>
	/// <param name="playerNo"></param>
	/// <returns></returns>
	public bool IsPartyMember(int playerNo)
	{
		// Linear scan by player number; returns false for a null or empty array.
		if (memberInfoS != null)
		{
			PartyMemberInfo memberInfo;
			PartyMemberInfo[] memberInfoS_ = memberInfoS;
			for (int i = 0; i < memberInfoS_.Length; ++i)
			{
				memberInfo = memberInfoS_[i];
				if (memberInfo.playerNo == playerNo)
				{
					return true;	// 同一playerNoが見つかった！
				}
			}
		}
		return false;	// 同一playerNoはなし...
	}
	/// <summary>
	/// 指定した席のプレイヤーがパーティーメンバーかどうかのチェック
	/// </summary>
	/// <param name="seatId"></param>
	/// <returns></returns>
	public bool IsPartyMemberBySeatId(SeatNo seatId)
	{
		if (memberInfoS != null)
		{
			for (int i = 0; i < memberInfoS.Length; ++i)
			{
				if (memberInfoS[i].seatNo == seatId)
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// パーティーに所属しているかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsPartyAffiliation()
	{
		// Checks party membership of the main player by number.
		return IsPartyMember(NetManager.inst.mainPlayer.playerNo);
	}

	/// <summary>
	/// Nothing happens while voice chat is muted. Otherwise the logged-in members are counted. With
	/// two or more and no room joined, the player joins the party room after the silent-mode check.
	/// With fewer than two while connected, the player disconnects. For example, with three members
	/// and one logged in, an open connection is dropped.
	/// </summary>
	private void checkVoiceChat()
	{
		if (GameSystem.inst.voiceChatConfig.isMuteVoiceChat)
		{
			return;
		}
		if (VoiceChatManager.Instance == null)
		{
			VoiceChatManager.Initialize();
		}
		// ログインしているパーティメンバーの人数(refer #15048)
		int loginCount = 0;
		if (memberInfoS != null)
		{
			for (int i = 0; i < memberInfoS.Length; ++i)
			{
				if (memberInfoS[i].logined)
				{
					loginCount++;
				}
			}
		}
		// 2人以上ログインしているときだけルームに入る
		if (!VoiceChatManager.Instance.InRoom && loginCount >= 2)
		{
			GameSystem.inst.voiceChatConfig.CheckSilentModeWarning(() =>
			{
				VoiceChatManager.RoomType room_type = VoiceChatManager.RoomType.Party;
				string room = partyId.ToString();
				var vcInst = VoiceChatManager.Instance;
				// Connects only when neither connecting nor connected, so repeated checks do not
				// open a second connection.
				if (!vcInst.IsConnecting && !vcInst.IsConnected)
				{
					vcInst.ConnectServer();
				}
				vcInst.SetVolume(GameSystem.inst.voiceChatConfig.voiceChatVolume);
				vcInst.Transmit = GameSystem.inst.voiceChatConfig.isSendVoiceChat;
				vcInst.JoinRoom(room_type, room);
			});
		}
		else if (VoiceChatManager.Instance.IsConnected && loginCount < 2)
		{
			VoiceChatManager.Instance.DisconnectServer();
		}
	}

	/// <summary>
	/// パーティー情報を取得
	/// </summary>
	public void GetPartyInfoExec() {
		// Stamped before the request, so a slow reply does not cause Update to send it again every
		// frame.
		prevInfoTime = DateTime.Now;
		CommonApi.GetPartyMemberListStart((PartyMemberInfo[] in_memberInfoS, PartyMemberInfo in_leaderInfo, bool is_area, long party_id) =>
		{
			leaderCharaNo = in_leaderInfo.playerNo;
			leaderInfo = in_leaderInfo;
			memberInfoS = in_memberInfoS;
			m_IsAreaParty = is_area;
			// Compared before assigning partyId, so a switch to another party is noticed.
			if (partyId != party_id)
			{
				VoiceChatStatus.Instance.OnRefreshParty();
			}
			partyId = party_id;
			// メンバーがいなければパーティー情報を解除
			if (in_memberInfoS.Length == 0)
			{
				leaderCharaNo = 0;
				leaderInfo = null;
				myPartyAcceptInfo = null;
				recruitFlag = false;
				VoiceChatManager.Kill();
			}
			//----------------

			// メンバーのペット情報を更新
			foreach (PartyMemberInfo member in in_memberInfoS)
			{
				if (member.playerNo == PlayerController.inst.fieldPlayer.playerNo)
				{
					continue;       // 自分自身は対象外
				}
				// Only other players already in the scene are checked; a pet is set up when a pet
				// number is carried but no pet controller exists yet.
				FieldPlayerController target_pc = SceneManager.opcManager.GetOPCByPlayerNo(member.playerNo);
				if (target_pc == null)
				{
					continue;
				}

				// ペットを連れているのにまだ生成されていない場合は設定する
				if (target_pc.TakePetNo > 0 && target_pc.PetCtrl == null)
				{
					target_pc.SetPetInfo(target_pc.TakePetNo);
					continue;
				}
			}
			// Runs after memberInfoS is replaced, so the login count uses the new list.
			checkVoiceChat();
		}, true);
	}

	/// <summary>
	/// Coroutine form that can be waited on. It does not track partyId or voice chat, and on an
	/// empty list it leaves leaderCharaNo as received.
	/// </summary>
	public IEnumerator GetPartyInfoExecCor()
	{
		prevInfoTime = DateTime.Now;
		yield return CommonApi.GetPartyMemberListStart((PartyMemberInfo[] in_memberInfoS, PartyMemberInfo in_leaderInfo, bool is_area) =>
		{
			leaderCharaNo = in_leaderInfo.playerNo;
			leaderInfo = in_leaderInfo;
			memberInfoS = in_memberInfoS;
			m_IsAreaParty = is_area;
			// メンバーがいなければパーティー情報を解除
			if (in_memberInfoS.Length == 0)
			{
				leaderInfo = null;
				myPartyAcceptInfo = null;
				recruitFlag = false;
			}
			
			// メンバーのペット情報を更新
			foreach (PartyMemberInfo member in in_memberInfoS)
			{
				if (member.playerNo == PlayerController.inst.fieldPlayer.playerNo)
				{
					continue;       // 自分自身は対象外
				}
				FieldPlayerController target_pc = SceneManager.opcManager.GetOPCByPlayerNo(member.playerNo);
				if (target_pc == null)
				{
					continue;
				}

				// ペットを連れているのにまだ生成されていない場合は設定する
				if (target_pc.TakePetNo > 0 && target_pc.PetCtrl == null)
				{
					target_pc.SetPetInfo(target_pc.TakePetNo);
					continue;
				}
			}
		}, false);
	}
	public void GetPartyAcceptInfo()
	{
		lastAcceptListTime = DateTime.Now;
		GetPartyAccept((PartyAcceptInfo[] infoS) =>
		{
			acceptInfoS = infoS;
			//---------------------
			// パーティ募集リストに自分の募集情報がある場合は、自分の情報として保持
			if (leaderInfo.HasValue)
			{
				foreach (PartyAcceptInfo infoTemp in infoS)
				{
					if (infoTemp.seatNo == leaderInfo.Value.seatNo)
					{
						myPartyAcceptInfo = infoTemp;
						break;
					}
				}
			}

			//---------------------
			// 募集が無くなったボタンを削除
			for (int i = 0; i < m_RecruitButtonList.Count; i++)
			{
				if (m_RecruitButtonList[i] == null)
				{
					m_RecruitButtonList.RemoveAt(i);
					i--;
					continue;
				}
				GameObject target_button = m_RecruitButtonList[i].gameObject;
				bool isExist = false;
				foreach (PartyAcceptInfo infoTemp in infoS)
				{
					// A button stays only while an entry with the same seat and the same leader
					// exists. A new leader on the same seat therefore loses the old button here
					// and gets a new one below.
					if (infoTemp.seatNo == m_RecruitButtonList[i].PartyInfo.seatNo
						&& infoTemp.leader_no == m_RecruitButtonList[i].PartyInfo.leader_no)
					{
						isExist = true;
						break;
					}
				}
				if (!isExist)
				{
					m_RecruitButtonList.RemoveAt(i);
					//ボタンを削除
					UnityEngine.Object.DestroyImmediate(target_button);
					// Steps back because RemoveAt shifted the next button into index i.
					i--;
				}
			}
			//---------------------
			// 募集表示
			foreach (PartyAcceptInfo infoTemp in infoS)
			{
				PartyRecruitButton buttonRecruit = m_RecruitButtonList.Find(item => (item != null
														&& infoTemp.seatNo == item.PartyInfo.seatNo && infoTemp.leader_no == item.PartyInfo.leader_no));
				if (buttonRecruit == null)
				{
					//まだボタンが無い場合は作る
					PartyRecruitButton trTemp = CreatePartyRecruitButton(infoTemp);
					if (trTemp == null) continue;
					m_RecruitButtonList.Add(trTemp);
				}
				else
				{
					//既にボタンがある場合は情報を更新
					FieldPlayerController target_pc = FieldPlayerManager.inst.GetFieldPlayerBySeatId(infoTemp.seatNo);
					// The stored data is updated only while the seated player is present and
					// rendered; otherwise the button keeps its old data.
					if (target_pc != null && target_pc.isRendering)
					{
						buttonRecruit.SetData(infoTemp, target_pc);
					}
				}
			}
			//---------------------
		});
	}

	/// <summary>
	/// パーティ募集一覧取得
	/// </summary>
	public static UnityEngine.Coroutine GetPartyAccept(System.Action<PartyAcceptInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<PartyListAcceptResponse>((response) =>
		   {
			   // Blacklisted leaders are filtered out before the caller's callback sees the list.
			   RemoveBlackListFromPartyAcceptInfos(ref response.infoS);
			   dst(response.infoS);
		   }, new PartyListAcceptRequest());
	}

	/// <summary>
	/// Same as above, but the request carries the area flag and a latitude and longitude.
	/// </summary>
	public static UnityEngine.Coroutine GetPartyAccept(System.Action<PartyAcceptInfo[]> dst, bool areapartyflg, double latitude, double longitude)
	{
		return NetManager.inst.ExchangePacket<PartyListAcceptResponse>((response) =>
		{
			RemoveBlackListFromPartyAcceptInfos(ref response.infoS);
			dst(response.infoS);
		}, new PartyListAcceptRequest(areapartyflg, latitude, longitude));
	}

	/// <summary>
	/// Lists recruitments from all channels, with the same blacklist filtering.
	/// </summary>
	public static UnityEngine.Coroutine GetPartyAccepttAllChannel(System.Action<PartyAcceptInfo[]> dst)
	{
		return NetManager.inst.ExchangePacket<PartyListAcceptAllChannelResponse>((response) =>
		{
			RemoveBlackListFromPartyAcceptInfos(ref response.infoS);
			dst(response.infoS);
		}, new PartyListAcceptAllChannelRequest());
	}

	public static void RemoveBlackListFromPartyAcceptInfos(ref PartyAcceptInfo[] infoS)
	{
		// Entries whose leader_no is zero or below are kept without a blacklist lookup; any other
		// entry is kept only if its leader is not blacklisted.
		infoS = Array.FindAll(infoS, item => item.leader_no <= 0 || !BlackListManager.Contains(item.leader_no));
	}

	// SERVER_COMPLETE
	public void SetPartyInfo(PartyMemberInfo[] infos, PartyMemberInfo leader, bool is_area)
	{
		// Applies member data handed in directly, without the pet setup, the party id, the voice
		// chat check or a timer stamp.
		leaderCharaNo = leader.playerNo;
		leaderInfo = leader;
		memberInfoS = infos;
		IsAreaParty = is_area;
		// メンバーがいなければパーティー情報を解除
		if (infos.Length == 0)
		{
			leaderInfo = null;
			myPartyAcceptInfo = null;
			recruitFlag = false;
		}
	}

	// SERVER_COMPLETE
	// 取得処理を使った際はアクセプト情報を格納
	public void SetAcceptInfo(PartyAcceptInfo[] infos)
	{
		// Stamps the recruitment timer and finds the own entry, but leaves the buttons untouched.
		lastAcceptListTime = DateTime.Now;
		acceptInfoS = infos;

		//---------------------
		// パーティ募集リストに自分の募集情報がある場合は、自分の情報として保持
		if (leaderInfo.HasValue)
		{
			foreach (PartyAcceptInfo infoTemp in infos)
			{
				if (infoTemp.seatNo == leaderInfo.Value.seatNo)
				{
					myPartyAcceptInfo = infoTemp;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Sends the leave request without waiting for a reply and clears the local party data within
	/// the same step.
	/// </summary>
	public IEnumerator PartySecede()
	{
		//---------------------
		// 脱退
		NetManager.inst.SendPacket(new PartyLeaveRequest(), true);
		//---------------------
		// 情報削除
		myPartyAcceptInfo = null;
		leaderCharaNo = 0;
		leaderInfo = null;
		memberInfoS = new PartyMemberInfo[0];

		if (myPartyAcceptInfo != null)
			CancelRecruit(myPartyAcceptInfo.Value);

		VoiceChatManager.Kill();
		yield break;
	}

	// パーティー募集バー表示ON/OFF（refer #13156)
	public void SetPartyBarEnable(bool b)
	{
		// Stored so that buttons created later by CreatePartyRecruitButton use it; the player's
		// own recruit button is skipped.
		m_partyBarDispEnable = b;
		foreach (PartyRecruitButton partyBtn in m_RecruitButtonList)
		{
			if (isMyRecruit(partyBtn.PartyInfo)) continue;
			partyBtn.DispEnable = b;
		}
	}
	//-------------------------
	/// <summary>
	/// 自分の募集かを判別して返す(PartyAcceptInfo参照)
	/// </summary>
	/// <returns><c>true</c> if this instance is my recruit the specified in_PartyAcceptInfo; otherwise, <c>false</c>.</returns>
	/// <param name="in_PartyAcceptInfo">In_ party accept info.</param>
	private bool isMyRecruit(PartyAcceptInfo in_PartyAcceptInfo)
	{
		//募集状態前提
		if (recruitFlag
				&& null != myPartyAcceptInfo
				&& leaderCharaNo == ShortCutManager.m_inst.loginCharaNo
				&& in_PartyAcceptInfo.seatNo == myPartyAcceptInfo.Value.seatNo
			)
		{
			// All four conditions must hold: recruiting is active, an own entry exists, the leader
			// is the logged-in character, and the seat matches. For example, an entry on the
			// leader's seat still returns false once recruitFlag is false.
			return true;
		}
		return false;
	}
}
