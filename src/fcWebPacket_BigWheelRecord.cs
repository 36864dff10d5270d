/*
 * Asks the server for the player's big-wheel history. It stores the raw "result" list through
 * fcBigWheelDataMgr in Update, then posts the message that enters the big wheel, so the history is
 * in place before that message is queued.
 */
using System.Collections.Generic;

public class fcWebPacket_BigWheelRecord : fcWebPacket_Game
{
    List<object> _record_list = new List<object>();

    
    public fcWebPacket_BigWheelRecord( ulong player_no )
        : base( MethodType.POST, string.Format( "/api/v1/player/minigame/bigwheel/list" ) )
    {
        _parameters.Clear();
        _parameters.Add("playerno", player_no); 
    }
    
    public override void Deserialize( Dictionary<string, object> data_info )
    {
        GetData(data_info, "result", ref _record_list);
    }
    
    public override void Update()
    {
        fcBigWheelDataMgr.SetBigWheelRecord(_record_list);
        
        fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_BigWheelEnter());
    }
}
