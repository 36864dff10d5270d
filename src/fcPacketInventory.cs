/*
 * Parses inventory updates: a gold total, a player's experience, and bounded lists of quests and
 * items. Scalar packets read their fields right after the one-argument Deserialize call. List
 * packets read a count and clamp it to their fixed array size. They then build one fcNetQuestInfo
 * or fcNetItemInfo per slot, and each record reads its own fields from the shared stream.
 * fcNetItemInfo can also be built from explicit values or from an fcItem and can write itself out,
 * so it serves sending code as well.
 */
using System;

#region GOLD
// 골드 정보 전달
public class fcPacket_GoldAck : fcPacketBase
{
	/// <summary>
	/// Signed 64-bit, so the Int64 overload reads it.
	/// </summary>
	public System.Int64 gold;
    
    public fcPacket_GoldAck()
    {
        type = (ushort)fcE_PACKET_TYPE_INVENTORY.GOLD_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        gold = Deserialize(stream, gold);
        return stream.p_readable_size;
    }
}
#endregion GOLD

#region EXP
// 경험치 정보 전달
public class fcPacket_ExpAck : fcPacketBase
{
	public UInt64 player_no;
	public Int64 exp;

    public fcPacket_ExpAck()
    {
        type = (ushort)fcE_PACKET_TYPE_INVENTORY.EXP_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        player_no = Deserialize(stream, player_no);
		exp = Deserialize(stream, exp);

        return stream.p_readable_size;
    }
}
#endregion EXP

#region QUEST
// 퀘스트 정보 
public class fcNetQuestInfo : fcSerializedObject
{
    public int quest_key;
    public Int64 count;
    public int reward_level;

    public void Serialize(fcByteStream stream)
    {
        Serialize(stream, quest_key);
        Serialize(stream, count);
        Serialize(stream, reward_level);
    }

    public void Deserialize(fcByteStream stream)
    {
        quest_key = Deserialize(stream, quest_key);
        count = Deserialize(stream, count);
        reward_level = Deserialize(stream, reward_level);
    }
}
public class fcPacket_QuestListAck : fcPacketBase
{
    public int info_count;
    /// <summary>
    /// MAX_QUEST_SIZE is 5, so at most five quests are kept per message.
    /// </summary>
    public fcNetQuestInfo[] info_list = new fcNetQuestInfo[fcE_PACKET_CONST.MAX_QUEST_SIZE];

    public fcPacket_QuestListAck()
    {
        type = (ushort)fcE_PACKET_TYPE_INVENTORY.QUEST_LIST_ACK;
    }

    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        info_count = Deserialize(stream, info_count);


        // Clamps the received count into 0..5: 9 becomes 5, -3 becomes 0 and 2 stays 2. Without
        // the upper bound, the loop would index past info_list and throw IndexOutOfRangeException.
        info_count = Math.Max(0, Math.Min(info_count, info_list.Length));
        for (int i = 0; i < info_count; ++i)
        {
            // Each slot gets a new object; slots at or past info_count keep what they held, which
            // is null on a fresh packet.
            info_list[i] = new fcNetQuestInfo();
            // Each record reads its own three fields from the shared stream, so the next record
            // starts where this one ends.
            info_list[i].Deserialize(stream);
        }
        return stream.p_readable_size;
    }
}
#endregion QUEST

#region ITEM
public class fcNetItemInfo : fcSerializedObject
{
    public UInt64 no;
    public int key;
    public Int64 count;
    public Int64 expire_time;
    
    public fcNetItemInfo() { }

    public fcNetItemInfo(ulong param_no, int param_key, Int64 param_count, Int64 expire_time)
    {
        no = param_no;
        key = param_key;
        count = param_count;
        // this. is needed because the parameter shares the field's name; without it, the parameter
        // would be assigned to itself and the field would stay zero.
        this.expire_time = expire_time;
    }

    /// <summary>
    /// Copies the four values off an fcItem through its p_ properties, in the same order Serialize
    /// writes them.
    /// </summary>
    public fcNetItemInfo(fcItem item)
    {
        no = item.p_no;
        key = item.p_key;
        count = item.p_count;
        expire_time = item.p_expire_time;
    }
    public void Serialize(fcByteStream stream)
    {
        Serialize(stream, no);
        Serialize(stream, key);
        Serialize(stream, count);
        Serialize(stream, expire_time);
    }

    public void Deserialize(fcByteStream stream)
    {
        no = Deserialize(stream, no);
        key = Deserialize(stream, key);
        count = Deserialize(stream, count);
        expire_time = Deserialize(stream, expire_time);
    }
}

public class fcPacket_ItemListAck : fcPacketBase
{
    public int info_count;
    public fcNetItemInfo[] info_list = new fcNetItemInfo[fcE_PACKET_CONST.MAX_ITEM_SIZE];

    public fcPacket_ItemListAck()
    {
        type = (ushort)fcE_PACKET_TYPE_INVENTORY.ITEM_LIST_ACK;
    }
    protected override int _ByteToPacket(byte[] data)
    {
        fcByteStream   stream;
        stream = new fcByteStream(data);

        Deserialize(stream);
        info_count = Deserialize(stream, info_count);


        // Same clamp as the quest list, bounded by MAX_ITEM_SIZE (5): a count of 6 reads five
        // items.
        info_count = Math.Max(0, Math.Min(info_count, info_list.Length));
        for (int i = 0; i < info_count; ++i)
        {
            info_list[i] = new fcNetItemInfo();
            info_list[i].Deserialize(stream);
        }
        return stream.p_readable_size;
    }
}
#endregion ITEM
