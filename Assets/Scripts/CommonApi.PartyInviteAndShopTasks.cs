/*
 * Coroutines that drive party prompts, character creation and deletion, item buying and selling,
 * and KPI events. Each finds the scene's NetManager, waits on a dialog or server exchange with
 * yield return, and hands results out through captured locals or callbacks. Every server-facing
 * method except the party ones records NetManager.isLogin before calling StartAuth. It then calls
 * EndAuth only if the client was not already logged in, so a session opened elsewhere is left
 * running.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Common( 汎用 ) API
/// </summary>
public partial class CommonApi : CommonUtil
{
	#region パーティにお誘いきた
	/// <summary>
	/// パーティにお誘いきた
	/// </summary>
	/// <param name="pc_name">招待元キャラクター名</param>
	/// <param name="pc_no">招待パーティNO</param>
	public IEnumerator PartyInvite(string pc_name, int pc_no)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));

		int res_code = 0;
		bool yesno = false;
		// The dialog coroutine reports the choice through the callback; yesno keeps false unless
		// it is set, and either answer is sent to the server below.
		yield return CommonApiBase.YesNoDialogTask(res =>
		{
			yesno = res;
		}, string.Format(Module.gwl<string>(2898930570u), pc_name));

		res_code = 0;
		// The invite answer always goes out, carrying the party number and whether the player
		// accepted.
		yield return net.ExchangePacket<PartyInviteAnswerRespons>(response =>
		{
			res_code = (int)response.result;
		},
		new PartyInviteAnswerRequest(pc_no, yesno));

		// Any result code other than 16 is written to the system chat with the code as its format
		// argument; 16 ends the coroutine without a message.
		if (res_code != 16)
		{
			Chat.AddMessage(ChatType.SYSTEM, Module.gwo<string>(605521449u), new object[] { res_code });
			yield break;
		}
	}
	#endregion

	#region パーティを受け取った
	/// <summary>
	/// パーティを受け取った
	/// </summary>
	/// <param name="info">受取情報</param>
	public IEnumerator PartyAccept(PartyAcceptInfo info)
	{
		int err_code;

		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));

		bool yes = false;
		yield return CommonApiBase.YesNoDialogStart(isYes =>
		{
			yes = isYes;
		},
		Module.gwn<string>(906139u),
		string.Format(Module.gwo<string>(1232640311u), new object[]
		{
			info.comment,
			info.amount,
			info.minLv,
			info.maxLv
		}));

		// Declining the summary dialog ends here, before any password prompt or packet.
		if (yes == false)
		{
			yield break;
		}

		// A non-empty password gates joining: the entered text must match info.password exactly,
		// case included, or a message box is shown and no request is sent.
		if (info.password != string.Empty)
		{
			bool pass_ok = false;
			yield return CommonApiBase.InputTextStart(delegate(string enteredPassword)
			{
				pass_ok = (enteredPassword == info.password);
			},
			Module.gwp<string>(4239355306u), string.Empty);
			if (!pass_ok)
			{
				yield return CommonApiBase.MessageBoxStart(Module.gwp<string>(4054730611u));
				yield break;
			}
		}

		err_code = 0;
		// The password is sent with the seat number; err_code stays 0 if the callback never runs.
		yield return net.ExchangePacket<PartyTakeupResponse>(delegate(PartyTakeupResponse response)
		{
			err_code = response.result;
		}, new PartyTakeupRequest(info.seatNo, info.password));

		// The party manager is told to refresh before the result is checked, so it is notified on
		// both success and failure.
		PartyManager pm = CommonUtilBase.FindUnityComponent<PartyManager>();
		pm.notifyPartyInfoUpdate();

		// A non-zero result is shown by appending the number to a fixed message; zero shows a
		// separate message.
		if (err_code != 0)
		{
			yield return CommonApiBase.MessageBoxStart(Module.gwl<string>(1893513984u) + err_code);
			yield break;
		}
		yield return CommonApiBase.MessageBoxStart(Module.gwn<string>(2465347493u));
	}
	#endregion

	#region パーティから追い出された
	/// <summary>
	/// パーティから追い出された
	/// </summary>
	/// <param name="tgt_playerNo">追い出されたプレイヤーNO</param>
	/// <param name="tgt_name">追い出されたプレイヤー名</param>
	public IEnumerator PartyExpelled(int tgt_playerNo, string tgt_name)
	{
		bool ok;

		ok = false;
		// When the target is the local main player, a dialog without a name is used. Otherwise the
		// dialog is formatted with tgt_name.
		if (tgt_playerNo == CommonUtilBase.FindUnityComponent<NetManager>().mainPlayer.playerNo)
		{
			yield return CommonApiBase.YesNoDialogStart(isYes =>
			{
				ok = isYes;
			},
			Module.gwl<string>(4013525547u));
		}
		else
		{
			yield return CommonApiBase.YesNoDialogStart(isYes =>
			{
				ok = isYes;
			},
			string.Format(Module.gwm<string>(50323467u), tgt_name));
		}

		// The expel request is sent only after a yes, for whichever player was targeted.
		if (ok == true)
		{
			CommonUtilBase.FindUnityComponent<NetManager>().SendPacket(new PartyExpelRequest(tgt_playerNo), true);
		}
	}
	#endregion

	#region キャラ追加
	/// <summary>
	/// キャラ追加
	/// </summary>
	/// <param name="act">終了コールバック</param>
	/// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
	public IEnumerator ChrAdd(string name, int sexNo, int faceNo, int hairType, int hairColorNo, int bodyColorNo, int jobNo, int setNo, Action<ChrAddResponsePacket> act)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
		// The login state is captured before StartAuth so the matching EndAuth below runs only for
		// a session this call opened.
		bool isLogin = net.isLogin;

		yield return net.StartAuth();
		ChrAddResponsePacket response = null;

		// The request receives faceNo after jobNo, not in the order of the method's parameters.
		yield return net.ExchangePacket<ChrAddResponsePacket>(packet =>
		{
			response = packet;
		}, new ChrAddRequestPacket(name, sexNo, hairType, hairColorNo, bodyColorNo, jobNo, faceNo, setNo));

		if (!isLogin)
		{
			net.EndAuth();
		}
		// act is called after auth is closed; response is still null if the exchange never called
		// back.
		act.Invoke(response);
	}
	#endregion

	#region キャラ削除
	/// <summary>
	/// キャラ削除
	/// </summary>
	/// <param name="act">終了コールバック</param>
	/// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
	public IEnumerator ChrDel(int playerNo, Action<PacketResult> act)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
		bool isLogin = net.isLogin;

		yield return net.StartAuth();
		// result starts at the enum's zero value, and that value reaches act if no response
		// arrives.
		PacketResult result = 0;

		yield return net.ExchangePacket<CharaDelResponse>(response =>
		{
			result = response.result;
		}, new CharaDelRequest(playerNo),15, 3);

		if (!isLogin)
		{
			net.EndAuth();
		}
		act.Invoke(result);
	}
	#endregion

	#region 購入
	/// <summary>
	/// 購入
	/// </summary>
	/// <param name="dst">終了コールバック</param>
	/// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
	public IEnumerator Buy(Action<ServerApiResult> dst)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
		bool isLogin = net.isLogin;

		yield return net.StartAuth();
		// dst is called from inside the response callback, so it runs only when a response arrives
		// and before EndAuth.
		yield return net.ExchangePacket<BuyResponsePacket>(packet =>
		{
			dst.Invoke(packet.result);
		}, new BuyRequestPacket());

		if (!isLogin)
		{
			net.EndAuth();
		}
	}
	#endregion

	#region 売却
	/// <summary>
	/// 売却
	/// </summary>
	/// <param name="dst">終了コールバック</param>
	/// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
	public IEnumerator Sel(Action<ServerApiResult> dst)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
		bool isLogin = net.isLogin;

		yield return net.StartAuth();
		yield return net.ExchangePacket<SelResponsePacket>(packet =>
		{
			dst.Invoke(packet.result);
		}, new SelRequestPacket());

		if (!isLogin)
		{
			net.EndAuth();
		}
	}
	#endregion

	#region 複数アイテムの売却
	/// <summary>
	/// 複数アイテムの売却
	/// </summary>
	/// <param name="dst">終了コールバック</param>
	/// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
	public IEnumerator SellSomeItems(Action<SellSomeItemsResponsePacket> dst)
    {
        NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
        bool isLogin = net.isLogin;

        yield return net.StartAuth();
        // The whole response packet is passed on, not just a result field.
        yield return net.ExchangePacket<SellSomeItemsResponsePacket>(packet =>
        {
            dst.Invoke(packet);
        }, new SellSomeItemsRequestPacket());

        if (!isLogin)
        {
            net.EndAuth();
        }
    }
    #endregion

    #region 複数アイテムの売却
    /// <summary>
    /// 複数アイテムの売却
    /// </summary>
    /// <param name="dst">終了コールバック</param>
    /// <param name="num">アイテム数</param>
    /// <param name="win">取り込みアイテム番号リスト</param>
    /// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
    public IEnumerator SellSomeItems(Action<SellSomeItemsResponsePacket> dst, byte num, byte[] win)
    {
        NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
        bool isLogin = net.isLogin;

        yield return net.StartAuth();
        // This overload builds the request from num and win; the other overload sends a request
        // built with no arguments.
        yield return net.ExchangePacket<SellSomeItemsResponsePacket>(packet =>
        {
            dst.Invoke(packet);
        }, new SellSomeItemsRequestPacket(num, win));

        if (!isLogin)
        {
            net.EndAuth();
        }
    }
    #endregion

    #region KPI送信
    /// <summary>
    /// KPI送信
    /// </summary>
    /// <param name="kpi_type">送信タイミング</param>
    /// <param name="dst">終了コールバック</param>
    /// <param name="connectTo">送信先ホスト(指定がなければメインを使用)</param>
    /// <returns>コルーチン( while ( ! (yield return) ) ; で待ち可能です)</returns>
    public IEnumerator KpiSend(KpiEventRequest.KpiType kpi_type, Action<bool> dst = null, HostAndPort? connectTo = null)
	{
		NetManager net = (NetManager)UnityEngine.Object.FindObjectOfType(typeof(NetManager));
		bool isLogin = net.isLogin;

		yield return net.StartAuth();
		yield return net.ExchangePacket<KpiEventRespons>(delegate(KpiEventRespons response)
		{
			// Completion is only logged; nothing from the response reaches the caller.
			Debug.LogFormat("[KPI][Done] type = " + kpi_type);
		},
		new KpiEventRequest(kpi_type),
		10f, 3, int.MaxValue, connectTo);

		if (!isLogin)
		{
			net.EndAuth();
		}

		if (dst != null)
		{
			// dst receives the login state recorded before StartAuth, not an outcome of the KPI
			// exchange. For example, true means a session was already open.
			dst(isLogin);
		}
	}
	#endregion
}
