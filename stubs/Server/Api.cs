// Stand-in for the game's servers: the web API paths, one handler each, answering from World's
// state. Api.Register lists them; add a path with one WebServer.Add line and its handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public static partial class Api
	{
		static readonly long _start_time = World.Now();
		const int DEVICE = 5;	// fcE_Site_code.AP_ANDROID: the guest login with the device id

		public static void Register()
		{
			var K = WebServer.Kind.None;
			WebServer.Add("maintainance/info", K, MaintainanceInfo);
			WebServer.Add("account/login", K, AccountLogin);
			WebServer.Add("account/baninfo", K, AccountBanInfo);
			K = WebServer.Kind.Account;
			WebServer.Add("account/auth/add", K, AuthAdd);
			WebServer.Add("account/auth/remove", K, AuthRemove);
			WebServer.Add("account/auth/check", K, AuthCheck);
			WebServer.Add("player/select", K, PlayerSelect);
			WebServer.Add("player/create", K, PlayerCreate);
			WebServer.Add("admin", K, Admin);
			RegisterLobby();
			RegisterSocial();
		}

		// ---- auth ----
		static JsonObject MaintainanceInfo(Req r)
		{
			long start = _start_time - 600000L, end = _start_time + 7200000L;
			return new JsonObject { ["currenttime"] = r.Now, ["starttime"] = start, ["endtime"] = end, ["ismaintainance"] = Program.Maintenance && r.Now < end };
		}

		static JsonObject AccountLogin(Req r)
		{
			if ((bool)MaintainanceInfo(r)["ismaintainance"]) throw new ApiError(Nak.MAINTAINANCE_TIME);
			int site = r.I("site_code");
			string key = r.S("auth_key");
			if (site == 0 || key.Length == 0) throw new ApiError(Nak.AUTH_INVALID_DATA);
			Account a = World.FindAccount(site, key) ?? World.NewAccount(site, key);
			if (a.BanEnd > r.Now) throw new ApiError(Nak.AUTH_ACCOUNT_BANNED, site, key);
			a.Token = World.NewToken();
			a.Expires = r.Now + 86400000L;
			a.Next = string.Empty;
			r.Acc = a;	// the reply hands out the first next key
			JsonArray sites = new JsonArray();
			foreach (int s in a.Sites.Keys) sites.Add(new JsonObject { ["site_code"] = s });
			return new JsonObject { ["token"] = a.Token, ["expires"] = a.Expires, ["accountno"] = a.No, ["accountsite"] = sites };
		}

		static JsonObject AccountBanInfo(Req r)
		{
			Account a = World.FindAccount(r.I("site_code"), r.S("auth_key"));
			if (a == null) throw new ApiError(Nak.AUTH_INVALID_USER);
			if (a.BanEnd <= r.Now) throw new ApiError(Nak.AUTH_ACCOUNT_STATUS_NOT_BAN);
			return new JsonObject { ["currenttime"] = r.Now, ["starttime"] = a.BanStart, ["endtime"] = a.BanEnd, ["reason"] = a.BanReason };
		}

		static void CheckAccountNo(Req r)
		{
			if (r.U("accountno") != r.Acc.No) throw new ApiError(Nak.API_ARGS_MISMATCH);
		}

		// links a site to this account; a site already on another account takes this device's guest key
		// there (the client then restarts into that account)
		static JsonObject AuthAdd(Req r)
		{
			CheckAccountNo(r);
			int site = r.I("site_code");
			string key = r.S("auth_key"), cur;
			Account other = World.FindAccount(site, key);
			if (other != null && other != r.Acc)
			{
				if (r.Acc.Sites.TryGetValue(DEVICE, out cur)) { other.Sites[DEVICE] = cur; r.Acc.Sites.Remove(DEVICE); }
			}
			else
			{
				if (r.Acc.Sites.TryGetValue(site, out cur) && cur != key) throw new ApiError(Nak.AUTH_ACCOUNT_ALREADY_LINKED);
				r.Acc.Sites[site] = key;
			}
			return new JsonObject { ["result"] = true };
		}

		// takes a login off a linked account (the device's guest key: the device starts anew); an account
		// with no other login is not linked and keeps it
		static JsonObject AuthRemove(Req r)
		{
			CheckAccountNo(r);
			int site = r.I("site_code");
			string cur;
			if (!r.Acc.Sites.TryGetValue(site, out cur) || cur != r.S("auth_key") || r.Acc.Sites.Count < 2) throw new ApiError(Nak.AUTH_SITE_CHECK_FAIL);
			r.Acc.Sites.Remove(site);
			return new JsonObject { ["result"] = true };
		}

		static JsonObject AuthCheck(Req r)
		{
			CheckAccountNo(r);
			Account other = World.FindAccount(r.I("site_code"), r.S("auth_key"));
			return new JsonObject { ["islinked"] = other != null && other != r.Acc && other.PlayerNo != 0 };
		}

		// ---- player ----
		static JsonObject PlayerSelect(Req r)
		{
			Player p = r.P;
			if (p == null) return new JsonObject { ["playerno"] = 0 };
			JsonObject d = World.BaseJson(p);
			d["servertime"] = r.Now;
			d["servertimezone"] = 0;
			d["cardimage"] = p.CardImage;
			d["allowobserve"] = p.AllowObserve;
			d["jackpotsave"] = p.JackpotSave;
			d["tutorial"] = p.Tutorial ? 1 : 0;
			d["items"] = World.ItemsJson(p);
			d["quest"] = World.QuestJson(p);
			d["timerewardtime"] = p.TimeRewardTime;
			d["playergrade"] = p.Grade;
			d["communityServer"] = new JsonObject { ["ip"] = "127.0.0.1", ["port"] = Program.CommunityPort };
			d["cscode"] = p.AccountNo.ToString("X");
			d["emoticon"] = EmoticonJson(p);
			return d;
		}

		static JsonObject EmoticonJson(Player p)
		{
			return new JsonObject { ["slot1"] = p.Emoticon[0], ["slot2"] = p.Emoticon[1], ["slot3"] = p.Emoticon[2], ["slot4"] = p.Emoticon[3] };
		}

		// as fcGameText.IsCanUseName: 2..12 letters or digits, no spaces or symbols
		public static void CheckNickname(string nick)
		{
			if (nick.Length < 2 || nick.Length > 12 || !nick.All(char.IsLetterOrDigit)) throw new ApiError(Nak.PLAYER_NICKNAME_INVAILD);
			if (World.Players.Values.Any(p => string.Equals(p.Nick, nick, StringComparison.OrdinalIgnoreCase))) throw new ApiError(Nak.PLAYER_NICKNAME_DUPLICATE);
		}

		static JsonObject PlayerCreate(Req r)
		{
			if (r.P != null) throw new ApiError(Nak.PLAYER_CREATE_FAIL);
			string nick = r.S("nickname").Trim();
			CheckNickname(nick);
			Player p = World.NewPlayer(r.Acc, nick, r.I("language"));
			r.P = p;
			return new JsonObject { ["playerno"] = p.No };
		}

		// admin commands (fcE_WEB_ADMIN_COMMAND) on the auth base (accountno) or the game base (playerno)
		static JsonObject Admin(Req r)
		{
			if (r.Has("accountno")) CheckAccountNo(r);
			return AdminCommand(r, r.I("admintype"), r.S("param1"), r.S("param2"));
		}
	}
}
