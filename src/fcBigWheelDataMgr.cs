/*
 * Keeps the big wheel state that lasts across screens: the chip the player has selected, and a
 * list of at most 12 past wheel results tagged with the player number it was loaded for.
 * IsNeedDownLoadRecordData reports true until SetBigWheelRecord has stored a list for the current
 * player. AddBigWheelRecord then adds each new result to that same list, which the record panel
 * reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public static class fcBigWheelDataMgr
{
    public class GameRecordData
    {
        /// <summary>
        /// The same cap of 12 sets the size of the record panel's node array.
        /// </summary>
        private const int MAX_RECORD_COUNT = 12;

        public ulong _player_no;
        public List<int> _record_list = new List<int>();

        public void InsertRecord(int index, int record)
        {
            _record_list.Insert(index, record);

            while (_record_list.Count > MAX_RECORD_COUNT)
                _record_list.RemoveAt(MAX_RECORD_COUNT - 1);
        }

        /// <summary>
        /// Appends the newest result and drops entries from the front, so the oldest go first. For
        /// example, adding a 13th record removes index 0.
        /// </summary>
        public void AddRecord(int record)
        {
            _record_list.Add(record);

            while (_record_list.Count > MAX_RECORD_COUNT)
                _record_list.RemoveAt(0);
        }
    }


    static GameRecordData _game_record_data;

    #region Select Chip
    static fcUI_MiniGameBettingChip _cur_select_chip = null;

    public static void SetSelectChip(fcUI_MiniGameBettingChip chip)
    {
        _cur_select_chip = chip;
    }

    public static fcUI_MiniGameBettingChip GetSelectChip()
    {
        return _cur_select_chip;
    }

    public static void ResetSelectChip()
    {
        _cur_select_chip = null;
    }
    #endregion

    /// <summary>
    /// Returns true when nothing has been loaded yet or when the stored list belongs to a different
    /// player number, for example after switching accounts.
    /// </summary>
    public static bool IsNeedDownLoadRecordData()
    {
        if (_game_record_data == null)
            return true;

        if (_game_record_data._player_no != fcSingleton<fcPlayerInfo>.Instance.p_player_no)
            return true;

        return false;
    }

    /// <summary>
    /// Replaces any earlier data. It walks the incoming list from its last item to its first, so
    /// the incoming first item ends up last, in the newest slot. Convert.ToInt32 throws on an item
    /// it cannot convert.
    /// </summary>
    public static void SetBigWheelRecord(List<object> _record_list)
    {
        _game_record_data = new GameRecordData();
        _game_record_data._player_no = fcSingleton<fcPlayerInfo>.Instance.p_player_no;

        for (int i = _record_list.Count - 1; i >= 0; --i)
            AddBigWheelRecord(Convert.ToInt32(_record_list[i]));
    }

    public static GameRecordData GetRecord()
    {
        return _game_record_data;
    }

    /// <summary>
    /// Calls made before SetBigWheelRecord are silently dropped.
    /// </summary>
    public static void AddBigWheelRecord(int record)
    {
        if (_game_record_data == null)
            return;

        _game_record_data.AddRecord(record);
    }
}
