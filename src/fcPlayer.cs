/*
 * Models a player for menus and battle. fcPlayer is built either from login data or from explicit
 * values, and keeps a fcPlayerStat struct by value in a field so its properties read and write the
 * struct's members directly; gold, carat and chip counts live in the inventory instead. Battle
 * state is a hand list and a bank list of fcCardInfo, cleared and reset by InitBattle, then
 * changed through AddCard, RemoveCard, SetShowCard and SetBuffCard. fcCardInfo's static helpers
 * search and remove cards in such lists, and level and experience text is derived from the data
 * manager's tables.
 */
using System.Collections.Generic;


/// <summary>
/// Copied on assignment, so fcPlayer must change it through its _player_stat field, as its
/// properties do, rather than through a copy.
/// </summary>
public struct fcPlayerStat
{
    public int _hp;
    public int _max_hp;
    public long _game_gold;

    public long _exp;
    public int _icon_key;
    public int _card_image_key;
    public int _nation_key;

    public bool _first_player;
    public int _full_card_turn_count;

    public ulong _target_player_no;

    public void InitBattle()
    {
        // Max HP comes from data, HP starts full and battle gold at zero; -1 for the full-card
        // turn count and 0 for the target player are the reset values.
        _max_hp = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.PlayerBaseHp);
        _hp = _max_hp;
        _game_gold = 0;

        _first_player = false;
        _full_card_turn_count = -1;
        _target_player_no = 0;
    }

    /// <summary>
    /// Overwrites every field, including exp and the icon, card image and nation keys, with the
    /// server's battle info.
    /// </summary>
    public void SetInfo(PlayerBattleInfo info)
    {
        _hp = info.hp;
        _max_hp = info.max_hp;
        _game_gold = info.game_gold;

        _exp = info.exp;
        _icon_key = info.icon_key;
        _card_image_key = info.card_image_key;
        _nation_key = info.nation_key;

        _first_player = info.first_player;
        _full_card_turn_count = info.full_card_turn_count;

        _target_player_no = info.target_player_no;
    }
}

public class fcCardInfo
{
    public int _card_uid;
    public fcDataInfoCard _data_card;

    public bool _is_show;
    public int _attack_buff;

    public fcCardInfo(int uid = 0, fcDataInfoCard data_card = null, bool is_show = false, int attack_buff = 0)
    {
        _card_uid = uid;
        _data_card = data_card;
        _is_show = is_show;
        _attack_buff = attack_buff;
    }


    public static void RemoveCardByUid(List<fcCardInfo> card_info_list, int card_uid)
    {
        // The break is required: removing from the list inside foreach would make the next
        // iteration throw; only the first match is removed.
        foreach (fcCardInfo info in card_info_list)
        {
            if (info._card_uid == card_uid)
            {
                card_info_list.Remove(info);
                break;
            }
        }
    }

    public static void RemoveCardByData(List<fcCardInfo> card_info_list, fcDataInfoCard data_card)
    {
        foreach (fcCardInfo info in card_info_list)
        {
            // Matches with == on the data object, removing only the first match.
            if (info._data_card == data_card)
            {
                card_info_list.Remove(info);
                break;
            }
        }
    }

    public static void RemoveCardByType(List<fcCardInfo> card_info_list, fcE_CARD_TYPE card_type)
    {
        // Matches are gathered first and removed in a second pass, because the list cannot change
        // while foreach walks it; all matches are removed.
        List<fcCardInfo> RemoveInfoList = new List<fcCardInfo>();
        foreach (fcCardInfo info in card_info_list)
        {
            if (info._data_card.p_card_type == card_type)
            {
                RemoveInfoList.Add(info);
            }
        }

        foreach (fcCardInfo info in RemoveInfoList)
        {
            card_info_list.Remove(info);
        }
    }

    /// <summary>
    /// Returns the first card of the type, or null when none is present.
    /// </summary>
    public static fcCardInfo FindCardByType(List<fcCardInfo> card_info_list, fcE_CARD_TYPE card_type)
    {
        foreach (fcCardInfo info in card_info_list)
        {
            if (info._data_card.p_card_type == card_type)
            {
                return info;
            }
        }

        return null;
    }
}

public class fcPlayer
{
    //생성시 설정
    protected string _name = string.Empty;
    protected int _nickname_code;
    protected int _battle_uid;
    protected ulong _player_no;
    private bool _is_allow_observer = false;//대진표 일 때 관전 허용. 서버가 요구 했을 때만 바꿔주면 돼서 private.
    private long _season_gold;

	/// <summary>
	/// Starts with four zero slots; SetEmoticonDeck writes into an existing slot, so an index
	/// outside the list throws.
	/// </summary>
	private List<int> _emoticon_deck = new List<int>(){0,0,0,0};

    private string _cs_code = string.Empty;

    protected fcE_PLAYER_STATUS_TYPE _battle_status = fcE_PLAYER_STATUS_TYPE.None;

    protected fcPlayerStat _player_stat = new fcPlayerStat();

    //상점 관련
    protected fcPlayerInventory _inventory = new fcPlayerInventory();

    // Battle
    protected List<fcCardInfo> _card_list = new List<fcCardInfo>();
    protected List<fcCardInfo> _bank_card_list = new List<fcCardInfo>();


    public fcPlayer(fcPlayerLoginInfo login_info)
    {
        _player_no = login_info._player_no;
        p_exp = login_info._player_exp;

        _battle_uid = 0;
        _name = login_info._nick_name;
        _nickname_code = login_info._nick_code;
        p_icon_key = login_info._player_icon_key;
        p_card_image_key = login_info._player_card_image_key;
        p_nation_key = login_info._player_nation;
        _emoticon_deck = login_info._emoticon_dec;
        _is_allow_observer = login_info._is_allow_abserve;
        _season_gold = login_info._season_gold;
        _cs_code = login_info._cs_code;

        // The inventory is filled from the login item list, so p_gold and the other currency
        // properties read from it afterwards.
        _inventory.Init(login_info._item_list);
    }

    public fcPlayer(string name, int nick_code, long player_exp, long gold,  ulong player_no = 0, int battle_uid = 0)
    {
		_player_no = player_no;
		p_exp = player_exp;

        _battle_uid = battle_uid;
		_name = name;
		_nickname_code = nick_code;
		// Init must run before p_gold is set, since p_gold stores the amount as an inventory item.
		_inventory.Init();
        p_gold = gold;
    }

	public string p_name { get { return _name; } set { _name = value; } }
    public int p_nickname_code { get { return _nickname_code; } set { _nickname_code = value; } }

	public int p_battle_uid { get { return _battle_uid; } set { _battle_uid = value; } }

	public ulong p_player_no { get { return _player_no; } set { _player_no = value; } }

	//게임 레벨
	public string GetLevelToString(bool show_only_num = false)
	{
        if (show_only_num == true)
        {
            return fcSingleton<fcDataManager>.Instance.GetPlayerLevel(p_exp).ToString();
        }
        else
        {
		    // Levels at or above the data manager's max level show "MAX" instead of "Lv." plus the
		    // number; show_only_num always returns the plain number.
		    return fcSingleton<fcDataManager>.Instance.GetPlayerLevel(p_exp) >= fcSingleton<fcDataManager>.Instance.GetPlayerMaxLevel() ? "MAX" : "Lv." + fcSingleton<fcDataManager>.Instance.GetPlayerLevel(p_exp);
        }
	}

	/// <summary>
	/// 현재 경험치 정보
	/// </summary>
	public string GetCurrentExpInfo()
	{
		int level = fcSingleton<fcDataManager>.Instance.GetPlayerLevel(p_exp);
		if (level >= fcSingleton<fcDataManager>.Instance.GetPlayerMaxLevel())
		{
			// At max level both sides show that level's starting exp and the percentage is fixed
			// at 100%.
			long _data_start_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(fcSingleton<fcDataManager>.Instance.GetPlayerMaxLevel());
			return fcStringFormat.GetNumberOneDigitToString(_data_start_exp) + " / " + fcStringFormat.GetNumberOneDigitToString(_data_start_exp) + " (100%)";
		}

        long exp = p_exp - fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level);
        long next_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level + 1) - fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level);

		// The ratio is multiplied by 1000, truncated and divided by 10 to keep one decimal:
		// 0.12345 gives 123 and then 12.3%.
		return fcStringFormat.GetNumberOneDigitToString(exp) + " / " + fcStringFormat.GetNumberOneDigitToString(next_exp)  + " (" + ((int)((GetExpPercent_0To1() * 1000)) / 10f) + "%)";
	}

    /// <summary>
    /// 현재 레벨에서의 EXP퍼센트
    /// </summary>
    public float GetExpPercent_0To1()
    {
        int level = fcSingleton<fcDataManager>.Instance.GetPlayerLevel(p_exp);
        if (level >= fcSingleton<fcDataManager>.Instance.GetPlayerMaxLevel())
        {
            return 1.0f;
        }

        // Progress is exp earned since the current level's start over the span to the next level's
        // start; for example start 100, next 300 and p_exp 150 give 50 / 200 = 0.25.
        long exp = p_exp - fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level);
        long next_exp = fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level + 1) - fcSingleton<fcDataManager>.Instance.GetPlayerStartExp(level);

        return (float)((double)exp / (double)next_exp);
    }

	public long p_exp
	{
		get { return _player_stat._exp; }
		set { _player_stat._exp = value; }
	}

	public int p_icon_key
	{
		get { return _player_stat._icon_key; }
		set { _player_stat._icon_key = value; }
	}

	public int p_card_image_key
	{
		get { return _player_stat._card_image_key; }
		set { _player_stat._card_image_key = value; }
	}


	public bool p_first_player
	{
		get { return _player_stat._first_player; }
		set { _player_stat._first_player = value; }
	}

	public int p_full_card_turn_count
	{
		get { return _player_stat._full_card_turn_count; }
		set { _player_stat._full_card_turn_count = value; }
	}

	public ulong p_target_player_no
	{
		get { return _player_stat._target_player_no; }
		set { _player_stat._target_player_no = value; }
	}

	public bool p_is_observer
	{
		// Derived, not stored: true whenever p_target_player_no is nonzero.
		get { return p_target_player_no != 0; }
	}


	public int p_nation_key
	{
		get 
		{ 
			// A key of zero or below is normalized to 1 and written back, so the getter changes
			// state.
			if (_player_stat._nation_key <= 0)
			{
				_player_stat._nation_key = 1;
			}
			return _player_stat._nation_key; 
		}
		set { _player_stat._nation_key = value; }
	}

    public string p_nation_name
    {
        get 
        {
            // Only keys above 1 are looked up; any other key, or a key without a country entry,
            // shows the GT_Country_ALL text.
            if (_player_stat._nation_key > 1)
            {
                fcDataInfoCountry country = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoCountry>(_player_stat._nation_key, fcE_DATAINFO_TYPE.Country);
                if (country != null)
                {
                    return country.p_country_name;
                }
            }
            return fcSingleton<fcGameText>.Instance.GetText("GT_Country_ALL");
        }
    }

	public List<int> p_emoticon_deck { get { return _emoticon_deck; } set { _emoticon_deck = value; } }
	public void SetEmoticonDeck(int idx, int key)
	{
		_emoticon_deck[idx] = key;
	}

	public bool p_is_allow_observer { get { return _is_allow_observer; } set { _is_allow_observer = value; } }
	public long p_season_gold { get { return _season_gold; } set { _season_gold = value; } }

	public string p_cs_code {get { return _cs_code; } }

	/// <summary>
	/// 현재 레벨에서 업글 할 때 얻는 보상 골드의 계산식
	/// num.f1 : 초기 뿌려지는 골드 값
	/// num.f2 : 숫자 클 수 록 캐릭터 레벨별 간격이 멀어짐 (최초, 최대 레벨에 도달하는데 시간이 더 오래걸림)
	/// </summary>
	/// <returns></returns>
	public long GetLevelRewardGold(int rate)
	{
        return fcSingleton<fcDataManager>.Instance.GetRewardGold(p_exp, rate);
	}


	//상점 인벤토리
	public fcPlayerInventory p_inventory { get { return _inventory; } }

    /// <summary>
    /// These currency values live in the inventory, not in fields here; the setters pass 0 as the
    /// third argument.
    /// </summary>
    public long p_gold { get { return p_inventory.GetItemCount(fcE_ITEM_TYPE.Gold); } set { p_inventory.SetItemCount(fcE_ITEM_TYPE.Gold, value, 0); } }
    public long p_carat { get { return p_inventory.GetItemCount(fcE_ITEM_TYPE.Carat); } set { p_inventory.SetItemCount(fcE_ITEM_TYPE.Carat, value, 0); } }
    public long p_chip { get { return p_inventory.GetItemCount(fcE_ITEM_TYPE.Chip); } set { p_inventory.SetItemCount(fcE_ITEM_TYPE.Chip, value, 0); } }

	// Battle
    public bool IsAIPlay() 
    {
        // _player_no is unsigned, so <= 0 means exactly 0; a player with no number, or any status
        // other than Battle, counts as AI-played.
        if (_player_no <= 0 || _battle_status != fcE_PLAYER_STATUS_TYPE.Battle)
        {
            return true;
        }

        return false;
    }

    public fcE_PLAYER_STATUS_TYPE p_battle_status
    {
        get { return _battle_status; }
        set { _battle_status = value; }
    }

    public int p_hp
	{
		get { return _player_stat._hp; }
	}

    public int p_max_hp
	{
		get { return _player_stat._max_hp; }
	}

    public long p_game_gold
	{
		get { return _player_stat._game_gold; }
		set { _player_stat._game_gold = value; }
	}

    public List<fcCardInfo> p_card_list { get { return _card_list; } }

    public virtual int GetHaveCardCount() 
    { 
        // Counts cards held by the card manager for this battle uid, not the entries of
        // _card_list.
        return fcCardMgr.GetInst().GetCards(_battle_uid, true).Count;
    }


    public List<fcCardInfo> p_bank_card_list { get { return _bank_card_list; } }

    public int GetBankCardCount()
    {
        return _bank_card_list.Count;
    }

    public virtual void InitBattle()
    {
        // Both lists are cleared before the stats reset; this overload takes HP from data, the
        // next one takes all stats from server info.
        _card_list.Clear();
        _bank_card_list.Clear();
        _player_stat.InitBattle();
    }

    public void InitBattle(PlayerBattleInfo info)
    {
        _card_list.Clear();
        _bank_card_list.Clear();
        _player_stat.SetInfo(info);
    }

    /// <summary>
    /// Appends without checking for duplicate uids.
    /// </summary>
    public void AddCard(List<fcCardInfo> card_list, bool is_bank = false)
    {
        if (is_bank == true)
        {
            _bank_card_list.AddRange(card_list);
        }
        else
        {
            _card_list.AddRange(card_list);
        }
    }

    public void RemoveCard(int card_uid, bool is_bank = false)
    {
        if (is_bank == true)
        {
            fcCardInfo.RemoveCardByUid(_bank_card_list, card_uid);
        }
        else
        {
            fcCardInfo.RemoveCardByUid(_card_list, card_uid);
        }
    }


    public void RemoveCardAll(bool is_bank = false)
    {
        if (is_bank == true)
        {
            _bank_card_list.Clear();
        }
        else
        {
            _card_list.Clear();
        }
    }


    /// <summary>
    /// Each uid removes at most one card; uids not found are ignored.
    /// </summary>
    public void RemoveCard(List<int> card_uid_list, bool is_bank = false)
    {
        foreach (int uid in card_uid_list)
        {
            RemoveCard(uid, is_bank);
        }
    }

    public void SetShowCard(List<fcCardInfo> card_info_list)
    {
        foreach (fcCardInfo card_info in card_info_list)
        {
            // Marks the passed object and also the hand entry with the same uid, since they may be
            // separate objects.
            card_info._is_show = true;

            fcCardInfo find_info = _card_list.Find(delegate(fcCardInfo key)
            {
                return key._card_uid == card_info._card_uid;
            }
            );

            if (find_info != null)
            {
                find_info._is_show = true;
            }
        }
    }

    public void SetBuffCard(fcCardInfo card_info, int buff_rate)
    {
        // Only the first hand card with the same uid is updated; if none matches, nothing changes.
        fcCardInfo find_info = _card_list.Find(delegate(fcCardInfo key)
        {
            return key._card_uid == card_info._card_uid;
        }
        );

        if (find_info != null)
        {
            find_info._attack_buff = buff_rate;
        }
    }

    public void SetHp(int hp, int max_hp)
    {
        _player_stat._hp = hp;
        _player_stat._max_hp = max_hp;
    }


    public int GetAttackBuffRate(fcE_HAND_RANK_TYPE attack_type, List<fcDataInfoCard> attack_card_list)
    {
        int BuffRate = 0;
        // Only hand types that are not None and order below KINGS_RECURRENCE in the enum receive
        // buffs; other types give 0.
        if (attack_type != fcE_HAND_RANK_TYPE.None && attack_type < fcE_HAND_RANK_TYPE.KINGS_RECURRENCE)
        {
            foreach (fcDataInfoCard data_card in attack_card_list)
            {
                // Cards are matched by data object, first match only, and only positive buffs add:
                // buffs of 10, 0 and 5 on three matched cards give 15.
                fcCardInfo find_info = _card_list.Find(delegate(fcCardInfo x)
                {
                    return x._data_card == data_card;
                }
                );

                if (find_info != null)
                {
                    if (find_info._attack_buff > 0)
                    {
                        BuffRate += find_info._attack_buff;
                    }
                }
            }
        }
        return BuffRate;
    }
}
