// Stand-in for the game's servers: lobby paths (shop, random shop, mail, notice, items, quests,
// time reward, admin commands), answering from World's state and the tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public static partial class Api
	{
		static void RegisterLobby()
		{
			var K = WebServer.Kind.Player;
			WebServer.Add("player/shop/list", K, ShopList);
			WebServer.Add("player/shop/buy", K, r => ShopBuy(r, false));
			WebServer.Add("player/shop/buy/free", K, r => ShopBuy(r, true));
			WebServer.Add("player/shop/purchase/create", K, PurchaseCreate);
			WebServer.Add("player/shop/purchase/check", K, PurchaseCheck);
			WebServer.Add("player/shop/random/list", K, r => RandomShop(r, false));
			WebServer.Add("player/shop/random/refresh", K, RandomShopRefresh);
			WebServer.Add("player/mailbox/check", K, r => new JsonObject { ["result"] = true });
			WebServer.Add("player/mailbox/list", K, MailList);
			WebServer.Add("player/mailbox/read", K, MailRead);
			WebServer.Add("player/board/notice/get", K, Notice);
			WebServer.Add("player/item/list", K, r => new JsonObject { ["items"] = World.ItemsJson(r.P) });
			WebServer.Add("player/item/use", K, ItemUse);
			WebServer.Add("player/reward/indemnity", K, SupportGold);
			WebServer.Add("player/quest/reward", K, QuestReward);
			WebServer.Add("player/account/link", K, AccountLink);
			WebServer.Add("player/timereward/receive", K, TimeRewardReceive);
			WebServer.Add("player/timereward/set", K, TimeRewardSet);
			WebServer.Add("player/battleroom/select", K, BattleRoomSelect);
			WebServer.Add("player/minigame/bigwheel/list", K, r => new JsonObject { ["result"] = new JsonArray(r.P.BigWheel.Select(x => (JsonNode)x).ToArray()) });
			WebServer.Add("player/minigame/bigwheel/result", K, BigWheel);
		}

		// ---- shop: a player's purchase records (shop key -> { count, limit time, last buy time }) exist
		// only for what was bought or offered; the client reads a record as "bought" ----
		static JsonObject ShopRowJson(Player p, int key)
		{
			long[] b = p.ShopBuys[key];
			return new JsonObject { ["shopkey"] = key, ["buycount"] = b[0], ["buylimittime"] = b[1], ["lastbuytime"] = b[2] };
		}

		static JsonObject ShopList(Req r)
		{
			JsonArray a = new JsonArray();
			foreach (int key in r.P.ShopBuys.Keys) a.Add(ShopRowJson(r.P, key));
			return new JsonObject { ["shop"] = a };
		}

		static int InsufficientError(int key)
		{
			return key == World.GOLD ? Nak.ITEM_INSUFFICIENT_GOLD : key == World.CARAT ? Nak.ITEM_INSUFFICIENT_CARAT : key == World.CHIP ? Nak.ITEM_INSUFFICIENT_CHIP : Nak.ITEM_INSUFFICIENT_COUNT;
		}

		static void Take(Player p, int key, long count)
		{
			if (count <= 0) return;
			if (p.Count(key) < count) throw new ApiError(InsufficientError(key));
			World.AddItem(p, key, -count, null);
		}

		static bool IsProfile(Dictionary<string, string> row)
		{
			return Data.Str(Data.Row("ShopGroup", Data.Int(row, "GroupKey")), "Identifier") == "Profile";
		}

		// the product's row when it may be bought now: active; a Profile product only from the player's
		// random set, once, and not owned; an offer (Rank > 0) only while it runs; else not before
		// NextBuyTime after the last buy; at most NumberTimes in all
		static Dictionary<string, string> Sellable(Player p, int key, int times, long now)
		{
			var row = Data.Row("Shop", key);
			if (row == null || !Data.Bool(row, "Active")) throw new ApiError(Nak.SHOP_INVALID_PRODUCT);
			long[] b;
			p.ShopBuys.TryGetValue(key, out b);
			if (IsProfile(row))
			{
				int i = Array.IndexOf(p.RandomShop, key);
				if (i < 0) throw new ApiError(Nak.SHOP_INVALID_PRODUCT);
				if (p.RandomShopBuy[i] || p.Count(Data.Int(row, "SellKey")) > 0) throw new ApiError(Nak.SHOP_LIMIT_BUY);
			}
			if (Data.Int(row, "Rank") > 0)
			{
				if (b == null || now > b[1]) throw new ApiError(Nak.SHOP_LIMIT_BUYTIME);
			}
			else if (b != null && now < b[2] + Data.Long(row, "NextBuyTime") * 1000) throw new ApiError(Nak.SHOP_LIMIT_NEXTBUYTIME);
			long limit = Data.Long(row, "NumberTimes");
			if (limit > 0 && (b == null ? 0 : b[0]) + times > limit) throw new ApiError(Nak.SHOP_LIMIT_BUY);
			return row;
		}

		// gives a shop product's goods (by mail when ReceiveType is Mail)
		static void Deliver(Player p, Dictionary<string, string> row, int times, List<KeyValuePair<int, long>> added)
		{
			int sell_key = Data.Int(row, "SellKey");
			long count = Data.Long(row, "SellCount") * times, bonus = Data.Long(row, "BonusGold") * times;
			if (Data.Str(row, "ReceiveType") == "Mail")
			{
				if (sell_key != 0 && count > 0) World.SendMail(p, sell_key, count, 0, "Shop", 30);
				if (bonus > 0) World.SendMail(p, World.GOLD, bonus, 0, "Shop", 30);
				return;
			}
			World.AddItem(p, sell_key, count, added);
			World.AddItem(p, World.GOLD, bonus, added);
		}

		static JsonObject ShopBuy(Req r, bool free)
		{
			Player p = r.P;
			int key = r.I("shopkey"), times = Math.Max(1, r.I("buycount"));
			var row = Data.Row("Shop", key);
			if (row != null && !Data.Bool(row, "BulkPurchase")) times = 1;
			row = Sellable(p, key, times, r.Now);
			if (free)
			{
				// a free product needs its free pass item (used up)
				int pass = Data.Int(row, "FreePassItemKey");
				if (pass == 0 || p.Count(pass) < 1) throw new ApiError(Nak.SHOP_INVALID_PRODUCT);
				Take(p, pass, 1);
			}
			else
			{
				if (Data.Str(row, "BuyType") != "Item") throw new ApiError(Nak.SHOP_INVALID_PRODUCT);
				Take(p, Data.Int(row, "BuyKey"), Data.Long(row, "BuyCount") * times);
			}
			var added = new List<KeyValuePair<int, long>>();
			Deliver(p, row, times, added);
			long[] b;
			if (!p.ShopBuys.TryGetValue(key, out b)) p.ShopBuys[key] = b = new long[3];
			b[0] += times;
			b[2] = r.Now;
			if (Data.Int(row, "Rank") == 0) b[1] = r.Now + Data.Long(row, "NextBuyTime") * 1000;
			int i = Array.IndexOf(p.RandomShop, key);
			if (i >= 0) p.RandomShopBuy[i] = true;
			return new JsonObject { ["shop"] = new JsonArray(ShopRowJson(p, key)), ["items"] = World.ItemsJson(p), ["additems"] = World.AddItemsJson(added) };
		}

		static readonly Dictionary<string, int[]> _billing = new Dictionary<string, int[]>();	// token -> { player, shop key }

		// a store product may be bought now: a billing token for the store's receipt
		static JsonObject PurchaseCreate(Req r)
		{
			int key = r.I("shopkey");
			var row = Sellable(r.P, key, 1, r.Now);
			if (Data.Str(row, "BuyType") != "Purchase") throw new ApiError(Nak.SHOP_INVALID_PRODUCT);
			string token = World.NewToken();
			_billing[token] = new[] { (int)r.P.No, key };
			return new JsonObject { ["billingtoken"] = token };
		}

		// the store stand-in confirms no receipt: a known token ends unpaid (BILLING_RESULT_ACK billing failed), nothing is given
		static JsonObject PurchaseCheck(Req r)
		{
			int[] t;
			if (!_billing.TryGetValue(r.S("billingtoken"), out t) || t[0] != (int)r.P.No) throw new ApiError(Nak.SHOP_PURCHASE_GET_FAIL);
			_billing.Remove(r.S("billingtoken"));
			CommunityServer.Push(r.P.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BILLING_RESULT_ACK).Int(2).Int(2));
			return new JsonObject { ["result"] = false };
		}

		// three Profile products whose items the player lacks; kept until a refresh, which waits
		// ShopRandomProductRenewalTime after the last one (the admin command refreshes at once)
		static JsonObject RandomShopRefresh(Req r)
		{
			if (r.Now < r.P.RandomShopTime + Data.OtherInt("ShopRandomProductRenewalTime", 39, 86400) * 1000L) throw new ApiError(Nak.SHOP_LIMIT_NEXTBUYTIME);
			return RandomShop(r, true);
		}

		static JsonObject RandomShop(Req r, bool refresh)
		{
			Player p = r.P;
			if (refresh || p.RandomShopTime == 0)
			{
				var pool = Data.Rows("Shop").Where(row => IsProfile(row) && Data.Bool(row, "Active") && p.Count(Data.Int(row, "SellKey")) == 0).Select(row => Data.Int(row, "Key")).ToList();
				for (int i = 0; i < 3; i++)
				{
					int k = pool.Count > 0 ? pool[World.Rand(pool.Count)] : 0;
					pool.Remove(k);
					p.RandomShop[i] = k;
					p.RandomShopBuy[i] = false;
				}
				p.RandomShopTime = r.Now;
			}
			JsonObject o = new JsonObject { ["refreshtime"] = p.RandomShopTime };
			for (int i = 0; i < 3; i++)
			{
				o["shopkey" + (i + 1)] = p.RandomShop[i];
				o["shopkey" + (i + 1) + "_buy"] = p.RandomShopBuy[i] || (p.RandomShop[i] != 0 && p.Count(Data.Int(Data.Row("Shop", p.RandomShop[i]), "SellKey")) > 0);
			}
			return new JsonObject { ["randomshop"] = o };
		}

		// ---- mail ----
		static JsonObject MailList(Req r)
		{
			int after = r.I("criterion"), page = Data.OtherInt("PresentListCount", 21, 20);
			r.P.Mails.RemoveAll(m => m.Expire < r.Now);
			JsonArray a = new JsonArray();
			foreach (Mail m in r.P.Mails.Where(m => m.No > after).OrderBy(m => m.No).Take(page > 0 ? page : 20))
				a.Add(new JsonObject { ["mailno"] = m.No, ["attachvalue"] = m.ItemKey, ["attachcount"] = m.Count, ["messagekey"] = m.MessageKey, ["message"] = m.Message, ["expiretime"] = m.Expire });
			return new JsonObject { ["maillist"] = a };
		}

		static JsonObject MailRead(Req r)
		{
			Mail m = r.P.Mails.FirstOrDefault(x => x.No == r.I("mailno"));
			if (m == null || m.Expire < r.Now) throw new ApiError(Nak.MAILBOX_MAIL_NOT_FOUND);
			r.P.Mails.Remove(m);
			var added = new List<KeyValuePair<int, long>>();
			World.AddItem(r.P, m.ItemKey, m.Count, added);
			return new JsonObject { ["result"] = true, ["additems"] = World.AddItemsJson(added), ["items"] = World.ItemsJson(r.P) };
		}

		// the newest notice after lastid (noticeno 0: none)
		static JsonObject Notice(Req r)
		{
			bool has = World.NoticeNo > r.I("lastid");
			return new JsonObject { ["notice"] = new JsonObject { ["noticeno"] = has ? World.NoticeNo : 0, ["boardtext"] = has ? World.NoticeText : string.Empty } };
		}

		// ---- items, quests, rewards ----
		// the RandomGroup rows of a group: all of them (MainRandomType ALL) or one weighted pick (Rate)
		static void RandomReward(Player p, int group, List<KeyValuePair<int, long>> added)
		{
			var rows = Data.Rows("RandomGroup").Where(x => Data.Int(x, "MainGroupKey") == group || (Data.Int(x, "MainGroupKey") == 0 && Data.Int(x, "Key") == group)).ToList();
			if (rows.Count == 0) return;
			if (Data.Str(rows[0], "MainRandomType") == "ALL")
			{
				foreach (var x in rows) GiveRow(p, x, added);
				return;
			}
			double total = rows.Sum(x => Math.Max(0.0, Rate(x))), pick = World.Rand(1000000) / 1000000.0 * total;
			foreach (var x in rows)
			{
				pick -= Math.Max(0.0, Rate(x));
				if (pick <= 0 || x == rows[rows.Count - 1])
				{
					GiveRow(p, x, added);
					return;
				}
			}
		}
		// ItemType ItemRate: Count is a percentage of the player's Level RewardGold
		static void GiveRow(Player p, Dictionary<string, string> x, List<KeyValuePair<int, long>> added)
		{
			long n = Data.Long(x, "Count");
			if (Data.Str(x, "ItemType") == "ItemRate") n = n * Data.Long(Data.Row("Level", World.Level(p.Exp)), "RewardGold") / 100;
			World.AddItem(p, Data.Int(x, "ItemKey"), n, added);
		}
		static double Rate(Dictionary<string, string> row)
		{
			double d;
			return double.TryParse(Data.Str(row, "Rate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 1;
		}

		// a Box item opens into its RandomGroup (Param1, else MainKey); a Use item gives its RandomGroup (Param1)
		static JsonObject ItemUse(Req r)
		{
			Player p = r.P;
			Item it = p.Items.FirstOrDefault(i => i.No == r.U("itemno"));
			if (it == null || it.Count <= 0) throw new ApiError(Nak.ITEM_NOT_EXISTS);
			var row = Data.Row("Item", it.Key);
			string type = Data.Str(row, "ItemType");
			var added = new List<KeyValuePair<int, long>>();
			if (type == "Box") { World.AddItem(p, it.Key, -1, null); RandomReward(p, Data.Int(row, "Param1") != 0 ? Data.Int(row, "Param1") : Data.Int(row, "MainKey"), added); }
			else if (type == "Use") { World.AddItem(p, it.Key, -1, null); RandomReward(p, Data.Int(row, "Param1"), added); }
			else throw new ApiError(Nak.ITEM_UNSUITABLE_TYPE);
			return new JsonObject { ["items"] = World.ItemsJson(p), ["additems"] = World.AddItemsJson(added), ["quest"] = World.QuestJson(p), ["rewardtime"] = p.TimeRewardTime };
		}

		// support gold: PlayerGoldMinThreshold gold to a player who has less than that; the first time, the
		// special offer (a Shop row with Rank > 0) opens for NextBuyTime seconds (SpecialShopAck)
		static JsonObject SupportGold(Req r)
		{
			Player p = r.P;
			long min = Data.OtherInt("PlayerGoldMinThreshold", 27, 1000);
			if (p.Gold >= min) throw new ApiError(Nak.PLAYER_REWARD_SET_FAIL);
			World.AddItem(p, World.GOLD, min, null);
			var offer = Data.Rows("Shop").FirstOrDefault(x => Data.Int(x, "Rank") > 0 && Data.Bool(x, "Active") && !p.ShopBuys.ContainsKey(Data.Int(x, "Key")));
			if (offer != null)
			{
				p.ShopBuys[Data.Int(offer, "Key")] = new long[] { 0, r.Now + Data.Long(offer, "NextBuyTime") * 1000, 0 };
				CommunityServer.Push(p.No, new PacketWriter((int)fcPacketType.Packet_SpecialShopAck).Int(Data.Int(offer, "Key")));
			}
			return new JsonObject { ["items"] = World.ItemsJson(p) };
		}

		static JsonObject QuestReward(Req r)
		{
			Player p = r.P;
			int key = r.I("questkey");
			long[] q;
			if (!p.Quests.TryGetValue(key, out q)) q = new long[2];
			var row = Data.Rows("Quest").FirstOrDefault(x => Data.Int(x, "QuestKey") == key && Data.Int(x, "Level") == q[1] + 1);
			if (row == null) throw new ApiError(Nak.QUEST_NOT_FOUND);
			if (q[0] < Data.Long(row, "MaxCount")) throw new ApiError(Nak.QUEST_REWARD_COND_FAIL);
			// a season's reward can be had in that season and the next
			if (Data.Str(row, "QuestType").StartsWith("Season") && Data.Int(row, "Param") < World.LatestSeason(r.Now) - 1) throw new ApiError(Nak.QUEST_REWARD_COND_FAIL);
			var added = new List<KeyValuePair<int, long>>();
			RandomReward(p, Data.Int(row, "RewardGroupKey"), added);
			q[1]++;
			p.Quests[key] = q;
			return new JsonObject { ["additems"] = World.AddItemsJson(added), ["items"] = World.ItemsJson(p), ["quest"] = World.QuestJson(p) };
		}

		// raises the account-link quests (QuestType AccountLink) once the account has a linked site
		static JsonObject AccountLink(Req r)
		{
			if (r.Acc.Sites.Keys.Any(s => s != 5))
				World.AddQuestCount(r.P, "AccountLink", 1, true);
			return new JsonObject { ["quest"] = World.QuestJson(r.P) };
		}

		// time reward: timerewardtime is the last claim (unix ms); the next one after TimeRewardTime seconds gives
		// one tier of the TimeRewardKey group (the slot machine shows the tier)
		static JsonObject TimeRewardReceive(Req r)
		{
			Player p = r.P;
			long wait = Data.OtherInt("TimeRewardTime", 11, 3600) * 1000L;
			if (r.Now < p.TimeRewardTime + wait) throw new ApiError(Nak.PLAYER_REWARD_TIME_FAIL);
			var added = new List<KeyValuePair<int, long>>();
			RandomReward(p, Data.OtherInt("TimeRewardKey", 12, 0), added);
			p.TimeRewardTime = r.Now;
			World.AddQuestCount(p, "ViewAd", 1, false);
			return new JsonObject { ["timerewardtime"] = p.TimeRewardTime, ["items"] = World.ItemsJson(p), ["additems"] = World.AddItemsJson(added), ["quest"] = World.QuestJson(p) };
		}

		// skipped reward: the wait starts again
		static JsonObject TimeRewardSet(Req r)
		{
			r.P.TimeRewardTime = r.Now;
			return new JsonObject { ["timerewardtime"] = r.P.TimeRewardTime, ["quest"] = World.QuestJson(r.P) };
		}

		static JsonObject BattleRoomSelect(Req r)
		{
			bool seated = BattleServer.IsInRoom(r.P.No);
			return new JsonObject { ["server_ip"] = seated ? "127.0.0.1" : string.Empty, ["server_port"] = seated ? Program.BattlePort : 0 };
		}

		// ---- big wheel: chips bet per panel; a slot is drawn (OtherDataList BigWheelPanelInfo: slot, panel), the bet on
		// its panel pays stake x (1 + win rate) (BigWheelWinInfo: panel, rate) in gold at the chip rate when exchangegold,
		// else in chips; the vault (SafeItemKey) gets the bet's gold x SafeItemGoldRateBigWheel %. A console
		// "wheel <nick> <slot>" fixes a player's next draw. ----
		public static readonly Dictionary<ulong, int> WheelSlot = new Dictionary<ulong, int>();

		static JsonObject BigWheel(Req r)
		{
			Player p = r.P;
			var bets = new Dictionary<int, long>();
			if (r.N("bet") is JsonArray arr)
				foreach (JsonNode b in arr)
				{
					int panel = b?["panel"] != null ? (int)b["panel"].GetValue<double>() : 0;
					long count = b?["count"] != null ? (long)b["count"].GetValue<double>() : 0;
					if (count > 0) bets[panel] = (bets.TryGetValue(panel, out long c) ? c : 0) + count;
				}
			var slots = Data.Rows("OtherDataList").Where(x => Data.Str(x, "Type") == "BigWheelPanelInfo").ToList();
			if (bets.Count == 0 || slots.Count == 0) throw new ApiError(Nak.MINIGAME_CAL_FAIL);
			long bet = bets.Values.Sum(), rate = Data.OtherInt("ExchangeRateCasinoChipToGold", 23, 1);
			Take(p, World.CHIP, bet);
			var slot = WheelSlot.Remove(p.No, out int fixed_slot) ? slots.FirstOrDefault(x => Data.Int(x, "Param1") == fixed_slot) : null;
			slot = slot ?? slots[World.Rand(slots.Count)];
			int win_panel = Data.Int(slot, "Param2");
			var rate_row = Data.Rows("OtherDataList").FirstOrDefault(x => Data.Str(x, "Type") == "BigWheelWinInfo" && Data.Int(x, "Param1") == win_panel);
			long win = bets.TryGetValue(win_panel, out long stake) ? stake * (1 + Data.Long(rate_row, "Param2")) : 0;
			bool exchange = r.N("exchangegold")?.GetValue<bool>() ?? true;
			long win_gold = exchange ? win * rate : 0, win_chip = exchange ? 0 : win;
			World.AddItem(p, World.GOLD, win_gold, null);
			World.AddItem(p, World.CHIP, win_chip, null);
			int vault = Data.OtherInt("SafeItemKey", 33, 0);
			long room = Data.Long(Data.Row("Item", vault), "MaxCount") - p.Count(vault);
			World.AddItem(p, vault, Math.Max(0, Math.Min(room, bet * rate * Data.OtherInt("SafeItemGoldRateBigWheel", 35, 0) / 100)), null);
			p.RankScore[5] = (p.RankScore.TryGetValue(5, out long best) ? best : 0) + win_gold;
			p.BigWheel.Insert(0, win_panel);
			if (p.BigWheel.Count > 20) p.BigWheel.RemoveAt(20);
			Program.Log("bigwheel " + p.Nick + ": bets " + string.Join(" ", bets.Select(x => x.Key + ":" + x.Value)) + ", slot " + Data.Int(slot, "Param1") + " panel " + win_panel + ", won " + win_gold + " gold, " + win_chip + " chips");
			return new JsonObject { ["slot"] = Data.Int(slot, "Param1"), ["wingold"] = win_gold, ["winchip"] = win_chip, ["items"] = World.ItemsJson(p) };
		}

		// ---- admin (fcE_WEB_ADMIN_COMMAND) ----
		static JsonObject AdminCommand(Req r, int type, string s1, string s2)
		{
			Player p = r.P;
			long n1, n2;
			long.TryParse(s1, out n1);
			long.TryParse(s2, out n2);
			JsonObject o = new JsonObject();
			switch (type)
			{
				case 1001: case 1002: r.Acc.BanStart = r.Now; r.Acc.BanEnd = r.Now + (n1 > 0 ? n1 : 60) * 60000L; r.Acc.BanReason = s2; break;	// banabs, banrel: minutes
				case 1003: r.Acc.BanEnd = 0; break;	// unban
			}
			if (type >= 2000 && p == null) throw new ApiError(Nak.ADMIN_INVALID_USER);
			switch (type)
			{
				case 2001: World.AddItem(p, World.GOLD, n1, null); o["items"] = World.ItemsJson(p); break;	// gold
				case 2002: World.AddItem(p, (int)n1, n2, null); o["items"] = World.ItemsJson(p); break;	// item
				case 2003: p.Items.RemoveAll(i => i.Key != World.GOLD && i.Key != World.CARAT && i.Key != World.CHIP); break;	// delallitem
				case 2004: p.Exp = Math.Max(0, p.Exp + n1); o["exp"] = p.Exp; break;	// exp
				case 2005: p.Items.RemoveAll(i => i.No == (ulong)n1); break;	// delitem
				case 2006: p.TimeRewardTime = 0; break;	// timerewardset
				case 2007: case 2008:	// qcount, qlevel
				{
					long[] q;
					if (!p.Quests.TryGetValue((int)n1, out q)) p.Quests[(int)n1] = q = new long[2];
					q[type == 2007 ? 0 : 1] = n2;
					o["quest"] = World.QuestJson(p);
					break;
				}
				case 2010: World.SendMail(p, (int)n1, Math.Max(1, n2), 0, "Admin", 7); break;	// samplemail
				case 2011: p.Tutorial = !p.Tutorial; break;	// tutorialset
				case 2012: case 2013:	// sendnotice, sendall
					foreach (ulong no in World.Players.Keys)
						CommunityServer.Push(no, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.NOTICE_ACK).Chars(s1, 129));
					break;
				case 2014:	// sendjackpotherald
					foreach (ulong no in World.Players.Keys)
						CommunityServer.Push(no, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.HERALD_ACK).Chars(p.Nick, 13).Int(p.NickCode).Long(n1).Long(World.Jackpot));
					break;
				case 2015: o = RandomShop(r, true); break;	// randomshoprefresh
				default: if (type >= 2000) throw new ApiError(Nak.ADMIN_INVALILD_ARGS); break;
			}
			return o;
		}
	}
}
