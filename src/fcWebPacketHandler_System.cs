/*
 * Static wrappers for player, profile, mail, shop and reward requests. Each builds one packet from
 * its arguments, sometimes reading the player number from fcPlayerInfo instead, and passes it to
 * WebApi.Request, which sends it or queues it behind a pending send. Every call here requests the
 * loading indicator except WebPacket_ShopRandomListReq. None waits for the reply; results reach
 * the game through each packet's own Deserialize and Update.
 */
using UnityEngine;


//==================================================================================================

public static class fcWebPacketHandler_System
{

	//===============================================================================
	// 로그인 요청

	public static void WebPacket_GamePlayerLoginReq()
	{
		fcWebPacket_GamePlayerLoginReq req = new fcWebPacket_GamePlayerLoginReq();
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	
	//===============================================================================
	//닉네임 중복확인 후 생성

	public static void WebPacket_CreatePlayerReq(string nickName, int language_num)
	{
		// The nickname and language number are forwarded unchanged.
		fcWebPacket_CreatePlayerReq req = new fcWebPacket_CreatePlayerReq(nickName, language_num);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// id를 통해 닉네임 호출

	public static void WebPacket_ShowUserInfoReq(ulong player_no, ulong target_player_no)
	{
		// Both player numbers come from the caller, so any player's info can be requested.
		fcWebPacket_ShowUserInfoReq req = new fcWebPacket_ShowUserInfoReq(player_no, target_player_no);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 배틀 접속 정보들 갱신

	//배틀 정보서버 연결을 위한 정보 요청
	public static void WebPacket_GamePlayerBattleServerInfoReq()
	{
		// Like the login call, takes no arguments.
		fcWebPacket_GamePlayerBattleServerInfoReq req = new fcWebPacket_GamePlayerBattleServerInfoReq();
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	//===============================================================================
	// 시간 보상 요청

	public static void WebPacket_ReceiveTimeRewardReq()
	{
		// Uses the player number stored in fcPlayerInfo, so it depends on that value being set
		// first.
		fcWebPacket_ReceiveTimeRewardReq req = new fcWebPacket_ReceiveTimeRewardReq(fcPlayerInfo.Instance.p_player_no);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 프로필 이미지 변경 요청

	public static void WebPacket_ChangePlayerIconReq(int new_icon_key)
	{
		// The new key is forwarded unchanged; like the card image change below, it carries no
		// player number.
		fcWebPacket_ChangePlayerIconReq req = new fcWebPacket_ChangePlayerIconReq(new_icon_key);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 카드 이미지 변경 요청

	public static void WebPacket_ChangeCardImageReq(int new_card_image_key)
	{
		fcWebPacket_ChangeCardImageReq req = new fcWebPacket_ChangeCardImageReq(new_card_image_key);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	//  퀘스트 보상 요청

	public static void WebPacket_QuestRewardReq(ulong playerNo, fcDataInfoQuest data_quest)
	{
		// data_quest is handed to the packet as the same object reference.
		fcWebPacket_QuestRewardReq req = new fcWebPacket_QuestRewardReq(playerNo, data_quest);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 국적 설정

	public static void WebPacket_ChangePlayerNationReq(int new_nation_key)
	{
		fcWebPacket_ChangePlayerNationReq req = new fcWebPacket_ChangePlayerNationReq(new_nation_key);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 전적 리스트 요청

	public static void WebPacket_GamePlayerBattleResultInfoReq(ulong player_no, ulong target_player_no)
	{
		// Passes a fixed 3 as the packet's third argument; callers cannot change it.
		fcWebPacket_GamePlayerBattleResultReq req = new fcWebPacket_GamePlayerBattleResultReq(player_no, target_player_no, 3);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 닉네임 변경 요청

	public static void WebPacket_GamePlayerNicknameChangeReq(string new_nickname, bool is_free_buy)
	{
		// is_free_buy is forwarded with the new nickname and the stored player number.
		fcWebPacket_GamePlayerNicknameChangeReq req = new fcWebPacket_GamePlayerNicknameChangeReq(fcPlayerInfo.Instance.p_player_no, new_nickname, is_free_buy);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 메일함 리스트 요청

	public static void WebPacket_MailBoxListReq(ulong playerNo, int last_mail_no)
	{
		// last_mail_no is forwarded unchanged to the list packet.
		fcWebPacket_MailBoxListReq req = new fcWebPacket_MailBoxListReq(playerNo, last_mail_no);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 메일 읽기 요청

	public static void WebPacket_MailBoxReadReq(ulong playerNo, int mail_no, System.Action handler_receive)
	{
		// handler_receive is only stored in the packet; when it runs depends on that packet.
		fcWebPacket_MailBoxReadReq req = new fcWebPacket_MailBoxReadReq(playerNo, mail_no, handler_receive);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 상점 구입
	public static void WebPacket_BuyTimeShopProductList(ulong playerNo)
	{
		fcWebPacket_BuyTimeShopProductListReq req = new fcWebPacket_BuyTimeShopProductListReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	/// <summary>
	/// This and the following shop calls all take the player number from the caller and forward
	/// product or shop keys and counts unchanged.
	/// </summary>
	public static void WebPacket_BuyShopProductReq(ulong playerNo, int product_key, int buy_count)
	{
		fcWebPacket_BuyShopProductReq req = new fcWebPacket_BuyShopProductReq(playerNo, product_key, buy_count);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	public static void WebPacket_SupportGoldReq(ulong playerNo)
	{
		fcWebPacket_SupportGoldReq req = new fcWebPacket_SupportGoldReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);

	}


	public static void WebPacket_ShopPurchaseCreateReq(ulong playerNo, fcE_Store_Type store_type, int shop_key)
	{
		fcWebPacket_ShopPurchaseCreateReq req = new fcWebPacket_ShopPurchaseCreateReq(playerNo, store_type, shop_key);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	public static void WebPacket_ShopPurchaseCheckReq(ulong playerNo, string billing_token, string transaction_id, string payload)
	{
		// The billing token, transaction id and payload are passed as strings with no checks here.
		fcWebPacket_ShopPurchaseCheckReq req = new fcWebPacket_ShopPurchaseCheckReq(playerNo, billing_token, transaction_id, payload);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	public static void WebPacket_ShopBuyFreeReq(ulong playerNo, int shop_key, int buy_count)
	{
		fcWebPacket_ShopBuyFreeReq req = new fcWebPacket_ShopBuyFreeReq(playerNo, shop_key, buy_count);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	//게임 전적 초기화

	public static void WebPacket_GameRecordResetReq(bool is_free_buy)
	{
		// Like the nickname change, reads the player number from fcPlayerInfo.
		fcWebPacket_GameRecordResetReq req = new fcWebPacket_GameRecordResetReq(fcPlayerInfo.Instance.p_player_no, is_free_buy);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 유저 아이템 새로고침 요청

	public static void WebPacket_PlayerItemRefreshReq(ulong playerNo)
	{
		// This and the time-reward and link-reward calls take only playerNo and differ only in the
		// packet type they send.
		fcWebPacket_PlayerItemRefreshReq req = new fcWebPacket_PlayerItemRefreshReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 타임리워드 수령

	public static void WebPacket_TimeRewardSetReq(ulong playerNo)
	{
		fcWebPacket_TimeRewardSetReq req = new fcWebPacket_TimeRewardSetReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}


	//===============================================================================
	//계정 연동 보상 수령
	public static void WebPacket_AccountLinkRewardReq(ulong playerNo)
	{
		fcWebPacket_AccountLinkRewardReq req = new fcWebPacket_AccountLinkRewardReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	//공지사항 얻기
	public static void WebPacket_NoticeBoradReq(ulong playerNo, int notice_id, bool is_auto_call)
	{
		// is_auto_call is forwarded to the packet; it does not change how this call is sent.
		fcWebPacket_NoticeBoradReq req = new fcWebPacket_NoticeBoradReq(playerNo, notice_id, is_auto_call);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 퀵챗 문구 변경
	public static void WebPacket_ChangeEmoticonReq(ulong playerNo, int slot1, int slot2, int slot3, int slot4)
	{
		// The four slot values are forwarded in slot order.
		fcWebPacket_ChangeEmoticonReq req = new fcWebPacket_ChangeEmoticonReq(playerNo, slot1, slot2, slot3, slot4);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	//===============================================================================
	// 읽지 않은 우편함 갯수와 보상 갯수 확인
	public static void WebPakcet_CheckMailboxReq(ulong playerNo)
	{
		// Takes only playerNo and requests the loading indicator like the calls above.
		fcWebPacket_CheckMailboxReq req = new fcWebPacket_CheckMailboxReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

	public static void WebPacket_ShopRandomListReq(ulong playerNo)
	{
		fcWebPacket_ShopRandomListReq req = new fcWebPacket_ShopRandomListReq(playerNo);
		// The only call in this class sent without the loading indicator; the refresh call below
		// requests it.
		fcSingleton<WebApi>.Instance.Request(req, false);
	}

	public static void WebPacket_ShopRandomRefreshReq(ulong playerNo)
	{
		fcWebPacket_ShopRandomRefreshReq req = new fcWebPacket_ShopRandomRefreshReq(playerNo);
		fcSingleton<WebApi>.Instance.Request(req, true);
	}

}
