/*
 * Each test first builds a returning player through the server's HTTP API in Player. It writes
 * that device's id into the host's PlayerPrefs file, so the host logs in as that player, then
 * Start boots the host straight into the lobby. Purchases, vault, rewards and offers are driven
 * through the host's console, with message boxes answered by Box. Results are checked in the
 * screen dumps and in the server's logged requests. An Api carries its session headers and rolling
 * access key from one call to the next, so calls on one Api must run in order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
	// Shop, billing, vault, ads and time rewards. The player has played before: made through the server's
	// web API (a guest device, tutorial done, admin commands), then the host starts on that device into the
	// lobby. A new player holds $ 10,000, 10 chips and 50 carats; the store and the ads answer nothing.
	public class ShopTests
	{
		/// <summary>
		/// Holds one session: Login stores the account number and token, and each later call sends
		/// them with the key the previous reply issued.
		/// </summary>
		sealed class Api
		{
			readonly HttpClient _http = new HttpClient();
			readonly string _base;
			/// <summary>
			/// _next starts empty and takes each reply's "next" field when one is present, so the
			/// key sent is the most recently issued.
			/// </summary>
			string _key, _token, _next = "";
			public readonly string Device = Guid.NewGuid().ToString("N");

			public Api(GameRun run) { _base = "http://127.0.0.1:" + run.PortBase + "/api/v1/"; }

			public JsonNode Call(string path, JsonObject body)
			{
				var req = new HttpRequestMessage(HttpMethod.Post, _base + path) { Content = new StringContent(body.ToJsonString()) };
				// Before Login no session headers are sent, which is how account/login itself goes
				// out.
				if (_key != null)
				{
					req.Headers.Add("x-key", _key);
					req.Headers.Add("x-access-token", _token);
					req.Headers.Add("x-access-key", _next);
				}
				// Send and .Result block, keeping the test sequential. Any reply with an error
				// field fails the test, showing the path and the reply.
				JsonNode r = JsonNode.Parse(_http.Send(req).Content.ReadAsStringAsync().Result);
				_next = (string)r["next"] ?? _next;
				Assert.True(r["error"] == null, path + ": " + r.ToJsonString());
				return r["data"];
			}

			public void Login()
			{
				JsonNode d = Call("account/login", new JsonObject { ["site_code"] = 5, ["auth_key"] = Device });
				// The account number is kept as text for the header and parsed back to a number
				// for the admin and link bodies.
				_key = d["accountno"].ToString();
				_token = (string)d["token"];
			}

			public void Admin(int type, string param1 = "", string param2 = "") { Call("admin", new JsonObject { ["accountno"] = long.Parse(_key), ["admintype"] = type, ["param1"] = param1, ["param2"] = param2 }); }
			/// <summary>
			/// Adds a second login to the same account, keyed by the device id with a "g" prefix.
			/// The Billing tests rely on it, because guests are refused purchases.
			/// </summary>
			public void Link() { Call("account/auth/add", new JsonObject { ["accountno"] = long.Parse(_key), ["site_code"] = 4, ["auth_key"] = "g" + Device }); }
		}

		static Api Player(GameRun run)
		{
			var api = new Api(run);
			api.Login();
			// player/create runs after Login, so it goes with the session headers.
			api.Call("player/create", new JsonObject { ["nickname"] = "Tester", ["language"] = 0 });
			api.Admin(2011);	// tutorialset
			// Seeds the host's PlayerPrefs with a tab-separated string entry for the device id, so
			// the host boots as this guest device.
			File.WriteAllText(Path.Combine(run.Persistent, "PlayerPrefs.txt"), "s\tDeviceUUID\t" + api.Device + "\n");
			return api;
		}

		static Proc Start(GameRun run)
		{
			var host = run.StartHost();
			host.Expect(@"\(fcUIScene_Lobby\)", 60, true);
			// The lobby on screen is not enough: the server must also have answered the random
			// shop list. The wait then lets the host read that reply before tests click.
			run.Server.Expect("shop/random/list -> 200", 20);	// the lobby entry has run; its reply is read next
			host.Send("wait 1");
			return host;
		}

		static Proc Shop(Proc host)
		{
			host.Send("click Menu_Shop");
			// The shop counts as ready once the third tab's label is filled in.
			host.Expect(@"Item_ShopTab\(Clone\)2/Tab/Lbl_Tab: Profile", 10, true);
			return host;
		}

		/// <summary>
		/// Tabs count from 0 and cells from 1: Cell(1, 1) is tab 1's $ 100,000 item, and Cell(1, 2)
		/// its 50 chips.
		/// </summary>
		static string Cell(int tab, int n) { return "click Item_ShopTab(Clone)" + tab + "/Grid_ShopItem/Shop_Item(Clone)#" + n; }

		/// <summary>
		/// text is a regex; the button is clicked only once the box shows it.
		/// </summary>
		static void Box(Proc host, string text, string button = "Btn_Yes")
		{
			host.Expect("Lbl_BoxDesc: " + text, 10, true);
			host.Send("click MsgBox_YesNo/Con_Box/Grid_Btn/" + button);
		}

		// only the shop's OnEnable before its InitComponents, as the engine runs it
		static void NoOtherException(Proc host)
		{
			// \n\s+at takes the first frame after an exception message. A first frame other than
			// fcUIScene_Shop.OnEnable fails the test.
			Assert.DoesNotMatch(@"Exception:.*\n\s+at (?!fcUIScene_Shop\.OnEnable)", host.Output);
		}

		public class Products
		{
			[Fact]
			public void ShopOpensFromLobbyAndTopBarWithTabsPricesSoldOutAndRepurchaseTimers()
			{
				using (var run = new GameRun())
				{
					var api = Player(run);
					api.Call("player/shop/random/list", new JsonObject());
					api.Call("player/shop/buy", new JsonObject { ["shopkey"] = 1002, ["buycount"] = 1 });	// the profile icon: once only
					api.Call("player/shop/buy", new JsonObject { ["shopkey"] = 202, ["buycount"] = 1 });	// chips: again after a day
					var host = Shop(Start(run));
					host.Expect(@"Membership/ItemInfo/Lbl_Gold: \$ 10,000", 5, true);	// the membership's daily gold
					host.Expect(@"Clone\)0/Tab/Lbl_Tab: Carat", 5, true);
					host.Expect(@"Clone\)0/Grid_ShopItem/Shop_Item\(Clone\)/Lbl_Price: 1,200", 5, true);
					host.Expect(@"Clone\)1/Grid_ShopItem/Shop_Item\(Clone\)/Lbl_ItemName: \$ 100,000", 5, true);
					host.Expect(@"Clone\)1/Grid_ShopItem/Shop_Item\(Clone\)/Lbl_Repurchase: 23 h", 5, true);
					host.Expect(@"Clone\)2/Grid_ShopItem/Shop_Item\(Clone\)/Lbl_Price: Sold Out", 5, true);
					host.Send(Cell(1, 2));
					// A timed item explains its wait when clicked, and the sold-out icon gives its
					// own box.
					Box(host, "Buy again in 23 h");
					host.Send(Cell(2, 1));
					Box(host, "This item is sold out.");
					host.Send("wait 1");
					// Escape leaves the shop. Each top-bar currency then reopens it, and Escape
					// returns to the lobby.
					host.Send("key Escape");
					host.Expect(@"\(fcUIScene_Lobby\)", 10, true);
					foreach (string currency in new[] { "Gold", "Chip", "Carat" })
					{
						host.Send("click Anchor_TR/" + currency);
						host.Expect(@"\(fcUIScene_Shop\)", 10, true);
						host.Send("key Escape");
						host.Expect(@"\(fcUIScene_Lobby\)", 10, true);
					}
					NoOtherException(host);
				}
			}

			[Fact]
			public void BuysWithGameCurrencyOneAndSeveralAndOffersTheCurrencyTabWhenShort()
			{
				using (var run = new GameRun())
				{
					Player(run);
					var host = Shop(Start(run));
					host.Send(Cell(1, 2));	// 50 chips for 20 carats: one at a time
					host.Expect(@"\(fcUIPopup_Shop_Purchase2\)", 10, true);
					host.Expect("Lbl_Product_Name: 50 Chip", 5, true);
					host.Send("click Popup_Shop_Purchase2/Btn_Yes");
					Box(host, "Purchase complete.");
					// The starting 10 chips plus 50 bought make 60, paid with 20 of the 50 carats.
					host.Expect("Chip_Number: 60", 10, true);
					host.Send(Cell(1, 1));	// $ 100,000 for 10 carats: several; 9 asked, 3 affordable
					host.Send("type Input_Buy_Count 9");
					// Nine are asked but 30 carats remain at 10 each, so three are bought and the
					// name reads $ 300,000.
					host.Expect(@"Lbl_Product_Name: \$ 300,000", 10, true);
					host.Send("click Popup_Shop_Purchase/Btn_Yes");
					Box(host, "Purchase complete.");
					// 10,000 + 300,000 = 310,000 gold, and 30 − 3 × 10 = 0 carats.
					host.Expect(@"Gold_Number: \$ 310,000", 10, true);
					host.Expect("Carat_Number: 0", 10, true);
					host.Send(Cell(1, 1));
					host.Send("click Popup_Shop_Purchase/Btn_Yes");
					// With no carats left the buy is refused, and yes on the box moves to the
					// shop.
					Box(host, @"Not enough Carat\. Go to the shop\?");
					host.Expect(@"\(fcUIScene_Shop\)", 10, true);
					// Only the two successful buys are logged with 200.
					Assert.Equal(2, Regex.Matches(run.Server.Output, "shop/buy -> 200").Count);
					NoOtherException(host);
				}
			}

			[Fact]
			public void RandomShopListsOnLobbyEntryAndRenewsOnlyOnceItsTimeHasCome()
			{
				using (var run = new GameRun())
				{
					Player(run);
					var host = Shop(Start(run));
					host.Expect(@"Clone\)2/Grid_ShopItem/Shop_Item\(Clone\)/Lbl_ItemName: Crown Icon", 5, true);
					host.Expect(@"Clone\)2/Renew/Lbl_RemailTime: 23:59", 5, true);
					host.Send("click Item_ShopTab(Clone)2/Renew");	// before its time: nothing
					host.Send("quit");
					// Quitting ends the host, so the next Start is a new boot on the same device.
					Assert.True(host.WaitExit(20));
					Assert.DoesNotContain("random/refresh", run.Server.Output);
					// 86,401 seconds is a day and a second, so the 23:59 renewal time has passed
					// when the host boots again.
					run.Server.Send("clock 86401");
					host = Shop(Start(run));
					host.Expect(@"Clone\)2/Renew/Lbl_RemailTime: Renew", 5, true);
					host.Send("click Item_ShopTab(Clone)2/Renew");
					run.Server.Expect("random/refresh -> 200 ok", 10);
					// The renew goes to the server and the timer restarts at 23:59.
					host.Expect(@"Clone\)2/Renew/Lbl_RemailTime: 23:59", 10, true);
				}
			}
		}

		public class Billing
		{
			[Fact]
			public void LinkedAccountsPurchaseEndsUnpaidAndAKeptPurchaseIsCheckedOnLobbyEntry()
			{
				using (var run = new GameRun())
				{
					var api = Player(run);
					// The link lets the click reach the store. The purchase record is made on the
					// server, the store fails, and carats stay at the starting 50.
					api.Link();
					var host = Shop(Start(run));
					host.Send(Cell(0, 1));	// 100 carats from the store
					host.Expect("IAP : purchase failed, product unavailable : carat_100", 10);
					run.Server.Expect("shop/purchase/create -> 200", 10);
					host.Expect("Carat_Number: 50", 5, true);
					host.Send("quit");
					Assert.True(host.WaitExit(20));
					string prefs = Path.Combine(run.Persistent, "PlayerPrefs.txt");
					// A failed store purchase leaves no billing keys behind for the next boot to
					// resume.
					Assert.DoesNotContain("Billing_", File.ReadAllText(prefs));

					// a paid purchase the app could not report before it was closed
					api.Login();
					ulong no = (ulong)api.Call("player/select", new JsonObject())["playerno"];
					string token = (string)api.Call("player/shop/purchase/create", new JsonObject { ["shopkey"] = 101 })["billingtoken"];
					// Writes the pending purchase keys: player number, product 101, the server's
					// billing token, and the fixed transaction id T1 and payload P1. An s marks a
					// string entry, i an integer.
					File.AppendAllText(prefs, "s\tBilling_Player_no\t" + no + "\ni\tBilling_Purchase_Product_Key\t101\ns\tBilling_Billing_token\t" + token + "\ns\tBilling_Transaction_id\tT1\ns\tBilling_Payload\tP1\n");
					// StartHost rather than Start, because the resume box is answered without
					// first waiting for the lobby.
					host = run.StartHost();
					Box(host, @"A purchase was not completed\. Complete it now\?");
					run.Server.Expect("shop/purchase/check -> 200", 10);
					// The server's check fails the purchase, carats stay at 50, and the billing
					// keys are cleared.
					Box(host, @"The purchase failed\.");
					host.Expect("Carat_Number: 50", 5, true);
					host.Send("quit");
					Assert.True(host.WaitExit(20));
					Assert.DoesNotContain("Billing_", File.ReadAllText(prefs));
				}
			}

			[Fact]
			public void GuestsAreOfferedTheAccountLinkForTheVaultAndTheMembership()
			{
				using (var run = new GameRun())
				{
					Player(run).Admin(2002, "401", "5000");	// vault gold (item 401)
					var host = Start(run);
					host.Send("click Anchor_BR/Vault");
					// The vault shows the 5,000 just set through the admin call.
					host.Expect(@"Lbl_MyGoldNumb: \$ 5,000", 10, true);
					host.Expect("Btn_Buy/Lbl_Price: 1,900", 5, true);
					host.Send("click Popup_Vault/Btn_Buy");
					// Btn_No declines the link, then Return leaves the vault.
					Box(host, @"Guests cannot make purchases\. Link an account\?", "Btn_No");
					host.Send("click Popup_Vault/Return");
					Shop(host);
					host.Send("click Membership");
					// Accepting the link offer leads to the option scene. No purchase was created
					// for either item.
					Box(host, @"Guests cannot make purchases\. Link an account\?");
					host.Expect(@"\(fcUIScene_Option\)", 10, true);
					Assert.DoesNotContain("purchase/create", run.Server.Output);
				}
			}

			[Fact]
			public void TheRecommendedOfferOpensOnLobbyEntry()
			{
				using (var run = new GameRun())
				{
					var api = Player(run);
					// −9950 takes the starting 10,000 gold down to 50. The indemnity call then has
					// the server open its offer.
					api.Admin(2001, "-9950");
					api.Call("player/reward/indemnity", new JsonObject());	// the server opens its offer
					var host = Start(run);
					host.Expect(@"\(fcUIPopup_RecommendProduct\)", 10, true);
					host.Expect(@"Lbl_Gold: \$ 300,000", 5, true);
					host.Expect("Lbl_Desc: A special offer for Tester!", 5, true);
					// The offer's image is fetched from the server over HTTP.
					Assert.Contains("GET /special/Special_801.png -> 200", run.Server.Output);
					host.Send("click Spr_Close");
					// Closing the popup leaves a lobby button counting down from about 23:5x, and
					// clicking it reopens the offer.
					host.Expect("RecommendOffer/Lbl_Time: 23:5", 10, true);
					host.Send("click RecommendOffer");
					host.Expect(@"\(fcUIPopup_RecommendProduct\)", 10, true);
					host.Send("click Popup_Recommend_Product/Btn_Buy");
					Box(host, @"Guests cannot make purchases\. Link an account\?", "Btn_No");
				}
			}
		}

		public class Rewards
		{
			[Fact]
			public void SlotMachineSpinsWithoutAnAdStopsOnTheServersTierAndRefusesUntilTheRewardTime()
			{
				using (var run = new GameRun())
				{
					Player(run).Admin(2004, "300");	// level 3: tiers are % of $ 2,000
					var host = Shop(Start(run));
					host.Send("click AdReward");
					// Label 1 is $ 20,000, ten times the base, and label 6 the base $ 2,000; the
					// six possible wins are listed below.
					host.Expect(@"Lbl_1: \$ 20,000", 10, true);
					host.Expect(@"Lbl_6: \$ 2,000", 5, true);
					host.Send("click SpinBtn");
					Box(host, "No ad is available right now.");
					host.Expect("RewardBtn/Lbl_Reward_2: Get Reward", 20, true);
					host.Send("show");
					// Takes the amount from the end of the gold label: "$ 6,000" gives "6,000".
					string won = Regex.Match(host.Expect(@"Gold/Lbl_Gold: \$ ", 5), @"[\d,]+$").Value;
					Assert.Contains(won, new[] { "2,000", "3,000", "4,000", "6,000", "10,000", "20,000" });
					host.Send("click RewardBtn");
					// The expected total is the starting 10,000 plus the win, with invariant
					// thousands separators: a 6,000 win expects $ 16,000, and the trailing $ stops
					// a longer number from matching.
					host.Expect(@"Gold_Number: \$ " + (10000 + int.Parse(won.Replace(",", ""))).ToString("N0", CultureInfo.InvariantCulture) + "$", 10, true);
					// The next reward is three hours off. Clicking early gives the countdown box,
					// and only one receive reaches the server.
					host.Expect("AdReward/ItemInfo/Lbl_Time: Remaining 3 h", 10, true);
					host.Send("click AdReward");
					Box(host, @"The next reward comes in 3 : 59 : \d\d\.");
					Assert.Equal(1, Regex.Matches(run.Server.Output, "timereward/receive").Count);
					NoOtherException(host);
				}
			}

			[Fact]
			public void SupportGoldWithoutAnAdAndTheServerMarksItsOffer()
			{
				using (var run = new GameRun())
				{
					Player(run).Admin(2001, "-9950");	// $ 50: under the practice league's entry
					var host = Start(run);
					host.Send("click GoldAD");
					// Three boxes come in order: the ad offer, the no-ad notice, and the grant of
					// 1,000, which lifts 50 to 1,050.
					Box(host, @"Watch an ad for free gold\?");
					Box(host, "No ad is available right now.");
					Box(host, "You received 1,000 gold.");
					host.Expect(@"Gold_Number: \$ 1,050", 10, true);
					host.Expect("RecommendOffer/Lbl_Time: 23:59", 10, true);	// SpecialShopAck
					host.Send("show");
					// The screen dump after the grant must not list the gold ad label within 1.5
					// seconds.
					Assert.True(host.Absent("GoldAD/Lbl_GoldAd", 1.5));
				}
			}

			[Fact]
			public void OfferwallReachesItsStandInAndReturns()
			{
				using (var run = new GameRun())
				{
					Player(run);
					var host = Shop(Start(run));
					host.Send("click Offerwall");
					// The offerwall reports no content, and the host stays in the shop scene.
					host.Expect("Tapjoy : no offerwall content", 10);
					host.Expect(@"\(fcUIScene_Shop\)", 5, true);
				}
			}
		}
	}
}
