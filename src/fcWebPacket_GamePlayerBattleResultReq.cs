/*
 * Requests the battle results between a player and a target player for one game mode. When the
 * response holds a battle result list, the history popup opens with that list as its data.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_GamePlayerBattleResultReq : fcWebPacket_Game
{
    public fcWebPacket_GamePlayerBattleResultReq(ulong playerNo, ulong target_player_no, int game_mode) : base(MethodType.POST, string.Format("/api/v1/player/battle/result"))
    {
        _parameters.Add("playerno", playerNo);
        _parameters.Add("targetplayerno", target_player_no);
        _parameters.Add("gamemode", game_mode);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcBattleResult> battle_result_list = new List<fcBattleResult>();
        // If GetDataBattleResultList reports failure, no popup is shown.
        if (GetDataBattleResultList(data_info, ref battle_result_list))
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_History, null, battle_result_list);
        }
    }

}
