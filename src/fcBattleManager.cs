/*
 * Holds the client-side state of one card battle in a singleton: players, turn number and turn
 * owner, betting, battle and reward gold, play time, server and client skills, and the lists of
 * cards gained and lost in the current exchange. StartBattle calls Init on every sub-record and
 * then writes the mission, bet and turn, so it must run before the getters describe a new battle.
 * GetCardChangeState reads the gained and lost lists, plus the dealer deck count from the card
 * manager, to decide what kind of card move just happened; ClearCardChangeData resets them between
 * moves. SetRewardGold with first set sends league analytics events through the Log_ helpers, each
 * with its own grade, mission and connection checks.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class fcBattleManager : fcSingleton<fcBattleManager>
{
    /// <summary>
    /// 카드 변경 타입
    /// </summary>
    public enum CardChangeState
    {
        None,           // 변경사항 없음
        Buff,           // 버프 변경
        Open,           // 오픈 변경
        DealerToHand,   // 덱 -> 핸드
        HandToGraveyard,// 핸드 -> 묘지
        HandToGraveyard_And_DealerToHand,   // 묘지 후 덱 배분
        HandToBank,     // 핸드 -> 은행
        BankToHand,     // 은행 -> 핸드
        EachHandToEachHand, // 핸드 교환
        GraveyardToHand,// 라스트카드 쓰리드로우(묘지 -> 핸드)
    }

    /// <summary>
    /// Written only by SetMyHandRankType; StartBattle puts it back to None.
    /// </summary>
    fcE_HAND_RANK_TYPE _my_hand_rank_type;

    /// <summary>
    /// These records are created once and reused: StartBattle calls Init on each rather than
    /// replacing them, while ClearBattleRoomData swaps in a new room record and leaves the other
    /// five as they are.
    /// </summary>
    fcBattleRoomPlayerData _battle_room_player_data = new fcBattleRoomPlayerData();
    fcBattleRoomData _battle_room_data = new fcBattleRoomData();
    fcBattleAttackData _battle_attack_data = new fcBattleAttackData();
    fcBattleSkillData _battle_skill_data = new fcBattleSkillData();
    fcBattleGetCardData _battle_get_card_data = new fcBattleGetCardData();
    fcBattleRemoveCardData _battle_remove_card_data = new fcBattleRemoveCardData();

    /// <summary>
    /// StartBattle does not touch this flag, so it keeps its value from one battle to the next
    /// until set through the property or SetShowLoadinScreen.
    /// </summary>
    bool _is_show_loading_screen;
    /// <summary>
    /// Set from StartBattle's is_start and cleared by Log_AI once that method gets past its grade
    /// and player checks, so the AI-match event is sent at most once per setting.
    /// </summary>
    bool _is_battle_start;

    /// <summary>
    /// 미션 정보
    /// </summary>
    public fcDataInfoMission p_data_mission
    {
        // Reads through the current room record, so after ClearBattleRoomData it reflects the
        // newly created record rather than the mission StartBattle stored.
        get { return _battle_room_data.p_data_mission; }
    }


    public bool p_is_show_loading_screen
    {
        get
        {
            return _is_show_loading_screen;
        }
        set
        {
            _is_show_loading_screen = value;
        }
    }

    /// <summary>
    /// 게임 방 정보 리셋
    /// </summary>
    public void ClearBattleRoomData()
    {
        // Replaces the room object instead of calling Init; StartBattle's later Init then runs on
        // this new object.
        _battle_room_data = new fcBattleRoomData();
    }


    /// <summary>
    /// 게임종료 로그 기록 여부
    /// </summary>
    public bool p_is_battle_start
    {
        // Write-only; Log_AI is the reader and clears it after use.
        set { _is_battle_start = value; }
    }

    /// <summary>
    /// 배틀 시작
    /// </summary>
    public void StartBattle(int turn_count, int turn_battle_uid, long betting_gold, fcDataInfoMission data_mission, bool is_start)
    {
        // 이전 게임데이터 초기화 -----------
        _battle_room_player_data.Init();
        _battle_room_data.Init();

        _battle_attack_data.Init();
        _battle_skill_data.Init();
        _battle_get_card_data.Init();
        _battle_remove_card_data.Init();

        _my_hand_rank_type = fcE_HAND_RANK_TYPE.None;
        _is_battle_start = is_start;
        // -----------------------

        // 게임 방 정보 --------------------
        _battle_room_data.p_data_mission = data_mission;
        // The mission stored here is what GetBattleMode, ResetBattle and the log helpers later
        // read through p_data_mission.
        _battle_room_data.p_current_betting_gold = betting_gold;

        // Runs after the room record's Init, so the turn count, turn owner and turn attack rate it
        // writes are the values the battle starts with.
        SetTurnData(turn_count, turn_battle_uid);
    }

    /// <summary>
    /// 공격순서를 보여 준 여부
    /// </summary>
    public bool IsDisplayedAttackOrder()
    {
        // --- 이미 보여준 적이 있음
        if (_battle_room_data.p_is_show_attack_order)
        {
            return true;
        }
        else if (_battle_room_data.p_turn_count > 1)
        {
            // Any turn after the first means the order was already shown; for example, turn count
            // 2 returns true even if the flag was never set.
            return true;
        }

        // --- 이미 핸드에 카드가 배분되어 있다면 보여준 적이 있는것
        if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01, true).Count >= 1)
        {
            return true;
        }

        // Bank cards count as well as hand cards for both players: one card in any of the four
        // hand or bank states means the deal, and so the order display, already took place.
        if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER01_BANK, true).Count >= 1)
        {
            return true;
        }

        if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER02, true).Count >= 1)
        {
            return true;
        }

        if (fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.PLAYER02_BANK, true).Count >= 1)
        {
            return true;
        }

        // Reached only on turn 1 or earlier, with the flag unset and all four hand and bank states
        // empty.
        return false;
    }

    /// <summary>
    /// 공격순서를 봤는지 체크
    /// </summary>
    public void SetDisplayedAttackOrder(bool arg)
    {
        // Kept in the room record, so it is lost when ClearBattleRoomData replaces that record;
        // IsDisplayedAttackOrder checks it first.
        _battle_room_data.p_is_show_attack_order = arg;
    }

    /// <summary>
    /// 내 족보 저장
    /// </summary>
    public void SetMyHandRankType(fcE_HAND_RANK_TYPE hand_rank_type)
    {
        _my_hand_rank_type = hand_rank_type;
    }

    /// <summary>
    /// 내 족보 타입
    /// </summary>
    public fcE_HAND_RANK_TYPE GetMyHandRankType()
    {
        return _my_hand_rank_type;
    }

    /// <summary>
    /// 배틀 모드 타입 조사
    /// </summary>
    public fcE_BATTLE_TYPE GetBattleMode()
    {
        // Requires a mission set by StartBattle, because p_data_mission is dereferenced here
        // without a null check.
        return _battle_room_data.p_data_mission.p_battle_type;
    }

    /// <summary>
    /// 카드 데이터 체크
    /// </summary>
    public bool CheckValidCardData()
    {
        return true;
    }

    /// <summary>
    /// 전투 씬 카드 데이터 리셋
    /// </summary>
    public void ResetBattle()
    {
        // Returns at once unless the current scene is the battle scene, so the slot, card, chip
        // and betting-status managers are only reset there.
        if (fcSceneManager.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        // 카드 위치 고정
        fcCardSlotMgr.GetInst().ResetContainer();

        // 카드 데이터 초기화
        fcCardMgr.GetInst().Init(fcBattleManager.Instance.GetGetCardInfoList());

        // 베팅칩 색상 초기화
        fcBetingChipMgr.GetInst().Init();

        // 조커 데이터 초기화
        fcBettingStatusMgr.GetInst().Init();

        // 계속하기 제거
        RemoveContinueData();

        // BGM 재생
        fcE_SOUND_TYPE bgm_type = (fcE_SOUND_TYPE)Enum.Parse(typeof(fcE_SOUND_TYPE), fcBattleManager.Instance.p_data_mission.p_bgm);
        // By this point fcCardMgr.Init has already read the get-card list, and RemoveContinueData
        // has then taken the Continue entries out of it. The card manager therefore sees those
        // entries, but later readers of the list do not. bgm_type comes from Enum.Parse on the
        // mission's bgm name, which throws if the name matches no fcE_SOUND_TYPE member.
        fcSoundManager.Instance.PlayBGM(bgm_type,2.0f);
    }

    /// <summary>
    /// 계속하기 제거
    /// </summary>
    public void RemoveContinueData()
    {
        List<fcBattleGetCardData.GetCardInfo> card_list = GetGetCardInfoList();

        // Continue entries are gathered into a separate list first and removed in a second loop,
        // so card_list is not changed while the first loop is indexing it.
        List<fcBattleGetCardData.GetCardInfo> continue_card_info_list = new List<fcBattleGetCardData.GetCardInfo>();

        for (int i = 0; i < card_list.Count; ++i)
        {
            if (card_list[i]._add_card_type == fcE_ADD_CARD_TYPE.Continue)
            {
                continue_card_info_list.Add(card_list[i]);
            }
        }

        for (int i = 0; i < continue_card_info_list.Count; ++i)
        {
            // List.Remove takes out the first entry equal to each gathered item, so every gathered
            // duplicate removes one matching entry.
            card_list.Remove(continue_card_info_list[i]);
        }
    }

    /// <summary>
    /// 턴 데이터
    /// </summary>
    /// <param name="turn_count"></param>
    /// <param name="turn_battle_id">턴 잡은 사람의 배틀 uid</param>
    public void SetTurnData(int turn_count, int turn_battle_id)
    {
        _battle_room_data.p_turn_count = turn_count;
        _battle_room_data.p_turn_battle_uid = turn_battle_id;
        // The turn's bonus attack rate is recomputed from the turn count on every call, so
        // GetTurnPlusRate follows the last count passed here.
        _battle_room_data.p_turn_plus_attack_rate = fcAttackManager.ComputeTurnPlusAttackRate(turn_count);
    }

    /// <summary>
    /// 턴 횟수
    /// </summary>
    public int GetTurnCount()
    {
        return _battle_room_data.p_turn_count;
    }

    /// <summary>
    /// 내 배틀 uid
    /// </summary>
    public int GetMyBattleUID()
    {
        return _battle_room_player_data.GetMyBattleUID();
    }

    /// <summary>
    /// 현재 턴 잡은 플레이어 배틀 uid
    /// </summary>
    public int GetTurnPlayerBattleUID()
    {
        return _battle_room_data.p_turn_battle_uid;
    }

    /// <summary>
    /// 진행 시간
    /// </summary>
    public float GetGamePlayTime()
    {
        return _battle_room_data.p_game_play_time;
    }

    /// <summary>
    /// 배틀 타임 세팅
    /// </summary>
    public void SetBattleTime(float arg)
    {
        _battle_room_data.p_battle_time = arg;
    }

    /// <summary>
    /// 배틀 타임
    /// </summary>
    public float GetBattleTime()
    {
        return _battle_room_data.p_battle_time;
    }

    /// <summary>
    /// 현재 베팅 금액
    /// </summary>
    public long GetCurrentBettingGold()
    {
        return _battle_room_data.p_current_betting_gold;
    }

    /// <summary>
    /// 베팅금 세팅
    /// </summary>
    public void SetCurrentBettingGold(long gold)
    {
        _battle_room_data.p_current_betting_gold = gold;
    }

    /// <summary>
    /// 현재 베팅 배율 세팅
    /// </summary>
    public void SetCurrentBettingRate(int rate)
    {
        _battle_room_data.p_current_betting_rate = rate;
    }

    /// <summary>
    /// 현재 베팅 배율
    /// </summary>
    public int GetCurrentBettingRate()
    {
        return _battle_room_data.p_current_betting_rate;
    }

    /// <summary>
    /// 카드 변경 타입
    /// </summary>
    public CardChangeState GetCardChangeState()
    {
        // Classifies the pending exchange from the number of gained and lost cards. The checks run
        // in a fixed order: any bank flag comes first, then 1 gained/0 lost, 0/1, 1/1 and 2/2;
        // every other mix, including 0/0 or 2/1, gives None.
        List<fcBattleGetCardData.GetCardInfo> get_card_list = GetGetCardInfoList();
        int get_card_num = get_card_list.Count;

        List<fcBattleRemoveCardData.RemoveCardInfo> remove_card_list = GetRemoveCardInfoList();
        int remove_card_num = remove_card_list.Count;

        // 카드 뱅크 체크
        for (int i = 0; i < get_card_list.Count; ++i)
        {
            // A gained bank card yields HandToBank even if a lost card is also flagged, because
            // this loop runs before the lost-card loop.
            if (get_card_list[i]._is_bank)
            {
                return CardChangeState.HandToBank;
            }
        }

        for (int i = 0; i < remove_card_list.Count; ++i)
        {
            // Reached only when no gained card carries the bank flag.
            if (remove_card_list[i]._is_bank)
            {
                return CardChangeState.BankToHand;
            }
        }

        // 1:0과 0:1 우선처리 (오픈과 막기)
        if (get_card_num == 1 && remove_card_num == 0)
        {
            //오픈
            if (get_card_list[0]._add_card_type == fcE_ADD_CARD_TYPE.ShowCard)
            {
                return CardChangeState.Open;
            }

            // 버프
            if (get_card_list[0]._add_card_type == fcE_ADD_CARD_TYPE.SetBuffCard)
            {
                return CardChangeState.Buff;
            }

            // When the single gained card is neither shown nor a buff, the deck count recorded
            // with it is compared with the cards now in the dealer deck. For example, 30 recorded
            // and 30 in the deck gives GraveyardToHand, while 30 recorded and 29 in the deck gives
            // DealerToHand.
            int dealer_card_num = fcCardMgr.GetInst().GetCards(fcPlayingCard.CardState.DEALER_DECK, true).Count;
            int get_card_num_in_dealer_deck = get_card_list[0]._deck_card_count;

            if (dealer_card_num == get_card_num_in_dealer_deck)
            {
                return CardChangeState.GraveyardToHand;
            }
            else
            {
                return CardChangeState.DealerToHand;
            }
        }

        if (get_card_num == 0 && remove_card_num == 1)
        {
            return CardChangeState.HandToGraveyard;
        }

        // One gained and one lost card is read as discard-then-redraw; bank moves have already
        // been excluded above.
        if (get_card_num == 1 && remove_card_num == 1)
        {
            return CardChangeState.HandToGraveyard_And_DealerToHand;
        }

        // Exactly two gained and two lost cards is read as a swap between hands.
        if (get_card_num == 2 && remove_card_num == 2)
        {
            return CardChangeState.EachHandToEachHand;
        }

        return CardChangeState.None;
    }

    /// <summary>
    /// 카드 변경 데이터 초기화
    /// </summary>
    public void ClearCardChangeData()
    {
        // Resets both records that GetCardChangeState classifies; ClearRemoveCardInfo below resets
        // only the lost-card record.
        _battle_get_card_data.ClearGetCardInfo();
        _battle_remove_card_data.ClearRemoveCardInfo();
    }


    /// <summary>
    /// 카드 제거 데이터 초기화
    /// </summary>
    public void ClearRemoveCardInfo()
    {
        _battle_remove_card_data.ClearRemoveCardInfo();
    }

    /// <summary>
    /// 플레이어 추가
    /// </summary>
    public void AddPlayer(fcPlayer player)
    {
        _battle_room_player_data.AddPlayer(player);
    }

    /// <summary>
    /// 1P, 2P,내배틀uid로 플레이어 검색
    /// </summary>
    public fcPlayer GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition player_type)
    {
        // P1 and P2 resolve through the blue and red player numbers. PlayPlayer and WaitPlayer
        // both pass the turn owner's battle uid and differ only in the bool argument. Any other
        // condition returns null.
        switch (player_type)
        {
            case fcBattleRoomPlayerData.PlayerSearchCondition.P1:
                return _battle_room_player_data.GetPlayer(_battle_room_player_data.GetBluePlayerNo());
            case fcBattleRoomPlayerData.PlayerSearchCondition.P2:
                return _battle_room_player_data.GetPlayer(_battle_room_player_data.GetRedPlayerNo());
            case fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer:
                return _battle_room_player_data.GetPlayer(GetTurnPlayerBattleUID(), true);
            case fcBattleRoomPlayerData.PlayerSearchCondition.WaitPlayer:
                return _battle_room_player_data.GetPlayer(GetTurnPlayerBattleUID(), false);          
            default:
                return null;
        }
    }

    /// <summary>
    /// 플레이어 리스트 리턴
    /// </summary>
    public Dictionary<ulong, fcPlayer> GetPlayerList()
    {
        return _battle_room_player_data.GetPlayerList();
    }

    /// <summary>
    /// 배틀uid로 플레이어 검색
    /// </summary>
    public fcPlayer GetPlayer(int battle_uid)
    {
        // Passes true, the same flag the PlayPlayer case uses, so this lookup by uid matches that
        // case's lookup.
        return _battle_room_player_data.GetPlayer(battle_uid, true);
    }

    /// <summary>
    /// 플레이어 넘버로 플레이어 검색
    /// </summary>
    public fcPlayer GetPlayer(UInt64 player_no)
    {
        return _battle_room_player_data.GetPlayer(player_no);
    }

    /// <summary>
    /// 내 배틀uid 확인
    /// </summary>
    public bool IsMyBattleUID(int battle_uid)
    {
        return (battle_uid == _battle_room_player_data.GetMyBattleUID()) ? true : false;
    }

    /// <summary>
    /// 유저 상태 업데이트
    /// </summary>
    public void UpdatePlayerStatus(int battle_uid, fcE_PLAYER_STATUS_TYPE new_status)
    {
        _battle_room_player_data.UpdatePlayerStatus(battle_uid, new_status);
    }

    /// <summary>
    /// 공격턴이 자신인지 확인
    /// </summary>
    public bool IsMyTurn()
    {
        // Compares P1's battle uid with the turn owner's uid; returns false when no P1 player is
        // registered.
        fcPlayer player = GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);

        if (player == null)
        {
            return false;
        }

        if (player.p_battle_uid == _battle_room_data.p_turn_battle_uid)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 대전 상태 변경
    /// </summary>
    public void ChangeBattleRoomState(fcE_BATTLEROOM_STATE new_state, Int32 param)
    {
        // When no fcBattleStateHandler instance exists, the state change is dropped without any
        // error.
        if (fcBattleStateHandler.GetInst() != null)
        {
            fcBattleStateHandler.GetInst().ChangeState(new_state, param);
        }
    }

    /// <summary>
    /// 게임 진행시간 세팅
    /// </summary>
    public void SetGamePlayTime(float new_time)
    {
        if (_battle_room_data != null)
        {
            _battle_room_data.p_game_play_time = new_time;
        }
    }

    /// <summary>
    /// 카드 변경 추가 (덱에서 카드 획득)
    /// </summary>
    public void AddGetCardInfo(fcBattleGetCardData.GetCardInfo get_card_info)
    {
        _battle_get_card_data.AddGetCardInfo(get_card_info);
    }

    /// <summary>
    /// 얻은 카드의 정보 리턴
    /// </summary>
    public List<fcBattleGetCardData.GetCardInfo> GetGetCardInfoList()
    {
        return _battle_get_card_data.GetGetCardInfoList();
    }

    /// <summary>
    /// 배틀 UID 에 해당하는 카드 정보
    /// </summary>
    public fcBattleGetCardData.GetCardInfo GetGetCardInfo(int user_battle_uid)
    {
        List<fcBattleGetCardData.GetCardInfo> get_card_info_list = GetGetCardInfoList();

        // Linear search that returns the first entry with a matching battle uid, or null when none
        // matches.
        for (int i = 0; i < get_card_info_list.Count; ++i)
        {
            if (get_card_info_list[i]._battle_uid == user_battle_uid)
            {
                return get_card_info_list[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 카드 변경 추가 (카드를 잃음)
    /// </summary>
    public void AddRemoveCardInfo(fcBattleRemoveCardData.RemoveCardInfo remove_card_info)
    {
        _battle_remove_card_data.AddRemoveCardInfo(remove_card_info);
    }

    /// <summary>
    /// 잃은 카드의 정보 리턴
    /// </summary>
    public List<fcBattleRemoveCardData.RemoveCardInfo> GetRemoveCardInfoList()
    {
        return _battle_remove_card_data.GetRemoveCardInfoList();
    }

    /// <summary>
    /// 공격 정보 추가
    /// </summary>
    public void AddAttackInfo(fcBattleAttackData.fcAttackInfo attack_info)
    {
        _battle_attack_data.AddAttackInfo(attack_info);
    }

    /// <summary>
    /// 공격정보 리턴
    /// </summary>
    public fcBattleAttackData.fcAttackInfo GetAttackInfo()
    {
        return _battle_attack_data.GetAttackInfo();
    }

    /// <summary>
    /// 서버판단 최종 스킬
    /// </summary>
    public void SetFinalUseSkill(fcDataInfoSkill final_use_skill)
    {
        // Stores the server's final skill as given, null included.
        _battle_skill_data.p_server_use_skill = final_use_skill;

        if (final_use_skill == null)
        {
            return;
        }
    }

    /// <summary>
    /// 최종 스킬 리턴
    /// </summary>
    public fcDataInfoSkill GetFinalUseSkill()
    {
        return _battle_skill_data.p_server_use_skill;
    }

    /// <summary>
    /// 이번 턴에 발동 가능한 서버 스킬 목록
    /// </summary>
    public void SetTurnSkillList(System.Collections.Generic.List<fcDataInfoSkill> skill_list)
    {
        _battle_skill_data.p_turn_skill_list = skill_list;
    }

    /// <summary>
    /// 턴 스킬 리스트 리턴
    /// </summary>
    public System.Collections.Generic.List<fcDataInfoSkill> GetTurnSkillList()
    {
        return _battle_skill_data.p_turn_skill_list;
    }

    /// <summary>
    /// 사용 가능한 스킬 카운트
    /// </summary>
    public int GetUseAbleSkillCount()
    {
        // Counts the turn skills that fcAttackManager.IsUseSkill accepts for the turn owner and
        // the waiting player; for example, 3 skills of which 2 pass gives 2. Count is read on the
        // stored list directly, so SetTurnSkillList must have stored a list first.
        fcPlayer player_1 = GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer);
        fcPlayer player_2 = GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.WaitPlayer);

        List<fcDataInfoSkill> server_skil_list = GetTurnSkillList();

        int count = 0;

        for (int i = 0; i < server_skil_list.Count; ++i)
        {
            if (fcAttackManager.IsUseSkill(server_skil_list[i], player_1, player_2))
            {
                ++count;
            }
        }

        return count;
    }

    /// <summary>
    /// 클라이언트 선택 스킬
    /// </summary>
    public void SetClientSelectSkill(fcDataInfoSkill skill)
    {
        _battle_skill_data.p_client_select_skill = skill;
    }

    public fcDataInfoSkill GetClientSelectSkill()
    {
        return _battle_skill_data.p_client_select_skill;
    }

    public void SetClientSkillParamList(List<int> skill_param_list)
    {
        _battle_skill_data.p_client_select_param_list = skill_param_list;
    }

    /// <summary>
    /// 클라이언트 선택 스킬 제거
    /// </summary>
    public void ClearClientSelectSkill()
    {
        // Only the skill is set to null; the parameter list is cleared by its own method.
        _battle_skill_data.p_client_select_skill = null;
    }


    public List<int> GetClientSkillParamList()
    {
        return _battle_skill_data.p_client_select_param_list;
    }

    public void ClearClientSkillParamList()
    {
        // Calls Clear on the list the skill record holds rather than assigning a new one.
        _battle_skill_data.p_client_select_param_list.Clear();
    }

    /// <summary>
    /// 턴당 배율
    /// </summary>
    public int GetTurnPlusRate()
    {
        return _battle_room_data.p_turn_plus_attack_rate;
    }

    /// <summary>
    /// 배틀 골드 세팅
    /// </summary>
    public void SetBattleGold(long new_gold, long last_betting_gold )
    {
        // Both values are written together, so each call replaces the pair that GetBattleGold and
        // GetLastBattleGold return.
        _battle_room_data.p_battle_gold = new_gold;
        _battle_room_data.p_last_battle_gold = last_betting_gold;
    }

    /// <summary>
    /// 배틀 골드
    /// </summary>
    public long GetBattleGold()
    {
        return _battle_room_data.p_battle_gold;
    }

    public long GetLastBattleGold()
    {
        return _battle_room_data.p_last_battle_gold;
    }
    /// <summary>
    /// 보상 골드 세팅
    /// </summary>
    public void SetRewardGold(long reward_gold, bool first = false)
    {
        _battle_room_data.p_reward_gold = reward_gold;

        // Only a call with first set sends logs, so later reward updates do not repeat them;
        // Log_RewardGold runs before Log_BattleEnd, and each applies its own checks.
        if (first)
        {
            Log_RewardGold(reward_gold);

            //배틀이 끝나면 게임시간 기록
            Log_BattleEnd();
        }
    }

    /// <summary>
    /// 보상 골드
    /// </summary>
    public long GetRewardGold()
    {
        return _battle_room_data.p_reward_gold;
    }

    /// <summary>
    /// 잭팟 골드
    /// </summary> 
    public void SetJackpotGold(long jackpot_gold)
    {
        _battle_room_data.p_jackpot_gold = jackpot_gold;
    }

    public long GetJackpotGold()
    {
        return _battle_room_data.p_jackpot_gold;
    }

    /// <summary>
    /// 대전 전 예금
    /// </summary>
    public void SetPreBattleSavingGold(long arg)
    {
        _battle_room_data.p_pre_battle_saving_gold = arg;
    }

    public long GetPreBattleSavingGold()
    {
        return _battle_room_data.p_pre_battle_saving_gold;
    }

    public bool IsShowLoadingScreen()
    {
        // Same flag as p_is_show_loading_screen; this pair of methods just wraps the property.
        return p_is_show_loading_screen;
    }

    public void SetShowLoadinScreen(bool arg)
    {
        p_is_show_loading_screen = arg;
    }

    /// <summary>
    /// 내 배팅 강도 세팅
    /// </summary>
    public void SetBettingLevel(int bet_level)
    {
        _battle_room_data.p_battle_bet_level = bet_level;
    }

    public int GetBettingLevel()
    {
        return _battle_room_data.p_battle_bet_level;
    }

    /// <summary>
    /// 인터벌 업데이트
    /// </summary>
    public void Update()
    {
        // Adds the frame's Time.deltaTime to the play time, so GetGamePlayTime holds seconds only
        // if this is called once per frame.
        _battle_room_data.p_game_play_time += Time.deltaTime;
    }

    /// <summary>
    /// 현재 나의 공격시 데미지 리턴
    /// </summary>
    public int GetCurrentMyAttackDamage(ref fcE_HAND_RANK_TYPE rank_type, out List<fcDataInfoCard> attack_card_list, bool is_attack_only = false)
    {
        
        fcPlayer me_player = fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);

        // P1 and its card list are used without a null check, so P1 must be registered. Whatever
        // rank_type held on entry is overwritten by GetCardAttackType.
        rank_type = fcAttackManager.Instance.GetCardAttackType(me_player.p_card_list, out attack_card_list);

        // With is_attack_only set, a None rank is raised to HighCard, so the damage is computed
        // for at least the lowest rank.
        if (is_attack_only && rank_type == fcE_HAND_RANK_TYPE.None)
        {
            rank_type = fcE_HAND_RANK_TYPE.HighCard;
        }

        // Damage combines the rank, the player's buff rate for that rank and those cards, and the
        // turn bonus stored by SetTurnData.
        int damage = fcAttackManager.ComputeDamage(rank_type, me_player.GetAttackBuffRate(rank_type,attack_card_list), fcBattleManager.Instance.GetTurnPlusRate());
        return damage;
    }

    /// <summary>
    ///AI 경기 로그 
    /// </summary>
    public void Log_AI(ulong player_no)
    {
        //프로필 패스
        if (fcPlayerInfo.Instance.p_player_grade != 1)
        {
            return;
        }

        //AI인가?
        if (player_no > 0)
        {
            return;
        }

        if (!_is_battle_start)
        {
            return;
        }

        // The flag is cleared before the connection, mission and league checks, so a battle that
        // fails any of those checks will not log this event on a later call either.
        _is_battle_start = false;

        if (!fcNetManager.Instance.IsConnected(fcE_NET_TYPE.Battle))
        {
            return;
        }

        if (p_data_mission == null)
        {
            return;
        }

        //리그게임인가?
        if (fcBattleManager.Instance.p_data_mission.p_battle_type != fcE_BATTLE_TYPE.League)
        {
            return;
        }

        string AI_stage = string.Empty;

        AI_stage = fcBattleManager.Instance.p_data_mission.p_key.ToString();

        // Sends one event with the mission key as its label.
        fcPluginLogManager.LogEvent("리그", "AI 경기", AI_stage);
    }

    /// <summary>
    /// 획득골드 로그
    /// </summary>
    public void Log_RewardGold(long reward_gold)
    {
        //프로필 패스
        if (fcPlayerInfo.Instance.p_player_grade != 1)
        {
            return;
        }

        if (p_data_mission == null)
        {
            return;
        }

        //리그게임인가?
        if (fcBattleManager.Instance.p_data_mission.p_battle_type != fcE_BATTLE_TYPE.League)
        {
            return;
        }

        string stage_level = string.Empty;

        stage_level = "";
        stage_level += fcBattleManager.Instance.p_data_mission.p_key.ToString();
        stage_level += "_Nor";
        stage_level += " : ";

        // base_gold is half the mission's enter gold, and the reward is divided by it and
        // multiplied back. For finite values, the logged amount is therefore reward_gold after the
        // cast to long: enter 1000 and reward 1500 gives base 500, square 3.0 and result 1500.
        double base_gold = fcBattleManager.Instance.p_data_mission.p_enter_gold / 2.0;
        double square = reward_gold / base_gold;

        long result_gold = (long)( square * base_gold );

        // A zero result is logged as 1 when reward_gold is positive and as -1 otherwise, so a
        // reward of exactly 0 is written as -1.
        if (result_gold == 0)
        {
            if (reward_gold > 0)
            {
                result_gold = 1;
            }
            else
            {
                result_gold = -1;
            }
        }

        // The label ends up as key, "_Nor : ", the amount and " Gold"; for example, key 12 with
        // 1500 gives "12_Nor : 1500 Gold".
        stage_level += result_gold;
        stage_level += " Gold";

        fcPluginLogManager.LogEvent("리그", "획득골드", stage_level);
    }

    /// <summary>
    /// 배틀 끝났을때 로그
    /// </summary>
    public void Log_BattleEnd()
    {
        //프로필 패스
        if (fcPlayerInfo.Instance.p_player_grade != 1)
        {
            return;
        }

        if (!fcNetManager.Instance.IsConnected(fcE_NET_TYPE.Battle))
        {
            return;
        }

        //배틀 데이터 존재 하는가?
        if (p_data_mission == null)
        {
            return;
        }

        bool is_player_win = false;
 
        fcPlayer my_player = fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
        if (my_player == null)
        {
            return;
        }
        // A win is judged only by P1's hp being above zero.
        if (my_player.p_hp > 0)
        {
            is_player_win = true;
        }

        if (!is_player_win)
        {
            fcPlayer opp_player = fcBattleManager.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);

            if (opp_player == null)
            {
                return;
            }

            // On a loss, the log is skipped unless P2's player number is 0, so lost battles are
            // logged only against opponents numbered 0.
            if (opp_player.p_player_no > 0)
            {
                return;
            }
        }

        //리그 게임인가?
        fcE_BATTLE_TYPE battle_type = p_data_mission.p_battle_type;

        switch (battle_type)
        {
            case fcE_BATTLE_TYPE.League:
                {
                    string game_play_time = string.Empty;

                    float play_time = fcBattleManager.Instance.GetGamePlayTime();

                    // Minutes are truncated; for example, 150.5 seconds gives 2 and logs "2분".
                    game_play_time = ((int)(play_time / 60.0)).ToString();
                    game_play_time += "분";

                    fcPluginLogManager.LogEvent("리그", "플레이시간", game_play_time);



                    string turn_count = string.Empty;

                    // The turn count is logged as stored, with "턴" appended.
                    turn_count = fcBattleManager.Instance.GetTurnCount().ToString();

                    turn_count += "턴";

                    fcPluginLogManager.LogEvent("리그", "턴수", turn_count);
                }
                break;
            // Every battle type other than League logs nothing.
            default:
                {
                }
                break;
        }
    }
}
