/*
 * Gathers one-line static helpers on the partial CommonApi class, each forwarding to a single
 * engine, framework or game call. The calls build a server request packet, read or set a renderer,
 * material, camera or transform property, measure text by text elements, or format a string. None
 * of the helpers keeps state or checks its arguments, so null or out-of-range input reaches the
 * wrapped call unchanged. The aliases declared above map onto StringTable, String, Byte and Int32,
 * and signatures mix them freely with the plain type names. The one coroutine, responseInvite,
 * forms a party when the local player has no members, then sends an invite and reports the outcome
 * to the system chat.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using System.Security.Cryptography;

using re8 = StringTable;
using rf0 = System.String;
using rfb = System.Byte;
using r104 = System.Int32;

#pragma warning disable 0109

public partial class CommonApi :CommonUtil {



    internal static bool cktj()
    {
        // Reads GameSystemBase.NotifyEnable on every call and caches nothing, so a change there is
        // seen at once.
        return GameSystemBase.NotifyEnable;
    }


    internal static rf0 cktk(re8.TableData cktk_arg0)
    {
        // Looks up text for a re8.TableData entry through StringTable.GetStringTable and returns
        // the result as is.
        return re8.GetStringTable(cktk_arg0);
    }


    internal static bool cktl(rf0 cktl_arg0)
    {
        // True for both null and a zero-length string, so callers need no separate null test. A
        // string holding only spaces is not empty and returns false.
        return string.IsNullOrEmpty(cktl_arg0);
    }


    internal static UnityEngine.Material[] cktm(UnityEngine.Renderer cktm_arg0)
    {
        // Reading Renderer.materials gives per-renderer material instances, which Unity creates on
        // first access. ckto below reads the shared asset instead and leaves it uninstanced.
        return cktm_arg0.materials;
    }


    internal static UnityEngine.Material cktn(UnityEngine.Material cktn_arg0)
    {
        // Builds a new material that copies the shader and properties of the one passed in. Later
        // edits to the copy do not reach the source.
        return new UnityEngine.Material(cktn_arg0);
    }


    internal static UnityEngine.Material ckto(UnityEngine.Renderer ckto_arg0)
    {
        // Returns the shared material asset without instancing it, so a change made through it
        // shows on every renderer that uses that material.
        return ckto_arg0.sharedMaterial;
    }


    internal static UnityEngine.Shader cktp(UnityEngine.Material cktp_arg0)
    {
        // Gives the shader currently set on the material. Together with cktr, callers can read a
        // shader and later swap it.
        return cktp_arg0.shader;
    }


    internal static rf0 cktq(UnityEngine.Object cktq_arg0)
    {
        // Works for any UnityEngine.Object, such as a material, shader or GameObject, because name
        // is declared on the base class.
        return cktq_arg0.name;
    }


    internal static void cktr(UnityEngine.Material cktr_arg0, UnityEngine.Shader cktr_arg1)
    {
        // Replaces the material's shader. If the material came from ckto, the change reaches every
        // renderer sharing it.
        cktr_arg0.shader = cktr_arg1;
    }


    internal static void ckts(UnityEngine.Renderer ckts_arg0, UnityEngine.Material[] ckts_arg1)
    {
        // The array returned by cktm is a copy, so replacing one of its entries changes nothing on
        // the renderer until the whole array is handed back here.
        ckts_arg0.materials = ckts_arg1;
    }


    internal static LeagueDataInitRequest cktt()
    {
        // Each League helper from here through ckug only constructs a request from its arguments,
        // in the same order, and sends nothing. Sending is left to the caller, for instance
        // through NetManager.ExchangePacket as responseInvite does with its own packets.
        return new LeagueDataInitRequest();
    }


    internal static LeagueStatusGetRequest cktu(r104 cktu_arg0)
    {
        return new LeagueStatusGetRequest(cktu_arg0);
    }


    internal static LeagueEntryRequest cktv(r104 cktv_arg0)
    {
        return new LeagueEntryRequest(cktv_arg0);
    }


    internal static LeagueEntryCancelRequest cktw()
    {
        return new LeagueEntryCancelRequest();
    }


    internal static LeaguePvRankingRequest cktx(r104 cktx_arg0, bool cktx_arg1, r104 cktx_arg2)
    {
        // The int, bool and int are passed by position. Swapping the two ints would still compile
        // and would silently build a different request.
        return new LeaguePvRankingRequest(cktx_arg0, cktx_arg1, cktx_arg2);
    }


    internal static LeagueListEntryRequest ckty()
    {
        return new LeagueListEntryRequest();
    }


    internal static LeagueMatchingInfoRequest cktz()
    {
        return new LeagueMatchingInfoRequest();
    }


    internal static LeagueResultGetRequest ckua(int ckua_arg0)
    {
        // Declared with int rather than r104, but the alias resolves to the same type, so callers
        // see no difference.
        return new LeagueResultGetRequest(ckua_arg0);
    }


    internal static LeagueGvDataInitRequest ckub()
    {
        // The Gv variants that follow mirror the League ones above and take the same kinds of
        // arguments.
        return new LeagueGvDataInitRequest();
    }


    internal static LeagueGvEntryReadyRequest ckuc()
    {
        return new LeagueGvEntryReadyRequest();
    }


    internal static LeagueGvEntryReadyCancelRequest ckud()
    {
        return new LeagueGvEntryReadyCancelRequest();
    }


    internal static LeagueGvEntryReadyInfoRequest ckue()
    {
        return new LeagueGvEntryReadyInfoRequest();
    }


    internal static LeagueGvStatusGetRequest ckuf(r104 ckuf_arg0)
    {
        return new LeagueGvStatusGetRequest(ckuf_arg0);
    }


    internal static LeagueGvRankingRequest ckug(r104 ckug_arg0, bool ckug_arg1)
    {
        // An int and a bool, forwarded by position like the other ranking requests in this class.
        return new LeagueGvRankingRequest(ckug_arg0, ckug_arg1);
    }


    internal static FieldEntranceElement ckuh(FieldEntranceData ckuh_arg0, r104 ckuh_arg1, rfb ckuh_arg2)
    {
        // Unlike its neighbours this builds nothing. It calls find on the FieldEntranceData with
        // an int and a byte key and returns whatever find returns.
        return ckuh_arg0.find(ckuh_arg1, ckuh_arg2);
    }


    internal static ComeBackCheckRequestPacket ckui()
    {
        // Parameterless request builders such as this one return a fresh object on each call, so
        // two calls never share one instance.
        return new ComeBackCheckRequestPacket();
    }


    internal static ExtraLoginBonusRequestPacket ckuj()
    {
        return new ExtraLoginBonusRequestPacket();
    }


    internal static GuildRoomFacilityEntryRequestPacket ckuk(r104 ckuk_arg0, bool ckuk_arg1)
    {
        // The guild room helpers that follow forward ids and flags straight into their packet
        // constructors.
        return new GuildRoomFacilityEntryRequestPacket(ckuk_arg0, ckuk_arg1);
    }


    internal static GuildRoomFacilityRentalRequestPacket ckul(r104 ckul_arg0, r104 ckul_arg1, r104 ckul_arg2, bool ckul_arg3)
    {
        return new GuildRoomFacilityRentalRequestPacket(ckul_arg0, ckul_arg1, ckul_arg2, ckul_arg3);
    }


    internal static GuildRoomFarmPlantSeedPacket ckum(r104 ckum_arg0, r104 ckum_arg1, r104 ckum_arg2, r104 ckum_arg3, long ckum_arg4)
    {
        return new GuildRoomFarmPlantSeedPacket(ckum_arg0, ckum_arg1, ckum_arg2, ckum_arg3, ckum_arg4);
    }


    internal static GuildRoomFarmHarvestRequestPacket ckun(r104 ckun_arg0, r104 ckun_arg1, r104 ckun_arg2)
    {
        return new GuildRoomFarmHarvestRequestPacket(ckun_arg0, ckun_arg1, ckun_arg2);
    }


    internal static GuildRoomFarmHarvestGainRequestPacket ckuo(r104 ckuo_arg0, r104 ckuo_arg1, r104 ckuo_arg2, r104 ckuo_arg3, bool ckuo_arg4, bool ckuo_arg5, r104 ckuo_arg6)
    {
        // Seven positional values: four ints, two bools, then an int. Values of the same type can
        // be swapped without a compile error, so the order has to match the constructor exactly.
        return new GuildRoomFarmHarvestGainRequestPacket(ckuo_arg0, ckuo_arg1, ckuo_arg2, ckuo_arg3, ckuo_arg4, ckuo_arg5, ckuo_arg6);
    }


    internal static GuildRoomFirnitureSelRequestPacket ckup(long ckup_arg0)
    {
        // Takes a long identifier where most neighbours take an int.
        return new GuildRoomFirnitureSelRequestPacket(ckup_arg0);
    }


    internal static AccountDailyCharacterDeleteCountRequestPacket ckuq()
    {
        return new AccountDailyCharacterDeleteCountRequestPacket();
    }


    internal static GuildRoomRentalInfoRequestPacket ckur()
    {
        return new GuildRoomRentalInfoRequestPacket();
    }


    internal static GuildRoomHouseSlotLockRequestPacket ckus(r104 ckus_arg0, bool ckus_arg1)
    {
        return new GuildRoomHouseSlotLockRequestPacket(ckus_arg0, ckus_arg1);
    }


    internal static GuildRoomMaterialInfoRequestPacket ckut()
    {
        return new GuildRoomMaterialInfoRequestPacket();
    }


    internal static GuildRoomHouseCreateRequestPacket ckuu(r104 ckuu_arg0, r104 ckuu_arg1, r104 ckuu_arg2, r104 ckuu_arg3, bool ckuu_arg4)
    {
        return new GuildRoomHouseCreateRequestPacket(ckuu_arg0, ckuu_arg1, ckuu_arg2, ckuu_arg3, ckuu_arg4);
    }


    internal static GuildRoomFacilityEnableRentalRequestPacket ckuv()
    {
        return new GuildRoomFacilityEnableRentalRequestPacket();
    }


    internal static GuildRoomHouseSlotInfoRequestPacket ckuw()
    {
        return new GuildRoomHouseSlotInfoRequestPacket();
    }


    internal static GuildRoomHouseLayoutChangeRequestPacket ckux(long ckux_arg0, r104 ckux_arg1, UnityEngine.Vector3 ckux_arg2, r104 ckux_arg3, long ckux_arg4, r104 ckux_arg5, r104 ckux_arg6, r104 ckux_arg7)
    {
        // Eight positional values, with a Vector3 placed among ints and longs. Because several
        // share a type, the order must follow the packet constructor exactly.
        return new GuildRoomHouseLayoutChangeRequestPacket(ckux_arg0, ckux_arg1, ckux_arg2, ckux_arg3, ckux_arg4, ckux_arg5, ckux_arg6, ckux_arg7);
    }


    internal static GuildRoomHouseGarageGetRequestPacket ckuy()
    {
        return new GuildRoomHouseGarageGetRequestPacket();
    }


    internal static GuildRoomHouseLayoutGetRequestPacket ckuz()
    {
        return new GuildRoomHouseLayoutGetRequestPacket();
    }


    internal static GuildRoomHouseCreateCategoryGetRequestPacket ckva()
    {
        return new GuildRoomHouseCreateCategoryGetRequestPacket();
    }


    internal static GuildRoomRentalSectionOpenRequestPacket ckvb(r104 ckvb_arg0)
    {
        return new GuildRoomRentalSectionOpenRequestPacket(ckvb_arg0);
    }


    internal static GuildRoomHouseLayoutStartRequestPacket ckvc(bool ckvc_arg0)
    {
        return new GuildRoomHouseLayoutStartRequestPacket(ckvc_arg0);
    }


    internal static GuildRoomHouseSlotOpenRequestPacket ckvd(r104 ckvd_arg0)
    {
        return new GuildRoomHouseSlotOpenRequestPacket(ckvd_arg0);
    }


    internal static GuildRoomFarmTimeItemRequestPacket ckve(r104 ckve_arg0, r104 ckve_arg1, r104 ckve_arg2, long ckve_arg3)
    {
        // Mixes three ints with a trailing long; ckvf below pairs a single int with a long in the
        // same way.
        return new GuildRoomFarmTimeItemRequestPacket(ckve_arg0, ckve_arg1, ckve_arg2, ckve_arg3);
    }


    internal static GuildRoomHouseTimeItemRequestPacket ckvf(r104 ckvf_arg0, long ckvf_arg1)
    {
        return new GuildRoomHouseTimeItemRequestPacket(ckvf_arg0, ckvf_arg1);
    }


    internal static GuildRoomFarmSingleGetRequestPacket ckvg(r104 ckvg_arg0, r104 ckvg_arg1, r104 ckvg_arg2)
    {
        return new GuildRoomFarmSingleGetRequestPacket(ckvg_arg0, ckvg_arg1, ckvg_arg2);
    }


    internal static GuildRoomHouseLevelGetRequestPacket ckvh()
    {
        return new GuildRoomHouseLevelGetRequestPacket();
    }


    internal static GuildRoomFarmHarvestClearRequestPacket ckvi(r104 ckvi_arg0, r104 ckvi_arg1, r104 ckvi_arg2)
    {
        return new GuildRoomFarmHarvestClearRequestPacket(ckvi_arg0, ckvi_arg1, ckvi_arg2);
    }


    internal static Event201509GetScoreRequest ckvj()
    {
        // The event requests take no arguments apart from ckvl's single int.
        return new Event201509GetScoreRequest();
    }


    internal static Event201509GetResultRequest ckvk()
    {
        return new Event201509GetResultRequest();
    }


    internal static Event201509GetRewardIconRequest ckvl(r104 ckvl_arg0)
    {
        return new Event201509GetRewardIconRequest(ckvl_arg0);
    }

    internal static PushNotificationSetupRequestPacket ckvm(rf0 ckvm_arg0, short ckvm_arg1)
    {
        // Forwards a string and a short. The short is passed as is with no widening or range
        // check.
        return new PushNotificationSetupRequestPacket(ckvm_arg0, ckvm_arg1);
    }

    internal static PushNotificationMessageRequestPacket ckvn(rf0 ckvn_arg0, r104[] ckvn_arg1, rf0 ckvn_arg2)
    {
        // Passes the int array reference straight into the packet without inspecting its length.
        return new PushNotificationMessageRequestPacket(ckvn_arg0, ckvn_arg1, ckvn_arg2);
    }

    internal static PushNotificationGuildMessageRequestPacket ckvo(rf0 ckvo_arg0, r104 ckvo_arg1, rf0 ckvo_arg2)
    {
        return new PushNotificationGuildMessageRequestPacket(ckvo_arg0, ckvo_arg1, ckvo_arg2);
    }

    internal static PushNotificationModeRequestPacket ckvp(short ckvp_arg0)
    {
        return new PushNotificationModeRequestPacket(ckvp_arg0);
    }
    //My Room用RequestPacket
    internal static MyRoomGetBaseInfoRequestPacket ckvq(r104 ckvq_arg0)
    {
        return new MyRoomGetBaseInfoRequestPacket(ckvq_arg0);
    }
    /// <summary>
    /// Like the other My Room builders, this only constructs the request object; the int argument
    /// goes through untouched.
    /// </summary>
    internal static MyRoomOpenRoomRequestPacket ckvr(r104 ckvr_arg0)
    {
        return new MyRoomOpenRoomRequestPacket(ckvr_arg0);
    }
    internal static MyRoomGetSelectableTypeRequestPacket ckvs()
    {
        return new MyRoomGetSelectableTypeRequestPacket();
    }
    internal static MyRoomChangeTypeRequestPacket ckvt(r104 ckvt_arg0)
    {
        return new MyRoomChangeTypeRequestPacket(ckvt_arg0);
    }
    internal static MyRoomGetLayoutInfoRequestPacket ckvu(r104 ckvu_arg0)
    {
        return new MyRoomGetLayoutInfoRequestPacket(ckvu_arg0);
    }
    internal static MyRoomChangeLayoutRequestPacket ckvv(r104 ckvv_arg0, MyRoomLayoutInfo ckvv_arg1)
    {
        // Hands the MyRoomLayoutInfo object itself to the constructor alongside the int.
        return new MyRoomChangeLayoutRequestPacket(ckvv_arg0, ckvv_arg1);
    }
    internal static MyRoomFinishLayoutChangeRequestPacket ckvw()
    {
        return new MyRoomFinishLayoutChangeRequestPacket();
    }
    internal static MyRoomGetHouseGarageRequestPacket ckvx()
    {
        return new MyRoomGetHouseGarageRequestPacket();
    }
    internal static MyRoomPurchaseFurniureRequestPacket ckvy(r104 ckvy_arg0, r104 ckvy_arg1)
    {
        return new MyRoomPurchaseFurniureRequestPacket(ckvy_arg0, ckvy_arg1);
    }
    internal static MyRoomSellFurniureRequestPacket ckvz(long ckvz_arg0)
    {
        return new MyRoomSellFurniureRequestPacket(ckvz_arg0);
    }
    internal static MyRoomChangeOpenStatusRequestPacket ckwa(bool ckwa_arg0)
    {
        return new MyRoomChangeOpenStatusRequestPacket(ckwa_arg0);
    }
    internal static MyRoomCheckEnterRequestPacket ckwb(r104 ckwb_arg0)
    {
        return new MyRoomCheckEnterRequestPacket(ckwb_arg0);
    }
    internal static MyRoomGetFriendRequestPacket ckwc()
    {
        return new MyRoomGetFriendRequestPacket();
    }
    internal static MyRoomGetEnableRoomsRequestPacket ckwd()
    {
        return new MyRoomGetEnableRoomsRequestPacket();
    }
    internal static MyRoomAddFriendRequestPacket ckwe(r104 ckwe_arg0)
    {
        return new MyRoomAddFriendRequestPacket(ckwe_arg0);
    }
    internal static MyRoomRemoveFriendRequestPacket ckwf(r104 ckwf_arg0)
    {
        return new MyRoomRemoveFriendRequestPacket(ckwf_arg0);
    }
    internal static MyRoomAddFriendsRequestPacket ckwg(r104[] ckwg_arg0)
    {
        // The plural forms take an int array, while ckwe and ckwf above take a single int.
        return new MyRoomAddFriendsRequestPacket(ckwg_arg0);
    }
    internal static MyRoomRemoveFriendsRequestPacket ckwh(r104[] ckwh_arg0)
    {
        return new MyRoomRemoveFriendsRequestPacket(ckwh_arg0);
    }
    internal static MyRoomRegistCapacityRequestPacket ckwi(r104 ckwi_arg0)
    {
        return new MyRoomRegistCapacityRequestPacket(ckwi_arg0);
    }
    internal static MyRoomGetCreateInfoRequestPacket ckwj()
    {
        return new MyRoomGetCreateInfoRequestPacket();
    }
    internal static MyRoomGetDeliveryInfoRequestPacket ckwk()
    {
        return new MyRoomGetDeliveryInfoRequestPacket();
    }
    internal static MyRoomDeliveryItemRequestPacket ckwl(r104 ckwl_arg0, MyRoomDeliveryItemInfo[] ckwl_arg1)
    {
        // Passes an int with a MyRoomDeliveryItemInfo array, both unchanged.
        return new MyRoomDeliveryItemRequestPacket(ckwl_arg0, ckwl_arg1);
    }
    internal static MyRoomStartCreateRequestPacket ckwm(r104 ckwm_arg0, r104 ckwm_arg1)
    {
        return new MyRoomStartCreateRequestPacket(ckwm_arg0, ckwm_arg1);
    }
    internal static MyRoomReceiveCreateItemRequestpacket ckwn(r104 ckwn_arg0)
    {
        return new MyRoomReceiveCreateItemRequestpacket(ckwn_arg0);
    }
    internal static ReinCarnationExecRequestPacket ckwo(short ckwo_arg0)
    {
        // Takes a short, unlike most request builders here, which take an int.
        return new ReinCarnationExecRequestPacket(ckwo_arg0);
    }

    internal static ReinCarnationHistoryRequestPacket ckwp()
    {
        return new ReinCarnationHistoryRequestPacket();
    }
    
    internal static ReinCarnationChangeBonusSkillRequestPacket ckwq(long ckwq_arg0,r104 ckwq_arg1, r104 ckwq_arg2)
    {
        // A long followed by two ints, forwarded by position.
        return new ReinCarnationChangeBonusSkillRequestPacket(ckwq_arg0, ckwq_arg1, ckwq_arg2);
    }

    internal static ReinCarnationLearningBonusSkillRequestPacket ckwr()
    {
        return new ReinCarnationLearningBonusSkillRequestPacket();
    }
    
    internal static ReinCarnationChangeCheckBonusSkillRequestPacket ckws()
    {
        return new ReinCarnationChangeCheckBonusSkillRequestPacket();
    }

    internal static WvWGetRankInfoRequestPacket ckwt()
    {
        // The WvW builders wrap either nothing or a single int.
        return new WvWGetRankInfoRequestPacket();
    }
    internal static WvWRegisterRankRequestPacket ckwu(r104 ckwu_arg0)
    {
        return new WvWRegisterRankRequestPacket(ckwu_arg0);
    }
    internal static WvWMoveRequestPacket ckwv(r104 ckwv_arg0)
    {
        return new WvWMoveRequestPacket(ckwv_arg0);
    }
    //アイテム交換
    internal static ItemExchangeExecRequestPacket ckww(r104 ckww_arg0)
    {
        // Forwards one int to the exchange request.
        return new ItemExchangeExecRequestPacket(ckww_arg0);
    }

    internal static ElementCaseInRequest ckwx(long ckwx_arg0, r104 ckwx_arg1,InventoryType ckwx_arg2)
    {
        // ckwx and ckwy share the signature long, int, InventoryType. Calling the wrong one
        // compiles but builds the opposite request.
        return new ElementCaseInRequest(ckwx_arg0, ckwx_arg1,ckwx_arg2);
    }
    internal static ElementCaseOutRequest ckwy(long ckwy_arg0, r104 ckwy_arg1,InventoryType ckwy_arg2)
    {
        return new ElementCaseOutRequest(ckwy_arg0, ckwy_arg1,ckwy_arg2);
    }
    internal static ElementCaseListRequest ckwz()
    {
        return new ElementCaseListRequest();
    }
    internal static ElementCaseGetAddStatusRequest ckxa()
    {
        return new ElementCaseGetAddStatusRequest();
    }


    //リサイクルここから
    internal static Recycle.RecycleGetInfoRequestPacket ckxb()
    {
        // Builds the Recycle info request, which is nested inside the Recycle type.
        return new Recycle.RecycleGetInfoRequestPacket();
    }
    internal static Recycle.RecycleExchageItemForPointRequestPacket ckxc(Recycle.ExchangeItemInfo[] ckxc_arg0)
    {
        return new Recycle.RecycleExchageItemForPointRequestPacket(ckxc_arg0);
    }
    /// <summary>
    /// Takes an int and a byte. A byte argument only accepts values from 0 to 255, so larger
    /// numbers must be converted explicitly by the caller.
    /// </summary>
    internal static Recycle.RecycleExchagePointForItemRequestPacket ckxd(r104 ckxd_arg0, rfb ckxd_arg1)
    {
        return new Recycle.RecycleExchagePointForItemRequestPacket(ckxd_arg0, ckxd_arg1);
    }
    //リサイクルここまで

    internal static BankDepositRequest ckxe(r104 ckxe_arg0)
    {
        // Deposit and withdraw both take one int and differ only in the request type built.
        return new BankDepositRequest(ckxe_arg0);
    }

    internal static BankWithdrawRequest ckxf(r104 ckxf_arg0)
    {
        return new BankWithdrawRequest(ckxf_arg0);
    }
    

    internal static BankStatusRequest ckxg()
    {
        return new BankStatusRequest();
    }

    /// <summary>
    /// Parameterless builder for the party bonus request.
    /// </summary>
    internal static PartyGetBonusInfoRequest ckxh()
    {
        return new PartyGetBonusInfoRequest();
    }
    
    internal static ReliefSetingsRequestPacket ckxi(long ckxi_arg0, bool ckxi_arg1)
    {
        // A long and a bool, forwarded by position.
        return new ReliefSetingsRequestPacket(ckxi_arg0, ckxi_arg1);
    }
    internal static ReliefListRequestPacket ckxj()
    {
        return new ReliefListRequestPacket();
    }

    internal static global::System.Globalization.StringInfo ckxk(global::System.String ckxk_arg0)
    {
        // Wraps the string so it can be measured and cut by text elements, meaning user-perceived
        // characters, rather than by char.
        return new global::System.Globalization.StringInfo(ckxk_arg0);
    }
    internal static global::System.Int32 ckxl(global::System.Globalization.StringInfo ckxl_arg0)
    {
        // Counts text elements, not chars. A letter followed by a combining accent is two chars
        // but one element, so this returns 1 where String.Length returns 2.
        return ckxl_arg0.LengthInTextElements;
    }
    internal static global::System.String ckxm(global::System.Globalization.StringInfo ckxm_arg0, global::System.Int32 ckxm_arg1, global::System.Int32 ckxm_arg2)
    {
        // Takes ckxm_arg2 elements starting at element ckxm_arg1. On a five-element string, start
        // 3 with length 2 works, but length 3 throws ArgumentOutOfRangeException, so the pair has
        // to stay within ckxl's count.
        return ckxm_arg0.SubstringByTextElements(ckxm_arg1, ckxm_arg2);
    }


    internal static UnityEngine.Camera ckxn()
    {
        // Returns the first enabled camera tagged MainCamera, or null when none exists. A null
        // passed on to ckxp fails there.
        return UnityEngine.Camera.main;
    }


    internal static UnityEngine.GameObject ckxo(UnityEngine.Component ckxo_arg0)
    {
        // Gives the GameObject the component is attached to.
        return ckxo_arg0.gameObject;
    }


    internal static void ckxp(UnityEngine.Camera ckxp_arg0, bool ckxp_arg1)
    {
        // Sets the camera's HDR flag directly. Whether HDR takes effect still depends on the
        // render setup.
        ckxp_arg0.hdr = ckxp_arg1;
    }


    internal static void ckxq(UnityEngine.Object ckxq_arg0)
    {
        // Unity defers the actual destruction until after the current Update loop, so the object
        // stays usable for the rest of this frame.
        UnityEngine.Object.Destroy(ckxq_arg0);
    }

    internal static DefenseDataInitRequest ckxr()
    {
        // The Defense builders take no arguments, or an int with an optional bool and int.
        return new DefenseDataInitRequest();
    }

    internal static DefenseStatusGetRequest ckxs()
    {
        return new DefenseStatusGetRequest();
    }

    internal static DefenseResultRequestPacket ckxt()
    {
        return new DefenseResultRequestPacket();
    }

    internal static DefenseRankingRequestPacket ckxu(r104 ckxu_arg0, bool ckxu_arg1)
    {
        return new DefenseRankingRequestPacket(ckxu_arg0, ckxu_arg1);
    }

    internal static DefenseRankingDetailRequestPacket ckxv(r104 ckxv_arg0, bool ckxv_arg1, r104 ckxv_arg2)
    {
        // The int, bool and int are in the same order as the League ranking builder above.
        return new DefenseRankingDetailRequestPacket(ckxv_arg0, ckxv_arg1, ckxv_arg2);
    }

    internal static DefenseStaminaRecoverItemUseRequestPacket ckxw(r104 ckxw_arg0)
    {
        return new DefenseStaminaRecoverItemUseRequestPacket(ckxw_arg0);
    }
    internal static TosAgreeRequestPacket ckxx()
    {
        // Parameterless request builders for the terms agreement and for tutorial status.
        return new TosAgreeRequestPacket();
    }

    internal static GetCompletedTutorialRequestPacket ckxy()
    {
        return new GetCompletedTutorialRequestPacket();
    }

    internal static GetCampaignListRequestPacket ckxz(r104 ckxz_arg0)
    {
        // The campaign list and apply requests each wrap a single int.
        return new GetCampaignListRequestPacket(ckxz_arg0);
    }

    internal static ApplyCampaignRequestPacket ckya(r104 ckya_arg0)
    {
        return new ApplyCampaignRequestPacket(ckya_arg0);
    }

    internal static GetVirtualCurrencyListRequestPacket ckyb(r104 ckyb_arg0)
    {
        return new GetVirtualCurrencyListRequestPacket(ckyb_arg0);
    }

    internal static ApplyVirtualCurrencyRequestPacket ckyc(r104 ckyc_arg0, long ckyc_arg1, r104 ckyc_arg2)
    {
        // An int, a long and an int, passed in that order.
        return new ApplyVirtualCurrencyRequestPacket(ckyc_arg0, ckyc_arg1, ckyc_arg2);
    }

    internal static AddressVirtualCurrencyRequestPacket ckyd(string ckyd_arg0)
    {
        // Forwards the string unchanged; nothing here checks whether it is empty.
        return new AddressVirtualCurrencyRequestPacket(ckyd_arg0);
    }

    internal static RegisteredAddressVirtualCurrencyRequestPacket ckye()
    {
        return new RegisteredAddressVirtualCurrencyRequestPacket();
    }
    internal static EquipSetSaveRequest ckyf(r104 ckyf_arg0, long[] ckyf_arg1, long[] ckyf_arg2)
    {
        // Takes an int and two long arrays and passes the array references on as given.
        return new EquipSetSaveRequest(ckyf_arg0, ckyf_arg1, ckyf_arg2);
    }

    internal static EquipSetLoadRequest ckyg(r104 ckyg_arg0)
    {
        return new EquipSetLoadRequest(ckyg_arg0);
    }

    internal static EquipSetEquipRequest ckyh(r104 ckyh_arg0)
    {
        // ckyh and ckyi build the same EquipSetEquipRequest type through two constructor
        // overloads: one with an int only, and one with an int plus two bools.
        return new EquipSetEquipRequest(ckyh_arg0);
    }
    internal static EquipSetEquipRequest ckyi(r104 ckyi_arg0, bool ckyi_arg1, bool ckyi_arg2)
    {
        return new EquipSetEquipRequest(ckyi_arg0, ckyi_arg1, ckyi_arg2);
    }

    internal static TotalPointRankingEventDataInitRequest ckyj()
    {
        // The total-point ranking builders take no arguments or one or two ints.
        return new TotalPointRankingEventDataInitRequest();
    }

    internal static TotalPointRankingEventStatusGetRequest ckyk()
    {
        return new TotalPointRankingEventStatusGetRequest();
    }

    internal static TotalPointRankingEventResultRequestPacket ckyl()
    {
        return new TotalPointRankingEventResultRequestPacket();
    }

    internal static TotalPointRankingEventRankingRequestPacket ckym(r104 ckym_arg0, r104 ckym_arg1)
    {
        return new TotalPointRankingEventRankingRequestPacket(ckym_arg0, ckym_arg1);
    }

    internal static TotalPointRankingEventMyRankingDataRequestPacket ckyn(r104 ckyn_arg0)
    {
        return new TotalPointRankingEventMyRankingDataRequestPacket(ckyn_arg0);
    }

    internal static TweetBuffWordingRequestPacket ckyo()
    {
        // Parameterless builder for the wording request.
        return new TweetBuffWordingRequestPacket();
    }
    //ギルド対抗戦 SC（スコア表示）
    internal static AsfGuildBattleGetScoreRequest ckyp()
    {
        // Builds the score request for the guild battle, matching the comment above.
        return new AsfGuildBattleGetScoreRequest();
    }
    //ギルド対抗戦 RS（リザルト表示）
    internal static AsfGuildBattleGetResultRequest ckyq()
    {
        // Builds the result request for the guild battle.
        return new AsfGuildBattleGetResultRequest();
    }
    internal static TimeLimitResourceListRequestPacket ckyr(r104 ckyr_arg0)
    {
        // Forwards one int to the resource list request.
        return new TimeLimitResourceListRequestPacket(ckyr_arg0);
    }
    internal static void ckys( Array ckys_arg0 , System.RuntimeFieldHandle ckys_arg1 )
    {
        // Copies the static data blob identified by the field handle into the array. If the
        // array's element type or length does not fit the blob, the runtime throws.
        System.Runtime.CompilerServices.RuntimeHelpers.InitializeArray( ckys_arg0, ckys_arg1 );
    }

    internal static Vector3 ckyt( Transform ckyt_arg0 )
    {
        // Returns the world-space position, not localPosition.
        return ckyt_arg0.position;
    }
    internal static string ckyu(String ckyu_arg0, object ckyu_arg1) {
        // Single-argument Format, so only {0} may appear in the format string; a {1} throws
        // FormatException. A null argument formats as empty text.
        return String.Format(ckyu_arg0, ckyu_arg1);
    }

    // パーティ招待依頼
    static public IEnumerator responseInvite( int tgt_id , string messgae , string tgt_name )
    {
        // Both managers are found by searching the scene each time the coroutine starts; neither
        // is kept between runs.
        var _NetManager = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
        var _PartyManager = CommonUtilBase.FindUnityComponent<PartyManager>();
        // res_code carries each server result out of the response callbacks. It starts at 0, so if
        // the first callback never runs, the check below sees 0 and stops.
        int res_code = 0;

        // An empty member list means there is no party yet, so one is formed first. With members
        // present this step is skipped and res_code stays 0 going into the invite.
        if( _PartyManager.memberInfoS.Length == 0 )
        {
            // Yielding the exchange suspends this coroutine until it finishes. The lambda stores
            // the result code in the captured local so it can be read after the yield.
            yield return _NetManager.ExchangePacket<PartyOrganizeResponse>( res =>
                {
                    res_code = res.result;
                }, new PartyOrganizeRequest() );

            // Any result other than 16 prints the code to the system chat, and yield break ends
            // the coroutine, so no invite is sent without a party.
            if( res_code != 16 )
            {
                Chat.AddMessage( ChatType.SYSTEM, "パーティを結成できませんでした:ErrorCode={0}", res_code );
                yield break;
            }
        }

        // Runs on both paths, after forming a new party or with an existing one, before the invite
        // goes out.
        _PartyManager.notifyPartyInfoUpdate();

        // The invite carries the target id and the message text. tgt_name is used only in the chat
        // output below.
        yield return _NetManager.ExchangePacket<PartyInviteAskRespons>( res =>
            {
                // A NgGiftReceiverDuplicate result with userResult false is folded into 0, which
                // the branch below reports as the target already being a member. Every other
                // result is cast from its enum to int.
                if( res.result == ServerApiResult.NgGiftReceiverDuplicate && !res.userResult )
                {
                    res_code = 0;
                }
                else
                {
                    res_code = (r104)res.result;
                }
            }, new PartyInviteAskRequest( tgt_id, messgae ) );

        // Three outcomes: 16 prints the sent notice with the target's name, any other nonzero
        // value prints a retry notice with the code, and 0 prints the already-member notice. A
        // duplicate result with userResult true is not folded, so it reaches the retry branch with
        // its own numeric code.
        if( res_code == 16 )
        {
            // The name is quoted and followed by a carriage return inside the message text.
            Chat.AddMessage( ChatType.SYSTEM, "\"{0}\"\rに送りました", tgt_name );
        }
        else if( res_code != 0 )
        {
            // Reached for every nonzero code other than 16, including any enum value whose cast
            // gives such a number.
            Chat.AddMessage( ChatType.SYSTEM, "ストーンを消費しすぎた場合等は時間をおいてお試しください:ErrorCode={0}", res_code );
        }
        else
        {
            // Reached when res_code is 0, either from the folded duplicate case or from a result
            // whose enum value is itself 0.
            Chat.AddMessage( ChatType.SYSTEM, "\"{0}\"\rは既に参加しています", tgt_name );
        }
    }

}
