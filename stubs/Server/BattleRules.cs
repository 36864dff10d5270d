// Stand-in for the game's battle server: the battle rules as the client computes them
// (fcAttackManager): hand rank from the cards, damage from the HandRank table's Attack plus buffs %
// and the turn rate, the next betting gold, and what the call / raise of a player costs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public class Card
	{
		public int Uid, Key, Number, Suit, Buff;	// Suit: fcE_CARD_TYPE (1 Heart, 2 Dia, 3 Spade, 4 Clover)
		public bool Shown;
	}

	public static class BattleRules
	{
		// fcE_HAND_RANK_TYPE: 0 None, 1 RoyalFlush .. 10 HighCard (the HandRank sheet's Type names)
		public const int NONE = 0, ROYAL = 1, STRAIGHT_FLUSH = 2, FOUR = 3, FULL_HOUSE = 4, FLUSH = 5, STRAIGHT = 6, THREE = 7, TWO_PAIR = 8, ONE_PAIR = 9, HIGH_CARD = 10;
		public static readonly string[] RANK_NAMES = { "None", "RoyalFlush", "StraightFlush", "FourOfAKind", "FullHouse", "Flush", "Straight", "ThreeOfAKind", "TwoPair", "OnePair", "HighCard" };
		public static readonly string[] SUITS = { "None", "Heart", "Dia", "Spade", "Clover" };

		public static int Suit(string name) { return Math.Max(0, Array.IndexOf(SUITS, name)); }

		public static Card NewCard(int key, int uid)
		{
			var row = Data.Row("Card", key);
			return new Card { Uid = uid, Key = key, Number = Data.Int(row, "Number"), Suit = Suit(Data.Str(row, "CardType")) };
		}

		public static Dictionary<string, string> RankRow(int rank)
		{
			return Data.Rows("HandRank").FirstOrDefault(r => Data.Str(r, "Type") == RANK_NAMES[rank]);
		}

		// GetCardAttackType: the rank of a hand and the cards that make it (best first)
		public static int Rank(List<Card> hand, out List<Card> used)
		{
			used = hand.OrderByDescending(c => c.Number).ToList();
			if (hand.Count < 2) return NONE;
			List<Card> sorted = used;
			var groups = sorted.GroupBy(c => c.Number).Select(g => g.ToList()).ToList();
			var flush = sorted.GroupBy(c => c.Suit).Select(g => g.ToList()).FirstOrDefault(g => g.Count >= 5);
			List<Card> run = flush != null ? Straight(flush) : null;
			if (run != null) { used = run; return run[0].Number == 14 ? ROYAL : STRAIGHT_FLUSH; }
			var four = groups.FirstOrDefault(g => g.Count == 4);
			if (four != null) { used = four; return FOUR; }
			var trips = groups.Where(g => g.Count == 3).ToList();
			var pairs = groups.Where(g => g.Count == 2).ToList();
			if (trips.Count > 0 && (pairs.Count > 0 || trips.Count > 1))
			{
				used = trips[0].Concat(pairs.Count > 0 ? pairs[0] : trips[1].Take(2)).ToList();
				return FULL_HOUSE;
			}
			if (flush != null) { used = flush.Take(5).ToList(); return FLUSH; }
			run = Straight(sorted);
			if (run != null) { used = run; return STRAIGHT; }
			if (trips.Count > 0) { used = trips[0]; return THREE; }
			if (pairs.Count > 1) { used = pairs[0].Concat(pairs[1]).ToList(); return TWO_PAIR; }
			if (pairs.Count == 1) { used = pairs[0]; return ONE_PAIR; }
			return hand.Count >= 7 ? HIGH_CARD : NONE;
		}

		// the highest run of five numbers (one card each), or 5-4-3-2-A
		static List<Card> Straight(List<Card> cards)
		{
			var one = cards.OrderByDescending(c => c.Number).GroupBy(c => c.Number).Select(g => g.First()).ToList();
			for (int i = 0; i + 5 <= one.Count; i++)
				if (one[i].Number - one[i + 4].Number == 4) return one.GetRange(i, 5);
			var wheel = new[] { 5, 4, 3, 2, 14 }.Select(n => one.FirstOrDefault(c => c.Number == n)).ToList();
			return wheel.All(c => c != null) ? wheel : null;
		}

		// ComputeDamage: HandRank Attack, plus buffs %, then plus the turn rate % (each rounded up)
		public static int Damage(int rank, int buff_rate, int turn_rate)
		{
			var row = RankRow(rank);
			if (row == null) return 0;
			int damage = Data.Int(row, "Attack");
			if (buff_rate > 0) damage += (int)Math.Ceiling(damage * buff_rate * 0.01f);
			if (turn_rate > 0) damage += (int)Math.Ceiling(damage * turn_rate * 0.01f);
			return damage;
		}

		// ComputeTurnPlusAttackRate
		public static int TurnRate(int turn)
		{
			int calc = turn - Data.OtherInt("TurnAttackUpStartTurnValue", 5, 10);
			if (calc < 0) return 0;
			int max_level = Data.OtherInt("MaxTurnAttackUpLevel", 8, 5);
			if (calc >= max_level - 1) calc = max_level - 1;
			return Data.OtherInt("TurnAttackUpAttackRate", 7, 10) * (calc / Math.Max(1, Data.OtherInt("TurnAttackUpStepTurnValue", 6, 3)) + 1);
		}

		// GetNextBettingGold: + BettingGoldPlusRate x level %, kept to two leading digits (rounded)
		public static long NextBettingGold(long current, int level)
		{
			long next = current + current * Data.OtherInt("BettingGoldPlusRate", 28, 10) * level / 100;
			int digits = 0;
			for (long n = next; n > 0; n /= 10) digits++;
			long unit = (long)Math.Pow(10, Math.Max(0, digits - 2));
			return (next + 5 * unit / 10) / unit * unit;
		}

		// GetCalculateCurrentBettingGold: the first player calls the current bet, the other the last one
		public static long CallGold(Seat p, Seat target, long current, long last)
		{
			if (p.GameGold <= 0) return 0;
			long gold = Math.Min(p.First ? current : last, p.GameGold);
			if (p.First) gold = target.GameGold <= 0 ? 0 : Math.Min(gold, target.GameGold);
			return gold;
		}

		// GetCalculateNextBettingGold: what a raise to next costs (0 when it cannot be made)
		public static long RaiseGold(Seat p, Seat target, long current, long next)
		{
			if (target.GameGold <= 0) return 0;
			if (p.GameGold < next && p.GameGold < NextBettingGold(current, 1)) return 0;
			long gold = Math.Min(next, p.GameGold);
			if (p.First) return Math.Min(gold, target.GameGold);
			return Math.Min(current + Math.Min(next - current, target.GameGold), p.GameGold);
		}
	}
}
