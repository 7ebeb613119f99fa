/*
 * Handles what the player's own character does on touching a portal, sends its movement, rotation
 * and emotes to the server, and keeps status-bar buff icons in step with server stats. DoWalking
 * runs the base movement, sends the position at most every half second, and calls CheckPortal
 * unless gameplay is flagged invalid or portrait mode is active. CheckPortal then picks a game
 * command, a packet or a coroutine by portal type. SceneManager.invalidGamePlay is the shared
 * gate: portal branches set it while a transfer is pending, which stops further portal checks, and
 * clear or keep it when done. portalTouchStartTime limits portal triggers to one per five seconds,
 * and the server-stat setters each feed a fixed key into BuffIconSet.
 */
using UnityEngine;
using Avabel.AutoGuide;

public partial class PlayerController : FieldPlayerController
{
    /// <summary>
    /// ポータル処理移動
    /// </summary>
    void CheckPortal()
    {
        // GetCollidedPortal gives null when no portal overlaps the current position, and that null
        // still reaches the isPrePortalHit assignment at the end.
        var portalCtrl = portalManager.GetCollidedPortal(transform.position);

        // Cooldown example: with portalTouchStartTime at 10.0, a touch at Time.time 14.9 is
        // ignored and one at 15.1 goes ahead. Only branches that reset portalTouchStartTime start
        // a new cooldown; the EVOLUTION branch and the tutorial path do not.
        if (portalCtrl != null && Time.time > portalTouchStartTime + 5f)
        {
            // 自動狩り中の入力シミュレーションではポータルに入らない
            if (autoGuideController.IsRunning
                && autoGuideController.CurrentAutoType == AutoGuidePlayerController.AutoType.Hunt
                && autoGuideController.HasSimulateInput)
            {
                return;
            }

            // When the auto guide runs without simulated input, the guide node is stopped with an
            // error message, and the portal transfer below still goes ahead.
            if (autoGuideController.IsRunning && !autoGuideController.HasSimulateInput)
            {
                inst.autoGuideController.StopNodeOnError(StringTable.GetData(StringTable.TableData.AutoGuide_StopByPortal));
            }

            // Most branches first set invalidGamePlay and idle the player when a destination
            // exists, so DoWalking skips CheckPortal until the flag is cleared.
            switch (portalCtrl.portalType)
            {
                case PortalController.PortalType.FIELD:
                case PortalController.PortalType.CHALLENGE:
                    // While a tutorial manager exists, the tutorial coroutine replaces the normal
                    // transfer, and the break leaves the switch without resetting the cooldown
                    // time.
                    if (TutorialManager.inst != null)
                    {
                        StartCoroutine(TutorialPortalTask());
                        break;
                    }

                    if (portalCtrl.toFieldNo > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    portalTouchStartTime = Time.time;
                    var portalPos = portalCtrl.transform.position;

                    // Three routes: lobby-bound portals on the user raid reception map go through
                    // the raid utility, portals with a fixed send position request a field move
                    // with those coordinates and a trailing 0, and all others send a portal notice
                    // packet with the portal's own position.
                    if (UserRaidUtil.isUserRaidReceptionMap() && portalCtrl.toFieldNo == FieldSpecialInfo.SystemFieldLoby.fieldId)
                    {
                        UserRaidUtil.ChangeMapUserRaidReception();
                    }
                    else if (portalCtrl.sendPosition.HasValue)
                    {
                        var pos = portalCtrl.sendPosition.Value;
                        // フィールド移動
                        GameCommandApi.RequestCommand(GameCommand.MOVEMENT_FIELD,
                            new object[] { portalCtrl.toFieldNo, pos.x, pos.y, pos.z, 0 });
                    }
                    else
                    {
                        int backValue1 = 0;
                        int backValue2 = 0;

                        // Stored back values are read only when leaving the QueDun reception field
                        // for the lobby; otherwise both stay 0. Keys hold the main player's number
                        // after the prefix, and PlayerPrefs.GetInt returns 0 for a missing key.
                        if (NetManager.inst.channelFieldNo == FieldSpecialInfo.SystemFieldQueDunReception.fieldId
                            && portalCtrl.toFieldNo == FieldSpecialInfo.SystemFieldLoby.fieldId)
                        {
                            backValue1 = PlayerPrefs.GetInt(string.Format("PortalBackValue1_{0}", (object)NetManager.inst.mainPlayer.playerNo));
                            backValue2 = PlayerPrefs.GetInt(string.Format("PortalBackValue2_{0}", (object)NetManager.inst.mainPlayer.playerNo));
                        }

                        netManager.SendPacket(SON_CH.PORTAL_NOTICE.Create(portalPos.x, portalPos.y, portalPos.z, backValue1, backValue2), true);
                    }
                    break;

                case PortalController.PortalType.EVOLUTION:
                    // エボルポータル処理
                    if (portalCtrl.toFieldNo > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    // The main UI stays hidden while the confirmation dialog is open and comes
                    // back in the callback whatever the answer. Only a yes answer clears
                    // invalidGamePlay.
                    UIManager.MainUIVisible = false;
                    YesNoExec.Create((res) =>
                    {
                        UIManager.MainUIVisible = true;
                        if (res)
                        {
                            // A lobby destination uses TeleportToMap; every other field uses
                            // MOVEMENT_FIELD with only the field number.
                            if (portalCtrl.toFieldNo == FieldSpecialInfo.SystemFieldLoby.fieldId)
                            {
                                // フィールド移動（ロビー）
                                GameCommandApi.RequestCommand(GameCommand.TeleportToMap,
                                    new object[] { portalCtrl.toFieldNo });
                            }
                            else
                            {
                                GameCommandApi.RequestCommand(GameCommand.MOVEMENT_FIELD,
                                    new object[] { portalCtrl.toFieldNo });
                            }
                            SceneManager.invalidGamePlay = false;
                            DoIdling();
                        }
                    }, StringTable.GetData(StringTable.TableData.Title_Alert), StringTable.GetData(StringTable.TableData.ToSystemField));
                    break;

                case PortalController.PortalType.QUEST_MAP:
                    if (portalCtrl.toFieldNo > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    portalTouchStartTime = Time.time;
                    // The entrance lookup keys on destination field and entrance number, the
                    // latter narrowed to a byte. When found, TeleportToMap gets its field,
                    // position and angle; when missing, MOVEMENT_FIELD gets only the field number.
                    FieldEntranceElement questEntrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.Find(portalCtrl.toFieldNo, (byte)portalCtrl.toEntransNo);

                    if (questEntrance != null)
                    {
                        // フィールド移動
                        GameCommandApi.RequestCommand(GameCommand.TeleportToMap,
                            new object[] { questEntrance.field_no, questEntrance.position_x, questEntrance.position_y, questEntrance.position_z, questEntrance.angle });
                    }
                    else
                    {
                        GameCommandApi.RequestCommand(GameCommand.MOVEMENT_FIELD,
                            new object[] { portalCtrl.toFieldNo });
                    }
                    // The flag is cleared right after the command request rather than in a
                    // callback, so portal checks resume at once.
                    SceneManager.invalidGamePlay = false;
                    break;

                case PortalController.PortalType.GRAID_QUEST_NEXT: //ポータルに入ったら自動的に次のクエストのところまで誘導する。
                    if (portalCtrl.NextQuestID > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    portalTouchStartTime = Time.time;
                    // The coroutine gets the next quest ID, and its callback keeps invalidGamePlay
                    // true and idles the player whatever the result value is.
                    StartCoroutine(
                        QuestUtil.GraidNextQuestPortalExec(
                            (res) =>
                            {
                                SceneManager.invalidGamePlay = true;
                                DoIdling();
                            }, portalCtrl.NextQuestID));
                    break;

                // ユーザーレイドポータル
                case PortalController.PortalType.USER_RAID:
                    if (portalCtrl.UserRaidUID > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    // Reception return info is saved before the portal coroutine starts. The
                    // callback result is written straight into invalidGamePlay, so a false result
                    // reopens portal checks.
                    UserRaidUtil.SaveReceptionBackInfo();
                    portalTouchStartTime = Time.time;
                    StartCoroutine(
                        UserRaidUtil.UserRaidPortalExec(
                            (res) =>
                            {
                                SceneManager.invalidGamePlay = res;
                                DoIdling();
                            }, portalCtrl.UserRaidUID));
                    break;

                case PortalController.PortalType.ETC:
                    // そのほか
                    if (portalCtrl.toFieldNo > 0)
                    {
                        SceneManager.invalidGamePlay = true;
                        DoIdling();
                    }

                    portalTouchStartTime = Time.time;
                    // Same shape as QUEST_MAP with the commands swapped: a found entrance sends
                    // MOVEMENT_FIELD with position and angle, a missing one sends TeleportToMap
                    // with only the field number.
                    FieldEntranceElement entranceElement = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.Find(portalCtrl.toFieldNo, (byte)portalCtrl.toEntransNo);

                    if (entranceElement != null)
                    {
                        // フィールド移動
                        GameCommandApi.RequestCommand(GameCommand.MOVEMENT_FIELD,
                            new object[] { entranceElement.field_no, entranceElement.position_x, entranceElement.position_y, entranceElement.position_z, entranceElement.angle });
                    }
                    else
                    {
                        GameCommandApi.RequestCommand(GameCommand.TeleportToMap,
                            new object[] { portalCtrl.toFieldNo });
                    }
                    SceneManager.invalidGamePlay = false;
                    break;

                default:
                    break;
            }
        }

        // Records whether a portal overlapped on this check, including touches ignored by the
        // cooldown; the auto-hunt early return skips this assignment.
        isPrePortalHit = (portalCtrl != null);
    }


    /// <summary>
    /// 移動
    /// </summary>
    /// <param name="inputDirection"></param>
    public override void DoWalking(Vector3 inputDirection)
    {
        base.DoWalking(inputDirection);

        // The sent target is the current position plus the input direction, one input step ahead;
        // m_sent_time is not updated in this method.
        if (Time.time - m_sent_time > 0.5f)
            SendPosToNetwork(transform.position + inputDirection);

        // Portal checks run only while gameplay is valid and portrait mode has no instance, so a
        // pending portal transfer blocks repeat triggers.
        if (!SceneManager.invalidGamePlay && PortraitMode.instance == null)
            CheckPortal();
    }

    /// <summary>
    /// 回転.
    /// </summary>
    /// <param name="rotation"></param>
    public override void StartRolling(Quaternion rotation)
    {
        base.StartRolling(rotation);

        // Euler angles are read after the base rotation, so the rolling packet carries the new
        // heading together with the current position.
        var euler = transform.rotation.eulerAngles;

        // 向きの変更もネットに送る.
        SendPosToNetwork(transform.position);
        netManager.SendRolling(
            euler.x, euler.y, euler.z,
            transform.position.x, transform.position.y, transform.position.z);


    }

    /// <summary>モーションを送った後に送る。無しならそのまま送る</summary>
    /// <param name="in_emotionEle">エモーションテーブルの要素</param>
    private void SendStartEmotion(EmotionElement in_emotionEle)
    {
        // The random value sent is the field stored by SetEmotionStartFrom. emotionIdlingResTime
        // is then set to now plus emotionUpdateWaitTime.
        netManager.SendPacket(SON_CH.CHAT_NOTICE.Create(in_emotionEle.emotion_no, in_emotionEle.loopFlag, emotion_effect_random_value), true);

        emotionIdlingResTime = Time.time + emotionUpdateWaitTime;
    }

    /// <summary>モーションを送った後に送る。無しならそのまま送る</summary>
    /// <param name="flag">ループするか</param>
    private void SendEndEmotion(bool flag)
    {
        // The end notice reuses the chat notice packet with emotion number 0 and random value 0,
        // passing only the loop flag through.
        netManager.SendPacket(SON_CH.CHAT_NOTICE.Create(0, flag, 0), true);
    }

    /// <summary>
    /// このタイミングでモーションや効果音を送る
    /// </summary>
    /// <param name="emotionNo"></param>
    /// <param name="emotion_effect_random_value"></param>
    public override void SetEmotionStartFrom(int emotionNo, int emotion_effect_random_value)
    {
        // Guard order: any action or boarding refuses the emote; a sheath motion in progress is
        // cancelled first so the emote can start.
        if (isAnyAction())
        {
            return;
        }

        if (IsBoarding)
        {
            return;
        }

        if (isSheathMotion)
        {
            SheatheCancel();
        }

        this.emotion_effect_random_value = emotion_effect_random_value;

        // The lookup result stays in emotionEle, which StartHitMotion later reads; on a null
        // result the method returns after the field has already been overwritten.
        emotionEle = GlobalResources.GLOBAL_RESOURCES.emotionData.Find(emotionNo, false);

        if (emotionEle == null) { return; }

        StartEmotion(emotionEle);
    }

    /// <summary>
    /// 後処理が必要かのエンドメソッド
    /// </summary>
    public override void SetEmotionEndFrom()
    {
        // While boarding, the end request is ignored.
        if (IsBoarding)
        {
            return;
        }

        EndEmotion();
    }

    /// <summary>
    /// ダメージ一瞬ピンク色に光るようにする/PlayerはHit時にモーションを送ることで実装
    /// </summary>
    public override void StartHitMotion()
    {
        // Unless super armor is active, a running emote is ended over the network with its loop
        // flag before the base hit motion plays.
        if (IsSuperArmor == false)
        {
            if (isEmotioning && emotionEle != null)
            {
                SendEndEmotion(emotionEle.loopFlag);
            }
        }

        base.StartHitMotion();
    }

    /// <summary>
    /// カメラの自動調整設定を設定する
    /// </summary>
    /// <param name="in_Flag"></param>
    public void SetControlSetting(bool in_Flag)
    {
        TargetCameraWork targetWork;

        // useAutoAdjust is set first; the camera work is then reinitialised and enabled or
        // disabled to match the flag.
        this.useAutoAdjust = in_Flag;
        targetWork = CommonUtilBase.FindUnityComponent<TargetCameraWork>();

        targetWork.TargetInit();

        targetWork.isEnabled = in_Flag;
    }

    public LifeBarPanel GetLifeBarPanel()
    {
        return this.lifeBarPanel;
    }

    public override void SetServerStatus_moveSpeed(float value)
    {
        // Each server stat setter applies the base value, then refreshes the buff icon for its own
        // fixed key, from 101 for move speed through 107 for collision rate.
        base.SetServerStatus_moveSpeed(value);
        BuffIconSet(101, value);
    }

    public override void SetServerStatus_attackSpeed(float value)
    {
        base.SetServerStatus_attackSpeed(value);
        BuffIconSet(102, value);
    }

    public override void SetServerStatus_coolSpeed(float value)
    {
        base.SetServerStatus_coolSpeed(value);
        BuffIconSet(103, value);
    }

    public override void SetServerStatus_castSpeed(float value)
    {
        base.SetServerStatus_castSpeed(value);
        BuffIconSet(104, value);
    }

    public override void SetServerStatus_chargeSpeed(float value)
    {
        base.SetServerStatus_chargeSpeed(value);
        BuffIconSet(105, value);
    }

    public override void SetServerStatus_rangeRate(float value)
    {
        base.SetServerStatus_rangeRate(value);
        BuffIconSet(106, value);
    }

    public override void SetServerStatus_collisionRate(float value)
    {
        base.SetServerStatus_collisionRate(value);
        BuffIconSet(107, value);
    }

    public void BuffIconSet(byte target, float value, bool isReset = false)
    {
        // Each key has an up entry, found with true, and a down entry, found with false. A
        // positive value shows up and removes down, a negative one shows down and removes up, and
        // zero removes both. Example with -0.2: the up icon is deleted and the down icon is
        // created. isReset only reaches IconCreate.
        BuffIconElement ele = GlobalResources.GLOBAL_RESOURCES.buffIconData.Find(target, true);
        BuffIconElement downEle = GlobalResources.GLOBAL_RESOURCES.buffIconData.Find(target, false);

        if (ele != null)
        {
            if (value <= 0)
                UIManager.statusBar.StatusEffectDelete(ele.id);
            else
                UIManager.statusBar.IconCreate(ele.icon_name, ele.id, isReset);
        }

        if (downEle != null)
        {
            if (value < 0)
                UIManager.statusBar.IconCreate(downEle.icon_name, downEle.id, isReset);
            else
                UIManager.statusBar.StatusEffectDelete(downEle.id);
        }
    }

    /// <summary>
    /// ログインボーナスの設定/状態異常アイコン生成
    /// </summary>
    /// <param name="dispTime"></param>
    /// <param name="effCreate"></param>
    /// <param name="target"></param>
    public void SetLoginBornusBuf(float dispTime, bool effCreate, BuffIconElement.Target target)
    {
        // Only the up entry is used here.
        BuffIconElement ele = GlobalResources.GLOBAL_RESOURCES.buffIconData.Find((byte)target, true);

        if (ele == null)
        {
            return;
        }

        // A positive dispTime creates a timed status effect; effCreate spawns the login bonus
        // effect at the player position on its own, even when dispTime is 0.
        if (dispTime > 0f)
        {
            UIManager.statusBar.StatusEffectCreate(dispTime, ele.icon_name, ele.id);
        }

        if (effCreate)
            EffectManager.inst.MakeEffect(EffectPath.FIELD_EFFECT + EffectPath.FieldEffect.LOGIN_BONUS_EFFECT, transform.position, Quaternion.identity);
    }

    public void SetLoginBornusBuf(CharSpecialBonusInfo info)
    {
        // Each positive remaining-seconds value shows its timed icon, and none of them spawns the
        // effect.
        if (info.dropup_rest_sec > 0f)
        {
            SetLoginBornusBuf(info.dropup_rest_sec, false, BuffIconElement.Target.DropUp);
        }

        if (info.expup_rest_sec > 0f)
        {
            SetLoginBornusBuf(info.expup_rest_sec, false, BuffIconElement.Target.Exp);
        }

        if (info.statusup_rest_sec > 0f)
        {
            SetLoginBornusBuf(info.statusup_rest_sec, false, BuffIconElement.Target.StatusUp);
        }
    }

    /// <summary>
    /// エモーションに対応するオブジェクトの位置と向きを送信する。
    /// </summary>
    /// <param name="ele">エモーションの要素</param>
    private void SendMoveObjectPos(EmotionElement ele)
    {
        GameObject seatObj;
        Vector3 pos;
        ObjectManager.ObjType type;

        // 座席系はタグ名が入っている

        if (ele.action_tag_name != string.Empty)
        {
            // Searches within 2 units of the player for an object with the emotion's tag; if none
            // is found, nothing is sent.
            seatObj = SceneManager.objectManager.GetNearPosObject(transform.position, 2f, ele.action_tag_name);

            if (seatObj != null)
            {
                pos = seatObj.transform.position;        // 座席の位置を送る。これはブランコやソリなど汎用性が無い
                type = ObjectManager.GetObjType(ele.action_tag_name);

                // For the car type the seat position is replaced by the sit-in chair position
                // taken from the seat transform, while the rotation sent is still the seat
                // object's.
                if (type == ObjectManager.ObjType.CAR)
                {
                    pos = ObjectManager.GetSitInChairPos(seatObj.transform);
                }
                netManager.SendMove(pos, seatObj.transform.rotation.eulerAngles);
            }
        }
    }
}
