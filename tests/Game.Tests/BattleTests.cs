using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	// The card battle through the host against the server stand-in's computer opponent. The tutorial a new player's
	// first battle plays is marked done first; the operator's "deal" and "offer" stack the draws and the
	// skill offers where a job needs a given hand or skill. Each class runs its own battle, in parallel.
	static class Battle
	{
		public static Proc Lobby(GameRun run)
		{
			Proc host = run.ToLobby();
			run.Server.Send("tutorial Tester");
			run.Server.Expect("tutorial done", 10);
			return host;
		}

		// Enters the battle of a league tile (0 practice against the computer, 1 the rookie league).
		public static void Enter(Proc host, int tile)
		{
			host.Send("click Item_League(Clone)" + tile);
			host.Expect(@"Lbl_BoxDesc: Enter the battle\?", 10, true);
			host.Send("click Btn_Yes");
			host.Expect(@"Lbl_GameTurn: Turn 1", 60, true);
		}

		// The screens the host shows now.
		public static string Screen(Proc host)
		{
			host.Send("show");
			host.Expect("^> show$", 10);
			Thread.Sleep(1000);
			string all = host.Output;
			return all.Substring(all.LastIndexOf("> show"));
		}

		public static bool SkillChoice(string s) { return s.Contains("Choose a skill") && s.Contains("Btn_Return/"); }
		public static bool CommandChoice(string s) { return s.Contains("Con_Command/Btn_Attack/"); }
		public static string Value(string s, string label) { return Regex.Match(s, label + ": (.*)").Groups[1].Value.Trim(); }

		// Plays on until a screen matches until: act gives the lines to send ("": none); without act or when it gives
		// null, the player skips its skill choice and calls on its command choice.
		public static string Play(Proc host, string until, double seconds, Func<string, string> act = null)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (true)
			{
				string s = Screen(host);
				if (Regex.IsMatch(s, until))
					return s;
				Assert.True(DateTime.UtcNow < end, "no '" + until + "' in:\n" + s);
				string line = act != null ? act(s) : null;
				if (line == null)
					line = SkillChoice(s) ? "click Btn_Return" : CommandChoice(s) ? "click Btn_EndTurn" : "";
				foreach (string l in (line ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries))
				{
					host.Send(l);
					Thread.Sleep(1000);
				}
			}
		}
	}

	public class BattleEntryTests
	{
		[Fact]
		public void TheLeagueTileChecksEntryMatchesOrCancelsAndStartsTheBattle()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				host.Send("click Item_League(Clone)2");		// the bronze league needs 100 exp
				host.Expect(@"Lbl_BoxDesc: Your level is too low for this league.\\nReach level 2 to enter.", 10, true);
				host.Send("click Btn_Yes");
				run.Server.Send("gold Tester -9500");
				run.Server.Expect("gold 500", 10);
				Thread.Sleep(1000);
				host.Send("click Item_League(Clone)1");		// the rookie league costs 1,000 gold
				host.Expect("Lbl_BoxDesc: Not enough gold to enter.", 10, true);
				host.Send("click Btn_Yes");
				Assert.DoesNotContain("matching #", run.Server.Output);

				run.Server.Send("gold Tester 9500");
				run.Server.Expect("gold 10000", 10);
				Thread.Sleep(1000);
				host.Send("click Item_League(Clone)1");
				host.Expect(@"Lbl_BoxDesc: Enter the battle\?", 10, true);
				host.Send("click Btn_Yes");
				host.Expect("Lbl_BoxDesc: Finding an opponent...", 10, true);
				host.Send("click Btn_No");
				run.Server.Expect("CANCEL_MATCHING_REQ", 10);
				Thread.Sleep(4000);
				Assert.DoesNotContain("START_BATTLE_REQ", run.Server.Output);

				// The practice battle against the computer shows both players.
				Battle.Enter(host, 0);
				string s = Battle.Screen(host);
				Assert.Matches(@"PlayerInfo_01 \(fcUI_BattlePlayerInfo_P1\)\n  Lbl_UserName: Tester\n  Lbl_Level: Lv. 1\n  Lbl_GameGold: \$ 9,900\n  Lbl_HP: 100", s);
				Assert.Matches(@"PlayerInfo_02 \(fcUI_BattlePlayerInfo_P2\)\n  Lbl_UserName: \w+\n  Lbl_Level: Lv. \d+\n  Lbl_GameGold: \$ [\d,]+\n  Lbl_HP: 100", s);

				// Leaving a battle against the computer goes back to the lobby at once.
				host.Send("click Btn_Exit");
				host.Expect(@"Lbl_BoxDesc: Leave the battle\?", 10, true);
				host.Send("click Btn_Yes");
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
				run.Server.Expect("FINISH_BATTLE_REQ", 5);
			}
		}
	}

	public class BattleTurnTests
	{
		[Fact]
		public void TurnsDealCardsOfferSkillsAndReachSuddenDeath()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				Battle.Enter(host, 0);
				run.Server.Send("deal Tester 101 201");
				run.Server.Send("offer Tester 1 2");	// Draw (no material card), Swap (one of the hand)
				run.Server.Expect("offer 1 2", 10);

				// Draw, then Swap with a picked card, then no skill; the pair of aces dealt shows as the hand's rank.
				var used = new List<string>();
				string s = Battle.Play(host, "Turn 10", 90, t =>
				{
					if (!Battle.SkillChoice(t))
						return null;
					if (used.Contains(Battle.Value(t, "Lbl_GameTurn")))
						return "";
					used.Add(Battle.Value(t, "Lbl_GameTurn"));
					return used.Count == 1 ? "click Skill_Icon(Clone)#1" : used.Count == 2 ? "click Skill_Icon(Clone)#2\nclick Cards/PLAYER01#1" : null;
				});
				Assert.True(used.Count >= 3, string.Join(",", used));
				host.Send("click Btn_Return");
				Assert.Contains("Lbl_PlayerTurnValue: My Turn", host.Output);
				Assert.Contains("Lbl_RankDetailInfo: A One Pair", host.Output);

				// Sudden death at the turn the data names: the bonus damage starts.
				host.Expect(@"\(fcUIScene_BattleSuddenDeath\)", 20, true);
				host.Expect("Lbl_Dmg: 10%", 10, true);

				// The small log opens the large one, which tells the turn's skills.
				host.Send("click B_Static_BattleLogSmall");
				host.Expect(@"\(fcUI_BattleLogLarge\)", 10, true);
				host.Expect("uses no skill", 10, true);
				s = Battle.Screen(host);
				Assert.True(Regex.IsMatch(s, @"Tester\[-\] uses \[\w+\]Draw\[-\][\s\S]*Tester\[-\] uses \[\w+\]Swap\[-\][\s\S]*Tester\[-\] uses no skill"), s);
			}
		}
	}

	public class BattleCommandTests
	{
		static readonly string[] Ranks = { "Royal Flush", "Straight Flush", "Four of a Kind", "Full House", "Flush", "Straight", "Three of a Kind", "Two Pair", "One Pair", "High Card" };

		[Fact]
		public void RaiseBankAndAttackWithThePreviewedDamage()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				Battle.Enter(host, 0);
				run.Server.Send("offer Tester 10");		// Hide: a hand card goes to the bank
				run.Server.Send("deal Tester 101 201");
				run.Server.Send("deal Tester foe 103 203 104 204");	// two pairs: the computer attacks
				run.Server.Expect("deal foe 103 203 104 204", 10);

				// An emoticon is sent and shown on the sender's side; a second one waits for the cooldown.
				host.Send("click Emoticon");
				host.Expect(@"Grid_Emoticon/Emo_Hello\(Clone\)/Lbl_Text: Hello!", 10, true);
				host.Send("click Emo_Hello(Clone)");
				host.Expect(@"Emoticon_Slot/Emo_Hello\(Clone\)/Lbl_Text: Hello!", 10, true);
				host.Send("click Emoticon");
				host.Send("click Emo_Sad(Clone)");
				host.Expect(@"Lbl_Notice: Wait \d+ s to send another emoticon.", 10, true);
				Assert.Single(Regex.Matches(run.Server.Output, "SEND_EMTICON_REQ"));

				// The hand-rank list (shown once the attack order is drawn) and its info popup.
				host.Expect(@"\(fcUI_PokerHands\)", 30, true);
				host.Send("click Spr_PlusBtn");
				host.Expect("1/Lbl_Name: Royal Flush", 10, true);
				host.Send("click Spr_Close");

				bool hidden = false, raised = false, banked = false;
				string preview = null, listed = null;
				string s = Battle.Play(host, @"PlayerInfo_02[^\[]*Lbl_HP: [1-9]\d\n", 120, t =>
				{
					if (Battle.SkillChoice(t) && !hidden)
					{
						hidden = true;
						return "click Skill_Icon(Clone)#1\nclick Cards/PLAYER01#1";
					}
					if (!Battle.CommandChoice(t) || preview != null)
						return null;
					if (!raised)
					{
						raised = true;
						return "click Btn_BettingPer\nclick Btn_10Up(Clone)#2\nclick Btn_Betting";
					}
					if (!banked && t.Contains("Btn_WildCard/Lbl_BtnWildCard: Bank"))
					{
						banked = true;
						return "click Btn_WildCard";
					}
					string rank = Battle.Value(t, "Lbl_RankDetailInfo");
					if (!banked || rank.Length == 0)
						return null;
					preview = Battle.Value(t, "Lbl_DamageValue");
					listed = Battle.Value(t, "Item_HandRank" + Array.FindIndex(Ranks, r => rank.EndsWith(r)) + "/Lbl_Damage");
					return "click Btn_Attack";
				});

				// The attack button previewed what the hand-rank list computes; the hit took as much from the computer.
				Assert.Equal(listed, preview);
				Assert.Contains("PlayerInfo_02 (fcUI_BattlePlayerInfo_P2)\n  Lbl_UserName: ", s);
				Assert.Equal((100 - int.Parse(preview)).ToString(), Regex.Match(s, @"PlayerInfo_02[^\[]*Lbl_HP: (\d+)").Groups[1].Value);
				Assert.Contains("Lbl_BettingRate: +20%", host.Output);
				Assert.Contains("Lbl_BetGold: $ 120", host.Output);	// the raise from 100 counts up to its last 20
				Battle.Play(host, @"PlayerInfo_01[^\[]*Lbl_HP: [1-9]\d\n", 60);	// the computer hits back
				host.Send("click B_Static_BattleLogSmall");
				host.Expect(@"Tester\[-\] raises", 10, true);
				s = Battle.Screen(host);
				Assert.Contains("Tester[-] uses a wild card", s);
				Assert.Contains("Tester[-] attacks with", s);
				Assert.Matches(@"\[FF5252\]\w+\[-\] attacks with Two Pair", s);
			}
		}
	}

	public class BattleTimerTests
	{
		[Fact]
		public void TheTurnTimerSkipsTheSkillAndCalls()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				Battle.Enter(host, 0);
				Battle.Play(host, "Btn_Return/Lbl_BtnReturnDesc", 60, t => "");
				int sent = Regex.Matches(run.Server.Output, "SELECT_SKILL_REQ").Count;
				host.Expect(@"Lbl_Num: [1-9]$", 20, true);		// the last seconds count down
				run.Server.Expect("SELECT_SKILL_REQ", 10);
				host.Expect(@"Con_Command/Btn_Attack/Lbl_Attack", 15, true);
				run.Server.Expect("END_TURN_REQ", 25);
				Assert.Equal(sent + 1, Regex.Matches(run.Server.Output, "SELECT_SKILL_REQ").Count);
				host.Send("click B_Static_BattleLogSmall");
				host.Expect(@"Tester\[-\] uses no skill", 10, true);
				host.Expect(@"Tester\[-\] calls", 10, true);
			}
		}
	}

	public class BattleLeagueTests
	{
		[Fact]
		public void ARoyalFlushWinsTheLeagueBattleWithTheJackpot()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				Battle.Enter(host, 1);
				Assert.Contains("Lbl_BoxDesc: Finding an opponent...", host.Output);
				run.Server.Send("offer Tester foe 11");	// the computer only peeks
				run.Server.Send("deal Tester 110 111 112 113 101");
				run.Server.Expect("deal 110 111 112 113 101", 10);
				Battle.Play(host, @"\(fcUIScene_BattleWin\)", 120, t =>
					Battle.CommandChoice(t) && t.Contains("Lbl_RankDetailInfo: Royal Flush") ? "click Btn_Attack" : null);
				host.Expect("Lbl_Reward: You won the battle!", 10, true);
				host.Expect(@"Lbl_RewardValue: [1-9]", 10, true);
				host.Expect(@"Lbl_GainExp: \+20", 10, true);
				Assert.Matches(@"GetJackpot \(fcUI_BattleGetJackpot\)\n  Lbl_Money: [1-9]", host.Output);

				host.Send("click Btn_Win");
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
				string gold = host.Expect(@"Gold_Number: \$ [\d,]+", 10, true);
				Assert.True(long.Parse(Regex.Replace(gold, @"\D", "")) > 10000, gold);
			}
		}

		[Fact]
		public void GivingUpTheLeagueBattleLosesAndTheBattleRestarts()
		{
			using (var run = new GameRun())
			{
				var host = Battle.Lobby(run);
				Battle.Enter(host, 1);
				host.Send("click Btn_Exit");
				host.Expect(@"Lbl_BoxDesc: You can give up from turn 3.", 10, true);
				host.Send("click Btn_Yes");
				Battle.Play(host, @"Lbl_GameTurn: Turn [3-9]", 60);
				host.Send("click Btn_Exit");
				host.Expect(@"Lbl_BoxDesc: Give Up", 10, true);
				host.Send("click Btn_Yes");
				host.Expect("Lbl_Reward: Better luck next time.", 20, true);
				host.Expect(@"Lbl_RewardValue: -[1-9]", 10, true);

				host.Send("click Btn_Restart");
				host.Expect(@"Lbl_BoxDesc: Play Again", 10, true);
				host.Send("click Btn_Yes");
				host.Expect(@"Lbl_GameTurn: Turn 1", 60, true);
				Assert.Equal(2, Regex.Matches(run.Server.Output, "START_BATTLE_REQ").Count);
			}
		}
	}

	// The rules the battle client previews with (fcAttackManager), on the shipped tables. They load the data in this
	// process, so they run after the parallel tests (the boot data test expects an unloaded table at its start).
	[CollectionDefinition("BattleRules", DisableParallelization = true)]
	public class BattleRulesCollection { }

	[Collection("BattleRules")]
	public class BattleRuleTests
	{
		static BattleRuleTests()
		{
			var packed = Server.DataPacker.PackAll(Repo.Data);
			foreach (var name in new[] { "GameData_Client", "GameText_ENG" })
				fcSingleton<fcLocalFileManager>.Instance.Save(name + ".bytes", Server.DataPacker.Compress(packed[name]), true);
			Assert.True(fcSingleton<fcDataManager>.Instance.LoadData());
		}

		// Cards by suit letter (H, D, S, C: keys 1xx..4xx) and number (2..14; the ace is key x01).
		static List<fcDataInfoCard> Cards(string hand)
		{
			return hand.Split(' ').Select(c => fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCard>(
				("HDSC".IndexOf(c[0]) + 1) * 100 + (c.Substring(1) == "14" ? 1 : int.Parse(c.Substring(1))), fcE_DATAINFO_TYPE.Card)).ToList();
		}

		static fcE_HAND_RANK_TYPE Rank(string hand, out string best)
		{
			List<fcDataInfoCard> attack;
			fcE_HAND_RANK_TYPE rank = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(Cards(hand), out attack);
			best = string.Join(" ", attack.Select(c => c.p_number));
			return rank;
		}

		[Theory]
		[InlineData("H14 H13 H12 H11 H10 C2 D3", fcE_HAND_RANK_TYPE.RoyalFlush, "14 13 12 11 10")]
		[InlineData("S9 S8 S7 S6 S5 S14", fcE_HAND_RANK_TYPE.StraightFlush, "9 8 7 6 5")]
		[InlineData("D14 D2 D3 D4 D5 H9", fcE_HAND_RANK_TYPE.StraightFlush, "5 4 3 2 14")]
		[InlineData("C7 H7 S7 D7 H2", fcE_HAND_RANK_TYPE.FourOfAKind, "7 7 7 7")]
		[InlineData("C9 H9 S9 D4 H4 S4", fcE_HAND_RANK_TYPE.FullHouse, "9 9 9 4 4")]
		[InlineData("C2 C9 C4 C11 C6 H3", fcE_HAND_RANK_TYPE.Flush, "11 9 6 4 2")]
		[InlineData("H14 D2 S3 C4 H5 D9", fcE_HAND_RANK_TYPE.Straight, "5 4 3 2 14")]
		[InlineData("H8 D9 S10 C11 H12 D12", fcE_HAND_RANK_TYPE.Straight, "12 11 10 9 8")]
		[InlineData("H6 D6 S6 C2 H9", fcE_HAND_RANK_TYPE.ThreeOfAKind, "6 6 6")]
		[InlineData("H3 D3 S12 C12 H9 D9 S2", fcE_HAND_RANK_TYPE.TwoPair, "12 12 9 9")]
		[InlineData("H5 D5 S9", fcE_HAND_RANK_TYPE.OnePair, "5 5")]
		[InlineData("H2 D4 S6 C8 H10 D12 S14", fcE_HAND_RANK_TYPE.HighCard, "14 12 10 8 6 4 2")]
		[InlineData("H2 D4 S6 C8 H10 D12", fcE_HAND_RANK_TYPE.None, "2 4 6 8 10 12")]
		public void HandRankFromTheCards(string hand, fcE_HAND_RANK_TYPE expected, string best_cards)
		{
			string best;
			Assert.Equal(expected, Rank(hand, out best));
			Assert.Equal(best_cards, best);
		}

		[Fact]
		public void DamageAddsTheCardBuffsThenTheTurnRate()
		{
			var cards = Cards("H10 D10 S3");
			var player = new fcPlayer("P", 0, 0, 0, 1, 1);
			player.p_card_list.Add(new fcCardInfo(1, cards[0], false, 20));
			player.p_card_list.Add(new fcCardInfo(2, cards[1], false, 10));
			player.p_card_list.Add(new fcCardInfo(3, cards[2], false, 50));
			List<fcDataInfoCard> attack;
			fcE_HAND_RANK_TYPE rank = fcSingleton<fcAttackManager>.Instance.GetCardAttackType(player.p_card_list, out attack);

			// Only the pair's buffs count; the turn rate starts at turn 10 and grows a step every 3 turns.
			Assert.Equal(30, player.GetAttackBuffRate(rank, attack));
			Assert.Equal(0, fcAttackManager.ComputeTurnPlusAttackRate(9));
			Assert.Equal(10, fcAttackManager.ComputeTurnPlusAttackRate(10));
			Assert.Equal(20, fcAttackManager.ComputeTurnPlusAttackRate(13));
			// One pair 10, +30% = 13, then +20% rounded up = 16.
			Assert.Equal(16, fcAttackManager.ComputeDamage(rank, 30, fcAttackManager.ComputeTurnPlusAttackRate(13)));
			Assert.Equal(100, fcAttackManager.ComputeDamage(fcE_HAND_RANK_TYPE.RoyalFlush, 0, 0));
		}

		[Theory]
		[InlineData(100, 1, 110)]
		[InlineData(100, 3, 130)]
		[InlineData(1234, 2, 1500)]
		[InlineData(95, 1, 100)]
		public void NextRaiseKeepsTwoLeadingDigits(long bet, int level, long next)
		{
			Assert.Equal(next, fcAttackManager.GetNextBettingGold(bet, level));
		}

		[Fact]
		public void TheDefendersRaiseStaysWithinItsGold()
		{
			// 120 gold does not reach the asked 130 but covers the least step (110): the raise is all it has.
			var defender = new fcPlayer("P", 0, 0, 0, 1, 1) { p_game_gold = 120 };
			var attacker = new fcPlayer("F", 0, 0, 0, 2, 2) { p_game_gold = 1000, p_first_player = true };
			Assert.Equal(120, fcAttackManager.GetCalculateNextBettingGold(defender, attacker, 100, 130));
		}

		class Hand : fcPlayer
		{
			public int _count;
			public Hand(int count, ulong no) : base("P", 0, 0, 0, no, (int)no) { _count = count; }
			public override int GetHaveCardCount() { return _count; }
		}

		static fcDataInfoSkill Skill(fcE_SKILL_TYPE type)
		{
			return Enumerable.Range(1, 12).Select(k => fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoSkill>(k, fcE_DATAINFO_TYPE.Skill)).First(s => s.p_skill_type == type);
		}

		[Fact]
		public void SkillUsabilityFollowsBothHands()
		{
			var full = new Hand(7, 1);
			var six = new Hand(6, 2);
			var empty = new Hand(0, 3);
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.GetCard), full, six));
			Assert.True(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.GetCard), six, full));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.GetCard), six, six));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.RemoveCard), six, empty));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.ChangeAllCard), empty, six));
			Assert.True(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.ChangeSelectCard), empty, six));

			// Peeking needs a hidden enemy card; the attack buff needs an own card without one.
			var cards = Cards("H2 H3");
			six.p_card_list.Add(new fcCardInfo(1, cards[0], true, 0));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.ShowEnemyCard), full, six));
			six.p_card_list.Add(new fcCardInfo(2, cards[1], false, 20));
			Assert.True(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.ShowEnemyCard), full, six));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.SetAttackBuff), full, empty));
			full.p_card_list.Add(new fcCardInfo(3, cards[0], false, 20));
			Assert.False(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.SetAttackBuff), full, empty));
			full.p_card_list.Add(new fcCardInfo(4, cards[1], false, 0));
			Assert.True(fcAttackManager.IsUseSkill(Skill(fcE_SKILL_TYPE.SetAttackBuff), full, empty));
		}
	}
}
