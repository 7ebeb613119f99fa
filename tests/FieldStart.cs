using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using EngineScenes = UnityEngine.SceneManagement.SceneManager;

// The start, made once for the tests that go on in its field: the engine stand-in's statics live as long as the
// process, so a second start in it would meet the first one's.
[CollectionDefinition(StartField.Name)]
public class StartField : IDisposable, ICollectionFixture<StartField>
{
	public const string Name = "The field";

	public readonly bool entered;

	readonly GameServer.LocalGameServer server = new GameServer.LocalGameServer();
	readonly GameServer.LocalWebServer web = new GameServer.LocalWebServer();

	public StartField()
	{
		server.Start(0);
		ServerFixture.JoinWeb(web, server);
		int webPort = ServerFixture.FreePort();
		web.Start(webPort, GameServer.LocalWebServer.FindServerFolder());
		Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Port.ToString());
		Environment.SetEnvironmentVariable("WEB_PORT", webPort.ToString());
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", "WindowsPlayer");
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "start-test-" + Guid.NewGuid().ToString("N")));
		PlayerPrefs.DeleteAll();
		// The server addresses are taken once a process (SceneStart): the start takes this one's.
		ServerInfo.currentServerInfo = null;
		// So are the services (the sign-in's among them, with its window): an earlier test's are left without their window.
		if (GameObject.Find("Services") != null)
		{
			Object.DestroyImmediate(GameObject.Find("Services"));
		}
		EngineScenes.sceneLoaded += OnSceneLoaded;
		entered = IntoTheField();
	}

	public void Dispose()
	{
		EngineScenes.sceneLoaded -= OnSceneLoaded;
		Environment.SetEnvironmentVariable("UNITY_PLATFORM", null);
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
		{
			if (go != null && go.transform.parent == null)
			{
				Object.DestroyImmediate(go);
			}
		}
		web.Stop();
		server.Stop();
	}

	// A scene's objects, as the player makes them: the logo scene's (the first SceneStart loads) UI roots, sound,
	// fade and the scene itself; a field map's root, named after it, with the mini map's image and base point and
	// the field's camera.
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (mode == LoadSceneMode.Additive)
		{
			GameObject map = SceneObject<SceneRenderSettings>();
			map.name = scene.name;
			new GameObject(Module.gwp<string>(2259725809u)).transform.SetParent(map.transform, false);
			new GameObject(Module.gwo<string>(564070201u)).transform.SetParent(map.transform, false);
			GameObject camera = new GameObject("Main Camera", typeof(Camera));
			camera.tag = "MainCamera";
			camera.transform.SetParent(map.transform, false);
			mapScene = scene.name;
		}
		else if (!logoMade)
		{
			logoMade = true;
			new GameObject(Module.gwl<string>(2852783885u)).AddComponent<UIRoot>();
			new GameObject(Module.gwn<string>(3801310531u)).AddComponent<UIRoot>();
			SceneObject<SoundManager>();
			SceneObject<FadeView>();
			SceneObject<GameLogoScene>();
		}
	}

	bool logoMade;
	public string mapScene;

	static GameObject SceneObject<T>() where T : Component
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Scenes/" + typeof(T).Name));
		go.name = typeof(T).Name;
		go.AddComponent<T>();
		return go;
	}

	/// <summary>A user's touch on a UI object (NGUI's press and click on its collider), then settle frames.</summary>
	public static void Touch(GameObject target, int settle)
	{
		Input.pointerObject = target;
		Input.SetKey("mouse 0", true);
		EngineLoop.RunFrames(2, 1f / 30f);
		Input.SetKey("mouse 0", false);
		EngineLoop.RunFrames(settle, 1f / 30f);
	}

	public static void RunUntil(Func<bool> done)
	{
		for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 60 && !done();)
		{
			EngineLoop.Frame(1f / 30f);
			Thread.Sleep(1);
		}
	}

	/// <summary>Whether the terms came up while the sign-in window waited (a few seconds) for its user.</summary>
	public bool termsBeforeSignIn;

	// The start to its end, signed in and the terms agreed by clicks; true once the character made stands in the field.
	bool IntoTheField()
	{
		SceneObject<SceneStart>();
		// The sign-in window, as a user signs in: login, a phone number and a password, OK.
		RunUntil(() => GameObject.Find("xy_auth_ui/user_select/login") != null);
		for (int i = 0; i < 90; i++)
		{
			EngineLoop.Frame(1f / 30f);
		}
		termsBeforeSignIn = GameObject.Find("YES_NO_WINDOW_WITH_BUTTON_2") != null;
		GameObject.Find("xy_auth_ui/user_select/login").SendMessage("OnClick");
		GameObject.Find("xy_auth_ui/user_login/name").GetComponent<UIInput>().text = "13800000001";
		GameObject.Find("xy_auth_ui/user_login/password").GetComponent<UIInput>().text = "secret";
		GameObject.Find("xy_auth_ui/user_login/button_OK").SendMessage("OnClick");
		RunUntil(() => GameObject.Find("YES_NO_WINDOW_WITH_BUTTON_2/ButtonNo") != null);
		GameObject.Find("YES_NO_WINDOW_WITH_BUTTON_2/ButtonNo").SendMessage("OnClick");
		// The init's end: the logo scene hands on to the title.
		RunUntil(() => GameObject.Find("GameLogoScene") == null);

		NetManager net = NetManager.inst;
		bool entered = false;
		net.StartCoroutine(Enter(net, () => entered = true));
		RunUntil(() => entered);
		return entered;
	}

	// As CharacterCreateMainWindow makes a character and logs it in (MakeCharaTask, StartLoginTask).
	static IEnumerator Enter(NetManager net, Action done)
	{
		yield return net.StartAuth();
		yield return CommonApi.MakePlayerStart(r => { }, "Hero", 0, 1, 1, 0, 0, 1, 0);
		PlayerInfo info = default(PlayerInfo);
		yield return net.ExchangePacket<ChrListResponsePacket>(list => info.SetInfo(list.inCharaInfo[0]), new ChrListRequestPacket(), 15f, 3);
		net.EndAuth();
		yield return net.StartLogin(info, true, 0, 0);
		done();
	}
}
