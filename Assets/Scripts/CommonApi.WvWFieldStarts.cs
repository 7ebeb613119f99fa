/*
 * Wraps WvW field requests. Each method builds one request packet, sends it through
 * NetManager.inst.ExchangePacket with the matching response type, and returns the Coroutine so
 * callers can yield until the reply arrives. The callback hands dst either selected response
 * fields or the response object itself, and dst is skipped when null. The Lv1, Lv2 and Lv3
 * variants differ only in the level constant they put in the packet.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;


public partial class CommonApi : CommonUtil {

    /// <summary>
    /// dst gets only the force_info array; the result code is not checked here, so callers get
    /// whatever array the response holds.
    /// </summary>
    public static Coroutine WvWGetforceInfo(Action<WvWForceInfo[]> dst, int force_no) {
        RequestPacket req = new WvWGetforceInfoRequest(force_no);
        return NetManager.inst.ExchangePacket<WvWGetforceInfoResponse>((x) =>
        {
            if (dst != null) dst(x.force_info);
        }, req);
    }
    public static Coroutine WvWGetAreaInfo(Action<WvWAreaInfo[]> dst) {
        RequestPacket req = new WvWGetAreaInfoRequest();
        return NetManager.inst.ExchangePacket<WvWGetAreaInfoResponse>((x) =>
        {
            if (dst != null) dst(x.area_info);
        }, req);
    }
    /// <summary>
    /// Field info and object info come back from one request and are passed to dst together.
    /// </summary>
    public static Coroutine WvWGetFieldInfo(Action<WvWFieldInfo[], WvWFieldOBj[]> dst) {
        RequestPacket req = new WvWGetFieldInfoRequest();
        return NetManager.inst.ExchangePacket<WvWGetFieldInfoResponse>((x) =>
        {
            if (dst != null) dst(x.field_info, x.object_info);
        }, req);
    }
	/// <summary>
	/// use_crystal is forwarded unchanged; the response object itself is passed to dst.
	/// </summary>
	public static Coroutine WvWObjectHealStart(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int use_crystal) {
		RequestPacket req = new WvWObjectHealRequestPacket (wvw_ctrl_object_id, use_crystal);
		return NetManager.inst.ExchangePacket<WvWObjectHealResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWObjectAddMhpStart(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		// Uses the status packet with its flag set to false; the DefMdef methods below use the
		// Status2 packet with true.
		RequestPacket req = new WvWObjectAddStatusRequestPacket (wvw_ctrl_object_id, add_crystal, false);
		return NetManager.inst.ExchangePacket<WvWObjectAddStatusResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWPassFieldStart(Action<ServerApiResult> dst) {
		RequestPacket req = new WvWPassFieldRequestPacket ();
		return NetManager.inst.ExchangePacket<WvWPassFieldResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWTransportFieldStart(Action<ServerApiResult> dst, int trans_field_no) {
		RequestPacket req = new WvWTransportFieldRequestPacket (trans_field_no);
		return NetManager.inst.ExchangePacket<WvWTransportFieldResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWChargeStart(Action<WvWChargeResponsePacket> dst, int wvw_ctrl_object_id) {
		RequestPacket req = new WvWChargeRequestPacket (wvw_ctrl_object_id);
		return NetManager.inst.ExchangePacket<WvWChargeResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	/// <summary>
	/// Level 1 summon; Lv2 and Lv3 send the same packet with 2 and 3.
	/// </summary>
	public static Coroutine WvWSpecialSummonLv1Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		RequestPacket req = new WvWSpecialSummonRequestPacket (wvw_ctrl_object_id, add_crystal, 1);
		return NetManager.inst.ExchangePacket<WvWSpecialSummonResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWSpecialSummonLv2Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		RequestPacket req = new WvWSpecialSummonRequestPacket (wvw_ctrl_object_id, add_crystal, 2);
		return NetManager.inst.ExchangePacket<WvWSpecialSummonResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWSpecialSummonLv3Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		RequestPacket req = new WvWSpecialSummonRequestPacket (wvw_ctrl_object_id, add_crystal, 3);
		return NetManager.inst.ExchangePacket<WvWSpecialSummonResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	/// <summary>
	/// dst receives the full response packet, not only a result code.
	/// </summary>
	public static Coroutine WvWObjectMenuInfoGetStart(Action<WvWObjectMenuInfoGetResponsePacket> dst) {
		RequestPacket req = new WvWObjectMenuInfoGetRequestPacket ();
		return NetManager.inst.ExchangePacket<WvWObjectMenuInfoGetResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	/// <summary>
	/// Takes no arguments; any scene change after the reply is left to the caller's dst.
	/// </summary>
	public static Coroutine WvWReturnLobbyStart(Action<ServerApiResult> dst) {
		RequestPacket req = new WvWReturnLobbyRequestPacket ();
		return NetManager.inst.ExchangePacket<WvWReturnLobbyResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}

	public static Coroutine WvWObjectAddDefMdefLv1Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		// Level 1 DefMdef boost; the level and the trailing true flag go into
		// WvWObjectAddStatus2RequestPacket.
		RequestPacket req = new WvWObjectAddStatus2RequestPacket (wvw_ctrl_object_id, add_crystal, 1, true);
		return NetManager.inst.ExchangePacket<WvWObjectAddStatus2ResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	public static Coroutine WvWObjectAddDefMdefLv2Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		RequestPacket req = new WvWObjectAddStatus2RequestPacket (wvw_ctrl_object_id, add_crystal, 2, true);
		return NetManager.inst.ExchangePacket<WvWObjectAddStatus2ResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
	/// <summary>
	/// Same as Lv1 and Lv2 except that it sends level 3.
	/// </summary>
	public static Coroutine WvWObjectAddDefMdefLv3Start(Action<ServerApiResult> dst, int wvw_ctrl_object_id, int add_crystal) {
		RequestPacket req = new WvWObjectAddStatus2RequestPacket (wvw_ctrl_object_id, add_crystal, 3, true);
		return NetManager.inst.ExchangePacket<WvWObjectAddStatus2ResponsePacket> ((x) => {
			if (dst != null)
				dst (x);
		}, req);
	}
}
