using UnityEngine;
using Avabel.AutoGuide;
using UObject = UnityEngine.Object;

#if UNITY_EDITOR
using UnityEditor;
using static GameConstants;
#endif


/// <summary>
/// フィールドプレイヤー制御クラス
/// </summary>
public partial class FieldPlayerController : MonoBehaviour
{
    /// <summary>
    /// モンスター用の初期化処理
    /// </summary>
    /// <param name="inMonster"></param>
    /// <returns></returns>
    public virtual bool InitMob(MobInfoResponsePacket response, Monster inMonster, MobManager mobMane)
    {
        if (inMonster == null)
        {
            return false;
        }
        isMob = true;
        // A monster is kept this long after its last report (MobManager drops those no longer alive), as InitPC sets it.
        aliveTime = 30f;

        gameObject.layer = AvabelLayerMask.inst.ENEMY;
        monster = inMonster;
        SetRunSpeed(monster.status_mspd);
        walkSpeed = monster.status_mspd;
        ConstantData.runSpeed = ConstantData.walkSpeed = monster.status_mspd;

        // アセットバンドルから対象モブのモデルオブジェクトをロードする
        UObject objAvatar = mobMane.loadResouce(monster.msh_name);
        if (objAvatar == null)
        {
            return false;
        }

        // 実体化して取得している
        mobObject = (GameObject)Instantiate(objAvatar);
        mobObject.transform.SetParent(transform);
        mobObject.transform.localPosition = Vector3.zero;
        mobObject.transform.localRotation = Quaternion.identity;

        avatar = mobObject;
        SkinnedMeshRenderer skin = mobObject.GetComponentInChildren<SkinnedMeshRenderer>();
        Material orgMaterial = null;
        if (skin != null)
        {
            if (skin.materials != null && skin.materials.Length > 0)
            {
                orgMaterial = skin.materials[0];
            }
        }
        if (orgMaterial != null)
        {
            Shader dcloth = avatargen.shaders.GetShader(orgMaterial.shader.name);
            if (dcloth != null)
            {
                orgMaterial.shader = dcloth;
            }
        }

        // モンスターのモデルのアニメーションの設定をする
        charAnim = mobObject.GetComponentInChildren<Animation>();
        allTransforms = mobObject.GetComponentsInChildren<Transform>();

        // viewModel
        viewModelTrans = getBone("viewModel");
        viewModelRenderer = skin;
        Animation viewAnim = viewModelTrans.parent.GetComponent<Animation>();
        if (viewAnim != null)
        {
            viewAnim.cullingType = AnimationCullingType.AlwaysAnimate;
            viewAnim.enabled = false;
            viewAnim.enabled = true;
        }

        masterBone = findMasterBone();
        if (masterBone == null)
        {
            GameObject masterObj = new GameObject("");
            masterObj.transform.SetParent(transform);
            masterAnim = masterObj.AddComponent<Animation>();
            GameObject boneObj = new GameObject("");
            boneObj.transform.SetParent(masterObj.transform);
            masterBone = boneObj.transform;
        }

        if (fieldPlayer == null)
        {
            fieldPlayer = GetComponent<FieldPlayer>();
        }

        // メンバ変数に値をセットしたりする
        fieldPlayer.playerName = inMonster.monster_jname;
        fieldPlayer.Init(GameConstants.PlayerType.MOB, GameConstants.TeamType.NONE);

        fieldPlayer.tall = monster.tall;

        foreach (AnimationState state in charAnim)
        {
            if (state.clip.name.Contains("turn"))
            {
                hasTurnAnim = true;
                break;
            }
        }

        // 死亡時判定用
        foreach (AnimationState state in charAnim)
        {
            if (state.clip.name.Contains(GetAnimationName(ActionAnimationType.Dead)))
            {
                deadAnimTime = state.length;
                break;
            }
        }

        // ダメージエリアの生成
        {
            var cnt = 0;
            for (int i = 0; i < monster.damage_area.Length; i++)
            {
                DamageArea enableColl = monster.damage_area[i];
                if (enableColl == null || enableColl.damage_radius == default(float))
                {
                    break;
                }
                cnt++;
            }

            damage_area_dataS = new Cylinder[cnt];
            damage_area_updated = true;
        }

        if (viewModelRenderer != null && !IsPlayerSummon)
        {
            if (charAnim != null)
            {
                charAnim.Stop();
            }
            navMeshObstacle = AutoGuideUtils.SetPlayerObstacle(this);
        }

        if (inMonster.model_scale != 0f)
        {
            transform.localScale = new Vector3(inMonster.model_scale, inMonster.model_scale, inMonster.model_scale);
        }

        // 衝突
        if (inMonster.collision_id > 0)
        {
            bool isBlackListed = false;
            if (BlackListManager.isBlackListRegistDispSettingField && OPCManager.inst.IsBlackListUnDisp && fieldPlayer.FieldPlayerCtrl.IsPlayerSummon)
            {
                FieldPlayerController summoner = FieldPlayerManager.inst.GetFieldPlayerBySeatId(fieldPlayer.FieldPlayerCtrl.playerSummonerSeatNo);
                if (summoner != null && BlackListManager.Contains(summoner.fieldPlayer.playerNo))
                {
                    isBlackListed = true;
                }
            }

            if (!isBlackListed)
            {
                ObjectCollisionElement ele = GlobalResources.GLOBAL_RESOURCES.objectCollisionData.Find(inMonster.collision_id);
                if (ele != null && (ele.friend_collision || response.teamType != PlayerController.inst.fieldPlayer.teamType))
                {
                    GameObject objectCollision = Instantiate(Resources.Load<GameObject>("Prefabs/Game/Arrange/Collider"));
                    objectCollision.transform.SetParent(viewModelTrans, false);
                    objectCollision.transform.localScale = new Vector3(ele.shape.x, ele.shape.y, ele.shape.x);
                }
            }
        }

        AttachLightDirection(LightDirection);
        return true;
    }

    public void ShowDebugHitSphere(bool visible)
    {
        if (debugWorkHitTgtObj == null)
        {
            if (!visible || !isMob)
            {
                return;
            }

            AttackTest attackTest = Resources.Load<GameObject>("AttackTest").GetComponent<AttackTest>();
            GameObject attackTestTrans = attackTest.prefabBlueSphere;
            if (attackTestTrans == null)
            {
                return;
            }

            debugWorkHitTgtObj = new GameObject[monster.damage_area.Length];
            for (int i = 0; i < monster.damage_area.Length; i++)
            {
                var enableColl = monster.damage_area[i];
                if (enableColl.damage_radius == default(float))
                {
                    debugWorkHitTgtObj[i] = null;
                    continue;
                }
                var effTransBone = getBone(enableColl.bone_name);
                debugWorkHitTgtObj[i] = Instantiate(attackTestTrans);
                debugWorkHitTgtObj[i].transform.SetParent(effTransBone);
                debugWorkHitTgtObj[i].transform.localPosition = new Vector3(enableColl.position_x, enableColl.position_y, enableColl.position_z);
                debugWorkHitTgtObj[i].transform.localScale *= enableColl.damage_radius * 2;
                debugWorkHitTgtObj[i].GetComponent<MeshRenderer>().enabled = visible;
            }
        }

        for (int i = 0; i < debugWorkHitTgtObj.Length; i++)
        {
            if (debugWorkHitTgtObj[i] == null)
            {
                continue;
            }

            debugWorkHitTgtObj[i].GetComponent<MeshRenderer>().enabled = visible;
        }
    }

    /// <summary>
    /// 操作キャラクタ用の初期化処理
    /// </summary>
    public void InitPC()
    {
        seatId = SeatNo.INVALID;
        isOPC = false;

        m_condition_manager.StartNormal(lifeBarPanel);
        isMob = false;

        isInitializedPos = false;

        aliveTime = 30f;
        remTime = Time.realtimeSinceStartup + aliveTime;

        isDead = false;

        isLandingWaiting = false;

        //  初期化
        hitStopEndTime = Time.realtimeSinceStartup;
        isHitStoping = false;
        inputTypeQueueCnt = 0;
        moveCancelTime = 0f;
        jumpCount = 0;

        // エモーション
        isEmotioning = false;
        isEmotionEnding = false;
        emotionEle = null;

        // バフ情報
        buf = new IncompleteBufInfo();
        passib = new IncompletePassibInfo();
        serverStatus = new IncompleteStatusInfo();
        finalStatus = new StatusInfo();

        // 力のベクトル
        forceVelocity = Vector3.zero;
        moveDirection = Vector3.zero;

        moveToPosFinished = true;

        foreach (AnimationState item in charAnim)
        {
            item.weight = 1f;
        }

        SheatheCancel();

        // 武器表示の復帰
        if (weaponObjRenderer != null && !weaponObjRenderer.enabled)
        {
            weaponObjRenderer.enabled = true;
        }
        weaponObj = null;
        weaponObjRenderer = null;
        if (leftWeaponObjRenderer != null && !leftWeaponObjRenderer.enabled)
        {
            leftWeaponObjRenderer.enabled = true;
        }
        leftWeaponObj = null;
        leftWeaponObjRenderer = null;

        // HPバー初期化
        UIManager.statusBar.InitStatusBar((PlayerController)this);

        attackCollisionManager?.Dispose();
    }
}
