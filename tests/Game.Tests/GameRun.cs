using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace Game.Tests
{
	// Runs the server stand-in and the host as their README commands do, each on its own ports and data folder;
	// a test acts as the person at the touch screen through the host's standard input.
	public sealed class GameRun : IDisposable
	{
		static int s_next;
		static readonly string Bin = AppContext.BaseDirectory;

		public readonly int PortBase = FreePortBase();
		public readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-run-" + Guid.NewGuid().ToString("N"));
		readonly string[] _server_args;
		public Proc Server;
		public Proc Host;

		public GameRun(params string[] server_args)
		{
			Directory.CreateDirectory(Persistent);
			_server_args = server_args;
			StartServer();
		}

		// Starts the server stand-in (again: a new one on the same ports, with its state in memory lost).
		public void StartServer()
		{
			Server?.Dispose();
			var args = new List<string> { "--port-base", PortBase.ToString(), "--data", Repo.Data };
			args.AddRange(_server_args);
			Server = new Proc(Path.Combine(Bin, "Server.dll"), args, null);
			// Up once it says so: its ports are then its own, not another run's.
			Server.Expect("listening on 127.0.0.1: http " + PortBase + ",", 15);
		}

		// A port base whose four ports (N, N+21, N+22, N+23) are free now.
		static int FreePortBase()
		{
			while (true)
			{
				int port_base = 20000 + (Environment.ProcessId % 10) * 1000 + Interlocked.Increment(ref s_next) % 33 * 30;	// below the ephemeral ports
				try
				{
					foreach (int p in new[] { port_base, port_base + 21, port_base + 22, port_base + 23 })
					{
						var l = new TcpListener(System.Net.IPAddress.Loopback, p);
						l.Start();
						l.Stop();
					}
					return port_base;
				}
				catch (SocketException) { }
			}
		}

		// Starts the host (again, for a second start of the same device: same data folder).
		public Proc StartHost()
		{
			Host?.Dispose();
			var env = new Dictionary<string, string> {
				{ "GAME_VERSION_URL", "http://127.0.0.1:" + PortBase + "/" },
				{ "UNITY_PERSISTENT_PATH", Persistent } };
			Host = new Proc(Path.Combine(Bin, "Host.dll"), new List<string>(), env);
			return Host;
		}

		// Boots to the lobby with a new guest account named name.
		public Proc ToLobby(string name = "Tester")
		{
			Proc host = StartHost();
			host.Expect(@"\(fcUIScene_Login_NickName\)", 60, true);
			host.Send("type Ipt_NickName " + name);
			host.Send("click Btn_Create");
			host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
			return host;
		}

		public void Dispose()
		{
			Host?.Dispose();
			Server.Dispose();
			try { Directory.Delete(Persistent, true); } catch (IOException) { }
		}
	}

	public sealed class Proc : IDisposable
	{
		readonly Process _p;
		readonly List<string> _lines = new List<string>();
		int _read;

		public Proc(string dll, List<string> args, Dictionary<string, string> env)
		{
			var psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(dll) };
			psi.ArgumentList.Add(dll);
			foreach (string a in args) psi.ArgumentList.Add(a);
			if (env != null) foreach (var kv in env) psi.Environment[kv.Key] = kv.Value;
			_p = new Process { StartInfo = psi };
			_p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (_lines) { _lines.Add(e.Data); Monitor.PulseAll(_lines); } };
			_p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (_lines) { _lines.Add("stderr: " + e.Data); Monitor.PulseAll(_lines); } };
			_p.Start();
			_p.BeginOutputReadLine();
			_p.BeginErrorReadLine();
		}

		public string Output { get { lock (_lines) return string.Join("\n", _lines); } }
		public bool HasExited => _p.WaitForExit(0);

		public void Send(string line) { _p.StandardInput.WriteLine(line); _p.StandardInput.Flush(); }

		// Waits for a line matching pattern after the last one matched; with show, asks the host to show its screens meanwhile.
		public string Expect(string pattern, double seconds, bool show = false)
		{
			var re = new Regex(pattern);
			DateTime end = DateTime.UtcNow.AddSeconds(seconds), next_show = DateTime.UtcNow;
			lock (_lines)
			{
				while (true)
				{
					for (; _read < _lines.Count; _read++)
						if (re.IsMatch(_lines[_read]))
							return _lines[_read++];
					if (DateTime.UtcNow > end)
						throw new Exception("no line matching '" + pattern + "' in:\n" + string.Join("\n", _lines));
					if (show && DateTime.UtcNow >= next_show && !HasExited)
					{
						Send("show");
						next_show = DateTime.UtcNow.AddSeconds(1);
					}
					Monitor.Wait(_lines, 200);
				}
			}
		}

		// True when no line after the last match matches pattern within the given time.
		public bool Absent(string pattern, double seconds)
		{
			int from = _read;
			Thread.Sleep(TimeSpan.FromSeconds(seconds));
			lock (_lines)
				for (int i = from; i < _lines.Count; i++)
					if (Regex.IsMatch(_lines[i], pattern))
						return false;
			return true;
		}

		public bool WaitExit(double seconds) => _p.WaitForExit(TimeSpan.FromSeconds(seconds));

		public void Dispose()
		{
			try { if (!_p.HasExited) _p.Kill(true); } catch (InvalidOperationException) { }
			_p.WaitForExit(5000);
			_p.Dispose();
		}
	}
}
