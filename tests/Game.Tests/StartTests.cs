/*
 * Boots the host against a fresh server in each test and follows it from start-up to the lobby or
 * to an early stop. The cases are a first login with nickname checks, a second boot on the same
 * data folder, quitting from the lobby, a forced update and maintenance. Each test reads the
 * host's screen dumps and the server's logged requests. Asserting that a request is absent from
 * the server's output shows that a step was never reached.
 */
using Xunit;

namespace Game.Tests
{
	// From the program's start to the lobby, against the server stand-in.
	public class StartTests
	{
		[Fact]
		public void BootLogsInAsGuestCreatesThePlayerAndEntersTheLobby()
		{
			using (var run = new GameRun())
			{
				var host = run.StartHost();
				host.Expect(@"\(fcUIScene_Login_NickName\)", 60, true);
				Assert.Contains("GameData_Client.compress", run.Server.Output);
				Assert.Contains("account/login", run.Server.Output);

				// A name with a space or a symbol is refused with the game's message; nothing is sent.
				host.Send("type Ipt_NickName Bad Name");
				host.Send("click Btn_Create");
				host.Expect("Lbl_BoxDesc: Spaces are not allowed", 10, true);
				host.Send("click Btn_Yes");
				host.Send("type Ipt_NickName Bad!");
				host.Send("click Btn_Create");
				host.Expect("Lbl_BoxDesc: Symbols are not allowed", 10, true);
				host.Send("click Btn_Yes");
				// Both refusals happen in the host: the server never logged a player create.
				Assert.DoesNotContain("player/create", run.Server.Output);

				host.Send("type Ipt_NickName Tester");
				host.Send("click Btn_Create");
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
				host.Expect("UserName: Tester", 5, true);
				host.Expect(@"LevelValue: Lv\.1", 5, true);
				host.Expect(@"Gold_Number: \$ 10,000", 5, true);
				run.Server.Expect("START_COMMUNITY_REQ", 10);
				run.Server.Expect("player/shop/list", 10);
				run.Server.Expect("player/mailbox/check", 10);
			}
		}

		[Fact]
		public void SecondStartOfTheSameDeviceLogsStraightIn()
		{
			using (var run = new GameRun())
			{
				var first = run.ToLobby();
				first.Send("quit");
				Assert.True(first.WaitExit(20), first.Output);
				var host = run.StartHost();
				// Either scene is accepted, so a wrong boot into the nickname screen fails the
				// assertion below instead of timing out.
				host.Expect(@"\(fcUIScene_Lobby\)|\(fcUIScene_Login_NickName\)", 60, true);
				host.Expect("UserName: Tester", 5, true);
				Assert.DoesNotContain("fcUIScene_Login_NickName", host.Output);
			}
		}

		[Fact]
		public void TheBackKeyOnTheLobbyAsksAndQuits()
		{
			using (var run = new GameRun())
			{
				var host = run.ToLobby();
				run.Server.Send("tutorial Tester");
				run.Server.Expect("tutorial done", 10);
				host.Send("key Escape");
				host.Expect("Lbl_BoxDesc: Quit the game", 10, true);
				host.Send("click Btn_Yes");
				Assert.True(host.WaitExit(10), host.Output);
				// Quitting closes the community connection, which the server logs with its number.
				run.Server.Expect("community #[0-9]+ closed", 10);
			}
		}

		[Fact]
		public void ANewerAppVersionForcesTheUpdate()
		{
			using (var run = new GameRun("--app-version", "9.0.0"))
			{
				var host = run.StartHost();
				host.Expect("Lbl_BoxDesc: A new version is available", 60, true);
				host.Send("click Btn_Yes");
				// Accepting opens the update link, and the host exits before any login.
				host.Expect("OpenURL", 10);
				Assert.True(host.WaitExit(10), host.Output);
				Assert.DoesNotContain("account/login", run.Server.Output);
			}
		}

		[Fact]
		public void MaintenanceShowsItsBoxAndAnAdminKeyThatDoesNotMatchChangesNothing()
		{
			using (var run = new GameRun("--maintenance"))
			{
				var host = run.StartHost();
				host.Expect("02. ", 30);
				for (int i = 0; i < 4; i++)
					host.Send("click btn_admin");
				host.Expect(@"\(fcMsgBoxTextField\)", 10, true);
				host.Send("type Lbl_BoxDesc wrongkey");
				host.Send("click Btn_Yes");
				// A wrong key brings back the maintenance box, and no login follows.
				host.Expect("Lbl_BoxDesc: The server is under maintenance", 30, true);
				Assert.DoesNotContain("account/login", run.Server.Output);
			}
		}
	}
}
