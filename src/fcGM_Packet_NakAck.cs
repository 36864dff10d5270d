/*
 * Handles a negative acknowledgement from the server. SetData or a constructor supplies the error
 * type, the reaction and parameters. Update gives ban, maintenance and client-version errors
 * dedicated requests or prompts. Otherwise it builds message text from GT_NAK_ keys and closes
 * network links as the reaction requires. It then shows the message and runs _Process to quit, log
 * out or return to the main scene.
 */
using UnityEngine;

public class fcGM_Packet_NakAck : fcGameMessage
{
	fcE_NAK_TYPE _nak_type = fcE_NAK_TYPE.None;
	fcE_PROCESS_NAK_TYPE _process_type = fcE_PROCESS_NAK_TYPE.ShowMessageBox;
	int _param = 0;

	string _str_param = string.Empty;
	string _str_param2 = string.Empty;

	public fcGM_Packet_NakAck() { }

	public fcGM_Packet_NakAck( fcE_NAK_TYPE nak_type, fcE_PROCESS_NAK_TYPE process_type = fcE_PROCESS_NAK_TYPE.ShowMessageBox, int param = 0
								,string str_param = "", string str_param2 = "" )
	{
		_nak_type = nak_type;
		_process_type = process_type;
		_param = param;

		_str_param = str_param;
		_str_param2 = str_param2;
	}

	public override void SetData(byte[] pData)
	{
		fcPacket_NakAck rPacket = new fcPacket_NakAck();
		rPacket.ByteToPacket( pData );
		
		_nak_type = (fcE_NAK_TYPE)(rPacket.nak_type);
		_process_type = (fcE_PROCESS_NAK_TYPE)(rPacket.process_type);
		_param = rPacket.param;
	}

	public override void Update()
	{
		if( _nak_type == fcE_NAK_TYPE.None ) return;
		else if( _nak_type == fcE_NAK_TYPE.AUTH_ACCOUNT_BANNED )
		{
			// 계정 차단 정보 요청
			fcWebPacketHandler_Auth.WebPacket_AuthBanInfoReq( (fcE_Site_code)_param, _str_param);
			return;
		}
		else if( _nak_type == fcE_NAK_TYPE.MAINTAINANCE_TIME )
		{
			fcWebPacketHandler_Auth.WebPacket_MaintainanceInfoReq(null);
			return;
		}
		else if( _nak_type == fcE_NAK_TYPE.ERROR_CLIENT_VERSION )
		{
		    fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Client_Update_Necessary"),
		               (fcMsgBox.MBResult result)=> 
			               {
			                   // OK opens the store link and quits the app; the return skips the
			                   // generic message handling.
			                   WebViewObject.OpenURL( fcVersionInfo.s_AppStoreLink );
			                   Application.Quit();
			               },
		               0, fcMsgBox.fcE_Close_Type.Auto);

			return;
		}

		string s = string.Empty;
		// The key is GT_NAK_ plus the enum name, e.g. GT_NAK_PLAYER_KICK; without such a key, the
		// generic text shows the numeric code in place of {value}.
		if( fcSingleton<fcGameText>.Instance.IsHasText( "GT_NAK_" + _nak_type.ToString() ) == false )
		{
			s = fcSingleton<fcGameText>.Instance.GetText("GT_NAK_UNKNOWN");
			s = s.Replace( "{value}", ((int)_nak_type).ToString() );
		}
		else
		{
			s = fcSingleton<fcGameText>.Instance.GetText( "GT_NAK_" + _nak_type.ToString() );
			// A kick with param 1 uses its own text and forces GameQuit regardless of the reaction
			// sent.
			if( _nak_type == fcE_NAK_TYPE.PLAYER_KICK && _param == 1 )
			{
				s = fcSingleton<fcGameText>.Instance.GetText("GT_NAK_PLAYER_KICK_1");
				_process_type = fcE_PROCESS_NAK_TYPE.GameQuit;
			}
			// 서버점검 메세지를 띄워주게 추가
			else if( _nak_type == fcE_NAK_TYPE.SERVICE_MAINTENANCE )
			{
				// For maintenance, param is read as TimeSpan ticks and rendered into {time}.
				System.TimeSpan ts = new System.TimeSpan((long)_param);

				string time = fcSingleton<fcTimer>.Instance.GetTimeString( ts, false );

				s = s.Replace("{time}", time);
			}
			else
			{
				s = s.Replace("{value}", _param.ToString());
				s = s.Replace("{value_string}", _str_param.ToString());
			}
		}
		
		// Links close here, before any message: quit and login close battle and community links,
		// while main closes only the battle link. ShowBattleMessage shows the text and stops
		// without _Process.
		switch( _process_type )
		{
			case fcE_PROCESS_NAK_TYPE.GameQuit:
			case fcE_PROCESS_NAK_TYPE.GoToLogin:
			{
				if( fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Battle) == true )
				{
					fcSingleton<fcNetManager>.Instance.NetClose( fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle );
				}
				if( fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Community) == true )
				{
					fcSingleton<fcNetManager>.Instance.NetClose( fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Community );
				}
			}break;
			case fcE_PROCESS_NAK_TYPE.GoToMain:
			{
				if( fcSingleton<fcNetManager>.Instance.IsConnected(fcE_NET_TYPE.Battle) == true )
				{
					fcSingleton<fcNetManager>.Instance.NetClose( fcE_NET_CLOSE_TYPE.None, fcE_NET_TYPE.Battle );
				}
			}break;
			case fcE_PROCESS_NAK_TYPE.ShowBattleMessage:
			{
				// 대결 관련 메시지를 표시
				fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, s );
				return;
			}
		}
		
		// 대기방을 찾지 못했을 경우!이때는 프로세스 없이 그냥 넘어간다.(다른 유저는 진행되어야 하니까.)
		if( _nak_type == fcE_NAK_TYPE.CANNOT_FOUND_BATTLEROOM )
		{
			// A missing battle room runs the reaction immediately, without showing the message.
			_Process(_process_type);
			return;
		}

		// 중복 로그인일 경우 처리
		if(_nak_type == fcE_NAK_TYPE.DUPLICATED_LOGIN)
		{
			// On duplicate login, NO turns the reaction into GameQuit before _Process; YES keeps
			// the reaction as sent.
			fcMsgBox.Show(fcMsgBox.MBType.YES_NO, s,
			              (fcMsgBox.MBResult result)=> 
			              {
							if( result == fcMsgBox.MBResult.NO ) 
								_process_type = fcE_PROCESS_NAK_TYPE.GameQuit;

							_Process(_process_type);
			              });
			return;
		}

		// 기존에 작성되어 있던 나머지 케이스 처리
		fcMsgBox.Show( fcMsgBox.MBType.OK_ONLY, s, (fcMsgBox.MBResult result)=> { _Process(_process_type); }, 0, fcMsgBox.fcE_Close_Type.Auto );
	}

	/// <summary>
	/// Maps the reaction to a game action; other types do nothing here. GoToMain changes scene only
	/// when not already on the main scene.
	/// </summary>
	private void _Process( fcE_PROCESS_NAK_TYPE type )
	{
		switch( type )
		{
		case fcE_PROCESS_NAK_TYPE.GameQuit:
			fcSingleton<fcGameManager>.Instance.Quit();
			break;
		case fcE_PROCESS_NAK_TYPE.GoToLogin:
			// 강제 종료는 로그아웃을 해준다.
			fcSingleton<fcGameManager>.Instance.Logout();
			break;
		case fcE_PROCESS_NAK_TYPE.GoToMain:
			{
				if( fcSingleton<fcSceneManager>.Instance.p_current_game_scene != fcE_GAMESCENE_TYPE.MainScene )
					fcSingleton<fcSceneManager>.Instance.ChangeScene( fcE_GAMESCENE_TYPE.MainScene, null );
			}
			break;
		}
	}
}
