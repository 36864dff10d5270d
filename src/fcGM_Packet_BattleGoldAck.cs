/*
 * Applies a gold or betting change in battle; SetData copies the packet fields. Update runs only
 * in BattleScene. A battle uid of 0 updates only the shared battle gold. Any other uid also sets
 * that player's betting status, bets chips and refreshes the stage gold. While the chip manager
 * reports a bet delay, these four steps are deferred by one second through LeanTween instead of
 * running at once.
 */
using UnityEngine;

public class fcGM_Packet_BattleGoldAck : fcGameMessage
{
    int _battle_uid;
    long _betting_gold;
    long _battle_money;
    long _last_betting_gold;
    fcE_BATTLE_GOLD_TYPE _battle_gold_type;

    public fcGM_Packet_BattleGoldAck()
    {
    }

    public fcGM_Packet_BattleGoldAck(int battle_uid, long gold, long battle_gold, long last_betting_glod, fcE_BATTLE_GOLD_TYPE type)
    {
        _battle_uid = battle_uid;
        _betting_gold = gold;
        _battle_money = battle_gold;
        _last_betting_gold = last_betting_glod;
        _battle_gold_type = type;
    }

    public override bool p_is_battle_message
    {
        get { return true; }
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_BattleGoldAck pack = new fcPacket_BattleGoldAck();
        pack.ByteToPacket(pData);

        _battle_uid = pack.battle_uid;
        _betting_gold = pack.betting_gold;
        _battle_money = pack.battle_gold;
        _last_betting_gold = pack.last_battle_gold;
        _battle_gold_type = (fcE_BATTLE_GOLD_TYPE)pack.battle_gold_type;
    }

    public override void Update()
    {
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.BattleScene)
            return;

        // A uid of 0 names no player, so no status, chips or stage gold are touched.
        if (_battle_uid != 0)
        {
            float time = 0f;
            // time becomes 1 only while a bet is still delayed. Otherwise the battle wait screen
            // is hidden and the steps below run immediately.
            if (fcBetingChipMgr.GetInst()._is_bet_delay == true)
                time = 1.0f;
            else
                fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.B_Scene_BattleBattleWait);

            if (time == 0f)
            {
                fcSingleton<fcBattleManager>.Instance.SetBattleGold(_battle_money, _last_betting_gold);
                fcBettingStatusMgr.GetInst().SetStatus(_battle_uid, _battle_gold_type);
                fcBetingChipMgr.GetInst().BetChip((int)_betting_gold, _battle_uid, false);
                fcBattleObjectMgr.GetInst()._stage_gold.SetGold();
            }
            else
            {
                // The delayed call is bound to the card manager's game object. With no card
                // manager, none of the four steps run.
                if (fcCardMgr.GetInst() != null)
                {
                    LeanTween.delayedCall(fcCardMgr.GetInst().gameObject, time, delegate()
                    {
                        fcSingleton<fcBattleManager>.Instance.SetBattleGold(_battle_money, _last_betting_gold);
                        fcBettingStatusMgr.GetInst().SetStatus(_battle_uid, _battle_gold_type);
                        fcBetingChipMgr.GetInst().BetChip((int)_betting_gold, _battle_uid, false);
                        fcBattleObjectMgr.GetInst()._stage_gold.SetGold();
                    });
                }
            }
        }
        else
        {
            fcSingleton<fcBattleManager>.Instance.SetBattleGold(_battle_money, _last_betting_gold);
        }
    }
}
