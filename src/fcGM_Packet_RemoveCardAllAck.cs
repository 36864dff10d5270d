/*
 * Clears all cards of one battle player and queues a removal record for them. Update runs only in
 * BattleScene. It collects the uids of that player's cards from the card manager, clears the
 * player's cards, then queues a RemoveCardInfo with those uids.
 */
using System.Collections.Generic;

public class fcGM_Packet_RemoveCardAllAck : fcGameMessage
{
    int _battle_uid;

    public fcGM_Packet_RemoveCardAllAck()
    {
    }

    public fcGM_Packet_RemoveCardAllAck(int battle_uid, fcE_REMOVE_CARD_TYPE remove_type, bool is_bank)
    {
        _battle_uid = battle_uid;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_RemoveCardAllAck pack = new fcPacket_RemoveCardAllAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack.battle_uid;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        // The uids are gathered before the player's cards are cleared below.
        List<fcPlayingCard> cardList = fcCardMgr.GetInst().GetCards(_battle_uid, true);

        List<int> uidList = new List<int>();

        for (int i = 0; i < cardList.Count; i++)
        {
            uidList.Add(cardList[i].p_card_uid);
        }

        fcPlayer player = fcSingleton<fcBattleManager>.Instance.GetPlayer(_battle_uid);

        if (player != null)
        {
            player.RemoveCardAll(false);
        }

        fcBattleRemoveCardData.RemoveCardInfo info = new fcBattleRemoveCardData.RemoveCardInfo();
        info._battle_uid = _battle_uid;
        info._is_bank = false;
        // On this path the removal is always recorded as UseSkill and not bank.
        info._remove_card_type = fcE_REMOVE_CARD_TYPE.UseSkill;
        info._remove_card_uid_list = uidList;

        fcSingleton<fcBattleManager>.Instance.AddRemoveCardInfo(info);
    }
}
