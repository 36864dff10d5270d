/*
 * Carries a big wheel spin result built by its constructor rather than from bytes. On Update it
 * passes rank, slot, winnings and starting balances to fcBigWheelManager to start the spin.
 */
using UnityEngine;

/// <summary>
/// 큰 수레바퀴 결과 정보 전달
/// </summary>
public class fcGM_Packet_BigWheelResult : fcGameMessage
{
	int						_win_slot_index = 0;
	long					_win_gold = 0;
	long					_win_chip = 0;

	long					_start_gold = 0;
	long					_start_chip = 0;

	fcBigWheelManager.Rank	_win_rank = fcBigWheelManager.Rank.None;
	
	public fcGM_Packet_BigWheelResult( fcBigWheelManager.Rank win_rank, int win_slot_index, long win_gold, long win_chip, long start_gold, long start_chip )
	{
		_win_slot_index = win_slot_index;
		_win_gold = win_gold;
		_win_chip = win_chip;
		_win_rank = win_rank;
		_start_chip = start_chip;
		_start_gold = start_gold;
	}
	
	public override void Update()
	{
		fcSingleton<fcBigWheelManager>.Instance.StartSpin( _win_rank, _win_slot_index, _win_gold, _win_chip, _start_gold, _start_chip );
	}
}
