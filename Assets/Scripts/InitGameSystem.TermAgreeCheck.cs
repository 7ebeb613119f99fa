/*
 * Makes sure the user has accepted the terms of use, using the shared NetManager.inst session. If
 * the server already has an agreement time, it returns. Otherwise it shows the terms screen until
 * accepted, logs in again, reports the agreement, and quits the app if the report fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using MiniJSON;
//using System.Runtime.Remoting.Messaging; (not on this runtime; nothing here uses it)

public partial class InitGameSystem : MonoBehaviour {

	/// <summary>
	/// 利用規約の同意確認
	/// </summary>
	public static IEnumerator TermAgreeCheckTask()
	{
		ServerApiResult result;

		// 同意日時が取得できるまで再認証
		while (NetManager.inst.termAgreeTime == null)
		{
			NetManager.inst.EndAuth();
			yield return NetManager.inst.StartAuth();

			if (NetManager.inst.isAuthLogin == false)
			{
				// リトライ確認
				yield return CommonApiBase.MessageBoxTask(null, string.Empty, StringTable.SystemUI1, StringTable.RetryUI1, true, GameSystemBase.UIRoot.gameObject, null, true);
			}
		}

		// 同意済みの場合は終了
		bool isNotAgreed = string.IsNullOrEmpty(NetManager.inst.termAgreeTime);
		// An empty string, unlike null, means the terms were fetched but never accepted.
		if (isNotAgreed == false)
		{
			NetManager.inst.EndAuth();
			yield break;
		}

		// 利用規約画面を表示
		GameObject termObject = new GameObject();
		TermManager termManager = termObject.AddComponent<TermManager>();
		yield return termManager.Init();

		// 同意されるまで待機
		while (termManager.isAgree == false)
		{
			termManager.Calc();
			yield return null;
		}
		Destroy(termManager.gameObject);

		// ログイン状態を確認
		if (NetManager.inst.isAuthLogin == false)
		{
			yield return NetManager.inst.StartAuth();
		}
		while (NetManager.inst.isAuthLogin == false)
		{
			yield return CommonApiBase.MessageBoxTask(null, string.Empty, StringTable.SystemUI1, StringTable.RetryUI1, true, GameSystemBase.UIRoot.gameObject, null, true);
			yield return NetManager.inst.StartAuth();
		}

		// 同意をサーバーへ通知
		result = ServerApiResult.Unknown;
		yield return CommonApi.TermsAgreeReportStart((TosAgreeResponsePacket dest) =>
		{
			result = dest.result;
		});

		// 通知に失敗した場合はアプリ終了
		if (result != ServerApiResult.Success)
		{
			yield return CommonApiBase.MessageBoxTask(null, string.Empty, StringTable.SystemUI1 + "" + StringTable.SystemUI5, null, true, GameSystemBase.UIRoot.gameObject, null, true);
			Application.Quit();
			yield return new WaitWhile(() => true);
		}

		NetManager.inst.EndAuth();
	}

}
