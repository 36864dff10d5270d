/*
 * Handles a jackpot announcement. SetData copies the winner's nickname, nick code, reward and the
 * jackpot gold. Update stores a new herald record in the jackpot info and shows it on the main or
 * battle scene. It also updates the jackpot gold.
 */
using UnityEngine;

/// <summary>
/// 전광판 정보 전달
/// </summary>
public class fcGM_Packet_HeraldAck : fcGameMessage
{
	int _nickcode = 0;
	long _jackpot_reward = 0;
	long _jackpot_gold = 0;
	string _nickname = string.Empty;

	public fcGM_Packet_HeraldAck() { }

	public override void SetData(byte[] pData)
	{
		fcPacket_HeraldAck rPacket = new fcPacket_HeraldAck();
		rPacket.ByteToPacket( pData );
		
		_nickname = fcNetManager.ConvertString( rPacket.nickname );
		_nickcode = rPacket.nickcode;
		_jackpot_reward = rPacket.jackpot_reward;
		_jackpot_gold = rPacket.jackpot_gold;
	}

	public override void Update()
	{
		fcJackpotHeraldData _herald_data = new fcJackpotHeraldData();
		_herald_data._nickname = _nickname;
		_herald_data._nickcode = _nickcode;
		_herald_data._jackpot_reward = _jackpot_reward;

		fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_herald = _herald_data;

		if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
		{
			fcSingleton<fcUIManager>.Instance.Show( fcUIBase.UIType.M_UI_Jackpot_Herald, null, _herald_data.GetText(), false );
		}
		else
		{
			// Only off the main scene is an expire time set. The herald is shown only in the
			// battle scene; in other scenes it is just stored.
			_herald_data.SetExpireTime();

			if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.BattleScene)
			{
				fcSingleton<fcUIManager>.Instance.Show( fcUIBase.UIType.B_UI_Jackpot_Herald, null, _herald_data.GetText(), false );
			}
		}

		// 유저 골드 정보 갱신
		fcSingleton<fcPlayerInfo>.Instance.p_jackpot_info.p_jackpot_gold = (ulong)_jackpot_gold;
		// The jackpot gold is refreshed on screen only in the main scene; elsewhere only the
		// stored value changes.
		if(fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
		{
			fcSingleton<fcUIManager>.Instance.RefreshUI( fcUIBase.UIType.M_UI_Jackpot_Gold, null, null, false );
		}
	}
}
