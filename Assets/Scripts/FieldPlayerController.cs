/*
 * Holds the state of a field character (own player, other player, monster or object NPC) in one
 * part of a partial MonoBehaviour: identity flags, render and weapon references, status data and
 * the fields used by movement, jump, step, sheathe, emotion, shake and hit-effect handling. Status
 * is kept in four separate value structs: buff rest times and values, passive values, values
 * pushed through the server-status setters, and a final status whose rate accessors add 1 to the
 * stored offset. Each struct is reset by its Init method and read out field by field through an
 * out parameter. Some getters change state when they are read: IsWvWObject caches its first
 * answer, and isCalcGround flips its phase. GetReserveSkillInfo takes a queued reserve skill out
 * of its list when it matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static GameConstants;

public partial class FieldPlayerController : MonoBehaviour
{
	WvWObjectElement wvwObjectInfo;
	public WvWObjectElement WvWObjectInfo
	{
		get { return wvwObjectInfo; }
		set { wvwObjectInfo = value; }
	}

	/// <summary>
	/// Queue of reserved skills; GetReserveSkillInfo removes entries from it as they are matched,
	/// so each entry can be consumed only once.
	/// </summary>
	public List<ReserveSkillInfo> reserveSkills;

	public PlayerConstantData ConstantData = new PlayerConstantData();

	/// <summary>
	/// Read from the static once, when the component instance is created; reassigning
	/// GlobalResources.GLOBAL_RESOURCES later does not change this field.
	/// </summary>
	protected GlobalResources gr = GlobalResources.GLOBAL_RESOURCES;
	protected NetManager netManager;
	protected FieldPlayerManager fldPlManager;
	protected EffectManager effManager;

	/// <summary>
	/// Shared by every instance and not readonly. The vector is not normalized: its length is
	/// sqrt(0.25 + 0.81 + 0.09), about 1.07.
	/// </summary>
	protected static Vector3 LightDirection = new Vector3(0.5f, -0.9f, -0.3f);
	protected static readonly string LightObjectName = "DirectionalLight";

    //	プレイヤーの配置場所
    public SeatNo seatId;

    //	アクティブプレイヤー
    public FieldPlayer fieldPlayer;
    private SeatNo	playerSummonerSeatNo;
	public SeatNo PlayerSummonerSeatNo
	{
		get { return playerSummonerSeatNo; }
		set { playerSummonerSeatNo = value; }
	}
	/// <summary>
	/// Because of the greater-than-zero test, the default seat value 0 means the character was not
	/// summoned by a player.
	/// </summary>
	public bool IsPlayerSummon { get { return playerSummonerSeatNo > 0; } }

	bool _isPermitDispSummon;
	public bool isPermitDispSummon
	{
		get { return _isPermitDispSummon; }
		set { _isPermitDispSummon = value; }
	}

	/// <summary>召喚によって与えられる特効エフェクト</summary>
	public GameObject _summonIdentifyEffect;
	/// <summary>特効エフェクトを上書きするためのイベントタイプ特効エフェクトを</summary>
	public SummonEventElement.EventType _summonIdentifyEffectEventType;
	public GameObject SummonIdentifyEffect
	{
		get { return _summonIdentifyEffect; }
		set { _summonIdentifyEffect = value; }
	}
	public SummonEventElement.EventType SummonIdentifyEffectEventType
	{
		get { return _summonIdentifyEffectEventType; }
		set { _summonIdentifyEffectEventType = value; }
	}

	WvWData wvwPlayerData;
	public WvWData WvWPlayerData { get { return wvwPlayerData; } }
	/// <summary>
	/// fieldPlayer must already be assigned, because its teamType is read and cast to int here; the
	/// third argument is passed as null.
	/// </summary>
	public void SetWvWPlayerData(int rank_id)
	{
		wvwPlayerData = WvWData.Create(rank_id, (int)fieldPlayer.teamType, null);
	}

	//	プレイヤーがモンスターかどうか
    public bool isMob;
	public bool isOPC;
	protected bool isObjNPC;
	public bool IsMob => isMob;
	public bool IsOPC => isOPC;
	public bool IsObjNpc => isObjNPC;

	bool b_is_own_pc;
	/// <summary>
	/// 自分が操作しているプレイヤーであるかどうか
	/// </summary>
	public bool isOwnPC { get { return b_is_own_pc; } protected set { b_is_own_pc = value; } }

	//ワールドボスイベント対応
	private bool? isWvWObject = null;
	/// <summary>
	/// プレイヤーがワールドボスであるかどうかを返す
	/// </summary>
	public bool IsWvWObject
	{
		get
		{
			// The answer is computed on the first read and then reused for good. If this is read
			// before monster and fieldPlayer are assigned, false is cached and stays even after
			// they are set.
			if (isWvWObject.HasValue) return (bool)isWvWObject;
			// With a known team type, the lookup first tries monster_no minus the team's int
			// value, then falls back to the raw monster_no. For example, monster_no 1002 with a
			// team value of 2 checks 1000 first, then 1002. An Unknown team checks only 1002.
			isWvWObject = monster != null && fieldPlayer != null &&
						  ((fieldPlayer.teamType != GameConstants.TeamType.Unknown &&
							GlobalResources.GLOBAL_RESOURCES.wvwObjectData.Exists(monster.monster_no - (int)fieldPlayer.teamType)) ||
						   GlobalResources.GLOBAL_RESOURCES.wvwObjectData.Exists(monster.monster_no));
			return (bool)isWvWObject;
		}
	}

	//	アバターを固定表示する場合設定タイプ
	public enum FixedAvatarType
	{
		None,
		Player,
		Monster
	}
	/// <summary>
	/// With the default None, isFixedAvatarPlayer and isFixedAvatarMonster are both false. At most
	/// one of them can be true, since both compare this single value.
	/// </summary>
	public FixedAvatarType fixedAvatarType { get; set; } = FixedAvatarType.None;
	public bool isFixedAvatarPlayer
	{
		get
		{
			return fixedAvatarType == FixedAvatarType.Player;
		}
	}
	public bool isFixedAvatarMonster
	{
		get
		{
			return fixedAvatarType == FixedAvatarType.Monster;
		}
	}

	bool b_is_last_ground;
	public bool isCalcGround
	{
		get
		{
			// The own player, a jumping character and an enabled PvController get a ground
			// calculation on every read.
			if (isOwnPC || isJumping || PvController.isEnable)
				return true;
            else
            {
                // For any other character each read flips the stored flag, so successive reads
                // return true, false, true and so on when starting from false. Reading this
                // property is therefore not free: an extra read shifts the phase.
                b_is_last_ground = !b_is_last_ground;
                return b_is_last_ground;
            }
		}
		private set
		{
			b_is_last_ground = value;
		}
	}

	public bool isEnableMoveTo
	{
		get
		{
			// True when any one of these holds: own player, PvController enabled, blowedEnable, a
			// dual-floor field, or a moving floor.
			return
				(isOwnPC ||
				   PvController.isEnable ||
				   (blowedEnable || SceneManager.isDualFloorField) || SceneManager.hasMoveFloor)
				? true
				: false;
		}
	}

	//	影のオブジェクト
	public GameObject ShadowObj { get { return shadowObj; } }
	public UnityEngine.AI.NavMeshObstacle navMeshObstacle { get; private set; }

	protected void SetViewModelRenderer(Renderer renderer)
	{
		viewModelRenderer = renderer;
	}

	//	キャラクターコントローラー
	public CharacterController charCtrl;
	//	キャラクターアニメーション
	public Animation charAnim;
	//	キャラクターマスターアニメーション
	public Animation masterAnim;

	/// <summary>
	/// Write-only from derived code through all_transform; nothing in this part reads the array
	/// back.
	/// </summary>
	Transform[] allTransforms;
	protected Transform[] all_transform
	{
		set { allTransforms = value; }
	}
	//	マスターアニメーションのボーン
	public Transform masterBone;
	//	モデル
	protected Transform viewModelTrans;
	//	右武器オブジェクトのトランスフォーム
	private Transform rightWeaponTrans;
	public Transform right_weapon_transform { get { return rightWeaponTrans; } }
	//	左武器オブジェクトのトランスフォーム
	private Transform leftWeaponTrans;
	public Transform left_weapon_transform { get { return leftWeaponTrans; } }

	//	影
	protected GameObject shadowObj;

	public bool IsModelRender
	{
		get
		{
			// False when no renderer has been passed to SetViewModelRenderer, as well as when the
			// renderer is disabled.
			return (null != viewModelRenderer) ? (viewModelRenderer.enabled) : (false);
		}
	}

	//	プレイヤー情報パネルへの参照
	protected LifeBarPanel lifeBarPanel;

	Renderer viewModelRenderer;

	//	リップルオブジェクト
	private GameObject waterRippleObj;
	//	しぶきオブジェクト
	private GameObject waterSplashObj;
	//	しぶきオブジェクトを操作するためのフラグ
	private bool waterSplashHidden = false;
	//	しぶきオブジェクトを非表示させるために必要な情報
	private float waterSplashHideStartTime = 0.0f;
	/// <summary>
	/// Splash hide duration, in seconds.
	/// </summary>
	private const float waterSplashHideTime = 0.5f;
	private Vector3 waterSplashPrePos;
	private Quaternion waterSplashPreRotaion;
	private Vector3 waterSplashViewModelPrePos;
	private float waterSplashViewModelPrePosTime;
	private bool waterSplashNeedShowOnFrame;

	private GameObject objectCollision;

	protected FieldPlayerConditionManager condition_manager{ get; set;}

	/// <summary>
	/// IncompleteBufInfo is a value type: the copy method sets fields of an out parameter without
	/// assigning it as a whole, which C# only allows for structs. Until InitBufInfo runs, every
	/// field holds its default zero.
	/// </summary>
	private IncompleteBufInfo buf;
	/// <summary>
	/// Reads the speed buff value straight from the struct, so it returns 0 if nothing has set it.
	/// </summary>
	public float Buf_speed_val { get { return buf.speed_val; } }
	public void InitBufInfo()
	{
		buf = new IncompleteBufInfo();
	}
	/// <summary>
	/// The parameters are forwarded to SetHideTime in reversed order, speed first and then time.
	/// </summary>
	public void SetBuf_HideRestTimeWalkRate( float _time_sec, float _speed )
	{
		SetHideTime( _speed, _time_sec );
	}

    /// <summary>
    /// Each of these private setters writes only the rest-time field of one buff and leaves the
    /// matching value untouched.
    /// </summary>
    private void set_buf_chargeSpeed_time(float _t)
    {
        buf.chargeSpeed_restTime = _t;
    }
    private void set_buf_hide_time(float _t)
    {
        buf.hide_restTime = _t;
    }
    private void set_buf_rangeRate_time(float _t)
    {
        buf.rangeRate_restTime = _t;
    }
    private void set_buf_collisionRate_time(float _t)
    {
        buf.collisionRate_restTime = _t;
    }
    private void set_buf_weaponRate_time(float _t)
    {
        buf.weaponRate_restTime = _t;
    }
    private void set_buf_armorRate_time(float _t)
    {
        buf.armorRate_restTime = _t;
    }
    /// <summary>
    /// C# requires every field of an out struct to be assigned before the method returns, so any
    /// field added to IncompleteBufInfo needs a matching line here.
    /// </summary>
    public void CopyBufInfo(out IncompleteBufInfo _bufInfo)
    {
        _bufInfo.speed_restTime = buf.speed_restTime;
        _bufInfo.speed_val = buf.speed_val;
        _bufInfo.castSpeed_restTime = buf.castSpeed_restTime;
        _bufInfo.castSpeed_val = buf.castSpeed_val;
        _bufInfo.attackSpeed_restTime = buf.attackSpeed_restTime;
        _bufInfo.attackSpeed_val = buf.attackSpeed_val;
        _bufInfo.coolSpeed_restTime = buf.coolSpeed_restTime;
        _bufInfo.coolSpeed_val = buf.coolSpeed_val;
        _bufInfo.chargeSpeed_restTime = buf.chargeSpeed_restTime;
        _bufInfo.chargeSpeed_val = buf.chargeSpeed_val;
        _bufInfo.rangeRate_restTime = buf.rangeRate_restTime;
        _bufInfo.rangeRate_val = buf.rangeRate_val;
        _bufInfo.hide_restTime = buf.hide_restTime;
        _bufInfo.hide_walkRate = buf.hide_walkRate;
        _bufInfo.collisionRate_restTime = buf.collisionRate_restTime;
        _bufInfo.collisionRate_val = buf.collisionRate_val;
        _bufInfo.scale_restTime = buf.scale_restTime;
        _bufInfo.scale_val = buf.scale_val;
        _bufInfo.weaponRate_restTime = buf.weaponRate_restTime;
        _bufInfo.weaponRate_val = buf.weaponRate_val;
        _bufInfo.armorRate_restTime = buf.armorRate_restTime;
        _bufInfo.armorRate_val = buf.armorRate_val;
    }
    private IncompletePassibInfo passib;
    /// <summary>
    /// Passive values hold only move speed and charge speed; both are copied out by CopyPassibInfo.
    /// </summary>
    public void SetPassib_moveSpeed(float _v)
    {
        passib.moveSpeed = _v;
    }
    public void SetPassib_chargeSpeed(float _v)
    {
        passib.chargeSpeed = _v;
    }
    public void CopyPassibInfo( out IncompletePassibInfo _pi )
    {
        _pi.moveSpeed = passib.moveSpeed;
        _pi.chargeSpeed = passib.chargeSpeed;
    }
    public void InitPassibInfo()
    {
        passib = new IncompletePassibInfo();
    }

    /// <summary>
    /// Status values received through the SetServerStatus_ setters. All of those setters except
    /// hidding are virtual, so derived controllers can react to them.
    /// </summary>
    private IncompleteStatusInfo serverStatus;

    public void InitServerStatus()
    {
        serverStatus = new IncompleteStatusInfo();
    }
    /// <summary>
    /// Copies the nine server status fields one by one into the caller's struct.
    /// </summary>
    public void CopyServerStatus(out IncompleteStatusInfo _si)
    {
        _si.hidding = serverStatus.hidding;
        _si.attackSpeed = serverStatus.attackSpeed;
        _si.coolSpeed = serverStatus.coolSpeed;
        _si.castSpeed = serverStatus.castSpeed;
        _si.chargeSpeed = serverStatus.chargeSpeed;
        _si.rangeRate = serverStatus.rangeRate;
        _si.collisionRate = serverStatus.collisionRate;
        _si.moveSpeed = serverStatus.moveSpeed;
        _si.avatarScale = serverStatus.avatarScale;
    }
    public void SetServerStatus_hidding(bool _b) { serverStatus.hidding = _b; }
    public virtual void SetServerStatus_attackSpeed(float _v) { serverStatus.attackSpeed = _v; }
    public virtual void SetServerStatus_coolSpeed(float _v) { serverStatus.coolSpeed = _v; }
    public virtual void SetServerStatus_castSpeed(float _v) { serverStatus.castSpeed = _v; }
    public virtual void SetServerStatus_chargeSpeed(float _v) { serverStatus.chargeSpeed = _v; }
    public virtual void SetServerStatus_rangeRate(float _v) { serverStatus.rangeRate = _v; }
    public virtual void SetServerStatus_collisionRate(float _v) { serverStatus.collisionRate = _v; }
    public virtual void SetServerStatus_moveSpeed(float _v) { serverStatus.moveSpeed = _v; }
    public virtual void SetServerStatus_avatarScale(float _v) {
        serverStatus.avatarScale = _v;
    }

    /// <summary>
    /// Rate fields here store offsets from 1. The public accessors below return 1 plus the stored
    /// value: 0.2 yields 1.2, and the default 0 yields 1.0.
    /// </summary>
    private StatusInfo finalStatus;
    [HideInInspector]
    public float attackSpeed { get { return 1f + finalStatus.attackSpeed; } }
    public void SetFinalStatus_SuperArmorEnable(bool _b) { finalStatus.superarmor_enable = _b; }
    [HideInInspector]
    public float coolSpeed { get { return 1f + finalStatus.coolSpeed; } }
    public void SetFinalStatus_SpCostAdd( int _ca ) { finalStatus.sp_costAdd = _ca; }
    public void SetFinalStatus_SpCostAddRate( float _car ) { finalStatus.sp_costAdd_rate = _car; }
    public void SetFinalStatus_RollingInvincibleTimeAdd( float _rta ) { finalStatus.rolling_invincibleTimeAdd = _rta; }
    public void SetFinalStatus_RollingCoolTimeAdd( float _rcta ) { finalStatus.rolling_coolTimeAdd = _rcta; }
    public void SetFinalStatus_AvatarScaleAdd( float _rcta ) { finalStatus.avatar_scaleAdd = _rcta; }
    public void SetFinalStatus_vipCharaScaleAdd( float _rcta ) { finalStatus.vip_chara_scale_add = _rcta; } 

	/// <summary>
	/// Resets every final-status field to its default, which puts all rate accessors back to 1.
	/// </summary>
	public void InitFinalStatus()
	{
		finalStatus = new StatusInfo();
	}
	/// <summary>
	/// Unlike the rate accessors, this returns the raw stored move speed with no 1 added.
	/// </summary>
	public float finalStatusMoveSpeed
	{
		get
		{
			return finalStatus.moveSpeed;
		}
	}
	[HideInInspector]
	public float castSpeed { get { return 1f + finalStatus.castSpeed; } }
	[HideInInspector]
	public float chargeSpeed { get { return 1f + finalStatus.chargeSpeed; } }
	private void set_finalStatus_attackSpeed(float _as) { finalStatus.attackSpeed = _as; }
    private void set_finalStatus_castSpeed(float _cts) { finalStatus.castSpeed = _cts; }
    private void set_finalStatus_chargeSpeed(float _cgs) { finalStatus.chargeSpeed = _cgs; }


    private void set_finalStatus_collisionRate(float _clr) { finalStatus.collisionRate = _clr; }
	[HideInInspector]
	public float collisionRate { get { return 1f + finalStatus.collisionRate; } }
    private void set_finalStatus_coolSpeed(float _cos) { finalStatus.coolSpeed = _cos; }
    private void set_finalStatus_hidding(bool _hid) { finalStatus.hidding = _hid; }
    /// <summary>
    /// Reflects the final status only; the server-status hidding flag is kept separately and does
    /// not change this value.
    /// </summary>
    public bool isHiding { get { return finalStatus.hidding; } }
    private void set_finalStatus_rangeRate(float _rar) { finalStatus.rangeRate = _rar; }
    [HideInInspector]
	public float rangeRate { get { return 1f + finalStatus.rangeRate; } }
    private void set_finalStatus_moveSpeed(float _mvs) { finalStatus.moveSpeed = _mvs; }
	/// <summary>
	/// Copies all fifteen final-status fields, including the ones that only have public setters,
	/// such as super armor and the SP cost additions.
	/// </summary>
	public void CopyFinalStatus( out StatusInfo _finalStatus )
    {
        _finalStatus.hidding = finalStatus.hidding;
        _finalStatus.attackSpeed = finalStatus.attackSpeed;
        _finalStatus.coolSpeed = finalStatus.coolSpeed;
        _finalStatus.castSpeed = finalStatus.castSpeed;
        _finalStatus.chargeSpeed = finalStatus.chargeSpeed;
        _finalStatus.rangeRate = finalStatus.rangeRate;
        _finalStatus.collisionRate = finalStatus.collisionRate;
        _finalStatus.moveSpeed = finalStatus.moveSpeed;
        _finalStatus.superarmor_enable = finalStatus.superarmor_enable;
        _finalStatus.sp_costAdd = finalStatus.sp_costAdd;
        _finalStatus.sp_costAdd_rate = finalStatus.sp_costAdd_rate;
        _finalStatus.rolling_invincibleTimeAdd = finalStatus.rolling_invincibleTimeAdd;
        _finalStatus.rolling_coolTimeAdd = finalStatus.rolling_coolTimeAdd;
        _finalStatus.avatar_scaleAdd = finalStatus.avatar_scaleAdd;
        _finalStatus.vip_chara_scale_add = finalStatus.vip_chara_scale_add;
    }

	private bool isChangedModelDisplayForHide;
	private bool isPartyMemberPrevFrame;
	private bool isPartyMember;
	public bool IsPartyMember { get { return isPartyMember; } }
	private bool isInitializedPos;

	private ActionInputType[] inputTypeQueue;
	private int inputTypeQueueCnt;
	/// <summary>
	/// Readonly, so it can only be assigned in a constructor or initializer.
	/// </summary>
	private readonly ActionInputType[] stateOrder;

	//	高い崖から落ちた時に死ぬ座標の高さ
	private const float maxHeightPosY = 2000.0f;

	//	移動速度
	public float walkSpeed;

	float _runSpeed;

	//	重力
	public float gravity;

	//	ジャンプ時の初速
	public readonly float jumpSpeed;

	//	ステップ時の速度
	public readonly float stepSpeed;

	//	ステップ時の速度
	public readonly float stepJumpSpeed;

	//	ステップ時にステップ冷却時間に加算される時間
	public readonly float stepTime;

	//	ステップ時の前の冷却時間
    public readonly float stepCoolTimeBase;

    //	自動操作開始のタイムアウト時間
    public const float TIME_TIMEOUT_AUTOAPPROCH = 1.0f;

    /// <summary>
    /// Upper limit for knockback velocity; the break time, distance and acceleration fields below
    /// are private to this class.
    /// </summary>
    public float blowedMaxVelocitySpeed;
	private float blowedBreakTime;
	private float blowedBreakDist;
	private float blowedBreakAccel;

	public Vector3 moveDirection;

	Vector3 forceVelocity;

	public float moveCancelTime;

	//	接地判定するしきい値
	protected bool isGroundedNear;

	bool forceGround;

	//  当たり判定をジャンプ中の最近傍座標以下にならないようにする
	protected float groundNearThreshold;
	private Vector3 groundPos;

	protected bool isFullStopGravity;

	//	何段目のジャンプか
	public int jumpCount;

	//	キャラクターアニメーション終了フラグ
	protected bool cpnf;

	//	移動先設定完了しているか
	bool moveToPosFinished = true;

	//	移動する場所はどこか
	Vector3 moveToPos;
	protected Vector3 moveEndRot;

	/// <summary>
	/// Interval constant, in seconds.
	/// </summary>
	const float MOVE_CON_INTERVAL_TIME = 1.0f;

	//	ジャンプ中に使用する変数
	Vector3 jumpFromPos;
	float jumpDirectionX;
	float jumpDirectionZ;

	Vector3 rollingFromPos;
	Vector3 rollingRotation;

	Vector3 adjustMoveTargetPos;
	Vector3 adjustMoveStartPos;

	private int emotionID;
	private int m_emotion_effect_random_value;

	public GameObject mobObject;

	//	ジャンプの昇り中に呼び出されるステート
	protected float jumpUpAnimTime;
	protected float jumpStartTime;
	protected float jumpStartHeight;

	//	着地時の待機時間を設定する変数
	public float landingWaitTime;

	protected float landingStartTime;

	protected bool isLandingWaiting;

	private bool isJumpRise;
	private bool onJumpRiseMaxFrame;
	private Vector3 oldPosision;

	//フレーム進行のズレによるジャンプ幅の調整用フラグ
	private bool jumpRevisionFlag;	//ジャンプ補正フラグ
	/// <summary>
	/// Compared against jumpRevisionBorderTime to decide whether jumpRevisionValue is applied; both
	/// of those are set from the Inspector.
	/// </summary>
	private float jumpRevisionMatchTime;	//補正時間
	[SerializeField]
	private float jumpRevisionBorderTime;	//補正を行う時間の閾値
	[SerializeField]
	private float jumpRevisionValue;	//補正値

	//	攻撃用当たり判定
    public AttackCollisionManager attackCollisionManager;

	//ターンアニメーションを行うか？
	private bool hasTurnAnim;
	/// <summary>
	/// Animation clip names used when hasTurnAnim is set.
	/// </summary>
	private const string ANIM_NAME_TURN_L = "turn_l";
	private const string ANIM_NAME_TURN_R = "turn_r";

    // 攻撃ヒットオブジェクトのアサイン定数
    private GameObject[] debugWorkHitTgtObj;

    //	キャラクター揺れの大きさ(垂直)
    private float shakeVerticalAmp = 0.0f;

    //	キャラクター揺れの大きさ(水平)
    private float shakeHorizontalAmp = 0.0f;

    //	キャラクター揺れ終了時間
    private float shakeEndTime = 0.0f;

    //	キャラクター揺れ方向(垂直)
    private float shakeVerticalDir = 0.0f;

    //	キャラクター揺れ方向(水平)
    private float shakeHorizontalDir = 0.0f;

    //	キャラクター揺れ値(垂直)
    private float shakeVerticalVal = 0.0f;

    //	キャラクター揺れ値(水平)
    private float shakeHorizontalVal = 0.0f;

    //	キャラクター揺れ中か?
    private bool isShaking = false;

    //	前フレームの座標
    private Vector3 frameEndPos = Vector3.zero;

    //	一つ前のフレームの座標が有効かどうか
    private bool enableFrameEndPos = false;

	/// <summary>
	/// Needed non-null, together with fieldPlayer, for IsWvWObject to return true.
	/// </summary>
	public Monster monster;

	private bool ignore_range_disp = false;

    public float colisionRadius;
    public float colisionHeight;

    public float hitRadius;
    public float hitHeight;
	
    protected Cylinder[] damage_area_dataS;
    protected bool damage_area_updated = false;

	internal byte equip_weapon_category;
	internal byte left_weapon_type;
	internal byte dual_weapon_type;

	protected internal byte rightAvatarWeaponType;
	protected internal byte leftAvatarWeaponType;
	protected internal byte dualAvatarWeaponType;

	protected AvatarDisplay ava;
	GameObject m_avatar;

	// HPの割合
	public int stHpRate = 100;
	// 基本レベル
	public int? stBaseLevel;	//外部からのデータ取得エラーで、0がNULLになると、タイムラインデータなどが壊れるのでNULLを許容する形にする
	// ジョブレベル
	public int jobLevel;
	// ジョブランク番号
	public int jobNo;
	// ギルド名
	public string guildName = string.Empty;

	private int eventstaff_type;

    private int generalValue;

	/// <summary>
	/// Static and nullable, so one pair of scale limits is shared by all instances and stays null
	/// until assigned.
	/// </summary>
	private static float? scaleAddUpperLimit;
	private static float? scaleAddLowerLimit;

	private int reincarnationCount             = 0;

	protected SkillControler skillContoroler;

	/// <summary>
	/// Forwards three callbacks to the skill controller unchanged; skillContoroler must be assigned
	/// before this is called.
	/// </summary>
	public void SkillControllerParamAT(Action<float> _atkSpeed, Action<float> _castSpeed, Action<float> _momvSpeed)
	{
		skillContoroler.ParamAT(_atkSpeed, _castSpeed, _momvSpeed);
	}

	/// <summary>
	/// Mirrors the public isDead field, which any code can also write directly.
	/// </summary>
	public bool IsDead => isDead;
	public bool isDead = false;
	protected float deadAnimTime;
	private float fadeOutTime;
    public float aliveTime = 0.0f;
    private float remTime = 0.0f;
	protected bool isHitStoping = false;
	protected float hitStopEndTime = -1;

	protected bool isStepping;
	protected float stepStartTime;
	protected float stepCoolStartTime;

	protected float currentStepTime;

    protected bool isEmotioning = false;
	protected bool isEmotionEnding = false;
	protected bool isEmotionBreakUsable = false;
    protected EmotionElement emotionEle = null;
    //	エモーションに対応する武器オブジェクト
    private GameObject weaponObj = null;
    private Renderer weaponObjRenderer = null;
    //	エモーションに対応する左握れる武器オブジェクト
    private GameObject leftWeaponObj = null;
    private Renderer leftWeaponObjRenderer = null;
    //	エモーション終了時間
    private float emotionEndTime = -1.0f;
    //	エモーションのエフェクトを生成した時に加算されるか？
    private EffectController m_emotion_effect = null;
	private bool m_isMimesisEndCall = false;

	//	納刀
	protected bool isSheathe = false;
	protected bool isSheatheCount = false;
	protected bool isSheathMotion = false;
	protected bool isRightWeaponsheathe = false;
	protected bool isLeftWeaponsheathe = false;

    //	納刀限界時間
    protected const float sheatheMaxTime = 3.0f;

	//	納刀までのカウント開始時間
	protected float sheatheCountStartTime = -1.0f;

	//	納刀開始時間
    protected float sheatheStartTime;		//　納刀開始時間

	protected float sheatheRightWeaponHideTime;		//	納刀の武器消し込み時間
	protected float sheatheLeftWeaponHideTime;		//	納刀の武器消し込み時間

	//	納刀の開始から、抜刀完了までの時間
	protected float sheatheMotionLength;

	// フレーム進行のズレによる移動速度、位置補正
	private bool correctFlag;

	public bool isUsingItem;

	/// <summary>レンダリング中か</summary>
	public bool isRendering;

	/// <summary>攻防戦拠点ID</summary>
	public int siegeObjectID;

	/// <summary>レイドボス: ユーザーレイドユニークID</summary>
	public int userRaidUID;

	/// <summary>レイドボス: 報酬を取得したら削除</summary>
	public bool userRaidRewardAutoDelete;

	//	無敵時間
	float invincible_resttime = 0.0f;

	//	ふきとばされ時間
	float blowedRestTime = 0.0f;
	//	ふきとばされ速度
	Vector3 blowedVel = Vector3.zero;

	protected GameObject playingHitEffObj = null;

	//モーション対応復活
	private float hitMotionRestTime = 0.0f;

	//Hitエフェクト用パラメータ[時間、色]の受け渡し
	private float HitEffectCurrentTime = -1;		//現在の経過時間を受け取る変数
	public const float HitEffectStartTime = 0.15f;	//ヒットエフェクトの開始時間
	public const float HitEffectDispTime = 0.01f;	//ヒットエフェクトの終了←→開始時間
	public const float HitEffectEndTime = 0.15f;	//ヒットエフェクトの終了時間
	/// <summary>
	/// Channels are given on a 0–255 scale and divided by 255, because Unity's Color expects 0–1.
	/// For example, 179/255 is about 0.70.
	/// </summary>
	public static readonly Color HitEffectColor = new Color(179.0f / 255.0f, 224.0f / 255.0f, 255.0f / 255.0f, 1.0f); //ヒットエフェクトの色

    /// <summary>
    /// ペット管理クラス
    /// </summary>
    private PetController m_PetCtrl = null;
    private int m_TakePetNo = 0;
    private bool	m_isBlackList = false;

    // 使用している超過奥義のラッチ用
    public FieldPlayerControllerInfo.LongTimeSkillInfo[] usingLongTimeSkillS;

	/// <summary>
	/// Static, so one table is shared by every monster controller.
	/// </summary>
	protected static SysmotionElement[] _mobSysMotionDic = null;

	/// <summary>
	/// These static counters are shared across all instances, not kept per character.
	/// </summary>
	static int st_calc_ground = 0;

	static int max_anim_count = 0; //あるアニメーションの最大の回数

	static int? playerLayer = null;

	/// <summary>
	/// Counts avatar creations across all instances; updateSetAvatarMax is described as the
	/// per-frame maximum.
	/// </summary>
	static int updateSetAvatarCount = 0; // avatar作成を行ったカウント
	static int updateSetAvatarMax = 0; // avatar作成を行ったカウントの最大(フレーム内)

    /// <summary>
    /// オブジェクトのステップを開始した。
    /// </summary>
    bool	b_is_cancel_start = false;

	private bool autoEnabled = false;

	/// <summary>
	/// Returns a nullable value, so null means no reserved skill exists for the action type.
	/// </summary>
	private ReserveSkillInfo? GetReserveSkillInfo(ActionInputType in_actionType)
	{
		// Linear search that throws if reserveSkills is null. With duplicate action types, only
		// the first match is taken on each call.
		foreach (var key in reserveSkills)
		{
			if (in_actionType == key.actionType)
			{
				// The method returns right after Remove, so the foreach never advances over a
				// changed list, which would throw InvalidOperationException.
				reserveSkills.Remove(key);
				return key;
			}
		}
		return null;
	}
}
