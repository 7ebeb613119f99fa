/*
 * Turns a named command and its string arguments into calls on the game's player, portal, NPC, UI
 * and league subsystems. DoCommand resolves the command through a lookup table that it builds on
 * first use and keeps in cpyt, then switches on the resulting number; several strings can share
 * one number and so share one handler. Most handlers parse a seat number from the first argument,
 * look up the player in that seat, and apply a status, buff or movement change only when that seat
 * is occupied. Handlers that must finish work later fill small context objects (gno, gnp, gnq,
 * gnr) or cached delegates (cpyu, cpyv, cpyw) and hand them to coroutines or API calls as
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public partial class NetManager : MonoBehaviour
{
    /// <summary>
    /// Runs at most one case per call. Arguments are positional: each case reads fixed indices of
    /// argS, and only a few cases check argS.Length first so that trailing elements can be left
    /// out.
    /// </summary>
    private void DoCommand(string command, string[] argS)
    {
        // The null check comes before the table lookup because Dictionary.TryGetValue throws
        // ArgumentNullException on a null key.
        if (command == null)
        {
            return;
        }
        // The table is built only on the first call and is then reused from cpyt for every later
        // command. Dictionary.Add throws ArgumentException on a repeated key, so the strings
        // produced by the Module calls must all differ. Repeated values are allowed, and they let
        // several command names reach the same case.
        if (cpyt == null)
        {
            // The capacity of 80 matches the 80 entries added below, so the table never resizes
            // while it is being filled.
            Dictionary<string, int> dictionary = new Dictionary<string, int>(80);
            dictionary.Add(Module.gwm<string>(1588662133u), 0);
            dictionary.Add(Module.gwl<string>(3393459743u), 1);
            dictionary.Add(Module.gwn<string>(3373166836u), 2);
            dictionary.Add(Module.gwm<string>(314496872u), 3);
            // Five strings map to 4, so all of them run the skill-collision case. That case then
            // compares command again to tell two particular strings apart.
            dictionary.Add(Module.gwl<string>(322975764u), 4);
            dictionary.Add(Module.gwn<string>(1568507990u), 4);
            dictionary.Add(Module.gwn<string>(4023206293u), 4);
            dictionary.Add(Module.gwp<string>(3850552321u), 4);
            dictionary.Add(Module.gwp<string>(3604386061u), 4);
            dictionary.Add(Module.gwm<string>(1877140902u), 5);
            dictionary.Add(Module.gwl<string>(3412011116u), 6);
            dictionary.Add(Module.gwp<string>(2804345716u), 7);
            dictionary.Add(Module.gwm<string>(3958254631u), 8);
            dictionary.Add(Module.gwn<string>(3997339197u), 9);
            dictionary.Add(Module.gwm<string>(401238524u), 10);
            dictionary.Add(Module.gwp<string>(1463373540u), 11);
            dictionary.Add(Module.gwn<string>(4162284824u), 12);
            dictionary.Add(Module.gwp<string>(1955706060u), 13);
            dictionary.Add(Module.gwo<string>(3924610831u), 14);
            dictionary.Add(Module.gwo<string>(691352299u), 15);
            dictionary.Add(Module.gwm<string>(1363925923u), 16);
            dictionary.Add(Module.gwn<string>(743779855u), 17);
            // Two strings map to 18. The case checks for the second of them to decide whether it
            // also changes the nearby portal.
            dictionary.Add(Module.gwl<string>(853156142u), 18);
            dictionary.Add(Module.gwo<string>(4165272031u), 18);
            dictionary.Add(Module.gwm<string>(3128307070u), 19);
            dictionary.Add(Module.gwn<string>(2202423402u), 20);
            dictionary.Add(Module.gwp<string>(404224681u), 21);
            dictionary.Add(Module.gwp<string>(158058421u), 22);
            dictionary.Add(Module.gwm<string>(2770831022u), 23);
            dictionary.Add(Module.gwm<string>(3508782211u), 24);
            // This value is read from mobDispMaxCount when the table is built, not taken from a
            // literal. Because the table is built once, changing that field later does not change
            // which case this command reaches.
            dictionary.Add(Module.gwn<string>(206951833u), mobDispMaxCount);
            dictionary.Add(Module.gwl<string>(1857862779u), 26);
            dictionary.Add(Module.gwo<string>(1101176210u), 27);
            dictionary.Add(Module.gwm<string>(2592092998u), 28);
            dictionary.Add(Module.gwn<string>(1794930860u), 29);
            // As with mobDispMaxCount above, packetQueueWarningThreshold is captured once, at
            // build time, as this key's case number.
            dictionary.Add(Module.gwo<string>(1149308450u), packetQueueWarningThreshold);
            dictionary.Add(Module.gwm<string>(2234616950u), 31);
            dictionary.Add(Module.gwp<string>(391282427u), 32);
            dictionary.Add(Module.gwl<string>(3009560502u), 33);
            dictionary.Add(Module.gwp<string>(698990252u), 34);
            dictionary.Add(Module.gwn<string>(2800728667u), 35);
            dictionary.Add(Module.gwm<string>(3641522049u), 36);
            dictionary.Add(Module.gwp<string>(3270793728u), 37);
            dictionary.Add(Module.gwm<string>(3820260073u), 38);
            dictionary.Add(Module.gwp<string>(3824667813u), 39);
            dictionary.Add(Module.gwl<string>(1163559840u), 40);
            dictionary.Add(Module.gwm<string>(286243059u), 41);
            dictionary.Add(Module.gwl<string>(1254896807u), 42);
            dictionary.Add(Module.gwn<string>(3295565548u), 43);
            dictionary.Add(Module.gwm<string>(2367356788u), 44);
            dictionary.Add(Module.gwm<string>(487980176u), 45);
            dictionary.Add(Module.gwn<string>(1135148352u), 46);
            dictionary.Add(Module.gwp<string>(2130558206u), 47);
            dictionary.Add(Module.gwn<string>(1526516849u), 48);
            dictionary.Add(Module.gwl<string>(3063794723u), 49);
            dictionary.Add(Module.gwp<string>(2561349161u), 50);
            dictionary.Add(Module.gwl<string>(2826176619u), 51);
            dictionary.Add(Module.gwl<string>(1126457094u), 52);
            // Two strings map to 53, and both set the per-player force_send_collision flag.
            dictionary.Add(Module.gwm<string>(955196969u), 53);
            dictionary.Add(Module.gwm<string>(3572524770u), 53);
            dictionary.Add(Module.gwp<string>(4038346721u), 54);
            dictionary.Add(Module.gwp<string>(3792180461u), 55);
            dictionary.Add(Module.gwm<string>(3774261887u), 56);
            dictionary.Add(Module.gwl<string>(2442277378u), 57);
            dictionary.Add(Module.gwo<string>(259561881u), 58);
            dictionary.Add(Module.gwl<string>(3666760695u), 59);
            dictionary.Add(Module.gwl<string>(2607109888u), 60);
            dictionary.Add(Module.gwp<string>(2856114732u), 61);
            dictionary.Add(Module.gwo<string>(3250759471u), 62);
            dictionary.Add(Module.gwo<string>(548355321u), 63);
            dictionary.Add(Module.gwl<string>(2789783822u), 64);
            dictionary.Add(Module.gwm<string>(2649906895u), 65);
            dictionary.Add(Module.gwm<string>(3232119153u), 66);
            dictionary.Add(Module.gwm<string>(1554479658u), 67);
            dictionary.Add(Module.gwo<string>(3570553306u), 68);
            dictionary.Add(Module.gwl<string>(2368750192u), 69);
            dictionary.Add(Module.gwp<string>(161228126u), 70);
            dictionary.Add(Module.gwp<string>(99686561u), 71);
            dictionary.Add(Module.gwm<string>(3146051443u), 72);
            dictionary.Add(Module.gwp<string>(468935951u), 73);
            // cpyt is assigned only after every Add has succeeded. If an exception is thrown while
            // filling, cpyt stays null and the next call tries the build again.
            cpyt = dictionary;
        }
        // arg receives the case number looked up for command.
        int arg;
        // An unknown command is dropped without any message. A known string whose number has no
        // case below (0, 68, 69, 71 and 72, for example) also does nothing. The cases trust the
        // server's argument count and format: a missing element throws IndexOutOfRangeException,
        // and int.Parse or float.Parse throws FormatException on text they cannot read.
        // float.Parse reads dot decimals whatever the device's culture.
        if (!cpyt.TryGetValue(command, out arg))
        {
            return;
        }
        switch (arg)
        {
            // Moves the ownerSeatId of the player in seat argS[0] to the seat in argS[1]. Both
            // values are cast from int without any range check.
            case 1:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.fieldPlayer.ownerSeatId = (SeatNo)int.Parse(argS[1]);
                    }
                    break;
                }
            case 2:
                {
                    if (GuildGarageManager.m_inst != null)
                    {
                        GuildGarageManager.m_inst.GarageChangeTask();
                    }
                    break;
                }
            case 3:
                {
                    // GuildRoomOpenCheck runs even when there is no local PlayerController; only
                    // the guild info refresh depends on one.
                    if (PlayerController.inst != null)
                    {
                        PlayerController.inst.GuildInfoUpdate();
                    }
                    CommonApi.GuildRoomOpenCheck();
                    break;
                }
            case 4:
                {
                    // Reads the team, seat, x/y/z position and skill id from elements 0–5.
                    // Elements 7–9 optionally hold an offset, and element 6 is not read here.
                    GameConstants.TeamType teamType = (GameConstants.TeamType)int.Parse(argS[0]);
                    SeatNo seatNo = (SeatNo)int.Parse(argS[1]);
                    Vector3 pos = new Vector3(float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture), float.Parse(argS[4], CultureInfo.InvariantCulture));
                    SkillElement skillElement = GlobalResources.GLOBAL_RESOURCES.skillData.GetSkillElement(int.Parse(argS[5]));
                    // The explicit offset needs at least ten elements. With seven to nine elements
                    // it falls back to Vector3.forward, so a nine-element array still uses
                    // forward.
                    Vector3 enemyOffset = (argS.Length >= 10) ? new Vector3(float.Parse(argS[7], CultureInfo.InvariantCulture), float.Parse(argS[8], CultureInfo.InvariantCulture), float.Parse(argS[9], CultureInfo.InvariantCulture)) : Vector3.forward;
                    FieldPlayerController userPlayer = null;
                    // A user player is looked up only for these two command strings. For any other
                    // command that reaches this case, null is passed as the user.
                    if (command == Module.gwp<string>(676275449u) || command == Module.gwl<string>(3649629220u))
                    {
                        userPlayer = FieldPlayerManager.inst.GetFieldPlayerBySeatId(seatNo);
                    }
                    // An unknown skill id yields null, and then no collision is generated. Here
                    // pos serves both as the origin and as the second position argument.
                    if (skillElement != null)
                    {
                        CommonApi.GenerateSkillAttackCollisions(GameSystem.inst.attackCollisionManager, 0, teamType, seatNo, (userPlayer != null) ? userPlayer.fieldPlayer : null, skillElement, Time.time, null, true, pos, 1f, pos, enemyOffset, null, null);
                    }
                    break;
                }
            case 5:
                {
                    GameConstants.TeamType teamType = (GameConstants.TeamType)int.Parse(argS[0]);
                    SeatNo seatNo = (SeatNo)int.Parse(argS[1]);
                    Vector3 pos = new Vector3(float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture), float.Parse(argS[4], CultureInfo.InvariantCulture));
                    // Element 7 is not read. An explicit offset therefore needs eleven elements,
                    // in positions 8–10.
                    SeatNo enemySeatNo = (SeatNo)int.Parse(argS[5]);
                    SkillElement skillElement = GlobalResources.GLOBAL_RESOURCES.skillData.find(int.Parse(argS[6]));
                    FieldPlayerController enemyPlayer = FieldPlayerManager.inst.GetFieldPlayerBySeatId(enemySeatNo);
                    // Without an explicit offset, the enemy's facing is used, or Vector3.zero when
                    // no player sits in the enemy seat.
                    Vector3 enemyDirection = (enemyPlayer != null) ? enemyPlayer.transform.forward : Vector3.zero;
                    Vector3 enemyOffset = (argS.Length >= 11) ? new Vector3(float.Parse(argS[8], CultureInfo.InvariantCulture), float.Parse(argS[9], CultureInfo.InvariantCulture), float.Parse(argS[10], CultureInfo.InvariantCulture)) : enemyDirection;
                    if (skillElement != null)
                    {
                        // The second position is the enemy's current position when the enemy
                        // exists, and otherwise the same point as pos. Unlike case 4, no user
                        // player is ever passed here.
                        Vector3 offset = (enemyPlayer != null) ? enemyPlayer.transform.position : pos;
                        CommonApi.GenerateSkillAttackCollisions(GameSystem.inst.attackCollisionManager, 0, teamType, seatNo, null, skillElement, Time.time, null, true, pos, 1f, offset, enemyOffset, null, null);
                    }
                    break;
                }
            case 6:
                {
                    ServerApiResult result = (ServerApiResult)int.Parse(argS[0]);
                    if (result == ServerApiResult.ACCESS_DENIED)
                    {
                        ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(int.Parse(argS[1]));
                        // When itemData has no entry for the id, a fixed fallback string takes the
                        // name's place so that the message still builds.
                        string itemName = (itemElement == null) ? Module.gwn<string>(680517869u) : itemElement.jpName;
                        CommonApiBase.MessageBoxStart(Module.gwm<string>(1491411041u) + itemName + Module.gwp<string>(1526249269u) + argS[2]);
                    }
                    else
                    {
                        // Concatenating the enum calls its ToString, so the message shows the
                        // member name, or the bare number for a value the enum does not define.
                        CommonApiBase.MessageBoxStart(Module.gwn<string>(650054522u) + result);
                    }
                    break;
                }
            case 7:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    float rate = float.Parse(argS[1], CultureInfo.InvariantCulture);
                    // Only the duration is divided by displayPriorityOverThreshold; the rate is
                    // passed as sent. Parsing happens before the null check, so bad text throws
                    // even when the seat is empty.
                    float duration = float.Parse(argS[2], CultureInfo.InvariantCulture) / displayPriorityOverThreshold;
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetBuf_HideRestTimeWalkRate(rate, duration);
                    }
                    break;
                }
            case 8:
                {
                    // Every element is optional. The position needs at least 3 elements, portalId
                    // 4, lookAt 7 and portalType 9, and element 7 is never read. For example,
                    // exactly 3 elements give a position from those elements, portalId 0, a null
                    // lookAt and portalType 0.
                    Vector3 pos = (argS.Length <= 2) ? Vector3.zero : new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    int portalId = (argS.Length <= 3) ? 0 : int.Parse(argS[3]);
                    Vector3? lookAt = (argS.Length <= 6) ? default(Vector3?) : new Vector3(float.Parse(argS[4], CultureInfo.InvariantCulture), float.Parse(argS[5], CultureInfo.InvariantCulture), float.Parse(argS[6], CultureInfo.InvariantCulture));
                    int portalType = (argS.Length <= 8) ? 0 : int.Parse(argS[8]);
                    // When CDgnController.m_inst exists, the portal goes through
                    // AddNewChallengePortal, which takes neither lookAt nor portalType. Those
                    // parsed values then have no effect.
                    if (CDgnController.m_inst != null)
                    {
                        portalManager.AddNewChallengePortal(portalId, 0, pos);
                    }
                    else
                    {
                        portalManager.AddNewPortal(portalType, portalId, 0, pos, lookAt);
                    }
                    break;
                }
            case 9:
                {
                    Vector3 pos = new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    // pos is passed by ref, so the height adjusted by GROUND_ADJUST_Y is the value
                    // that AddReserveNewUserRaidPortal receives.
                    CommonUtilBase.AdjustHeight(ref pos, GameConstants.GROUND_ADJUST_Y);
                    int portalId = int.Parse(argS[3]);
                    int raidId = int.Parse(argS[4]);
                    int raidUid = int.Parse(argS[5]);
                    // ownerId is optional, and a six-element array gives 0.
                    int ownerId = (argS.Length >= 7) ? int.Parse(argS[6]) : 0;
                    SceneManager.portalManager.AddReserveNewUserRaidPortal(portalId, 0, pos, raidId, raidUid, ownerId);
                    break;
                }
            case 10:
                {
                    // Removal is keyed by the raid uid, the value that case 9 reads from element
                    // 5.
                    SceneManager.portalManager.RemoveFromPortalUserRaidUId(int.Parse(argS[0]));
                    break;
                }
            case 11:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // reviveContext carries the revived player into the cqfi and cqfj
                        // callbacks passed below.
                        NetManager.gno reviveContext = new NetManager.gno();
                        // The as-cast gives null for a player that is not a PlayerController. myPl
                        // is only used inside the is-check that follows live().
                        reviveContext.myPl = fieldPlayerBySeatId as PlayerController;
                        // live() runs for any kind of field player. The HP, revival and refresh
                        // steps below apply only to a PlayerController.
                        fieldPlayerBySeatId.live();
                        if (fieldPlayerBySeatId is PlayerController)
                        {
                            float hpRate = float.Parse(argS[1], CultureInfo.InvariantCulture);
                            // An hpRate of 0 sets hp to 1 rather than 0. Otherwise hp is maxHp
                            // times hpRate divided by displayPriorityOverThreshold, truncated
                            // toward zero by the int cast. For example, maxHp 1000 and hpRate 50
                            // give (int)(50000 / displayPriorityOverThreshold). HP is set before
                            // Revival() is called.
                            reviveContext.myPl.playerStatus.hp = (hpRate == 0f) ? 1 : (int)(reviveContext.myPl.playerStatus.maxHp * hpRate / displayPriorityOverThreshold);
                            reviveContext.myPl.Revival();
                            // The status request and the special-bonus request start after
                            // Revival. Their responses come back through the context's cqfi and
                            // cqfj.
                            CommonApi.GetCharaStatusStart(new Action<ChrStatResponsePacket>(reviveContext.cqfi));
                            UIManager.statusBar.ResetIcon();
                            CommonApi.CharSpecialBonusInfoStart(new Action<CharSpecialBonusInfo>(reviveContext.cqfj));
                        }
                    }
                    break;
                }
            case 12:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // Cases 12–15 share one pattern. They divide the first value by
                        // displayPriorityOverThreshold and pass the second value as sent, only
                        // when the seat is occupied.
                        fieldPlayerBySeatId.SetCastSpeedBuf(float.Parse(argS[1], CultureInfo.InvariantCulture) / displayPriorityOverThreshold, float.Parse(argS[2], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 13:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetAttackSpeedBuf(float.Parse(argS[1], CultureInfo.InvariantCulture) / displayPriorityOverThreshold, float.Parse(argS[2], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 14:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetSpeedBuf(float.Parse(argS[1], CultureInfo.InvariantCulture) / displayPriorityOverThreshold, float.Parse(argS[2], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 15:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetScalseBuf(float.Parse(argS[1], CultureInfo.InvariantCulture) / displayPriorityOverThreshold, float.Parse(argS[2], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 16:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // The blow direction comes from elements 1–3, and element 4 supplies the
                        // extra float.
                        fieldPlayerBySeatId.StartBlowed(new Vector3(float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture)), float.Parse(argS[4], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 17:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // Unlike case 14, the rate is not divided by displayPriorityOverThreshold.
                        // float.MaxValue is passed in place of a sent duration.
                        fieldPlayerBySeatId.SetSpeedBuf(float.Parse(argS[1], CultureInfo.InvariantCulture), float.MaxValue);
                    }
                    break;
                }
            case 18:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // 1 is added to the sent y before the player is moved, so a y of 0 places
                        // the player at height 1.
                        Vector3 pos = new Vector3(float.Parse(argS[1], CultureInfo.InvariantCulture), 1f + float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture));
                        fieldPlayerBySeatId.transform.position = pos;
                        // The nearby portal is changed to Field looks only when the moved player
                        // is in the local player's seat and the command was the second string
                        // mapped to 18. The first string only moves the player.
                        if (fieldPlayerBySeatId.seatId == PlayerController.inst.seatId && command == Module.gwo<string>(4165272031u))
                        {
                            SceneManager.portalManager.ChangeNearPortal(pos, PortalLooksType.Field);
                        }
                    }
                    break;
                }
            case 19:
                {
                    // argS[0] is passed unchanged as the effect name, with identity rotation.
                    EffectManager.inst.MakeEffect(argS[0], new Vector3(float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture)), Quaternion.identity);
                    break;
                }
            case 20:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.Kill();
                    }
                    break;
                }
            case 21:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // argS[1] is parsed as the invincibility time; the seat lookup comes
                        // first.
                        fieldPlayerBySeatId.StartInvincible(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 22:
                {
                    // Splits off the first element and passes the rest. For example, ["k","a","b"]
                    // calls DoSystemNotifyChatLog("k", ["a","b"]), and a single element gives an
                    // empty array. With no elements the array length is -1, and creating the array
                    // throws OverflowException.
                    string[] chatArgs = new string[argS.Length - 1];
                    Array.Copy(argS, 1, chatArgs, 0, argS.Length - 1);
                    DoSystemNotifyChatLog(argS[0], chatArgs);
                    break;
                }
            case 23:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetPassib_moveSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 24:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // Super armor is enabled only for exactly 1, so 2 disables it. Case 43, by
                        // contrast, treats any nonzero value as true.
                        fieldPlayerBySeatId.SetFinalStatus_SuperArmorEnable(int.Parse(argS[1]) == 1);
                    }
                    break;
                }
            case 25:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetFinalStatus_SpCostAdd(int.Parse(argS[1]));
                    }
                    break;
                }
            case 26:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetFinalStatus_SpCostAddRate(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 27:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetFinalStatus_RollingInvincibleTimeAdd(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 28:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetFinalStatus_RollingCoolTimeAdd(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 29:
                {
                    // A portal is added only when fieldPortalData knows the id and no portal with
                    // that id exists yet, so a repeated command creates no duplicate. A successful
                    // add also starts the portal's UnlockCheck coroutine.
                    FieldPortalElement fieldPortalElement = GlobalResources.GLOBAL_RESOURCES.fieldPortalData.FindFromPortalId(int.Parse(argS[0]));
                    if (fieldPortalElement != null && !SceneManager.portalManager.ExistFromPortalId(fieldPortalElement.portal_id))
                    {
                        PortalController portal = SceneManager.portalManager.AddNewPortal(fieldPortalElement);
                        if (portal != null)
                        {
                            CommonUtilBase.StartCoroutine(portal.UnlockCheck());
                        }
                    }
                    break;
                }
            case 30:
                {
                    Vector3 pos = new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    float range = float.Parse(argS[3], CultureInfo.InvariantCulture);
                    // Any nonzero argS[4] is passed as true.
                    SceneManager.portalManager.SetPortalDisableNear(pos, range, int.Parse(argS[4]) != 0);
                    break;
                }
            case 31:
                {
                    Vector3 pos = new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    float range = float.Parse(argS[3], CultureInfo.InvariantCulture);
                    // Same position-and-range layout as case 30, but element 4 is passed as an int
                    // floor id.
                    SceneManager.portalManager.SetPortalFloorIdNear(pos, range, int.Parse(argS[4]));
                    break;
                }
            case 32:
                {
                    SceneManager.portalManager.RemoveFromPortalId(int.Parse(argS[0]));
                    break;
                }
            case 33:
                {
                    Vector3 pos = new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    float range = float.Parse(argS[3], CultureInfo.InvariantCulture);
                    // At most one portal is removed per command: the one GetNear returns within
                    // range of pos.
                    PortalController portal = SceneManager.portalManager.GetNear(pos, range);
                    if (portal != null)
                    {
                        SceneManager.portalManager.Remove(portal);
                    }
                    break;
                }
            case 34:
                {
                    int reviveId = int.Parse(argS[0]);
                    // Nothing happens when no TowerAttackController exists, but the id is parsed
                    // first, so bad text still throws.
                    if (TowerAttackController.m_inst != null)
                    {
                        TowerAttackController.m_inst.CreateReviveObject(reviveId);
                    }
                    break;
                }
            case 35:
                {
                    int reviveId = int.Parse(argS[0]);
                    if (TowerAttackController.m_inst != null)
                    {
                        TowerAttackController.m_inst.DestroyReviveObject(reviveId);
                    }
                    break;
                }
            case 36:
                {
                    // siegeContext keeps the wvw element so that the cqfk callback can use it
                    // after the NPC is spawned.
                    NetManager.gnp siegeContext = new NetManager.gnp();
                    int siegeObjId = int.Parse(argS[0]);
                    // The NPC number is optional. With a single element it is -1, which fails the
                    // npcNo > 0 test, so no NPC is spawned.
                    int npcNo = (argS.Length >= 2) ? int.Parse(argS[1]) : -1;
                    siegeContext.wvwEle = GlobalResources.GLOBAL_RESOURCES.wvwObjectData.FindByID(siegeObjId);
                    int channelFieldNo = inst.channelFieldNo;
                    // Spawning needs all three conditions: the object's field number equals the
                    // current channelFieldNo, the NPC number is positive, and the object is
                    // flagged as an NPC object.
                    if (siegeContext.wvwEle.fieldNo == channelFieldNo && npcNo > 0 && siegeContext.wvwEle.isNPCObject)
                    {
                        NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(npcNo);
                        if (npcElement != null)
                        {
                            // Sets directionY on the element returned by npcData.find to the
                            // object's rot before the spawn coroutine starts.
                            npcElement.directionY = siegeContext.wvwEle.rot;
                            CommonUtilBase.StartCoroutine(SceneManager.npcManager.AddNPCTaskSiegeObj(new Action<FieldPlayerController>(siegeContext.cqfk), npcElement, siegeObjId));
                        }
                    }
                    break;
                }
            case 37:
                {
                    // Destroys whatever NPC is tied to the siege object id, the same id that case
                    // 36 passes when spawning.
                    SceneManager.npcManager.DestroyNPCBySiegeObjID(int.Parse(argS[0]));
                    break;
                }
            case 38:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // Cases 38–45 each forward argS[1] as one server-status value to the
                        // player in the seat, only when the seat is occupied. Case 43 converts
                        // nonzero to true.
                        fieldPlayerBySeatId.SetServerStatus_attackSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 39:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_castSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 40:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_chargeSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 41:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_coolSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 42:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_collisionRate(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 43:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_hidding(int.Parse(argS[1]) != 0);
                    }
                    break;
                }
            case 44:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_moveSpeed(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 45:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_rangeRate(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 46:
                {
                    // Cases 46–48 check both managers before parsing. They change the icon only
                    // when the seat is the local player's (isOwnPC), and the icon call always goes
                    // through PlayerController.inst. They differ only in the arguments passed:
                    // 1f/true, -1f/true and 0f/false.
                    if (FieldPlayerManager.inst == null || PlayerController.inst == null)
                    {
                        break;
                    }
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null && fieldPlayerBySeatId.isOwnPC)
                    {
                        // In the default unchecked context the byte cast keeps the low 8 bits, so
                        // 257 becomes icon 1.
                        PlayerController.inst.BuffIconSet((byte)int.Parse(argS[1]), 1f, true);
                    }
                    break;
                }
            case 47:
                {
                    if (FieldPlayerManager.inst == null || PlayerController.inst == null)
                    {
                        break;
                    }
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null && fieldPlayerBySeatId.isOwnPC)
                    {
                        PlayerController.inst.BuffIconSet((byte)int.Parse(argS[1]), -1f, true);
                    }
                    break;
                }
            case 48:
                {
                    if (FieldPlayerManager.inst == null || PlayerController.inst == null)
                    {
                        break;
                    }
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null && fieldPlayerBySeatId.isOwnPC)
                    {
                        PlayerController.inst.BuffIconSet((byte)int.Parse(argS[1]), 0f, false);
                    }
                    break;
                }
            case 49:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetFinalStatus_vipCharaScaleAdd(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 50:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        fieldPlayerBySeatId.SetServerStatus_avatarScale(float.Parse(argS[1], CultureInfo.InvariantCulture));
                    }
                    break;
                }
            case 51:
                {
                    // Cases 51 and 52 set map-wide flags on inst.mapSpcState, where any nonzero
                    // value means true.
                    inst.mapSpcState.show_staff_hitpoint = int.Parse(argS[0]) != 0;
                    break;
                }
            case 52:
                {
                    inst.mapSpcState.force_send_self_collision = int.Parse(argS[0]) != 0;
                    break;
                }
            case 53:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // This is the per-player counterpart of the map-wide
                        // force_send_self_collision flag from case 52.
                        fieldPlayerBySeatId.fieldPlayer.force_send_collision = int.Parse(argS[1]) != 0;
                    }
                    break;
                }
            case 54:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // The int is cast to PlayerType without checking that it names a defined
                        // member.
                        fieldPlayerBySeatId.fieldPlayer.playerType = (GameConstants.PlayerType)int.Parse(argS[1]);
                    }
                    break;
                }
            case 55:
                {
                    NetManager.gnq rewardContext = new NetManager.gnq();
                    // The position and raid uid are stored in rewardContext so that the cqfm
                    // callback can read them after the NPC spawns.
                    rewardContext.pos = new Vector3(float.Parse(argS[0], CultureInfo.InvariantCulture), float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture));
                    rewardContext.raid_uid = int.Parse(argS[3]);
                    // The NPC number is the first value of the const entry
                    // USER_RAID_REWARD_NPC_NO, parsed as an int. The spawn runs only when that
                    // number is positive and npcData has an entry for it.
                    int rewardNpcNo = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.USER_RAID_REWARD_NPC_NO).value[0]);
                    NPCElement npcElement = GlobalResources.GLOBAL_RESOURCES.npcData.find(rewardNpcNo);
                    if (rewardNpcNo > 0 && npcElement != null)
                    {
                        // Adjusts the context's position in place before the spawn coroutine
                        // starts.
                        CommonUtilBase.AdjustHeight(ref rewardContext.pos, GameConstants.GROUND_ADJUST_Y);
                        CommonUtilBase.StartCoroutine(SceneManager.npcManager.AddNPCTask(new Action<FieldPlayerController>(rewardContext.cqfm), npcElement));
                    }
                    break;
                }
            case 56:
                {
                    FieldPlayerController fieldPlayerBySeatId = FieldPlayerManager.inst.GetFieldPlayerBySeatId((SeatNo)int.Parse(argS[0]));
                    if (fieldPlayerBySeatId != null)
                    {
                        // Faces the player along the direction vector in elements 1–3.
                        fieldPlayerBySeatId.transform.rotation = Quaternion.LookRotation(new Vector3(float.Parse(argS[1], CultureInfo.InvariantCulture), float.Parse(argS[2], CultureInfo.InvariantCulture), float.Parse(argS[3], CultureInfo.InvariantCulture)));
                    }
                    break;
                }
            case 57:
                {
                    // The history number is parsed as a long, not an int.
                    inst.lastChatHistoryNo = long.Parse(argS[0]);
                    break;
                }
            case 58:
                {
                    if (LeagueMatchDialog.inst != null)
                    {
                        // Cases 58 and 59 differ only in the bool passed to EntryForceCancel.
                        CommonUtilBase.StartCoroutine(LeagueMatchDialog.inst.EntryForceCancel(false));
                    }
                    break;
                }
            case 59:
                {
                    if (LeagueMatchDialog.inst != null)
                    {
                        CommonUtilBase.StartCoroutine(LeagueMatchDialog.inst.EntryForceCancel(true));
                    }
                    break;
                }
            case 60:
                {
                    if (LeagueEntryReadyDialog.inst != null)
                    {
                        CommonUtilBase.StartCoroutine(LeagueEntryReadyDialog.inst.EntryReadyForceCancel());
                    }
                    break;
                }
            case 61:
                {
                    if (LeagueEntryReadyDialog.inst != null)
                    {
                        // The ids are parsed only when the dialog exists, so bad text is ignored
                        // when there is no dialog.
                        int entryId = int.Parse(argS[0]);
                        int entryValue = int.Parse(argS[1]);
                        CommonUtilBase.StartCoroutine(LeagueEntryReadyDialog.inst.GvLeagueEntryStart(entryId, entryValue));
                    }
                    break;
                }
            case 62:
                {
                    if (LeagueMatchDialog.inst != null)
                    {
                        // argS[0] is passed through as text, without parsing.
                        CommonUtilBase.StartCoroutine(LeagueMatchDialog.inst.GvEntryForceCancel(argS[0]));
                    }
                    break;
                }
            case 63:
                {
                    if (LeagueMatchDialog.inst != null)
                    {
                        // This case only sets the flag; nothing here clears it.
                        LeagueMatchDialog.inst.IgnoreLeagueMatchError = true;
                    }
                    break;
                }
            case 64:
                {
                    // The id is stored in switchContext before AddAction, so the cqfo callback can
                    // read the same id that is passed alongside it.
                    NetManager.gnr switchContext = new NetManager.gnr();
                    switchContext.id = int.Parse(argS[0]);
                    SwitchActionFactory.AddAction(new Action<ISwitchAction>(switchContext.cqfo), switchContext.id);
                    break;
                }
            case 65:
                {
                    // Passes the seat from element 0 and an int from element 1 to PlayOpc.
                    VoiceSoundManager.PlayOpc((SeatNo)int.Parse(argS[0]), int.Parse(argS[1]));
                    break;
                }
            case 66:
                {
                    int resultCode = 0;
                    // Unlike most cases, a non-numeric code is ignored instead of throwing. The
                    // connect dialog is then deleted for every parsed code, including codes with
                    // no branch below.
                    if (!int.TryParse(argS[0], out resultCode))
                    {
                        break;
                    }
                    ServerApiResult result = (ServerApiResult)resultCode;
                    CommonUtilBase.DeleteConnectDialog();
                    if (result == ServerApiResult.ACCESS_DENIED)
                    {
                        // Hides the main UI before the OK window opens. The message is formatted
                        // with the main player's guild name.
                        UIManager.MainUIVisible = false;
                        // cpyu, cpyv and cpyw are each created on first need and cached, so
                        // repeated commands reuse the same delegate instance.
                        if (cpyu == null)
                        {
                            cpyu = new Action<bool>(OnOkCallback);
                        }
                        OkWindowExec.Create(cpyu, StringTable.GetStringTable(StringTable.TableData.INGAME_WARNING_GUILD_TITLE), string.Format(StringTable.GetStringTable(StringTable.TableData.INGAME_WARNING_GUILD_MESSAGE), inst.mainPlayer.FieldPlayerCtrl.guildName));
                    }
                    else if (result == ServerApiResult.MAINTENANCE || result == ServerApiResult.MAINTENANCE_START || result == ServerApiResult.MAINTENANCE_FORCED)
                    {
                        // All three maintenance results share the same window and the OnClicLobby
                        // callback.
                        if (cpyv == null)
                        {
                            cpyv = new Action<bool>(OnClicLobby);
                        }
                        OkWindowExec.Create(cpyv, StringTable.GetStringTable(StringTable.TableData.INGAME_WARNING_MENTE11), StringTable.GetStringTable(StringTable.TableData.INGAME_WARNING_MENTE12));
                    }
                    break;
                }
            case 67:
                {
                    int openFlag = 0;
                    // This case can only set isGuildRoomOpen to true. A 0 or unparsable value
                    // leaves the current value untouched.
                    if (int.TryParse(argS[0], out openFlag) && openFlag != 0)
                    {
                        inst.isGuildRoomOpen = true;
                    }
                    break;
                }
            case 70:
                {
                    // Runs only on Android and is ignored on other platforms. The cookie code is
                    // derived from argS[0] and checked with the cached callback cpyw.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        if (cpyw == null)
                        {
                            cpyw = new Action<AuthenticationCookieResponse.AuthenticationCookieInfo>(OnCheckAuthenticationCookie);
                        }
                        CommonApi.IsAuthenticationCookie(cpyw, XignCode.Instance.GetCookieCode(argS[0]));
                    }
                    break;
                }
            case 73:
                {
                    // Convert.ToInt32 returns 0 for a null string rather than throwing.
                    // Non-numeric text still throws FormatException.
                    int portalId = Convert.ToInt32(argS[0]);
                    // While isLoginWorking is set, the id is queued in deletePortalId instead of
                    // being removed. Otherwise the portal is removed immediately.
                    if (isLoginWorking)
                    {
                        deletePortalId.Add(portalId);
                    }
                    else
                    {
                        portalManager.RemoveFromPortalId(portalId);
                    }
                    break;
                }
        }
    }
}
