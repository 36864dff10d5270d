// Stand-in for the game's servers: HTTP on 127.0.0.1 — the CDN (ver.txt, <name>.txt,
// <name>.compress, special/<offer image>) and the auth/game/rank web API (POST JSON under /api/v1, replies
// {"data":{...}} or {"error":n,...}).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	public class ApiError : Exception
	{
		public readonly int Code, Param;
		public readonly string StrParam;
		public ApiError(int code, int param = 0, string str_param = "") : base("error " + code) { Code = code; Param = param; StrParam = str_param; }
	}

	// fcE_NAK_TYPE values the server answers with
	public static class Nak
	{
		public const int ERROR_CLIENT_VERSION = 1001, PACKET_ERROR_ACCOUNT_NO = 1002, PACKET_ERROR_ACCESS_TOKEN = 1003, DUPLICATED_LOGIN = 1004;
		public const int CANNOT_FOUND_BATTLEROOM = 2000, NOT_ENOUGH_GOLD_ENTER_MISSION = 2003, CANNOT_FOUND_TARGET_BATTLEROOM = 2004;
		public const int API_ARGS_MISMATCH = 50001;
		public const int AUTH_INVALID_DATA = 60001, AUTH_TOKEN_EXPIRED = 60002, AUTH_INVALID_USER = 60003, AUTH_ACCOUNT_BANNED = 60004, AUTH_CHECK_NONCE_FAIL = 60010,
			AUTH_INVALID_TOKEN = 60012, AUTH_ACCOUNT_STATUS_NOT_BAN = 60013, AUTH_SITE_CHECK_FAIL = 60016, AUTH_ACCOUNT_LINK_FAIL = 60017, AUTH_ACCOUNT_ALREADY_LINKED = 60018;
		public const int MAINTAINANCE_TIME = 65001;
		public const int ADMIN_INVALID_USER = 69001, ADMIN_INVALILD_ARGS = 69002;
		public const int PLAYER_NICKNAME_INVAILD = 71001, PLAYER_NICKNAME_DUPLICATE = 71002, PLAYER_NOT_FOUND = 71003, PLAYER_CREATE_FAIL = 71006,
			PLAYER_INSUFFICIENT_GOLD = 71009, PLAYER_REWARD_TIME_FAIL = 71010, PLAYER_REWARD_SET_FAIL = 71011;
		public const int ITEM_NOT_EXISTS = 72002, ITEM_INSUFFICIENT_GOLD = 72004, ITEM_INSUFFICIENT_COUNT = 72006, ITEM_INSUFFICIENT_CARAT = 72007, ITEM_UNSUITABLE_TYPE = 72008, ITEM_INSUFFICIENT_CHIP = 72009;
		public const int QUEST_REWARD_COND_FAIL = 73003, QUEST_NOT_FOUND = 73005;
		public const int FRIEND_SEARCH_FAIL = 74001, FRIEND_MAX_COUNT_REACHED = 74004, FRIEND_ALREADY_ACK = 74006, FRIEND_ALREADY_REQ = 74007, FRIEND_STATUS_FRIEND = 74008,
			FRIEND_STATUS_NOT_FRIEND = 74011, FRIEND_CANNOT_ADD_MYSELF = 74012, FRIEND_STATUS_NOTLOBBY = 74013;
		public const int MAILBOX_MAIL_NOT_FOUND = 75001;
		public const int SHOP_INVALID_PRODUCT = 76001, SHOP_PURCHASE_GET_FAIL = 76003, SHOP_LIMIT_NEXTBUYTIME = 76004, SHOP_LIMIT_BUYTIME = 76006, SHOP_LIMIT_BUY = 76007;
		public const int BATTLE_RESULT_GET_FAIL = 80010;
		public const int MINIGAME_CAL_FAIL = 85001;
	}

	public class Req
	{
		public string Path;
		public JsonObject Body;
		public Account Acc;
		public Player P;
		public readonly long Now = World.Now();

		public JsonNode N(string k) { JsonNode n; return Body.TryGetPropertyValue(k, out n) ? n : null; }
		public bool Has(string k) { return N(k) != null; }
		public string S(string k)
		{
			JsonNode n = N(k);
			if (n == null) return string.Empty;
			return n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString();
		}
		public long L(string k)
		{
			string s = S(k);
			long v;
			if (long.TryParse(s, out v)) return v;
			double d;
			return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? (long)d : 0;
		}
		public int I(string k) { return (int)L(k); }
		public ulong U(string k) { return (ulong)L(k); }
		public bool B(string k) { string s = S(k).ToLowerInvariant(); return s == "true" || s == "1"; }
	}

	public static class WebServer
	{
		// who may call a path: None (no token yet), Account (token), Player (token + a created player), Rank (no headers; playerno)
		public enum Kind { None, Account, Player, Rank }
		class Route { public Kind Kind; public Func<Req, JsonObject> Handler; }
		static readonly Dictionary<string, Route> _routes = new Dictionary<string, Route>();

		public static void Add(string path, Kind kind, Func<Req, JsonObject> handler)
		{
			_routes["/api/v1/" + path] = new Route { Kind = kind, Handler = handler };
		}

		public static void Start(int port)
		{
			Api.Register();
			HttpListener l = new HttpListener();
			l.Prefixes.Add("http://127.0.0.1:" + port + "/");
			l.Start();
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext ctx = l.GetContext();
					ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
				}
			}) { IsBackground = true }.Start();
		}

		static void Handle(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			int status = 200;
			byte[] body;
			string note;
			try
			{
				if (ctx.Request.HttpMethod == "GET")
				{
					body = Cdn(path.TrimStart('/'));
					note = body == null ? "not found" : body.Length + " bytes";
					if (body == null) { status = 404; body = new byte[0]; }
				}
				else
				{
					Route route;
					if (!_routes.TryGetValue(path, out route))
					{
						status = 404; body = new byte[0]; note = "no such path";
					}
					else
					{
						string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
						JsonObject reply = Call(route, path, text, ctx.Request.Headers, out note);
						body = Encoding.UTF8.GetBytes(reply.ToJsonString());
						ctx.Response.ContentType = "application/json";
					}
				}
			}
			catch (Exception ex)
			{
				status = 500; body = new byte[0]; note = ex.GetType().Name + ": " + ex.Message;
			}
			Program.Log("http " + ctx.Request.HttpMethod + " " + path + " -> " + status + " " + note);
			try
			{
				ctx.Response.StatusCode = status;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		static JsonObject Call(Route route, string path, string text, System.Collections.Specialized.NameValueCollection headers, out string note)
		{
			Req r = new Req { Path = path };
			try
			{
				r.Body = (string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text) as JsonObject) ?? new JsonObject();
			}
			catch (Exception) { r.Body = new JsonObject(); }
			lock (World.Lock)
			{
				try
				{
					bool with_next = Authorize(route.Kind, r, headers);
					JsonObject data = route.Handler(r) ?? new JsonObject();
					JsonObject reply = new JsonObject { ["data"] = data };
					if (with_next || r.Acc != null)
					{
						r.Acc.Next = World.NewToken();
						reply["next"] = r.Acc.Next;
					}
					note = "ok" + (r.P != null ? " player " + r.P.No : r.Acc != null ? " account " + r.Acc.No : "");
					return reply;
				}
				catch (ApiError e)
				{
					note = "error " + e.Code;
					return new JsonObject { ["error"] = e.Code, ["isquit"] = 0, ["param"] = e.Param, ["strparam"] = e.StrParam };
				}
			}
		}

		// checks the headers the client sends (x-key account, x-access-token, x-access-key next, x-clientversion);
		// true when the reply hands out a new next key
		static bool Authorize(Kind kind, Req r, System.Collections.Specialized.NameValueCollection h)
		{
			if (kind == Kind.None) return false;
			if (kind == Kind.Rank)
			{
				Player rp;
				if (!World.Players.TryGetValue(r.U("playerno"), out rp)) throw new ApiError(Nak.PLAYER_NOT_FOUND);
				r.P = rp;
				return false;
			}
			string cv = h["x-clientversion"];
			if (cv != null && cv != "5") throw new ApiError(Nak.ERROR_CLIENT_VERSION);
			ulong no;
			Account a;
			if (!ulong.TryParse(h["x-key"], out no) || !World.Accounts.TryGetValue(no, out a)) throw new ApiError(Nak.AUTH_INVALID_USER);
			if (a.Token.Length == 0 || h["x-access-token"] != a.Token) throw new ApiError(Nak.AUTH_INVALID_TOKEN);
			if (r.Now > a.Expires) throw new ApiError(Nak.AUTH_TOKEN_EXPIRED);
			if (a.Next.Length > 0 && (h["x-access-key"] ?? string.Empty) != a.Next) throw new ApiError(Nak.AUTH_CHECK_NONCE_FAIL);
			r.Acc = a;
			if (a.PlayerNo != 0) r.P = World.Players[a.PlayerNo];
			if (kind == Kind.Player && r.P == null) throw new ApiError(Nak.PLAYER_NOT_FOUND);
			// a request naming another player as its own is refused
			if (kind == Kind.Player && r.Has("playerno") && r.U("playerno") != r.P.No) throw new ApiError(Nak.API_ARGS_MISMATCH);
			return true;
		}

		// ---- CDN ----
		static readonly Dictionary<string, byte[]> _compressed = new Dictionary<string, byte[]>();

		static byte[] Cdn(string file)
		{
			if (file == "ver.txt") return Encoding.UTF8.GetBytes(VersionFile());
			// a special offer's image (a Shop row's Image): a blank placeholder
			if (file.StartsWith("special/"))
				lock (World.Lock) return Data.Rows("Shop").Exists(x => Data.Int(x, "Rank") > 0 && "special/" + Data.Str(x, "Image") == file) ? BlankPng : null;
			string name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file);
			byte[] packed;
			lock (World.Lock)
			{
				if (!Data.Packed.TryGetValue(name, out packed)) return null;
				if (ext == ".txt") return Encoding.UTF8.GetBytes(DataPacker.GetVersion(packed).ToString());
				if (ext != ".compress") return null;
				byte[] c;
				if (!_compressed.TryGetValue(name, out c)) _compressed[name] = c = DataPacker.Compress(packed);
				return c;
			}
		}

		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		// read by fcVersionInfo.LoadInfo: key=value lines, ';' comments
		public static string VersionFile()
		{
			string http = "http://127.0.0.1:" + Program.HttpPort;
			StringBuilder sb = new StringBuilder();
			sb.Append("; server stand-in on this machine\n");
			sb.Append("version=Android," + Program.AppVersion + ",ver.txt\n");
			sb.Append("cdn=" + http + "/\n");
			sb.Append("data_cdn=" + http + "/\n");
			sb.Append("auth_base_address=" + http + "\n");
			sb.Append("game_base_address=" + http + "\n");
			sb.Append("rank_base_address=" + http + "\n");
			sb.Append("matching_server_ip=127.0.0.1\n");
			sb.Append("matching_server_port=" + Program.MatchingPort + "\n");
			sb.Append("link_android=" + http + "/store\n");
			sb.Append("offerwall_active=true\n");
			sb.Append("special_product_url=" + http + "/special/\n");
			sb.Append("access_terms=" + http + "/terms\n");
			sb.Append("customer_service=support@localhost\n");
			return sb.ToString();
		}
	}
}
