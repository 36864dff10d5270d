// Stand-in for the game's servers: profile, friends, friend battle and ranking paths, answering
// from World's state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	// how a player the server plays answers friend and battle requests and what it does by itself
	[Flags] public enum Mood { None = 0, Accepts = 1, Rejects = 2, AsksFriends = 4, Challenges = 8, Plays = 16 }

	public static partial class Api
	{
		static void RegisterSocial()
		{
			var K = WebServer.Kind.Player;
			WebServer.Add("player/view/select", K, ViewSelect);
			WebServer.Add("player/icon/change", K, r => ChangeOwned(r, "playericon", v => r.P.Icon = v));
			WebServer.Add("player/cardimage/change", K, r => ChangeOwned(r, "cardimage", v => r.P.CardImage = v));
			WebServer.Add("player/nation/change", K, NationChange);
			WebServer.Add("player/emoticon/change", K, EmoticonChange);
			WebServer.Add("player/nickname/change", K, NicknameChange);
			WebServer.Add("player/score/reset", K, ScoreReset);
			WebServer.Add("player/battle/result", K, BattleResult);
			WebServer.Add("player/friend/search", K, FriendSearch);
			WebServer.Add("player/friend/request", K, FriendRequest);
			WebServer.Add("player/friend/request/accept", K, FriendAccept);
			WebServer.Add("player/friend/request/cancel", K, r => FriendDrop(r, false));
			WebServer.Add("player/friend/request/reject", K, r => FriendDrop(r, true));
			WebServer.Add("player/friend/delete", K, FriendDelete);
			WebServer.Add("player/friend/list", K, FriendList);
			WebServer.Add("player/friend/list/ack", K, r => RequestList(r, "friendacklist", r.P.SentRequests));
			WebServer.Add("player/friend/list/req", K, r => RequestList(r, "friendreqlist", World.Players.Values.Where(x => x.SentRequests.ContainsKey(r.P.No)).ToDictionary(x => x.No, x => x.SentRequests[r.P.No])));
			WebServer.Add("player/battle/friend/request", K, BattleFriendRequest);
			WebServer.Add("player/battle/friend/accept", K, BattleFriendAccept);
			WebServer.Add("player/battle/friend/cancel", K, BattleFriendCancel);
			_plays = new System.Threading.Timer(_ => { lock (World.Lock) Plays(); }, null, 0, 2000);
			K = WebServer.Kind.Rank;
			WebServer.Add("player/ranking/select", K, RankingSelect);
			WebServer.Add("player/ranking/list", K, RankingList);
			WebServer.Add("player/ranking/select/realtime", K, RankingRealtime);
		}

		static Player Other(Req r, string key)
		{
			Player o;
			if (!World.Players.TryGetValue(r.U(key), out o) || o.Nick.Length == 0) throw new ApiError(Nak.PLAYER_NOT_FOUND);
			return o;
		}

		// ---- profile ----
		static string FriendState(Player me, Player o)
		{
			if (me.Friends.Contains(o.No)) return "Friend";
			if (me.SentRequests.ContainsKey(o.No)) return "Send_Request";
			if (o.SentRequests.ContainsKey(me.No)) return "Accept_Waiting";
			return "No_Friend";
		}

		static JsonArray ScoreJson(Player p)
		{
			JsonArray a = new JsonArray();
			foreach (var s in p.Score) a.Add(new JsonObject { ["gamemode"] = s.Key, ["win"] = s.Value[0], ["lose"] = s.Value[1] });
			return a;
		}

		static JsonObject ViewSelect(Req r)
		{
			Player o = Other(r, "targetplayerno");
			JsonObject d = World.BaseJson(o);
			d["friendstat"] = FriendState(r.P, o);
			d["score"] = ScoreJson(o);
			JsonArray rs = new JsonArray();
			for (int t = 1; t <= 6; t++) rs.Add(new JsonObject { ["ranktype"] = t, ["score"] = World.RankScore(o, t) });
			d["rankingscore"] = rs;
			return d;
		}

		// icon / card image: only an owned item
		static JsonObject ChangeOwned(Req r, string key, Action<int> set)
		{
			int v = r.I(key);
			if (r.P.Count(v) <= 0) throw new ApiError(Nak.ITEM_NOT_EXISTS);
			set(v);
			return new JsonObject { [key] = v };
		}

		static JsonObject NationChange(Req r)
		{
			int v = r.I("nation");
			if (Data.Row("Country", v) == null) throw new ApiError(Nak.API_ARGS_MISMATCH);
			r.P.Nation = v;
			return new JsonObject { ["nation"] = v };
		}

		static JsonObject EmoticonChange(Req r)
		{
			int[] slots = new int[4];
			for (int i = 0; i < 4; i++)
			{
				slots[i] = r.I("slot" + (i + 1));
				if (slots[i] != 0 && r.P.Count(slots[i]) <= 0) throw new ApiError(Nak.ITEM_NOT_EXISTS);
			}
			r.P.Emoticon = slots;
			return new JsonObject { ["emoticon"] = EmoticonJson(r.P) };
		}

		// pays with the ticket item (freebuy) or the cost in carats
		static void PayTicketOrCarats(Req r, int ticket_key, string cost_type, int cost_no)
		{
			if (r.B("freebuy")) Take(r.P, ticket_key, 1);
			else Take(r.P, World.CARAT, Data.OtherInt(cost_type, cost_no, 0));
		}

		static JsonObject NicknameChange(Req r)
		{
			string nick = r.S("nickname").Trim();
			CheckNickname(nick);
			PayTicketOrCarats(r, Data.OtherInt("NicknameTicketItemKey", 36, 201), "NickNameChangeCost", 15);
			r.P.Nick = nick;
			return new JsonObject { ["nickname"] = nick, ["nickcode"] = r.P.NickCode, ["items"] = World.ItemsJson(r.P) };
		}

		static JsonObject ScoreReset(Req r)
		{
			PayTicketOrCarats(r, Data.OtherInt("RecordTicketItemKey", 37, 301), "ScoreResetCost", 32);
			r.P.Score.Clear();
			return new JsonObject { ["score"] = ScoreJson(r.P), ["items"] = World.ItemsJson(r.P) };
		}

		static JsonObject BattleResult(Req r)
		{
			Player o = Other(r, "targetplayerno");
			int mode = r.I("gamemode"), max = Data.OtherInt("MaxDisplayRecentGameResult", 13, 20);
			JsonArray a = new JsonArray();
			foreach (Record rec in o.Records.Where(x => mode == 0 || x.Mode == mode).OrderByDescending(x => x.EndTime).Take(max > 0 ? max : 20))
			{
				Player op;
				World.Players.TryGetValue(rec.Opponent, out op);
				a.Add(new JsonObject { ["opponentno"] = rec.Opponent, ["opponentnick"] = op != null ? op.Nick : string.Empty, ["opponentnickcode"] = op != null ? op.NickCode : 0, ["is_win"] = rec.Win, ["gold"] = rec.Gold, ["battleendtime"] = rec.EndTime });
			}
			return new JsonObject { ["battleresult"] = a };
		}

		// ---- friends ----
		// fcFriendData.fcE_Connect_State: 0 Disconnect, 1 Lobby, 2 Game, 3 Observer; a player the server
		// plays is always on
		static int ConnectState(Player p)
		{
			if (BattleServer.IsInRoom(p.No)) return 2;
			if (BattleServer.IsWatching(p.No)) return 3;
			return CommunityServer.IsOnline(p.No) || p.Mood != Mood.None ? 1 : 0;
		}

		// a held player that plays sits at a friend-battle table against the computer, again when a game is over
		static System.Threading.Timer _plays;
		static void Plays()
		{
			var m = Data.Rows("Mission").FirstOrDefault(x => Data.Str(x, "BattleType") == "Friend");
			foreach (Player p in World.Players.Values.Where(x => x.Mood.HasFlag(Mood.Plays) && !BattleServer.IsInRoom(x.No)).ToList())
				if (m != null) BattleServer.Open(Data.Int(m, "Key"), new List<Player> { p });
		}

		// runs a step under World.Lock after a delay (a held player's answer)
		static void Later(double seconds, Action step)
		{
			System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ => { lock (World.Lock) step(); });
		}

		static JsonObject FriendSearch(Req r)
		{
			string s = r.S("searchnick").Trim();
			if (s.Length == 0) throw new ApiError(Nak.FRIEND_SEARCH_FAIL);
			int max = Data.OtherInt("FriendSearchLimitCount", 20, 20);
			JsonArray a = new JsonArray();
			foreach (Player o in World.Players.Values.Where(x => x != r.P && x.Nick.IndexOf(s, StringComparison.OrdinalIgnoreCase) >= 0).Take(max > 0 ? max : 20))
				a.Add(World.BaseJson(o));
			return new JsonObject { ["searchlist"] = a };
		}

		static void SendFriendRequest(Player from, Player to, long now)
		{
			from.SentRequests[to.No] = now;
			CommunityServer.Push(to.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.FRIEND_REQUEST_ACK));
			// a held player answers at once as its mood says; one that neither accepts nor rejects leaves it waiting
			if (to.Mood.HasFlag(Mood.Accepts)) BecomeFriends(to, from);
			else if (to.Mood.HasFlag(Mood.Rejects)) from.SentRequests.Remove(to.No);
		}

		static JsonObject FriendRequest(Req r)
		{
			Player o = Other(r, "friendno");
			if (o == r.P) throw new ApiError(Nak.FRIEND_CANNOT_ADD_MYSELF);
			if (r.P.Friends.Contains(o.No)) throw new ApiError(Nak.FRIEND_STATUS_FRIEND);
			if (r.P.SentRequests.ContainsKey(o.No)) throw new ApiError(Nak.FRIEND_ALREADY_REQ);
			if (o.SentRequests.ContainsKey(r.P.No)) throw new ApiError(Nak.FRIEND_ALREADY_ACK);
			int max = Data.OtherInt("MaxFriendRequestCount", 19, 30);
			if (max > 0 && r.P.SentRequests.Count >= max) throw new ApiError(Nak.FRIEND_MAX_COUNT_REACHED);
			SendFriendRequest(r.P, o, r.Now);
			return new JsonObject { ["result"] = true };
		}

		static void BecomeFriends(Player a, Player b)
		{
			World.MakeFriends(a, b);
			Challenge(a, b);
			Challenge(b, a);
		}

		static JsonObject FriendAccept(Req r)
		{
			Player o = Other(r, "friendno");
			if (!o.SentRequests.ContainsKey(r.P.No)) throw new ApiError(Nak.FRIEND_STATUS_NOT_FRIEND);
			int max = Data.OtherInt("MaxFriendCount", 18, 50);
			if (max > 0 && r.P.Friends.Count >= max) throw new ApiError(Nak.FRIEND_MAX_COUNT_REACHED);
			BecomeFriends(r.P, o);
			return new JsonObject { ["result"] = true };
		}

		// cancel a sent request, or reject a received one
		static JsonObject FriendDrop(Req r, bool reject)
		{
			Player o = Other(r, "friendno");
			bool removed = reject ? o.SentRequests.Remove(r.P.No) : r.P.SentRequests.Remove(o.No);
			if (!removed) throw new ApiError(Nak.FRIEND_STATUS_NOT_FRIEND);
			return new JsonObject { ["result"] = true };
		}

		static JsonObject FriendDelete(Req r)
		{
			Player o = Other(r, "friendno");
			if (!r.P.Friends.Remove(o.No)) throw new ApiError(Nak.FRIEND_STATUS_NOT_FRIEND);
			o.Friends.Remove(r.P.No);
			return new JsonObject { ["result"] = true };
		}

		static JsonObject FriendList(Req r)
		{
			JsonArray a = new JsonArray();
			foreach (ulong no in r.P.Friends)
			{
				Player o = World.Players[no];
				JsonObject f = World.BaseJson(o);
				f["allowobserve"] = o.AllowObserve;
				f["updatetime"] = r.P.FriendTimes.TryGetValue(no, out long t) ? t : 0;
				f["stat"] = ConnectState(o);
				a.Add(f);
			}
			return new JsonObject { ["friendlist"] = a };
		}

		static JsonObject RequestList(Req r, string name, Dictionary<ulong, long> requests)
		{
			JsonArray a = new JsonArray();
			foreach (var kv in requests)
			{
				JsonObject f = World.BaseJson(World.Players[kv.Key]);
				f["updatetime"] = kv.Value;
				a.Add(f);
			}
			return new JsonObject { [name] = a };
		}

		// a player came on (community): held players that ask newcomers for friendship ask it, held
		// friends that challenge ask it for a battle
		public static void CameOn(Player p)
		{
			Later(1, () =>
			{
				if (!CommunityServer.IsOnline(p.No)) return;
				foreach (Player o in World.Players.Values.Where(x => x.Mood.HasFlag(Mood.AsksFriends)).ToList())
					if (!o.Friends.Contains(p.No) && !o.SentRequests.ContainsKey(p.No) && !p.SentRequests.ContainsKey(o.No))
						SendFriendRequest(o, p, World.Now());
				foreach (ulong no in p.Friends) Challenge(World.Players[no], p);
			});
		}

		// ---- friend battle (pushed over the community socket) ----
		// fcE_Battle_Cancel_Reason_State
		const int CANCEL_NORMAL = 1, CANCEL_WAIT_REQUEST = 2, CANCEL_EXPIRED = 4, CANCEL_NOT_MAIN_SCENE = 5;

		static PacketWriter CancelAck(Player from, int reason)
		{
			return new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BATTLE_CANCEL_ACK).Long((long)from.No).Int(reason);
		}

		// a held player that challenges asks its friend in the lobby for a battle, and takes it back
		// when the friend's wait time (BattleFriendMatchingWaitTime) is over
		static void Challenge(Player o, Player p, double delay = 2)
		{
			if (!o.Mood.HasFlag(Mood.Challenges)) return;
			Later(delay, () =>
			{
				if (!o.Friends.Contains(p.No) || o.BattleRequestTo != 0 || p.BattleRequestTo != 0 || ConnectState(o) != 1 || !CommunityServer.IsOnline(p.No) || ConnectState(p) != 1) return;
				o.BattleRequestTo = p.No;
				CommunityServer.Push(p.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BATTLE_REQUEST_ACK).Long((long)o.No).Chars(o.Nick, 13).Int(o.NickCode));
				Later(Data.OtherInt("BattleFriendMatchingWaitTime", 26, 30), () =>
				{
					if (o.BattleRequestTo != p.No) return;
					o.BattleRequestTo = 0;
					CommunityServer.Push(p.No, CancelAck(o, CANCEL_EXPIRED));
				});
			});
		}

		static Player OnlineFriend(Req r)
		{
			Player o = Other(r, "friendno");
			if (!r.P.Friends.Contains(o.No)) throw new ApiError(Nak.FRIEND_STATUS_NOT_FRIEND);
			if (ConnectState(o) != 1) throw new ApiError(Nak.FRIEND_STATUS_NOTLOBBY);
			return o;
		}

		static JsonObject BattleFriendRequest(Req r)
		{
			Player o = OnlineFriend(r);
			Player me = r.P;
			me.BattleRequestTo = o.No;
			CommunityServer.Push(o.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BATTLE_REQUEST_ACK).Long((long)me.No).Chars(me.Nick, 13).Int(me.NickCode));
			// a held friend answers after a moment as its mood says (one busy with its own request
			// refuses as a client does); one that neither accepts nor rejects lets the asker's timer cancel
			if (o.Mood != Mood.None)
				Later(2, () =>
				{
					if (me.BattleRequestTo != o.No) return;
					int reason = o.BattleRequestTo != 0 ? CANCEL_WAIT_REQUEST : o.Mood.HasFlag(Mood.Rejects) ? CANCEL_NORMAL : 0;
					if (reason == 0 && !o.Mood.HasFlag(Mood.Accepts)) return;
					me.BattleRequestTo = 0;
					CommunityServer.Push(me.No, reason != 0 ? CancelAck(o, reason) : new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BATTLE_ACCEPT_ACK).Long((long)o.No));
				});
			return new JsonObject { ["friendno"] = o.No };
		}

		static JsonObject BattleFriendAccept(Req r)
		{
			Player o = OnlineFriend(r);
			if (o.BattleRequestTo != r.P.No) throw new ApiError(Nak.FRIEND_STATUS_NOTLOBBY);
			o.BattleRequestTo = 0;
			CommunityServer.Push(o.No, new PacketWriter(fcE_PACKET_TYPE_COMMUNITY.BATTLE_ACCEPT_ACK).Long((long)r.P.No));
			return new JsonObject { ["friendno"] = o.No };
		}

		// either side takes back a pending request; the other side hears of it with the reason
		static JsonObject BattleFriendCancel(Req r)
		{
			Player o = Other(r, "friendno");
			bool pending = r.P.BattleRequestTo == o.No || o.BattleRequestTo == r.P.No;
			if (r.P.BattleRequestTo == o.No) r.P.BattleRequestTo = 0;
			if (o.BattleRequestTo == r.P.No) o.BattleRequestTo = 0;
			if (pending) CommunityServer.Push(o.No, CancelAck(r.P, r.I("reason")));
			if (pending && r.I("reason") == CANCEL_NOT_MAIN_SCENE) Challenge(o, r.P, 10);	// out of the lobby: a challenger asks again later
			return new JsonObject { ["friendno"] = o.No };
		}

		// ---- ranking (fcE_RANKING_TYPE) ----
		static JsonObject RankingSelect(Req r)
		{
			Player o = Other(r, "targetplayerno");
			JsonArray a = new JsonArray();
			for (int t = 1; t <= 6; t++)
				a.Add(new JsonObject { ["ranktype"] = t, ["rank"] = World.Ranking(t).IndexOf(o) + 1, ["score"] = World.RankScore(o, t) });
			return new JsonObject { ["ranking"] = a };
		}

		static JsonObject RankingList(Req r)
		{
			int type = r.I("ranktype"), per = Data.OtherInt("RankingCountPerPage", 43, 20), latest = World.LatestSeason(r.Now), season = r.I("seasonno");
			if (per <= 0) per = 20;
			if (season <= 0 || season > latest) season = latest;	// 0: the latest season
			bool past = season < latest && (type == 3 || type == 6);
			var list = past ? World.PastRanking(season, type) : World.Ranking(type);
			int last = Math.Max(1, (list.Count + per - 1) / per), page = Math.Min(Math.Max(1, r.I("page")), last);
			JsonArray a = new JsonArray();
			for (int i = (page - 1) * per; i < Math.Min(list.Count, page * per); i++)
			{
				Player o = list[i];
				a.Add(new JsonObject { ["rank"] = i + 1, ["score"] = past ? World.PastScore(o, season, type) : World.RankScore(o, type), ["playerno"] = o.No,
					["extdata"] = new JsonObject { ["nickname"] = o.Nick, ["nickcode"] = o.NickCode, ["playericon"] = o.Icon, ["exp"] = o.Exp, ["nation"] = o.Nation } });
			}
			return new JsonObject { ["season"] = new JsonObject { ["current"] = season, ["last"] = latest }, ["page"] = new JsonObject { ["current"] = page, ["last"] = last }, ["rankinglist"] = a };
		}

		static JsonObject RankingRealtime(Req r)
		{
			Player o = Other(r, "targetplayerno");
			int type = r.I("ranktype");
			return new JsonObject { ["realtimerank"] = World.Ranking(type).IndexOf(o) + 1, ["realtimescore"] = World.RankScore(o, type) };
		}
	}
}
