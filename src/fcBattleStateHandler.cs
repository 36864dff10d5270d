/*
 * Singleton state machine for the battle room. Awake registers the instance and adds one component
 * per battle state, keyed by the type each reports. ChangeState calls Out on the current state and
 * switches, sets the parameter and enters the new state only in Out's completion callback. With no
 * current state, it switches at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcBattleStateHandler : MonoBehaviour {

	private fcBaseState _current_state;
	private Dictionary<System.Enum, fcBaseState> _state_table = new Dictionary<System.Enum, fcBaseState>();
	
	private static fcBattleStateHandler _instance = null;
	/// <summary>
	/// Count marks that no state has been entered yet.
	/// </summary>
	private fcE_BATTLEROOM_STATE _battle_room_state = fcE_BATTLEROOM_STATE.Count;

	public static fcBattleStateHandler GetInst()
	{
		return _instance;
	}

	public fcBaseState GetCurrentState()
	{
		return _current_state;
	}
	
	public fcE_BATTLEROOM_STATE GetBattleRoomState()
	{
		return _battle_room_state;
	}
	
	public fcBaseState GetState(System.Enum eType)
	{
		// Throws KeyNotFoundException for a type that was never registered.
		return _state_table[eType];
	}

	public void ChangeState(fcE_BATTLEROOM_STATE new_state, int param = 0)
	{
		// A state that is not registered is ignored without error.
		if (_state_table.ContainsKey(new_state) == true)
		{
			if (_current_state != null)
			{
				_current_state.Out(()=>{
					_current_state = _state_table[new_state];
					_state_table[new_state].SetParam(param);
					_state_table[new_state].Enter();
				});
			}
			else
			{
				_current_state = _state_table[new_state];
				_current_state.SetParam(param);
				_current_state.Enter();
			}
			// Updated immediately, while _current_state changes only after Out completes, so the
			// two can differ during an exit animation.
			_battle_room_state = new_state;
		}
	}
	
	void Awake()
	{
		_instance = this;

		AddState<fcBattleAttack>();
		AddState<fcBattleBattleWait>();
		AddState<fcBattleGameClear>();
		AddState<fcBattleGameStart>();
		AddState<fcBattleNewCard>();
		AddState<fcBattleSelectSkill>();
		AddState<fcBattleShuffle>();
		AddState<fcBattleTurnChange>();
		AddState<fcBattleUseSkill>();
		AddState<fcBattleWait>();
		AddState<fcBattleGiveUp>();
	}
	
	void AddState<T>() where T : fcBaseState
	{
		T temp = gameObject.AddComponent<T>();
		// Two state classes that report the same type would make Add throw.
		_state_table.Add(temp.GetStateType(), temp);
	}
}
