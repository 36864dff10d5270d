using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	// The first-game tutorial of a new player: ENTER in the lobby, SKILLCARD, COMMAND_BUTTON and ATTACKABLE
	// in the first battle, HIT on the opponent's turn, then the final dialog. Each tip waits for a tap on it.
	static class Tutorial
	{
		// Waits for the tip typed out in full and its touch prompt, then taps the tip.
		public static void Tap(Proc host, string tip)
		{
			host.Expect("Lbl_Tip: " + Regex.Escape(tip) + "$", 30, true);
			host.Expect("Lbl_Touch: ", 10, true);
			host.Send("click Spr_Tip");
		}

		static string Screen(Proc host)
		{
			host.Send("show");
			host.Expect("^> show$", 10);
			Thread.Sleep(300);
			string all = host.Output;
			return all.Substring(all.LastIndexOf("> show"));
		}

		// From the lobby of a new player to the final dialog; with check, also that the steps wait for their taps.
		public static Proc ToFinalDialog(GameRun run, bool check)
		{
			Proc host = run.ToLobby("Newbie");
			host.Expect("Lbl_Tip: Welcome! Let's learn how to battle.$", 30, true);
			if (check)
				Assert.True(host.Absent(@"Tutorial/Item_League", 2), "the tile is lifted before the tap");
			Tap(host, "Welcome! Let's learn how to battle.");
			host.Expect(@"^\[screen\] UI Root Global/Tutorial/Item_League\(Clone\)0 ", 10, true);	// the first league lifted
			host.Send("click Item_League(Clone)0");
			host.Expect(@"Lbl_BoxDesc: Enter the battle\?", 10, true);
			host.Send("click Btn_Yes");
			Tap(host, "Choose a skill card.");	// the player starts the first battle
			Thread.Sleep(1000);
			host.Send("click Btn_Return");
			host.Expect("Lbl_Tip: Call, raise or attack with your hand.$", 30, true);
			if (check)
			{
				host.Send("click Btn_EndTurn");
				host.Expect("Btn_EndTurn takes no touch", 10);
			}
			Tap(host, "Call, raise or attack with your hand.");
			host.Expect("^  Btn_EndTurn/Lbl_EndTurn: Call", 10, true);	// lifted above the dim block
			run.Server.Send("deal Newbie 101 201");
			host.Send("click Btn_EndTurn");
			// skip skills and call until a hand rank makes the attack tip come
			while (true)
			{
				string s = Screen(host);
				if (s.Contains("(fcTutorialManager)"))	// the next tip is on its way
					break;
				Assert.DoesNotContain("fcUIScene_BattleWin", s);
				if (s.Contains("Lbl_SkilSelectTitle_01: Choose a skill") && s.Contains("Btn_Return/"))
					host.Send("click Btn_Return");
				else if (s.Contains("Con_Command/Btn_EndTurn/"))
					host.Send("click Btn_EndTurn");
				Thread.Sleep(700);
			}
			Tap(host, "Make a hand rank to attack.");
			Tap(host, "Attack before time runs out!");
			Tap(host, "With a full hand you must attack.");
			host.Expect("^  Btn_Attack/Lbl_Attack: Attack", 15, true);
			host.Send("click Btn_Attack");
			Tap(host, "Stronger hands deal more damage.");	// the opponent's turn after the hit
			Tap(host, "Bring the opponent's HP to zero to win!");
			host.Expect(@"Lbl_BoxDesc: Skip the tutorial\?", 10, true);
			return host;
		}
	}

	public class TutorialStepTests
	{
		[Fact]
		public void ANewPlayerSeesTheStepsInOrderEachWaitingForItsTap()
		{
			using (var run = new GameRun())
			{
				var host = Tutorial.ToFinalDialog(run, true);
				Assert.DoesNotContain("TUTORIAL_COMPLETE_REQ", run.Server.Output);
				host.Send("click Btn_Yes");	// the battle goes on
				run.Server.Expect("TUTORIAL_COMPLETE_REQ", 10);
				host.Expect("Lbl_SkilSelectTitle_01: Choose a skill", 40, true);	// the player's next turn
			}
		}
	}

	public class TutorialCompleteTests
	{
		[Fact]
		public void CompletingItIsKeptByTheServerAndTheNextStartShowsNoTutorial()
		{
			using (var run = new GameRun())
			{
				var host = Tutorial.ToFinalDialog(run, false);
				host.Send("click Btn_No");	// ends the battle
				run.Server.Expect("TUTORIAL_COMPLETE_REQ", 10);
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
				host.Send("quit");
				Assert.True(host.WaitExit(20), host.Output);
				host = run.StartHost();
				host.Expect(@"\(fcUIScene_Lobby\)", 60, true);
				host.Expect("UserName: Newbie", 5, true);
				Thread.Sleep(2000);
				host.Send("show");
				host.Expect("^> show$", 10);
				Assert.True(host.Absent(@"\(fcTutorialManager\)", 2), host.Output);
			}
		}
	}
}
