/*
 * Reinitialises the ad reward info from the last reward time given to the constructor.
 */
using UnityEngine;

public class fcGM_Packet_ReceiveTimeRewardAck : fcGameMessage
{
	long _last_reward_get_time;

	public fcGM_Packet_ReceiveTimeRewardAck ( long last_reward_get_time )
	{
		_last_reward_get_time = last_reward_get_time;
	}

	public override void Update()
	{
		fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.Init( _last_reward_get_time );
	}
}
