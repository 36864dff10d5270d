/// <summary>
/// Base for queued messages: SetData parses raw packet bytes, Update applies them, and battle
/// messages opt in.
/// </summary>
public abstract class fcGameMessage
{
    public bool _hide_indicator;
    public fcE_NET_TYPE _net_type;

    public virtual bool p_is_battle_message
    { get { return false; } }

    protected fcGameMessage()
    {

    }

    public abstract void Update();

    public virtual void SetData(byte[] pData)
    {
    }
}
