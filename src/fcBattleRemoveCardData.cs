/*
 * Collects card-removal records in the order they are added. GetRemoveCardInfoList returns the
 * live list rather than a copy, so later adds and clears show through it. Init and
 * ClearRemoveCardInfo empty it identically.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcBattleRemoveCardData
{
    public class RemoveCardInfo
    {
        public int _battle_uid;
        public fcE_REMOVE_CARD_TYPE _remove_card_type;
        public bool _is_bank;
        /// <summary>
        /// Each record starts with its own empty uid list, ready to append to.
        /// </summary>
        public List<int> _remove_card_uid_list = new List<int>();
    }

    List<RemoveCardInfo> _remove_card_info_list = new List<RemoveCardInfo>();

    public fcBattleRemoveCardData()
	{

	}

	public void Init()
	{
        _remove_card_info_list.Clear();
	}

	public void AddRemoveCardInfo( RemoveCardInfo remove_card_info)
	{
        _remove_card_info_list.Add(remove_card_info);
	}

	public List<RemoveCardInfo> GetRemoveCardInfoList()
    {
        return _remove_card_info_list;
    }

    public void ClearRemoveCardInfo()
    {
        _remove_card_info_list.Clear();
    }
}
