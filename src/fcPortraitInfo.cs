/*
 * Backs the popup for choosing a player icon, emoticon or card image. Init groups every item data
 * row of those three types into per-type lists. GetItemList returns the active ones, owned first
 * and then by p_sort, with the equipped icon or card image moved to the front. The popup selection
 * is a single key with int.MinValue meaning none, and ChangeItem sends the change request for that
 * key and clears it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 선택되지 않은 경우 
/// 선택이 되는 경우 
/// </summary>
public class fcPortraitInfo
{
	#region PlayerIcon, Emoticon, CardImage
	// 기본 아이템을 포함해서 모든 아이템들에 대한 정보 - 용도에 따라 구분
	private Dictionary<fcE_ITEM_TYPE, List<fcDataInfoItem>> _item_dic;

	// int.MinValue === 기본값
	private int _popup_select_key = int.MinValue;

	#endregion
	//===============================================================================================

	public fcPortraitInfo()
	{

	}

	public int p_popup_select_key
	{
		get { return _popup_select_key; }
		set { _popup_select_key = value; }
	}

	/// <summary>
	/// 팝업창 초기화
	/// </summary>
	public void Init()
	{
		// Rebuilt on every Init and null until the first call. Only these three types are
		// collected, and GetItemList throws KeyNotFoundException for any other type.
		_item_dic = new Dictionary<fcE_ITEM_TYPE, List<fcDataInfoItem>>();

		_item_dic.Add(fcE_ITEM_TYPE.PlayerIcon	, new List<fcDataInfoItem>());
		_item_dic.Add(fcE_ITEM_TYPE.Emoticon	, new List<fcDataInfoItem>());
		_item_dic.Add(fcE_ITEM_TYPE.CardImage	, new List<fcDataInfoItem>());

		// 모든 아이템 정보 리스트
		Dictionary<int , fcDataInfoBase> item_list = fcSingleton<fcDataManager>.Instance.GetDataInfoList(fcE_DATAINFO_TYPE.Item);

		foreach(var value in item_list.Values)
		{
			// Every row in the Item table is cast to fcDataInfoItem, so a row of another type
			// would throw InvalidCastException.
			fcDataInfoItem item = (fcDataInfoItem)value;

			if(_item_dic.ContainsKey(item.p_item_type))
			{
				_item_dic[item.p_item_type].Add(item);
			}
		}
	}

	public List<fcDataInfoItem> GetItemList(fcE_ITEM_TYPE item_type)
	{
		List<fcDataInfoItem> list = new List<fcDataInfoItem>();

		foreach(fcDataInfoItem item in _item_dic[item_type])
		{
			// 활성화된 아이템인 경우 모든 유저에게 제공된다. 
			if(item.p_is_active)
			{
				list.Add(item);
			}
		}

		// 정렬
		SortItemList(item_type , ref list);

		return list;
	}


	public bool IsExistSelectedItem()
	{
		// 기본 값이 아니면 선택된 아이템이 있다는 의미
		return (_popup_select_key != int.MinValue);
	}

	public bool IsSelectedItem(int item_key)
	{
		return (_popup_select_key == item_key);
	}

	public void SelectItem(int item_key)
	{
		_popup_select_key = item_key;
	}

	public void UnSelectItem()
	{
		_popup_select_key = int.MinValue;
	}

	/// <summary>
	/// Unlike GetItemList, this searches inactive items too, and returns null for an unknown type
	/// or key.
	/// </summary>
	public fcDataInfoItem GetItem(fcE_ITEM_TYPE item_type , int item_key)
	{
		if(_item_dic.ContainsKey(item_type))
		{
			for(int i = 0 ; i < _item_dic[item_type].Count ; i++)
			{
				if(_item_dic[item_type][i].p_key == item_key)
				{
					return _item_dic[item_type][i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// 현재 팝업 창에서 선택되어 있는 아이템으로 변경을 시도
	/// </summary>
	/// <param name="item_type">아이템 유형</param>
	public void ChangeItem(fcE_ITEM_TYPE item_type)
	{
		// Only PlayerIcon and CardImage send a request; any other type just clears the selection.
		if(item_type == fcE_ITEM_TYPE.PlayerIcon)
		{
			fcWebPacketHandler_System.WebPacket_ChangePlayerIconReq(p_popup_select_key);
		}
		else if(item_type == fcE_ITEM_TYPE.CardImage)
		{
			fcWebPacketHandler_System.WebPacket_ChangeCardImageReq(p_popup_select_key);
		}

		UnSelectItem();
	}

	/// <summary>
	/// Orders owned items before unowned ones, then by ascending p_sort. Each comparison asks the
	/// inventory, which also purges expired items.
	/// </summary>
	private void SortItemList(fcE_ITEM_TYPE item_type , ref List<fcDataInfoItem> list)
	{
		// 아이템 보유 여부를 먼저 비교한후 비교한다.

		list.Sort(
		(x, y) =>
		{
			// 보유한 아이템이라면
			if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(item_type , x.p_key))
			{
				if(!fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(item_type , y.p_key))
				{
					// 보유 하고 있는 아이템을 상위에 배치
					return -1;
				}
			}
			else
			{
				if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(item_type , y.p_key))
				{
					return 1;
				}
			}

			if(x.p_sort == y.p_sort)
				return 0;

			return x.p_sort < y.p_sort ? -1 : 1;
		});

		// Moves the equipped icon or card image to the front; for example, a sorted A, B, C with C
		// equipped becomes C, A, B. Elements shifted into the current index were already checked.
		for(int i = 0 ; i < list.Count ; i++)
		{
			if((item_type == fcE_ITEM_TYPE.PlayerIcon && list[i].p_key == fcSingleton<fcPlayerInfo>.Instance.p_player.p_icon_key) ||
				(item_type == fcE_ITEM_TYPE.CardImage && list[i].p_key == fcSingleton<fcPlayerInfo>.Instance.p_player.p_card_image_key))
			{
				fcDataInfoItem item = list[i];

				list.Remove(list[i]);
				list.Insert(0, item);
			}
		}
	}
}
