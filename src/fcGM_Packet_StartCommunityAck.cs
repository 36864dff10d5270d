/// <summary>
/// Handles the reply to starting the community connection. With a None result and an address in the
/// packet, the client connects to the matching server address stored in player info, not to the
/// packet's address. With no address, it returns to the main flow: in MainScene it re-shows the
/// current or lobby UI and checks billing info; in other scenes it changes to MainScene and clears
/// battle data. Any other result queues a NakAck that leads to login.
/// </summary>
public class fcGM_Packet_StartCommunityAck : fcGameMessage
{
    fcE_NAK_TYPE _result;

    string _server_ip = string.Empty;
    int _server_port;

    public fcGM_Packet_StartCommunityAck()
    {
    }

    public override void SetData(byte[] pData)
    {
        fcPacket_StartCommunityAck pack = new fcPacket_StartCommunityAck();
        pack.ByteToPacket(pData);

        _result = (fcE_NAK_TYPE)pack.result;
        _server_ip = fcNetManager.ConvertString(pack.server_ip);
        _server_port = pack.server_port;
    }

    public override void Update()
    {
        if (_result == fcE_NAK_TYPE.None)
        {
            // 게임서버 을 거치지 않았을 경우
            if (_server_ip.Length > 0 && _server_port > 0)
            {
                fcServerAddressInfo info = fcSingleton<fcPlayerInfo>.Instance.p_server_address_info;
                fcSingleton<fcNetManager>.Instance.ConnectToGameServer(info.p_matching_server_ip, info.p_matching_server_port);
            }
            // 게임서버 을 거쳤을 경우
            else
            {
                // 메인씬일 경우
                if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
                {
                    // 튜토리얼 내부에서 처리
                    if (fcTutorialManager.GetInst().IsPlaying() == true)
                        return;

                    // 메인씬내에서 처리
                    if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene != null)
                    {
                        fcSingleton<fcUIManager>.Instance.Show(fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType(), null, null, false);
                    }
                    // 로비로 처리
                    else
                    {
                        fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Lobby, null, null, false);
                    }

                    // Reached only outside the tutorial, after either UI has been shown.
                    fcShopInfo.Instance.p_billing_info.CheckExistBillingInfo();
                }
                // 메인씬 이외의 씬일 경우
                else
                {
                    // 메인씬으로 전환
                    fcSingleton<fcSceneManager>.Instance.ChangeScene(fcE_GAMESCENE_TYPE.MainScene, null);
                    // Requests the time shop product list for the local player once the scene
                    // change has been started.
                    fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                    // 배틀 종료 정보 초기화
                    fcSingleton<fcBattleManager>.Instance.ClearBattleRoomData();
                }
            }
        }
        else
        {
            // The failure is handled as a separate queued message rather than here.
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(_result, fcE_PROCESS_NAK_TYPE.GoToLogin));
        }
    }
}
