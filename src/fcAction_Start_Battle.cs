/*
 * Enters a battle for a mission. Observers skip the check; every other player must have enough
 * experience and gold. The action can then ask the player to confirm before keeping the device
 * awake. It shows an observing or matching box, stores the connection details on the player info
 * and connects to the matching server. Call this class's own SetParam before Excute.
 */
using System;
using UnityEngine;

public class fcAction_Start_Battle : BaseAction
{
    private fcDataInfoMission _targetMission;
    private bool _is_show_message;
    private ulong _matching_player_no;
    private bool _is_observer;

    public fcAction_Start_Battle()
    {
    }

    /// <summary>
    /// This overload sets no end callback, so Dispose only invokes one if the base SetParam was
    /// also called.
    /// </summary>
    public void SetParam(fcDataInfoMission missionInfo, bool is_show_message = true, UInt64 matching_player_no = 0, bool is_observer = false)
    {
        _targetMission = missionInfo;
        _is_show_message = is_show_message;
        _matching_player_no = matching_player_no;
        _is_observer = is_observer;
    }

    public override void Excute()
    {
        base.Excute();
        if(_targetMission == null)
        {
            Dispose();
            return;
        }

        // If a check fails, Excute returns without calling Dispose, so _isDone stays false and no
        // end callback runs.
        if (!_is_observer)
        {
			if (!_targetMission.CheckEnterExp(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp))
			{
				string msg = fcSingleton<fcGameText>.Instance.GetText("GT_NAK_NOT_ENOUGH_EXP_ENTER_MISSION", true);
				msg += "\n" + fcSingleton<fcGameText>.Instance.GetText("GT_Not_Enough_Exp_Enter_Mission", true);
				// The "{level}" placeholder is filled with the player level that matches the
				// mission's entry experience.
				msg = msg.Replace("{level}", fcSingleton<fcDataManager>.Instance.GetPlayerLevel(_targetMission.p_enter_exp).ToString());

				fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, msg, null, 0, fcMsgBox.fcE_Close_Type.Auto);
				return;
			}

			if (!_targetMission.CheckEnterGold(fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold))
			{
				// A gold shortfall is posted as a NAK message that is shown in a message box, not
				// shown here directly.
				fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(fcE_NAK_TYPE.NOT_ENOUGH_GOLD_ENTER_MISSION, fcE_PROCESS_NAK_TYPE.ShowMessageBox, 0, string.Empty, string.Empty));
				return;
			}
		}

		if(_is_show_message == false)
        {
            EnterBattle();
        }
        else
        {
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Enter_Battle", true), Handler_MB_YesNo_Result, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
    }

    /// <summary>
    /// A NO answer ends the action through Dispose. Any other result goes on to EnterBattle.
    /// </summary>
    void Handler_MB_YesNo_Result(fcMsgBox.MBResult result)
    {
        if(result == fcMsgBox.MBResult.NO)
        {
            Dispose();
            return;
        }

        EnterBattle();
    }

    /// <summary>
    /// This is the callback for the matching box and acts only on NO. It sends a cancel-matching
    /// request, but only while the battle connection is up, and then ends the action.
    /// </summary>
    void CancelMatching(fcMsgBox.MBResult result)
    {
        if (result == fcMsgBox.MBResult.NO)
        {
            if (fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Battle))
                fcSingleton<fcNetManager>.Instance.m_PacketHandler_System.Packet_CancelMatchingReq();
            Dispose();
        }
    }

    void EnterBattle()
    {
        // Dispose turns this back off.
        fcSystemConfig.UseNeverSleep(true);
        if (_is_observer)
        {
            fcMsgBox.Show(fcMsgBox.MBType.NO_CONFIRM,
                          fcSingleton<fcGameText>.Instance.GetText("GT_Observe_Enter", true),
                          null,
                          1000,
                          fcMsgBox.fcE_Close_Type.Auto
                  );
        }
        else
        {
            if (_targetMission.p_is_matching)
            {
                // The box closes with the Self type and sends its result to CancelMatching.
                fcMsgBox.Show(fcMsgBox.MBType.CANCEL_ONLY,
                          fcSingleton<fcGameText>.Instance.GetText("GT_Matching", true),
                          CancelMatching,
                          1000,
                          fcMsgBox.fcE_Close_Type.Self
                  );
            }
        }

        fcLoadingScreen.GetInst().ResetUserData();

        fcSingleton<fcBattleManager>.Instance.SetShowLoadinScreen(false);

        // Goto Game, Release direction
        fcSingleton<fcGameMessageManager>.Instance.SetDirectionRelease();

        // Connect To Game Server
        fcServerAddressInfo serverInfo = fcSingleton<fcPlayerInfo>.Instance.p_server_address_info;
        // If there is no usable matching server address, this returns without connecting and
        // without Dispose, so never-sleep stays on.
        if (serverInfo.p_matching_server_ip.Length <= 0 || serverInfo.p_matching_server_port <= 0)
            return;
        
        // The mission key, matching player number and observer flag are stored before the
        // connection starts.
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._mission_key = _targetMission.p_key;
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._matching_player_no = _matching_player_no;
        fcSingleton<fcPlayerInfo>.Instance.p_last_connect_info._is_observer = _is_observer;

        fcSingleton<fcNetManager>.Instance.ConnectToGameServer(serverInfo.p_matching_server_ip, serverInfo.p_matching_server_port);
	}
}
