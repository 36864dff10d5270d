// Stand-in for the game's servers: entry point. Serves the CDN and the web API over HTTP and the
// matching, battle and community TCP servers on 127.0.0.1 until killed; "pack" writes the packed
// data files into src/Resources and exits.
using System;
using System.IO;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static int HttpPort, MatchingPort, BattlePort, CommunityPort;
		public static string AppVersion = "1.0.0";
		public static bool Maintenance;
		public static string DataDir;

		public static int Main(string[] args)
		{
			int port_base = 18080;
			bool pack = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port-base": port_base = int.Parse(args[++i]); break;
					case "--data": DataDir = args[++i]; break;
					case "--app-version": AppVersion = args[++i]; break;
					case "--maintenance": Maintenance = true; break;
					case "pack": pack = true; break;
					default: Console.Error.WriteLine("unknown argument: " + args[i]); return 2;
				}
			}
			string repo = FindRepo();
			if (DataDir == null)
			{
				if (repo == null) { Console.Error.WriteLine("src/Data not found: pass --data <dir>"); return 2; }
				DataDir = Path.Combine(repo, "src", "Data");
			}
			if (pack)
			{
				if (repo == null) { Console.Error.WriteLine("repository not found"); return 2; }
				DataPacker.WriteResources(DataDir, Path.Combine(repo, "src", "Resources"));
				Console.WriteLine("packed " + DataDir + " into " + Path.Combine(repo, "src", "Resources"));
				return 0;
			}

			HttpPort = port_base;
			MatchingPort = port_base + 21;
			BattlePort = port_base + 22;
			CommunityPort = port_base + 23;

			World.Init(DataDir);
			new MatchingServer().Start(MatchingPort);
			new BattleServer().Start(BattlePort);
			new CommunityServer().Start(CommunityPort);
			WebServer.Start(HttpPort);
			Log("listening on 127.0.0.1: http " + HttpPort + ", matching " + MatchingPort + ", battle " + BattlePort + ", community " + CommunityPort);
			CommunityServer.ReadConsole();
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		// the repository root: the first folder upwards (from the program's folder, then the
		// current one) that holds src/Game.csproj
		static string FindRepo()
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
			{
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					if (File.Exists(Path.Combine(d.FullName, "src", "Game.csproj")))
						return d.FullName;
				}
			}
			return null;
		}

		static readonly object _log_lock = new object();
		public static void Log(string line)
		{
			lock (_log_lock) Console.WriteLine(line);
		}
	}
}
