using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Game.Tests
{
	// Options, language and account link (the option screen), then notices and the server's pushes in the lobby;
	// the two groups run side by side.
	public class OptionsNoticeTests
	{
		// the device's stored options (PlayerPrefs) hold each "key<TAB>value"
		static void Stored(GameRun run, params string[] pairs)
		{
			// The file is read only after the host has exited, so Stored must follow a quit and
			// WaitExit.
			string prefs = File.ReadAllText(Path.Combine(run.Persistent, "PlayerPrefs.txt"));
			foreach (string pair in pairs)
				Assert.Contains("\t" + pair.Replace(' ', '\t') + "\n", prefs);
		}

		public class Options
		{
			[Fact]
			public void OptionsAreKeptAndInEffectAtTheNextStart()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					host.Send("click Option");
					host.Expect("Lbl_FPS: Frame Rate", 10, true);
					foreach (string button in new[] { "Tab_FPS_Low", "Btn_Mute_Bgm", "Btn_Mute_Effect", "Btn_Push_TimeReward" })
						host.Send("click " + button);
					host.Send("quit");
					Assert.True(host.WaitExit(20), host.Output);
					// After one press each: frame rate Low, both sounds muted, time-reward push
					// off.
					Stored(run, "FPS Low", "BackgroundSoundMute 1", "EffectSoundMute 1", "OnPushTimeReward 0");

					// Loaded at the start: the screen shows Low again, and a second press unmutes and turns push on.
					host = run.StartHost();
					host.Expect(@"\(fcUIScene_Lobby\)", 60, true);
					host.Send("click Option");
					host.Expect("Lbl_FPS: Frame Rate", 10, true);
					host.Send("click Btn_Mute_Bgm");
					host.Send("click Btn_Push_TimeReward");
					host.Send("quit");
					Assert.True(host.WaitExit(20), host.Output);
					// Only the background mute and push were pressed again, so they flip while
					// EffectSoundMute stays 1; flipping from the stored state shows the values
					// were loaded at start.
					Stored(run, "FPS Low", "BackgroundSoundMute 0", "EffectSoundMute 1", "OnPushTimeReward 1");
				}
			}

			[Fact]
			public void PickingALanguageAsksThenRestartsInIt()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					host.Send("click Option");
					host.Send("click Tab_Language");
					host.Expect("Lbl_Nation: Deutsch", 10, true);
					host.Send("click Item_Language(Clone)#2");
					host.Expect(@"Lbl_BoxDesc: Change the language to Deutsch\? The game will restart\.", 10, true);
					host.Send("click Btn_Yes");
					// After the restart the lobby shows German labels, and the server log shows
					// the German text was served.
					host.Expect("Label_Mail: Post", 60, true);
					host.Expect("Label_Shop: Laden", 10, true);
					Assert.Contains("GameText_DEU.compress -> 200", run.Server.Output);
				}
			}

			[Fact]
			public void ALanguageTheDataDoesNotAllowGivesWayToEnglish()
			{
				using (var run = new GameRun())
				{
					// A device set to French: the patch asks for French text, which the data has not.
					var env = new Dictionary<string, string> { { "GAME_VERSION_URL", "http://127.0.0.1:" + run.PortBase + "/" }, { "UNITY_PERSISTENT_PATH", run.Persistent }, { "UNITY_SYSTEM_LANGUAGE", "French" } };
					// Built by hand to add UNITY_SYSTEM_LANGUAGE; storing it in run.Host lets the
					// run's Dispose end it.
					var host = run.Host = new Proc(Path.Combine(AppContext.BaseDirectory, "Host.dll"), new List<string>(), env);
					host.Expect("Lbl_BtnCreateDesc: Create", 60, true);
					// The French text answers 404, yet the login screen still shows the English
					// "Create".
					Assert.Contains("GameText_FRA.compress -> 404", run.Server.Output);
					host.Send("type Ipt_NickName Tester");
					host.Send("click Btn_Create");
					host.Expect(@"\(fcUIScene_Lobby\)", 30, true);

					// English is the language in use: its row is the current one and does not ask.
					host.Send("click Option");
					host.Send("click Tab_Language");
					host.Expect("Lbl_Nation: Deutsch", 10, true);
					host.Send("click Item_Language(Clone)#1");
					// The wait and show give a possible box time to print before Absent looks for
					// it.
					host.Send("wait 1");
					host.Send("show");
					Assert.True(host.Absent("Change the language", 2), host.Output);
					// The Deutsch row still asks, so the silence on row #1 is not a broken list.
					host.Send("click Item_Language(Clone)#2");
					host.Expect("Lbl_BoxDesc: Change the language to Deutsch", 10, true);
				}
			}

			[Fact]
			public void SignInAnswersNotSignedInSoNothingIsLinkedAndNoUnlinkIsOffered()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					host.Send("click AccountLink");
					host.Expect("Lbl_GG_Desc: Not linked", 10, true);
					host.Send("click Btn_Google+");
					host.Expect("Google : not signed in", 5);
					host.Send("click Btn_Facebook");
					host.Expect("Facebook : not signed in", 5);
					host.Send("click Btn_Disconnet");
					// The unlink button is not on screen, so the host reports it as not found.
					host.Expect("error: not found: Btn_Disconnet", 5);
					host.Expect("Lbl_FB_Desc: Not linked", 5, true);
					// Neither sign-in reached the server's account/auth.
					Assert.DoesNotContain("account/auth", run.Server.Output);
				}
			}
		}

		public class Lobby
		{
			[Fact]
			public void NoticesHeraldJackpotAndGameInfo()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					// The admin console marks the tutorial done, so the next lobby entry runs its checks.
					host.Send("click Btn_CA");
					host.Send("type Input_CA tutorialset");
					run.Server.Expect("/admin -> 200", 10);

					run.Server.Send("notice Double gold weekend");
					host.Expect("Lbl_Notice: Double gold weekend", 10, true);
					run.Server.Send("jackpot Tester 5000");
					host.Expect(@"Label_Notice: Tester #\d+ won 5,000 gold in the jackpot!", 10, true);
					host.Expect(@"Label_Jackpot: \$ 95,000", 10, true);

					// The next lobby entry shows the newer board notice; the one after it, nothing new.
					run.Server.Send("kick Tester login");
					host.Expect("Lbl_BoxDesc: You were disconnected.", 10, true);
					host.Send("click Btn_Yes");
					host.Expect("Lbl_Desc: Double gold weekend", 30, true);
					// OK closes it once the lobby's requests are answered (no back key while one is pending).
					for (int i = 0; i < 5; i++)
					{
						host.Send("click Btn_Ok");
						// Waiting for the echo moves Expect's mark past it, so Absent then checks
						// only what the following show prints.
						host.Expect("> click Btn_Ok", 5);
						host.Send("show");
						// Up to five tries; the loop stops early once the notice popup is gone.
						if (host.Absent("Popup_Notice", 1))
							break;
					}
					run.Server.Send("kick Tester login");
					host.Expect("Lbl_BoxDesc: You were disconnected.", 10, true);
					host.Send("click Btn_Yes");
					// The absence check comes only after two notice fetches, so the board has been
					// asked before the screen is judged.
					run.Server.Expect("board/notice/get", 30);
					run.Server.Expect("board/notice/get", 30);
					host.Send("wait 1");
					host.Send("show");
					Assert.True(host.Absent("Lbl_Desc: Double gold weekend", 3), host.Output);

					host.Send("click Option");
					host.Send("click Tab_GameInfo");
					host.Expect(@"Lbl_MailAddress: \(support@localhost\)", 10, true);
					host.Send("click Btn_Condition");
					// The terms button makes the host print the URL it opens, on the server's
					// port.
					host.Expect(@"OpenURL http://127\.0\.0\.1:\d+/terms", 5);
				}
			}

			[Fact]
			public void ServerPushesUpdateTheLobbyAndNakAckDoesWhatItsProcessTypeSays()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					run.Server.Send("gold Tester 2500");
					run.Server.Send("exp Tester 300");
					host.Expect(@"LevelValue: Lv\.3", 10, true);
					host.Expect(@"Gold_Number: \$ 12,500", 5, true);
					run.Server.Send("give Tester 2 25");
					host.Expect("Carat_Number: 75", 10, true);
					run.Server.Send("take Tester 3 4");
					host.Expect("Chip_Number: 6", 10, true);
					// The item pushes make the host refetch the item list.
					Assert.Contains("player/item/list", run.Server.Output);
					run.Server.Send("quest Tester 1 7500");
					host.Send("click Menu_Achieve");
					host.Expect("Lbl_QuestAchievementRate: 7,500", 10, true);

					// A box only shows its message; quitting ends the program after it.
					run.Server.Send("kick Tester box");
					host.Expect("Lbl_BoxDesc: You were disconnected.", 10, true);
					host.Send("click Btn_Yes");
					run.Server.Send("kick Tester quit");
					host.Expect("Lbl_BoxDesc: You were disconnected by the administrator.", 10, true);
					host.Send("click Btn_Yes");
					// Only the "quit" kind ends the program after Yes; the "box" kind above leaves
					// it running.
					Assert.True(host.WaitExit(10), host.Output);
				}
			}

			[Fact]
			public void AnExpiredTokenSendsBackToTheLoginWhichSignsInAsGuestAgain()
			{
				using (var run = new GameRun())
				{
					var host = run.ToLobby();
					run.Server.Send("expire Tester");
					host.Expect("Lbl_BoxDesc: Your session expired. Please sign in again.", 10, true);
					host.Send("click Btn_Yes");
					// The host logs a login event as it signs in as guest again.
					host.Expect(@"LogEvent : .* 09\. ", 30);
					host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
					host.Expect("UserName: Tester", 5, true);
					// Expect skips past each match it returns, so these two calls need two login
					// requests in the server's output: the first boot's and the one after the
					// expiry.
					run.Server.Expect("account/login", 5);
					run.Server.Expect("account/login", 5);
				}
			}
		}
	}
}
