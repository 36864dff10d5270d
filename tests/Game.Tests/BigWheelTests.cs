/*
 * Drives the big wheel mini game through a game host process and a test server: it sends clicks
 * and console lines, then waits for screen labels that match a regex. Enter takes a host that is
 * already in the lobby through the casino tile and its confirmation box into the wheel scene, and
 * every test uses it. Server commands set the chip balance ("give") and fix the next drawn slot
 * ("wheel") before a spin, so each outcome is known in advance. Each test checks both the host's
 * screen text and the server's log.
 */
using Xunit;

namespace Game.Tests
{
	// The big wheel mini game from the lobby's casino tile (OtherDataList: win rates 1,2,5,10,20,40 for panels 1-6;
	// slot 1 is panel 1, slot 2 panel 2; a chip is worth 1,000 gold). A new player has 10,000 gold and 10 chips.
	public class BigWheelTests
	{
		/// <summary>
		/// Returns the host it was given, so a call can wrap run.ToLobby() directly.
		/// </summary>
		static Proc Enter(Proc host)
		{
			host.Send("click Tgl_Casino");
			host.Send("click Scrollview_Casino/Grid/Item_League(Clone)0");
			host.Expect(@"Lbl_BoxDesc: Enter the Big Wheel\?", 10, true);
			host.Send("click Btn_Yes");
			host.Expect(@"\(fcUIScene_BigWheelMain\)", 30, true);
			return host;
		}

		[Fact]
		public void EntersTheWheelFromTheCasinoTileAndLeavesBackToTheLobby()
		{
			using (var run = new GameRun())
			{
				var host = run.ToLobby();
				// Raises the starting 10 chips to 3,000, which the next line waits for before
				// entering.
				run.Server.Send("give Tester 3 2990");
				host.Expect("Chip_Number: 3,000", 10, true);
				Enter(host);
				// Entering the wheel must make the client request the wheel list from the server.
				Assert.Contains("minigame/bigwheel/list", run.Server.Output);
				host.Expect("BW_BettingPanel/Lbl_Numb: 3,000", 5, true);
				host.Expect("Chip_1/betting_chip_0/Lbl_Num: 10$", 5, true);	// from 500 chips: the five steps of 1, 5, 10, 50, ... up to the balance
				host.Expect("Chip_5/betting_chip_4/Lbl_Num: 1K$", 5, true);
				host.Expect("Pannel_6/Lbl_40: x 40", 5, true);
				host.Send("click ExitBtn");
				host.Expect(@"Leave the Big Wheel\?", 5, true);
				host.Send("click Btn_Yes");
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
			}
		}

		[Fact]
		public void BetsTheChosenChipAndGreysTheChipsTheBalanceNoLongerCovers()
		{
			using (var run = new GameRun())
			{
				var host = Enter(run.ToLobby());
				host.Expect("Chip_5/betting_chip_4/Lbl_Num: 100", 5, true);	// under 500 chips: 1, 5, 10, 50, 100
				host.Send("click Pannel_2");	// no chip chosen yet: nothing
				host.Send("click betting_chip_1");
				host.Send("click Pannel_2");
				// One 5 chip is bet from the starting 10, which leaves 5.
				host.Expect("BW_BettingPanel/Lbl_Numb: 5$", 5, true);
				host.Expect("Lbl_ItemNumb: 15,000", 5, true);	// 5 x (2 + 1) x 1,000
				host.Send("click betting_chip_2");
				host.Expect("betting_chip_2 takes no touch", 5);	// 10 is more than the 5 left
				host.Send("click Pannel_2");	// still the 5 chip
				// The second 5 uses up the balance: 5 - 5 = 0.
				host.Expect("BW_BettingPanel/Lbl_Numb: 0$", 5, true);
				host.Expect("Pos_2/BettingChip\\(Clone\\)/Lbl_Num: 10$", 5, true);	// two 5s stacked as one 10
				host.Expect("Lbl_ItemNumb: 30,000", 5, true);
				host.Send("click Pannel_3");	// the 5 chip is greyed and let go at 0
				host.Send("click ResetBtn");
				// Reset gives back both bets, which restores the full 10.
				host.Expect("BW_BettingPanel/Lbl_Numb: 10$", 5, true);
				Assert.True(host.Absent("Pos_|Lbl_ItemNumb", 2));
				string wheel = host.Output;
				// Only output from after the wheel scene opened is searched for exceptions.
				Assert.DoesNotContain("Exception", wheel.Substring(wheel.IndexOf("BigWheelMain")));
				Assert.DoesNotContain("bigwheel/result", run.Server.Output);
			}
		}

		[Fact]
		public void SpinSendsTheBetsStopsOnTheDrawnSlotAndPaysTheServersBalance()
		{
			using (var run = new GameRun())
			{
				var host = Enter(run.ToLobby());
				host.Send("click StartBtn");
				host.Expect(@"Lbl_BoxDesc: Place a bet first\.", 5, true);
				host.Send("click Btn_Yes");
				host.Send("click betting_chip_0");
				host.Send("click Pannel_1");
				host.Send("click Pannel_6");
				// Two 1 chips on panels 1 and 6 leave 10 - 2 = 8.
				host.Expect("BW_BettingPanel/Lbl_Numb: 8$", 5, true);
				// Sets the next slot to 1, which is panel 1, so the bet on panel 1 wins.
				run.Server.Send("wheel Tester 1");
				run.Server.Expect("next wheel slot 1", 5);
				host.Send("click StartBtn");
				run.Server.Expect("bigwheel Tester: bets 1:1 6:1, slot 1 panel 1, won 2000 gold", 10);
				host.Expect("BW_MiniGameReward/Lbl_RewardValue: 2,000", 30, true);	// 1 x (1 + 1) x 1,000
				// 10,000 starting gold plus the 2,000 won.
				host.Expect(@"Gold_Number: \$ 12,000", 10, true);
				// The spin does not return the two chips that were bet.
				host.Expect("BW_BettingPanel/Lbl_Numb: 8$", 5, true);
				host.Expect("BW_RecordPanel/1/Lbl_Numb: x 1$", 5, true);
			}
		}

		[Fact]
		public void HelpOpensOnTheFirstVisitAndTheRecordPanelKeepsTheServersResults()
		{
			using (var run = new GameRun())
			{
				var host = Enter(run.ToLobby());
				host.Expect("4/Lbl_Info: Win the rate of the color the wheel stops on.", 5, true);
				host.Send("click Spr_BG");
				// The echoed "> wait 1" line confirms the host handled the earlier click before
				// "show" is checked.
				host.Send("wait 1");
				host.Send("show");
				host.Expect("^> wait 1$", 5);
				Assert.True(host.Absent("BWHelp", 2));
				host.Send("click TutorialBtn");
				host.Expect(@"\(fcUIPopup_BWHelp\)", 5, true);
				host.Send("click Spr_BG");

				host.Send("click betting_chip_0");
				host.Send("click Pannel_6");
				// Slot 2 is panel 2, so the only bet, on panel 6, loses.
				run.Server.Send("wheel Tester 2");
				run.Server.Expect("next wheel slot 2", 5);
				host.Send("click StartBtn");
				host.Expect("Lbl_BoxDesc: No win this time.", 30, true);
				host.Send("click Btn_Yes");
				host.Expect("BW_RecordPanel/1/Lbl_Numb: x 2$", 5, true);
				host.Expect("BW_BettingPanel/Lbl_Numb: 9$", 5, true);

				// After a restart, the record still comes from the server, and the help popup does
				// not open again.
				host.Send("quit");
				Assert.True(host.WaitExit(20), host.Output);
				host = run.StartHost();
				host.Expect(@"\(fcUIScene_Lobby\)", 60, true);
				Enter(host);
				host.Expect("BW_RecordPanel/1/Lbl_Numb: x 2$", 5, true);
				Assert.DoesNotContain("BWHelp", host.Output);
			}
		}
	}
}
