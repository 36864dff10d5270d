/*
 * Sends a big-wheel bet list to the game server and handles the spin result. Deserialize reads the
 * winning slot, the gold and chips won, and the item list. Update relies on those fields already
 * being filled. It first posts the item list, then asks the betting panel whether the player bet
 * on the winning panel, and posts a result message with the win amounts and the gold and chip
 * values stored at construction. It ends by logging a win or loss event.
 */
using System.Collections.Generic;


public class fcWebPacket_BigWheel : fcWebPacket_Game
{
    long _cur_gold;
    long _cur_chip;
    List<fcNetItemInfo> _item_list = new List<fcNetItemInfo>();
    /// <summary>
    /// The win fields start at MinValue and hold whatever Deserialize reads from "slot", "wingold"
    /// and "winchip".
    /// </summary>
    int _win_slot_index = int.MinValue;
    long _win_gold = long.MinValue;
    long _win_chip = long.MinValue;
    
    public fcWebPacket_BigWheel( List<Dictionary<string, int>> bet_info, bool is_exchange_gold = true, long cur_gold = 0, long cur_chip = 0)
        : base( MethodType.POST, string.Format( "/api/v1/player/minigame/bigwheel/result" ) )
    {
        // A null bet list stops setup here: nothing is added to _parameters, and _cur_gold and
        // _cur_chip stay 0.
        if (null == bet_info)
            return;
        
        // The parameters are cleared before the request body is filled, so only these three
        // entries are sent.
        _parameters.Clear();
        _parameters.Add("exchangegold", is_exchange_gold);
        _parameters.Add("playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        _parameters.Add("bet", bet_info);
        
        _cur_gold = cur_gold;
        _cur_chip = cur_chip;
    }
    
    public override void Deserialize( Dictionary<string, object> data_info )
    {
        GetData(data_info, "slot", ref _win_slot_index);
        GetData(data_info, "wingold", ref _win_gold);
        GetData(data_info, "winchip", ref _win_chip);
        GetDataItemList(data_info, ref _item_list);
    }
    
    public override void Update()
    {
        fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(_item_list, fcUIBase.UIType.Not_Set));

        fcBigWheelManager.Rank rank = fcBigWheelManager.Rank.None;
        fcUI_BettingPanel betting_panel = fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel);
        Dictionary<int, long> betting_panel_bet_chip_dic = betting_panel.GetBetInfo();
        // The winning slot index is mapped to a panel number. Rank stays None unless the panel's
        // bet dictionary has that number as a key. For example, if slot 7 maps to panel 2 and the
        // player bet on panel 2, rank becomes (Rank)2.
        int panel_number = fcSingleton<fcDataManager>.Instance.p_other_data.GetBigWheelPanelInfo(_win_slot_index);
        if (betting_panel_bet_chip_dic.ContainsKey(panel_number))
            rank = (fcBigWheelManager.Rank)panel_number;

        fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_BigWheelResult(rank, _win_slot_index, _win_gold, _win_chip, _cur_gold, _cur_chip));

        /// 로깅
        bool result = false;
        // Only won gold decides the logged outcome. A spin that wins chips but no gold is logged
        // as a loss.
        if (_win_gold > 0)
            result = true;
        fcPluginLogManager.LogEvent("리그", "빅휠", result ? "당첨" : "낙첨");
    }
}
