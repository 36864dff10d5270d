/*
 * Holds the client's game tables as a singleton and builds lookups over them. LoadData reads the
 * GameData_Client binary through fcDataLoader and creates one info object per row of each
 * fcE_DATAINFO_TYPE sheet, keyed by row key in _data_list. It then runs two after-load passes and
 * a sort. The second pass fills the card, skill, hand-rank and nation lists, while the mission,
 * quest, random-group, item-key and other-data caches are filled through the public Add and Set
 * methods. Getters and the random pickers read these caches, and LoadGameDataText calls
 * Load_Trans(null, true) on every loaded object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcDataManager : fcSingleton<fcDataManager>
{
    //Common---------------//
    private fcE_SERVICE_TYPE _service_type;

    /// <summary>
    /// Set only after a fully successful LoadData, and while it is 0 LoadData reloads everything.
    /// Setting it back to 0 therefore forces a reload, and a file whose version is 0 is reloaded on
    /// every call.
    /// </summary>
    public int _data_version = 0;   //base version = 0

    //1. DataInfo
    private Dictionary<int, fcDataInfoBase>[] _data_list = new Dictionary<int, fcDataInfoBase>[(int)fcE_DATAINFO_TYPE.Count]; //"DataInfoType.Exel.xls"와 동일하게 유지할 것.

    //2. Special Data
    private fcOtherData _other_data = new fcOtherData();

    //3. 카드 리스트.
    private List<fcDataInfoCard> _card_list = new List<fcDataInfoCard>();

    //4. 스킬 리스트
    private List<fcDataInfoSkill> _skill_list = new List<fcDataInfoSkill>();

    //5. 패 랭크 리스트
    private Dictionary<fcE_HAND_RANK_TYPE, fcDataInfoHandRank> _hand_rank_list = new Dictionary<fcE_HAND_RANK_TYPE, fcDataInfoHandRank>();

    //6. 미션 프로토 타입 리스트
    private Dictionary<fcE_BATTLE_TYPE, List<fcDataInfoMission>> _mission_list = new Dictionary<fcE_BATTLE_TYPE, List<fcDataInfoMission>>();

    //7. 퀘스트 리스트
    private Dictionary<int, List<fcDataInfoQuest>> _quest_list = new Dictionary<int, List<fcDataInfoQuest>>();

    //8. 기타 리스트
    private Dictionary<fcE_OTHER_DATA_ONE_TYPE, fcDataInfoOtherDataOne> _other_data_one_list = new Dictionary<fcE_OTHER_DATA_ONE_TYPE, fcDataInfoOtherDataOne>();
    /// <summary>
    /// Maps each fcE_OTHER_DATA_ONE_TYPE name to its value. It is built once in the constructor so
    /// AddOtherDataOne can turn a sheet string into the enum.
    /// </summary>
    private Dictionary<string, fcE_OTHER_DATA_ONE_TYPE> _other_data_one_string_list = new Dictionary<string, fcE_OTHER_DATA_ONE_TYPE>();

    //9. 랜덤 그룹 리스트
    private Dictionary<int, fcRandomGroup> _random_group_list = new Dictionary<int, fcRandomGroup>();

    //10. ITEM 타입별 오픈된 아이템 리스트
    private Dictionary<fcE_ITEM_TYPE, int> _item_key_info = new Dictionary<fcE_ITEM_TYPE, int>();

    //11. 미리 사용가능 키값 등록
    private Dictionary<fcE_ITEM_TYPE, List<int>> _default_item_key_list = new Dictionary<fcE_ITEM_TYPE, List<int>>();

    //4. 아이콘 키값 리스트
    private List<int> _icon_key_list = new List<int>();
    /// <summary>
    /// 0 means not yet set, so SetItemKeyInfo keeps the first default player icon with a nonzero
    /// key; LoadData resets it to 0.
    /// </summary>
    private int _default_player_icon = 0;

    //5. 카드 이미지 리스트.
    private List<int> _card_image_key_list = new List<int>();
    /// <summary>
    /// Follows the same rule as _default_player_icon, for card images.
    /// </summary>
    private int _default_card_image_key = 0;

    //6. 국가 키 리스트
    private List<int> _nation_key_list = new List<int>();

    //--------------------------------------------------------------------------------------
    public fcDataManager()
    {
        // Creates one empty dictionary per data info type, indexed by the enum's int value. Count
        // sets the array length, so every real type must sit below it.
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            _data_list[i] = new Dictionary<int, fcDataInfoBase>();
        }

        var values = Enum.GetValues(typeof(fcE_OTHER_DATA_ONE_TYPE));
        foreach (fcE_OTHER_DATA_ONE_TYPE type in values)
        {
            _other_data_one_string_list.Add(type.ToString(), type);
        }
    }

    //-------------------------------------------------------------------------------------
    public fcE_SERVICE_TYPE p_service_type
    {
        get
        {
            return _service_type;
        }
    }

    public Dictionary<int, fcDataInfoBase> GetDataInfoList(fcE_DATAINFO_TYPE data_type)
    {
        // Returns the live dictionary, not a copy, so callers' changes alter the manager's data.
        return _data_list[(int)data_type];
    }

    public fcOtherData p_other_data
    {
        get
        {
            return _other_data;
        }
    }

    public List<fcDataInfoCard> p_card_list
    {
        get
        {
            return _card_list;
        }
    }

    public List<fcDataInfoSkill> p_skill_list
    {
        get
        {
            return _skill_list;
        }
    }

    public Dictionary<int, List<fcDataInfoQuest>> p_quest_list
    {
        get
        {
            return _quest_list;
        }
    }

    public int p_default_player_icon
    {
        get
        {
            return _default_player_icon;
        }
    }

    public int p_default_card_image_key
    {
        get
        {
            return _default_card_image_key;
        }
    }

    public int GetItemKeyInfo( fcE_ITEM_TYPE type )
    {
        int key = 0;
        // Returns the key of the first active item registered for the type, or 0 when none was
        // registered.
        if ( _item_key_info.TryGetValue( type, out key ) )
        {
            return key;
        }
        return 0;
    }

    public void SetItemKeyInfo(fcDataInfoItem data_item)
    {
        // Inactive items are ignored entirely: they reach no list and cannot become defaults.
        if (!data_item.p_is_active)
        {
            return;
        }

        // Only the first active item of each type is recorded; later items of that type leave this
        // entry alone.
        if (!_item_key_info.ContainsKey(data_item.p_item_type))
        {
            _item_key_info.Add(data_item.p_item_type, data_item.p_key);
        }

        // - 플레이어 아이콘별 키저장
        if (data_item.p_item_type == fcE_ITEM_TYPE.PlayerIcon && !data_item.p_is_default)
        {
            // Default icons are kept out of this list, so the random branch of GetRandomIconKey
            // only picks non-default icons.
            _icon_key_list.Add(data_item.p_key);
        }

        if (data_item.p_is_default)
        {            
            if (_default_player_icon == 0 && data_item.p_item_type == fcE_ITEM_TYPE.PlayerIcon)
                _default_player_icon = data_item.p_key;

            if ( _default_card_image_key == 0 && data_item.p_item_type == fcE_ITEM_TYPE.CardImage )
                _default_card_image_key = data_item.p_key;


            List<int> item_key_list = null;
            // Default keys are grouped by item type, each key at most once per type.
            if (_default_item_key_list.TryGetValue(data_item.p_item_type, out item_key_list))
            {
                if (!item_key_list.Contains(data_item.p_key))
                {
                    item_key_list.Add(data_item.p_key);
                }
            }
            else
            {
                item_key_list = new List<int>();
                item_key_list.Add(data_item.p_key);
                _default_item_key_list.Add(data_item.p_item_type, item_key_list);
            }
        }
    }

    /// <summary>
    /// Keys are appended as given, duplicates included, and feed GetRandomCardImageKey.
    /// </summary>
    public void AddCardImageKey( int key )
    {
        _card_image_key_list.Add( key );
    }

    public bool IsDefaultItem(fcE_ITEM_TYPE type, int key)
    {
        List<int> item_key_list = null;

        // True only when the key was registered as a default for that same type.
        if (_default_item_key_list.TryGetValue(type, out item_key_list))
        {
            if (item_key_list.Contains(key))
            {
                return true;
            }
        }
        return false;
    }

    public List<int> GetDefaultItemList(fcE_ITEM_TYPE type)
    {
        List<int> item_key_list = null;
        if (_default_item_key_list.TryGetValue(type, out item_key_list))
        {
            return item_key_list;
        }
        // Returns null, not an empty list, when the type has no defaults.
        return null;
    }

    // - 기본 아이콘과 엠아이콘 중 랜덤으로 키값 리턴.
    public int GetRandomIconKey(int default_image_rate)
    {        
        // Example: with a rate of 30, Range(0, 100) yields 0 to 99, so values 0 to 29 return the
        // default, about 30% of calls. A rate at or below 0, or at or above 100, always returns
        // the default. Otherwise the icon list must be non-empty, since Range(0, 0) gives 0 and
        // indexing an empty list throws.
        if (default_image_rate <= 0 || UnityEngine.Random.Range(0, 100) < default_image_rate)
            return _default_player_icon;

        int rand_index = UnityEngine.Random.Range(0, _icon_key_list.Count);
        return _icon_key_list[rand_index];
    }

    public int GetRandomCardImageKey(int default_image_rate)
    {
        // Follows the same rule as GetRandomIconKey, drawing from the keys added by
        // AddCardImageKey.
        if (default_image_rate <= 0 || UnityEngine.Random.Range(0, 100) < default_image_rate)
            return _default_card_image_key;

        int rand_index = UnityEngine.Random.Range(0, _card_image_key_list.Count);
        return _card_image_key_list[rand_index];
    }

    // - 국가 키 중 하나 리턴
    public int GetRandomNationKey()
    {
        // The rate comes from the AIDefaultNationKeyRate entry, which reads as 0 when absent, so a
        // missing entry always yields the fixed key 1. The random branch picks from the Country
        // keys gathered by LoadData.
        int default_rate = fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.AIDefaultNationKeyRate);
        if (default_rate <= 0 || UnityEngine.Random.Range(0, 100) < default_rate)
            return 1;

        int rand_index = UnityEngine.Random.Range(0, _nation_key_list.Count);
        return _nation_key_list[rand_index];
    }

    //-------------------------------------------------------------------------------------
    public T GetDataInfo<T>(int iKey, fcE_DATAINFO_TYPE dataType) where T : fcDataInfoBase
    {
        // Returns null when the key is absent. The cast throws InvalidCastException when T does
        // not match the object stored for dataType.
        return (T)_GetDataInfo(iKey, dataType);
    }

    public T GetDataInfoByName<T>(string name, fcE_DATAINFO_TYPE dataType) where T : fcDataInfoBase
    {
        // Linear scan over the singleton instance's table, returning the first name match in the
        // dictionary's enumeration order.
        var values = fcSingleton<fcDataManager>.Instance._data_list[(int)dataType].Values;
        foreach (var val in values)
        {
            if (val.p_name == name) return (T)val;
        }

        return null;
    }

    public void AddOtherDataOne(string str_type, fcDataInfoOtherDataOne data_one)
    {
        fcE_OTHER_DATA_ONE_TYPE type = fcE_OTHER_DATA_ONE_TYPE.Count;
        // Names that match no enum member are silently dropped, and a second entry for the same
        // type makes Add throw.
        if (_other_data_one_string_list.TryGetValue(str_type, out type))
        {
            _other_data_one_list.Add(type, data_one);
        }
    }

    //-------------------------------------------------------------------------------------
    public int GetDataInt1(fcE_OTHER_DATA_ONE_TYPE type)
    {
        // An absent entry reads as 0; GetDataFloat1 and GetDataString1 follow the same pattern
        // with 0f and an empty string.
        fcDataInfoOtherDataOne data_one = null;
        if (_other_data_one_list.TryGetValue(type, out data_one))
        {
            return data_one._int_data1;
        }
        return 0;
    }
    //-------------------------------------------------------------------------------------
    public Dictionary<int, fcDataInfoBase> GetDataList(fcE_DATAINFO_TYPE dataType)
    {
        return _data_list[(int)dataType];
    }
    //-------------------------------------------------------------------------------------
    public float GetDataFloat1(fcE_OTHER_DATA_ONE_TYPE type)
    {
        fcDataInfoOtherDataOne data_one = null;
        if (_other_data_one_list.TryGetValue(type, out data_one))
        {
            return data_one._float_data1;
        }
        return 0f;
    }

    //-------------------------------------------------------------------------------------
    public string GetDataString1(fcE_OTHER_DATA_ONE_TYPE type)
    {
        fcDataInfoOtherDataOne data_one = null;
        if (_other_data_one_list.TryGetValue(type, out data_one))
        {
            return data_one._string_data1;
        }
        return string.Empty;
    }

    //-------------------------------------------------------------------------------------
    private fcDataInfoBase _GetDataInfo(int iKey, fcE_DATAINFO_TYPE eDataInfoType, bool bError = true)
    {
        fcDataInfoBase tDataInfo;

        if (_data_list[(int)eDataInfoType].TryGetValue(iKey, out tDataInfo) == false)
        {
            return null;
        }

        return tDataInfo;
    }
    //-------------------------------------------------------------------------------------
    private void _Clear()
    {
        // Clears only the keyed tables; LoadData resets the other caches itself.
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            _data_list[i].Clear();
        }
    }
    //-------------------------------------------------------------------------------------
    public bool LoadData()
    {
        // After one successful load the tables are kept, and later calls return at once.
        if (_data_version != 0)
        {
            return true;
        }

        // The keyed tables and the derived lists such as cards, skills and missions are
        // reset here.
        _Clear();
        _card_list.Clear();
        _skill_list.Clear();
        _hand_rank_list.Clear();
        _mission_list.Clear();
        _quest_list.Clear();
        _other_data_one_list.Clear();
        _random_group_list.Clear();
        _item_key_info.Clear();
        _default_item_key_list.Clear();
        _icon_key_list.Clear();
        _default_player_icon = 0;
        _card_image_key_list.Clear();
        _default_card_image_key = 0;
        _nation_key_list.Clear();
        _other_data = new fcOtherData();

        fcDataLoader tLoader = new fcDataLoader();
        // A missing or unreadable binary returns false before any table is filled. _data_version
        // stays 0, so the next call retries from a fresh reset.
        if (tLoader.LoadBinary("GameData/GameData_Client") == false)
        {
            return false;
        }

        // Sheets load in enum order, and the first failing type stops the load with the tables
        // partly filled.
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            if (_LoadDataInfo(tLoader, (fcE_DATAINFO_TYPE)i) == false)
            {
                return false;
            }
        }

        // The first pass over all objects starts only after every table has been loaded.
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            foreach (fcDataInfoBase tDataInfo in _data_list[i].Values)
            {
                if (tDataInfo.DoAfterLoad() == false)
                {
                    return false;
                }
            }
        }

        // The special data object runs its own after-load step between the two passes.
        if (_other_data.DoAfterLoad() == false)
        {
            return false;
        }

        // Second pass: each object's DoSubAfterLoad must succeed before it is added to the derived
        // lists below.
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            foreach (fcDataInfoBase tDataInfo in _data_list[i].Values)
            {
                if (tDataInfo.DoSubAfterLoad() == false)
                {
                    return false;
                }

                switch ((fcE_DATAINFO_TYPE)i)
                {
                    case fcE_DATAINFO_TYPE.Card:
                        _card_list.Add((fcDataInfoCard)tDataInfo);
                        break;
                    case fcE_DATAINFO_TYPE.Skill:
                        _skill_list.Add((fcDataInfoSkill)tDataInfo);
                        break;
                    case fcE_DATAINFO_TYPE.HandRank:
                        // Two HandRank rows with the same hand rank type make this Add throw.
                        _hand_rank_list.Add(((fcDataInfoHandRank)tDataInfo).p_hand_rank_type, (fcDataInfoHandRank)tDataInfo);
                        break;
                    case fcE_DATAINFO_TYPE.Country:
                        _nation_key_list.Add(tDataInfo.p_key);
                        break;
                }
            }
        }

        // Sorting follows all list building, and the version is set last, so any earlier return
        // leaves it at 0.
        _DataSort();
        _data_version = tLoader.p_iDataVersion;
        return true;
    }
    //-------------------------------------------------------------------------------------
    private void _DataSort()
    {
        // Missions of each battle type are ordered by ascending key, so GetMissionDataOne returns
        // the lowest-keyed one.
        foreach ( List<fcDataInfoMission> info in _mission_list.Values )
        {            
            info.Sort(delegate (fcDataInfoMission x, fcDataInfoMission y) {
                if (x.p_key < y.p_key)
                {
                    return -1;
                }
                if (x.p_key > y.p_key)
                {
                    return 1;
                }
                return 0;
            });
        }

        // Quests under each quest key are ordered by ascending level, which GetDataQuest relies on
        // when it indexes by level.
        foreach (List<fcDataInfoQuest> info in _quest_list.Values)
        {
            info.Sort(delegate (fcDataInfoQuest x, fcDataInfoQuest y) {
                if (x.p_level < y.p_level)
                {
                    return -1;
                }
                if (x.p_level > y.p_level)
                {
                    return 1;
                }
                return 0;
            });
        }

        // Skills are ordered by ascending selection rate. List.Sort is not stable, so skills with
        // equal rates keep no guaranteed order.
        _skill_list.Sort(delegate(fcDataInfoSkill x, fcDataInfoSkill y) {
            if (x.p_select_rate < y.p_select_rate)
            {
                return -1;
            }
            if (x.p_select_rate > y.p_select_rate)
            {
                return 1;
            }
            return 0;
        });
    }
    //-------------------------------------------------------------------------------------
    private fcDataInfoBase _CreateDataInfo(fcE_DATAINFO_TYPE eDataInfoType)
    {
        // Maps each table type to a new empty object. A type without a case gives null, which
        // makes _LoadDataInfo fail as soon as its sheet has a row.
        switch (eDataInfoType)
        {
            case fcE_DATAINFO_TYPE.OtherDataOne:
                return new fcDataInfoOtherDataOne();                
            case fcE_DATAINFO_TYPE.Card:
                return new fcDataInfoCard();
            case fcE_DATAINFO_TYPE.HandRank:
                return new fcDataInfoHandRank();
            case fcE_DATAINFO_TYPE.Skill:
                return new fcDataInfoSkill();
            case fcE_DATAINFO_TYPE.Item:
                return new fcDataInfoItem();
            case fcE_DATAINFO_TYPE.OtherDataList:
                return new fcDataInfoOtherDataList();
            case fcE_DATAINFO_TYPE.Mission:
                return new fcDataInfoMission();
            case fcE_DATAINFO_TYPE.Level:
                return new fcDataInfoLevel();
            case fcE_DATAINFO_TYPE.Quest:
                return new fcDataInfoQuest();
            case fcE_DATAINFO_TYPE.RandomGroup:
                return new fcDataInfoRandomGroup();
            case fcE_DATAINFO_TYPE.Country:
                return new fcDataInfoCountry();
            case fcE_DATAINFO_TYPE.ShopGroup:
                return new fcDataInfoShopGroup();
            case fcE_DATAINFO_TYPE.Shop:
                return new fcDataInfoShop();
            case fcE_DATAINFO_TYPE.Ranking:
                return new fcDataInfoRanking();
        }
        return null;
    }
    //-------------------------------------------------------------------------------------
    private bool _LoadDataInfo(fcDataLoader dataLoader, fcE_DATAINFO_TYPE eDataInfoType)
    {
        // The sheet name must equal the enum member's name, and a missing sheet fails the whole
        // load.
        fcDataSheet tDataSheet = dataLoader.FindSheet(eDataInfoType.ToString());

        if (tDataSheet == null)
        {
            return false;
        }

        tDataSheet.Begin();
        while (tDataSheet.Next() == true)
        {
            fcDataInfoBase tDataInfoObject = _CreateDataInfo(eDataInfoType);
            if (tDataInfoObject == null)
            {
                return false;
            }

            if (tDataInfoObject.Load(tDataSheet) == false)
            {
                return false;
            }

            // OtherDataList rows are loaded, but Load_Trans is not called for them and they are
            // not stored, so that table stays empty.
            if (eDataInfoType != fcE_DATAINFO_TYPE.OtherDataList)
            {
                if (tDataInfoObject.Load_Trans(tDataSheet, false) == false)
                {
                    return false;
                }

                // A repeated row key fails the load instead of overwriting the earlier row.
                if (_GetDataInfo(tDataInfoObject._key, eDataInfoType, false) != null)
                {
                    return false;
                }

                _data_list[(int)eDataInfoType].Add(tDataInfoObject._key, tDataInfoObject);
            }
        }

        return true;
    }

    public bool LoadGameDataText()
    {
        for (int i = 0; i < (int)fcE_DATAINFO_TYPE.Count; i++)
        {
            // Stops at the first object whose Load_Trans fails, so the objects after it are not
            // processed.
            foreach (fcDataInfoBase tDataInfo in _data_list[i].Values)
            {
                if (tDataInfo.Load_Trans(null, true) == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    //-------------------------------------------------------------------------------------
    public fcDataInfoHandRank GetDataHandRank(fcE_HAND_RANK_TYPE type)
    {
        fcDataInfoHandRank data_hand_rank = null;
        if (_hand_rank_list.TryGetValue(type, out data_hand_rank))
        {
            return data_hand_rank;
        }
        return null;
    }
    //-------------------------------------------------------------------------------------
    public long GetPlayerStartExp(int level)
    {
        fcDataInfoLevel data_level = GetDataInfo<fcDataInfoLevel>(level, fcE_DATAINFO_TYPE.Level);
        if (data_level != null)
        {
            return data_level.p_start_exp;
        }
        return 0;
    }
    //-------------------------------------------------------------------------------------
    public long GetPlayerRewardGold(int level)
    {
        fcDataInfoLevel data_level = GetDataInfo<fcDataInfoLevel>(level, fcE_DATAINFO_TYPE.Level);
        if (data_level != null)
        {
            return data_level.p_reward_gold;
        }
        return 0;
    }
    //-------------------------------------------------------------------------------------
    public int GetPlayerLevel(long exp)
    {
        // Assumes level rows are keyed 1 up to the table's row count; a missing key reads as a
        // start exp of 0.
        int max_level = GetPlayerMaxLevel();
        // Returns the level before the first one whose start exp exceeds exp. Example: with start
        // exps 0, 100 and 300 for levels 1 to 3, an exp of 150 stops at i = 3 and returns 2. An
        // exp of 300 or more returns 3, and a negative exp returns 0.
        for (int i = 1; i <= max_level; i++)
        {
            if (exp < GetPlayerStartExp(i))
            {
                return i - 1;
            }
        }
        return max_level;
    }
    //-------------------------------------------------------------------------------------
    public long GetRewardGold(long exp, int rate)
    {
        int level = GetPlayerLevel(exp);
        // rate is a percentage. The product is a long and integer division truncates; for example,
        // rate 50 and a reward of 125 give 6250 / 100 = 62.
        return (rate * GetPlayerRewardGold(level) / 100);
    }

    //-------------------------------------------------------------------------------------
    public int GetPlayerMaxLevel()
    {
        return _data_list[(int)fcE_DATAINFO_TYPE.Level].Count;
    }

    //-------------------------------------------------------------------------------------
    public void AddMIssionList(fcDataInfoMission data_mission)
    {
        List<fcDataInfoMission> list = null;
        // Groups missions by battle type in arrival order; _DataSort orders them by key when it
        // runs.
        if (_mission_list.TryGetValue(data_mission.p_battle_type, out list))
        {
            list.Add(data_mission);
        }
        else
        {
            list = new List<fcDataInfoMission>();
            list.Add(data_mission);
            _mission_list.Add(data_mission.p_battle_type, list);
        }
    }

    //-------------------------------------------------------------------------------------
    public fcDataInfoMission GetMissionDataOne(fcE_BATTLE_TYPE type)
    {
        List<fcDataInfoMission> list = null;
        if (_mission_list.TryGetValue(type, out list))
        {
            // Each list is created holding one mission, so an existing list is never empty here.
            return list[0];
        }
        return null;
    }

    //-------------------------------------------------------------------------------------
    public List<fcDataInfoMission> GetMissionDataList(fcE_BATTLE_TYPE type)
    {
        List<fcDataInfoMission> list = null;
        if (_mission_list.TryGetValue(type, out list))
        {
            return list;
        }
        return null;
    }

    //-------------------------------------------------------------------------------------
    public void AddQuestList(fcDataInfoQuest data_quest)
    {
        List<fcDataInfoQuest> list = null;
        if (_quest_list.TryGetValue(data_quest.p_quest_key, out list))
        {
            list.Add(data_quest);
        }
        else
        {
            list = new List<fcDataInfoQuest>();
            list.Add(data_quest);
            _quest_list.Add(data_quest.p_quest_key, list);
        }
    }

    //-------------------------------------------------------------------------------------
    public fcDataInfoQuest GetDataQuest(int quest_key, int level)
    {
        List<fcDataInfoQuest> list = null;
        if (_quest_list.TryGetValue(quest_key, out list))
        {
            // level is 1-based. Levels past the end clamp to the last entry, and levels at or
            // below 0 return null. Example: with 3 entries, level 5 gives index 4, which is
            // clamped to 2, the third entry.
            level--;
            if (level >= list.Count)
            {
                level = list.Count - 1;
            }

            if (level >= 0)
            {
                return list[level];
            }
        }
        return null;
    }

    //-------------------------------------------------------------------------------------
    public void AddRandomGroupList(fcDataInfoRandomGroup data_group)
    {
        fcRandomGroup list = null;
        // Creates the group for a main key on first use, then adds every row to it.
        if (!_random_group_list.TryGetValue(data_group.p_main_group_key, out list))
        {
            list = new fcRandomGroup();
            _random_group_list.Add(data_group.p_main_group_key, list);
        }
        list.Add(data_group);
    }

    //-------------------------------------------------------------------------------------
    public fcRandomGroup GetRandomGroup(int key)
    {
        fcRandomGroup list = null;
        if (_random_group_list.TryGetValue(key, out list))
        {
            return list;
        }        
        return null;
    }
}
