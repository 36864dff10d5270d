// Stand-in for the game's battle server: what a battle changes in a player's state: gold and exp
// with the result, the mission's reward items (RandomGroup), score, records, quests and the jackpot.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
	public static class BattleRewards
	{
		const int LEAGUE = 3, RANK_JACKPOT = 4, RANK_SEASON_WIN = 6;

		// after a player's attack: the hand-rank quest, and the jackpot share (HandRank
		// JackpotSaveRewardRate % of the jackpot, times the mission's JackpotRewardRate %); returns the share
		public static long Attacked(Seat t, int rank, Dictionary<string, string> mission)
		{
			Player p = t.P;
			string name = BattleRules.RANK_NAMES[rank];
			if (Data.Rows("Quest").Any(q => Data.Str(q, "QuestType") == "AttackHandRank" && Data.Str(q, "Param") == name))
				World.AddQuestCount(p, "AttackHandRank", 1, false);
			long reward = World.Jackpot * Data.Long(BattleRules.RankRow(rank), "JackpotSaveRewardRate") / 100 * Data.Long(mission, "JackpotRewardRate") / 100;
			if (reward <= 0) return 0;
			World.Jackpot -= reward;
			World.AddItem(p, World.GOLD, reward, null);
			long best;
			p.RankScore[RANK_JACKPOT] = (p.RankScore.TryGetValue(RANK_JACKPOT, out best) ? best : 0) + reward;
			foreach (ulong no in World.Players.Keys)
			{
				CommunityServer.Push(no, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.HERALD_ACK).Chars(p.Nick, 13).Int(p.NickCode).Long(reward).Long(World.Jackpot));
				CommunityServer.Push(no, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.JACKPOT_GOLD_ACK).ULong((ulong)World.Jackpot));
			}
			return reward;
		}

		// the end of the battle for a player: the table gold it won or lost, the mission's exp and
		// reward items (not after leaving mid-battle), score and record; the player is told on the
		// battle connection, or through the community one when it has left
		public static void Settle(Seat s, bool win, Seat other, Dictionary<string, string> mission, int battle_type)
		{
			Player p = s.P;
			long delta = s.GameGold - s.StartGameGold;
			World.AddItem(p, World.GOLD, delta, null);
			var added = new List<KeyValuePair<int, long>>();
			if (!s.Quit)
			{
				p.Exp += Data.Long(mission, "Exp");
				Reward(p, Data.Int(mission, "RewardGroupKey"), added);
			}
			int[] score;
			if (!p.Score.TryGetValue(battle_type, out score)) p.Score[battle_type] = score = new int[2];
			score[win ? 0 : 1]++;
			p.Records.Add(new Record { Opponent = other.No, Win = win, Gold = delta, EndTime = World.Now(), Mode = battle_type });
			if (battle_type == LEAGUE)
			{
				if (delta > 0) p.SeasonGold += delta;
				if (win)
				{
					long wins;
					p.RankScore[RANK_SEASON_WIN] = (p.RankScore.TryGetValue(RANK_SEASON_WIN, out wins) ? wins : 0) + 1;
					World.AddQuestCount(p, "SeasonWin", 1, false);
					if (Data.Rows("Quest").Any(q => Data.Str(q, "QuestType") == "WinLeague" && Data.Int(q, "Param") == Data.Int(mission, "Key")))
						World.AddQuestCount(p, "WinLeague", 1, false);
				}
			}
			Conn c = s.C;
			Action<PacketWriter> send = w => { if (c != null) c.Send(w); else CommunityServer.Push(p.No, w); };
			send(new PacketWriter(fcE_PACKET_TYPE_INVENTORY.GOLD_ACK).Long(p.Gold));
			send(new PacketWriter(fcE_PACKET_TYPE_INVENTORY.EXP_ACK).ULong(p.No).Long(p.Exp));
			var items = added.Select(a => a.Key).Distinct().Select(k => p.Items.FirstOrDefault(i => i.Key == k)).Where(i => i != null).Take(5).ToList();
			if (items.Count > 0)
			{
				var w = new PacketWriter(fcE_PACKET_TYPE_INVENTORY.ITEM_LIST_ACK).Int(items.Count);
				foreach (Item i in items) w.ULong(i.No).Int(i.Key).Long(i.Count).Long(i.Expire);
				send(w);
			}
			if (c != null) c.Send(new PacketWriter(fcE_PACKET_TYPE_BATTLE.BATTLE_RESULT_ACK).Long(s.Gold).Long(s.Gold + delta).Bool(true));
		}

		// the RandomGroup rows of the mission's group: all of them ("ALL"), or one picked by Rate;
		// ItemRate counts are a percent of the player's level RewardGold
		static void Reward(Player p, int group, List<KeyValuePair<int, long>> added)
		{
			var rows = Data.Rows("RandomGroup").Where(r => group > 0 && Data.Int(r, "MainGroupKey") == group).ToList();
			if (rows.Count == 0) return;
			if (Data.Str(rows[0], "MainRandomType") != "ALL")
			{
				double pick = World.Rand(1000000) / 1000000.0 * rows.Sum(r => Rate(r));
				rows = new List<Dictionary<string, string>> { rows.FirstOrDefault(r => (pick -= Rate(r)) < 0) ?? rows[rows.Count - 1] };
			}
			foreach (var r in rows)
			{
				long count = Data.Long(r, "Count");
				if (Data.Str(r, "ItemType") == "ItemRate") count = count * Data.Long(Data.Row("Level", World.Level(p.Exp)), "RewardGold") / 100;
				World.AddItem(p, Data.Int(r, "ItemKey"), count, added);
			}
		}

		static double Rate(Dictionary<string, string> row)
		{
			double d;
			return double.TryParse(Data.Str(row, "Rate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? Math.Max(0, d) : 1;
		}
	}
}
