/*
 * Carries battle log entries and, in Update, feeds each one into fcBattleLogManager. SetData
 * appends every entry decoded from the packet. Each constructor with arguments builds one local
 * entry: either a generic entry with two parameters or an attack entry with card keys and damage.
 * Update runs only in BattleScene; it turns attack entries back into card data and sends all other
 * types to AddNormalLog.
 */
using System.Collections.Generic;

public class fcGM_Packet_BattleLogListAck : fcGameMessage
{
    /// <summary>
    /// Created here so both constructors and SetData can append to it; SetData adds to any entries
    /// already present rather than replacing them.
    /// </summary>
    List<BattleLogInfo> _log_list = new List<BattleLogInfo>();

    public fcGM_Packet_BattleLogListAck()
    {
    }

    public fcGM_Packet_BattleLogListAck(int battle_uid, int turn_count, fcE_BATTLE_LOG_TYPE log_type, int param1, int param2)
    {
        BattleLogInfo info = new BattleLogInfo();
        info.battle_uid = battle_uid;
        info.turn_count = turn_count;
        info.type = (int)log_type;
        info.param1 = param1;
        info.param2 = param2;

        // A generic entry holds no cards, so count 0 means Update reads none of its card keys.
        info.count = 0;

        _log_list.Add(info);
    }

    public fcGM_Packet_BattleLogListAck(int battle_uid, int turn_count, List<fcDataInfoCard> card_list, int damage)
    {
        BattleLogInfo info = new BattleLogInfo();
        info.battle_uid = battle_uid;
        info.turn_count = turn_count;
        info.type = (int)fcE_BATTLE_LOG_TYPE.Attack;
        // For attack entries, param1 carries the damage and count the number of card keys stored.
        info.param1 = damage;
        info.count = card_list.Count;

        for (int i = 0; i < card_list.Count; i++)
        {
            info.card_list[i] = card_list[i].p_key;
        }

        _log_list.Add(info);
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    /// <summary>
    /// Each p_first_ property reads entry 0. Each constructor with arguments adds exactly one
    /// entry, so these expose that entry's fields.
    /// </summary>
    public int p_first_battle_uid
    {
        get { return _log_list[0].battle_uid; }
    }

    public int p_first_turn_count
    {
        get { return _log_list[0].turn_count; }
    }

    public int p_first_type
    {
        get { return _log_list[0].type; }
    }

    public int[] p_first_card_list
    {
        get { return _log_list[0].card_list; }
    }

    public int p_first_count
    {
        get { return _log_list[0].count; }
    }

    public int p_first_param1
    {
        get { return _log_list[0].param1; }
    }

    public int p_first_param2
    {
        get { return _log_list[0].param2; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_BattleLogListAck pack = new fcPacket_BattleLogListAck();
        pack.ByteToPacket(pData);

        for (int i = 0; i < pack.info_count; i++)
        {
            _log_list.Add(pack.info_list[i]);
        }
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        foreach (BattleLogInfo info in _log_list)
        {
            fcE_BATTLE_LOG_TYPE type = (fcE_BATTLE_LOG_TYPE)info.type;

            switch (type)
            {
                case fcE_BATTLE_LOG_TYPE.Attack:
                    List<fcDataInfoCard> card_list = new List<fcDataInfoCard>();

                    // Only the first count keys are read, and keys with no card data are skipped.
                    // For example, count 3 with one unknown key logs 2 cards.
                    for (int i = 0; i < info.count; i++)
                    {
                        fcDataInfoCard data_card = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCard>(info.card_list[i], fcE_DATAINFO_TYPE.Card);

                        if (data_card == null)
                            continue;

                        card_list.Add(data_card);
                    }

                    fcSingleton<fcBattleLogManager>.Instance.AddAttackLog(info.battle_uid, info.turn_count, card_list, info.param1);
                    break;

                default:
                    // Every non-attack type passes its raw param1 and param2 through unchanged.
                    fcSingleton<fcBattleLogManager>.Instance.AddNormalLog(info.battle_uid, info.turn_count, type, info.param1, info.param2);
                    break;
            }
        }
    }
}
