/*
 * Turns an attack into an fcBattleAttackData.fcAttackInfo that the battle manager queues. SetData
 * resolves the packet's card keys to card data; the second constructor sets the same fields
 * directly. Update runs only in BattleScene: it looks up attacker and target by battle uid, hands
 * the info to AddAttackInfo, then clears the attacker's cards.
 */
using System.Collections.Generic;

public class fcGM_Packet_AttackAck : fcGameMessage
{
    int _battle_uid;
    int _traget_battle_uid;
    List<fcDataInfoCard> _attack_card_list;
    List<int> _buff_list;
    fcE_HAND_RANK_TYPE _hand_rank_type;
    int _damage = 0;

    public fcGM_Packet_AttackAck()
    {
    }

    public fcGM_Packet_AttackAck(int battle_uid, int target_battle_uid, List<fcDataInfoCard> data_card,
                                 List<int> buff_list, fcE_HAND_RANK_TYPE type, int damage)
    {
        _battle_uid = battle_uid;
        _traget_battle_uid = target_battle_uid;
        _attack_card_list = data_card;
        _buff_list = buff_list;
        _hand_rank_type = type;
        _damage = damage;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_AttackAck pack = new fcPacket_AttackAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack.battle_uid;
        _traget_battle_uid = pack.target_uid;

        // Both lists are rebuilt together so that entry i of _buff_list stays paired with entry i
        // of _attack_card_list.
        _attack_card_list = new List<fcDataInfoCard>();
        _buff_list = new List<int>();

        for (int i = 0; i < pack.info_count; i++)
        {
            fcDataInfoCard info = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCard>(pack.info_list[i], fcE_DATAINFO_TYPE.Card);

            // A key with no card data is skipped together with its buff, so both lists can be
            // shorter than info_count. For example, 3 keys with the second unknown give 2 entries
            // in each list.
            if (info != null)
            {
                _attack_card_list.Add(info);
                _buff_list.Add(pack.buff_list[i]);
            }
        }

        _hand_rank_type = (fcE_HAND_RANK_TYPE)pack.hand_rank_type;
        _damage = pack.damage;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        fcBattleAttackData.fcAttackInfo info = new fcBattleAttackData.fcAttackInfo();

        // GetPlayer's result is put into the info as returned, while the card removal below checks
        // for null.
        info._attacker_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);
        info._target_player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_traget_battle_uid);
        info._attack_card_list = _attack_card_list;
        info._buff_list = _buff_list;
        info._attack_hand_rank_type = _hand_rank_type;
        info._damage = _damage;

        fcSingleton<fcBattleManager>.Instance.AddAttackInfo(info);

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);

        if (player != null)
        {
            // Runs only after the attack info has been queued.
            player.RemoveCardAll(false);
        }
    }
}
