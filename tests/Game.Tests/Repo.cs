using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

// Each test runs a host and a server in real time: two at a time keep their timers on time on a 2-core machine.
[assembly: Xunit.CollectionBehavior(MaxParallelThreads = 2)]

namespace Game.Tests
{
	// Where the repository is, and one persistent data folder for the in-process tests of this run.
	public static class Repo
	{
		public static readonly string Root = FindRoot();
		public static readonly string Data = Path.Combine(Root, "src", "Data");

		[ModuleInitializer]
		internal static void Init()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", dir);
		}

		static string FindRoot()
		{
			foreach (var a in typeof(Repo).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>())
				if (a.Key == "RepoRoot")
					return Path.GetFullPath(a.Value);
			return null;
		}
	}
}
