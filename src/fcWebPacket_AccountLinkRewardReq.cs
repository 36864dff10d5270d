/*
 * Sends the player number to the account-link endpoint as a POST. If a quest list can be read from
 * the reply, it is queued as a quest-list message on the game message manager rather than applied
 * here.
 */
using System.Collections.Generic;

public class fcWebPacket_AccountLinkRewardReq : fcWebPacket_Game
{
    #region Value
    private List<fcNetItemInfo> _recieve_item_list = new List<fcNetItemInfo>();
    #endregion


    #region Override Function
    public fcWebPacket_AccountLinkRewardReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/account/link"))
    {
        this._parameters.Add("playerno", playerNo);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcNetQuestInfo> netQuestList = new List<fcNetQuestInfo>();
        // When the quest list can't be read, nothing is queued.
        if (this.GetDataQuestList(data_info, ref netQuestList))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_QuestListAck(netQuestList));
        }
    }
    #endregion
}
