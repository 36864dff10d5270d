/*
 * Sends a POST to change the player's icon and keeps the requested key, which Deserialize may
 * replace with the response's "playericon" value. Update writes the final key to the shared player
 * object. It then refreshes the static main UI and the profile scene, which both show the icon.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_ChangePlayerIconReq : fcWebPacket_Game
{
    private int  _new_icon_key;
    public fcWebPacket_ChangePlayerIconReq(int icon_key) : base(MethodType.POST, string.Format("/api/v1/player/icon/change"))
    {
        _new_icon_key = icon_key;
        _parameters.Add("playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        _parameters.Add("playericon", icon_key);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetData(data_info, "playericon", ref _new_icon_key);
    }


    public override void Update()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_player.p_icon_key = _new_icon_key;
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.new_M_Scene_Static);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Profile);
    }
}
