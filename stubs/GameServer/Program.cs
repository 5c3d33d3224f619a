// Stand-in of the game's server: the console program. "GameServer <port>" serves on http://127.0.0.1:<port>/
// until Ctrl+C (or until the process is ended).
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

			Server server = new Server(port);
			server.Start();
			Console.WriteLine("GameServer: serving on http://127.0.0.1:" + port + "/");

			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();

			server.Stop();
			Console.WriteLine("GameServer: stopped");
			return 0;
		}
	}
}
