/*
 * Login-time server checks. One sends a single return (come-back) check. Another, run as a
 * coroutine, sends the check once with server type WX and then once with WS. The WS request goes
 * out only after the WX exchange has finished, and the responses are returned together in one
 * array. The third asks for the special login bonus, passing a caller-supplied timeout to the
 * exchange.
 */
using System;
using System.Collections;
using static ServerDataDefine;
using UnityEngine;

// ログインする
public partial class CommonApi : CommonUtil
{
	//ユーザー再帰チェック
	public static Coroutine ComeBackCheck( Action<ComeBackCheckResponsePacket> dst )
	{
		return NetManager.inst.ExchangePacket<ComeBackCheckResponsePacket>(dst, ComeBackCheckRequestPacket.Create());
	}

	//ユーザー再帰チェック
	public static IEnumerator ComeBackChecks( System.Action<ComeBackCheckResponsePacket[]> dst )
	{
		//受け取ったデータを一つ一つ返すの面倒
		//複数受け取った場合はまとめます
		ComeBackCheckResponsePacket response_check_wx = null;
		ComeBackCheckRequestPacket request_check_wx = ComeBackCheckRequestPacket.Create();
		request_check_wx.server_type = (int)NetDefine.SERVER_API_TYPE.WX;
		// Yielding waits for the WX exchange to end before the WS request is built and sent.
		yield return NetManager.inst.ExchangePacket<ComeBackCheckResponsePacket>(
			r => response_check_wx = r, request_check_wx);

		ComeBackCheckResponsePacket response_check_ws = null;
		ComeBackCheckRequestPacket request_check_ws = ComeBackCheckRequestPacket.Create();
		request_check_ws.server_type = (int)NetDefine.SERVER_API_TYPE.WS;
		yield return NetManager.inst.ExchangePacket<ComeBackCheckResponsePacket>(
			r => response_check_ws = r, request_check_ws);

		// Array order is WX then WS; a check whose callback was never invoked (refused) is left out.
		dst(Array.FindAll(new ComeBackCheckResponsePacket[] {response_check_wx, response_check_ws}, r => r != null));
	}
	
	/// <summary>
	/// ログイン時に実施する特別報酬の確認API
	/// ゲストのログイン時ならゲストに向けて配布されている特別ログインボーナスを付与します
	/// </summary>
	public static Coroutine ExtraLoginBonusCheck( Action<ExtraLoginBonusResponsePacket> dst , float timeout_time)
	{
		// Unlike the other calls here, this exchange passes timeout_time as an extra argument.
		return NetManager.inst.ExchangePacket(dst, ExtraLoginBonusRequestPacket.Create(),timeout_time);
	}
}
