/*
 * Applies a list of item counts to the local inventory and refreshes whatever screen shows them.
 * The list comes from packet bytes, from one item given to a constructor, or from a prepared list
 * tagged with the calling UI. Update writes the counts first. On the main scene it then refreshes
 * the currency bar and lobby. In the big wheel scene it resets the gold, chip and betting display
 * when no spin is running.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcGM_Packet_ItemListAck : fcGameMessage
{
	List<fcNetItemInfo> _get_item_list;
	fcUIBase.UIType _call_ui_type;

	public fcGM_Packet_ItemListAck() { }
	public fcGM_Packet_ItemListAck( ulong item_no, int item_key, long item_count, long item_expire_time )
	{
		_get_item_list = new List<fcNetItemInfo>();
		fcNetItemInfo info = new fcNetItemInfo( item_no, item_key, item_count, item_expire_time );
		_get_item_list.Add( info );
	}
	public fcGM_Packet_ItemListAck( List<fcNetItemInfo> get_item_list, fcUIBase.UIType call_ui_type = fcUIBase.UIType.Not_Set )
	{
		_get_item_list = get_item_list;
		_call_ui_type = call_ui_type;
	}
	
	public override void SetData(byte[] pData)
	{
		fcPacket_ItemListAck rPacket = new fcPacket_ItemListAck();
		rPacket.ByteToPacket( pData );

		_get_item_list = new List<fcNetItemInfo>();
		// Only the first info_count entries of info_list are copied.
		for( int i = 0; i < rPacket.info_count; i++ )
		{
			_get_item_list.Add( rPacket.info_list[i] );
		}
	}

	public override void Update()
	{
		// 로컬에 반영시킨다.
		fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.SetItemCount( _get_item_list );

		if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
		{
			// 점핏 슬롯머신 아이템 이외에만 재화 갱신
			if( _call_ui_type != fcUIBase.UIType.M_Popup_SlotMachine )
			{
				fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.new_M_Scene_Static, null, null, false );
			}
		
			// 로비 씬일 때는 로비 씬 갱신
			if( fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Lobby )
			{
				fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_Scene_Lobby, null, null, true );
			}
		}
		else if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BigWheel01)
		{
			//큰 수레바퀴를 돌리지 않은 시점에 패킷을 받았다면,
			if( fcSingleton<fcBigWheelManager>.Instance._is_speen_now == false )
			{
				fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_BigWheelMain>(fcUIBase.UIType.BW_Scene_Main).SetUserGold(   fcSingleton<fcPlayerInfo>.Instance.p_player.p_gold );
				// 칩 정보 갱신
				fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel).SetUICasinoChip( fcSingleton<fcPlayerInfo>.Instance.p_player.p_chip );
				fcSingleton<fcUIManager>.Instance.GetUI<fcUI_BettingPanel>(fcUIBase.UIType.BW_BettingPanel).ResetBetting( );
			}
		}
	}
}
