/*
 * Plain holder for one battle room's values: mission data, turn count, times, attack values, gold
 * amounts and bet level. Each field is exposed through a property with no validation, so any
 * value, including negatives, is stored as given. Init resets most fields for a new battle.
 */
using UnityEngine;

public class fcBattleRoomData  {

	fcDataInfoMission _data_mission;
	int _turn_count;
	float _battle_time;
	float _game_play_time;

	int _turn_battle_uid;

	int _base_attack_value;
    int _turn_plus_attack_rate;

    long _battle_gold;
    long _last_battle_gold;
    long _current_betting_gold;
    int _current_betting_rate;
    /// <summary>
    /// Starts at 1 rather than 0, and Init restores it to 1, unlike the other counters.
    /// </summary>
    int _battle_bet_level = 1;

    bool _is_show_attack_order;

    long _reward_gold;
    long _jackpot_gold;
    long _pre_battle_saving_gold;
    
    public fcBattleRoomData()
	{

	}

	/// <summary>
	/// Leaves _battle_time, _last_battle_gold, _current_betting_gold and _current_betting_rate
	/// unchanged, so they keep their old values until a caller sets them.
	/// </summary>
	public void Init()
	{
        _data_mission = null;
		_turn_count = 0;
		_game_play_time = 0;

		_turn_battle_uid = 0;

        _base_attack_value = 0;
        _turn_plus_attack_rate = 0;
        _battle_gold = 0;
        _is_show_attack_order = false;

        _reward_gold = 0;
        _jackpot_gold = 0;
        _pre_battle_saving_gold = 0;

        _battle_bet_level = 1;
    }

    /// <summary>
    /// Null after Init until a mission is assigned, so readers must handle null.
    /// </summary>
    public fcDataInfoMission p_data_mission
    {
        get{ return _data_mission; }
        set{ _data_mission = value; }
    }

	public int p_turn_count
    {
        get{ return _turn_count; }
        set{ _turn_count = value; }
    }

	public float p_battle_time
    {
        get{ return _battle_time; }
        set{ _battle_time = value; }
    }

	public float p_game_play_time
    {
        get{ return _game_play_time; }
        set{ _game_play_time = value; }
    }

	public int p_turn_battle_uid
    {
        get{ return _turn_battle_uid; }
        set{ _turn_battle_uid = value; }
    }

    public int p_base_attack_value
    {
        get { return _base_attack_value; }
        set { _base_attack_value = value; }
    }

    public int p_turn_plus_attack_rate
    {
        get { return _turn_plus_attack_rate; }
        set { _turn_plus_attack_rate = value; }
    }

    public long p_battle_gold
    {
        get { return _battle_gold; }
        set { _battle_gold = value; }
    }

    public long p_last_battle_gold
    {
        get { return _last_battle_gold; }
        set { _last_battle_gold = value; }
    }

    public long p_current_betting_gold
    {
        get { return _current_betting_gold; }
        set { _current_betting_gold = value; }
    }

    public int p_current_betting_rate
    {
        get { return _current_betting_rate; }
        set { _current_betting_rate = value; }
    }

    public bool p_is_show_attack_order
    {
        get { return _is_show_attack_order; }
        set { _is_show_attack_order = value; }
    }

    public long p_reward_gold
    {
        get { return _reward_gold; }
        set { _reward_gold = value; }
    }

    public long p_jackpot_gold
    {
        get { return _jackpot_gold; }
        set { _jackpot_gold = value; }
    }

    public long p_pre_battle_saving_gold
    {
        get { return _pre_battle_saving_gold; }
        set { _pre_battle_saving_gold = value; }
    }

    public int p_battle_bet_level
    {
        get { return _battle_bet_level; }
        set { _battle_bet_level = value; }
    }
}
