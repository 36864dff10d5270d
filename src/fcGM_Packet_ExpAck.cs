/*
 * Applies an experience update, taken from packet bytes or the constructor, only for the local
 * player. It then refreshes the static main-scene UI when the main scene is active.
 */
using UnityEngine;

public class fcGM_Packet_ExpAck : fcGameMessage
{
	ulong _player_no = 0;
	long _exp = 0;
	
	public fcGM_Packet_ExpAck() { }
	public fcGM_Packet_ExpAck( ulong player_no, long exp )
	{
		_player_no = player_no;
		_exp = exp;
	}
	
	public override void SetData(byte[] pData)
	{
		fcPacket_ExpAck rPacket = new fcPacket_ExpAck();
		rPacket.ByteToPacket( pData );
		
		_player_no = rPacket.player_no;
		_exp = rPacket.exp;
	}
	
	public override void Update()
	{
		// Updates for any other player number are ignored.
		if( _player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no )
		{
			fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp = _exp;

			if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
			{
				fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.new_M_Scene_Static, null, null, false );
			}
		}
	}
}
