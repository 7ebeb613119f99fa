/*
 * Sets up the field player controller in two phases. Awake fills in defaults and creates
 * per-instance helpers (skill controller, condition and attack-collision managers, moving-floor
 * handler) without looking up other objects. Start, unless cancelled, runs StartSequential_FPC,
 * which fetches the net, player and effect managers and then, depending on player type, adds the
 * shadow, the life bar, the ground-check setting and the initial hide state.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////
//
//  FieldPlayer用のControllerクラス
//
/////////////////////////////////////////////////////////////////////////////////
public partial class FieldPlayerController : MonoBehaviour
{
    protected virtual void Awake()
    {
        //武器モーション取得
        equip_weapon_category = rightAvatarWeaponType = GlobalResources.GLOBAL_RESOURCES.weaponCategoryData.elements[0].weaponCategoryNo;

        userRaidUID = 0;
        userRaidRewardAutoDelete = false;

        siegeObjectID = 0;
        m_isBlackList = false;

        VoiceID = "N/A";

        skillContoroler = new SkillControler(this);

        isRendering = true;

        // From d = a·t²/2, this deceleration covers blowedBreakDist in blowedBreakTime; for
        // example, 4 and 2 give 2·4/4 = 2.
        blowedBreakAccel = 2 * blowedBreakDist / (blowedBreakTime * blowedBreakTime);

        m_condition_manager = new FieldPlayerConditionManager();
        attackCollisionManager = new AttackCollisionManager();

		if (SceneManager.hasMoveFloor)
		{
			moveFloor = new MoveFloorEnable(this.transform);
		}
		else
		{
			moveFloor = new MoveFloorDisable();
		}
    }

    // Use this for initialization
    protected virtual void Start()
    {
		// メッセージの連投があると、Start関数がコールされるタイミングが通常想定しているタイミングと違うことがあるのでStartの先頭でチェックする
		if (isCancelStart) return;

        StartSequential_FPC();
    }

    protected void StartSequential_FPC()
    {
		// Checked again because this protected method can be called directly, not only from Start.
		if (isCancelStart) return;

		// Uses the references SceneManager holds when one exists; otherwise it searches the scene
		// for each component.
		if (SceneManager.inst != null)
		{
			netManager = SceneManager.netManager;
			fldPlManager = SceneManager.fieldPlayerManager;
			effManager = SceneManager.effectManager;
		}
		else
		{
			netManager = CommonUtilBase.FindUnityComponent<NetManager>();
			fldPlManager = CommonUtilBase.FindUnityComponent<FieldPlayerManager>();
			effManager = CommonUtilBase.FindUnityComponent<EffectManager>();
		}

        if (charCtrl == null)
            charCtrl = gameObject.GetComponent<CharacterController>();

        IsHitEffectAnim = false;

		// DUMMY players stop here, with managers and controller set but no shadow, life bar or
		// hide state.
		if (fieldPlayer.playerType == GameConstants.PlayerType.DUMMY)
			return;

        if (!isObjNPC)
            shadowObj = EffectManager.SetShadowObject(gameObject);

        if (fieldPlayer.playerType != GameConstants.PlayerType.OBJECT)
        {
            //ライフバー
            lifeBarPanel = LifeBarPanel.CreateLifeBarPanel(this);

            lifeBarPanel.LifeBarColorChange();

            if (monster != null)
            {
                lifeBarPanel.gauge_type = monster.hp_bar_type;
            }

            if (monster != null)
                lifeBarPanel.is_reincarnation_mob = monster.is_reincarnation_mob;

            // ライフバー名前ラベル
            UIAnchor name_label_anchor = GetNameLabelAnchor();
            if (isMob)
                name_label_anchor = GetMobNameLabelAnchor();

            lifeBarPanel.name_label_anchor = name_label_anchor;
            lifeBarPanel.Init();
            lifeBarPanel.SetAutoEnable(autoEnabled);
        }

        if (!isOwnPC)
        {
            // Splits ground calculation between players who are not the own PC: counter values 0,
            // 1, 2 give true, false, true.
            isCalcGround = (st_calc_ground & 1) == 0;
            st_calc_ground++;
        }

        // A non-null server hidding value wins; otherwise the player is hidden when hide_restTime
        // is above zero.
        set_finalStatus_hidding(serverStatus.hidding ?? (buf.hide_restTime > 0f));

        if (isHiding)
            ChangeModelRendererForHide(true);
    }
}
