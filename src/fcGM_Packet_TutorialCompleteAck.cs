/// <summary>
/// Stores the tutorial completion flag from the packet or constructor in player info when Update
/// runs, in any scene, without refreshing any UI.
/// </summary>
public class fcGM_Packet_TutorialCompleteAck : fcGameMessage
{
    bool _tutorial_complete;

    public fcGM_Packet_TutorialCompleteAck()
    {
    }

    public fcGM_Packet_TutorialCompleteAck(bool tutorial_complete)
    {
        _tutorial_complete = tutorial_complete;
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_TutorialCompleteAck pack = new fcPacket_TutorialCompleteAck();
        pack.ByteToPacket(pData);

        _tutorial_complete = pack.tutorial_complete;
    }

    public override void Update()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_tutorial_complete = _tutorial_complete;
    }
}
