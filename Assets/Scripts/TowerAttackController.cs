/*
 * Runs the client side of a siege ("tower attack") room: a static coroutine builds the single
 * controller, loads the fort this field belongs to and the player's alliance, and decides whether
 * the player is attacking or defending. The base class's state handlers then show the floor
 * objective, build the countdown UI and tick the remaining battle time, refreshing fort info from
 * the server at intervals. Server events for crystal break or siege finish freeze play, show a
 * result message and, after a wait, move the player back to the reception field. Siege objects can
 * be spawned, removed, and revived or repaired through confirmation and countdown windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PvState = PvController.PvState;

public class TowerAttackController : DungeonControllerSuperClass
{
	private const int START_INVINCIBLE_TIME = 2;
	/// <summary>
	/// Seconds of accumulated frame time between fort info refreshes in TimeUpdate.
	/// </summary>
	private const int GET_SERVER_TIME_INTERVAL = 300;
	/// <summary>
	/// Seconds given to the revive or repair countdown window.
	/// </summary>
	private const int REVIVE_COUNT_TIME = 10;
	private const float EXIT_WAIT_TIME = 5f;
	public const float SIEGE_RADER_RANGE_LONG = 100f;

	private GameObject countPre;
	/// <summary>
	/// Shared instance; set in Awake and by Create, cleared in OnDestroy, and used by Create to
	/// refuse a second controller.
	/// </summary>
	public static TowerAttackController m_inst;
	/// <summary>
	/// Field number captured once in Awake; the floor, the spawn filter and the fort name lookup
	/// all use it rather than re-reading the channel.
	/// </summary>
	private int m_NowFieldNo;
	private int m_FortNo;
	/// <summary>
	/// Seconds since the last fort info refresh; reset to zero when it reaches
	/// GET_SERVER_TIME_INTERVAL.
	/// </summary>
	private float m_GetServerTimeCnt;
	private bool m_isAttackGuild;
	private CountDownUI m_CountUI;
	private TowerAttackCountObj m_CntObj;
	private FieldPlayerController m_ReviveObject;
	private SiegeTimeTableElement m_SiegeTimeTable;
	private SiegeFortSimpleInfo m_NowFortInfo;
	private AllianceData m_MyAllienceData;
	/// <summary>
	/// Battle time left, seeded from the server's rest time and decreased locally each tick between
	/// refreshes.
	/// </summary>
	private TimeSpan m_RemainTime;

	public override RoomType roomType
	{
		get
		{
			return RoomType.TowerAttack;
		}
	}

	protected override bool isMemberDisp
	{
		get
		{
			return false;
		}
	}

	public PvState GetPvState()
	{
		return state;
	}
	public SiegeTimeTableElement TimeTable
	{
		get { return m_SiegeTimeTable; }
		set { m_SiegeTimeTable = value; }
	}
	public bool IsGamePlaying()
	{
		if (state == PvState.Playing || state == PvState.End)
		{
			return true;
		}

		return false;
	}

	public int FortNo
	{
		get { return m_FortNo; }
		set { m_FortNo = value; }
	}
	public SiegeFortSimpleInfo NowFortInfo
	{
		get { return m_NowFortInfo; }
		// Setting the fort info also resets the local countdown to the server's rest time, so each
		// refresh corrects drift.
		set
		{
			m_NowFortInfo = value;
			m_RemainTime = m_NowFortInfo.battle_rest_time;
		}
	}
	public bool IsAttackGuild
	{
		get { return m_isAttackGuild; }
		set { m_isAttackGuild = value; }
	}
	public AllianceData MyAllianceData
	{
		get { return m_MyAllienceData; }
		set { m_MyAllienceData = value; }
	}

	/// <summary>
	/// Returns at once, without calling dst, if a controller already exists. The order matters:
	/// fort info must be loaded before the alliance callback compares the fort owner with the
	/// player's alliance to set IsAttackGuild.
	/// </summary>
	public static IEnumerator Create(Action<TowerAttackController> dst)
	{
		if (m_inst != null)
		{
			yield break;
		}

		GameObject _obj = new GameObject("TowerAttack");

		// AddComponent runs Awake right away, so m_inst and the field number are already set here.
		TowerAttackController controller = _obj.AddComponent<TowerAttackController>();

		m_inst = controller;

		yield return controller.UpdateFortInfo(controller);

		yield return CommonApi.SiegeGetAllianceInfo(delegate(AllianceData allianceData)
		{
			controller.MyAllianceData = allianceData;
			SiegeFortSimpleInfo NowFort = controller.NowFortInfo;
			
			if (NowFort.owner_allience_no == allianceData.alli_no)
			{
				controller.IsAttackGuild = false;
			}
			else
			{
				controller.IsAttackGuild = true;
			}
		}, 0);

		CommonApi.SetObjRecieveRadius(OPCManager.inst.MAX_PVP_DRAW_DISTANCE);

		// Only moves to Create if nothing has set a state yet, so a state set during the awaited
		// calls is kept.
		if (controller.state == default(PvState))
		{
			controller.state = PvState.Create;
		}

		dst(controller);
	}

	protected override void Awake()
	{
		base.Awake();

		m_inst = this;

		countPre = (GameObject)Resources.Load("Prefab/UI/CountUI");
		m_NowFieldNo = NetManager.inst.channelFieldNo;

		m_isAttackGuild = true;
	}

	/// <summary>
	/// Example: with 125.7 seconds left the label reads 02:05; once time goes negative it stays at
	/// 00:00. Does nothing before the state is set or after End.
	/// </summary>
	private void TimeUpdate()
	{
		if (state == PvState.End || state == default(PvState))
			return;

		m_RemainTime = m_RemainTime.Subtract(TimeSpan.FromSeconds((double)Time.deltaTime));
		m_GetServerTimeCnt += Time.deltaTime;

		if (m_GetServerTimeCnt >= GET_SERVER_TIME_INTERVAL)
		{
			m_GetServerTimeCnt = 0.0f;
			UpdateFortInfo(this);
		}

		TimeSpan _ts = m_RemainTime;
		if (_ts.TotalSeconds <= 0.0)
		{
			_ts = TimeSpan.Zero;
		}

		string _min = ((int)_ts.TotalSeconds / 60).ToString("D2");
		string _sec = ((int)_ts.TotalSeconds % 60).ToString("D2");
		m_CntObj.CountLabel = string.Format("{0}:{1}", _min, _sec);
	}

	/// <summary>
	/// Finds the fort whose field list contains the current channel field (the last match wins),
	/// then requests the fort list and stores the entry with that fort number. If no entry matches,
	/// NowFortInfo is left unchanged.
	/// </summary>
	public Coroutine UpdateFortInfo(TowerAttackController controller)
	{
		for (int ii = 0; ii < GlobalResources.GLOBAL_RESOURCES.siegeFortsData.elements.Length; ++ii)
		{
			for (int jj = 0; jj < GlobalResources.GLOBAL_RESOURCES.siegeFortsData.elements[ii].fort_field_no.Length; ++jj)
			{
				if (GlobalResources.GLOBAL_RESOURCES.siegeFortsData.elements[ii].fort_field_no[jj] == NetManager.inst.channelFieldNo)
				{
					controller.FortNo = GlobalResources.GLOBAL_RESOURCES.siegeFortsData.elements[ii].fort_no;
				}
			}
		}

		return CommonApi.FortInfoListingStart(delegate(SiegeFortSimpleInfo[] fortList)
		{
			for (int ii = 0; ii < fortList.Length; ++ii)
			{
				if (fortList[ii].fort_no == controller.FortNo)
				{
					controller.NowFortInfo = fortList[ii];
					break;
				}
			}
		});
	}

	/// <summary>
	/// Shows the objective, makes sure the timer UI exists, then moves on to Playing.
	/// </summary>
	protected override void CreateStateExec()
	{
		PurPoseDisp();

		if (countObj == null)
			CountUICreate();

		state = PvState.Playing;
	}

	protected override void PlayingStateExec()
	{
		if (exitButton == null)
			exitButton = UIManager.inst.CreateExitButton(this);

		if (countObj == null)
			CountUICreate();

		TimeUpdate();
	}

	/// <summary>
	/// Builds the timer UI only once, but refreshes the owner guild name label on every call.
	/// </summary>
	protected override void CountUICreate()
	{
		if (countObj == null)
		{
			Transform _root = GameObject.Find(GameConstants.UI_ROOT_PATH).transform;

			countObj = ChatWindowExec.CreatePreUI(countPre, _root);
			countObj.name = "TowerAttackUi";
			countObj.transform.localPosition = UIManager.inst.GetTimerPosition();
			countLabel = countObj.transform.Find("Timer_Label").GetComponent<UILabel>();

			m_CntObj = countObj.AddComponent<TowerAttackCountObj>();
		}

		m_CntObj.RedLabel = m_NowFortInfo.owner_guild_name;
	}

	protected override void ExitExec()
	{
		NetManager.inst.isDamageAnnul = false;
		// Sends the player to a random spot around the return center of the siege reception field
		// and switches damage back on.
		CommonApi.MapchangeRandomPos(FieldSpecialInfo.SystemFieldSiegeReception.fieldId, PvController.PV_RETURN_CENTER_POS);
	}

	/// <summary>
	/// Only attackers get an objective message, chosen by floor; floors outside 1 to 5, including 0
	/// for an unknown field, show nothing.
	/// </summary>
	private void PurPoseDisp()
	{
		if (m_isAttackGuild == true)
		{
			int _stageFloor = GetNowFloor(m_NowFieldNo);
			switch (_stageFloor)
			{
				case 1:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BATTLE_STAGE1), true);
					break;
				case 2:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BATTLE_STAGE2), true);
					break;
				case 3:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BATTLE_STAGE1), true);
					break;
				case 4:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BATTLE_STAGE3), true);
					break;
				case 5:
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BATTLE_STAGE4), true);
					break;
			}
		}
	}

	/// <summary>
	/// Floor is the 1-based position of the field in the first fort list that contains it; for
	/// example, a field at index 2 gives floor 3. Returns 0 if no fort lists the field.
	/// </summary>
	private int GetNowFloor(int fieldNo)
	{
		SiegeFortsData _siegeDatas = GlobalResources.GLOBAL_RESOURCES.siegeFortsData;
		int _floor = 0;

		for (int ii = 0; ii < _siegeDatas.element_count; ++ii)
		{
			for (int jj = 0; jj < _siegeDatas.elements[ii].fort_field_no.Length; ++jj)
			{
				if (_siegeDatas.elements[ii].fort_field_no[jj] == fieldNo)
				{
					_floor = jj + 1;
					return _floor;
				}
			}
		}

		return _floor;
	}

	public void ObjReviveStart(int objID)
	{
		StartCoroutine( ObjReviveTask(objID) );
	}

	/// <summary>
	/// Guardian objects (any object sharing the portal with a "GuardianStatue") go through a cost
	/// window and a countdown before a rebirth request. Other objects only go through a countdown
	/// before a repair request. Server results are ignored either way.
	/// </summary>
	IEnumerator ObjReviveTask(int objID)
	{
		UIManager.MainUIVisible = false;
		SceneManager.invalidGamePlay = false;

		bool res = false;
		SiegeObjectElement siEle = GlobalResources.GLOBAL_RESOURCES.siegeObjectData.FindByID(objID);

		List<SiegeObjectElement> mobList = GlobalResources.GLOBAL_RESOURCES.siegeObjectData.FindByPortalNo(siEle.portalNo);

		bool isGuardian = false;
		for (int ii = 0; ii < mobList.Count; ++ii)
		{
			if (mobList[ii].var_name == "GuardianStatue")
			{
				isGuardian = true;
				break;
			}
		}

		if (isGuardian)
		{
			// Prefers the player's alliance guardian that has a non-zero taking_state; otherwise
			// the first entry from the all-alliance list is used.
			GuardianData? guardianData = null;

			yield return CommonApi.GuildGuardianGetInfoLAlli(
				new Action<GuardianData[]>(delegate(GuardianData[] datas) {
					if (datas != null)
					{
						foreach (GuardianData data in datas)
						{
							if (data.taking_state != 0)
							{
								guardianData = data;
								break;
							}
						}
					}
				}), MyAllianceData.alli_no);

			int takingNum = 0;
			yield return CommonApi.GuildGuardianGetInfoLAllAlli(
				new Action<GuardianData[]>(delegate(GuardianData[] dst) {
					if (dst != null)
					{
						// Number of guardians returned across alliances; each one past the first
						// adds a surcharge to the cost.
						takingNum = dst.Length;
						for (int jj = 0; jj < dst.Length; ++jj)
						{
							if (!guardianData.HasValue)
								guardianData = dst[jj];
						}
					}
				}));

			bool isYes = false;
			if (guardianData.HasValue)
			{
				long guildPoint = 0;
				int reviveValue = 0;
				int cutGP = 0;

				yield return CommonApi.GuildGuardianGetFacilityInfo(
					new Action<FacilityData[]>(delegate(FacilityData[] datas) {
						for (int jj = 0; jj < datas.Length; ++jj)
						{
							GuildGuardianFacilityElement facilityEle = GlobalResources.GLOBAL_RESOURCES.guildGuardianFacilityData.find(datas[jj].facility_no);
							// Facility type 7 gives a discount on the rebirth cost; if several
							// match, the last one wins.
							if (facilityEle != null && facilityEle.type == 7)
								cutGP = facilityEle.value;
						}
					}));

				yield return CommonApi.GetGuildInfoStart(
					new Action<GuildInfo, GuildMemberInfo[]>(delegate(GuildInfo info, GuildMemberInfo[] menbers) {
						guildPoint = info.deliveryPoint;
					}), 0, false);

				GuildGuardianInfoListElement cost_data = GlobalResources.GLOBAL_RESOURCES.guildGuardianInfoListData.find(guardianData.Value.mob_no);

				int reviveCostGuardianPoint = 0;
				ConstElement constEle = GlobalResources.GLOBAL_RESOURCES.constData.Find("");
				if (constEle != null)
					reviveCostGuardianPoint = int.Parse(constEle.value[0]);

				if (cost_data != null)
				{
					// Example: cost 500, discount 100, 3 guardians taken and a surcharge of 50
					// gives 400 + 50 × 2 = 500; a negative result shows 0.
					int rebirthCount = cost_data.cost_gp - cutGP;

					if (takingNum > 1)
						rebirthCount += (reviveCostGuardianPoint * (takingNum - 1));

					reviveValue = (rebirthCount > 0) ? rebirthCount : 0;
				}

				GuildGuardianRebirthWindow yesNoWindow = GuildGuardianRebirthWindow.Create(
						delegate(bool result)
						{
							isYes = result;
						},
						StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_TITLE),
						string.Format(StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_COST), reviveValue.ToString()) + "" + StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_COST_NOTE),
						StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_POINT_TITLE),
						StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_HAVE_POINT) + guildPoint.ToString(),
						StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_BUTTON),
						StringTable.GetStringTable(StringTable.TableData.SVT_OK),
						false);

				// Waits until the window object is gone; its callback has set isYes by then.
				while (yesNoWindow != null)
					yield return null;
			}

			if (isYes)
			{
				int reviveTime = REVIVE_COUNT_TIME;
				m_CountUI = CountDownUI.Create(reviveTime, StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_TITLE),
						StringTable.GetStringTable(StringTable.TableData.SVT_GUARDIAN_REBIRTH_COUNTDOWN),
						StringTable.GetStringTable(StringTable.TableData.SVT_OK),
						delegate(bool accepted)
						{
							res = accepted;
						});

				// A destroyed Unity object tests false, so DestroyObjReviveUI also ends this wait;
				// res stays false and no request is sent.
				while (m_CountUI)
					yield return null;

				if (res)
				{
					yield return CommonApi.GuildGuardianRebirth(delegate(ServerApiResult result) { }, guardianData.Value.uid, siEle.id);
				}
			}
		}
		else
		{
			int reviveTime = REVIVE_COUNT_TIME;
			m_CountUI = CountDownUI.Create(reviveTime, StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_REPAIR_TITLE),
					StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_REPAIR_MESSAGE),
					StringTable.GetStringTable(StringTable.TableData.SVT_OK),
					delegate(bool accepted)
					{
						res = accepted;
					});

			while (m_CountUI)
				yield return null;

			if (res)
			{
				yield return CommonApi.FortRepairStart(delegate(ServerApiResult result) { }, siEle.id);
			}
		}

		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// Closes an open revive or repair countdown and restores the main UI, so a pending
	/// ObjReviveTask sends nothing.
	/// </summary>
	public void DestroyObjReviveUI()
	{
		if (m_CountUI)
		{
			GameObject Go = m_CountUI.gameObject;
			Destroy(Go);
			UIManager.MainUIVisible = true;
		}

		m_CountUI = null;
	}

	/// <summary>
	/// Only spawns objects that belong to the current field; defenders are told the object has
	/// appeared. The spawn uses the NPC set by the siege regen constant, facing the object's
	/// rotation, and the callback places it at the object's position and tags it with its id.
	/// </summary>
	public void CreateReviveObject(int objID)
	{
		SiegeObjectElement siEle = GlobalResources.GLOBAL_RESOURCES.siegeObjectData.FindByID(objID);

		if (siEle.fieldNo != m_NowFieldNo)
			return;

		if (!IsAttackGuild)
		{
			FieldElement ele = GlobalResources.GLOBAL_RESOURCES.fieldData.find(m_NowFieldNo);

			GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_ATTACK_BORN), ele.field_jname), true);
		}

		int constValue = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SIEGE_REGENE_NPC_NO).value[0]);
		NPCElement nEle = GlobalResources.GLOBAL_RESOURCES.npcData.find(constValue);

		nEle.directionY = siEle.rot;
		StartCoroutine(SceneManager.npcManager.AddNPCTaskSiegeObj(delegate (FieldPlayerController fObject)
		{
			m_ReviveObject = fObject;
			m_ReviveObject.transform.position = new Vector3(siEle.pos.x, siEle.pos.y, siEle.pos.z);
			m_ReviveObject.siegeObjectID = siEle.id;
		}, nEle, objID));
	}

	public void DestroyReviveObject(int obj_id)
	{
		SceneManager.npcManager.DestroyNPCBySiegeObjID(obj_id);
	}

	/// <summary>
	/// A 0 entry ends the scan of that fort's field list, so any fields after it are never matched.
	/// Missing fort data returns false.
	/// </summary>
	public static bool CheckSiegeField(int fieldNo)
	{
		if (GlobalResources.GLOBAL_RESOURCES.siegeFortsData != null)
		{
			SiegeFortsData _siegedatas = GlobalResources.GLOBAL_RESOURCES.siegeFortsData;
			if (_siegedatas.elements != null)
			{
				SiegeFortsElement[] _elements = _siegedatas.elements;
				for (int ii = 0; ii < _elements.Length; ++ii)
				{
					SiegeFortsElement _eFort = _elements[ii];

					int[] _field_nos = _eFort.fort_field_no;
					for (int jj = 0; jj < _field_nos.Length; ++jj)
					{
						int _fNo = _field_nos[jj];
						if (_fNo == 0)
							break;

						if (_fNo == fieldNo)
							return true;
					}
				}
			}

			return false;
		}

		return false;
	}

	/// <summary>
	/// argS must hold at least three entries; argS[2] goes into the end message. Clears the UI,
	/// blocks play and damage, idles the player and enters ExitWait before the delayed exit.
	/// </summary>
	public void RecieveCrystalBreak(string[] argS)
	{
		UIManager.inst.AllUIDelete();
		UIManager.MainUIVisible = false;

		SceneManager.invalidGamePlay = true;
		NetManager.inst.isDamageAnnul = true;

		PlayerController.inst.DoIdling();

		state = PvState.ExitWait;
		StartCoroutine(CrystalBreakTask(argS));
	}

	IEnumerator CrystalBreakTask(string[] argS)
	{
		GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_END_POINT), argS[2]), true);

		yield return new WaitForSeconds(5.0f);
		ExitExec();
	}

	/// <summary>
	/// Same freeze and ExitWait steps as a crystal break, but the message also names the fort.
	/// </summary>
	public void FinishRecieve(string[] argS)
	{
		UIManager.inst.AllUIDelete();
		UIManager.MainUIVisible = false;

		SceneManager.invalidGamePlay = true;
		NetManager.inst.isDamageAnnul = true;

		PlayerController.inst.DoIdling();

		state = PvState.ExitWait;
		StartCoroutine(FinishRecieveTask(argS));
	}

	/// <summary>
	/// The fort name comes from the last fort whose field list contains the current field; it stays
	/// empty if none does.
	/// </summary>
	IEnumerator FinishRecieveTask(string[] argS)
	{
		string _fortName = string.Empty;

		SiegeFortsData _siegedatas = GlobalResources.GLOBAL_RESOURCES.siegeFortsData;
		SiegeFortsElement[] _elements = _siegedatas.elements;
		for (int ii = 0; ii < _elements.Length; ++ii)
		{
			SiegeFortsElement _eFort= _elements[ii];

			int[] _field_nos = _eFort.fort_field_no;
			for (int jj = 0; jj < _field_nos.Length; ++jj)
			{
				int _fNo = _field_nos[jj];

				if (_fNo == m_NowFieldNo)
				{
					_fortName = _eFort.fort_name;
				}
			}
		}

		string msg = string.Format(StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_CLEAR), argS[2], _fortName);

		GainItemWindow.ShowGainItemWindow(msg, true);

		yield return new WaitForSeconds(5.0f);
		ExitExec();
	}

	/// <summary>
	/// Restores the normal object receive radius and life bar, switches damage back on, and frees
	/// the static slot so Create can build a new controller.
	/// </summary>
	void OnDestroy()
	{
		CommonApi.SetObjRecieveRadius(FieldPlayerManager.inst.GetDrawDist());

		PlayerController.inst.GetLifeBarPanel().pvFlag = false;

		NetManager.inst.isDamageAnnul = false;
		m_inst = null;
	}

	/// <summary>
	/// Like CheckSiegeField but checks released_field_no, and a 0 entry does not stop the scan.
	/// </summary>
	public static bool CheckAfterSiegeField(int fieldNo)
	{
		if (GlobalResources.GLOBAL_RESOURCES.siegeFortsData != null)
		{
			SiegeFortsData _siegedatas = GlobalResources.GLOBAL_RESOURCES.siegeFortsData;
			if (_siegedatas.elements != null)
			{
				SiegeFortsElement[] _elements = _siegedatas.elements;
				for (int ii = 0; ii < _elements.Length; ++ii)
				{
					SiegeFortsElement _eFort = _elements[ii];

					int[] _field_nos = _eFort.released_field_no;
					for (int jj = 0; jj < _field_nos.Length; ++jj)
					{
						int _fNo = _field_nos[jj];
						if (_fNo == fieldNo)
							return true;
					}
				}
			}

			return false;
		}

		return false;
	}

	/// <summary>
	/// Grants invincibility for a number of seconds: 2 by default, or the value of the constant
	/// entry when it is present and not empty.
	/// </summary>
	public void StartInvincible()
	{
		ConstElement cEle = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SIEGE_START_INVINCIBLE_TIME);

		int time = START_INVINCIBLE_TIME;

		if (cEle != null && cEle.value[0] != string.Empty)
		{
			time = int.Parse(cEle.value[0]);
		}

		NetManager.inst.SpecifiedSecondDamageAnnul(time);
	}

	protected override IEnumerator ExitButtonExec(Action<bool> res)
	{
		GameObject _windowObj = GuildManager.CreateYesNoWindow(
			delegate(bool isYes)
			{
				res(isYes);
			},
			StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_EXIT_CHECK),
			StringTable.GetStringTable(StringTable.TableData.SVT_SIEGE_EXIT_WARNING),
			GameConstants.UI_ROOT_PATH);

		// Stops waiting when either the timer UI or the window is destroyed, then removes the
		// window right away.
		while (true)
		{
			if (countObj == null)
				break;

			if (_windowObj == null)
				break;

			yield return null;
		}

		DestroyImmediate(_windowObj);
	}
}
