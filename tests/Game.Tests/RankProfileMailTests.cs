/*
 * Drives a host booted into the lobby through the ranking, profile, emoticon, nickname, mail and
 * quest screens, each test in its own GameRun with a fresh server and data folder. Screen actions
 * go through Do, which sends a console line to the host and waits for the host's echo of that
 * line, so each step is handled before the next is sent; Back and Settle wrap Do with timed waits.
 * Server state is arranged by typing commands into the server's console and waiting for its
 * acknowledgement before touching the screen. Request counts come from Count over the server's
 * whole output so far.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Ranking, profile, nickname, mail and quests. The server holds five other players (Ace .. Ember) with
	// season 1 (ended) and season 2 (running) scores and league records; 5 rows a ranking page. Its console
	// marks the tutorial done (so back and close work), sends gifts by mail and sets quest progress.
	public class RankProfileMailTests
	{
		/// <summary>
		/// The ^ and $ anchors keep a longer command from matching, e.g. "&gt; click Item_Rank10"
		/// when "click Item_Rank1" was sent. Regex.Escape makes dots and parentheses in paths match
		/// literally.
		/// </summary>
		static void Do(Proc host, string line)
		{
			host.Send(line);
			host.Expect("^> " + Regex.Escape(line) + "$", 10);
		}

		/// <summary>
		/// Half a second of game time passes before the screen dump, so a Count or Absent that
		/// follows sees what the last click set off.
		/// </summary>
		static void Settle(Proc host)
		{
			Do(host, "wait 0.5");
			Do(host, "show");
		}

		// a close or back, between waits for a popup's input block to go
		static void Back(Proc host, string path = "Return")
		{
			// Without the first wait the click can land while the popup still blocks input. The
			// second wait lets the close finish before the next step.
			Do(host, "wait 0.4");
			Do(host, "click " + path);
			Do(host, "wait 0.4");
		}

		/// <summary>
		/// The tutorial command names Tester, the player that ToLobby's nickname step makes, so it
		/// can only be sent once the lobby is reached. Waiting for "tutorial done" keeps the host's
		/// next step from racing the change.
		/// </summary>
		static Proc Lobby(GameRun run)
		{
			var host = run.ToLobby();
			run.Server.Send("tutorial Tester");
			run.Server.Expect("tutorial done", 10);
			return host;
		}

		/// <summary>
		/// Counts non-overlapping literal matches over all output so far, including lines Expect
		/// has already passed; two "ranking/list" log lines give 2.
		/// </summary>
		static int Count(Proc p, string text) { return Regex.Matches(p.Output, Regex.Escape(text)).Count; }

		[Fact]
		public void RankingSeasonsPagesRowsAndTheSeasonReward()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				Do(host, "click Menu_Rank");
				host.Expect("Label_Season: Season 2", 10, true);
				// Tester ranks sixth behind the five seeded players. With five rows a page, that
				// makes page 1 of 2, and Tester heads page 2.
				host.Expect("MyRank/Lbl_Rank: #6", 5, true);
				host.Expect("Page/Lbl_Address: 1/2", 5, true);
				Do(host, "click Btn_NextPage");
				host.Expect("Item_Rank0/Lbl_NickName: Tester", 10, true);
				// Btn_Prev steps back a season, not a page, so the label turns to Season 1.
				Do(host, "click Btn_Prev");
				host.Expect("Label_Season: Season 1", 10, true);
				host.Expect(@"Item_Rank0/Lbl_Gold: \$ 100,000", 5, true);
				Do(host, "click Item_Rank1");
				host.Expect(@"Popup_User_Info \(", 10, true);
				host.Expect("Lbl_NickName: Blaze", 5, true);
				Back(host, "Popup_User_Info/Btn_Close");

				// Season 1's wins quest is done: its reward is claimed in the season reward popup.
				run.Server.Send("quest Tester 6 10");
				// The server's reply line confirms the quest count before the reward popup is
				// opened.
				run.Server.Expect("quest 6 count 10", 10);
				Do(host, "click Btn_Reward");
				host.Expect("Lbl_Title: Season 1 Reward", 10, true);
				host.Expect("Quest1/Lbl_State: Receive", 5, true);
				Do(host, "click Quest1/Reward");
				// The claim is checked on both sides: the server logs the reward request with
				// status 200, then the host relabels the row Complete.
				run.Server.Expect("quest/reward -> 200", 10);
				host.Expect("Quest1/Lbl_State: Complete", 10, true);
				// The claim opens Popup_Receive, which is closed through its own OK button.
				Back(host, "Popup_Receive/Btn_OK");
				Do(host, "click Spr_Info");
				host.Expect("Lbl_Title: Season Ranks", 10, true);
			}
		}

		[Fact]
		public void TheRankingCacheAnswersARepeatWithinThirtySeconds()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				Do(host, "click Menu_Rank");
				host.Expect("Item_Rank0/Lbl_NickName: Ember", 10, true);
				Do(host, "click Tab_Gold");
				host.Expect(@"Item_Rank0/Lbl_Gold: \$ 260,000", 10, true);
				// Opening the ranking and switching to the gold tab have made two list requests so
				// far.
				Assert.Equal(2, Count(run.Server, "ranking/list"));
				Do(host, "click Tab_SeasonGold");
				host.Expect(@"Item_Rank0/Lbl_Gold: \$ 50,000", 10, true);
				Back(host);
				Do(host, "click Menu_Rank");
				Settle(host);
				// Within thirty seconds, neither the season gold tab nor reopening the ranking
				// after Back adds a list request: the count stays at 2. Only one select is logged
				// in the whole test.
				Assert.Equal(2, Count(run.Server, "ranking/list"));
				Assert.Equal(1, Count(run.Server, "ranking/select"));
			}
		}

		[Fact]
		public void ProfileIconCardImageCountryAndHistory()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				// The give reaches the server before the profile opens, and its count line is
				// awaited, so the profile reads the new inventory.
				run.Server.Send("give Tester 1002 1");
				run.Server.Expect("item 1002 count 1", 10);
				Do(host, "click Profile");
				// A new player has played no games, so the record reads 0 W / 0 L.
				host.Expect("Lbl_RecordInfo: 0 W / 0 L", 10, true);
				Do(host, "click ProfileImage");
				Do(host, "click Item_PlayerIcon1");
				Do(host, "click Btn_Select");
				// The icon choice is confirmed by the server's 200 log line rather than by the
				// screen.
				run.Server.Expect("icon/change -> 200", 10);
				Back(host, "Popup_IconSelect/Btn_Close");

				// Unowned card backs: one the shop sells leads to the shop, a season's reward to its popup.
				Do(host, "click CardImage");
				Do(host, "click Item_PlayerIcon1");
				host.Expect("Lbl_ImageInfo: .*Gold Card Back", 10, true);
				Do(host, "click Btn_Select");
				host.Expect("Return/Lbl_return: Shop", 10, true);
				Back(host);
				Do(host, "click CardImage");
				Do(host, "click Item_PlayerIcon2");
				host.Expect("The season 2 reward for Season Wins", 10, true);
				Do(host, "click Btn_Select");
				host.Expect("Lbl_Title: Season 2 Reward", 10, true);
				Back(host, "Spr_Close");
				Back(host);
				Do(host, "click Edit_Country");
				Do(host, "click Item_Country1");
				Do(host, "click Btn_Select");
				host.Expect("Lbl_CountryName: Korea", 10, true);
				// Neither unowned card back was applied: the server never logged a card image
				// change, while the country change went through.
				Assert.DoesNotContain("cardimage/change", run.Server.Output);

				// Another player's history, from the ranking.
				Back(host);
				Do(host, "click Menu_Rank");
				// The ranking opens on season 2, where row 1 is Dealer; in the season 1 list Blaze
				// holds that row.
				host.Expect("Item_Rank1/Lbl_NickName: Dealer", 10, true);
				Do(host, "click Item_Rank1");
				host.Expect(@"Popup_User_Info \(", 10, true);
				Do(host, "click Btn_History");
				host.Expect("Item_History0/Lbl_PlayerName: Ember", 10, true);
				// The history is seen from Dealer's side: a loss to Ember costing 1,000.
				host.Expect("Item_History0/Lbl_Outcome: Lose -1,000", 5, true);
			}
		}

		[Fact]
		public void TheEmoticonDeckByDragAndDrop()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				run.Server.Send("give Tester 1205 1");
				run.Server.Expect("item 1205 count 1", 10);
				Do(host, "click Profile");
				Do(host, "click EmoticonImage");
				// The deck's slot 1 starts with Hello, and list entry 4 shows Well played.
				host.Expect("Deck/Slot1/Emo_Hello.*: Hello!", 10, true);
				host.Expect("Item_Emoticon4/EmoPos/Emo_WellPlayed.*: Well played!", 5, true);
				// The drag moves entry 4 into the deck. The server's change log comes before the
				// slot and in-use labels update.
				Do(host, "drag Item_Emoticon4");
				run.Server.Expect("emoticon/change -> 200", 10);
				host.Expect("Deck/Slot1/Emo_WellPlayed.*: Well played!", 10, true);
				host.Expect("Item_Emoticon4/InUse/Lbl_InUse: In use", 5, true);
			}
		}

		[Fact]
		public void NicknameChangeAndRecordReset()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				Do(host, "click Profile");
				Do(host, "click Edit_Nickname");
				host.Expect("Grid/Btn_Ok/Lbl_Value: 50", 10, true);
				Do(host, "type Input_Nickname Bad!");
				Do(host, "click Btn_Ok");
				// Bad! is refused with the symbols message; Btn_Yes dismisses it and the input is
				// typed again.
				host.Expect("Lbl_BoxDesc: Symbols are not allowed", 10, true);
				Do(host, "click Btn_Yes");
				Do(host, "type Input_Nickname Ace");
				Do(host, "click Btn_Ok");
				// Ace belongs to a seeded player, so the server answers 200 with an error and the
				// box that follows is dismissed.
				run.Server.Expect("nickname/change -> 200 error", 10);
				Do(host, "click Btn_Yes");
				Do(host, "type Input_Nickname Newname");
				Do(host, "click Btn_Ok");
				host.Expect("Lbl_Player: Newname", 10, true);
				// The change costs the 50 carats shown on the OK button, taking the new player's
				// 50 down to 0.
				host.Expect("Carat_Number: 0", 5, true);

				// A record reset ticket pays instead of carats.
				run.Server.Send("give Newname 301 1");
				// The item goes to the new name, since the change has already gone through on the
				// server.
				run.Server.Expect("item 301 count 1", 10);
				Do(host, "click Reset");
				// The trailing $ anchors the price at exactly 1, so a value such as 10 would not
				// match.
				host.Expect("Grid/Btn_Ok/Lbl_Value: 1$", 10, true);
				Do(host, "click Btn_Ok");
				run.Server.Expect("score/reset -> 200 ok", 10);
				// With the ticket paying, the carat label never shows a negative count.
				Assert.DoesNotContain("Carat_Number: -", host.Output);
			}
		}

		[Fact]
		public void MailBadgeListMoreReceiveAndTheDailyCheck()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				// Eleven mails, the i-th holding i × 1,000, so amounts run from 1,000 to 11,000.
				// The server reports 11 mails once all are in.
				for (int i = 1; i <= 11; i++)
					run.Server.Send("mail Tester 1 " + i * 1000);
				run.Server.Expect("mails 11", 10);
				Settle(host);
				// The badge path must resolve to a node: Absent requires that no "not found" line
				// follows within half a second.
				Do(host, "click Menu_Mail/Spr_Icon/UI_Notification");
				Assert.True(host.Absent("not found", 0.5));
				Do(host, "click Menu_Mail");
				// The first page holds ten mails, Item_Gift0 to Item_Gift9, the last with 10,000.
				// More loads Item_Gift10 with 11,000.
				host.Expect("Item_Gift9/Grid_Icon/UI_ItemIcon/Lbl_ItemCount: 10,000", 10, true);
				Do(host, "click More");
				host.Expect("Item_Gift10/Grid_Icon/UI_ItemIcon/Lbl_ItemCount: 11,000", 10, true);
				Do(host, "click Item_Gift0/Btn_OK");
				host.Expect("Grid_Icon/UI_ItemIcon2/Animation/Lbl_ItemCount: 1,000", 10, true);
				// Receiving row 0's 1,000 lifts the starting $ 10,000 to $ 11,000.
				host.Expect(@"Gold_Number: \$ 11,000", 5, true);
				Back(host, "Popup_Receive/Btn_OK");
				Back(host);
				host.Expect(@"\(fcUIScene_Lobby\)", 10, true);
				// Opening, paging and receiving add no mailbox check: the only one logged came
				// with the lobby entry.
				Assert.Equal(1, Count(run.Server, "mailbox/check"));
			}
		}

		[Fact]
		public void QuestProgressRewardAndAnUnfinishedQuest()
		{
			using (var run = new GameRun())
			{
				var host = Lobby(run);
				Do(host, "click Menu_Achieve");
				// The gold quest starts at 0 of 10,000. The bracketed part is escaped so it
				// matches literally.
				host.Expect(@"Item_Achieve0/Lbl_QuestAchievementRate: 0\[333770FF\]/10,000", 10, true);
				Do(host, "click Item_Achieve0/Btn_Receive");
				// Before the target is met there is no receive button, so the host reports the
				// path not found.
				host.Expect("not found: Item_Achieve0/Btn_Receive", 5);

				// Gold received counts for the gold quest (the server's QuestListAck).
				run.Server.Send("mail Tester 1 12000");
				// The 12,000 gift passes the 10,000 target, so after it is received the quest
				// offers Receive.
				run.Server.Expect("mails 1", 10);
				Back(host);
				Do(host, "click Menu_Mail");
				host.Expect("Item_Gift0/Grid_Icon/UI_ItemIcon/Lbl_ItemCount: 12,000", 10, true);
				Do(host, "click Item_Gift0/Btn_OK");
				Back(host, "Popup_Receive/Btn_OK");
				Back(host);
				Do(host, "click Menu_Achieve");
				host.Expect("Item_Achieve0/Btn_Receive/Lbl_BtnReceiveDesc: Receive", 10, true);
				Do(host, "click Item_Achieve0/Btn_Receive");
				host.Expect("Grid_Icon/UI_ItemIcon2/Animation/Lbl_ItemCount: 1,000", 10, true);
				// The claim pays 1,000, and the same quest line moves on to level 2.
				host.Expect(@"Item_Achieve0/Lbl_QuestName: .*Lv\.2.*Gold Collector", 5, true);
				Assert.Single(Regex.Matches(run.Server.Output, "quest/reward -> 200 ok"));
			}
		}
	}
}
