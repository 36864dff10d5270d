/*
 * Sends a POST to change the player's nation, with the player number taken from the shared player
 * info. The requested key may be replaced by the response's "nation" value in Deserialize. Update
 * stores it on the player and redraws the static and profile UIs.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_ChangePlayerNationReq : fcWebPacket_Game
{
    private int  _new_nation_key;
    public fcWebPacket_ChangePlayerNationReq(int nation_key) : base(MethodType.POST, string.Format("/api/v1/player/nation/change"))
    {
        _new_nation_key = nation_key;
        _parameters.Add("playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        _parameters.Add("nation", nation_key);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetData(data_info, "nation", ref _new_nation_key);
    }

    public override void Update()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key = _new_nation_key;
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.new_M_Scene_Static);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Profile);
    }
}
