/// <summary>
/// Shows a server notice. SetData converts the packet's message with fcNetManager.ConvertString,
/// and Update passes it to the global notice UI; without SetData the message stays empty.
/// </summary>
public class fcGM_Packet_NoticeAck : fcGameMessage
{
    string _notice_message = string.Empty;

    public fcGM_Packet_NoticeAck()
    {
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_NoticeAck pack = new fcPacket_NoticeAck();
        pack.ByteToPacket(pData);

        _notice_message = fcNetManager.ConvertString(pack.notice_message);
    }

    public override void Update()
    {
        fcUI_GlobalNotice.GetInst().Show(null, _notice_message, false);
    }
}
