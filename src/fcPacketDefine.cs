/*
 * Parses community-server notifications: jackpot totals, notices, heralds, battle invitations and
 * their answers, billing results and battle-entry time windows. Each parsing class follows one
 * pattern. Its constructor sets a code from fcE_PACKET_TYPE_COMMUNITY, and its _ByteToPacket wraps
 * the bytes in a fcByteStream, makes the one-argument Deserialize call, reads fields in a fixed
 * order and returns p_readable_size. Three acknowledgements carry no fields and define no parser
 * of their own, so only their type codes tell them apart.
 */
using System;
//-----------------------------------------------------------------
//PACKET
//----------------------------------------------------------------- 

public class fcPacket_JackpotGoldAck : fcPacketBase
{
    public UInt64 gold;

    public fcPacket_JackpotGoldAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.JACKPOT_GOLD_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        // gold is a UInt64 here, while the inventory and battle gold packets use signed Int64
        // fields.
        gold = Deserialize(stream, gold);

        return stream.p_readable_size;
    }
}
public class fcPacket_StartCommunityAck : fcPacketBase
{
    public int result;
    /// <summary>
    /// 128 chars written as a literal, the same value as MAX_HOST_NAME_LENGTH, which sizes the
    /// matching acknowledgement's ip.
    /// </summary>
    public char[] server_ip = new char[128];
    public int server_port;

    public fcPacket_StartCommunityAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.START_COMMUNITY_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        // result, then server_ip, then server_port; the char array sits between the two ints on
        // the wire.
        result = Deserialize(stream, result);
        server_ip = Deserialize(stream, server_ip);
        server_port = Deserialize(stream, server_port);



        return stream.p_readable_size;
    }
}

public class fcPacket_NoticeAck : fcPacketBase
{
    /// <summary>
    /// 129 = MAX_NOTICE_MESSAGE_SIZE (128) + 1, written as a literal rather than through the
    /// constant.
    /// </summary>
    public char[] notice_message = new char[129];

    public fcPacket_NoticeAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.NOTICE_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        notice_message = Deserialize(stream, notice_message);

        return stream.p_readable_size;
    }
}

public class fcPacket_HeraldAck : fcPacketBase
{
    public int nickcode;
    public Int64 jackpot_reward;
    public Int64 jackpot_gold;
    /// <summary>
    /// 13 chars, one more than MAX_NICKNAME_SIZE (12).
    /// </summary>
    public char[] nickname = new char[13];

    public fcPacket_HeraldAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.HERALD_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        // nickname is read first although it is declared last; placing it after nickcode would
        // shift every later read.
        nickname = Deserialize(stream, nickname);
        nickcode = Deserialize(stream, nickcode);
        jackpot_reward = Deserialize(stream, jackpot_reward);
        jackpot_gold = Deserialize(stream, jackpot_gold);
        return stream.p_readable_size;
    }
}

public class fcPacket_BattleRequestAck : fcPacketBase
{
    /// <summary>
    /// Signed Int64 here, while most other packets keep player numbers as UInt64; the field's type
    /// selects the Int64 overload.
    /// </summary>
    public Int64 player_no;
    public char[] nickname = new char[13];
    public int nickcode;
    public fcPacket_BattleRequestAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.BATTLE_REQUEST_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        // player_no comes before nickname here, the reverse of HeraldAck, which starts with
        // nickname.
        player_no = Deserialize(stream, player_no);
        nickname = Deserialize(stream, nickname);
        nickcode = Deserialize(stream, nickcode);
        return stream.p_readable_size;
    }
}

public class fcPacket_BattleAcceptAck : fcPacketBase
{
    public Int64 player_no;

    public fcPacket_BattleAcceptAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.BATTLE_ACCEPT_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);
        Deserialize(stream);
        player_no = Deserialize(stream, player_no);
        return stream.p_readable_size;
    }
}

public class fcPacket_BattleCancelAck : fcPacketBase
{
    public Int64 player_no;
    public int reason;

    public fcPacket_BattleCancelAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.BATTLE_CANCEL_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);
        Deserialize(stream);
        player_no = Deserialize(stream, player_no);
        // reason follows player_no as an int.
        reason = Deserialize(stream, reason);
        return stream.p_readable_size;
    }
}

public class fcPacket_BillingResultAck : fcPacketBase
{
    public int result;
    public int refresh_item;

    public fcPacket_BillingResultAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.BILLING_RESULT_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);
        Deserialize(stream);
        result = Deserialize(stream, result);
        refresh_item = Deserialize(stream, refresh_item);

        return stream.p_readable_size;
    }
}

/// <summary>
/// This and the next two acknowledgements have no fields and no parser override; only their type
/// codes tell them apart.
/// </summary>
public class fcPacket_MailReceiveAck : fcPacketBase
{
    public fcPacket_MailReceiveAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.MAIL_RECEIVE_ACK);
    }
}

public class fcPacket_FriendRequestAck : fcPacketBase
{
    public fcPacket_FriendRequestAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.FRIEND_REQUEST_ACK);
    }
}

public class fcPacket_ItemRefreshAck : fcPacketBase
{
    public fcPacket_ItemRefreshAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.ITEM_REFRESH_ACK);
    }
}

public class fcPacket_BattleEnterChangeAck : fcPacketBase
{
    public int _status;
    public Int64 _current_time;
    public Int64 _start_time;
    public Int64 _end_time;

    public fcPacket_BattleEnterChangeAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.BATTLE_ENTER_CHANGE_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream          = new fcByteStream(data);

        Deserialize(stream);
        // _status comes first, then the three Int64 times in the order current, start, end.
        _status = Deserialize(stream, _status);
        _current_time = Deserialize(stream, _current_time);
        _start_time = Deserialize(stream, _start_time);
        _end_time = Deserialize(stream, _end_time);
        return stream.p_readable_size;
    }
}
