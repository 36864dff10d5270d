/*
 * Tracks the local player's friend-battle waiting state in a Unity component singleton that is
 * created lazily. WaitBattleRequest stores the friend who was asked and sets the Wait_Request
 * state. It then computes an expiry from the game timer plus a configured wait time and starts a
 * coroutine that checks the clock every frame. If the expiry passes while the state is still not
 * None, AutoCancel clears the state, hides the loading indicator and sends a cancel packet with
 * the expiration reason. The accept side is set and cleared separately through
 * ChangeBattleWaitStateToAccept and ChangeBattleWaitStateToNone.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using fcPacket;
using fcPacket.Data;


public class fcFriendBattleInfo : MonoBehaviour
{
	/// <summary>
	/// Assigned only inside Instance: the first access creates a new GameObject with this
	/// component, and later accesses return the same object.
	/// </summary>
	private static fcFriendBattleInfo	_instance = null;

	private ulong 						_want_battle_friend_no_for_request;					// 내가 배틀을 요청한 친구 정보
	private long						_want_battle_friend_no_for_accept;					// 배틀 요청해온 친구 정보

	private fcE_Battle_Wait_State		_battle_wait_state = fcE_Battle_Wait_State.None;	// 배틀 대기 상태 (수락 대기, 요청 대기)

	/// <summary>
	/// Set by WaitBattleRequest and compared against the timer's current time on every pass of the
	/// coroutine.
	/// </summary>
	private DateTime					_battle_wait_expiration_time;						// 배틀 대기 종료 시점 (시스템 만료)


	// Instance
	public static fcFriendBattleInfo Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject obj = new GameObject("fcFriendBattleInfo");
				_instance = obj.AddComponent<fcFriendBattleInfo>();
			}

			return _instance;
		}
	}


	public ulong p_want_battle_friend_no_for_request
	{
		get
		{
			return _want_battle_friend_no_for_request;
		}
	}



	#region > Check
	//---------------------------------------------------------------------------
	// Check Battle Wait State
	//---------------------------------------------------------------------------
	public bool IsEqualBattleWaitState(fcE_Battle_Wait_State state)
	{
		return (_battle_wait_state == state);
	}


	//---------------------------------------------------------------------------
	// Check Battle Wait Friend No
	//---------------------------------------------------------------------------
	public bool IsEqualFriendNo(long want_friend_no)
	{
		return (_want_battle_friend_no_for_accept == want_friend_no);
	}


	//---------------------------------------------------------------------------
	// Chnage Battle Wait State To None
	//---------------------------------------------------------------------------
	public void ChangeBattleWaitStateToNone()
	{
		_battle_wait_state = fcE_Battle_Wait_State.None;
		// Zeroing the stored requester means IsEqualFriendNo afterwards matches only a call made
		// with 0.
		_want_battle_friend_no_for_accept = 0L;
	}


	//---------------------------------------------------------------------------
	// Change Battle Wait State To Accept
	//---------------------------------------------------------------------------
	public void ChangeBattleWaitStateToAccept(long want_friend_no)
	{
		_battle_wait_state = fcE_Battle_Wait_State.Wait_Accept;
		_want_battle_friend_no_for_accept = want_friend_no;
	}
	#endregion


	#region > Battle Request
	//---------------------------------------------------------------------------
	// Battle Request
	//---------------------------------------------------------------------------
	public void WaitBattleRequest(ulong want_friend_no)
	{
		_want_battle_friend_no_for_request	= want_friend_no;
		_battle_wait_state					= fcE_Battle_Wait_State.Wait_Request;
		// For example, a configured wait of 30 gives an expiry 30 seconds after the timer's
		// current time.
		_battle_wait_expiration_time		= fcSingleton<fcTimer>.Instance.Now().AddSeconds(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.BattleFriendMatchingWaitTime));

		StartCoroutine("CheckingBattleRequestWaitTime");
	}


	/// <summary>
	/// Yields once per frame; setting the state to None anywhere ends the loop on its next pass,
	/// and otherwise reaching the expiry triggers AutoCancel.
	/// </summary>
	IEnumerator CheckingBattleRequestWaitTime()
	{
		while (_battle_wait_state != fcE_Battle_Wait_State.None)
		{
			// Auto Cancel
			if (fcSingleton<fcTimer>.Instance.Now() >= _battle_wait_expiration_time)
			{
				AutoCancel();
				break;
			}

			yield return null;
		}
	}


	void AutoCancel()
	{
		// The guard stops a cancel packet from being sent when the state was already None.
		if (_battle_wait_state != fcE_Battle_Wait_State.None)
		{
			_battle_wait_state = fcE_Battle_Wait_State.None;

			fcUI_Loading_Indicator.GetInst().Hide();
			// Reports the cancel for the friend stored by the last WaitBattleRequest, with the
			// expiration reason.
			fcWebPacketHandler_Friend.WebPacket_CancelBattleFriend(fcSingleton<fcPlayerInfo>.Instance.p_player_no, _want_battle_friend_no_for_request, fcE_Battle_Cancel_Reason_State.Wait_Expiration_time);
		}
	}
	#endregion
}
