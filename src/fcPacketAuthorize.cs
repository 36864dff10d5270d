/*
 * Defines the authorization, keep-alive, admin, matching and community-entry messages as
 * fcPacketBase subclasses, each of whose constructors sets a type code from one of the
 * fcE_PACKET_TYPE_ groups. Parsing classes override _ByteToPacket. That method wraps the raw bytes
 * in a new fcByteStream, makes the one-argument Deserialize call first, reads each field in turn
 * and returns the stream's p_readable_size. Sending classes override _PacketToByte and write their
 * fields into the stream they are handed, and several classes override neither. Fields come from
 * one stream in sequence, so the order of calls in each method is the wire layout and must match
 * the peer's.
 */
using System;


//-----------------------------------------------------------------
// 잘못된 패킷
//----------------------------------------------------------------- 
#region NAK
public class fcPacket_NakAck : fcPacketBase
{
	// variables...
	public int nak_type;
	public int process_type;
	public int param;

	public fcPacket_NakAck()
	{
		type = (ushort)fcE_PACKET_TYPE_GLOBAL.NAK_ACK;
	}

	/// <summary>
	/// Reads nak_type, process_type and param as three consecutive ints; moving any of these lines
	/// changes which received value lands in which field.
	/// </summary>
	protected override int _ByteToPacket(byte[] data)
	{
		fcByteStream   stream;
		stream          = new fcByteStream(data);

		Deserialize(stream);
		// The field's current value is passed only so its static type picks the matching overload;
		// the returned value is what gets stored.
		nak_type = Deserialize(stream, nak_type);
		process_type = Deserialize(stream, process_type);
		param = Deserialize(stream, param);
		// p_readable_size is read after the last field, so it reflects the stream once this
		// packet's fields have been consumed.
		return stream.p_readable_size;
	}
}
#endregion NAK

//-----------------------------------------------------------------
// 인증
//----------------------------------------------------------------- 
#region AUTHORIZE
// 인증 요청 
public class fcPacket_AuthorizeReq : fcPacketBase
{
	// variables...
	public int tmp1;
	public int tmp2;

	public fcPacket_AuthorizeReq()
	{
		type = (ushort)fcE_PACKET_TYPE_GLOBAL.AUTHORIZE_REQ;
	}

	/// <summary>
	/// Despite the Req name, this class only parses: it overrides _ByteToPacket and has no
	/// _PacketToByte, reading tmp1 then tmp2.
	/// </summary>
	protected override int _ByteToPacket(byte[] data)
	{
		fcByteStream   stream;
		stream          = new fcByteStream(data);

		Deserialize(stream);
		tmp1 = Deserialize(stream, tmp1);
		tmp2 = Deserialize(stream, tmp2);
		return stream.p_readable_size;
	}
}
#endregion AUTHORIZE

//-----------------------------------------------------------------
// KA 
//----------------------------------------------------------------- 
#region KEEP_ALIVE 
public class fcPacket_KeepAliveReq : fcPacketBase
{
    // constructor...
    public fcPacket_KeepAliveReq()
    {
        // Adds no fields and overrides neither conversion method, so the type code set here is all
        // this class contributes.
        type = (ushort)fcE_PACKET_TYPE_GLOBAL.KEEP_ALIVE_REQ;
    }
}

public class fcPacket_KeepAliveAck : fcPacketBase
{
    // constructor...
    public fcPacket_KeepAliveAck()
    {
        type = (ushort)fcE_PACKET_TYPE_GLOBAL.KEEP_ALIVE_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream stream;
        stream = new fcByteStream(data);

        // Nothing follows the one-argument call because this acknowledgement has no payload
        // fields.
        Deserialize(stream);

        return stream.p_readable_size;
    }
}
#endregion KEEP_ALIVE

//-----------------------------------------------------------------
// 관리자 모드
//----------------------------------------------------------------- 
#region ADMIN_COMMAND
public class fcPacket_AdminCommandReq : fcPacketBase
{
    public int admin_type;
    public int param1;
    public int param2;

    public fcPacket_AdminCommandReq()
    {
        type = (ushort)(fcE_PACKET_TYPE_GLOBAL.ADMIN_COMMAND_REQ);
    }

    /// <summary>
    /// Writes admin_type, param1 and param2 in that order; the class defines no parser of its own.
    /// </summary>
    protected override void _PacketToByte(fcByteStream stream)
    {
        Serialize(stream, admin_type);
        Serialize(stream, param1);
        Serialize(stream, param2);
    }
}

#endregion

//-----------------------------------------------------------------
// 매칭 관련
//----------------------------------------------------------------- 
#region MATCHING
public class fcPacket_StartMatchingReq : fcPacketBase
{

    public UInt64	account_no;				//	계정 번호
    public int		client_version;			//3	클라이언트 버전
    public int		data_version;			//4	데이터 테이블 버전
    public int		mission_key;			//5	선택한 미션 아이템
    public UInt64   matching_player_no;		//6 매칭 대상자
    public bool     is_observer;            //7 관전 여부
    /// <summary>
    /// 1024 + 1 = 1025 chars, one more than MAX_ACCESS_TOKEN_LENGTH.
    /// </summary>
    public char[]	access_token = new char[fcE_PACKET_CONST.MAX_ACCESS_TOKEN_LENGTH + 1];//2	액세스 토큰

    public fcPacket_StartMatchingReq()
    {
        type = (ushort)fcE_PACKET_TYPE_MATCHING.START_MATCHING_REQ;
    }
    protected override void _PacketToByte(fcByteStream stream)
    {
        // The token is written first although it is declared last; the call order below, not the
        // declaration order, defines the layout the receiver must follow.
        Serialize(stream, access_token);
        Serialize(stream, account_no);
        Serialize(stream, client_version);
        Serialize(stream, data_version);
        Serialize(stream, mission_key);
        Serialize(stream, matching_player_no);
        Serialize(stream, is_observer);
    }
}

public class fcPacket_StartMatchingAck : fcPacketBase
{
    /// <summary>
    /// Members take 0, 1 and 2 by declaration order; result is kept as an int, so compare it
    /// through a cast such as (int)result_type.empty_battle_server.
    /// </summary>
    public enum result_type
    {
        success,
        fail,
        empty_battle_server,
    }

    public int result;
    /// <summary>
    /// Preallocated at MAX_HOST_NAME_LENGTH (128) chars; the read below assigns its returned array
    /// to this field.
    /// </summary>
    public char[] ip = new char[fcE_PACKET_CONST.MAX_HOST_NAME_LENGTH];
    public int port;
    public int mission_key;
    public UInt64 taget_player_no;

    public fcPacket_StartMatchingAck()
    {
        type = (ushort)(fcE_PACKET_TYPE_MATCHING.START_MATCHING_ACK);
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        result = Deserialize(stream, result);
        ip = Deserialize(stream, ip);
        port = Deserialize(stream, port);
        mission_key = Deserialize(stream, mission_key);
        // taget_player_no is read last, as a UInt64, after port and mission_key.
        taget_player_no = Deserialize(stream, taget_player_no);

        return stream.p_readable_size;
    }
}

public class fcPacket_MatchingTimeAck : fcPacketBase
{
    // member variables
    public int time;			// 매칭 대기 시간

    // constructor...
    public fcPacket_MatchingTimeAck()
    {
        type = (ushort)fcE_PACKET_TYPE_MATCHING.MATCHING_TIME_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        time			= Deserialize(stream, time);

        return stream.p_readable_size;
    }
}

public class fcPacket_CancelMatchingReq : fcPacketBase
{
    // constructor...
    public fcPacket_CancelMatchingReq()
    {
        type = (ushort)fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_REQ;
    }
}

/// <summary>
/// No fields and no parser override, so receiving it conveys nothing beyond its type code.
/// </summary>
public class fcPacket_CancelMatchingAck : fcPacketBase
{
    public fcPacket_CancelMatchingAck()
    {
        type = (ushort)fcE_PACKET_TYPE_MATCHING.CANCEL_MATCHING_ACK;
    }
}
#endregion MATCHING

//-----------------------------------------------------------------
// COMMUNITY
//----------------------------------------------------------------- 
#region COMMUNITY
public class fcPacket_StartCommunityReq : fcPacketBase
{

    public UInt64	account_no;
    public UInt16	language;

    /// <summary>
    /// Same 1025-char size as the matching request's token.
    /// </summary>
    public char[]	access_token = new char[fcE_PACKET_CONST.MAX_ACCESS_TOKEN_LENGTH + 1];


    public fcPacket_StartCommunityReq()
    {
        type = (ushort)(fcE_PACKET_TYPE_COMMUNITY.START_COMMUNITY_REQ);
    }
    protected override void _PacketToByte(fcByteStream stream)
    {
        // The token comes first here as well; language is a UInt16, so a different Serialize
        // overload handles it than the one used for int fields.
        Serialize(stream, access_token);
        Serialize(stream, account_no);
        Serialize(stream, language);

    }
}

#endregion COMMUNITY
