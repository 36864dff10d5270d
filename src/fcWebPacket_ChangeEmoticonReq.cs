/*
 * Posts the player's four emoticon slot values to the emoticon-change endpoint. If the reply holds
 * a readable emoticon list, that list replaces the local player's emoticon deck.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcWebPacket_ChangeEmoticonReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_ChangeEmoticonReq(ulong playerNo, int slot1, int slot2, int slot3, int slot4)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/emoticon/change"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("slot1", slot1);
        this._parameters.Add("slot2", slot2);
        this._parameters.Add("slot3", slot3);
        this._parameters.Add("slot4", slot4);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<int> emo_list = new List<int>();
        // The deck comes from the server's list, not from the slot arguments. A failed read leaves
        // the old deck unchanged.
        if (this.GetDataEmoticonInfo(data_info, ref emo_list))
        {
            fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck = emo_list;
        }
    }
    #endregion
}
