/*
 * Claims a quest reward by quest key. Deserialize keeps the received items and posts the updated
 * inventory and quest list as separate messages. Update refreshes whichever screen is showing
 * quests and opens the receive popup.
 */
using System.Collections.Generic;
using fcFirecracker;

public class fcWebPacket_QuestRewardReq : fcWebPacket_Game
{
    public fcWebPacket_QuestRewardReq(ulong playerNo, fcDataInfoQuest quest_data) : base(MethodType.POST, string.Format("/api/v1/player/quest/reward"))
    {
        _parameters.Add("playerno", playerNo);
        // quest_data must not be null; only its quest key is sent.
        _parameters.Add("questkey", quest_data.p_quest_key);
    }

    List<fcNetItemInfo> _receive_item_list = new List<fcNetItemInfo>();

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        // The received items are kept here for the popup; the full inventory is handled separately
        // below.
        GetDataReceiveItemList(data_info, ref _receive_item_list);

        //아이템 보관함.
        List<fcNetItemInfo> item_list = new List<fcNetItemInfo>();
        if (GetDataItemList(data_info, ref item_list))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(item_list, fcUIBase.UIType.Not_Set));
        }

        //퀘스트
        List<fcNetQuestInfo> quest_data = new List<fcNetQuestInfo>();
        if (GetDataQuestList(data_info, ref quest_data))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_QuestListAck(quest_data));
        }
    }

    public override void Update()
    {
        if(_receive_item_list.Count > 0)
        {
            // The achievement scene takes priority. For example, if it is the current scene, it is
            // refreshed even when the season reward popup is also active.
            if(fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Achievement)
            {
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Achievement);
            }
            else if(fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_SeasonReward>(fcUIBase.UIType.M_Popup_SeasonReward).gameObject.activeInHierarchy)
            {
                fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Popup_SeasonReward);
            }

            // Shown with the achievement scene type as its second argument, whichever screen was
            // refreshed.
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Receive, fcUIBase.UIType.M_Scene_Achievement, _receive_item_list);
        }
    }

}
