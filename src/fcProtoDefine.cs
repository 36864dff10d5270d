/*
 * Shared protocol definitions: one battle log record, enums for battle flow, cards, skills, items,
 * shop, network close and error codes, sound cues, scenes and admin commands, plus a few
 * delegates. None of it holds logic, so the numbers are what matter. Some members carry explicit
 * values. The rest count up by one from the member before them, so inserting, deleting or
 * reordering one of those changes the value of every member after it. Several enums end in a Count
 * member whose value is one past the member before it, which is not always the number of real
 * members.
 */
using System.Collections;
using System.Collections.Generic;

#region DataStructType
/// <summary>
/// Value record of one battle log entry. Assigning it copies the fields, but _attack_list is a
/// reference, so the copies share the same list. In a default instance _attack_list is null and
/// _log_type reads as UseSkill, because that member is 0.
/// </summary>
public struct fcBattleLog
{
    public int _battle_uid;
    public int _turn_count;
    public fcE_BATTLE_LOG_TYPE _log_type;
    public List<fcDataInfoCard> _attack_list;
    public int _attack_damage;
    public fcDataInfoSkill _use_skill;
    public fcDataInfoCard _wild_card;
    public int _use_skill_card_count;
}

#endregion

#region Enum Define

/// <summary>
/// Values are explicit from 1 to 7 with None as 0, so reordering the members keeps their numbers.
/// </summary>
public enum fcE_ADD_CARD_TYPE
{
    None = 0,

    TurnChange				= 1,		//카드 정산
    AddUseSkill				= 2,		//카드 사용시 획득
    AddUseSkill_Target		= 3,		//카드 뻇겨서 획득
    AddBankCard				= 4,		//카드 은닉시 획득

    ShowCard                = 5,        //소켓
    SetBuffCard         = 6,        //공격버프 걸린후 카드 새로지급
    Continue =7,                                //이어서하기
}

/// <summary>
/// Numbered implicitly after None = 0, so damage is 1, stop is 2, and so on up to win at 11.
/// </summary>
public enum fcE_ADMIN_COMMAND
{
    None = 0,
    damage,
    stop,
    skill,
    auto,
    jackpot,
    attack,
    good,
    show,
    giveup,
    card,
    win,
}


/// <summary>
/// Numbered implicitly from Wait = 0. Count is 9, and Shuffle and GiveUp come after it as 10 and
/// 11, so here Count is not one past the last member.
/// </summary>
public enum fcE_BATTLEROOM_STATE					//배틀룸 상태
{
    Wait = 0,
    GameStart,
    TurnChange,
    BattleWait,
    NewCard,
    SelectSkill,
    UseSkill,
    Attack,
    GameClear,
    Count,
    Shuffle,
    GiveUp,
}

/// <summary>
/// Implicit values 0 to 4 follow the declared order, so ContinueLoad is 2, between Load at 1 and
/// LoadComplete at 3.
/// </summary>
public enum fcE_BATTLE_CLIENT_STATE				//배틀 패킷에서 배틀상태
{
    Wait = 0,
    Load,		//배틀상태로 돌입하라고 받음
    ContinueLoad, //이어서 하기에서 로드중
    LoadComplete,	//배틀준비가 끝남, 서버에게 준비끝났다고 보냄
    Battle,		//유저 2명 다 준비가 끝나서 실제로 배틀이 시작됨
}

/// <summary>
/// Here Call is 1 and Raise is 2, while fcE_BATTLE_LOG_TYPE has Raise 2 and Call 3, so casting a
/// number between the two enums does not map Call to Call.
/// </summary>
public enum fcE_BATTLE_GOLD_TYPE
{
    None = 0,
    Call = 1,
    Raise = 2,
}

/// <summary>
/// Starts at UseSkill = 0 with no None member, so a zero value cannot be told apart from a real
/// UseSkill entry.
/// </summary>
public enum fcE_BATTLE_LOG_TYPE
{
    UseSkill = 0,
    Attack = 1,
    Raise = 2,
    Call = 3,
    UseWildCard = 4,
}

/// <summary>
/// Count is 4, one past League, and None at 0 is among the members it counts.
/// </summary>
public enum fcE_BATTLE_TYPE						//배틀타입
{
    None = 0,
    AI,
    Friend,
    League,
    Count,
}
/// <summary>
/// Runs from None = 0 to Not_Main_Scene = 5. Wait_Request and Wait_Accept are 2 and 3 here but 1
/// and 2 in fcE_Battle_Wait_State, so the two enums cannot be converted into each other by value.
/// </summary>
public enum fcE_Battle_Cancel_Reason_State
{
    None = 0,
    Normal,
    Wait_Request,
    Wait_Accept,
    Wait_Expiration_time,
    Not_Main_Scene,

}
public enum fcE_Battle_Wait_State
{
    None = 0,
    Wait_Request,
    Wait_Accept,

}

/// <summary>
/// Refresh is set to 1 and Not_Refresh follows as 2.
/// </summary>
public enum fcE_Billing_Refresh
{
    None = 0,
    Refresh = 1,
    Not_Refresh,
}

/// <summary>
/// BS_SUCCESS is 1, BS_FAIL_BILLING is 2 and BS_FAIL_MAIL is 3, with None as 0.
/// </summary>
public enum fcE_Billing_Result
{
    None = 0,
    BS_SUCCESS = 1,
    BS_FAIL_BILLING,
    BS_FAIL_MAIL,
}

/// <summary>
/// Suits run from Heart = 1 to Clover = 4. Count is 5, one more than the four suits, because None
/// takes 0.
/// </summary>
public enum fcE_CARD_TYPE
{
    None = 0,
    Heart,
    Dia,
    Spade,
    Clover,
    Count,
}

/// <summary>
/// Implicit values from None = 0: Call 1, Attack 2, GetBank 3, Betting 4.
/// </summary>
public enum fcE_CHANGE_TURN_TYPE
{
    None = 0,
    Call,
    Attack,
    GetBank,
    Betting,
}

/// <summary>
/// BigWheel is 0, and Count is 2, equal to the number of members before it.
/// </summary>
public enum fcE_Casino_Type
{    
    BigWheel = 0,
    Coming_Soon,
    Count,
}

/// <summary>
/// Starts at OtherDataOne = 0 with no None member, so Count is 14, equal to the fourteen members
/// before it.
/// </summary>
public enum fcE_DATAINFO_TYPE
{
    OtherDataOne = 0,
    Card,
    HandRank,
    Skill,
    Item,
    OtherDataList,
    Mission,
    Level,
    Quest,
    RandomGroup,
    Country,
    ShopGroup,
    Shop,
    Ranking,
    Count,
}
/// <summary>
/// Implicit values after NONE = 0: INT 1, STRING 2, FLOAT 3, BOOL 4, STRINGTRANS 5, LONG 6.
/// </summary>
public enum fcE_DATA_TYPE
{
    NONE = 0,
    INT,
    STRING,
    FLOAT,
    BOOL,
    STRINGTRANS,
    LONG,
}

public enum fcE_EMOTICON_TYPE
{
    None = 0,
    Greeting,
    Angry,
    Taunt,
    Sad,
}

/// <summary>
/// Each member's value is its own number, so casting High to int gives 60. No member has 0, the
/// enum's default value.
/// </summary>
public enum fcE_FPS_Type
{
    Low = 15,
    Normal = 30,
    High = 60,
}

/// <summary>
/// Numbering runs from 0 to 6 and the blank line does not restart it, so Gameroom01 is 4 and
/// Gameroom_BigWheel01 is 6.
/// </summary>
public enum fcE_GAMESCENE_TYPE
{
    StartScene = 0,
    LoginScene,
    MainScene,
    BattleScene,

    Gameroom01,
    BigWheel01,
    Gameroom_BigWheel01,
}

/// <summary>
/// Implicit from None = 0 to Refill = 5, so Count is 6.
/// </summary>
public enum fcE_ITEM_COUNT_TYPE
{
    None = 0,
    NotDelete,
    Stack,
    NoneStack,
    Unique,
    Refill,
    Count,
}

/// <summary>
/// Explicit keys with gaps: NULL is 0, Gold 1, Carat 2, Chip 3, then NicknameTicket 201 and
/// RecordTicket 301.
/// </summary>
public enum fcE_ITEM_KEY
{
    NULL = 0,
    Gold = 1,
    Carat = 2,
    Chip = 3,
    NicknameTicket = 201,
    RecordTicket = 301,
}

/// <summary>
/// Implicit from None = 0 to Box = 10, so Count is 11.
/// </summary>
public enum fcE_ITEM_TYPE
{
    None = 0,
    Normal,
    Gold,
    Carat,
    Chip,
    PlayerIcon,
    Use,
    Pension,
    Emoticon,
    CardImage,
    Box,
    Count,

}

/// <summary>
/// ENG is 0 and THA is 14. Count is 15, the number of languages, since no None member takes a slot.
/// </summary>
public enum fcE_LANGUAGE_TYPE
{
    ENG = 0,
    KOR,
    JPN,
    CHN,
    TWN,
    DEU,
    ESP,
    FRA,
    ITA,
    RUS,
    SWE,
    TUR,
    IDN,
    PRT,
    THA,

    Count,
}


/// <summary>
/// Codes fall into blocks. Each block starts at an explicit base and the members after it count up
/// by one: ERROR_DATA_VERSION is 1000, so SERVICE_MAINTENANCE, nine members later, is 1009. Adding
/// a member inside a block shifts the rest of that block. A block that grows as far as the next
/// explicit base would share values with it.
/// </summary>
public enum fcE_NAK_TYPE						//에러
{
    None = 0,
    /// <summary>
    /// UNKNOWN is 50, which lies outside every block below.
    /// </summary>
    UNKNOWN = 50,

    ERROR_DATA_VERSION = 1000,
    ERROR_CLIENT_VERSION,
    PACKET_ERROR_ACCOUNT_NO,
    PACKET_ERROR_ACCESS_TOKEN,
    DUPLICATED_LOGIN,
    SERVER_WEB_EXCEPTION,
    PLAYER_KICK,
    GAMESERVER_FULL,
    MATCHINGSERVER_FULL,
    SERVICE_MAINTENANCE,

    CANNOT_FOUND_BATTLEROOM = 2000,
    INVALID_BATTLEROOM,
    DESTORY_BATTLEROOM,
    NOT_ENOUGH_GOLD_ENTER_MISSION,
    CANNOT_FOUND_TARGET_BATTLEROOM,
    CANNOT_OBSERVE_BATTLEROOM,
    NOT_ENOUGH_EXP_ENTER_MISSION,
    CANNOT_OBSERVE_COUNT,
    DISABLE_OBSERVE,

    NO_CARD_USE_SKILL = 3000,

    WEB_CANNOT_CONNECT_SERVER = 40000,
    WEB_ERROR_REQUET,
    WEB_RESPONSE_EXCEPTION,

    API_ERROR = 50000,
    API_ARGS_MISMATCH,
    API_ACCESS_DENIED,
    DATA_OUT_OF_RANGE,
    REDIS_ERROR,

    /// <summary>
    /// QUERY_RESULT_NULL follows QUERY_ERROR as 51001, while the MongoDB and Redis entries set
    /// their own values, 51101 and 51201.
    /// </summary>
    QUERY_ERROR = 51000,
    QUERY_RESULT_NULL,
    QUERY_MONGODB_ERROR = 51101,
    QUERY_REDIS_ERROR = 51201,

    COMMUNITY_ERROR = 52000,
    COMMUNITY_USER_NOT_EXISTS,

    BILLING_ERROR = 53000,
    BILLING_SERVER_DOWN,
    BILLING_ABUSE_PLAYER,
    BILLING_ABUSE_PAYLOAD,
    BILLING_ABUSE_STAT,
    BILLING_ABUSE_RECEIPT,		//서버 체크 문제
    BILLING_PAYLOAD_CREATE_FAIL,	// 서버 payload 생성 실패
    BILLING_RECEIPT_CHECK_FAIL,		// 구글 closeapi를 이용해 검색 실패
    BILLING_GOOGLE_CERT_GET_FAIL,	// 만약 close api 문제시.. accept="application/x-cert+der"로 개인키 불러옵니다.

    AUTH_ERROR = 60000,
    AUTH_INVALID_DATA,
    AUTH_TOKEN_EXPIRED,
    AUTH_INVALID_USER,
    AUTH_ACCOUNT_BANNED,
    AUTH_CREATE_NONCE_FAIL,
    AUTH_ACCOUNT_DUPLICATE,
    AUTH_INVALID_ACCOUNT_DATA,
    AUTH_ACCOUNT_CREATE_FAIL,
    AUTH_CURRENT_NONCE_GET_FAIL,
    AUTH_CHECK_NONCE_FAIL,
    AUTH_ACCOUNT_TOKEN_MISMATCH,
    AUTH_INVALID_TOKEN,
    AUTH_ACCOUNT_STATUS_NOT_BAN,
    AUTH_ACCOUNT_SET_BAN_FAIL,
    AUTH_ACCOUNT_SET_UNBAN_FAIL,
    AUTH_SITE_CHECK_FAIL,
    AUTH_ACCOUNT_LINK_FAIL,
    AUTH_ACCOUNT_ALREADY_LINKED,

    MAINTAINANCE_ERROR = 65000,
    /// <summary>
    /// Set explicitly to 65001, the same value implicit numbering would give after 65000.
    /// </summary>
    MAINTAINANCE_TIME = 65001,

    ADMIN_ERROR = 69000,
    ADMIN_INVALID_USER,
    ADMIN_INVALILD_ARGS,

    USER_ERROR = 70000,

    PLAYER_ERROR = 71000,
    PLAYER_NICKNAME_INVAILD,
    PLAYER_NICKNAME_DUPLICATE,
    PLAYER_NOT_FOUND,
    PLAYER_INFO_GET_FAIL,
    PLAYER_NICKNAME_GET_FAIL,
    PLAYER_CREATE_FAIL,
    PLAYER_BATTLE_RESULT_SET_FAIL,
    PLAYER_INFO_SET_FAIL,
    PLAYER_INSUFFICIENT_GOLD,
    PLAYER_REWARD_TIME_FAIL,
    PLAYER_REWARD_SET_FAIL,
    PLAYER_SCORE_GET_FAIL,
    PLAYER_SCORE_SET_FAIL,
    PLAYER_NICKCODE_EXHAUSTED,

    ITEM_ERROR = 72000,
    ITEM_INFO_GET_FAIL,
    ITEM_NOT_EXISTS,
    ITEM_CREATE_FAIL,
    ITEM_INSUFFICIENT_GOLD,
    ITEM_INFO_SET_FAIL,
    ITEM_INSUFFICIENT_COUNT,
    ITEM_INSUFFICIENT_CARAT,
    ITEM_UNSUITABLE_TYPE,
    ITEM_INSUFFICIENT_CHIP,
    ITEM_TOO_MUCH_GOLD,

    QUEST_ERROR = 73000,
    QUEST_INFO_GET_FAIL,
    QUEST_INFO_SET_FAIL,
    QUEST_REWARD_COND_FAIL,
    QUEST_REWARD_SET_FAIL,
    QUEST_NOT_FOUND,
    QUEST_INFO_SYNC_FAIL,

    FRIEND_ERROR = 74000,
    FRIEND_SEARCH_FAIL,
    FRIEND_LIST_GET_FAIL,
    FRIEND_INFO_GET_FAIL,
    FRIEND_MAX_COUNT_REACHED,
    FRIEND_TARGET_MAX_COUNT_REACHED,
    FRIEND_ALREADY_ACK,
    FRIEND_ALREADY_REQ,
    FRIEND_STATUS_FRIEND,
    FRIEND_REQUEST_FAIL,
    FRIEND_INFO_SET_FAIL,
    FRIEND_STATUS_NOT_FRIEND,
    FRIEND_CANNOT_ADD_MYSELF,
    FRIEND_STATUS_NOTLOBBY,

    MAILBOX_ERROR = 75000,
    MAILBOX_MAIL_NOT_FOUND,
    MAILBOX_MAIL_LIST_GET_FAIL,
    MAILBOX_MAIL_SET_FAIL,
    MAILBOX_MAIL_DELETE_FAIL,
    MAILBOX_MAIL_ATTACH_FAIL,
    MAILBOX_MAIL_ITEM_SET_FAIL,

    SHOP_ERROR = 76000,
    SHOP_INVALID_PRODUCT,
    SHOP_INFO_GET_FAIL,
    SHOP_PURCHASE_GET_FAIL,
    SHOP_LIMIT_NEXTBUYTIME,
    SHOP_PAYLOAD_CREATE_FAIL,
    SHOP_LIMIT_BUYTIME,
    SHOP_LIMIT_BUY,

    MESSAGEBOX_ERROR = 77000,
    MESSAGEBOX_GROUP_GET_FAIL,
    MESSAGEBOX_GROUP_SET_FAIL,
    MESSAGEBOX_MESSAGE_GET_FAIL,
    MESSAGEBOX_MESSAGE_SET_FAIL,
    MESSAGEBOX_REMOVE_FAIL,

    EVENTPRESENT_ERROR = 78000,
    EVENTPRESENT_LIST_GET_FAIL,
    EVENTPRESENT_LIST_SET_FAIL,
    EVENTPRESENT_DATA_GET_FAIL,
    EVENTPRESENT_DATA_SET_FAIL,

    BATTLE_ERROR = 80000,
    BATTLE_INVALID_MODE,
    BATTLE_RESULT_SET_FAIL,
    BATTLE_PLAYER_SET_FAIL,
    BATTLE_PLAYER_DELETE_FAIL,
    BATTLE_PLAYER_GET_FAIL,
    BATTLE_PLAYER_DELETE_ABUSE,
    BATTLE_PLAYER_NOT_EXIST,
    BATTLE_RESULT_CAL_FAIL,
    BATTLE_INVAILD_JOIN_COND,
    BATTLE_RESULT_GET_FAIL,

    MINIGAME_ERROR = 85000,
    MINIGAME_CAL_FAIL,
    MINIGAME_RESULT_GET_FAIL,

    JACKPOT_ERROR = 90000,
    JACKPOT_GET_JACKPOTSAVE_FAIL,
    JACKPOT_SET_JACKPOTSAVE_FAIL,
    JACKPOT_ZERO_GOLD,

    /// <summary>
    /// RANKING_ERROR at 100000 is the largest base, so RANKING_ARGS_MISMATCH is 100002.
    /// </summary>
    RANKING_ERROR = 100000,
    RANKING_SET_FAIL,
    RANKING_ARGS_MISMATCH,
}

/// <summary>
/// Every value is explicit, so members can be reordered or inserted without changing existing
/// codes. The tens digit groups related codes, for example 20 to 23 for one group and 30 to 33 for
/// the next.
/// </summary>
public enum fcE_NET_CLOSE_TYPE
{
    None = 0,

    NetOpenError = 10,		//연결 요청에서 오류가 난것
    NetConnectCallbackError = 11,		//연결 플래그가 오지 않은것
    NetConnectError = 12,		//연결 플래그 값이 사용자 정의 오류가 발생한것
    ConnectToGameServerError = 13, //gameserver연결중 인증 플래그가 실패한것
    ConnectToCommunityServerError = 14,	//community서버 연결중 인증 플래그가 실패한것

    NetSendError = 20,		//send 한것이 오류가 난것
    NetWriteCallbackError = 21, //send 한것에 대한 콜백 플래그가 실패한것
    NetSendDisposedError = 22,	//net이 dispose된이후 send한 플래그
    NetWriteCallbackDisposedError = 23,	//write한 이후 net이 dispose된 플래그

    NetReadCallbackError = 30,	//read에서 오류가 났을때
    NetReadCallbackReadBufferError = 31,	//readbuffer의 버퍼 크기를 정할때 오류가 났을때
    NetReadCallbackReadValueZeror = 32,	//읽은 버퍼의 크기가 0일때
    SendNullStreamError = 33,	//보내는데 메모리스트림이 없을떄

    CheckCardError = 100,		//카드 검증오류
    WebErrorResponse = 200,		//연결은 됐는데 웹에서 에러코드 받았을때

    ConnectTimeOut = 300,		//커넥트 타임오웃
    ReceiveKeepAliveError = 301,		//보내는 식별자가 잘못됨
    IndicatorTimeOut = 302, //인디케이터 타임오웃

    CheatDisconnectBattleServer = 400,		//배틀 패킷의 식별자 오류
    CheatDisconnectCommunityServer = 401,		//커뮤니티 패킷의 식별자 오류
}

/// <summary>
/// Battle is 0, Community is 1, and Count is 2, the number of members before it.
/// </summary>
public enum fcE_NET_TYPE
{
    Battle = 0,
    Community,
    Count,
}

/// <summary>
/// Explicit values 1 to 5 with None as 0.
/// </summary>
public enum fcE_OTHER_DATA_LIST_TYPE
{
    None = 0,
    BettingChipInfo = 1,
    BigWheelWinInfo = 2,
    BigWheelPanelInfo = 3,
    ShopIdentifierInfo = 4,

    SeasonRankClassInfo = 5,
}

/// <summary>
/// Explicit values from PlayerBaseHp = 1 to RankingCountPerPage = 43, with no member at 0. Count
/// follows as 44, one more than the 43 keys.
/// </summary>
public enum fcE_OTHER_DATA_ONE_TYPE
{
    PlayerBaseHp = 1,
    BattleWaitTime = 2,
    SelectSkillTime = 3,
    MaxAnimationTime = 4,
    TurnAttackUpStartTurnValue = 5,
    TurnAttackUpStepTurnValue = 6,
    TurnAttackUpAttackRate = 7,
    MaxTurnAttackUpLevel = 8,
    MinPullSkillCount = 9,
    StartJackpotRewardGold = 10,
    TimeRewardTime = 11,
    TimeRewardKey = 12,
    MaxDisplayRecentGameResult = 13,
    StartItemList = 14,
    NickNameChangeCost = 15,
    RankingListCount = 16,
    RankingListGroup = 17,
    MaxFriendCount = 18,
    MaxFriendRequestCount = 19,
    FriendSearchLimitCount = 20,
    PresentListCount = 21,
    EnableGiveUpTurn = 22,
    ExchangeRateCasinoChipToGold = 23,
    JackpotHeraldTime = 24,
    ShowGameNoticeTime = 25,
    BattleFriendMatchingWaitTime = 26,
    PlayerGoldMinThreshold = 27,
    BettingGoldPlusRate = 28,
    AdAllowPlayerLevelAfterLeague = 29,
    FullCardAttackTurnCount = 30,
    AdViewItemKey = 31,
    ScoreResetCost = 32,
    SafeItemKey = 33,
    SafeItemGoldRate = 34,
    SafeItemGoldRateBigWheel = 35,
    NicknameTicketItemKey = 36,
    RecordTicketItemKey = 37,
    DefaultCardBackItemKey = 38,
    ShopRandomProductRenewalTime = 39,
    ObserverCount = 40,
    AIDefaultNationKeyRate = 41,
    MaxBettingLevel = 42,
    RankingCountPerPage = 43,

    Count,
}

/// <summary>
/// Implicit from None = 0: Loading 1, Battle 2, Disconnect 3, Exit 4.
/// </summary>
public enum fcE_PLAYER_STATUS_TYPE
{
    None = 0,

    Loading,
    Battle,
    Disconnect,
    Exit,
}

/// <summary>
/// Explicit values 1 to 5. ShowBattleMessage comes after a blank line but continues the same
/// sequence.
/// </summary>
public enum fcE_PROCESS_NAK_TYPE
{
    None = 0,
    ShowMessageBox = 1,     //메세지박스를 표시한다
    GameQuit = 2,           //게임을 종료한다
    GoToLogin = 3,          //로그인으로 돌아간다
    GoToMain = 4,           //메인으로 돌아간다

    ShowBattleMessage = 5,  //배틀 메세지 박스 처리.
    
}

/// <summary>
/// GetGold is 1 through SeasonWin at 9, and Count is 10 because None takes 0.
/// </summary>
public enum fcE_QUEST_TYPE
{
    None = 0,

    GetGold = 1,
    AttackHandRank = 2,
    WinLeague = 3,
    ViewAd = 4,
    WinHpOver = 5,
    WinHpBelow = 6,
    AccountLink = 7,
    SeasonRank = 8,
    SeasonWin = 9,

    Count,

}

/// <summary>
/// Item is 0 and ItemRate is 1, so Count is 2.
/// </summary>
public enum fcE_RANDOM_GROUP_ITEM_TYPE
{
    Item = 0,
    ItemRate,

    Count,
}

/// <summary>
/// ALL is 0, so an unset value of this enum reads as ALL. Count is 3.
/// </summary>
public enum fcE_RANDOM_GROUP_TYPE
{
    ALL = 0,
    SelectOne,
    RandomEach,

    Count,
}

/// <summary>
/// Explicit values: Update is 1 and Accumulate is 2.
/// </summary>
public enum fcE_RANKING_SCORE_TYPE
{
    None = 0,

    Update = 1, //데이터를 업데이트
    Accumulate = 2, //새로운 누적

}

/// <summary>
/// Explicit values 1 to 6 with None as 0, and no Count member.
/// </summary>
public enum fcE_RANKING_TYPE
{
    None = 0,
    Level = 1,
    Gold = 2,
    SeasonGold = 3,
    Jackpot = 4,
    BigWheel = 5,
    SeasonWin = 6,

}

/// <summary>
/// Implicit values: None 0, Attack 1, UseSkill 2.
/// </summary>
public enum fcE_REMOVE_CARD_TYPE
{
    None = 0,
    Attack,
    UseSkill,
}

/// <summary>
/// DEV is 0, so a default-valued fcE_SERVICE_TYPE is DEV. REAL is 1.
/// </summary>
public enum fcE_SERVICE_TYPE
{
    DEV = 0,
    REAL,
}

/// <summary>
/// Explicit values: Item 1, Purchase 2.
/// </summary>
public enum fcE_SHOP_BUY_TYPE
{
    None        = 0,

    Item        = 1,
    Purchase    = 2,
}

/// <summary>
/// Explicit values: Inven 1, Mail 2.
/// </summary>
public enum fcE_SHOP_RECEIVE_TYPE
{
    None = 0,

    Inven = 1,
    Mail = 2,
}

/// <summary>
/// Item is 1, then Ad 2, OfferWall 3 and Safe 4. Only None maps to 0.
/// </summary>
public enum fcE_SHOP_SELL_TYPE
{
    None        = 0,

    Item        = 1,

    Ad          = 2,
    OfferWall   = 3,
    Safe = 4,
}

/// <summary>
/// MyHandCard is set to 1 and the others follow as 2, 3 and 4.
/// </summary>
public enum fcE_SKILL_MATERIAL_CARD
{
    None = 0,
    MyHandCard = 1,
    MyBankCard,
    EnemyHandCard,
    EnemyBankCard,
}
/// <summary>
/// Values are set explicitly from 1 to 12, with RandomCardType and RandomCardNumber at 5 and 6.
/// Count follows as 13.
/// </summary>
public enum fcE_SKILL_TYPE          //id랑 같음
{
    None = 0,
    GetCard = 1,					//카드 획득 ======> 가지고 있는 카드만큼. (display, 소재) 
    ChangeMyCard = 2,				//해당 카드 교체 =====> 획득한 카드. (target, 소재)
    ChangeMyAllCard = 3,			//내 손에 카드 교체 =====> 내 패. (self, 소재)
    ChangeAllCard = 4,				//내 손에 카드 교체 =====> enemy 패. (target, 소재)
    RandomCardType = 5,
    RandomCardNumber = 6,
    SelectCardType = 7,			//카드의 문양 뽑기 =====> 소재카드
    RemoveCard = 8,				//소재 카드 모두 제거	 =====> 내은닉(display, 소재) + enemy은닉(target, 소재)
    ChangeSelectCard = 9,			//해당 카드 교체 =====> 획득한 카드. (target, 소재)
    MoveToBank = 10,				//해당 카드 은닉으로 이동 =====> 은닉 땡 (20%) (self, 소재)
    ShowEnemyCard=11,     //적손에 들고 있는 카드 패 보여주기 =====> random x 몇장 카드
    SetAttackBuff = 12,         //카드 공격력 추가 버프 =====> 해당 카드 문양.
    Count,
}

/// <summary>
/// No member has an explicit value, so each cue's number is its position counted from Button = 0.
/// Blue_Light is 61, UI_Character_02 is 65 and UI_Character_01 is 66, and Count is 77. Inserting a
/// cue shifts every cue after it.
/// </summary>
public enum fcE_SOUND_TYPE
{
    Button = 0,
    Btn_Cancel,
    UI_GameStart,
    UI_Button_SelectSkill,
    UI_Select_Skill_InOut,
    UI_Turn_MyTurn,
    UI_Turn_YourTurn,
    UI_Start_Game,
    UI_Sudden_Death,
    UI_Game_Results,
    UI_TimeReward_SlotStart,
    UI_TimeReward_SlotStop,
    UI_TimeReward_GoldGet,
    CardShuffle,
    CardUnfold,
    CardCombine,		//기초덱 정렬(모든 카드가 한줄에 쌓임)
    CardGet,		//카드 지급하기
    CardPickout,	//카드 들때 파밧~
    CardOpen,	//카드 뒤집을때
    CardDrop,	//카드 놓을때
    ChipDropSingle,
    ChipDropDouble,
    ChipDropFour,
    ChipDropSeven,
    BigWheel_Start,
    Bigwheel_Betx1,
    Bigwheel_Betx2,
    Bigwheel_Betx3,
    Bigwheel_Betx5,
    Bigwheel_Betx10,
    Bigwheel_Betx20,
    Effect_Card_Attack,		//기존
    Effect_Hit_Damage,		//기존
    UI_Get_Gold,			//기존
    Ui_Game_Results_Win,	//기존
    Ui_Game_Results_Lose,	//기존
    BGM_Lobby,				//기존
    BGM_League_1,			//기존
    BGM_League_2,			//기존
    BGM_League_3,			//기존
    BGM_Casino,				//기존
    UI_Reward_AD_1,
    Voice_Male_Normal_Damage,	//기존
    Voice_Female_Normal_Damage,	//기존
    UI_Turn,
    BigWheel_Tick,
    UI_Select_League,
    Card_Attack,
    UI_Reward_AD_2,
    UI_Reward_AD_3,
    UI_Give_Up,
    UI_Win_Popup,
    UI_Lose_Popup,
    UI_Click_Menu_1,
    UI_Click_Menu_2,
    UI_Accomplish_Reward_1,
    BigWheel_Goldpop,
    BigWheel_Popup,
    UI_Result_GoldGet,
    UI_Result_GoldLose,		//기존
    Red_Light,
    Blue_Light,

    UI_Item_BuySuccess,
    UI_TurnCount,
    UI_Character_00,
    UI_Character_02,
    UI_Character_01,
    UI_Character_03,
    UI_Character_04,
    UI_Character_05,
    UI_Character_06,
    CardTurn,

    UI_Get_Gold_1,
    UI_Get_Gold_2,
    UI_AttackButton,
    UI_Emoticon_Drag,
    UI_Emoticon_Drop,

    Count,
}

/// <summary>
/// Explicit values: Hp 1, FullCardTurnCount 2.
/// </summary>
public enum fcE_STAT_TYPE
{
    None = 0,

    Hp = 1,
    FullCardTurnCount = 2,
}

/// <summary>
/// Explicit values 1 to 7 with None as 0.
/// </summary>
public enum fcE_Shop_Identifier
{
    None = 0,
    Default = 1,
    Carat = 2,
    Gold_A_Chip = 3,
    Profile = 4,
    Membership = 5,
    Offerwall = 6,
    AdReward = 7,
}

/// <summary>
/// Explicit codes 1 to 6, with no member for 0, the enum's default value.
/// </summary>
public enum fcE_Site_code
{

    AP_VALRELIO = 1,
    AP_FACEBOOK = 2,
    AP_GAMECENTER = 3,
    AP_GOOGLE = 4,
    AP_ANDROID = 5,
    AP_IOS = 6,
}
/// <summary>
/// Explicit values 1 to 4 with None as 0.
/// </summary>
public enum fcE_Store_Type
{
    None = 0,
    ST_GOOGLE = 1,
    ST_APPSTORE = 2,
    ST_XSOLLA = 3,
    ST_FACEBOOK = 4,
}

/// <summary>
/// Only 8 and 9 are defined, so the default value 0 has no member.
/// </summary>
public enum fcE_UI_LAYER
{
    UI = 8,
    GLOBAL = 9,

}
/// <summary>
/// Count is 3, one past Enemy.
/// </summary>
public enum fcE_USE_TARGET_TYPE						//사용 타겜
{
    None = 0,
    Me,
    Enemy,
    Count,
}

/// <summary>
/// Every value is explicit and grouped in thousands under the section notes. No member has 2009,
/// and level stands apart at 50001.
/// </summary>
public enum fcE_WEB_ADMIN_COMMAND
{
	None = 0,

	//banareport
	banabs = 1001,
	banrel = 1002,
	unban = 1003,

	//addmoknengitem
	gold = 2001,
	item = 2002,
	delallitem = 2003,
	exp = 2004,		//1~300,000,000
	delitem = 2005,
	timerewardset = 2006,
	qcount = 2007,
	qlevel = 2008,
	samplemail = 2010,
	tutorialset = 2011,
	sendnotice = 2012,
	sendall = 2013,
	sendjackpotherald = 2014,
    randomshoprefresh = 2015,

    //deathkill
    level = 50001,
}
#endregion

/// <summary>
/// Takes whether the button is pressed. Callback below takes no arguments and returns nothing.
/// </summary>
public delegate void ButtonPreesHandler(bool is_pressed);
public delegate void Callback();

/// <summary>
/// By implicit numbering Plat_ANDROID is 0 and Plat_IOS is 1.
/// </summary>
public enum CMPPlatformType
{
    Plat_ANDROID = 0,		/**< 안드로이드용 */
    Plat_IOS,				/**< iOS용 */
};
