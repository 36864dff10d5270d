using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Friends and friend battles. The server holds five other players (State.cs, their Mood in ApiSocial.cs):
	// Ace accepts every request, Blaze rejects and asks newcomers for friendship, Clover never answers and asks
	// newcomers too, Dealer accepts and plays a game, Ember accepts and asks its friends for a battle.
	public class FriendTests
	{
		// sends a line and waits until the host has applied it
		static void Do(Proc host, string line)
		{
			host.Send(line);
			host.Expect("^> " + Regex.Escape(line) + "$", 10);
		}

		// the index of the row that shows the player in the friends screen's list
		static string Row(Proc host, string list, string nick)
		{
			return Regex.Match(host.Expect(list + @"/Grid/Item_Friend\d+/Lbl_ID: " + nick + "$", 10, true), @"Item_Friend\d+").Value;
		}

		// lets the replies come in, then shows the screens
		static void Settle(Proc host)
		{
			Do(host, "wait 0.5");
			Do(host, "show");
		}

		// whether the object is on the screen (a badge)
		static bool Has(Proc host, string path)
		{
			Do(host, "click " + path);
			return host.Absent("^error: not found: " + Regex.Escape(path), 0.5);
		}

		static void Tab(Proc host, string tab)
		{
			Do(host, "click Tab_" + tab);
		}

		static void Add(Proc host, string nick)
		{
			Tab(host, "Search");
			Do(host, "type Ipt_FriendID " + nick);
			Do(host, "click ScrollviewFriends_Search/Grid/" + Row(host, "ScrollviewFriends_Search", nick) + "/Btn_Function");
			host.Expect("Lbl_BoxDesc: Friend request sent to " + nick + @"\.", 10, true);
			Do(host, "click Btn_Yes");
		}

		static Proc Friends(GameRun run)
		{
			var host = run.ToLobby("Hana");
			Do(host, "click Menu_Friends");
			host.Expect("Label_Desc: No friends yet", 10, true);
			return host;
		}

		[Fact]
		public void ListsTheFriendsAndRequestsClearsTheBadgeAndSearchesByNickname()
		{
			using (var run = new GameRun())
			{
				var host = run.ToLobby("Hana");
				// Blaze and Clover asked on entering the lobby: a badge on the menu and on the received tab
				for (int i = 0; i < 10 && !Has(host, "Menu_Friends/Spr_Icon/UI_Notification"); i++) { }
				Assert.True(Has(host, "Menu_Friends/Spr_Icon/UI_Notification"));
				Do(host, "click Menu_Friends");
				host.Expect("Label_Desc: No friends yet", 10, true);
				Assert.True(Has(host, "Tab_Accept_Waiting/UI_Notification"));
				Tab(host, "Send_Request");
				host.Expect("Label_Desc: No sent requests", 10, true);
				Tab(host, "Accept_Waiting");
				Row(host, "ScrollviewFriends", "Blaze");
				host.Expect("Item_Friend\\d/Btn_Function/Label_Function: Accept", 5, true);
				Assert.False(Has(host, "Tab_Accept_Waiting/UI_Notification"));

				Tab(host, "Search");
				Do(host, "click Btn_Search");
				Do(host, "type Ipt_FriendID er");	// Dealer, Ember
				Row(host, "ScrollviewFriends_Search", "Ember");
				host.Expect("Lbl_IDnb: #1004", 5, true);
				Assert.Single(Regex.Matches(run.Server.Output, "friend/search"));
				Do(host, "type Ipt_FriendID Zed");
				host.Expect(@"Lbl_BoxDesc: No player named Zed\.", 10, true);
			}
		}

		[Fact]
		public void SendsAcceptsRejectsAndCancelsRequestsAndDeletesAFriend()
		{
			using (var run = new GameRun())
			{
				var host = Friends(run);
				Tab(host, "Accept_Waiting");
				Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Blaze") + "/Btn_Function");	// accept
				run.Server.Expect("request/accept", 10);
				run.Server.Expect("list/req", 10);
				Settle(host);
				Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Clover") + "/Btn_Delete");	// reject
				host.Expect(@"Lbl_BoxDesc: Delete Clover #1003", 5, true);
				Do(host, "click Btn_Yes");
				host.Expect("Label_Desc: No friend requests", 10, true);

				Add(host, "Ace");	// Ace accepts at once
				Add(host, "Clover");	// Clover does not answer
				Tab(host, "Send_Request");
				Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Clover") + "/Btn_Delete");	// cancel
				Do(host, "click Btn_Yes");
				host.Expect("Label_Desc: No sent requests", 10, true);

				Tab(host, "MyFriends");
				Row(host, "ScrollviewFriends", "Ace");
				Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Blaze") + "/Btn_Delete");
				host.Expect(@"Lbl_BoxDesc: Delete Blaze #1002 from your friends\?", 5, true);
				Do(host, "click Btn_Yes");
				run.Server.Expect("friend/delete", 10);
				Add(host, "Blaze");	// Blaze rejects: neither a friend nor a sent request
				Tab(host, "Send_Request");
				host.Expect("Label_Desc: No sent requests", 10, true);
				Tab(host, "MyFriends");
				Row(host, "ScrollviewFriends", "Ace");
				Assert.True(host.Absent("Lbl_ID: Blaze", 1));
			}
		}

		[Fact]
		public void AsksFriendsForABattleRefusedTimedOutAndAccepted()
		{
			// a copy of the data with a short wait for the friend's answer (BattleFriendMatchingWaitTime)
			string data = Path.Combine(Path.GetTempPath(), "friend-data-" + System.Guid.NewGuid().ToString("N"));
			foreach (string f in Directory.GetFiles(Repo.Data, "*", SearchOption.AllDirectories))
			{
				string to = Path.Combine(data, Path.GetRelativePath(Repo.Data, f));
				Directory.CreateDirectory(Path.GetDirectoryName(to));
				File.Copy(f, to);
			}
			string one = Path.Combine(data, "GameData_Client", "OtherDataOne.txt");
			File.WriteAllText(one, Regex.Replace(File.ReadAllText(one), @"BattleFriendMatchingWaitTime\t30", "BattleFriendMatchingWaitTime\t3"));
			try
			{
				using (var run = new GameRun("--data", data))
				{
					var host = Friends(run);
					Tab(host, "Accept_Waiting");
					Row(host, "ScrollviewFriends", "Clover");
					for (int i = 0; i < 2; i++)
					{
						Do(host, "click ScrollviewFriends/Grid/Item_Friend0/Btn_Function");
						run.Server.Expect("request/accept", 10);
						run.Server.Expect("list/req", 10);
						Settle(host);
					}
					host.Expect("Label_Desc: No friend requests", 10, true);
					Add(host, "Ace");
					Tab(host, "MyFriends");
					Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Blaze") + "/Btn_Friendship");
					host.Expect(@"Lbl_BoxDesc: Waiting for your friend\.\.\.", 5, true);
					host.Expect("Btn_No/Lbl_BtnNoDesc: Cancel", 5, true);
					host.Expect(@"Lbl_BoxDesc: The battle request was cancelled\.", 10, true);
					Do(host, "click Btn_Yes");
					Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Clover") + "/Btn_Friendship");
					host.Expect(@"Lbl_BoxDesc: The battle request timed out\.", 15, true);
					Do(host, "click Btn_Yes");
					Do(host, "click ScrollviewFriends/Grid/" + Row(host, "ScrollviewFriends", "Ace") + "/Btn_Friendship");
					host.Expect("Lbl_UserName: Ace", 30, true);
					run.Server.Expect("battle #\\d+ START_BATTLE_REQ", 10);
				}
			}
			finally { Directory.Delete(data, true); }
		}

		[Fact]
		public void AFriendsBattleRequestShowsTheNoticeAndYesStartsTheBattle()
		{
			using (var run = new GameRun())
			{
				var host = Friends(run);
				Add(host, "Ember");	// Ember accepts, then asks for a battle
				host.Expect(@"Container/Lbl_Desc: Ember #1005 asks you for a battle\.", 10, true);
				Do(host, "click Friend_Battle_Notice/Container/Btn_Yes");
				host.Expect("Lbl_UserName: Ember", 30, true);
				run.Server.Expect("battle #\\d+ START_BATTLE_REQ", 10);
			}
		}

		[Fact]
		public void WatchesAFriendsGameWithoutCommandsAndTheObserverListTogglesWatching()
		{
			using (var run = new GameRun())
			{
				var host = Friends(run);
				run.Server.Send("tutorial Hana");	// (a new player's hit tutorial would stop the turn display)
				run.Server.Expect("tutorial done", 10);
				Add(host, "Dealer");
				Tab(host, "MyFriends");
				host.Expect("Item_Friend0/Lbl_Connection: In a game", 10, true);
				host.Expect("Item_Friend0/Btn_Function/Label_Function: Watch", 5, true);
				Do(host, "click ScrollviewFriends/Grid/Item_Friend0/Btn_Function");
				host.Expect("lbl_Observe_desc: Watching", 30, true);
				host.Expect("PlayerInfo_01 ", 5, true);
				host.Expect("Lbl_UserName: Dealer", 5);
				Do(host, "click Btn_ObserverList");
				host.Expect(@"Lbl_NickName\(Clone\): Hana", 10, true);
				Do(host, "show");
				Assert.True(host.Absent("Btn_ObserverOnOff", 1));
				Do(host, "wait 3");
				Do(host, "click Btn_Exit");
				host.Expect(@"Lbl_BoxDesc: Stop watching\?", 10, true);
				Do(host, "click Btn_Yes");
				host.Expect(@"\(fcUIScene_Lobby\)", 30, true);
				run.Server.Expect("FINISH_BATTLE_REQ", 10);
				Assert.DoesNotMatch("STATE_CONFIRM_REQ|END_TURN_REQ|SELECT_SKILL_REQ", run.Server.Output);

				// in the player's own game the list's button forbids and allows watching
				Do(host, "click Scrollview_League/Grid/Item_League(Clone)0");
				Do(host, "click Btn_Yes");
				host.Expect("Lbl_UserName: Hana", 30, true);
				Do(host, "click Btn_ObserverList");
				host.Expect("Btn_ObserverOnOff/Lbl_Button: Forbid", 10, true);
				Do(host, "click Btn_ObserverOnOff");
				host.Expect("Btn_ObserverOnOff/Lbl_Button: Allow", 10, true);
				run.Server.Expect("ACTIVE_OBSERVE_REQ", 10);
			}
		}

		[Fact]
		public void NoAndLeavingTheLobbyDeclineTheFriendsRequest()
		{
			using (var run = new GameRun())
			{
				var host = Friends(run);
				Add(host, "Ember");
				host.Expect(@"Container/Lbl_Desc: Ember #1005 asks you for a battle\.", 10, true);
				Do(host, "click Friend_Battle_Notice/Container/Btn_No");
				run.Server.Expect("battle/friend/cancel", 10);
				Do(host, "show");
				Assert.True(host.Absent("Container/Lbl_Desc", 1));

				// on the next start Ember asks in the lobby; going to the casino declines it
				host.Send("quit");
				Assert.True(host.WaitExit(20), host.Output);
				host = run.StartHost();
				host.Expect(@"Container/Lbl_Desc: Ember #1005 asks you for a battle\.", 60, true);
				host.Send("click Tgl_Casino");
				host.Send("click Scrollview_Casino/Grid/Item_League(Clone)0");
				host.Expect(@"Lbl_BoxDesc: Enter the Big Wheel\?", 10, true);
				host.Send("click Grid_Btn/Btn_Yes");
				run.Server.Expect("battle/friend/cancel", 10);
				host.Expect(@"\(fcUIScene_BigWheelMain\)", 30, true);
			}
		}
	}
}
