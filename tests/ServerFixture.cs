using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

// The stand-in game server on loopback with the game's NetManager connected to it; RunUntil drives the engine
// frame loop until the job's callback has come (10 s at most).
public abstract class ServerFixture : IDisposable
{
	protected readonly GameServer.LocalGameServer server = new GameServer.LocalGameServer();
	protected readonly NetManager net;

	protected ServerFixture()
	{
		server.Start(0);
		net = new GameObject("NetManager").AddComponent<NetManager>();
		Assert.True(net.Connect(new HostAndPort("127.0.0.1", server.Port)));
	}

	public virtual void Dispose()
	{
		net.Close();
		UnityEngine.Object.DestroyImmediate(net.gameObject);
		server.Stop();
	}

	/// <summary>A loopback port that no server listens on.</summary>
	internal static int FreePort()
	{
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		return port;
	}

	/// <summary>Marks the session logged in, as the start job leaves it (that job has its own tests).</summary>
	protected void LoggedIn()
	{
		typeof(NetManager).GetProperty("isLogined", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(net, true);
	}

	/// <summary>Makes the prepared veteran "Vet" and enters the field with it.</summary>
	protected void Veteran()
	{
		LoggedIn();
		ChrAddResponsePacket made = null;
		CommonApi.MakePlayerStart(r => made = r, "Vet", 0, 2, 3, 4, 5, 6, 7);
		RunUntil(() => made != null);
		MobfieldInResponse entered = null;
		net.ExchangePacket<MobfieldInResponse>(r => entered = r, new MobfieldInRequest(true, true, 1, made.CharacterNo, 0));
		RunUntil(() => entered != null);
	}

	/// <summary>Joins the web stand-in to the game server's accounts, as the stand-ins' Program does.</summary>
	internal static void JoinWeb(GameServer.LocalWebServer web, GameServer.LocalGameServer server)
	{
		typeof(GameServer.LocalWebServer).GetField("accounts", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(web,
			typeof(GameServer.LocalGameServer).GetProperty("Accounts", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server));
	}

	/// <summary>Loads the master tables (system data) as the start does, for a test that reads them.</summary>
	protected static void LoadSystemData()
	{
		for (System.Collections.IEnumerator load = GlobalResourceLoader.LoadSystemData(null, null, p => { }); load.MoveNext();)
		{
		}
	}

	/// <summary>The English string table (the shipped language's texts), for windows that show them.</summary>
	protected static void LoadEnglishStrings()
	{
		TextAsset text = (TextAsset)Resources.Load("Language/StringTable_English");
		StringTable.StringTableLoad(text.bytes, text.bytes.Length);
	}

	/// <summary>The sprite atlases the start leaves (one blank atlas for the main and the item sprites), for windows that
	/// show item icons.</summary>
	protected static void LoadAtlases()
	{
		AtlasPearArrayBuilder atlases = new AtlasPearArrayBuilder(new UIAtlas[1], null, null, null);
		AtlasResourcesDesc desc = new AtlasResourcesDesc();
		desc.main_atlases = new AtlasPearArrayDirector().Create(atlases);
		desc.item_atlases = new AtlasPearArrayDirector().Create(atlases);
		AtlasResources.inst.Initialize(desc);
	}

	/// <summary>Runs task, then done, as one coroutine.</summary>
	internal static System.Collections.IEnumerator Then(System.Collections.IEnumerator task, Action done)
	{
		yield return task;
		done();
	}

	/// <summary>Another player's request, on that player's own connection (the client's socket), answered before it returns.</summary>
	internal static T Exchange<T>(TcpSocketWrapper other, RequestPacket request) where T : ResponsePacket
	{
		T reply = null;
		for (System.Collections.IEnumerator exchange = other.exchangePaketTask<T>((r, e) => reply = r, request, 10); exchange.MoveNext();)
		{
			Thread.Sleep(2);
		}
		return reply;
	}

	/// <summary>Another player, named name, signed in on its own connection (the client's socket) and entered into the field
	/// as the character characterNo.</summary>
	internal static TcpSocketWrapper OtherPlayerInField(string name, out int characterNo)
	{
		TcpSocketWrapper other = new TcpSocketWrapper();
		Assert.True(other.setupSocket("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"))));
		ChrAddResponsePacket made = Exchange<ChrAddResponsePacket>(other, new ChrAddRequestPacket(name, 0, 2, 3, 4, 5, 6, 0));
		Exchange<MobfieldInResponse>(other, new MobfieldInRequest(true, true, 1, made.CharacterNo, 0));
		characterNo = made.CharacterNo;
		return other;
	}

	protected static void RunUntil(Func<bool> done)
	{
		for (Stopwatch watch = Stopwatch.StartNew(); watch.Elapsed.TotalSeconds < 10 && !done();)
		{
			EngineLoop.Frame(0.02f);
			Thread.Sleep(2);
		}
	}
}
