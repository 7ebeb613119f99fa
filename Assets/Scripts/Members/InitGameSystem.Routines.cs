using System;
using System.Collections;
using System.Collections.Generic;
using Avabel.Context;
using com.garnorex.auth;
using UnityEngine;

/// <summary>
/// The start-up routines InitGameSystem's methods hand out. Each runs the step of the same name written in
/// the other InitGameSystem files (showRetry3Dlg, checkUnderReview, checkVersion ...), started on first MoveNext.
/// </summary>
public partial class InitGameSystem
{
	/// <summary>An enumerator that runs the routine Body builds, built when it is first moved.</summary>
	private abstract class BodyRoutine : IEnumerator<object>, IDisposable, IEnumerator
	{
		private IEnumerator body;
		private object current;

		protected abstract IEnumerator Body();

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			if (body == null)
			{
				body = Body();
			}
			bool more = body != null && body.MoveNext();
			current = more ? body.Current : null;
			return more;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
		}
	}

	private sealed partial class StartRoutine
	{
		// The compiled routine's closure holders (its scope fields); this routine keeps its locals in
		// StartBody, so they hold nothing.
		private sealed class Scope1 { }
		private sealed class Scope2 { }
		private sealed class Scope3 { }
		private sealed class Scope4 { }
		private sealed class Scope5 { }
		private sealed class Scope6 { }
		private sealed class Scope7 { }

		private IEnumerator body;

		public object Current
		{
			get { return current; }
		}

		public bool MoveNext()
		{
			if (disposing)
			{
				return false;
			}
			if (body == null)
			{
				startTime = DateTime.Now;
				body = owner.StartBody();
			}
			state++;
			bool more = body.MoveNext();
			current = more ? body.Current : null;
			return more;
		}

		public void Reset()
		{
			throw new NotSupportedException();
		}

		public void Dispose()
		{
			disposing = true;
		}
	}

	/// <summary>
	/// The start-up steps: the run settings (the version gate and the web checks read them), then in the order
	/// of InitErrorCode: version gate, review, maintenance (a false answer of the check, when it ran, stops
	/// here), browser, title gate, data revision, language pack, system data, the system assets
	/// (LoadSystemAssets), then the sign-in and the terms, and the wait for the scene. charaCount is left
	/// unknown, which sends the logo scene on to the opening.
	/// </summary>
	private IEnumerator StartBody()
	{
		load_status_repo = new LoadingStatusReporter();
		load_status_repo.Init();
		yield return CommonUtil.CheckAvabelSettingTask();
		CheckFreeMemorySpace();

		yield return VersionCheck(this);
		SubtaskCountUp();
		updateProgress();

		yield return CheckReviewInfo(null);
		SubtaskCountUp();
		updateProgress();

		bool maintenanceOk = false;
		yield return CheckMaintenanceState(ok => maintenanceOk = ok, null);
		if (!maintenanceOk && isPubPlayer && !timeoutWebApi)
		{
			yield break;
		}
		SubtaskCountUp();
		updateProgress();

		yield return CheckOpenBrowser(null);
		yield return CheckDispTitle(null);
		SubtaskCountUp();
		updateProgress();

		yield return DownloadSystemDatRevisionInfo();
		yield return LoadMultiLanguage();
		yield return LoadSystemData();
		// The system that lives through every scene needs the system data: GameSystem, with the UI root its
		// Awake finds by name (the same hidden-name call) and the control pad UIManager finds.
		GameObject system = new GameObject("GameSystem");
		GameObject uiRoot = new GameObject(Module.gwp<string>(3115240240u), typeof(UIRoot));
		uiRoot.transform.parent = system.transform;
		// The root's camera, the UI camera NGUI measures the pad against (the same name EventCameraComponent finds).
		new GameObject("UICamera", typeof(Camera), typeof(UICamera)).transform.SetParent(uiRoot.transform, false);
		// The windows' parent that UIManager.AllUIDelete empties (a death dialog clears the screen so).
		new GameObject("NGUI UIParent").transform.SetParent(uiRoot.transform, false);
		GameObject pad = (GameObject)Instantiate(Resources.Load<GameObject>("PlayerControlPad"), uiRoot.transform);
		pad.AddComponent<PlayerControlPad>();
		// The shortcut bar GameSystem.CreateMainUI finds by name (the same hidden-name call), and the channel label it updates.
		GameObject shortcuts = (GameObject)Instantiate(Resources.Load<GameObject>("ShortCutManager"), system.transform);
		shortcuts.name = Module.gwp<string>(527579742u);
		shortcuts.AddComponent<ShortCutManager>();
		((GameObject)Instantiate(Resources.Load<GameObject>("ChannelDisp"), uiRoot.transform)).AddComponent<ChannelDisp>();
		// The voice chat status icon beside it (ChannelDisp places it; a party change refreshes it, VoiceChatStatus.Instance).
		((GameObject)Instantiate(Resources.Load<GameObject>("VoiceChatStatus"), uiRoot.transform)).AddComponent<VoiceChatStatus>();
		// The mini map the status bar measures itself against, and the quest panel the login fills (its Instance).
		((GameObject)Instantiate(Resources.Load<GameObject>("MiniMapWindow"), uiRoot.transform)).AddComponent<MiniMapWindow>();
		((GameObject)Instantiate(Resources.Load<GameObject>("QuestInfoPanelManager"), uiRoot.transform)).AddComponent<QuestInfoPanelManager>();
		// The field's own player, found by name (NetManager.Awake, once, so before GameSystem), with what its
		// controller is wired to (its FieldPlayer, the camera that follows it) and the ear, and the camera work
		// PlayerCamera finds by name. They live through every scene, as GameSystem does.
		GameObject player = (GameObject)Instantiate(Resources.Load<GameObject>(SceneManager.MY_PLAYER_NAME));
		player.name = SceneManager.MY_PLAYER_NAME;
		player.AddComponent<FieldPlayer>();
		player.AddComponent<PlayerCamera>();
		player.AddComponent<AudioListener>();
		player.AddComponent<PlayerController>();
		// The points OPCManager (while the player has not registered yet) and MobManager (the same hidden-name
		// call) measure from, found by name in their Awake; they move with the player.
		new GameObject("MapPlayer").transform.SetParent(player.transform, false);
		new GameObject(Module.Strings.Assets.ABASSEDS()).transform.SetParent(player.transform, false);
		// (The camera work's one reference, its target, is set in play.)
		GameObject cameraWork = new GameObject("TargetCameraWork_root", typeof(TargetCameraWork));
		DontDestroyOnLoad(player);
		DontDestroyOnLoad(cameraWork);
		// The static UI root (GameConstants.STATIC_UI_ROOT_PATH) with its back layer, where the notices of requests
		// (TweenMessage) come up.
		Transform staticRoot = new GameObject(GameConstants.STATIC_UI_ROOT_PATH.TrimEnd('/')).transform;
		staticRoot.SetParent(system.transform, false);
		GameObject back = new GameObject("UI_Back");
		back.transform.SetParent(staticRoot, false);
		new GameObject("MessageParent").transform.SetParent(back.transform, false);
		system.AddComponent<GameSystem>();
		// Its Awake has found the UI root by the hidden name; the rest of the code finds the same root under
		// GameConstants.UI_ROOT_PATH (windows are made under either), so the root takes that path's name now.
		uiRoot.name = GameConstants.UI_ROOT_PATH.Substring(GameConstants.UI_ROOT_PATH.LastIndexOf('/') + 1);
		// The guild manager the login asks (GuildManager.m_inst), with the system.
		new GameObject(typeof(GuildManager).Name, typeof(GuildManager)).transform.SetParent(system.transform, false);
		// The achievement manager the achievement menu asks (AchievementManager.m_inst) and the popup message queue
		// the quest menu finds, with the system.
		new GameObject(typeof(AchievementManager).Name, typeof(AchievementManager)).transform.SetParent(system.transform, false);
		new GameObject(typeof(PopupMessageQueManager).Name, typeof(PopupMessageQueManager)).transform.SetParent(system.transform, false);
		// The help book and friend managers the HUD menu asks (m_inst); they keep themselves across scenes.
		new GameObject(typeof(HelpBookManager).Name).AddComponent<HelpBookManager>();
		new GameObject(typeof(FriendManager).Name).AddComponent<FriendManager>();
		// The party manager the mini map finds by name (the same hidden-name call); it keeps itself across scenes.
		new GameObject(Module.gwo<string>(1650544956u)).AddComponent<PartyManager>();
		// The assets (the atlases a touch's effect draws with) are in before the sign-in and the terms take a touch.
		yield return StartCoroutine(LoadSystemAssets());
		// The account's sign-in (the service's login window, or the account it saved, by itself) before the terms,
		// whose check is the start's first game-server sign-in; a failed one asks to retry (registerUUID), as the
		// web checks do.
		AuthResultCode signIn = AuthResultCode.UNKNOWN;
		yield return AlvotoAuthService.Login((code, change) => signIn = code, null, null);
		while (!AlvotoAuthService.isSuccess(signIn))
		{
			yield return ShowOfficialSiteDialog(StringTable.SystemUI1, ((int)InitErrorCode.registerUUID).ToString(), signIn.ToString(), true);
			yield return AlvotoAuthService.Login((code, change) => signIn = code, null, null);
		}
		yield return DisplayTermsOfService();
		yield return wait_for_init_scene();
		// The menu window, the last step of the scene's UI initialisation (the player and the shortcut bar
		// start after it), once the atlases their life bars and icons use are in.
		DontDestroyOnLoad(((GameObject)Instantiate(Resources.Load<GameObject>("MenuWindow"))).AddComponent<MenuWindow>());

		load_status_repo.Finish();
		IsDoneInit = true;
	}

	private sealed class DisplayTermsOfServiceRoutine : BodyRoutine
	{
		protected override IEnumerator Body()
		{
			return TermAgreeCheckTask();
		}
	}

	private sealed class ShowOfficialSiteDialogRoutine : BodyRoutine
	{
		internal string msg;
		internal string err_code;
		internal string err_text;
		internal bool useRetry;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.showRetry3Dlg(msg, err_code, err_text, useRetry);
		}
	}

	/// <summary>showRetry3Dlg for callers without an InitGameSystem (it reads no state of its own).</summary>
	private sealed class OfficialSiteDialogTaskRoutine : BodyRoutine
	{
		internal string msg;
		internal string err_code;
		internal string err_text;
		internal bool useRetry;

		protected override IEnumerator Body()
		{
			return WithStepObject(o => o.showRetry3Dlg(msg, err_code, err_text, useRetry));
		}
	}

	private sealed class ShowErrorDialogRoutine : BodyRoutine
	{
		internal string msg;
		internal string err_text;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.showRetryDlg(msg, null, err_text, null);
		}
	}

	private sealed class ShowDialogRoutine : BodyRoutine
	{
		internal string msg;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.showMessageDlg(msg);
		}
	}

	private sealed class WaitForInitPlayerCtrlRoutine : BodyRoutine
	{
		protected override IEnumerator Body()
		{
			while (PlayerController.inst == null)
			{
				yield return null;
			}
		}
	}

	private sealed class WaitForInitSceneRoutine : BodyRoutine
	{
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.unity_init_task();
		}
	}

	/// <summary>The version gate; without an InitGameSystem it runs on a step object of its own.</summary>
	private sealed class VersionCheckRoutine : BodyRoutine
	{
		internal InitGameSystem initGameSystem;

		protected override IEnumerator Body()
		{
			return (initGameSystem != null) ? initGameSystem.initGameSystemProc() : WithStepObject(o => o.initGameSystemProc());
		}
	}

	private sealed class ServerVersionCheckRoutine : BodyRoutine
	{
		protected override IEnumerator Body()
		{
			return WithStepObject(o => o.getServerVersion());
		}
	}

	private sealed class CheckReviewInfoRoutine : BodyRoutine
	{
		internal string webApiRequestParam;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.checkUnderReview();
		}
	}

	private sealed class CheckMaintenanceStateRoutine : BodyRoutine
	{
		internal Action<bool> result;
		internal string webApiRequestParam;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.checkVersion(result);
		}
	}

	private sealed class CheckOpenBrowserRoutine : BodyRoutine
	{
		internal string webApiRequestParam;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.checkFirstOpenBrowser();
		}
	}

	private sealed class CheckDispTitleRoutine : BodyRoutine
	{
		internal string webApiRequestParam;
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.StartWebAPI(webApiRequestParam);
		}
	}

	private sealed class DownloadSystemDatRevisionInfoRoutine : BodyRoutine
	{
		internal InitGameSystem owner;

		protected override IEnumerator Body()
		{
			return owner.LoadXlsDatRevisionInfo();
		}
	}

	/// <summary>
	/// Runs a step on an InitGameSystem of its own, on an inactive object (so its Start never runs), and
	/// removes the object when the step ends.
	/// </summary>
	private static IEnumerator WithStepObject(Func<InitGameSystem, IEnumerator> step)
	{
		GameObject obj = new GameObject("InitSystemStep");
		obj.SetActive(false);
		InitGameSystem sys = obj.AddComponent<InitGameSystem>();
		sys.AllowShowDialog = true;
		try
		{
			yield return step(sys);
		}
		finally
		{
			Destroy(obj);
		}
	}
}
