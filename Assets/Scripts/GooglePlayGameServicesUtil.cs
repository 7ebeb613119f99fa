//===================================================================
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

#region Google Play関連
// google play service用のラッパークラス.
public class GooglePlayGameServicesUtil
{
	private static AchieveInfoGoogleAndGame[] achieveInfoSyncData;
	private static string achieveInfoSyncDataOwnerPlayerId;
	private static bool isActiveSetStepIncrementalAchievementTask;
	private static bool isRunningSyncGoogleAchievementTask;

	#region GooglePlus Login
	public static event GooglePlusSignInHandler googlePlusSignInEvent;
	public delegate void GooglePlusSignInHandler (bool result);

	/// <summary>
	/// Googleプラス認証リスナー
	/// </summary>
	public static void GooglePlusSignInListener (bool result)
	{
		if (googlePlusSignInEvent != null)
			googlePlusSignInEvent (result);
	}
	#endregion

	/// <summary>
	/// The string key for the already passed login indicator
	/// </summary>
	public static readonly string PL_PREFS_PGS_LOGIN_FLOW_PASSED = "PL_PREFS_PGS_LOGIN_FLOW_PASSED";

	private static void SetGooglePlusDisplayMessages ()
	{
		string[] strings = new string[] {
			StringTable.GetStringTable (StringTable.TableData.netFriend_message_0),
			StringTable.GetStringTable (StringTable.TableData.netFriend_message_1),
			StringTable.GetStringTable (StringTable.TableData.netFriend_message_2),
			StringTable.GetStringTable (StringTable.TableData.netFriend_message_3),
		};
		string androidDisplayMessage = string.Empty;
		for (int i = 0 ; i < strings.Length ; i++) {
			androidDisplayMessage += strings [i];
#if BUILD_FOR_ANDROID
			if (i < strings.Length - 1) androidDisplayMessage += "\n";
#else
            if (i < strings.Length - 1) androidDisplayMessage += "|";
#endif
		}

#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("setGooglePlusDisplayMessages", androidDisplayMessage);
#endif
	}
	
	// google play serviceが利用できるかどうか.
	public static int IsGooglePlayServicesAvailable ()
	{
		int retValue = -1;
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("setEnableDebugLog", GameSystemBase.EnableDebugLog);
		retValue = playGameSevices.CallStatic<int> ("isGooglePlayServicesAvailable");
#endif
		return retValue;    
	}
	
	// google play serviceを起動させる。起動後はすぐに切り替わる.
	public static void CreateGooglePlayGameServices ()
	{
		SetGooglePlusDisplayMessages ();
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("setEnableDebugLog", GameSystemBase.EnableDebugLog);
		playGameSevices.CallStatic ("createGooglePlayGameServices", "com.unity3d.player.UnityPlayer", "LoginEvent");
#endif
	}

	// google play serviceに再接続してみる。その間はGoogle Play>Now connectingというtoastが表示する.
	public static void StartGooglePlayGameServices ()
	{
		if (IsSignedInGooglePlus ())
			return;
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("startGooglePlayGameServices");
#endif
	}
	
	// google play serviceから切断する.
	public static void StopGooglePlayGameServices ()
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("stopGooglePlayGameServices");
#endif
	}
	#region google plus
	// Now connectingが終わった状態でconnectionが確立したかどうかをチェックする.

	public static bool IsSignedInGooglePlus ()
	{
		if (!GameSystemBase.IsEnableGooglePlus)
			return false;
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		return playGameSevices.CallStatic<bool> ("isSignedInGooglePlus");
#else
		return false;
#endif
	}

	// GoogleプラスからログインしていたUserIDを取得
	public static string GetSignedInPlayerId ()
	{
		if (!GameSystemBase.IsEnableGooglePlus)
			return string.Empty;
#if BUILD_FOR_ANDROID
		return new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices").CallStatic<string> ("getSignedInPlayerId");
#else
		return string.Empty;
#endif
	}
	
	// 認証Task
	public static IEnumerator LoginGooglePlusTask ()
	{
		bool googlePlusSignInFinished = false;
		GooglePlusSignInHandler googlePlusHandler = (result) => { googlePlusSignInFinished = true; };
		GooglePlayGameServicesUtil.googlePlusSignInEvent += googlePlusHandler;

		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("startGooglePlusSignInTask");

		while (!googlePlusSignInFinished)
			yield return null;
		
		GooglePlayGameServicesUtil.googlePlusSignInEvent -= googlePlusHandler;
		PlayerPrefs.SetInt (PL_PREFS_PGS_LOGIN_FLOW_PASSED, 1);
		googlePlusSignInFinished = false;
	}

	/// <summary>
	/// Logs the out google plus.
	/// </summary>
	public static void LogoutGooglePlus ()
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("signOut");
#endif
	}
	#endregion
	#region LEADER BOARD

	/// <summary>
	/// Shows all leaderboards.
	/// </summary>
	public static void ShowAllLeaderboards ()
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("showAllLeaderboards");
#endif
	}

	/// <summary>
	/// Submits the leaderboard score.
	/// </summary>
	public static void submitLeaderboardScore (string leaderboardId, long score)
	{
		if (!IsSignedInGooglePlus ())
			return;
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("submitLeaderboardScore", leaderboardId, score);
#endif
	}

	#endregion

	#region ACHIEVE BOARD

	/// <summary>
	/// Shows all achievements.
	/// </summary>
	public static void ShowAchievements ()
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("showAchievements");
#endif
	}

	/// <summary>
	/// Reveals the achievement.
	/// </summary>
	private static void RevealAchievement (string id)
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("revealAchievement", id);
#endif
	}

	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	private static void UnlockAchievement (string id)
	{
#if BUILD_FOR_ANDROID
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("unlockAchievement", id);
#endif
	}

	/// <summary>
	/// Increments the achievement.
	/// </summary>
	private static void IncrementAchievement (string id, int numSteps)
	{
#if BUILD_FOR_ANDROID
		if (!NetManager.inst.isLogin) //ログイン途中に切り替え出来る方法の軽減対策
			return;
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("incrementAchievement", id, numSteps);
#endif
	}

	/// <summary>
	/// Increments the achievement.
	/// </summary>
	private static IEnumerator IncrementAchievementImmediateTask (Action<bool> dst, string id, int numSteps)
	{
		NativeStringMessageReciever reciever = null;
		string message = null;
#if BUILD_FOR_ANDROID
		if (!NetManager.inst.isLogin) //ログイン途中に切り替え出来る方法の軽減対策
		{
			dst (false);
			yield break;
		}
		reciever = CommonUtilBase.CreateComponentObject<NativeStringMessageReciever> (string.Format ("{0}#{1}#{2}#{3}", "IncrementAchievementImmediate", UnityEngine.Random.Range (0, int.MaxValue), id, numSteps));
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("incrementAchievement", reciever.name, id, numSteps);
		while (!reciever.recieved)
			yield return null;
		var args = reciever.message.Split (',');
		var progressPercent = int.Parse (args [0]);
		message = args [1];
		dst (progressPercent == 0 && message == id);
		UnityEngine.Object.Destroy (reciever);
#else
		dst (false);
		yield break;
#endif
	}

	/// <summary>
	/// ログイン状態を取得する
	/// </summary>
	/// <returns><c>true</c>, if logged in was ised, <c>false</c> otherwise.</returns>
	/// <param name="ignoreGameLoginCheck">ゲームのログイン状態を無視して確認を行うか</param>
	private static bool isLoggedIn (bool ignoreGameLoginCheck)
	{
		bool isAchiveLogingIn;
		bool isGooglePlusLogingIn;
		if (GameSystem.inst == null) {
			isAchiveLogingIn = false;
		} else {
			isAchiveLogingIn = ignoreGameLoginCheck || (NetManager.inst != null && NetManager.inst.isLogin);
		}
		isGooglePlusLogingIn = IsSignedInGooglePlus ();

		return isAchiveLogingIn && isGooglePlusLogingIn;
	}
	/// <summary>
	/// Gets the achievement info.
	/// </summary>
	private static AchieveInfoGoogleAndGame GetAchievementInfo (string googleAchieveId)
	{
		if (achieveInfoSyncData == null)
			return null;
		var datas = achieveInfoSyncData;
		for (int i = 0 ; i < datas.Length ; ++i) { //FindIndexのコレクション.長くなるので使わない！
			var data = datas [i];
			if (data.googleAchive.id == googleAchieveId) {
				return data;
			}
		}
		return null;
	}
	
	public static IEnumerator SetStepIncrementalAchievement (System.Action<bool> dst, AchievementElement achieveEle, int currentStep, bool ignoreGameLoginCheck)
	{
		var info = GetAchievementInfo (achieveEle.google_achieve_id);
		if (info == null)
			yield break;
		yield return SetStepIncrementalAchievement (dst, info, currentStep, ignoreGameLoginCheck, achieveInfoSyncDataOwnerPlayerId);
	}

	private static IEnumerator SetStepIncrementalAchievement (System.Action<bool> dst, AchieveInfoGoogleAndGame info, int currentStep, bool ignoreGameLoginCheck, string playerId)
	{
		if (GooglePlayGameServicesUtil.isLoggedIn (ignoreGameLoginCheck)) {
			if (string.IsNullOrEmpty (playerId) || playerId != GetSignedInPlayerId ())
				yield break;
			while (isActiveSetStepIncrementalAchievementTask)
				yield return null;
			isActiveSetStepIncrementalAchievementTask = true;
			int steps = currentStep - info.googleAchive.current_steps;
			if (steps > 0) {
				yield return GameSystem.inst.StartCoroutine (GooglePlayGameServicesUtil.IncrementAchievementImmediateTask (delegate(bool isSuc) {
					if (isSuc)
						info.SetStateSteps (currentStep);
					dst.Invoke (isSuc);
				}, info.googleAchive.id, steps));
			}
			isActiveSetStepIncrementalAchievementTask = false;
		}
	}

	/// <summary>
	/// Unlocks the achievement.
	/// </summary>
	public static void UnlockAchievement (AchievementElement achieveEle)
	{
		AchieveInfoGoogleAndGame info = GetAchievementInfo (achieveEle.google_achieve_id);
		if (info != null)
			UnlockAchievement (info, achieveInfoSyncDataOwnerPlayerId);
	}

	/// <summary>
	/// AchievementIDを元に開放処理をします.
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="playerId">Player identifier.</param>
	private static void UnlockAchievement (AchieveInfoGoogleAndGame info, string playerId)
	{
		var isSignInGooglePlus = IsSignedInGooglePlus ();
		if (!isSignInGooglePlus)
			return;

		if (string.IsNullOrEmpty (playerId) || playerId != GetSignedInPlayerId ())
			return;

		int steps;
		if (info.googleAchive.type == GoogleAchievement.TYPE_STANDARD) { //TYPE_STANDARD:0
			if (info.googleAchive.state != GoogleAchievement.STATE_UNLOCKED)
				UnlockAchievement (info.googleAchive.id);
			info.SetStateUnlocked ();
		} else if (info.googleAchive.type == GoogleAchievement.TYPE_INCREMENTAL) { //TYPE_INCREMENTAL:1
			if (info.googleAchive.state != GoogleAchievement.STATE_UNLOCKED) {
				steps = info.googleAchive.total_steps - info.googleAchive.current_steps;
				if (steps > 0)
					IncrementAchievement (info.googleAchive.id, steps);
			}
			info.SetStateUnlocked ();
		}
	}

	/// <summary>
	/// ゲーム実績情報クリア情報を同期する
	/// </summary>
	private static IEnumerator LoadGameAchievementsTask (Action<AchieveClearInfo[], AchieveStatus[]> dst)
	{
		bool isStartAuth = !NetManager.inst.isAuthLogin;
		if (isStartAuth) {
			yield return NetManager.inst.StartAuth ();
		}

		AchieveClearInfo[] gameAchieveClearInfoList = null;
		AchieveStatus[] gameAchieveStatusList = null;
		// 通信でクリア情報を取得する
		yield return CommonApi.AchiveAccountListGetStart ((clearInfos, statuses) => {
			gameAchieveClearInfoList = clearInfos;
			gameAchieveStatusList = statuses;
		});

		if (isStartAuth) {
			NetManager.inst.EndAuth ();
		}
		dst (gameAchieveClearInfoList, gameAchieveStatusList);
	}

	/// <summary>
	/// Googleの実績情報リストを取得する
	/// </summary>
	private static IEnumerator LoadGoogleAchievementsTask (Action<GoogleAchieveInfo[], string> dst)
	{
		NativeStringMessageReciever reciever = CommonUtilBase.CreateComponentObject<NativeStringMessageReciever> (string.Format ("LoadAchievements#{0}#{1}", UnityEngine.Random.Range (0, int.MaxValue), GameSystemBase.EnableDebugLog));
		AndroidJavaClass playGameSevices = new AndroidJavaClass ("jp.co.dorvanix.arclightmmo.googlepluginmodule.PLUGIN_GooglePlayGameSevices");
		playGameSevices.CallStatic ("showAchievementList", reciever.name, reciever.name);
		while (!reciever.recieved)
			yield return null;
		var strArray = reciever.message.Split (new char[] {
			'|'
		});
		var achievePlayerId = strArray [0];
		var result = reciever.message.Split (new char[] {
			'\n'
		});
		if (result.Length > 0) {
			string[] shift = new string[result.Length - 1];
			Array.Copy (result, 1, shift, 0, shift.Length);
			result = shift;
		} else {
			result = null;
		}
		if (result != null) {
			var data = new GoogleAchieveInfo[result.Length];
			for (var i = 0 ; i < result.Length ; ++i) {
				var line = result [i];
				var logData = line.Split (new char[] {
					'\t'
				});
				if (logData.Length >= 5) {
					data [i] = new GoogleAchieveInfo ();
					data [i].id = logData [0];
					data [i].current_steps = int.Parse (logData [1]);
					data [i].total_steps = int.Parse (logData [2]);
					data [i].type = int.Parse (logData [3]);
					data [i].state = int.Parse (logData [4]);
					if (data [i].type != GoogleAchievement.TYPE_INCREMENTAL) {
						data [i].total_steps = 1;
						data [i].current_steps = data [i].state == GoogleAchievement.STATE_UNLOCKED ? 1 : 0;
					}
				} else {
					data = null;
					break;
				}
			}
			dst (data, achievePlayerId);
		} else {
			dst (new GoogleAchieveInfo[0], null);
		}
	}

	/// <summary>
	/// Googleの実績情報とゲーム実績情報をセットにする
	/// </summary>
	private static AchieveInfoGoogleAndGame[] GetAchievementsByGoogleAchieveInfos (GoogleAchieveInfo[] googleAchieveInfos, AchieveClearInfo[] gameAchieveClearInfoList, AchieveStatus[] gameAchieveStatusList)
	{
		var gameAchievements = GlobalResources.GLOBAL_RESOURCES.achievementData.elements;
		var achievementsById = new CompactDictionary<string, AchievementElement> ();
		for (var i = 0 ; i < gameAchievements.Length ; i++) {
			var achve = gameAchievements [i];
			if (achve == null || string.IsNullOrEmpty (achve.google_achieve_id))
				continue;
			achievementsById.Add (achve.google_achieve_id, achve);
		}
		var result = new List<AchieveInfoGoogleAndGame> ();
		for (var i = 0 ; i < googleAchieveInfos.Length ; i++) {
			var googleAchieveId = googleAchieveInfos [i].id;
			AchievementElement achieveEle;
			if (!achievementsById.TryGetValue (googleAchieveId, out achieveEle))
				achieveEle = null;
			var data = new AchieveInfoGoogleAndGame ();
			data.googleAchive = googleAchieveInfos [i];
			data.achieveElement = achieveEle;
			//クリア済みか
			for (var j = 0 ; j < gameAchieveClearInfoList.Length ; j++) {
				if (data.achieveElement == null || gameAchieveClearInfoList [j].achive_no != data.achieveElement.achive_no)
					continue;
				data.isUnlockedGameAchieve = true;
				break;
			}
			//進捗ステータスを取得
			for (int j = 0 ; j < gameAchieveStatusList.Length ; j++) {
				if (data.achieveElement == null || gameAchieveStatusList [j].achive_no != (int)data.achieveElement.achive_no)
					continue;
				data.currentStepsGameAchive = gameAchieveStatusList [j].value_a;
				break;
			}
			if (data.isUnlockedGameAchieve) {//クリア済みなら進行状態を満タンに
				data.currentStepsGameAchive = data.googleAchive.total_steps;
			}

			result.Add (data);
		}
		return result.ToArray ();
	}

	public static bool IsinitializedSyncGoogleAchievements ()
	{
		bool isSameOwner;
		bool hasOwner = achieveInfoSyncData != null;
		string owner = achieveInfoSyncDataOwnerPlayerId;
		if (string.IsNullOrEmpty (owner))
			isSameOwner = false;
		else
			isSameOwner = owner == GetSignedInPlayerId ();
		return hasOwner && isSameOwner;
	}

	public static Coroutine SyncGoogleAchievement (System.Action<bool> dst)
	{
		return SyncGoogleAchievement (dst, false);
	}

	public static Coroutine SyncGoogleAchievement (System.Action<bool> dst, bool ignoreGameLoginCheck)
	{
		return GameSystem.inst.StartCoroutine (SyncGoogleAchievementTask (dst, ignoreGameLoginCheck));
	}

	/// <summary>
	/// 実績情報を同期する
	/// </summary>
	private static IEnumerator SyncGoogleAchievementTask (System.Action<bool> dst, bool ignoreGameLoginCheck)
	{
		while (isRunningSyncGoogleAchievementTask)
			yield return null;

		isRunningSyncGoogleAchievementTask = true;
		try {

		if (!GooglePlayGameServicesUtil.isLoggedIn (ignoreGameLoginCheck)) {
			isRunningSyncGoogleAchievementTask = false;
			dst (false);
			yield break;
		}
		achieveInfoSyncData = null;
		achieveInfoSyncDataOwnerPlayerId = null;

		// ゲーム実績情報を取得
		AchieveClearInfo[] gameAchieveClearInfoList = null;
		AchieveStatus[] gameAchieveStatusList = null;
		yield return GameSystem.inst.StartCoroutine (LoadGameAchievementsTask ((clearInfos, statuses) => {
			gameAchieveClearInfoList = clearInfos;
			gameAchieveStatusList = statuses;
		}));

		// Googleの実績情報リストを取得
		GoogleAchieveInfo[] googleAchieveInfoList = null;
		string achievePlayerId = null;
		yield return GameSystem.inst.StartCoroutine (LoadGoogleAchievementsTask ((infos, ownerId) => {
			googleAchieveInfoList = infos;
			achievePlayerId = ownerId;
		}));
		var playerId = GetSignedInPlayerId ();
		bool ignoreAchiveLogin = string.IsNullOrEmpty (achievePlayerId) || achievePlayerId != playerId;
		if (googleAchieveInfoList == null) {
			isRunningSyncGoogleAchievementTask = false;
			dst (false);
			yield break;
		}

		// Googleの実績情報とゲーム実績情報をセットにする
		DebugLogAchiveInfo (gameAchieveClearInfoList, gameAchieveStatusList, googleAchieveInfoList);
		var achieveInfos = GetAchievementsByGoogleAchieveInfos (googleAchieveInfoList, gameAchieveClearInfoList, gameAchieveStatusList);
		DebugLogAchiveInfo (achieveInfos);
		var ignoreAchiveLoginedAchieveInfos = achieveInfos;
		if (!ignoreAchiveLogin) {
			achieveInfoSyncData = ignoreAchiveLoginedAchieveInfos;
			achieveInfoSyncDataOwnerPlayerId = playerId;
		}

		for (var i = 0 ; i < ignoreAchiveLoginedAchieveInfos.Length ; i++) {
			var info = ignoreAchiveLoginedAchieveInfos [i];
			if (info.googleAchive.type == GoogleAchievement.TYPE_STANDARD) {
				//クリア済みの場合
				if (info.isUnlockedGameAchieve && info.googleAchive.state != GoogleAchievement.STATE_UNLOCKED)
					UnlockAchievement (info, achievePlayerId);
			} else if (info.googleAchive.type == GoogleAchievement.TYPE_INCREMENTAL) { //進捗中だった場合
				if (info.googleAchive.state != GoogleAchievement.STATE_UNLOCKED) {
					var nextStepsGameAchive = 0;
					if (info.isUnlockedGameAchieve)
						nextStepsGameAchive = info.googleAchive.total_steps;
					else
						nextStepsGameAchive = (int)info.currentStepsGameAchive;
					yield return GameSystem.inst.StartCoroutine (GooglePlayGameServicesUtil.SetStepIncrementalAchievement ((isSucceeded) => {
					}, info, nextStepsGameAchive, ignoreGameLoginCheck, achievePlayerId));
				}
			}
		}
		if (string.IsNullOrEmpty (playerId) || playerId != GetSignedInPlayerId ()) {
			achieveInfoSyncData = null;
			achieveInfoSyncDataOwnerPlayerId = null;
		}
		} finally {
			isRunningSyncGoogleAchievementTask = false;
		}
		dst (true);
	}

	/// <summary>
	/// Debug log
	/// </summary>
	/// <param name="achieveInfos">情報列</param>
	private static void DebugLogAchiveInfo (AchieveInfoGoogleAndGame[] achieveInfos)
	{
		if (GameSystemBase.EnableDebugLog) {
			for (int i = 0 ; i < achieveInfos.Length ; ++i) {
				var info = achieveInfos [i];
			}
		}
	}

	/// <summary>
	/// Debug log
	/// </summary>
	private static void DebugLogAchiveInfo (AchieveClearInfo[] gameAchieveClearInfoList, AchieveStatus[] gameAchieveStatusList, GoogleAchieveInfo[] googleAchieveInfoList)
	{
		if (GameSystemBase.EnableDebugLog) {

			for (int i = 0 ; i < gameAchieveClearInfoList.Length ; ++i) {
				var info = gameAchieveClearInfoList [i];
			}
			for (int i = 0 ; i < gameAchieveStatusList.Length ; ++i) {
				var status = gameAchieveStatusList [i];

			}
			for (int i = 0 ; i < googleAchieveInfoList.Length ; ++i) {
				var android = googleAchieveInfoList [i];
			}
		}
	}

	#endregion
}
#endregion// Google Play関連
