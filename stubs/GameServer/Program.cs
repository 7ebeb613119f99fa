// Stands in for the game server: listens on 127.0.0.1 at the port given as the first argument, and serves
// the web side (resource server and web API, LocalWebServer) at WEB_PORT (GameConstants.WebPort, default
// 8080), until Ctrl+C or SIGTERM.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer <port>");
				return 2;
			}
			LocalGameServer server = new LocalGameServer();
			server.Start(port);
			Console.WriteLine("listening on 127.0.0.1:" + server.Port);
			LocalWebServer web = new LocalWebServer();
			web.accounts = server.Accounts;
			web.Start(GameConstants.WebPort, LocalWebServer.FindServerFolder());
			Console.WriteLine("web on 127.0.0.1:" + web.Port);
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.WaitOne();
			web.Stop();
			server.Stop();
			return 0;
		}
	}
}
