/*
 * Creates a new player with a nickname and language number. A successful response is not read; it
 * immediately starts the login request, and Update closes the nickname entry scene.
 */
using System.Collections.Generic;

public class fcWebPacket_CreatePlayerReq : fcWebPacket_Game
{
    public fcWebPacket_CreatePlayerReq(string nickName, int language_num) : base(MethodType.POST, string.Format("/api/v1/player/create"))
    {
        _parameters.Add("nickname", nickName);
        _parameters.Add("language", language_num);
        // Clears the base flag _check_community_connect, which the login packet's parameterless
        // constructor also clears.
        _check_community_connect = false;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        // The create response itself carries nothing used here; player data arrives through the
        // login packet started on this line.
        fcWebPacketHandler_System.WebPacket_GamePlayerLoginReq();
    }

    public override void Update()
    {
        fcSingleton<fcUIManager>.Instance.Hide(fcUIBase.UIType.L_Scene_NickName);
    }
}
