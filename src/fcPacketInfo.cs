/*
 * Defines three record types that travel inside list packets: one player's battle state, one card,
 * and one battle log entry. Each derives from fcSerializedObject and pairs a Serialize method with
 * a Deserialize method that visit the same fields in the same order, so a record written by one
 * reads back field for field through the other. The list acknowledgements in fcPacketProcess.cs
 * create a fresh instance per entry and call its Deserialize on the shared stream. Each record's
 * read order therefore also fixes where the next record begins.
 */
using System;

//전투방 정보
public class PlayerBattleInfo : fcSerializedObject
{
    public UInt64	player_no;
    public int		battle_uid;
    public int		status;
    /// <summary>
    /// 13 chars, the same size as the nickname buffers in the community packets.
    /// </summary>
    public char[]	name = new char[13];
    public int		hp;
    public int		max_hp;
    public Int64	game_gold;
    public Int64	gold;
    public Int64	exp;
    public int		icon_key;
    public int		card_image_key;
    public int		nation_key;
    public bool		first_player;
    public int		full_card_turn_count;
    public UInt64	target_player_no;
    
    /// <summary>
    /// Writes all 15 fields in declaration order; Deserialize below reads them back in the same
    /// order.
    /// </summary>
    public void Serialize(fcByteStream stream)	
    {
        Serialize(stream, player_no);
        Serialize(stream, battle_uid);
        Serialize(stream, status);
        Serialize(stream, name);
        Serialize(stream, hp);
        Serialize(stream, max_hp);
        Serialize(stream, game_gold);
        Serialize(stream, gold);
        Serialize(stream, exp);
        Serialize(stream, icon_key);
        Serialize(stream, card_image_key);
        Serialize(stream, nation_key);
        Serialize(stream, first_player);
        Serialize(stream, full_card_turn_count);
        Serialize(stream, target_player_no);
    }
 
    /// <summary>
    /// Must stay line for line with Serialize: adding or moving a field in only one of them shifts
    /// every field after it, and inside a list every later record too.
    /// </summary>
    public void Deserialize(fcByteStream stream)
    {

        player_no		= Deserialize(stream, player_no);
        battle_uid		= Deserialize(stream, battle_uid);
        status			= Deserialize(stream, status);
        name			= Deserialize(stream, name);
        hp				= Deserialize(stream, hp);
        max_hp			= Deserialize(stream, max_hp);
        game_gold		= Deserialize(stream, game_gold);
        gold			= Deserialize(stream, gold);
        exp				= Deserialize(stream, exp);
        icon_key		= Deserialize(stream, icon_key);
        card_image_key	= Deserialize(stream, card_image_key);
        nation_key		= Deserialize(stream, nation_key);
        first_player	= Deserialize(stream, first_player);
        full_card_turn_count = Deserialize(stream, full_card_turn_count);
        target_player_no = Deserialize(stream, target_player_no);
    }
}

/// <summary>
/// Holds one card slot in four fields; AddCardAck reads up to seven of these per message.
/// </summary>
public class CardInfo : fcSerializedObject
{
    public int	card_uid;
    public int	card_key;
    public bool	is_show;
    public int	attack_buff;

    public void Serialize(fcByteStream stream)
    {
        Serialize(stream, card_uid);
        Serialize(stream, card_key);
        Serialize(stream, is_show);
        Serialize(stream, attack_buff);
    }

    public void Deserialize(fcByteStream stream)
    {
        card_uid	= Deserialize(stream, card_uid);
        card_key	= Deserialize(stream, card_key);
        is_show		= Deserialize(stream, is_show);
        attack_buff	= Deserialize(stream, attack_buff);
    }
}

//게임전체 로그
public class BattleLogInfo : fcSerializedObject
{
    public int		battle_uid;
    public int		turn_count;
    public int		type;
    /// <summary>
    /// Fixed at seven entries, the same capacity as the card arrays in the battle packets.
    /// </summary>
    public int[]	card_list = new int[7];
    public int		count;
    public int		param1;
    public int		param2;
    
    public void Serialize(fcByteStream stream)
    {
        Serialize(stream, battle_uid);
        Serialize(stream, turn_count);
        Serialize(stream, type);
        // The whole array goes through the two-argument array overload; no separate count is
        // written for it.
        Serialize(stream, card_list);
        Serialize(stream, count);
        Serialize(stream, param1);
        Serialize(stream, param2);
    }

    public void Deserialize(fcByteStream stream)
    {
        battle_uid	= Deserialize(stream, battle_uid);
        turn_count	= Deserialize(stream, turn_count);
        type		= Deserialize(stream, type);
        card_list	= Deserialize(stream, card_list);
        count		= Deserialize(stream, count);
        param1		= Deserialize(stream, param1);
        param2		= Deserialize(stream, param2);
    }
}
