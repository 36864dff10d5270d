/// <summary>
/// Puts a server-sent matching time into the matching message box text.
/// </summary>
public class fcGM_Packet_MatchingTimeAck : fcGameMessage
{
    int _time;

    public fcGM_Packet_MatchingTimeAck()
    {
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_MatchingTimeAck pack = new fcPacket_MatchingTimeAck();
        pack.ByteToPacket(pData);

        _time = pack.time;
    }

    public override void Update()
    {
        // Only when the running message box is ID 1000, the same box hidden on a matching cancel,
        // and the time is positive. For example, time 12 replaces {value} in the second line with
        // 12.
        if (fcMsgBox.GetRunningMsgBoxUniqueID() == 1000 && _time > 0)
        {
            // 매칭중 텍스트 변경
            string description = fcSingleton<fcGameText>.Instance.GetText("GT_Matching");
            description += "\n";
            description += fcSingleton<fcGameText>.Instance.GetText("GT_MatchingTime");
            description = description.Replace("{value}", _time.ToString());

            fcMsgBox.ReplaceDescText(description);
        }
    }
}
