/*
 * Declares shared size limits and the battle-phase messages. Requests write their fields in
 * _PacketToByte. Acknowledgements read theirs in _ByteToPacket after the one-argument Deserialize
 * call and return p_readable_size. List acknowledgements take one of two routes. Some clamp a
 * received count to a fixed array and let PlayerBattleInfo, CardInfo or BattleLogInfo records read
 * themselves from the same stream. Others hand int arrays straight to the array overloads. The
 * read and write order in each method is the layout agreed with the peer, so fields must not be
 * reordered on one side alone.
 */
using System;
using UnityEngine;

/// <summary>
/// Holds only constants, which size the fixed buffers across the packet files; for example,
/// MAX_ACCESS_TOKEN_LENGTH + 1 = 1025 for each access token.
/// </summary>
public class fcE_PACKET_CONST
{
    public const int MAX_NICKNAME_SIZE =12;	// 닉네임 최대 사이즈 (2~12자 이내)
    public const int MIN_NICKNAME_SIZE =2;	// 닉네임 최소 사이즈 (2~12자 이내)
    public const int MAX_HOST_NAME_LENGTH = 128;
    public const int MAX_ACCESS_TOKEN_LENGTH = 1024;
    /// <summary>
    /// Sizes fcPacket_QuestListAck.info_list and therefore the upper bound of its clamp.
    /// </summary>
    public const int MAX_QUEST_SIZE = 5;
    /// <summary>
    /// Sizes fcPacket_ItemListAck.info_list in the same way.
    /// </summary>
    public const int MAX_ITEM_SIZE = 5;
    /// <summary>
    /// fcPacket_NoticeAck's buffer is this value plus one, 129, but is written there as a literal.
    /// </summary>
    public const int MAX_NOTICE_MESSAGE_SIZE = 128;
}

public class fcPacket_StartBattleReq : fcPacketBase
{
    public UInt64	account_no;		
    public int		client_version;	
    public int		data_version;	
    public int		mission_key;	
    public UInt64   taget_player_no;
    public char[]	access_token = new char[fcE_PACKET_CONST.MAX_ACCESS_TOKEN_LENGTH + 1];

    public fcPacket_StartBattleReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.START_BATTLE_REQ;
    }
    protected override void _PacketToByte(fcByteStream stream)
    {
        // Same first six positions as the matching request: token, account, two versions, mission
        // key, target player; there is no observer flag here.
        Serialize(stream, access_token);
        Serialize(stream, account_no);
        Serialize(stream, client_version);
        Serialize(stream, data_version);
        Serialize(stream, mission_key);
        Serialize(stream, taget_player_no);
    }
}

public class fcPacket_StartBattleAck : fcPacketBase
{
    /// <summary>
    /// SUCCEED is 0 and FAILED is 1; result below is a plain int, so compare it through a cast.
    /// </summary>
    public enum fcE_RESULT_TYPE
    {
        SUCCEED = 0,
        FAILED,
    };

    public int		result;
    public int		misison_key;
    public int		turn_count;
    public int		turn_battle_uid;
    public Int64    current_betting_gold;
    public bool     is_start;
    
    public fcPacket_StartBattleAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.START_BATTLE_ACK;
    }
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);
        
        Deserialize(stream);
        result = Deserialize(stream, result);
        misison_key = Deserialize(stream, misison_key);
        turn_count = Deserialize(stream, turn_count);
        turn_battle_uid = Deserialize(stream, turn_battle_uid);
        current_betting_gold = Deserialize(stream, current_betting_gold);
        // is_start is the last field, read with the bool overload after the Int64 betting gold.
        is_start = Deserialize(stream, is_start);

        return stream.p_readable_size;
    }
}

public class fcPacket_FinishBattleReq : fcPacketBase
{
    public bool exit;

    public fcPacket_FinishBattleReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_REQ;
    }
    protected override void _PacketToByte(fcByteStream stream)
    {
        // The single bool is the whole payload.
        Serialize(stream, exit);
    }
}

public class fcPacket_FinishBattleAck : fcPacketBase
{
    public bool exit;

    public fcPacket_FinishBattleAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.FINISH_BATTLE_ACK;
    }
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);


        Deserialize(stream);
        exit = Deserialize(stream, exit);

        return stream.p_readable_size;
    }
}

public class fcPacket_BattleRoomStateAck : fcPacketBase
{
    public int		state;
    public float	battle_time;
    public int		param;
    public float	game_play_time;

    public fcPacket_BattleRoomStateAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_ROOM_STATE_ACK;
    }
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);


        Deserialize(stream);
        state = Deserialize(stream, state);
        // battle_time and game_play_time are floats, so the float overload reads them; the int
        // param sits between them.
        battle_time = Deserialize(stream, battle_time);
        param = Deserialize(stream, param);
        game_play_time = Deserialize(stream, game_play_time);


        return stream.p_readable_size;
    }
}

public class fcPacket_BattleClientStateReq : fcPacketBase
{
    public int state;

    public fcPacket_BattleClientStateReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_CLIENT_STATE_REQ;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        Serialize(stream, state);
    }
}

public class fcPacket_BattleRunAck : fcPacketBase
{
    public fcPacket_BattleRunAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_RUN_ACK;
    }

    /// <summary>
    /// No payload: only the one-argument call runs before returning.
    /// </summary>
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);


        Deserialize(stream);


        return stream.p_readable_size;
    }
}

public class fcPacket_StartBattleInfoEndAck : fcPacketBase
{
    public fcPacket_StartBattleInfoEndAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.START_BATTLE_INFO_END_ACK;
    }

    /// <summary>
    /// Same empty body as BattleRunAck; only the type code differs.
    /// </summary>
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);


        Deserialize(stream);


        return stream.p_readable_size;
    }
}

public class fcPacket_PlayerStatusAck : fcPacketBase
{
    public int battle_uid;
    public int status;

    public fcPacket_PlayerStatusAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.PLAYER_STATUS_ACK;
    }
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);


        Deserialize(stream);
        battle_uid = Deserialize(stream, battle_uid);
        status = Deserialize(stream, status);


        return stream.p_readable_size;
    }
}

public class fcPacket_PlayerListAck : fcPacketBase
{
    public int						info_count;
    /// <summary>
    /// Room for eight players.
    /// </summary>
    public PlayerBattleInfo[]		info_list = new PlayerBattleInfo[8];

    public fcPacket_PlayerListAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.PLAYER_LIST_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        info_count = Deserialize(stream, info_count);
        
        // Clamps into 0..8: a count of 10 reads eight records, and -1 reads none. The upper bound
        // keeps the loop inside info_list.
        info_count = Math.Max(0, Math.Min(info_count, info_list.Length));
        for(int i = 0; i < info_count; ++i)
        {
            info_list[i] = new PlayerBattleInfo();
            // Each PlayerBattleInfo reads its 15 fields from the shared stream, so records are
            // consumed back to back.
            info_list[i].Deserialize(stream);
        }

        return stream.p_readable_size;
    }
}

public class fcPacket_AddCardAck : fcPacketBase
{
    public int						battle_uid;
    public int						add_card_type;
    public int						deck_card_count;
    public bool						is_bank;
    public int						info_count;
    public CardInfo[]				info_list = new CardInfo[7];
    
    public fcPacket_AddCardAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.ADD_CARD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        battle_uid			= Deserialize(stream, battle_uid);
        add_card_type		= Deserialize(stream, add_card_type);
        deck_card_count		= Deserialize(stream, deck_card_count);
        // The four header fields come before the count; reordering them would misread the count
        // and with it the loop length.
        is_bank				= Deserialize(stream, is_bank);
        info_count			= Deserialize(stream, info_count);
        // Clamps into 0..7 so the loop stays inside info_list; a count of 9 reads seven cards.
        info_count			= Math.Max(0, Math.Min(info_count, info_list.Length));

        for (int i = 0; i < info_count; ++i)
        {
            info_list[i] = new CardInfo();
            info_list[i].Deserialize(stream);
        }

        return stream.p_readable_size;
    }
}

public class fcPacket_RemoveCardAck : fcPacketBase
{
    public int		battle_uid;
    public int		remove_card_type;
    public bool		is_bank;
    public int		info_count;
    public int[]	info_list = new int[7];

    
    public fcPacket_RemoveCardAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.REMOVE_CARD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        battle_uid = Deserialize(stream, battle_uid);
        remove_card_type = Deserialize(stream, remove_card_type);
        is_bank = Deserialize(stream, is_bank);
        info_count = Deserialize(stream, info_count);
        // The received count is passed, unclamped, as the third argument of the int-array read.
        info_list = Deserialize(stream, info_list, info_count);

        return stream.p_readable_size;
    }
}

public class fcPacket_RemoveCardAllAck : fcPacketBase
{
    public int		battle_uid;
    public int		remove_card_type;
    public bool		is_bank;
    
    public fcPacket_RemoveCardAllAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.REMOVE_CARD_ALL_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        // Same three header fields as RemoveCardAck, with no count or list after them.
        battle_uid = Deserialize(stream, battle_uid);
        remove_card_type = Deserialize(stream, remove_card_type);
        is_bank = Deserialize(stream, is_bank);

        return stream.p_readable_size;
    }
}

public class fcPacket_AttackAck : fcPacketBase
{
    public int		battle_uid;
    public int		target_uid;
    public int		hand_rank_type;
    public int		damage;
    public int		info_count;
    public int[]	info_list = new int[7];
    public int[]	buff_list = new int[7];
    
    public fcPacket_AttackAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.ATTACK_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        battle_uid = Deserialize(stream, battle_uid);
        target_uid = Deserialize(stream, target_uid);
        hand_rank_type = Deserialize(stream, hand_rank_type);
        damage = Deserialize(stream, damage);
        // info_count is read here but is not passed to the two array reads that follow, unlike
        // RemoveCardAck and TurnSkillListAck.
        info_count = Deserialize(stream, info_count);
        info_list = Deserialize(stream, info_list);
        // buff_list comes straight after info_list; both use the two-argument array overload.
        buff_list = Deserialize(stream, buff_list);


        return stream.p_readable_size;
    }
}

public class fcPacket_TurnChangeAck : fcPacketBase
{
    public int turn_count;
    public int turn_battle_uid;

    public fcPacket_TurnChangeAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.TURN_CHANGE_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        turn_count = Deserialize(stream, turn_count);
        turn_battle_uid = Deserialize(stream, turn_battle_uid);
        return stream.p_readable_size;
    }
}

public class fcPacket_EndTurnReq : fcPacketBase
{
    public int turn_type;
    public int param1;
    public int param2;

    public fcPacket_EndTurnReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.END_TURN_REQ;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        // Three ints in fixed order: turn_type, param1, param2.
        Serialize(stream, turn_type);
        Serialize(stream, param1);
        Serialize(stream, param2);    
    }
}

public class fcPacket_ChangeStatAck : fcPacketBase
{
    public int battle_uid;
    public int stat_type;
    public int value;
    public int max_value;


    public fcPacket_ChangeStatAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.CHANGE_STAT_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        battle_uid = Deserialize(stream, battle_uid);
        stat_type = Deserialize(stream, stat_type);
        value = Deserialize(stream, value);
        max_value = Deserialize(stream, max_value);

        return stream.p_readable_size;
    }
}

public class fcPacket_TurnSkillListAck : fcPacketBase
{
    public int   info_count;
    /// <summary>
    /// Five slots, fewer than the seven used for card lists.
    /// </summary>
    public int[] info_list = new int[5];

    public fcPacket_TurnSkillListAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.TURN_SKILL_LIST_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        info_count = Deserialize(stream, info_count);
        // Same count-then-array shape as RemoveCardAck, with the count passed on unclamped.
        info_list = Deserialize(stream, info_list, info_count);

        return stream.p_readable_size;
    }
}

public class fcPacket_SelectSkillReq : fcPacketBase
{
    public int key;
    public int info_count;
    public int[] info_list = new int[7];

    public fcPacket_SelectSkillReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.SELECT_SKILL_REQ;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        Serialize(stream, key);
        Serialize(stream, info_count);
        // info_count is written first and then passed to the array writer, the same
        // count-then-array shape as the three-argument reads above.
        Serialize(stream, info_list, info_count);
    }
}

public class fcPacket_BattleStateConfirmReq : fcPacketBase
{
    public int state;

    public fcPacket_BattleStateConfirmReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_STATE_CONFIRM_REQ;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        Serialize(stream, state);
    }
}

public class fcPacket_BattleResultAck : fcPacketBase
{
    public Int64 start_gold;
    public Int64 end_gold;
    public bool first;

    public fcPacket_BattleResultAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_RESULT_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        // start_gold and end_gold are signed Int64 values, read before the bool first.
        start_gold = Deserialize(stream, start_gold);
        end_gold = Deserialize(stream, end_gold);
        first = Deserialize(stream, first);

        return stream.p_readable_size;
    }
}

public class fcPacket_JackpotRewardAck : fcPacketBase
{
    public int  battle_uid;
    public Int64    reward_gold;
    public int  handrank_key;

    public fcPacket_JackpotRewardAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.JACKPOT_REWARD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        battle_uid      = Deserialize(stream, battle_uid);
        // reward_gold, an Int64, sits between two ints.
        reward_gold     = Deserialize(stream, reward_gold);
        handrank_key    = Deserialize(stream, handrank_key);

        return stream.p_readable_size;
    }
}

public class fcPacket_BattleGoldAck : fcPacketBase
{
    public int battle_uid;
    public Int64 betting_gold;
    public Int64 battle_gold;
    public Int64 last_battle_gold;
    public int battle_gold_type;

    public fcPacket_BattleGoldAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_GOLD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        battle_uid = Deserialize(stream, battle_uid);
        betting_gold = Deserialize(stream, betting_gold);
        battle_gold = Deserialize(stream, battle_gold);
        last_battle_gold = Deserialize(stream, last_battle_gold);
        // Five fields in order; battle_gold_type, an int, comes after three Int64 amounts.
        battle_gold_type = Deserialize(stream, battle_gold_type);

        return stream.p_readable_size;
    }
}

public class fcPacket_CurrentBettingGoldAck : fcPacketBase
{
    public Int64 betting_gold;
    public int betting_level;

    public fcPacket_CurrentBettingGoldAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.CURRENT_BETTING_GOLD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        betting_gold = Deserialize(stream, betting_gold);
        betting_level = Deserialize(stream, betting_level);

        return stream.p_readable_size;
    }
}

public class fcPacket_BattleLogListAck : fcPacketBase
{
    public int					info_count;
    public BattleLogInfo[]		info_list = new BattleLogInfo[8];

    public fcPacket_BattleLogListAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.BATTLE_LOG_LIST_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        info_count = Deserialize(stream, info_count);
        
        // Clamps into 0..8 as in the player list; a count of 12 reads eight log entries.
        info_count = Math.Max(0, Math.Min(info_count, info_list.Length));
        for(int i = 0; i < info_count; ++i)
        {
            info_list[i] = new BattleLogInfo();
            // Each BattleLogInfo reads seven values, including its seven-int card_list, from the
            // shared stream.
            info_list[i].Deserialize(stream);
        }

        return stream.p_readable_size;
    }
}

public class fcPacket_GameGoldAck : fcPacketBase
{	
    public UInt64 player_no;
    public Int64 gold;

    public fcPacket_GameGoldAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.GAME_GOLD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream = new fcByteStream(data);

        Deserialize(stream);
        // player_no is UInt64 here, unlike the Int64 player numbers in the community battle
        // packets.
        player_no = Deserialize(stream, player_no);
        gold = Deserialize(stream, gold);

        return stream.p_readable_size;
    }
}

public class fcPacket_TutorialCompleteReq : fcPacketBase
{
    public fcPacket_TutorialCompleteReq()
    {
        // No fields and no writer override; the type code is all this class adds.
        type = (ushort)fcE_PACKET_TYPE_BATTLE.TUTORIAL_COMPLETE_REQ;
    }
}

public class fcPacket_TutorialCompleteAck : fcPacketBase
{
    public bool tutorial_complete;

    public fcPacket_TutorialCompleteAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.TUTORIAL_COMPLETE_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        tutorial_complete = Deserialize(stream, tutorial_complete);
        return stream.p_readable_size;
    }
}

public class fcPacket_SendEmoticonReq : fcPacketBase
{
    public int _key;

    /// <summary>
    /// Unlike every other message class in these files, construction requires the key, so there is
    /// no parameterless form.
    /// </summary>
    public fcPacket_SendEmoticonReq(int key)
    {
        type	= (ushort)fcE_PACKET_TYPE_BATTLE.SEND_EMTICON_REQ;
        _key	= key;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        Serialize(stream, _key);
    }
}

public class fcPacket_SendEmoticonAck : fcPacketBase
{
    public UInt64 _player_no;
    public int _key;

    public fcPacket_SendEmoticonAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.SEND_EMTICON_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        // _player_no as a UInt64, then _key as an int.
        _player_no = Deserialize(stream, _player_no);
        _key = Deserialize(stream, _key);

        return stream.p_readable_size;
    }
}

public class fcPacket_GiveUpAck : fcPacketBase
{
    public int _battle_uid;

    public fcPacket_GiveUpAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.GIVE_UP_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        _battle_uid = Deserialize(stream, _battle_uid);

        return stream.p_readable_size;
    }
}

public class fcPacket_SetFirstPlayerAck : fcPacketBase
{
    public int _battle_uid;

    public fcPacket_SetFirstPlayerAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.SET_FIRST_PLAYER_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        _battle_uid = Deserialize(stream, _battle_uid);

        return stream.p_readable_size;
    }
}

public class fcPacket_ActiveObserveReq : fcPacketBase
{
    public bool _is_active;

    public fcPacket_ActiveObserveReq()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.ACTIVE_OBSERVE_REQ;
    }

    protected override void _PacketToByte(fcByteStream stream)
    {
        // The bool is the whole payload; ActiveObserveAck below reads a single bool in the same
        // way.
        Serialize(stream, _is_active);
    }
}

public class fcPacket_ActiveObserveAck : fcPacketBase
{
    public bool _is_active;

    public fcPacket_ActiveObserveAck()
    {
        type = (ushort)fcE_PACKET_TYPE_BATTLE.ACTIVE_OBSERVE_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        _is_active = Deserialize(stream, _is_active);
        return stream.p_readable_size;
    }
}
