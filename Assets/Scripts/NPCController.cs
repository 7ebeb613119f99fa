/*
 * Drives a field character built from an NPCElement. Init copies the element's name, height,
 * position and facing onto the player data and transform, builds a name label and optional icon
 * under the shared NPC name anchor, and attaches a resident effect; InitCustomNPC can then add an
 * avatar, weapons and a pet from custom master data. Whether the character shows is gated by a
 * DisplayControl that is rebuilt whenever NpcElement is assigned, and SetVisible keeps isRendering
 * in step with it. Each LateUpdate reprojects the label from head height into UI space and places
 * the icon to its left, and OnDestroy removes the UI objects, which are parented to the anchor
 * rather than to the character.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// NPCコントローラ
/// </summary>
public partial class NPCController : FieldPlayerController
{
    /// <summary>アイコンの表示スケール </summary>
    private static readonly Vector3 ICON_SCALE = new Vector3(30.0f, 30f, 0.0f);

    /// <summary>
    /// Opaque yellow, used both for labels made in Init and for labels made lazily in SetName.
    /// </summary>
    private readonly Color32 NPC_NAME_COLOR = new Color32(255, 255, 0, 255);
    private readonly float TALK_COUNT_RESET_TIME = 10.0f;    // 会話連続待ち時間(デフォルトは10秒)

    /// <summary>UI Label の表示ローカル座標Z </summary>
    private readonly float UI_LOCAL_POS_Z = 100f;

    private NPCElement          npcElement;
    private UILabel             nameLabel;
    private UISprite            icon;
    private GameObject          tutorialTouchObj;    //チュートリアル王冠タッチ用コライダー
    private GameObject          effectObj;           //各施設用エフェクト
    private int                 talkCount;           //会話連続カウント
    private float               talkCountStartTime;  //会話開始時間
    private bool                m_isUpdateTask;
    private DisplayControl      npcDisplayCtrl;

    /// <summary>
    /// Starts true; InitCustomNPC sets it false when there is no right weapon, and SetVisible ANDs
    /// it with the requested visibility so weapons never reappear in that case.
    /// </summary>
    private bool m_is_enabled_weapon = true;

    /// <summary>NPCエレメント </summary>
    public NPCElement NpcElement
    {
        get
        {
            return npcElement;
        }
        set
        {
            npcElement = value;
            // A fresh DisplayControl is built from the new element, so IsForceDisp, CheckDisp and
            // CheckDispAtLevelAndTime hit a null controller until this setter has run once.
            npcDisplayCtrl = new DisplayControl(value);
        }
    }

    /// <summary>強制表示フラグ </summary>
    public bool IsForceDisp
    {
        get
        {
            // Only reports the display controller's IsDisplayable; nothing else in this class
            // forces display.
            return npcDisplayCtrl.IsDisplayable;
        }
    }

    /// <summary>
    /// LOD表示かどうか
    /// </summary>
    public bool isLodModel { get; set; }

    /// <summary>名前ラベル </summary>
    public UILabel name_label
    {
        get { return this.nameLabel; }
    }

    /// <summary>
    /// 名前ラベルの表示制御
    /// </summary>
    /// <param name="enable">表示するかどうか</param>
    public void NameLabelEnableSet(bool enable)
    {
        //チュートリアル進行中の王冠は、同時表示する
        if (this.tutorialTouchObj != null)
        {
            // Only the tutorial object is toggled here; the label's own enabled state is
            // recomputed every LateUpdate in UpdateNameLabel.
            this.tutorialTouchObj.SetActive(enable);
        }
    }

    /// <summary>
    /// 施設用エフェクトオブジェクトの登録
    /// </summary>
    /// <param name="obj">対象オブジェクト</param>
    public void SetEffectObj(GameObject obj)
    {
        this.effectObj = obj;
    }

    /// <summary>
    /// NPCの名前を設定する
    /// </summary>
    /// <param name="name">設定名</param>
    public void SetName (string name)
    {
        // The label is created only once, so later calls reuse it and change just the text.
        if (this.nameLabel == null)
        {
            this.nameLabel = UIUtil.CreateTextLabel(GameSystemBase.NPCNameAnchor.gameObject);
            this.nameLabel.transform.localScale = new Vector3(20f, 20f, 1f);
            // The object name keeps the name given on creation; later calls do not rename it.
            this.nameLabel.name = string.Format("NpcName({0})", name);
            this.nameLabel.color = NPC_NAME_COLOR;
            this.nameLabel.effectStyle = UILabel.Effect.Shadow;
            this.nameLabel.effectColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
        }

        this.nameLabel.text = name;
        // Positions the label at once instead of waiting for the next LateUpdate.
        this.UpdateNameLabel();
    }

    /// <summary>
    /// NPCの表示を切り替える
    /// </summary>
    /// <param name="visible">表示/非表示</param>
    public void SetVisible (bool visible)
    {
        if (this.IsForceDisp)
        {
            // Work is done only when the state actually changes, so repeated calls with the same
            // value cost nothing.
            if (this.isRendering != visible)
            {
                this.isRendering = visible;
                // For objType 2 renderers and colliders always stay on, and visibility only
                // toggles the tutorial object; other types switch renderers, colliders, weapons
                // and pet together.
                if (NpcElement.objType != 2)
                {
                    GameUtils.SetRendererEnabled(this.gameObject, visible);
                    GameUtils.SetColliderEnabled(this.gameObject, visible);
                    // Weapons show only when both enabled and visible, e.g. an NPC without a right
                    // weapon stays unarmed even when shown.
                    this.WeaponDispChange( m_is_enabled_weapon && visible );

                    if (PetCtrl != null)
                    {
                        PetCtrl.IsVisible = visible;
                    }
                }
                else
                {
                    GameUtils.SetRendererEnabled(this.gameObject, true);
                    GameUtils.SetColliderEnabled(this.gameObject, true);
                    this.NameLabelEnableSet(visible);
                }
            }

            return;
        }

        // When the display controller does not allow display, the argument is ignored and a
        // rendering NPC is forced hidden.
        if (this.isRendering)
        {
            this.isRendering = false;
            GameUtils.SetRendererEnabled(this.gameObject, false);
            GameUtils.SetColliderEnabled(this.gameObject, false);

            if (PetCtrl != null)
            {
                PetCtrl.IsVisible = false;
            }
        }
    }

    /// <summary>
    /// 名前の表示を切り替える
    /// </summary>
    /// <param name="isVisible">true/表示 false/非表示</param>
    public void SetNameVisible(bool isVisible)
    {
        NameLabelEnableSet(isVisible);

        //ラベル位置の初期化をしておく
        if (this.nameLabel != null)
        {
            // Sets the label's position and enabled state right away so it does not flash at a
            // stale spot.
            this.UpdateNameLabel();
        }
    }

    /// <summary>
    /// 起動時
    /// </summary>
    protected override void Start()
    {
        base.Start();

        UnityEngine.Renderer renderer = null;
        // A character already rendering keeps its shadow; otherwise only the first Renderer found
        // under the shadow object is switched off.
        if (isRendering)
            return;

        if (this.shadowObj)
        {
            renderer = this.shadowObj.GetComponentInChildren<UnityEngine.Renderer>();
            if (renderer)
                renderer.enabled = false;
        }
    }

    /// <summary>
    /// NPCキャラクター初期化
    /// </summary>
    /// <param name="npcEle">初期化に必要なデータ</param>
    public void Init(NPCElement npcEle)
    {
        this.seatId = SeatNo.Center;

        // フィールドプレイヤー情報作成
        this.fieldPlayer = FieldPlayer.InitFieldPlayer(this.gameObject, GameConstants.PlayerType.NPC, GameConstants.TeamType.Default);
        this.fieldPlayer.playerType = GameConstants.PlayerType.NPC;

        // Assigned before the rest so the display controller exists for any visibility check that
        // follows.
        this.NpcElement = npcEle;

        this.fieldPlayer.playerName = npcEle.name;
        this.gameObject.name = string.Concat("NPC : ", npcEle.name);

        this.fieldPlayer.tall = npcEle.tall;

        // Cached flag that makes LateUpdate skip shadow correction for objType 2.
        this.isObjNPC = npcEle.objType == 2;

        this.gameObject.transform.position = npcEle.position;
        this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, npcEle.directionY, 0));
        // One touch and talk area at where it stands (damage_areaS), as a field character has.
        this.damage_area_dataS = new Cylinder[1];
        this.damage_area_updated = true;

        this.talkCount = 0;
        this.talkCountStartTime = 0.0f;

        // The label is built here directly with a campaign prefix ahead of the name; a later
        // SetName finds it non-null and only replaces the text, dropping that prefix.
        if (this.gameObject.name != string.Empty)
        {
            this.nameLabel = UIUtil.CreateTextLabel(GameSystemBase.NPCNameAnchor.gameObject);
            this.nameLabel.gameObject.transform.localScale = new Vector3(20f, 20f, 1f);
            this.nameLabel.effectStyle = UILabel.Effect.Shadow;
            this.nameLabel.color = NPC_NAME_COLOR;
            this.nameLabel.effectColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
            this.nameLabel.text = RoutineCampaignUtil.GetCampaignNPCText(npcEle) + npcEle.name;
            // this.name is the GameObject name set above, so the label is named like NpcName(NPC :
            // name).
            this.nameLabel.name = string.Format("NpcName({0})", this.name);
        }

        // An icon is made only when the element names one; the same string is both the atlas
        // sprite name and the object name.
        if (!string.IsNullOrEmpty(this.NpcElement.iconName) && !string.IsNullOrEmpty(this.name))
        {
            this.icon = UIUtil.CreateUISprite(AtlasResources.inst.main_atlas1, this.NpcElement.iconName, GameSystemBase.NPCNameAnchor.gameObject, this.NpcElement.iconName);
            this.icon.transform.localScale = ICON_SCALE;
            // Depth -1 sorts it beneath widgets at the default depth.
            this.icon.depth = -1;
        }

        this.AddResidentEffect();

        this.tutorialTouchObj = null;
    }

    private void AddResidentEffect()
    {
        // The effect is optional: a missing id, an id with no effect data, or no pooled object
        // each leave the NPC without one.
        if (string.IsNullOrEmpty(this.NpcElement.resident_effect_id))
            return;

        EffectElement effectEle = GlobalResources.GLOBAL_RESOURCES.effectData.GetEffectElement(this.NpcElement.resident_effect_id);
        if (effectEle == null)
            return;

        string effectPath = SceneManager.inst.GetSystemEffectQualityPath(effectEle);
        this.effectObj = EffectManager.inst.GetEffectObject(effectPath);

        if (this.effectObj == null)
            return;

        this.effectObj.SetActive(true);
        // Parented at the local origin so it follows the NPC and is destroyed with it; this also
        // replaces any object passed earlier to SetEffectObj.
        this.effectObj.transform.parent = this.transform;
        this.effectObj.transform.localPosition = Vector3.zero;
        this.effectObj.transform.localRotation = Quaternion.identity;
    }


    public void InitCustomNPC()
    {
        // Without a custom entry the NPC keeps its plain model and none of the avatar, weapon or
        // pet setup happens.
        CustomNPCElement ele = MasterDataTable.custom_npc.GetCustomNPCElement(NpcElement);
        if (ele == null)
            return;

        this.charAnim = base.GetComponentInChildren<Animation>();
        this.avatar = this.gameObject;
        this.ava = this.avatar.AddComponent<GlobalAvatar>();
        this.ava.InitWithElementNPC(ele);

        this.equip_weapon_category = ItemUtil.GetWeaponCategory(ele.right_weapon_item);

        // A left weapon of 0 leaves left_weapon_type as it was, while the dual type is still
        // computed from both items.
        if (ele.left_weapon_item != 0)
        {
            this.left_weapon_type = ItemUtil.GetWeaponCategory(ele.left_weapon_item);
        }
        this.dual_weapon_type = ItemUtil.GetDualType(ele.right_weapon_item, ele.left_weapon_item);

        // Transforms are collected before FindWeaponObject and getBone run.
        this.all_transform = this.gameObject.GetComponentsInChildren<Transform>();

        this.FindWeaponObject();

        if(ele.is_sheathing_right_weapon)
        {
            this.SheatheWeapon(true);
        }

        if (ele.is_sheathing_left_weapon)
        {
            this.SheatheWeapon(false);
        }

        // Weapon display hinges only on the right item, e.g. right 0 with a left weapon still
        // hides weapons.
        this.m_is_enabled_weapon = (ele.right_weapon_item == 0) ? false : true;

        this.viewModelTrans = this.getBone("top");
        if (this.viewModelTrans != null)
        {
            this.SetViewModelRenderer(this.viewModelTrans.GetComponent<SkinnedMeshRenderer>());
        }

        // Applies the weapon flag now because SetVisible only reapplies it when visibility
        // changes.
        this.WeaponDispChange(this.m_is_enabled_weapon);

        this.SetPetInfo(ele.pet_id);

        this.ScaleAdd = ele.add_character_scale;
    }

    /// <summary>
    /// コミュニケーションボードを開くチュートリアルのメッセージ表示発行
    /// </summary>
    public bool CreateFirstLoginMessage()
    {
        // The key is the first-login constant with the local player's number appended; only a
        // stored value of 1 starts the task.
        string baseKey = StringUtils.GetAppendString(GameConstants.FIRST_LOGIN_PLEASE_TOUCH, PlayerController.inst.fieldPlayer.playerNo);
        int firstLoginFlg = PlayerPrefs.GetInt(baseKey, 0);
        if (firstLoginFlg == 1)
        {
            this.StartCoroutine(this.FirstLoginMessageTask());
            return true;
        }

        return false;
    }

    /// <summary>
    /// NPCメッセージ表示までのタスク
    /// </summary>
    /// <returns>The message task.</returns>
    private IEnumerator FirstLoginMessageTask()
    {
        while (true)
        {
            // Polls every frame until this NPC's own x reaches 40 units short of the initial
            // player x, e.g. an initial x of 100 triggers at 60 or more, then opens the
            // communication UI once.
            if (this.GetWorldPos().x >= GameConstants.INIT_PLAYER_POSITION.x - 40f)
            {
                CommonApi.ComminicationUiStart(PlayerController.inst.fieldPlayer);
                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    private void Update()
    {
        // 会話連続カウント時間チェック
        if (this.NpcElement.textType == NpcTextType.SideTalk)
        {
            // Once game time passes the start time plus 10 seconds, the side-talk count returns to
            // zero; with a start of 0 that happens from the 10th second on.
            if (Time.time >= (this.talkCountStartTime + this.TALK_COUNT_RESET_TIME))
            {
                this.talkCount = 0;
                this.talkCountStartTime = 0.0f;
            }
        }
    }

    /// <summary>
    /// 遅れてUpdate
    /// </summary>
    private void LateUpdate()
    {
        if (!this.isObjNPC)
        {
            // 影の補正
            Vector3 playerPos = this.transform.position;
            // The shadow is corrected to the NPC's own height every frame, after movement has
            // settled.
            this.UpdateShadowPosition(playerPos.y);
        }

        if (this.nameLabel != null)
        {
            this.UpdateNameLabel();
        }

        if (this.icon != null)
        {
            this.UpdateIcon();
        }
    }

    /// <summary>
    /// Updates the position of the name label.
    /// </summary>
    private void UpdateNameLabel()
    {
        //非表示なら、ラベルも非表示にする。
        if (!this.isRendering)
        {
            // A hidden NPC also hides its crown, and the label's position is left untouched.
            this.nameLabel.enabled = false;
            if (this.tutorialTouchObj != null)
            {
                this.tutorialTouchObj.SetActive(false);
            }
            return;
        }

        Vector3 worldPos = this.transform.position;
        // The label anchors at head height, position plus the stored tall value.
        worldPos.y += this.fieldPlayer.tall;

        // Camera.main is used, so the label follows whichever camera is tagged main.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        Vector3 localPos = UIUtil.ScreenToUIPosition(screenPos);

        Vector3 labelPos = localPos;
        // A 4-unit lift in UI space keeps the text just above the head point.
        labelPos.y += 4.0f;
        labelPos.z = this.UI_LOCAL_POS_Z;
        this.nameLabel.transform.localPosition = labelPos;

        // 画面内にいる場合のみ名前を表示する
        if (screenPos.z > 0f
            && localPos.y >= 0f && localPos.y < Screen.height
            && localPos.x >= 0f && localPos.x < Screen.width)
        {
            // Shown only when the point is in front of the camera (z greater than 0) and the UI
            // position lies in 0..width and 0..height, e.g. x equal to the screen width is already
            // outside.
            this.nameLabel.enabled = true;
        }
        else
        {
            this.nameLabel.enabled = false;
        }

        // チュートリアルNPCの王冠表示
        if (this.nameLabel.enabled && this.NpcElement.npcNo == 1)
        {
            // The crown is shown only for npcNo 1 while its label is visible, and hidden
            // otherwise; activeSelf checks avoid redundant SetActive calls.
            if (this.tutorialTouchObj != null && !this.tutorialTouchObj.activeSelf)
            {
                this.tutorialTouchObj.SetActive(true);
            }
        }
        else if (this.tutorialTouchObj != null && this.tutorialTouchObj.activeSelf)
        {
            this.tutorialTouchObj.SetActive(false);
        }
    }

    /// <summary>
    /// アイコンの座標更新
    /// </summary>
    private void UpdateIcon()
    {
        // The icon mirrors the label's visibility, so an off-screen or hidden NPC drops both.
        this.icon.enabled = this.nameLabel.enabled;
        if (!this.icon.enabled)
        {
            return;
        }

        Vector2 labelSize = this.nameLabel.relativeSize;
        // Half the scaled label width plus half the icon width, e.g. relative width 5 at scale 20
        // is 100, plus 30 gives an offset of 65 to the left of the label's x.
        float offsetX = (labelSize.x * this.nameLabel.transform.localScale.x + this.icon.transform.localScale.x) * 0.5f;

        Vector3 nameLabelPos = this.nameLabel.transform.localPosition;
        this.icon.transform.localPosition = new Vector3(nameLabelPos.x - offsetX, nameLabelPos.y, this.UI_LOCAL_POS_Z);
    }

    /// <summary>
    /// 表示制御をチェックする
    /// </summary>
    /// <param name="checkType">チェックする条件</param>
    public void CheckDisp ( NPCConditionType checkType )
    {
        this.npcDisplayCtrl.CheckDisp ( checkType );
    }

    /// <summary>
    /// 表示制御を全条件(レベル、時間帯)でチェックする
    /// </summary>
    public void CheckDispAtLevelAndTime ()
    {
        // Level is checked before time, both through the controller rebuilt with NpcElement.
        this.npcDisplayCtrl.CheckDispLevel( PlayerController.inst.playerStatus.level );
        this.npcDisplayCtrl.CheckDispTime  ( SceneManager.serverTimeManager.SeverTime );
    }

    public bool CheckDispTime()
    {
        // Asks GameUtils directly about the element's open time at server time, bypassing the
        // display controller.
        return GameUtils.PassOpenTime(this.NpcElement, SceneManager.serverTimeManager.SeverTime);
    }

    /// <summary>
    /// NPCタップ実行
    /// </summary>
    public void ExecNPCTap()
    {
        this.StartCoroutine(this.NPCTapTask());
    }

    /// <summary>
    /// NPCの機能を実行
    /// </summary>
    /// <param name="npcElement"></param>
    /// <returns></returns>
    public static IEnumerator ExecNPCFunctionTask(NPCElement npcElement, int talkCount, FieldPlayerController fieldPlayerController)
    {
        // Null when the caller is not an NPCController, in which case no talk count is kept.
        NPCController  npcController   = fieldPlayerController as NPCController;

        // メッセージを表示
        yield return fieldPlayerController.StartCoroutine(GlobalProcessCaller.NPCMessageTask(npcElement.message, npcElement, fieldPlayerController.gameObject));

        //一般NPCなら会話カウント
        if ( npcElement.objType == 0  || npcElement.objType == 3 ) 
        {
            // The count grows only after the message task has finished (event staff keep none).
            if ( npcController != null ) npcController.talkCount ++;

            // The element's funcType is cast to FuncType and sent with the status request.
            FuncType funcType = (FuncType)npcElement.funcType;
            if ( fieldPlayerController != null ) 
            {
                //対象機能の数値を上げる
                GameWebAPI.RequestStatusUpdateNPCAction RequestSendForm = new GameWebAPI.RequestStatusUpdateNPCAction();
                
                RequestSendForm.Data = new GameWebAPI.RequestStatusUpdateNPCActionClient(funcType);

                //通信開始
                Protocol.Send(GameWebAPI.StatusUpdateNPCAction.URI, RequestSendForm, onResponse: null);
            }
        }

        yield break;
    }

    /// <summary>
    /// 終了処理
    /// </summary>
    private void OnDestroy()
    {

        if (this.nameLabel != null)
        {
            // Label, icon and tutorial object are destroyed explicitly because the label and icon
            // sit under the shared anchor and do not go away with this object.
            Destroy(this.nameLabel.gameObject);
        }

        if (this.icon != null)
        {
            Destroy(this.icon.gameObject);
        }

        if (this.tutorialTouchObj != null)
        {
            Destroy(this.tutorialTouchObj);
        }
    }

    private IEnumerator AnimationPlay(string mosion_name, bool wait_motion_play)
    {
        this.robotNPC.SetPlayMotionName( mosion_name );

        // Input stays locked from now until the motion's finish callback unlocks it.
        SystemUI.InputLock(true);

        // The finish wait runs as its own coroutine, so this coroutine ends at once without
        // waiting for the motion.
        StartCoroutine(this.robotNPC.CallBackOnFinish(() =>
        {
            SystemUI.InputLock(false);
        }));
        yield break;
    }
}
