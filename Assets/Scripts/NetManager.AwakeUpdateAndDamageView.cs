/*
 * Sets up the network manager and runs its per-frame work, and decides how players and damage
 * numbers are shown on the field. Awake registers the singleton, prepares packet metadata, a
 * camera culling mask, timers and player and account references. Update then handles lost
 * connections, receives packets and sends pings while a socket is connected, and prunes expired
 * retry lists. The remaining helpers choose which field player to drop for display priority,
 * encode resource names as hex, and decide whether, as what type and at what scale a damage number
 * goes to DamageView.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using static GameConstants;

public partial class NetManager : MonoBehaviour
{
    private void Awake()
    {
        NetManager.inst = this;
        this.InitializePacketMetaData();
        // The mask has every layer bit set except the five UI, work, preview and overlay layers.
        this.cameraCullingMask = ~((1 << LayerConst.UI) | (1 << LayerConst.WORK) |
            (1 << LayerConst.PREVIEW) | (1 << LayerConst.FULLSCREEN_UI) | (1 << LayerConst.OVERLAY_UI));

        // Both timers start at the current time, so the first ping and the first removal interval
        // are measured from Awake.
        this.pingSentLastTime = Time.time;
        this.lastOpcRemoveTime = Time.time;

        this.playerGameObject = GameObject.Find("Player");
        if (this.playerGameObject != null)
        {
            this.playerCtrl = this.playerGameObject.GetComponent<PlayerController>();
        }

        this.accinfo = AccountInfo.Instance;
        // AccountInfo.inst is pointed at the same instance this manager keeps.
        AccountInfo.inst = this.accinfo;

        this.channelNo = 0;
        this.banLv = 0;
    }

    private void Update()
    {
        // Loss of connection in the field takes precedence; the login-working loss is handled only
        // when the field flag is not set.
        if (this.isLostConnectionInField)
        {
            this.StartReloginWithConfirmation();
        }
        else if (this.isLostConnectionInLoginWorking)
        {
            this.StartConnectionLost();
        }
        if (this.socketWapper != null && this.socketWapper.IsConnected)
        {
            this.ExecuteReceivePacket();
        }
        // The connection is checked again, so a ping is sent only if the socket is still connected
        // after receiving.
        if (this.socketWapper != null && this.socketWapper.IsConnected)
        {
            this.SendPing();
        }
        this.UpdateProgress();
        // Entries whose wait time has finished are removed every frame.
        this.charaInfoRequestList.RemoveAll((NetManager.CharaInfoRequest item) => item.isFinishWaitTime);
        this.opcInfoReqRetryWaitList.RemoveAll((NetManager.ChrInfoRetryWait item) => item.isFinishWaitTime);
        this.mobInfoReqRetryWaitList.RemoveAll((NetManager.ChrInfoRetryWait item) => item.isFinishWaitTime);
        this.CheckStartAsyncProcess();
    }

    /// <summary>
    /// Returns the existing controller with the highest priority value that exceeds the candidate's
    /// own. Example: candidate 5, existing 3, 7 and 9 gives the 9 controller and true. With
    /// isForcePrefer the baseline is -1, so the highest non-negative entry is chosen and the result
    /// is true even if none is.
    /// </summary>
    private bool CheckAddFieldPlayer(IEnumerable<FieldPlayerController> fieldPlayerCtrls, SeatNo seatId, Vector3 position, bool isForcePrefer, out FieldPlayerController removeController)
    {
        removeController = null;
        float highestPriority = (!isForcePrefer) ? this.CalcDisplayPriority(seatId, position, null, false) : -1f;
        if (fieldPlayerCtrls != null)
        {
            using (IEnumerator<FieldPlayerController> enumerator = fieldPlayerCtrls.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    FieldPlayerController fieldPlayerCtrl = enumerator.Current;
                    float priority = this.CalcDisplayPriority(fieldPlayerCtrl.seatId, fieldPlayerCtrl.fieldPlayer.lastDrawnPos, fieldPlayerCtrl, fieldPlayerCtrl.IgnoreRangeDisp);
                    if (priority > highestPriority)
                    {
                        highestPriority = priority;
                        removeController = fieldPlayerCtrl;
                    }
                }
            }
        }
        // The UnityEngine.Object bool conversion is false for a null or destroyed controller.
        return removeController || isForcePrefer;
    }

    /// <summary>
    /// Same search, but only controllers whose player is on allyTeamType compete. The collection
    /// must be non-null here.
    /// </summary>
    private bool CheckAddFieldPlayer(IEnumerable<FieldPlayerController> fieldPlayerCtrls, SeatNo seatId, Vector3 position, bool isForcePrefer, GameConstants.TeamType allyTeamType, out FieldPlayerController removeController)
    {
        removeController = null;
        float highestPriority = (!isForcePrefer) ? this.CalcDisplayPriority(seatId, position, null, false) : -1f;
        using (IEnumerator<FieldPlayerController> enumerator = fieldPlayerCtrls.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                FieldPlayerController fieldPlayerCtrl = enumerator.Current;
                if (fieldPlayerCtrl.fieldPlayer.teamType == allyTeamType)
                {
                    float priority = this.CalcDisplayPriority(fieldPlayerCtrl.seatId, fieldPlayerCtrl.fieldPlayer.lastDrawnPos, fieldPlayerCtrl, fieldPlayerCtrl.IgnoreRangeDisp);
                    if (priority > highestPriority)
                    {
                        highestPriority = priority;
                        removeController = fieldPlayerCtrl;
                    }
                }
            }
        }
        return removeController || isForcePrefer;
    }

    /// <summary>
    /// Each UTF-8 byte becomes two hex digits, low nibble first, with "_" after every second byte
    /// except the last. Example: "ABC" is 0x41 0x42 0x43, which gives "1424_34".
    /// </summary>
    public static string EncodeResourceName(string name)
    {
        string encoded = string.Empty;
        byte[] bytes = Encoding.UTF8.GetBytes(name);
        for (int i = 0; i < bytes.Length; i++)
        {
            int byteValue = (int)bytes[i];
            encoded += (byteValue & 15).ToString("X");
            encoded += (byteValue >> 4).ToString("X");
            if (i % 2 == 1 && i != bytes.Length - 1)
            {
                encoded += "_";
            }
        }
        return encoded;
    }

    private bool CheckOtherPlayerShowDamege(FieldPlayer fieldPlayer)
    {
        FieldElement fieldElement = GlobalResources.GLOBAL_RESOURCES.fieldData.GetFieldElement(this.channelFieldNo);
        if (fieldElement == null)
        {
            return false;
        }
        // In tower attack or a boss hunt field, teammates and non-players are always shown; other
        // players follow the damage display setting.
        if (TowerAttackController.m_inst != null || ServerInfo.currentServerInfo.IsPlayingContents(Contents.CONTENTS_TYPE.CONTENTS_TYPE_BOSSHUNT_FIELD))
        {
            if (fieldPlayer.teamType == PlayerController.inst.fieldPlayer.teamType)
            {
                return true;
            }
            if (fieldPlayer.playerType != PlayerType.Player)
            {
                return true;
            }
            return SceneManager.inst.IsDispPvAtkDamage;
        }
        if (fieldPlayer.playerType != PlayerType.Player)
        {
            return true;
        }
        // In a peace field every player's damage is shown.
        if (fieldElement.field_rule == FieldVsRule.Peace)
        {
            return true;
        }
        if (fieldPlayer.teamType == PlayerController.inst.fieldPlayer.teamType)
        {
            return true;
        }
        // During an active PvP match, an enabled setting shows the damage. Otherwise only a
        // Pvp-rule field can still show it, and any other rule returns false.
        if ((PvController.m_inst != null && PvController.m_inst.IsGameFighting()) ||
            (OfficialPvController.m_inst != null && OfficialPvController.m_inst.IsGamePlaying()))
        {
            if (SceneManager.inst.IsDispPvAtkDamage)
            {
                return true;
            }
        }
        if (fieldElement.field_rule == FieldVsRule.Pvp)
        {
            return SceneManager.inst.IsDispPvAtkDamage;
        }
        return false;
    }

    private DamageView.DamageType GetDamageType(int damageValue, bool isSelf)
    {
        // A negative value is a heal. Zero or more is own damage when isSelf, else enemy damage.
        DamageView.DamageType result = DamageView.DamageType.EnemyDamage;
        if (damageValue >= 0)
        {
            if (isSelf)
            {
                result = DamageView.DamageType.OwnDamage;
            }
        }
        else
        {
            result = DamageView.DamageType.Heal;
        }
        return result;
    }

    private float GetShowDamageScale(DamageView.DamageType damageType, byte attackElementNo, byte defenceElementNo, bool isSelf)
    {
        float scale = 1f;
        // Only damage to others is scaled. Both element numbers index the element table and must
        // be in range.
        if (!isSelf && damageType != DamageView.DamageType.Heal)
        {
            float multiplier = GlobalResources.GLOBAL_RESOURCES.elementData.elementdamages[(int)attackElementNo].multipliers[(int)defenceElementNo];
            // Multipliers within 0.999 to 1.001 count as neutral and keep a scale of 1.
            if (multiplier < 0.999f)
            {
                scale = NetManager.showIneffectiveDamageScale;
            }
            else if (multiplier > 1.001f)
            {
                scale = NetManager.showEffectiveDamageScale;
            }
        }
        return scale;
    }

    public void ShowDamage(DamageView.DamageType type, int damage, Vector3 position, Color color, float scale, HitSkillResponsePacket response)
    {
        // Does nothing until a DamageView exists. The critical flag and both seat numbers come
        // from the hit response.
        if (DamageView.inst == null)
        {
            return;
        }
        DamageView.inst.AddHitDamage(damage, position, type, response.criticaled, color, scale, response.inHitSeatNumber, response.res_owner_seat_no);
    }
}
