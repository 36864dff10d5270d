/// <summary>
/// On a matching cancel, Update hides message box 1000, closes the battle connection and hides the
/// loading indicator.
/// </summary>
public class fcGM_Packet_CancelMatchingAck : fcGameMessage
{
    public fcGM_Packet_CancelMatchingAck()
    {
    }

    public override void Update()
    {
        fcMsgBox.Hide(1000);
        fcSingleton<fcNetManager>.Instance.NetClose(fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle);

        fcUI_Loading_Indicator.GetInst().Hide();
    }
}
