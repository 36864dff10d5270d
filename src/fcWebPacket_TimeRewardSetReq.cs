/*
 * Asks the server to set the time reward and passes the reply on as messages. The reward time goes
 * out as a receive-time-reward message and any quest list as a quest-list message, each only if it
 * reads. Update then hides the slot machine popup and refreshes the shop UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcWebPacket_TimeRewardSetReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_TimeRewardSetReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/timereward/set"))
    {
        this._parameters.Add("playerno", playerNo);
    }


    public override void Deserialize(Dictionary<string, object> data_info)
    {
        long timereward_time = 0;
        if (this.GetData(data_info, "timerewardtime", ref timereward_time))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ReceiveTimeRewardAck(timereward_time));
        }

        List<fcNetQuestInfo> netQuestList = new List<fcNetQuestInfo>();
        if (this.GetDataQuestList(data_info, ref netQuestList))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_QuestListAck(netQuestList));
        }
    }

    /// <summary>
    /// These UI steps run whatever the reply held.
    /// </summary>
    public override void Update()
    {
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.M_Popup_SlotMachine);
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
    }
    #endregion
}
