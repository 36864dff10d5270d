/*
 * Holds the current jackpot gold and the announcement data for the player who won it. Init zeroes
 * the gold and installs new herald data, whose text and display expiry are handled by
 * fcJackpotHeraldData.
 */
using System;
using fcPacket.Data;

public class fcJackpotInfo
{
	private ulong _jackpot_gold;

	private fcJackpotHeraldData _jackpot_herald;

	public fcJackpotInfo()
	{
	}

	/// <summary>
	/// 잭팟 골드
	/// </summary>
	public ulong p_jackpot_gold
	{ 
		get{ return _jackpot_gold;}
		set{ _jackpot_gold = value;}
	}

	/// <summary>
	/// 잭팟 습득 유저 정보
	/// </summary>
	public fcJackpotHeraldData p_jackpot_herald
	{ 
		get{ return _jackpot_herald;}
		set{ _jackpot_herald = value;}
	}

	public void Init(fcJackpotHeraldData herald_data)
	{
		_jackpot_gold		= 0;		// 서버에서는 0으로 내림
		_jackpot_herald		= herald_data;
	}
}

public class fcJackpotHeraldData
{
	public string	_nickname;
	public int		_nickcode;
	public long		_jackpot_reward;

	/// <summary>
	/// DateTime.MinValue marks an expiry that is not yet set, and IsEndTime reports false until
	/// SetExpireTime runs.
	/// </summary>
	public DateTime	_expire_time = DateTime.MinValue;

	public fcJackpotHeraldData()
	{
	}

	public string GetText()
	{
		// Only the first Replace names the text key, and the next two pass just a placeholder and
		// a value. They rely on fcGameText carrying the text between calls, and the result is then
		// read from p_temp_text.
		fcGameText.Replace("GT_Jackpot_Herald", "{nickname}", _nickname);
		fcGameText.Replace("{nickcode}", fcStringFormat.NickCodeToString(_nickcode));
		fcGameText.Replace("{gold}", fcStringFormat.NumberWithComma(_jackpot_reward));

		return fcGameText.p_temp_text;
	}

	public bool IsSetExpireTime()
	{
		return _expire_time != DateTime.MinValue;
	}

	public void SetExpireTime()
	{
		// The expiry is the timer's current time plus the configured herald display seconds, so
		// calling this again moves the expiry later.
		_expire_time = fcSingleton<fcTimer>.Instance.Now().AddSeconds(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.JackpotHeraldTime));
	}

	public bool IsEndTime()
	{
		if(!IsSetExpireTime())
		{
			return false;
		}

		return fcSingleton<fcTimer>.Instance.Now() >= _expire_time;
	}
}
