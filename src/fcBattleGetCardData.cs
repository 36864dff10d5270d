/*
 * Collects card-gain records in the order they are added. GetGetCardInfoList returns the live list
 * rather than a copy, so callers see later adds and clears. Init and ClearGetCardInfo both empty
 * it the same way.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcBattleGetCardData
{
    public class GetCardInfo
    {
        public int _battle_uid;
        public fcE_ADD_CARD_TYPE _add_card_type;
        public int _deck_card_count = 0;
        public bool _is_bank;
        /// <summary>
        /// Each record gets its own empty list, so cards can be appended without creating one
        /// first.
        /// </summary>
        public List<fcCardInfo> _add_card_list = new List<fcCardInfo>();
    }

    List<GetCardInfo> _get_card_info_list = new List<GetCardInfo>();

    public fcBattleGetCardData()
	{

	}

	public void Init()
	{
        _get_card_info_list.Clear();
	}

	public void AddGetCardInfo(GetCardInfo get_card_info)
	{
        _get_card_info_list.Add(get_card_info);
	}

	public List<GetCardInfo> GetGetCardInfoList()
    {
        return _get_card_info_list;
    }

    public void ClearGetCardInfo()
    {
        _get_card_info_list.Clear();
    }
}
