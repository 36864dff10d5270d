/// <summary>
/// Sends an admin command to the auth server with the account number, the command as an integer and
/// two free-text parameters. Deserialize branches on the stored command, but each of its listed
/// cases reads nothing from the response.
/// </summary>
public class fcWebPacket_AuthAdminReq : fcWebPacket_Auth
{
    private ulong _player_no = 0;

    private fcE_WEB_ADMIN_COMMAND _admin_type;

    public fcWebPacket_AuthAdminReq(ulong accountNo, fcE_WEB_ADMIN_COMMAND admin_type, string param1, string param2)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/admin"))
    {
        _parameters.Add("accountno", accountNo);
        _parameters.Add("admintype", (int)admin_type);
        _parameters.Add("param1", param1);
        _parameters.Add("param2", param2);

        _admin_type = admin_type;
    }

    public override void Deserialize(System.Collections.Generic.Dictionary<string, object> data_info)
    {
        switch (_admin_type)
        {
            case fcE_WEB_ADMIN_COMMAND.banabs:
                break;
            case fcE_WEB_ADMIN_COMMAND.banrel:
                break;
            case fcE_WEB_ADMIN_COMMAND.unban:
                break;
        }
    }
}
