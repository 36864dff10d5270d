/*
 * Handles the messages of a running battle, each parsing one packet in SetData and acting on the
 * battle manager, scene manager or UI in Update. The room-state and card handlers mark themselves
 * as battle messages, so the queue holds them back during direction locks and battle loading. Card
 * additions and removals are applied to the player and also recorded in the battle manager. The
 * room-state handler later reads the recorded additions to detect a continue draw before it
 * changes state. Several handlers return early outside the battle scene.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 배틀에서 게임을 시작하는 명령을 가진 메시지
/// </summary>
public class fcGM_Packet_BattleRunAck : fcGameMessage
{
    /// <summary>
    /// The packet is parsed but none of its fields are kept; receiving it is the signal.
    /// </summary>
    public override void SetData(byte[] pData)
    {
        fcPacket_BattleRunAck packet = new fcPacket_BattleRunAck();
        packet.ByteToPacket(pData);
    }

    public override void Update()
    {
        // Clearing the loading flag lets queued battle messages run again, and because this is not
        // a battle message, that same flag never holds it back.
        fcSingleton<fcGameMessageManager>.Instance.p_is_battle_loading = false;

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_BetMoneyInfo);
    }
}

public class fcGM_Packet_FinishBattleAck : fcGameMessage
{
    /// <summary>
    /// Not a battle message, so it runs even while the queue is locked for direction or loading.
    /// </summary>
    public override bool p_is_battle_message
    { get { return false; } }

    /// <summary>
    /// Defaults to true, so the parameterless constructor leaves the scene change on; SetData
    /// overrides it from the packet.
    /// </summary>
    private bool _exit = true;

    public fcGM_Packet_FinishBattleAck ()
    {

    }

    public fcGM_Packet_FinishBattleAck (bool exit = false)
    {
        _exit = exit;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_FinishBattleAck packet = new fcPacket_FinishBattleAck();
        packet.ByteToPacket(pData);
        _exit = packet.exit;
    }

    public override void Update()
    {
        // Outside the battle scene nothing happens, including the network close.
        if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        // The battle connection is closed whether or not the scene changes; only an exit value of
        // true returns to the main scene.
        fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle);

        if (_exit == true)
        {
            fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene);
        }
    }
}

/// <summary>
/// 배틀룸의 상태가 변경된 메시지.
/// </summary>
public class fcGM_Packet_BattleRoomStateAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }

    private fcE_BATTLEROOM_STATE _state;
    private float _battle_time;
    private int _param;

    private float _game_play_time;

    public fcGM_Packet_BattleRoomStateAck()
    {

    }

    public fcGM_Packet_BattleRoomStateAck(fcE_BATTLEROOM_STATE state, float battle_time, int param, float game_play_time)
    {
        _state = state;
        // Stores an absolute deadline on the realtimeSinceStartup clock: a relative 10 seconds
        // received at 120.5 becomes 130.5.
        _battle_time = battle_time + Time.realtimeSinceStartup;
        _param = param;

        _game_play_time = game_play_time;
        
        fcSingleton<fcBattleManager>.Instance.SetBattleTime(_battle_time);

        // Unlike SetData, a play time of zero leaves the manager's play time untouched here.
        if(_game_play_time != 0)
        {
            fcSingleton<fcBattleManager>.Instance.SetGamePlayTime(_game_play_time);
        }
    }


    public override void SetData(byte[] pData)
    {
        fcPacket_BattleRoomStateAck packet = new fcPacket_BattleRoomStateAck();
        packet.ByteToPacket(pData);

        _state = (fcE_BATTLEROOM_STATE)packet.state;
        _param = packet.param;
        _battle_time = packet.battle_time + Time.realtimeSinceStartup;

        _game_play_time = packet.game_play_time;

        fcSingleton<fcBattleManager>.Instance.SetBattleTime(_battle_time);
        // SetData always pushes the play time, zero included.
        fcSingleton<fcBattleManager>.Instance.SetGamePlayTime(_game_play_time);
    }

    public string GetStateType ()
    {
        return _state.ToString();
    }

    public string DebugLog()
    {
        return _state.ToString();
    }

    /// <summary>
    /// 배틀매니저를 통해 배틀 룸 상태를 변경해준다.
    /// </summary>
    public override void Update()
    {
        #region 연속 공격 카드 체크
        // If any recorded card addition is a continue draw, the battle is reset and the bet is
        // re-applied to the turn-change state and the chips before the new state is handled.
        if (fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList() != null && fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList().Count >= 1)
        {
            bool is_check = false;
            var GetCardList = fcSingleton<fcBattleManager>.Instance.GetGetCardInfoList();

            for (int i = 0; i < GetCardList.Count; ++i)
            {
                if (GetCardList[i]._add_card_type == fcE_ADD_CARD_TYPE.Continue)
                {
                    is_check = true;
                }
            }

            if (is_check == true)
            {
                // The reset comes first, and the gold passed on afterwards is whatever
                // GetBattleGold returns after it.
                fcSingleton<fcBattleManager>.Instance.ResetBattle();

                fcBattleTurnChange TurnChange = (fcBattleTurnChange)fcBattleStateHandler.GetInst().GetState(fcE_BATTLEROOM_STATE.TurnChange);
                TurnChange.SetGameBetMoney(fcSingleton<fcBattleManager>.Instance.GetBattleGold());

                fcBetingChipMgr.GetInst().BetChip((int)fcSingleton<fcBattleManager>.Instance.GetBattleGold(), 0, true);


                // In that case a NewCard state is only confirmed to the server, and the early
                // return skips ChangeBattleRoomState.
                if (_state == fcE_BATTLEROOM_STATE.NewCard)
                {
                    fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleStateConfirmReq(fcE_BATTLEROOM_STATE.NewCard);
                    return;
                }
            }
        }
        #endregion

        int battle_uid = 0;
        switch (_state)
        {
            // 스킬쓰기
            case fcE_BATTLEROOM_STATE.UseSkill:
                if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer) != null)
                {
                    battle_uid = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.PlayPlayer).p_battle_uid;
                }
                fcDataInfoSkill skill_info = null;

                // A param of zero or less selects no skill, so both setters receive null.
                if (_param > 0)
                {
                    skill_info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoSkill>(_param, fcE_DATAINFO_TYPE.Skill);
                }

                fcSingleton<fcBattleManager>.Instance.SetFinalUseSkill(skill_info);
                fcSingleton<fcBattleManager>.Instance.SetClientSelectSkill(skill_info);
                break;
        }


        // Every path except the confirmed NewCard case ends here, passing the param through
        // unchanged.
        fcSingleton<fcBattleManager>.Instance.ChangeBattleRoomState(_state, _param);
    }
}

/// <summary>
/// 카드를 한장 이상 뽑음.
/// </summary>
public class fcGM_Packet_AddCardAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }

    private int _battle_uid;
    private fcE_ADD_CARD_TYPE _add_card_type;
    private int _deck_card_count;
    private bool _is_bank;
    private List<fcCardInfo> _add_card_list = new List<fcCardInfo>();

    public fcGM_Packet_AddCardAck()
    {

    }

    public fcGM_Packet_AddCardAck(int battle_uid, List<fcCardInfo> card_list, fcE_ADD_CARD_TYPE type, int deck_card_count, bool is_bank)
    {
        _battle_uid = battle_uid;
        _add_card_type = type;
        _deck_card_count = deck_card_count;
        _is_bank = is_bank;

        // Each entry is rebuilt as a new fcCardInfo from the caller's fields rather than reusing
        // the caller's objects.
        foreach(var item in card_list)
        {
            int card_uid = item._card_uid;
            fcDataInfoCard data_card = item._data_card;

            _add_card_list.Add(new fcCardInfo(card_uid, data_card, item._is_show, item._attack_buff));
        }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_AddCardAck packet = new fcPacket_AddCardAck();
        packet.ByteToPacket(pData);

        _battle_uid = packet.battle_uid;
        // Only the first info_count entries of info_list are read.
        for(int i = 0; i < packet.info_count; i++)
        {
            fcDataInfoCard data_card = null;

            // A card key of zero or less leaves the card data null, while the uid, show flag and
            // buff are still kept.
            if (packet.info_list[i].card_key > 0)
            {
                data_card = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCard>(packet.info_list[i].card_key, fcE_DATAINFO_TYPE.Card);
            }

            _add_card_list.Add(new fcCardInfo(packet.info_list[i].card_uid, data_card, packet.info_list[i].is_show, packet.info_list[i].attack_buff));
        }

        _add_card_type = (fcE_ADD_CARD_TYPE)packet.add_card_type;
        _deck_card_count = packet.deck_card_count;
        _is_bank = packet.is_bank;
    }

    public override void Update()
    {
        if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);
        if (player != null)
        {
            switch (_add_card_type)
            {
                // ShowCard and SetBuffCard are handled apart; every other add type, including
                // continue draws, goes to AddCard with the bank flag.
                case fcE_ADD_CARD_TYPE.ShowCard:
                    player.SetShowCard(_add_card_list);
                    break;
                case fcE_ADD_CARD_TYPE.SetBuffCard:
                    // Only the first card of a buff list is applied; an empty list changes
                    // nothing.
                    if (_add_card_list.Count > 0)
                    {
                        player.SetBuffCard(_add_card_list[0], _add_card_list[0]._attack_buff);
                    }
                    break;
                default:
                    player.AddCard(_add_card_list, _is_bank);
                    break;
            }
        }

        // The addition is recorded even when no player matches the uid; BattleRoomStateAck.Update
        // scans these records for continue draws.
        var add_card_info = new fcBattleGetCardData.GetCardInfo();
        add_card_info._battle_uid = _battle_uid;
        add_card_info._add_card_list = _add_card_list;
        add_card_info._add_card_type = _add_card_type;
        add_card_info._deck_card_count = _deck_card_count;
        add_card_info._is_bank = _is_bank;
        fcSingleton<fcBattleManager>.Instance.AddGetCardInfo(add_card_info);
    }
}

/// <summary>
/// 카드를 부수는 메시지
/// </summary>
public class fcGM_Packet_RemoveCardAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }

    private int _battle_uid;
    private List<int> _remove_card_uid_list;
    private fcE_REMOVE_CARD_TYPE _remove_card_type;
    private bool _is_bank;

    public fcGM_Packet_RemoveCardAck()
    {
        
    }

    public fcGM_Packet_RemoveCardAck(int battle_uid, List<int> card_uid_list, fcE_REMOVE_CARD_TYPE type, bool is_bank = false)
    {
        _battle_uid = battle_uid;
        // The caller's list itself is stored, and the same list is later handed to the player and
        // to the recorded removal.
        _remove_card_uid_list = card_uid_list;
        _remove_card_type = type;
        _is_bank = is_bank;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_RemoveCardAck packet = new fcPacket_RemoveCardAck();
        packet.ByteToPacket(pData);
        _battle_uid = packet.battle_uid;

        // A fresh list is built on each parse, holding info_count uids.
        _remove_card_uid_list = new List<int>();

        for (int i = 0; i < packet.info_count; i++)
        {
            _remove_card_uid_list.Add(packet.info_list[i]);
        }

        _remove_card_type = (fcE_REMOVE_CARD_TYPE)packet.remove_card_type;
        _is_bank = packet.is_bank;
    }

    public override void Update()
    {
        if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);
        if (player != null)
        {
            player.RemoveCard(_remove_card_uid_list, _is_bank);
        }

        // As with card additions, the removal is recorded in the battle manager even when no
        // player matches.
        var remove_card_info = new fcBattleRemoveCardData.RemoveCardInfo();
        remove_card_info._battle_uid = _battle_uid;
        remove_card_info._remove_card_uid_list = _remove_card_uid_list;
        remove_card_info._remove_card_type = _remove_card_type;
        remove_card_info._is_bank = _is_bank;

        fcSingleton<fcBattleManager>.Instance.AddRemoveCardInfo(remove_card_info);
    }
}
