/*
 * Sets up a battle from the server's start messages. The start reply resets the target player and
 * turns on battle loading. The player list fills the loading screen as soon as it is parsed and
 * creates the player objects when run. The end-of-info message moves into the battle scene or its
 * loading screen before reporting load completion to the server. The loading flag holds battle
 * messages in the queue until fcGM_Packet_BattleRunAck clears it, and a status message updates one
 * player and the observer list.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

public class fcGM_Packet_StartBattleAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }

    private fcPacket_StartBattleAck.fcE_RESULT_TYPE _result;
    private int _turn_count;
    private int _turn_battle_uid;
    private int _mission_key;

    private long _current_betting_gold;
    private bool _is_start;

    public fcGM_Packet_StartBattleAck()
    {
        
    }

    public fcGM_Packet_StartBattleAck(int mission_key, int turn_count, int turn_battle_uid, long betting_gold)
    {
        _mission_key = mission_key;
        _turn_count = turn_count;
        _turn_battle_uid = turn_battle_uid;
        _current_betting_gold = betting_gold;
        // A locally built start message always starts the battle as if the packet's is_start were
        // true.
        _is_start = true;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_StartBattleAck packet = new fcPacket_StartBattleAck();
        packet.ByteToPacket(pData);
        _result = (fcPacket_StartBattleAck.fcE_RESULT_TYPE)packet.result;
        _mission_key = packet.misison_key;
        _turn_count = packet.turn_count;
        _turn_battle_uid = packet.turn_battle_uid;

        _current_betting_gold = packet.current_betting_gold;
        // The target reset just below runs on parse whatever the result, and a later player list
        // may set a different target for the local player.
        _is_start = packet.is_start;

        // 대결 시작했으니 일단 타겟을 나 자신으로 바꿔준다.
        fcSingleton<fcPlayerInfo>.Instance.p_target_player_no = fcSingleton<fcPlayerInfo>.Instance.p_player_no;
    }

    public override void Update()
    {
        // Only a SUCCEED result does anything; any other result leaves the loading flag unchanged
        // and starts nothing.
        if (_result == fcPacket_StartBattleAck.fcE_RESULT_TYPE.SUCCEED)
        {
            fcDataInfoMission mission_param = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoMission>(_mission_key, fcE_DATAINFO_TYPE.Mission);
            // Missing mission data aborts before the log is cleared or loading is turned on.
            if (mission_param == null)
            {
                return;
            }

            fcSingleton<fcBattleLogManager>.Instance.Clear();
            // Turning loading on holds every battle message in the queue until the run
            // acknowledgement clears it.
            fcSingleton<fcGameMessageManager>.Instance.p_is_battle_loading = true;
            fcSingleton<fcBattleManager>.Instance.StartBattle(_turn_count, _turn_battle_uid, _current_betting_gold, mission_param, _is_start);
        }

    }
}

/// <summary>
/// 배틀에 참여한 플레이어들의 리스트를 보내준다.
/// </summary>
public class fcGM_Packet_PlayerListAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }

    private List<PlayerBattleInfo> _player_list;

    public fcGM_Packet_PlayerListAck()
    {

    }

    public fcGM_Packet_PlayerListAck(List<PlayerBattleInfo> player_list)
    {
        _player_list = player_list;

        // The loading screen is filled as soon as the list arrives, before Update creates any
        // player objects.
        _SetLoadingUerData();
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_PlayerListAck packet = new fcPacket_PlayerListAck();
        packet.ByteToPacket(pData);

        _player_list = new List<PlayerBattleInfo>();
        for (int i = 0; i < packet.info_count; ++i)
        {
            _player_list.Add(packet.info_list[i]);
        }

        _SetLoadingUerData();
    }

    /// <summary>
    /// For the local player's entry, a positive target number becomes the current target; every
    /// entry with a positive target number is left off the loading screen.
    /// </summary>
    private void _SetLoadingUerData()
    {
        foreach (var data in _player_list)
        {
            if(data.target_player_no > 0 && data.player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
            {
                fcSingleton<fcPlayerInfo>.Instance.p_target_player_no = data.target_player_no;
            }

            if (data.target_player_no > 0)
                continue;

            // The name bytes are converted to text and passed through the dummy-name manager, and
            // the level label is built from experience, so a level of 12 gives "LV 12".
            string nick_name = fcNetManager.ConvertString(data.name);
            string user_name = fcSingleton<fcDummyNameManager>.Instance.GetDummyName(nick_name);
            var info = new fcLoadingScreen.SmallUserData();
            info._player_no = data.player_no;
            info._user_name = user_name;
            info._user_level = "LV " + fcSingleton<fcDataManager>.Instance.GetPlayerLevel(data.exp).ToString();
            info._user_icon_key = data.icon_key;
            info._user_card_key = data.card_image_key;
            info._user_nation_key = data.nation_key;
            fcLoadingScreen.GetInst().AddUserData(info);
        }
    }

    /// <summary>
    /// 로딩씬이 다 만들어지고 실행되고 있으니 플레이어 객체 생성하고 카드를 세팅한다.
    /// </summary>
    public override void Update()
    {
        // Players are created and added for every entry, including those left off the loading
        // screen, and before the scene check, so they exist even outside the battle scene.
        foreach (var data in _player_list)
        {
            string nick_name = fcNetManager.ConvertString(data.name);
            string user_name = fcSingleton<fcDummyNameManager>.Instance.GetDummyName(nick_name);

            fcPlayer player = new fcPlayer(user_name, 0, data.exp, data.gold, data.player_no, data.battle_uid);
            // The status arrives as an integer and is cast to the player status enum before
            // InitBattle receives the full entry.
            player.p_battle_status = (fcE_PLAYER_STATUS_TYPE)data.status;

            player.InitBattle(data);

            fcSingleton<fcBattleManager>.Instance.AddPlayer(player);

            fcSingleton<fcBattleManager>.Instance.Log_AI(data.player_no);
        }

        if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        // P1 and P2 are looked up after all players are added, then each is bound to its info
        // panel and turn-limit display.
        var p1 = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1);
        var p2 = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);

        var p1_ui = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattlePlayerInfo_P1>(fcUIBase.UIType.B_Static_PlayerInfo_01);
        p1_ui.SetData(null, p1);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_01);

        fcBattleObjectMgr.GetInst()._turn_limit_p1.SetData(p1);


        var p2_ui = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BattlePlayerInfo_P2>(fcUIBase.UIType.B_Static_PlayerInfo_02);
        p2_ui.SetData(null, p2);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_02);

        fcBattleObjectMgr.GetInst()._turn_limit_p2.SetData(p2);
    }
}

public class fcGM_Packet_PlayerStatusAck : fcGameMessage
{
    public override bool p_is_battle_message
    { get { return true; } }


    private int _battle_uid;
    private fcE_PLAYER_STATUS_TYPE _status;
    public fcGM_Packet_PlayerStatusAck()
    {

    }

    public override void SetData(byte[] pData)
    {
        fcPacket_PlayerStatusAck packet = new fcPacket_PlayerStatusAck();
        packet.ByteToPacket(pData);
        _battle_uid = packet.battle_uid;
        _status = (fcE_PLAYER_STATUS_TYPE)packet.status;
    }

    public override void Update()
    {
        if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            return;
        }

        fcCardMgr.GetInst().SetRankEffect();

        fcSingleton<fcBattleManager>.Instance.UpdatePlayerStatus(_battle_uid, _status);

        // The P2 panel is refreshed only when the status belongs to P2, while the observer list is
        // refreshed for every status change.
        var p2 = fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P2);
        if(p2 != null && p2.p_battle_uid == _battle_uid)
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PlayerInfo_02, null, p2);
        }

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_ObserverList);
    }
}

public class fcGM_Packet_StartBattleInfoEndAck : fcGameMessage
{
    public override void SetData(byte[] pData)
    {
        fcPacket_StartBattleInfoEndAck packet = new fcPacket_StartBattleInfoEndAck();
        packet.ByteToPacket(pData);
    }

    public override void Update()
    {
        fcMsgBox.AllClose(true);


        // The safe item's count, looked up by a key from the data table, is stored as pre-battle
        // saving gold; without that item nothing is stored.
        var safe_count_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.SafeItemKey));

        if (safe_count_item != null && fcSingleton<fcBattleManager>.Instance != null)
        {
            fcSingleton<fcBattleManager>.Instance.SetPreBattleSavingGold(safe_count_item.p_count);
        }

        // Outside the battle scene, the scene change runs SendBattleLoadingComplete when done;
        // inside it, the loading screen is shown first unless IsShowLoadingScreen already returns
        // true.
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
        {
            fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.BattleScene, SendBattleLoadingComplete);
        }
        else
        {
            if (fcSingleton<fcBattleManager>.Instance.IsShowLoadingScreen() == false)
            {
                fcLoadingScreen.GetInst().Show(fcLoadingScreen.ScreenType.Battle, () =>
                {
                    fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();
                    fcBattleObjectMgr.GetInst()._turn_limit_p2.Render();

                    fcCardMgr.GetInst().SetCardBackImg();
                    fcCardMgr.GetInst().RefreshBackMat();

                    SendBattleLoadingComplete();
                });

                // Four seconds after the loading screen starts, map loading is switched on,
                // independently of the screen's completion callback.
                LeanTween.delayedCall(fcLoadingScreen.GetInst().gameObject, 4f, () => 
                {
                    fcLoadingScreen.GetInst().SetMapLoading(true);                
                });
            }
            else
            {
                fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();
                fcBattleObjectMgr.GetInst()._turn_limit_p2.Render();
                fcCardMgr.GetInst().SetCardBackImg();
                fcCardMgr.GetInst().RefreshBackMat();

                SendBattleLoadingComplete();
            }
        }
    }

    private static Action ok;

    /// <summary>
    /// Reports LoadComplete to the battle server, then refreshes the rank and hand panels; the
    /// turn-limit renders are skipped when no battle object manager exists.
    /// </summary>
    private void SendBattleLoadingComplete()
    {
        fcSingleton<fcNetManager>.Instance.m_PacketHandler_Battle.Packet_BattleClientStateReq(fcE_BATTLE_CLIENT_STATE.LoadComplete);

        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_RankDetailInfo);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.B_Static_PokerHands);

        if (fcBattleObjectMgr.GetInst() != null)
        {
            fcBattleObjectMgr.GetInst()._turn_limit_p1.Render();
            fcBattleObjectMgr.GetInst()._turn_limit_p2.Render();
        }
    }
}
