/*
 * Holds player-side state for the local player as a partial class over FieldPlayerController: the
 * skill boost state, the skills bound to the default attack and the skill buttons, and queued
 * screen effects such as level-up. Skill boost data lives in one SkillBoostInfo instance that
 * InitSkillBoost creates; most boost members forward to it. LoadSkillBoost fetches server data,
 * resets that instance, applies this player's entry, and hooks the caller's callback and the
 * status-bar icon in slot 999 to the instance's state events. Skills are filled from global
 * resource tables into skillButtonSkills and skillButtonSkillItems, which must be allocated first.
 * Effects are queued with AddEffectStock and started by UpdateBuildEffectTask, at most one object
 * per type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Avabel.AutoGuide;

/// <summary>
/// Player操作制御
/// </summary>
public partial class PlayerController : FieldPlayerController
{

	public override int ReincarnationCount
	{
		// Reads come from playerStatus, while writes go through the base class setter, so a
		// written value shows up here only once playerStatus reflects it.
		get { return playerStatus.reincarnationCount; }
		set { base.ReincarnationCount = value; }
	}

	/// <summary>
	/// Static, so every instance shares this one reference.
	/// </summary>
	public static PlayerController inst;

	PortalManager portalManager;

	const float TALK_NPC_DISTANCE = 10f;
	const float TALK_NPC_HEIGHT = 2f;
	const float TALK_NPC_RADIUS = 1.5f;

	float m_sent_time;
	Vector3 m_sent_pos;

	float timeT = 0.1f;
	float length = 1.5f;
	float reverceTime = 0.2f;

	#region skillBoost

	SkillBoost.SkillBoostInfo skillBoostInfo;

	/// <summary>
	/// SerializeField lets the Unity Inspector override this default.
	/// </summary>
	[SerializeField] Color skillBoostColor = new Color(0.9f, 0.5f, 0.9f);

	public SKILLBOOST_STATE skillBoostState
	{
		get { return skillBoostInfo.state; }
	}

	/// <summary>
	/// スキルブーストインスタンスを初期化
	/// </summary>
	private void InitSkillBoost()
	{
		// The instance is created only once, and this wiring happens at that point: entering the
		// cool-time state removes the boost icon, and entering the boost state creates it.
		if (skillBoostInfo == null)
		{
			skillBoostInfo = new SkillBoost.SkillBoostInfo();
			skillBoostInfo.changeCoolTimeStateAction += EndSkillBoost;
			skillBoostInfo.changeBoostStateAction += StartSkillBoost;
		}
		// Runs on every call, including the first, so a reused instance starts from a clear state.
		// It replaces the instance's events, so the handlers attached above when the instance is
		// first created are dropped here as well.
		skillBoostInfo.ResetSkillBoostInfo();
	}

	/// <summary>
	/// スキルブーストのブーストデバフが掛かった際のイベント追加
	/// </summary>
	public event System.Action ChangeSkillBoostBoostState
	{
		// Forwards to the current skillBoostInfo instance, so InitSkillBoost must run before
		// anything subscribes. ResetSkillBoostInfo replaces the events, so handlers added here
		// are dropped by each reset.
		add
		{
			skillBoostInfo.changeBoostStateAction += value;
		}
		remove
		{
			skillBoostInfo.changeBoostStateAction -= value;
		}
	}

	/// <summary>
	/// スキルブーストのクールタイム短縮バフが掛かった際のイベント追加
	/// </summary>
	public event System.Action ChangeSkillBoostCoolTimeState
	{
		add
		{
			// Like ChangeSkillBoostBoostState, this forwards to the current skillBoostInfo
			// instance.
			skillBoostInfo.changeCoolTimeStateAction += value;
		}
		remove
		{
			skillBoostInfo.changeCoolTimeStateAction -= value;
		}
	}

	/// <summary>
	/// スキルブースト状態終了時のイベント追加
	/// </summary>
	public event System.Action ChangeSkillBoostNoneState
	{
		add
		{
			// LoadSkillBoost adds both the caller's callback and ClearSkillBoostState here, so
			// both run when the boost ends.
			skillBoostInfo.changeNoneStateAction += value;
		}
		remove
		{
			skillBoostInfo.changeNoneStateAction -= value;
		}
	}

	/// <summary>
	/// スキルブーストの情報をセットする
	/// </summary>
	/// <param name="info"></param>
	public void SetSkillBoostInfo(SkillBoostInfoResponsePacket info)
	{
		skillBoostInfo.SetSkillBoostInfo(info);
	}

	/// <summary>
	/// 対象のデバフ属性を受け取る
	/// </summary>
	/// <param name="dst">受け取りたい属性</param>
	/// <param name="skillNo">スキルのNo</param>
	/// <param name="checkBuffType">スキルの割り込み属性</param>
	/// <returns>対象のデバフ属性を検索して、取得したらtrue</returns>
	public bool CheckSkillBoostBuff(System.Action<BuffExElement> dst, int skillNo, BuffExElement.BuffExEffectType checkBuffType)
	{
		// With no active boost, skillBoostInfo is not consulted, dst is never invoked and the
		// result is false.
		return isSkillBoost ? skillBoostInfo.CheckBuffEnable(dst, skillNo, checkBuffType) : false;
	}

	/// <summary>
	/// 対象のデバフ属性を受け取る
	/// </summary>
	/// <param name="dst">受け取りたい属性</param>
	/// <param name="skillNo">スキルのNo</param>
	/// <param name="checkBuffType">スキルの割り込み属性</param>
	/// <returns>対象のデバフ属性を検索して、取得したらtrue</returns>
	public bool CheckSkillBoostBuff(System.Action<List<BuffExElement>> dst, int skillNo, params BuffExElement.BuffExEffectType[] checkBuffType)
	{
		// Same rule as the single-type overload: no boost means false and no callback. The params
		// array lets callers pass any number of effect types in one call.
		return isSkillBoost ? skillBoostInfo.CheckBuffEnable(dst, skillNo, checkBuffType) : false;
	}

	/// <summary>
	/// スキルブーストの割り込み対象のスキルかを検索する
	/// </summary>
	/// <param name="checkSkillID"></param>
	/// <returns></returns>
	public bool CheckSkillBoostTargetSkill(int checkSkillID)
	{
		// Unlike CheckSkillBoostBuff, this does not test isSkillBoost first.
		return skillBoostInfo.CheckSkillBoostTarget(checkSkillID);
	}

	/// <summary>
	/// スキルブーストのキャッシュから最終更新時間を取得
	/// </summary>
	/// <returns></returns>
	public float GetCacheUpdateTime()
	{
		return skillBoostInfo.GetStartTime();
	}

	/// <summary>
	/// スキルブーストのキャッシュからブーストデバフが終わる時間取得
	/// </summary>
	/// <returns></returns>
	public float GetBoostStartTime()
	{
		return skillBoostInfo.GetBoostStartTime();
	}

	/// <summary>
	/// スキルブーストのキャッシュからクールタイム開始時間を取得
	/// </summary>
	/// <returns></returns>
	public float GetCoolStartTime()
	{
		return skillBoostInfo.GetCoolStartTime();
	}

	/// <summary>
	/// スキルブーストのキャッシュからブーストデバフ終わりまでのリミットを取得
	/// </summary>
	/// <returns></returns>
	public float GetBoostLimitTime()
	{
		return skillBoostInfo.GetBoostLimitTime();
	}

	/// <summary>
	/// スキルブーストのブーストデバフ時間の割合を取得
	/// </summary>
	/// <returns></returns>
	public float GetBoostLimitTimeRatio()
	{
		return skillBoostInfo.GetBoostLimitRatio();
	}

	/// <summary>
	/// スキルブーストのキャッシュからクールタイム終わりまでのリミットを取得
	/// </summary>
	/// <returns></returns>
	public float GetCoolLimitTime()
	{
		return skillBoostInfo.GetCoolLimitTime();
	}

	/// <summary>
	/// スキルブーストのクールタイムの割合を取得
	/// </summary>
	/// <returns></returns>
	public float GetCoolLimitTimeRatio()
	{
		return skillBoostInfo.GetCoolLimitTimeRatio();
	}

	/// <summary>
	/// スキルブーストのキャッシュからクールタイムが終わる時間を取得
	/// </summary>
	/// <returns></returns>
	public float GetCoolEndTime()
	{
		return skillBoostInfo.GetCoolEndTime();
	}

	/// <summary>
	/// １対１でパケットを送る場合の情報取得コルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator LoadSkillBoostList()
	{
		// Asks the field manager for this player's boost data, always with room 1, then waits one
		// frame at a time until the callback stores a response. If the callback never fires, the
		// coroutine keeps waiting.
		MessageUpdateSkillBoostRequestPacket packet = new MessageUpdateSkillBoostRequestPacket();
		packet.gameID = fieldPlayer.playerNo;
		packet.roomID = 1;
		GameWebAPI.RespDataMA_UpdateSkillBoostInfo convert = null;
		fieldManager.RequestGetSkillBoost(packet, (res) => {convert = res;});
		while (convert == null)
		{
			yield return null;
		}
		if (convert != null)
		{
			SkillBoostInfoResponsePacket result = new SkillBoostInfoResponsePacket();
			result.m_skillboostID = convert.skillboostID;
			result.m_start = convert.start;
			// Each buff entry is copied with an as-cast, so an entry that is not a DEBUFFInfo
			// becomes null in m_buffDfee.
			result.m_buffDfee = new DEBUFFInfo[convert.buffInfos.Length];
			for (int i = 0; i < convert.buffInfos.Length; i++)
			{
				result.m_buffDfee[i] = convert.buffInfos[i] as DEBUFFInfo;
			}
			SetSkillBoostInfo(result);
		}
	}

	/// <summary>
	/// 一覧で情報を貰ったら、情報を適応させて、デバフアイコンにイベント追加
	/// </summary>
	/// <param name="dst"></param>
	/// <returns></returns>
	public IEnumerator LoadSkillBoost(System.Action dst)
	{
		// While a boost is active, the boost icon is shown before the request is sent. It is
		// removed again only through ResetSkillBoostInfo or EndSkillBoost.
		if (isSkillBoost) { UIManager.statusBar.IconCreate("Other/Ico_Bboost", 999, false); }
		// The request carries the player number and room 1. isWaitReceive is raised before
		// authentication so that the wait loop below holds until one of the branches clears it.
		GameWebAPI.MessageUpdateSkillBoostRequestData data = new GameWebAPI.MessageUpdateSkillBoostRequestData();
		data.SetSendData = new MessageUpdateSkillBoostRequestPacket { gameID = fieldPlayer.playerNo, roomID = 1 };
		isWaitReceive = true;
		yield return StartCoroutine(GameWebAPI.GetUserAuth(res => {
			if(res == GameWebAPI.common_errorcode.RESPONSE_SUCCESS)
			{
				APIWebCon.OneTimeConnectData connectData = new APIWebCon.OneTimeConnectData();
				connectData.SetSendData = data;
				connectData.SetResponseEvent(
					resData =>
					{
						// Cleared as soon as any response arrives, before it is parsed, so the
						// outer wait loop ends whether the packet turns out good, empty or failed.
						isWaitReceive = false;
						GameWebAPI.RespDataMA_UpdateSkillBoostInfo.Convert(resData).setXml(out MessageUpdateSkillBoostResponsePacket opp);
						if (opp == null)
						{
							OnEndReceive();
							return;
						}
						else if (opp.m_Result != 0)
						{
							// The failed packet is not applied. The retry result decides what
							// happens next.
							RetryReceive(GameWebAPI.common_errorcode.TIMEOUT, res2 =>
							{
								if (res2 != GameWebAPI.common_errorcode.RESPONSE_SUCCESS)
								{
									OnEndReceive();
									return;
								}
							}, true);
							return;
						}

						// The whole array is kept on fieldPlayer, and only the entry at playerNo
						// is applied. For example, with an array of length 3, playerNo 2 picks the
						// last entry, while playerNo 3 leaves info null.
						fieldPlayer.skillBoostInfoPacket = opp.skillboostInfoPacket;
						SkillBoostInfoResponsePacket info = null;
						if (fieldPlayer.skillBoostInfoPacket != null && fieldPlayer.playerNo < fieldPlayer.skillBoostInfoPacket.Length)
						{
							info = fieldPlayer.skillBoostInfoPacket[fieldPlayer.playerNo];
						}

						// Resetting first removes any icon left from an active boost. When info is
						// null, the boost stays in its reset state and no handlers are attached.
						ResetSkillBoostInfo();
						if (info != null)
						{
							StartSkillBoost();
							SetSkillBoostInfo(info);
							// These handlers are added on every successful load.
							// ResetSkillBoostInfo above replaces the events, so the handlers of
							// earlier loads are already gone.
							ChangeSkillBoostBoostState += () => { if (dst != null) { dst(); } };
							ChangeSkillBoostCoolTimeState += () => { if (dst != null) { dst(); } };
							ChangeSkillBoostNoneState += () => { if (dst != null) { dst(); } };
							ChangeSkillBoostNoneState += ClearSkillBoostState;
						}
						OnEndReceive();
					});
				// Started without yield, so this coroutine does not wait for the web call itself;
				// it relies on the isWaitReceive loop below.
				StartCoroutine(g.api.CallWebApi(connectData.SetConnectData()));
			}
			else
			{
				// When authentication fails, the request is never sent; RetryReceive gets the
				// failing code, and isWaitReceive is cleared so the wait loop ends.
				RetryReceive(res, res2 =>
				{
					if (res2 == GameWebAPI.common_errorcode.RESPONSE_SUCCESS) { return; }
				});
				isWaitReceive = false;
				return;
			}
		}));
		// The load ends when the answer (or the failure) has come.
		while (isWaitReceive)
		{
			yield return null;
		}
		// Called directly after the wait, so dst runs once per load on success and failure alike,
		// in addition to the event handlers attached above.
		dst();
	}

	/// <summary>
	/// 再利用前に初期化
	/// </summary>
	public void ResetSkillBoostInfo()
	{
		// isSkillBoost is read before InitSkillBoost reinitialises the instance, so the icon in
		// slot 999 is deleted only if the old state had a boost active.
		if (isSkillBoost)
		{
			UIManager.statusBar.StatusEffectDelete(999);
		}
		InitSkillBoost();
	}

	/// <summary>
	/// 更新でスキルブーストの情報を更新
	/// </summary>
	void UpdateSkillBoostList()
	{
		// Runs whatever delegate skillBoostInfo currently holds in update. Invoke on a null
		// delegate throws NullReferenceException.
		skillBoostInfo.update.Invoke();
	}

	/// <summary>
	/// ブーストデバフアイコンの追加、更新感覚
	/// </summary>
	void StartSkillBoost()
	{
		// Uses slot 999, the same slot that LoadSkillBoost fills and that EndSkillBoost and
		// ResetSkillBoostInfo delete.
		UIManager.statusBar.IconCreate("Other/Ico_Bboost", 999, false);
	}

	/// <summary>
	/// ブーストデバフアイコンの削除
	/// </summary>
	void EndSkillBoost()
	{
		UIManager.statusBar.StatusEffectDelete(999);
	}
	#endregion

	public bool isSkillBoost
	{
		get { return skillBoostInfo.isSkillBoost; }
	}
	#region skill
	/// <summary>
	/// スキル
	/// </summary>
	SkillInstance defAttackSkill = null;
	public SkillInstance DefaultAttackSkill { get { return defAttackSkill; } }
	public SkillInstance[] skillButtonSkills = null;
	public SkillItemElement[] skillButtonSkillItems = null;

	public void SetSkillItem(int defAtkItemNo, int[] skills)
	{
		// A negative number keeps the current default attack skill.
		if (defAtkItemNo >= 0)
		{
			defAttackSkill = new SkillInstance(GlobalResources.GLOBAL_RESOURCES.skillItemData.GetData(defAtkItemNo));
		}

		// Loops over the button slots, not over skills. Both skill arrays must already be
		// allocated, and skillButtonSkillItems must be at least as long. For example, with 4 slots
		// and skills {10, 20}, slots 0 and 1 get skills 10 and 20 and slots 2 and 3 become null,
		// while extra entries beyond the slot count are ignored.
		for (int i = 0; i < skillButtonSkills.Length; i++)
		{
			var skillItem = i < skills.Length ? GlobalResources.GLOBAL_RESOURCES.skillItemData.GetData(skills[i]) : null;
			skillButtonSkills[i] = i < skills.Length ? new SkillInstance(skillItem) : null;
			skillButtonSkillItems[i] = skillItem;
		}
	}
	public void SetSkillItem(SkillItemElement defAtk, SkillItemElement[] skills)
	{
		// Unlike the int overload, this always replaces the default skill, even when defAtk is
		// null.
		defAttackSkill = new SkillInstance(defAtk);

		for (int i = 0; i < skillButtonSkills.Length; i++)
		{
			skillButtonSkills[i] = i < skills.Length ? new SkillInstance(skills[i]) : null;
			skillButtonSkillItems[i] = i < skills.Length ? skills[i] : null;
		}
	}

	public void SetSkillItem(int i, SkillItemElement data)
	{
		// A null element clears that slot in both arrays.
		skillButtonSkills[i] = data != null ? new SkillInstance(data) : null;
		skillButtonSkillItems[i] = data;
	}

	/// <summary>
	/// Looks up skillData instead of skillItemData, and always clears skillButtonSkillItems, so no
	/// slot keeps an item after this call.
	/// </summary>
	public void SetSkillElement(int defSkillNo, int[] skills)
	{
		if (defSkillNo >= 0)
		{
			defAttackSkill = new SkillInstance(GlobalResources.GLOBAL_RESOURCES.skillData.GetData(defSkillNo));
		}

		for (int i = 0; i < skillButtonSkills.Length; i++)
		{
			skillButtonSkills[i] = i < skills.Length ? new SkillInstance(GlobalResources.GLOBAL_RESOURCES.skillData.GetData(skills[i])) : null;
			skillButtonSkillItems[i] = null;
		}
	}

	public void SetDefaultSkill(int wepCateNo, int dualType, int left_weapon_type)
	{
		// The default skill item comes from the weapon category row that matches wepCateNo and
		// dualType. The effects for that same combination are then loaded.
		var defSkillItemNo = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.find(wepCateNo, dualType).defaultSkillItemNo;
		defAttackSkill = new SkillInstance(GlobalResources.GLOBAL_RESOURCES.skillItemData.GetData(defSkillItemNo), wepCateNo, left_weapon_type);

		EffectManager.inst.LoadEffectsByWepCateDefSkill(wepCateNo, dualType, left_weapon_type);
	}

	public SkillInstance LastSkillInstance
	{
		// Returns the first entry of the chain log, or null when the log is empty.
		get { return (skillChainLog.Count > 0 ? skillChainLog[0] : null); }
	}

	public void addInteruptSkill(SkillElement ele)
	{
		// Holds at most one interrupt skill; further adds are ignored while one is held.
		if (interupt_skillS.Count < 1)
		{
			interupt_skillS.Add(ele);
		}
	}


	/// <summary>
	/// Applies only while the current skill is in the Appears state. A derivation_type of 3 maps to
	/// mode 1, 4 maps to mode 2, and any other value returns false. The mode must equal
	/// atkColHitAttributeType. For example, derivation_type 4 with attribute 2 passes this check,
	/// and then the counter is reserved unless IsDerivationAttribute reports true for
	/// derivation_skill_id.
	/// </summary>
	public bool CheckAndReserveCounterSkill(byte atkColHitAttributeType)
	{
		if(IsAppersSkill())
		{
			SkillElement _skillEle = UsingSkillElement();
			byte _formchangeAtkMode = 0;
			var _hittableAtkAttribute = atkColHitAttributeType;

			if (_skillEle == null)
			{
				return false;
			}

			if (_skillEle.derivation_type == 3)
			{
				_formchangeAtkMode = 1;
			}
			else if (_skillEle.derivation_type == 4)
			{
				_formchangeAtkMode = 2;
			}

			if (_formchangeAtkMode <= 0)
			{
				return false;
			}

			if (_formchangeAtkMode != _hittableAtkAttribute)
			{
				return false;
			}

			if(IsDerivationAttribute(_skillEle.derivation_skill_id))
			{
				return false;
			}
			reservedCounterSkill = true;
			return true;
		}
		return false;
	}

	float targetingMaxDist = 10f;

	//ショートカットボタンを戻すための現在のアイテム情報を保管する

	ShortCutTouchButtonController[] shortcutButtonS = new ShortCutTouchButtonController[6];

	public override bool IsAppersSkill()
	{
		return skillContoroler.CheckSkillState(SkillState.Appears);
	}

	public override SkillElement UsingSkillElement()
	{
		return skillContoroler.UsingSkillElement;
	}

	bool reservedStep;
	bool reservedContinuous;
	bool reservedChain;
	bool reservedTargeting;
	int reservedChainChargeLv;
	SkillInstance reservedChainSkill;
	int skillChainLogCnt = 0;
	List<SkillInstance> skillChainLog = new List<SkillInstance>();
	List<SkillElement> interupt_skillS = new List<SkillElement>();
	bool reservedCounterSkill;

	bool isPrePortalHit;
	float deadRemTime;
	bool deadLogoutWaiting;

	FieldPlayer selTgtPlayer;

	public bool IsAttacking()
	{
		return skillContoroler.isAttacking();
	}

	public bool getIsJumping()
	{
		return isJumping;
	}

	public byte GetEquipWeaponCategory()
	{
		return equip_weapon_category;
	}

	public byte GetLeftEquipWeaponCategory()
	{
		return left_weapon_type;
	}

	public byte GetDualWeaponType()
	{
		return dual_weapon_type;
	}

	public TargetCameraWork TargetCameraWork
	{
		get { return playerCamera.TargetCameraWork; }
	}

	public PlayerCamera playerCamera;

	PlayerControlPad controlPad;

	TouchStyckController directionJoystick;

	const float portalTouchWaitTime = 5;
	float portalTouchStartTime;

	public PlayerStatus playerStatus;

	float emotionIdlingResTime;

	public bool useAutoAdjust = true;

	bool waitAvaterSet = false;

	bool isRreviving;

	public bool IsRreviving
	{
		get { return isRreviving; }
	}

	public int ShortcutButtonCount
	{
		get { return shortcutButtonS.Length; }
	}

	public ShortCutTouchButtonController GetShortcutButton(int index)
	{
		// There is no bounds check; an index outside 0 to 5 throws IndexOutOfRangeException.
		return shortcutButtonS[index];
	}

	public bool isHPMax
	{
		// Uses >=, so an hp above maxHp still counts as full.
		get { return playerStatus.hp >= playerStatus.maxHp; }
	}

	public bool isSPMax
	{
		get { return playerStatus.sp >= playerStatus.maxSp; }
	}

	public AvatarDisplay tempAvatarDisplay { get; set; }

	float emotionUpdateWaitTime = 10;

	float COOLTIME_ADJUST_RATE = 1;

	const int EFFECTTYPE_NUMMAX = 4;
	/// <summary>
	/// Both arrays are indexed by casting an EffectType to int, so only types with values 0 to 3
	/// fit.
	/// </summary>
	GameObject[] playingEffObj = new GameObject[EFFECTTYPE_NUMMAX];
	bool[] isEffectStock = new bool[EFFECTTYPE_NUMMAX];

	bool isLvEffectBuildStop;

	public bool IsLvEffectBuildStop
	{
		get { return isLvEffectBuildStop; }
		set { isLvEffectBuildStop = value; }
	}

	bool m_is_camera_man;

	public bool is_camera_man
	{
		get { return m_is_camera_man; }
		// Camera man mode hides the view model, the shadow and the pet (if present) and passes the
		// mode to the life bar; setting false shows them again.
		set
		{
			//カメラマンモードを設定
			m_is_camera_man = value;
			viewModelTrans.gameObject.SetActive(!value);
			lifeBarPanel.SetCameraManMode(value);
			shadowObj.SetActive(!value);
			if (PetCtrl != null)
			PetCtrl.IsVisible = !value;

		}
	}

	bool m_is_taking_screenshot;
	public bool is_taking_screenshot
	{
		get { return m_is_taking_screenshot; }
		set
		{
			m_is_taking_screenshot = value;

		}
	}
	/// <summary>
	/// Starts as an empty array rather than null, so GetSkillAdjustStatus can scan it without a
	/// null check.
	/// </summary>
	[HideInInspector] public SkillAdjustStatus[] skillAdjustStatusS = new SkillAdjustStatus[0];
	public float? xxxx_recieve_radius = null;
	bool b_init = false;
	Vector3 sheetChace = default(Vector3);
    public float sqr_xxxx_recieve_radius
	{
		get
		{
			// An unset radius falls back to 10000. The property returns the square, so a radius of
			// 20 gives 400 and the fallback gives 100000000.
			float radius = xxxx_recieve_radius ?? 10000;
		    return Mathf.Pow(radius, 2);

		}
	}

	public SkillAdjustStatus? GetSkillAdjustStatus(int skill_item_no)
	{
		SkillAdjustStatus? ret_status = null;
		int skill_list_index = 0;
		// A linear scan that returns the first entry whose skillitem_no matches; when nothing
		// matches, including when the array is empty, the result is null.
		while (skill_list_index < skillAdjustStatusS.Length)
		{
			if (skillAdjustStatusS[skill_list_index].skillitem_no == skill_item_no)
			{
				return skillAdjustStatusS[skill_list_index];
			}
			++skill_list_index;
		}
		return ret_status;
	}

	public void AddEffectStock(EffectType in_effType)
	{
		// A request is dropped while that type's effect object exists. Repeated requests before
		// processing collapse into one stocked flag.
		if (playingEffObj[(int)in_effType] != null)
		{
			return;
		}

		if (isEffectStock[(int)in_effType])
		{
			return;
		}

		isEffectStock[(int)in_effType] = true;
	}

	void UpdateBuildEffectTask()
	{
		for (int i = 0; i < EFFECTTYPE_NUMMAX; i++)
		{
			EffectType eType = (EffectType)i;

			// Index 0 is skipped while isLvEffectBuildStop is set. Its stock flag stays true, so
			// the effect starts on a later call once the flag is cleared.
			if (i == 0 && isLvEffectBuildStop)
			{
				continue;
			}

			if (!isEffectStock[i])
			{
				continue;
			}

			if (playingEffObj[i] != null)
			{
				continue;
			}

			switch (eType)
			{
				case EffectType.LvUp:
					StartLvup();
					string fieldNoName = "FieldListNo_" + fieldPlayer.playerNo.ToString();
					// The key is per player number and is set only once, so the LevelUp menu icon
					// is added only the first time for each key.
					if (!PlayerPrefs.HasKey(fieldNoName))
					{
						PlayerPrefs.SetInt(fieldNoName, 1);
						MenuIconExec.AddIcon(MenuIconDatas.IconKind.LevelUp);
					}
					ConstElement fieldNoEle = GlobalResources.GLOBAL_RESOURCES.constData.GetData("LEVER_UP_TAG_NO_LV");
					if (fieldNoEle != null)
					{
						// value[0] of the constant is parsed as the threshold level; int.Parse
						// throws if it is not an integer. At or above that level, the
						// TutorialVideo icon is removed if present.
						if (playerStatus.level >= int.Parse(fieldNoEle.value[0]))
						{
							if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.TutorialVideo))
							{
								MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.TutorialVideo);
							}
						}
					}

					AppMovieSystem.GetInstance().HandleRequest(MovieSystem.Phenomenon.LEVER_UP, playerStatus.level);
					break;
				case EffectType.Achieve:
					StartAchieveEff();
					break;
				case EffectType.RareDrop:
					StartRareDropEff();
					break;
				case EffectType.DigialCurrency:
					StartDigialCurrencyDropEffect();
					break;

			}

			// The flag is cleared after the switch whatever StartEffect returned, so a request
			// that did not start is not retried.
			isEffectStock[i] = false;
		}
	}

	void StartLvup()
	{
		StartEffect(EffectType.LvUp, EffectManager.GetLevelupObject(), 4f);
		UISoundManager.PlaySound(UISoundManager.SoundType.LevelUp);
	}

	void UpdateLvupEffect()
	{
		// Sets the level-up object's local position to the negated forward vector of the main
		// camera, which is one unit long, and does so on every call while the object exists.
		if (playingEffObj[0] != null)
		{
			Vector3 pos = -Camera.main.transform.forward;

			playingEffObj[0].transform.localPosition = pos;
		}
	}

	void StartAchieveEff()
	{
		// The achievement bookmark coroutine starts only when StartEffect reports that the effect
		// started.
		if (StartEffect(EffectType.Achieve, EffectManager.GetAchieveEffect(), 4f))
		{
			StartCoroutine(AchievementManager.m_inst.AchieveBookMarkCreate(3.5f));
		}
	}

	void StartRareDropEff()
	{
		StartEffect(EffectType.RareDrop, EffectManager.GetRareDrop(),2f);
		UISoundManager.PlaySound(UISoundManager.SoundType.RareItem);
	}

	void StartDigialCurrencyDropEffect()
	{
		StartEffect(EffectType.DigialCurrency, EffectManager.GetDigialCurrencyCoinDrop(), 2f);
		UISoundManager.PlaySound(UISoundManager.SoundType.RareItem);
	}

	Vector3 sent_rotate;


	EmotionElement boardingEmotion;


	bool isDeplaningNow;

	public float StepCoolStartTime
	{
		get { return stepCoolStartTime; }
	}

	public float StepCoolEndTime
	{
		// The end is the start plus the cool time; for example, a start of 12.0 and a cool time of
		// 3.0 give 15.0.
		get { return stepCoolStartTime + stepCoolTime; }
	}

	public AutoGuidePlayerController autoGuideController { get;  private set; }

	/// <summary>
	/// Static fields, shared by every PlayerController instance.
	/// </summary>
	static System.Action<bool> cowh;
	static System.Action cowi;
	static System.Action<SkillInstance, float> cowj;
	#endregion
}
