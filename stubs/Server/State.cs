// Stand-in for the game's servers: everything it holds, in memory (accounts, players, items,
// quests, mail, friends, ranking scores, shop state). Guarded by World.Lock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public class Account
	{
		public ulong No;
		public Dictionary<int, string> Sites = new Dictionary<int, string>();	// site_code -> auth_key
		public string Token = string.Empty;
		public long Expires;
		public string Next = string.Empty;	// the next access key handed out last
		public ulong PlayerNo;
		public long BanStart, BanEnd;
		public string BanReason = string.Empty;
	}

	public class Item
	{
		public ulong No;
		public int Key;
		public long Count;
		public long Expire;
	}

	public class Mail
	{
		public int No;
		public int ItemKey;
		public long Count;
		public int MessageKey;
		public string Message = string.Empty;
		public long Expire;
	}

	public class Record
	{
		public ulong Opponent;
		public bool Win;
		public long Gold;
		public long EndTime;
		public int Mode;
	}

	public class Player
	{
		public ulong No, AccountNo;
		public string Nick = string.Empty;
		public int NickCode;
		public long Exp;
		public int Icon, Nation, CardImage, Grade, Language;
		public long SeasonGold;
		public bool AllowObserve = true;
		public bool Tutorial;
		public long TimeRewardTime;
		public int[] Emoticon = new int[4];
		public List<Item> Items = new List<Item>();
		public Dictionary<int, long[]> Quests = new Dictionary<int, long[]>();	// quest key -> { count, reward level }
		public List<Mail> Mails = new List<Mail>();
		public HashSet<ulong> Friends = new HashSet<ulong>();
		public Dictionary<ulong, long> SentRequests = new Dictionary<ulong, long>();	// player -> time
		public Dictionary<ulong, long> FriendTimes = new Dictionary<ulong, long>();
		public Dictionary<int, long[]> ShopBuys = new Dictionary<int, long[]>();	// shop key -> { count, limit time, last buy time }
		public int[] RandomShop = new int[3];
		public bool[] RandomShopBuy = new bool[3];
		public long RandomShopTime;
		public List<Record> Records = new List<Record>();
		public Dictionary<int, int[]> Score = new Dictionary<int, int[]>();	// game mode -> { win, lose }
		public Dictionary<int, long> RankScore = new Dictionary<int, long>();	// rank type -> score (other than level/gold)
		public Dictionary<int, long[]> PastSeasons = new Dictionary<int, long[]>();	// ended season -> { season gold, season wins }
		public int LastNotice;
		public long JackpotSave;
		public ulong BattleRequestTo;	// friend battle asked of
		public Mood Mood;	// a player the server plays (None: a person at a client), ApiSocial
		public List<int> BigWheel = new List<int>();	// last winning panels, newest first

		public long Count(int key)
		{
			long n = 0;
			foreach (Item i in Items) if (i.Key == key) n += i.Count;
			return n;
		}
		public long Gold { get { return Count(World.GOLD); } }
	}

	public static class World
	{
		public static readonly object Lock = new object();
		public const int GOLD = 1, CARAT = 2, CHIP = 3;	// fcE_ITEM_KEY

		public static Dictionary<ulong, Account> Accounts = new Dictionary<ulong, Account>();
		public static Dictionary<ulong, Player> Players = new Dictionary<ulong, Player>();
		public static long Jackpot;
		public static int NoticeNo;
		public static string NoticeText = string.Empty;
		static ulong _next_account = 100000, _next_player = 200000, _next_item = 1;
		static int _next_mail = 1, _next_nickcode = 1000;
		static readonly Random _rand = new Random();

		public static long ClockOffset;	// ms the server's clock runs ahead (console "clock")
		public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + ClockOffset; }

		public static void Init(string data_dir)
		{
			Data.Init(data_dir);
			Jackpot = Data.OtherInt("StartJackpotRewardGold", 10, 0);
			// other players, so ranking and friends have rows
			string[] names = { "Ace", "Blaze", "Clover", "Dealer", "Ember" };
			for (int i = 0; i < names.Length; i++)
			{
				Account a = NewAccount(0, string.Empty);
				Player p = NewPlayer(a, names[i], 0);
				p.Exp = 1000L * (i + 1) * (i + 1);
				AddItem(p, GOLD, 50000L * (names.Length - i), null);
				p.SeasonGold = 10000L * (i + 1);
				p.Score[3] = new[] { 3 + i, 2 };
				p.PastSeasons[1] = new[] { 20000L * (names.Length - i), 2L + i };
				for (int k = 0; k < 5 + i; k++)	// the league games of that score
					p.Records.Add(new Record { Opponent = p.No - (ulong)i + (ulong)((i + (k < 2 ? 1 : 4)) % names.Length), Win = k >= 2, Gold = k < 2 ? -1000 : 1000, EndTime = Now() - (k + 1) * 3600000L, Mode = 3 });
				p.Mood = new[] { Mood.Accepts, Mood.Rejects | Mood.AsksFriends, Mood.AsksFriends, Mood.Accepts | Mood.Plays, Mood.Accepts | Mood.Challenges }[i];
			}
			var seeded = Players.Values.ToList();
			for (int i = 0; i + 1 < seeded.Count; i++)
				MakeFriends(seeded[i], seeded[i + 1]);
		}

		public static Account NewAccount(int site_code, string auth_key)
		{
			Account a = new Account { No = ++_next_account };
			if (site_code != 0) a.Sites[site_code] = auth_key;
			Accounts[a.No] = a;
			return a;
		}

		public static Account FindAccount(int site_code, string auth_key)
		{
			foreach (Account a in Accounts.Values)
			{
				string k;
				if (a.Sites.TryGetValue(site_code, out k) && k == auth_key) return a;
			}
			return null;
		}

		public static string NewToken()
		{
			return Guid.NewGuid().ToString("N");
		}

		public static Player NewPlayer(Account a, string nick, int language)
		{
			Player p = new Player { No = ++_next_player, AccountNo = a.No, Nick = nick, NickCode = ++_next_nickcode, Language = language };
			a.PlayerNo = p.No;
			Players[p.No] = p;
			// the items the table marks Default (basic icon, card back, emoticons) and the start items
			foreach (var row in Data.Rows("Item"))
			{
				if (Data.Bool(row, "Default"))
				{
					int key = Data.Int(row, "Key");
					AddItem(p, key, 1, null);
					string type = Data.Str(row, "ItemType");
					if (type == "PlayerIcon" && p.Icon == 0) p.Icon = key;
					if (type == "CardImage" && p.CardImage == 0) p.CardImage = key;
					if (type == "Emoticon")
					{
						int slot = Array.IndexOf(p.Emoticon, 0);
						if (slot >= 0) p.Emoticon[slot] = key;
					}
				}
			}
			var start = Data.Other("StartItemList", 14);
			foreach (var pair in ParsePairs(Data.Str(start, "String1")))
				AddItem(p, pair.Key, pair.Value, null);
			p.Quests.Clear();	// start items are not quest progress
			var nation = Data.Rows("Country").FirstOrDefault();
			if (nation != null) p.Nation = Data.Int(nation, "Key");
			return p;
		}

		// "key:count,key:count"
		public static List<KeyValuePair<int, long>> ParsePairs(string s)
		{
			var list = new List<KeyValuePair<int, long>>();
			foreach (string part in s.Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] kv = part.Split(':', '_', '/');
				int k; long n;
				if (kv.Length == 2 && int.TryParse(kv[0].Trim(), out k) && long.TryParse(kv[1].Trim(), out n))
					list.Add(new KeyValuePair<int, long>(k, n));
			}
			return list;
		}

		public static bool IsStack(int key)
		{
			if (key == GOLD || key == CARAT || key == CHIP) return true;
			string ct = Data.Str(Data.Row("Item", key), "CountType");
			return ct == "Stack" || ct == "NotDelete" || ct == "Refill" || ct.Length == 0;
		}

		// adds (or with a negative count takes) an item; added collects what was given for "additems"
		public static void AddItem(Player p, int key, long count, List<KeyValuePair<int, long>> added)
		{
			if (count == 0) return;
			if (added != null && count > 0) added.Add(new KeyValuePair<int, long>(key, count));
			if (key == GOLD && count > 0) AddQuestCount(p, "GetGold", count, false);
			Item it = p.Items.FirstOrDefault(i => i.Key == key);
			if (it != null && (IsStack(key) || count < 0))
			{
				it.Count += count;
				if (it.Count <= 0 && key != GOLD && key != CARAT && key != CHIP) p.Items.Remove(it);
				return;
			}
			if (it != null && !IsStack(key)) return;	// unique item already owned
			if (count < 0) return;
			long seconds = Data.Long(Data.Row("Item", key), "Time");
			p.Items.Add(new Item { No = _next_item++, Key = key, Count = count, Expire = seconds > 0 ? Now() + seconds * 1000L : 0 });
		}

		// quest progress (Quest sheet QuestType; a season quest only in its season, Param): adds n, or with
		// set raises the count to n; the player is told (QUEST_LIST_ACK)
		public static void AddQuestCount(Player p, string quest_type, long n, bool set)
		{
			int season = LatestSeason(Now());
			var keys = Data.Rows("Quest").Where(x => Data.Str(x, "QuestType") == quest_type && (!quest_type.StartsWith("Season") || Data.Int(x, "Param") == season)).Select(x => Data.Int(x, "QuestKey")).Distinct().ToList();
			var w = new PacketWriter(fcE_PACKET_TYPE_INVENTORY.QUEST_LIST_ACK).Int(Math.Min(5, keys.Count));
			for (int i = 0; i < keys.Count; i++)
			{
				long[] q;
				if (!p.Quests.TryGetValue(keys[i], out q)) p.Quests[keys[i]] = q = new long[2];
				q[0] = set ? Math.Max(q[0], n) : q[0] + n;
				if (i < 5) w.Int(keys[i]).Long(q[0]).Int((int)q[1]);
			}
			if (keys.Count > 0) CommunityServer.Push(p.No, w);
		}

		// the latest season begun (Ranking sheet, SeasonGold rows; times in seconds)
		public static int LatestSeason(long now)
		{
			int last = 1;
			foreach (var r in Data.Rows("Ranking"))
				if (Data.Str(r, "RankType") == "SeasonGold" && Data.Long(r, "StartTime") * 1000 <= now) last = Math.Max(last, Data.Int(r, "SeasonNo"));
			return last;
		}

		public static void MakeFriends(Player a, Player b)
		{
			long now = Now();
			a.Friends.Add(b.No); b.Friends.Add(a.No);
			a.SentRequests.Remove(b.No); b.SentRequests.Remove(a.No);
			a.FriendTimes[b.No] = now; b.FriendTimes[a.No] = now;
		}

		public static Mail SendMail(Player p, int item_key, long count, int message_key, string message, int days)
		{
			Mail m = new Mail { No = _next_mail++, ItemKey = item_key, Count = count, MessageKey = message_key, Message = message, Expire = Now() + days * 86400000L };
			p.Mails.Add(m);
			CommunityServer.Push(p.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.MAIL_RECEIVE_ACK));
			return m;
		}

		public static int Rand(int max) { return _rand.Next(max); }

		// level from the Level sheet's StartExp
		public static int Level(long exp)
		{
			int level = 1;
			foreach (var r in Data.Rows("Level"))
				if (exp >= Data.Long(r, "StartExp") && Data.Int(r, "Key") > level) level = Data.Int(r, "Key");
			return level;
		}

		// ranking score of a player for a fcE_RANKING_TYPE (1 Level, 2 Gold, 3 SeasonGold, ...)
		public static long RankScore(Player p, int rank_type)
		{
			switch (rank_type)
			{
				case 1: return p.Exp;
				case 2: return p.Gold;
				case 3: return p.SeasonGold;
			}
			long v;
			return p.RankScore.TryGetValue(rank_type, out v) ? v : 0;
		}

		public static List<Player> Ranking(int rank_type)
		{
			return Players.Values.Where(p => p.Nick.Length > 0).OrderByDescending(p => RankScore(p, rank_type)).ThenBy(p => p.No).ToList();
		}

		// an ended season's ranking (3 SeasonGold, 6 SeasonWin) of the players who played it
		public static long PastScore(Player p, int season, int rank_type)
		{
			long[] s;
			return p.PastSeasons.TryGetValue(season, out s) ? s[rank_type == 3 ? 0 : 1] : 0;
		}
		public static List<Player> PastRanking(int season, int rank_type)
		{
			return Players.Values.Where(p => p.PastSeasons.ContainsKey(season)).OrderByDescending(p => PastScore(p, season, rank_type)).ThenBy(p => p.No).ToList();
		}

		// ---- JSON shapes the client reads ----
		public static JsonArray ItemsJson(Player p)
		{
			JsonArray a = new JsonArray();
			foreach (Item i in p.Items)
				a.Add(new JsonObject { ["itemno"] = i.No, ["itemkey"] = i.Key, ["itemcount"] = i.Count, ["expiretime"] = i.Expire });
			return a;
		}
		public static JsonArray AddItemsJson(List<KeyValuePair<int, long>> added)
		{
			JsonArray a = new JsonArray();
			foreach (var kv in added)
				a.Add(new JsonObject { ["itemkey"] = kv.Key, ["itemcount"] = kv.Value });
			return a;
		}
		public static JsonArray QuestJson(Player p)
		{
			JsonArray a = new JsonArray();
			foreach (var q in p.Quests)
				a.Add(new JsonObject { ["questkey"] = q.Key, ["count"] = q.Value[0], ["rewardlevel"] = q.Value[1] });
			return a;
		}
		// nickname, nickcode, exp, playericon, nation, seasongold (+ playerno)
		public static JsonObject BaseJson(Player p)
		{
			return new JsonObject { ["playerno"] = p.No, ["nickname"] = p.Nick, ["nickcode"] = p.NickCode, ["exp"] = p.Exp, ["playericon"] = p.Icon, ["nation"] = p.Nation, ["seasongold"] = p.SeasonGold };
		}
	}
}
