/*
 * Stores the room's players keyed by player number and works out which players fill the blue and
 * red sides from the local player's point of view. The local number comes from the fcPlayerInfo
 * singleton. When the local player is an observer, the side lookups use the player they watch
 * instead. Lookups by battle uid scan all the values.
 */
using System.Collections.Generic;

public class fcBattleRoomPlayerData
{
    private Dictionary<ulong, fcPlayer> _player_list = new Dictionary<ulong, fcPlayer>();     //key => player_no, value => PlayerData

    public fcBattleRoomPlayerData()
    {
    }

    public Dictionary<ulong, fcPlayer> GetPlayerList()
    {
        return _player_list;
    }

    public void Init()
    {
        _player_list.Clear();
    }

    /// <summary>
    /// Returns the local player's own number if they are a non-observer entry. Otherwise it returns
    /// the watched player's number if they are an observer entry, and 0 when the local player is
    /// absent.
    /// </summary>
    public ulong GetBluePlayerNo()
    {
        foreach (fcPlayer data in _player_list.Values)
        {
            if (data.p_is_observer == true)
            {
                continue;
            }
            if (fcSingleton<fcPlayerInfo>.Instance.p_player_no == data.p_player_no)
            {
                return data.p_player_no;
            }
        }

        foreach (fcPlayer data in _player_list.Values)
        {
            if (data.p_is_observer == false)
            {
                continue;
            }
            if (data.p_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
            {
                return data.p_target_player_no;
            }
        }
        return 0;
    }

    /// <summary>
    /// Picks the reference number the same way, own number or the watched target when observing. It
    /// then returns the first non-observer with a different number, in the dictionary's enumeration
    /// order, or 0 if there is none.
    /// </summary>
    public ulong GetRedPlayerNo()
    {
        bool is_obs = false;
        ulong target_player_no = 0;
        foreach (fcPlayer data in _player_list.Values)
        {
            if (data.p_is_observer == true && data.p_player_no == fcSingleton<fcPlayerInfo>.Instance.p_player_no)
            {
                is_obs = true;
                target_player_no = data.p_target_player_no;
                break;
            }
        }

        if (is_obs == false)
        {
            target_player_no = fcSingleton<fcPlayerInfo>.Instance.p_player_no;
        }

        foreach (fcPlayer data in _player_list.Values)
        {
            if (data.p_is_observer == true)
            {
                continue;
            }
            if (data.p_player_no != target_player_no)
            {
                return data.p_player_no;
            }
        }
        return 00;

    }

    public void AddPlayer(fcPlayer player)
    {
        // A player whose number already exists replaces the old entry, so Add cannot throw on a
        // duplicate key.
        if(_player_list.ContainsKey(player.p_player_no))
        {
            _player_list.Remove(player.p_player_no);
        }


        _player_list.Add(player.p_player_no, player);
    }

    /// <param name="logical_operation">true : equal, false : not equal</param>
    public fcPlayer GetPlayer(int player_battle_uid, bool logical_operation = true)
    {
        foreach (fcPlayer data in _player_list.Values)
        {
            // With logical_operation false, this returns the first player whose battle uid does
            // not match.
            if ((data.p_battle_uid == player_battle_uid) == logical_operation)
            {
                return data;
            }
        }
        return null;
    }

    public fcPlayer GetPlayer(ulong player_no)
    {
        foreach (fcPlayer data in _player_list.Values)
        {
            if (data.p_player_no == player_no)
            {
                return data;
            }
        }
        return null;
    }

    public int GetMyBattleUID()
    {
        try
        {
            // When GetBluePlayerNo gives 0 and no entry has key 0, the lookup throws and the catch
            // turns that into 0.
            return _player_list[GetBluePlayerNo()].p_battle_uid;
        }
        catch
        {
            return 0;
        }
    }

    public void UpdatePlayerStatus(int battle_uid, fcE_PLAYER_STATUS_TYPE status)
    {
        fcPlayer p = GetPlayer(battle_uid);
        if (p == null)
        {
            return;
        }
        p.p_battle_status = status;
    }

    public enum PlayerSearchCondition
    {
        P1,
        P2,
        PlayPlayer,
        WaitPlayer,
    };
}
