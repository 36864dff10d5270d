// Stand-in for the game's battle server: one battle room of two seats. It deals from the Card
// table and runs the states in the order the client expects (BattleRoomStateAck, each confirmed by
// BattleStateConfirmReq): GameStart, then per turn TurnChange, NewCard (the turn's draw),
// SelectSkill, UseSkill + NewCard, BattleWait (Call, Raise, GetBank, Attack), Attack, and GameClear
// with the result. A seat without a connection (the computer opponent, or a player who dropped) is
// played by the room itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Server
{
	public class Seat
	{
		public BattleRoom Room;
		public Player P;	// null for the computer opponent
		public Conn C;		// null while the room plays the seat
		public int Uid, Hp, MaxHp, Full = -1, Status = 1, Icon, CardImage, Nation;
		public string Name;
		public long Exp, Gold, GameGold, StartGameGold;
		public bool First, Loaded, Quit;
		public Seat Watch;	// an observer's: the seat it watches (BattleRoom.Watchers)
		public List<Card> Hand = new List<Card>(), Bank = new List<Card>();
		public List<int> Next = new List<int>(), Offer = new List<int>();	// set by the operator: its next turn draws, its skill offers
		public ulong No { get { return P != null ? P.No : 0; } }
	}

	public class BattleRoom
	{
		// fcE_BATTLEROOM_STATE
		const int GAME_START = 1, TURN_CHANGE = 2, BATTLE_WAIT = 3, NEW_CARD = 4, SELECT_SKILL = 5, USE_SKILL = 6, ATTACK = 7, GAME_CLEAR = 8;
		// fcE_ADD_CARD_TYPE, fcE_REMOVE_CARD_TYPE, fcE_BATTLE_LOG_TYPE, fcE_CHANGE_TURN_TYPE
		const int ADD_TURN = 1, ADD_SKILL = 2, ADD_TARGET = 3, ADD_BANK = 4, ADD_SHOW = 5, ADD_BUFF = 6, ADD_CONTINUE = 7;
		const int REMOVE_SKILL = 2;
		const int LOG_SKILL = 0, LOG_ATTACK = 1, LOG_RAISE = 2, LOG_CALL = 3, LOG_WILD = 4;
		const int CMD_CALL = 1, CMD_ATTACK = 2, CMD_BANK = 3, CMD_BET = 4;
		const int HAND_MAX = 7, DRAW_PER_TURN = 2, BANK_MAX = 1;
		const double AI_DELAY = 1, LOAD_TIMEOUT = 30, CONFIRM_TIMEOUT = 30, GRACE = 3, WATCH_PACE = 2;

		public readonly int MissionKey;
		public readonly Seat[] Seats = new Seat[2];
		public readonly List<Seat> Watchers = new List<Seat>();	// observers (ACTIVE_OBSERVE): they get what their seat gets
		public bool Started, Over, Closed;
		readonly Dictionary<string, string> _m;
		readonly List<int> _deck = new List<int>(), _grave = new List<int>();
		List<int> _offer = new List<int>();
		int _next_uid = 1, _turn, _bet_level, _state, _param, _decide, _gen;
		long _pot, _cur_bet, _last_bet;
		float _limit;
		DateTime _begin = DateTime.UtcNow, _state_at = DateTime.UtcNow;
		Seat _cur;
		Action _then;
		readonly HashSet<Seat> _await = new HashSet<Seat>();
		Timer _timer;

		public int BattleType { get { return Array.IndexOf(new[] { "None", "AI", "Friend", "League" }, Data.Str(_m, "BattleType")); } }

		// humans: one (against the computer) or two players
		public BattleRoom(int mission_key, List<Player> humans)
		{
			MissionKey = mission_key;
			_m = Data.Row("Mission", mission_key);
			for (int i = 0; i < 2; i++)
			{
				Seat s = i < humans.Count ? HumanSeat(humans[i]) : ComputerSeat(humans[0], _m);
				s.Room = this;
				s.Uid = i + 1;
				s.MaxHp = s.Hp = Data.OtherInt("PlayerBaseHp", 1, 100);
				s.StartGameGold = s.GameGold;
				Seats[i] = s;
			}
			// a player yet to do the tutorial starts: its skill card and command steps play on turn 1
			(Seats.FirstOrDefault(s => s.P != null && !s.P.Tutorial) ?? Seats[World.Rand(2)]).First = true;
			foreach (var r in Data.Rows("Card")) _deck.Add(Data.Int(r, "Key"));
			Shuffle(_deck);
			// both stake the mission's base gold
			_cur_bet = _last_bet = Data.Long(_m, "BaseGold");
			foreach (Seat s in Seats)
			{
				long ante = Math.Min(_cur_bet, s.GameGold);
				s.GameGold -= ante;
				_pot += ante;
			}
			bool held = Seats.All(s => s.P == null || s.Loaded);	// only players the server plays: no one to wait for
			Later(held ? 0.05 : LOAD_TIMEOUT, () => { if (held || Seats.Any(s => s.C != null)) Begin(); else Close(); });
		}

		static Seat HumanSeat(Player p)
		{
			// a player the server plays (ApiSocial Mood) is there from the start, played by the room
			return new Seat { P = p, Name = p.Nick, Exp = p.Exp, Gold = p.Gold, GameGold = p.Gold, Icon = p.Icon, CardImage = p.CardImage, Nation = p.Nation, Loaded = p.Mood != Mood.None };
		}

		// the computer opponent: a dummy name ("#@n"), the human's stake and about its experience
		static Seat ComputerSeat(Player like, Dictionary<string, string> mission)
		{
			var icons = Data.Rows("Item").Where(r => Data.Str(r, "ItemType") == "PlayerIcon").ToList();
			var plain = icons.FirstOrDefault(r => Data.Bool(r, "Default")) ?? icons.FirstOrDefault();
			var icon = World.Rand(100) < Data.Int(mission, "DefaultImageRate") || icons.Count == 0 ? plain : icons[World.Rand(icons.Count)];
			var nations = Data.Rows("Country");
			int nation = World.Rand(100) < Data.OtherInt("AIDefaultNationKeyRate", 41, 50) || nations.Count == 0 ? 1 : Data.Int(nations[World.Rand(nations.Count)], "Key");
			return new Seat
			{
				Name = "#@" + (1 + World.Rand(999)), Exp = Math.Max(0, like.Exp + World.Rand(201) - 100), Gold = like.Gold, GameGold = like.Gold, Status = 2,
				Icon = Data.Int(icon, "Key"), CardImage = Data.OtherInt("DefaultCardBackItemKey", 38, 1101), Nation = nation
			};
		}

		public Seat SeatOf(ulong player_no) { return Seats.FirstOrDefault(s => s.P != null && s.P.No == player_no); }
		Seat Other(Seat s) { return Seats[0] == s ? Seats[1] : Seats[0]; }
		static void Shuffle(List<int> list)
		{
			for (int i = list.Count - 1; i > 0; i--) { int j = World.Rand(i + 1); int t = list[i]; list[i] = list[j]; list[j] = t; }
		}
		float Since(DateTime t) { return (float)(DateTime.UtcNow - t).TotalSeconds; }

		// ---- sending ----
		void Send(Seat s, PacketWriter w) { if (s.C != null) s.C.Send(w); }
		void All(PacketWriter w) { foreach (Seat s in Seats.Concat(Watchers)) Send(s, w); }
		static PacketWriter B(fcE_PACKET_TYPE_BATTLE t) { return new PacketWriter(t); }

		PacketWriter StartAck()
		{
			Seat turn = _cur ?? Seats.First(s => s.First);
			return B(fcE_PACKET_TYPE_BATTLE.START_BATTLE_ACK).Int(0).Int(MissionKey).Int(_turn).Int(turn.Uid).Long(_cur_bet).Bool(!Started);
		}

		PacketWriter PlayerList(List<Seat> list = null)
		{
			list = list ?? Seats.Concat(Watchers).ToList();
			var w = B(fcE_PACKET_TYPE_BATTLE.PLAYER_LIST_ACK).Int(list.Count);
			foreach (Seat s in list)
				w.ULong(s.No).Int(s.Uid).Int(s.Status).Chars(s.Name, 13).Int(s.Hp).Int(s.MaxHp).Long(s.GameGold).Long(s.Gold).Long(s.Exp)
					.Int(s.Icon).Int(s.CardImage).Int(s.Nation).Bool(s.First).Int(s.Full).ULong(s.Watch != null ? s.Watch.No : 0);
			return w;
		}

		PacketWriter StateAck()
		{
			float left = _limit > 0 ? Math.Max(0.1f, _limit - Since(_state_at)) : 0;
			return B(fcE_PACKET_TYPE_BATTLE.BATTLE_ROOM_STATE_ACK).Int(_state).Float(left).Int(_param).Float(Since(_begin));
		}

		// a viewer sees its own cards, shown cards and bank cards; other cards go with key 0
		void AddCards(Seat owner, int type, bool bank, List<Card> cards, Seat only = null)
		{
			foreach (Seat v in Seats.Concat(Watchers))
			{
				if (v.C == null || (only != null && v != only)) continue;
				var w = B(fcE_PACKET_TYPE_BATTLE.ADD_CARD_ACK).Int(owner.Uid).Int(type).Int(_deck.Count).Bool(bank).Int(cards.Count);
				foreach (Card c in cards)
					w.Int(c.Uid).Int((v.Watch ?? v) == owner || c.Shown || bank ? c.Key : 0).Bool(c.Shown).Int(c.Buff);
				v.C.Send(w);
			}
		}

		void RemoveCards(Seat owner, bool bank, List<Card> cards)
		{
			foreach (Card c in cards)
			{
				(bank ? owner.Bank : owner.Hand).Remove(c);
				_grave.Add(c.Key);
			}
			All(RemoveAck(owner, bank, cards));
		}

		PacketWriter RemoveAck(Seat owner, bool bank, List<Card> cards)
		{
			var w = B(fcE_PACKET_TYPE_BATTLE.REMOVE_CARD_ACK).Int(owner.Uid).Int(REMOVE_SKILL).Bool(bank).Int(cards.Count);
			foreach (Card c in cards) w.Int(c.Uid);
			return w;
		}

		void Log(Seat s, int type, int p1, int p2, List<Card> cards = null)
		{
			var w = B(fcE_PACKET_TYPE_BATTLE.BATTLE_LOG_LIST_ACK).Int(1).Int(s.Uid).Int(_turn).Int(type);
			for (int i = 0; i < 7; i++) w.Int(cards != null && i < cards.Count ? cards[i].Key : 0);
			All(w.Int(cards != null ? Math.Min(7, cards.Count) : 0).Int(p1).Int(p2));
		}

		void SetFull(Seat s, int full)
		{
			if (s.Full == full) return;
			s.Full = full;
			All(B(fcE_PACKET_TYPE_BATTLE.CHANGE_STAT_ACK).Int(s.Uid).Int(2).Int(full).Int(0));
		}

		// ---- the deck: draws reshuffle the graveyard when the deck runs out, as the client does ----
		Card Renew(Card c, bool keep)
		{
			return new Card { Uid = _next_uid++, Key = c.Key, Number = c.Number, Suit = c.Suit, Buff = keep ? c.Buff : 0, Shown = keep };
		}

		List<Card> Draw(int n)
		{
			var got = new List<Card>();
			for (int i = 0; i < n; i++)
			{
				if (_deck.Count == 0) { _deck.AddRange(_grave); _grave.Clear(); Shuffle(_deck); }
				if (_deck.Count == 0) break;
				got.Add(BattleRules.NewCard(_deck[_deck.Count - 1], _next_uid++));
				_deck.RemoveAt(_deck.Count - 1);
			}
			return got;
		}

		// one card that fits, from the deck, else from the graveyard (the client then revives it from there)
		List<Card> DrawWhere(Func<Card, bool> fits)
		{
			foreach (List<int> pile in new[] { _deck, _grave })
			{
				var keys = pile.Where(k => fits(BattleRules.NewCard(k, 0))).ToList();
				if (keys.Count == 0) continue;
				int key = keys[World.Rand(keys.Count)];
				pile.Remove(key);
				return new List<Card> { BattleRules.NewCard(key, _next_uid++) };
			}
			return new List<Card>();
		}

		bool Give(Seat s, int type, List<Card> cards)
		{
			if (cards.Count == 0) return false;
			s.Hand.AddRange(cards);
			AddCards(s, type, false, cards);
			return true;
		}

		// ---- timing: one pending timed step per room ----
		void Later(double seconds, Action step)
		{
			int gen = ++_gen;
			_timer?.Dispose();
			_timer = new Timer(_ => { lock (World.Lock) { if (gen == _gen && !Closed) step(); } }, null, (int)(seconds * 1000), Timeout.Infinite);
		}

		// a state every connected player animates and confirms; then goes on (also after a timeout)
		void State(int state, int param, Action then)
		{
			Enter(state, 0, param);
			_then = then;
			_await.Clear();
			foreach (Seat s in Seats) if (s.C != null && s.Loaded) _await.Add(s);
			Later(_await.Count > 0 ? CONFIRM_TIMEOUT : Watchers.Count > 0 ? WATCH_PACE : 0.05, Go);	// observers do not confirm: a steady pace
		}

		void Enter(int state, float limit, int param)
		{
			_state = state; _limit = limit; _param = param; _state_at = DateTime.UtcNow;
			All(StateAck());
		}

		void Go()
		{
			Action then = _then;
			_then = null;
			_await.Clear();
			if (then != null) then();
		}

		// a state where the turn player decides (SelectSkill, BattleWait) within its time limit
		void Decide(int state, float limit)
		{
			Enter(state, limit, 0);
			_then = null;
			_decide = state;
			Seat t = _cur;
			if (t.C == null) Later(AI_DELAY, () => Computer(t));
			else Later(limit + GRACE, () => TimeOut(t));
		}

		bool Decided(Seat s, int state)
		{
			if (_decide != state || s != _cur || Over) return false;
			_decide = 0;
			_gen++;
			return true;
		}

		// what the client sends on its own timeout (fcUI_BattleTimeLimit)
		void TimeOut(Seat t)
		{
			if (Decided(t, SELECT_SKILL)) UseSkill(t, 0, new List<int>());
			else if (Decided(t, BATTLE_WAIT)) EndTurn(t, t.Full == 0 ? CMD_ATTACK : CMD_CALL, 0, 0);
		}

		// ---- joining, loading, leaving ----
		public void Join(Seat s, Conn c)
		{
			if (s.C != null && s.C != c) s.C.Close();
			s.C = c;
			s.Loaded = false;
			c.Tag = s;
			c.Send(StartAck());
			c.Send(PlayerList());
			if (Started)
			{
				// continue a running battle: every hand and bank, the pot and the bet
				foreach (Seat o in Seats)
				{
					if (o.Hand.Count > 0) AddCards(o, ADD_CONTINUE, false, o.Hand, s);
					if (o.Bank.Count > 0) AddCards(o, ADD_CONTINUE, true, o.Bank, s);
				}
				c.Send(B(fcE_PACKET_TYPE_BATTLE.BATTLE_GOLD_ACK).Int(0).Long(0).Long(_pot).Long(_last_bet).Int(0));
				c.Send(B(fcE_PACKET_TYPE_BATTLE.CURRENT_BETTING_GOLD_ACK).Long(_cur_bet).Int(_bet_level));
			}
			c.Send(B(fcE_PACKET_TYPE_BATTLE.START_BATTLE_INFO_END_ACK));
		}

		// BATTLE_CLIENT_STATE_REQ LoadComplete
		public void Loaded(Seat s)
		{
			if (s.Loaded || s.C == null) return;
			s.Loaded = true;
			if (!Started)
			{
				if (Seats.All(x => x.P == null || x.Loaded)) Begin();
				return;
			}
			s.Status = 2;
			s.C.Send(B(fcE_PACKET_TYPE_BATTLE.BATTLE_RUN_ACK));
			All(B(fcE_PACKET_TYPE_BATTLE.PLAYER_STATUS_ACK).Int(s.Uid).Int(s.Status));
			if (_decide != 0) s.C.Send(StateAck());	// an animated state is not replayed: the next one follows
			if (_decide != 0 && _cur == s) Later(Math.Max(0, _limit - Since(_state_at)) + GRACE, () => TimeOut(s));
		}

		public void Leave(Seat s, Conn c)
		{
			if (s.C != c) return;
			if (Unwatch(s)) return;
			s.C = null;
			s.Loaded = false;
			if (Over || !Started)
			{
				if (Over && Seats.All(x => x.C == null)) Close();	// (before the start the load timeout closes it)
				return;
			}
			s.Status = 3;
			All(B(fcE_PACKET_TYPE_BATTLE.PLAYER_STATUS_ACK).Int(s.Uid).Int(s.Status));
			if (_then != null && _await.Remove(s) && _await.Count == 0) Later(0.05, Go);
			if (_decide != 0 && _cur == s) Later(AI_DELAY, () => Computer(s));
		}

		// START_BATTLE_REQ with a target: an observer of the target's seat (its cards shown as to that seat)
		public void Watch(Conn c, Player p, Seat target)
		{
			Seat s = HumanSeat(p);
			s.Room = this; s.Watch = target; s.Uid = 10 + Watchers.Count + Seats.Length; s.Status = 1; s.Loaded = false;
			while (Watchers.Any(x => x.Uid == s.Uid)) s.Uid++;
			foreach (Seat o in Seats.Concat(Watchers)) Send(o, PlayerList(new List<Seat> { s }));
			Watchers.Add(s);
			Join(s, c);
		}

		bool Unwatch(Seat s)
		{
			if (!Watchers.Remove(s)) return false;
			s.C = null;
			All(B(fcE_PACKET_TYPE_BATTLE.PLAYER_STATUS_ACK).Int(s.Uid).Int(4));	// Exit
			return true;
		}

		void Close()
		{
			Closed = true;
			_gen++;
			_timer?.Dispose();
			BattleServer.Remove(this);
		}

		// ---- the battle ----
		void Begin()
		{
			if (Started) return;
			Started = true;
			_begin = DateTime.UtcNow;
			foreach (Seat s in Seats)
			{
				if (s.P == null) continue;
				s.Status = s.C != null || s.Loaded ? 2 : 3;
				Send(s, B(fcE_PACKET_TYPE_BATTLE.BATTLE_RUN_ACK));
			}
			foreach (Seat s in Seats) if (s.P != null) All(B(fcE_PACKET_TYPE_BATTLE.PLAYER_STATUS_ACK).Int(s.Uid).Int(s.Status));
			Seat first = Seats.First(s => s.First);
			All(B(fcE_PACKET_TYPE_BATTLE.SET_FIRST_PLAYER_ACK).Int(first.Uid));
			State(GAME_START, 0, () => TurnStart(first));
		}

		// the operator deals the seat its next turn draws: the cards leave the deck until then
		public void Deal(Seat s, IEnumerable<int> keys)
		{
			foreach (int k in keys) if (_deck.Remove(k)) s.Next.Add(k);
		}

		void TurnStart(Seat t)
		{
			Seat down = Seats.FirstOrDefault(s => s.Hp <= 0);
			if (down != null) { GameClear(down); return; }
			_turn++;
			_cur = t;
			All(B(fcE_PACKET_TYPE_BATTLE.TURN_CHANGE_ACK).Int(_turn).Int(t.Uid));
			State(TURN_CHANGE, 0, () =>
			{
				int n = Math.Min(DRAW_PER_TURN, HAND_MAX - t.Hand.Count);
				foreach (int k in t.Next.Take(n).Reverse()) _deck.Add(k);	// drawn from the top
				t.Next.RemoveRange(0, Math.Min(n, t.Next.Count));
				if (Give(t, ADD_TURN, Draw(n))) State(NEW_CARD, 0, () => Skills(t));
				else Skills(t);
			});
		}

		// a full hand must attack after FullCardAttackTurnCount more turns (0: attack only)
		void Skills(Seat t)
		{
			SetFull(t, t.Hand.Count < HAND_MAX ? -1 : t.Full < 0 ? Data.OtherInt("FullCardAttackTurnCount", 30, 3) : Math.Max(0, t.Full - 1));
			// MinPullSkillCount skills, drawn by SelectRate
			var pool = Data.Rows("Skill").ToList();
			_offer = new List<int>(t.Offer);
			int count = _offer.Count > 0 ? 0 : Math.Min(5, Data.OtherInt("MinPullSkillCount", 9, 3));
			while (_offer.Count < count && pool.Count > 0)
			{
				double total = pool.Sum(r => Rate(r)), pick = World.Rand(1000000) / 1000000.0 * total;
				var row = pool.FirstOrDefault(r => (pick -= Rate(r)) < 0) ?? pool[pool.Count - 1];
				pool.Remove(row);
				_offer.Add(Data.Int(row, "Key"));
			}
			var w = B(fcE_PACKET_TYPE_BATTLE.TURN_SKILL_LIST_ACK).Int(_offer.Count);
			foreach (int k in _offer) w.Int(k);
			All(w);
			Decide(SELECT_SKILL, Data.OtherInt("SelectSkillTime", 3, 15));
		}

		static double Rate(Dictionary<string, string> row)
		{
			double d;
			return double.TryParse(Data.Str(row, "SelectRate"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? Math.Max(0, d) : 1;
		}

		// SELECT_SKILL_REQ: key 0 = none; args = picked hand card uids, or the suit
		public void OnSelectSkill(Seat s, int key, List<int> args)
		{
			if (Decided(s, SELECT_SKILL)) UseSkill(s, key, args);
		}

		void UseSkill(Seat t, int key, List<int> args)
		{
			var sk = _offer.Contains(key) ? Data.Row("Skill", key) : null;
			if (sk == null || !CanUse(sk, t, args))
			{
				Log(t, LOG_SKILL, 0, 0);
				BattleWait(t);
				return;
			}
			Log(t, LOG_SKILL, key, args.Count);
			State(USE_SKILL, key, () =>
			{
				if (Apply(sk, t, args)) State(NEW_CARD, 0, () => BattleWait(t));
				else BattleWait(t);
			});
		}

		// IsUseSkill, and the picked cards / suit the skill needs
		bool CanUse(Dictionary<string, string> sk, Seat t, List<int> args)
		{
			Seat o = Other(t);
			int n = Math.Max(1, Data.Int(sk, "ParamInt1"));
			var picked = args.Distinct().Select(u => t.Hand.FirstOrDefault(c => c.Uid == u)).ToList();
			bool pick_ok = picked.Count == n && picked.All(c => c != null);
			switch (Data.Str(sk, "SkillType"))
			{
				case "GetCard": case "RandomCardType": case "RandomCardNumber": return t.Hand.Count < HAND_MAX;
				case "SelectCardType": return t.Hand.Count < HAND_MAX && args.Count == 1 && args[0] >= 1 && args[0] <= 4;
				case "ChangeMyCard": case "MoveToBank": return pick_ok;
				case "ChangeMyAllCard": return t.Hand.Count > 0;
				case "ChangeAllCard": return t.Hand.Count > 0 && o.Hand.Count > 0;
				case "RemoveCard": return o.Hand.Count > 0;
				case "ChangeSelectCard": return pick_ok && o.Hand.Count > 0;
				case "ShowEnemyCard": return o.Hand.Any(c => !c.Shown);
				case "SetAttackBuff": return pick_ok && picked.All(c => c.Buff <= 0);
			}
			return false;
		}

		// the skill's card changes (Add/Remove acks); false when nothing changed
		bool Apply(Dictionary<string, string> sk, Seat t, List<int> args)
		{
			Seat o = Other(t);
			int p1 = Data.Int(sk, "ParamInt1"), p2 = Data.Int(sk, "ParamInt2"), n = Math.Max(1, p1);
			var picked = args.Distinct().Select(u => t.Hand.FirstOrDefault(c => c.Uid == u)).Where(c => c != null).ToList();
			switch (Data.Str(sk, "SkillType"))
			{
				case "GetCard": return Give(t, ADD_SKILL, Draw(Math.Min(n, HAND_MAX - t.Hand.Count)));
				case "RandomCardType": { int suit = BattleRules.Suit(Data.Str(sk, "ParamString")); return Give(t, ADD_SKILL, DrawWhere(c => suit == 0 || c.Suit == suit)); }
				case "RandomCardNumber": return Give(t, ADD_SKILL, DrawWhere(c => c.Number >= p1 && c.Number <= p2));
				case "SelectCardType": return Give(t, ADD_SKILL, DrawWhere(c => c.Suit == args[0]));
				case "ChangeMyCard":
					RemoveCards(t, false, picked);
					Give(t, ADD_SKILL, Draw(picked.Count));
					return true;
				case "ChangeMyAllCard":
				{
					int k = t.Hand.Count;
					foreach (Card c in t.Hand) _grave.Add(c.Key);
					t.Hand.Clear();
					All(B(fcE_PACKET_TYPE_BATTLE.REMOVE_CARD_ALL_ACK).Int(t.Uid).Int(REMOVE_SKILL).Bool(false));
					Give(t, ADD_SKILL, Draw(k));
					return true;
				}
				case "ChangeAllCard": Swap(t, t.Hand.ToList(), o, o.Hand.ToList()); return true;
				case "ChangeSelectCard": Swap(t, picked, o, new List<Card> { o.Hand[World.Rand(o.Hand.Count)] }); return true;
				case "RemoveCard":
				{
					var hit = o.Hand.OrderBy(c => World.Rand(1000)).Take(n).ToList();
					RemoveCards(o, false, hit);
					return true;
				}
				case "MoveToBank":
				{
					if (t.Bank.Count + picked.Count > BANK_MAX) RemoveCards(t, true, t.Bank.Take(t.Bank.Count + picked.Count - BANK_MAX).ToList());
					foreach (Card c in picked) t.Hand.Remove(c);
					All(RemoveAck(t, false, picked));
					var moved = picked.Select(c => Renew(c, false)).ToList();
					t.Bank.AddRange(moved);
					AddCards(t, ADD_BANK, true, moved);
					return true;
				}
				case "ShowEnemyCard":
				{
					var shown = o.Hand.Where(c => !c.Shown).OrderBy(c => World.Rand(1000)).Take(n).ToList();
					foreach (Card c in shown) c.Shown = true;
					AddCards(o, ADD_SHOW, false, shown);
					return true;
				}
				case "SetAttackBuff":
					foreach (Card c in picked) c.Buff = p2;
					AddCards(t, ADD_BUFF, false, picked);
					return true;
			}
			return false;
		}

		// the two hands trade the given cards (the client's EachHandToEachHand: 2 removes, 2 adds)
		void Swap(Seat a, List<Card> mine, Seat b, List<Card> theirs)
		{
			foreach (Card c in mine) a.Hand.Remove(c);
			foreach (Card c in theirs) b.Hand.Remove(c);
			All(RemoveAck(a, false, mine));
			All(RemoveAck(b, false, theirs));
			var to_a = theirs.Select(c => Renew(c, false)).ToList();
			var to_b = mine.Select(c => Renew(c, false)).ToList();
			a.Hand.AddRange(to_a);
			b.Hand.AddRange(to_b);
			AddCards(a, ADD_TARGET, false, to_a);
			AddCards(b, ADD_TARGET, false, to_b);
		}

		void BattleWait(Seat t)
		{
			Decide(BATTLE_WAIT, Data.OtherInt("BattleWaitTime", 2, 20));
		}

		// END_TURN_REQ: Call, Attack (p1 target), GetBank (p1 bank card, p2 hand card), Betting (p1 level)
		public void OnEndTurn(Seat s, int type, int p1, int p2)
		{
			if (Decided(s, BATTLE_WAIT)) EndTurn(s, type, p1, p2);
		}

		void EndTurn(Seat t, int type, int p1, int p2)
		{
			if (t.Full == 0) type = CMD_ATTACK;
			if (type == CMD_ATTACK) { Attack(t); return; }
			if (type == CMD_BANK)
			{
				if (GetBank(t, p1, p2)) State(NEW_CARD, 0, () => BattleWait(t));
				else BattleWait(t);
				return;
			}
			Bet(t, type == CMD_BET ? Math.Max(1, Math.Min(p1, Data.OtherInt("MaxBettingLevel", 42, 3))) : 0);
			TurnStart(Other(t));
		}

		// call (level 0) or raise: the seat's gold goes into the pot
		void Bet(Seat t, int level)
		{
			Seat o = Other(t);
			long gold = 0, next = 0;
			if (level > 0)
			{
				next = BattleRules.NextBettingGold(_cur_bet, level);
				gold = BattleRules.RaiseGold(t, o, _cur_bet, next);
				if (gold <= 0) level = 0;
			}
			if (level == 0) gold = BattleRules.CallGold(t, o, _cur_bet, _last_bet);
			t.GameGold -= gold;
			_pot += gold;
			_last_bet = gold;
			All(B(fcE_PACKET_TYPE_BATTLE.BATTLE_GOLD_ACK).Int(t.Uid).Long(gold).Long(_pot).Long(_last_bet).Int(level > 0 ? 2 : 1));
			if (level > 0)
			{
				_cur_bet = next;
				_bet_level = level;
				All(B(fcE_PACKET_TYPE_BATTLE.CURRENT_BETTING_GOLD_ACK).Long(_cur_bet).Int(level));
			}
			All(B(fcE_PACKET_TYPE_BATTLE.GAME_GOLD_ACK).ULong(t.No).Long(t.GameGold));
			Log(t, level > 0 ? LOG_RAISE : LOG_CALL, (int)Math.Min(gold, int.MaxValue), level);
		}

		// the bank card back into the hand (a full hand gives up the picked card)
		bool GetBank(Seat t, int bank_uid, int hand_uid)
		{
			Card b = t.Bank.FirstOrDefault(c => c.Uid == bank_uid);
			Card out_card = t.Hand.Count >= HAND_MAX ? t.Hand.FirstOrDefault(c => c.Uid == hand_uid) : null;
			if (b == null || (t.Hand.Count >= HAND_MAX && out_card == null)) return false;
			t.Bank.Remove(b);
			All(RemoveAck(t, true, new List<Card> { b }));
			if (out_card != null) RemoveCards(t, false, new List<Card> { out_card });
			Give(t, ADD_BANK, new List<Card> { Renew(b, true) });
			Log(t, LOG_WILD, b.Key, 0);
			return true;
		}

		void Attack(Seat t)
		{
			Seat o = Other(t);
			List<Card> used;
			int rank = BattleRules.Rank(t.Hand, out used);
			if (rank == BattleRules.NONE) rank = BattleRules.HIGH_CARD;	// an attack without a rank counts as high card
			int damage = BattleRules.Damage(rank, used.Where(c => c.Buff > 0).Sum(c => c.Buff), BattleRules.TurnRate(_turn));
			o.Hp = Math.Max(0, o.Hp - damage);
			var w = B(fcE_PACKET_TYPE_BATTLE.ATTACK_ACK).Int(t.Uid).Int(o.Uid).Int(rank).Int(damage).Int(Math.Min(7, used.Count));
			for (int i = 0; i < 7; i++) w.Int(i < used.Count ? used[i].Key : 0);
			for (int i = 0; i < 7; i++) w.Int(i < used.Count ? used[i].Buff : 0);
			All(w);
			All(B(fcE_PACKET_TYPE_BATTLE.CHANGE_STAT_ACK).Int(o.Uid).Int(1).Int(o.Hp).Int(o.MaxHp));
			foreach (Card c in t.Hand) _grave.Add(c.Key);
			t.Hand.Clear();
			SetFull(t, -1);
			Log(t, LOG_ATTACK, damage, rank, used);
			long jackpot = t.P != null ? BattleRewards.Attacked(t, rank, _m) : 0;
			if (jackpot > 0) All(B(fcE_PACKET_TYPE_BATTLE.JACKPOT_REWARD_ACK).Int(t.Uid).Long(jackpot).Int(rank));
			State(ATTACK, 0, () =>
			{
				if (o.Hp <= 0) GameClear(o);
				else TurnStart(o);
			});
		}

		// FINISH_BATTLE_REQ: during the battle a give-up (exit: leave at once); afterwards leaving the room
		public void Finish(Seat s, bool exit)
		{
			if (s.Watch != null) { Detach(s, exit); Unwatch(s); return; }
			if (Started && !Over)
			{
				s.Quit = exit;
				foreach (Seat o in Seats) if (o != s) Send(o, B(fcE_PACKET_TYPE_BATTLE.GIVE_UP_ACK).Int(s.Uid));
				if (!exit)
				{
					Send(s, B(fcE_PACKET_TYPE_BATTLE.GIVE_UP_ACK).Int(s.Uid));
					GameClear(s);
					return;
				}
				Detach(s, exit);
				GameClear(s);
				return;
			}
			Detach(s, exit);
			if (Seats.All(x => x.C == null)) Close();
		}

		void Detach(Seat s, bool exit)
		{
			if (s.C == null) return;
			s.C.Send(B(fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_ACK).Bool(exit));
			s.C.Tag = null;
			s.C = null;
		}

		void GameClear(Seat loser)
		{
			if (Over) return;
			Over = true;
			_decide = 0;
			_then = null;
			_gen++;
			Seat win = Other(loser);
			win.GameGold += _pot;
			_pot = 0;
			All(B(fcE_PACKET_TYPE_BATTLE.BATTLE_GOLD_ACK).Int(0).Long(0).Long(0).Long(0).Int(0));
			All(B(fcE_PACKET_TYPE_BATTLE.GAME_GOLD_ACK).ULong(win.No).Long(win.GameGold));
			foreach (Seat s in Seats)
				if (s.P != null && s.P.Mood == Mood.None) BattleRewards.Settle(s, s == win, Other(s), _m, BattleType);	// a held player keeps no book
			Enter(GAME_CLEAR, 0, loser.Uid);
			if (Seats.All(x => x.C == null)) Close();
		}

		// SEND_EMTICON_REQ
		public void Emoticon(Seat s, int key)
		{
			All(B(fcE_PACKET_TYPE_BATTLE.SEND_EMTICON_ACK).ULong(s.No).Int(key));
		}

		// BATTLE_STATE_CONFIRM_REQ
		public void Confirm(Seat s, int state)
		{
			if (_then != null && state == _state && _await.Remove(s) && _await.Count == 0) Go();
		}

		// ---- the computer's moves (also for a player who dropped) ----
		void Computer(Seat t)
		{
			Seat o = Other(t);
			if (Decided(t, SELECT_SKILL))
			{
				int key = 0;
				var args = new List<int>();
				if (!Data.Bool(_m, "EasyMode"))
				{
					foreach (var sk in _offer.Select(k => Data.Row("Skill", k)).Where(r => r != null).OrderBy(r => Data.Int(r, "AISelectOrder")))
					{
						var a = ComputerArgs(sk, t);
						if (CanUse(sk, t, a)) { key = Data.Int(sk, "Key"); args = a; break; }
					}
				}
				UseSkill(t, key, args);
			}
			else if (Decided(t, BATTLE_WAIT))
			{
				List<Card> used;
				int rank = BattleRules.Rank(t.Hand, out used);
				int damage = rank == 0 ? 0 : BattleRules.Damage(rank, used.Sum(c => Math.Max(0, c.Buff)), BattleRules.TurnRate(_turn));
				int type = CMD_CALL, level = 0;
				if (rank != 0 && (rank <= BattleRules.TWO_PAIR || damage >= o.Hp || t.Hand.Count >= 6)) type = CMD_ATTACK;
				else if (rank == BattleRules.ONE_PAIR && World.Rand(100) < 30) { type = CMD_BET; level = 1; }
				EndTurn(t, type, level, 0);
			}
		}

		// the cards / suit the computer picks for a skill: its weakest card outside its rank
		// (its best one for a buff), or its most common suit
		List<int> ComputerArgs(Dictionary<string, string> sk, Seat t)
		{
			List<Card> used;
			BattleRules.Rank(t.Hand, out used);
			string type = Data.Str(sk, "SkillType");
			if (type == "SelectCardType")
				return new List<int> { t.Hand.Count == 0 ? 1 + World.Rand(4) : t.Hand.GroupBy(c => c.Suit).OrderByDescending(g => g.Count()).First().Key };
			if (type != "ChangeMyCard" && type != "MoveToBank" && type != "ChangeSelectCard" && type != "SetAttackBuff") return new List<int>();
			var order = type == "SetAttackBuff"
				? t.Hand.Where(c => c.Buff <= 0).OrderByDescending(c => used.Contains(c)).ThenByDescending(c => c.Number)
				: t.Hand.OrderBy(c => used.Contains(c) && used.Count < t.Hand.Count).ThenBy(c => c.Number);
			return order.Take(Math.Max(1, Data.Int(sk, "ParamInt1"))).Select(c => c.Uid).ToList();
		}
	}
}
