/*
 * Routes a player's betting action to one of two status panels, using the battle uid to tell
 * whether it belongs to P1.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class fcBettingStatusMgr : MonoBehaviour
{
    private static fcBettingStatusMgr _instance = null;
    public enum Player
    {
        P1,
        P2,        
    }


    public fcBettingStatus _p1_status;
    public fcBettingStatus _p2_status;


    void Awake()
    {
        _instance = this;   
    }


    public static fcBettingStatusMgr GetInst()
    {
        return _instance;
    }


    public void Init()
    {
        _p1_status.Set(fcE_BATTLE_GOLD_TYPE.None, false);
        _p2_status.Set(fcE_BATTLE_GOLD_TYPE.None, false);
    }


    public void SetStatus(int user_buid, fcE_BATTLE_GOLD_TYPE gold_type)
    {
        // Nothing is shown until the battle manager has a P1, and a uid of 0 is ignored.
        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1) == null)
        {
            return;
        }

        if (user_buid == 0)
        {
            return;
        }


        if (fcSingleton<fcBattleManager>.Instance.GetPlayer(fcBattleRoomPlayerData.PlayerSearchCondition.P1).p_battle_uid == user_buid)
        {
            _p1_status.Set(gold_type, true);
        }
        else
        {
            // Any uid that is not P1's goes to the second panel, always with the enemy effect
            // variant.
            _p2_status.Set(gold_type, false);
        }

    }
}
