/*
 * Sends a POST asking the server to change the player's card image. Deserialize may overwrite the
 * requested key with the response's "cardimage" value. Update then writes that key onto the shared
 * player object and refreshes the profile scene.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_ChangeCardImageReq : fcWebPacket_Game
{
    /// <summary>
    /// Holds the requested key from the constructor until Deserialize replaces it with the server's
    /// value.
    /// </summary>
    private int  _new_card_image_key;
    public fcWebPacket_ChangeCardImageReq(int card_image_key) : base(MethodType.POST, string.Format("/api/v1/player/cardimage/change"))
    {
        _new_card_image_key = card_image_key;
        _parameters.Add("playerno", fcSingleton<fcPlayerInfo>.Instance.p_player_no);
        _parameters.Add("cardimage", card_image_key);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        GetData(data_info, "cardimage", ref _new_card_image_key);
    }

    public override void Update()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_player.p_card_image_key = _new_card_image_key;
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Profile);
    }
}
