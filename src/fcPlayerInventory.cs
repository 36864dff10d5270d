/*
 * Holds the player's items keyed by serial number. Server item lists flow through SetItemCount,
 * which updates existing entries, removes emptied deletable or inactive ones, and adds new active
 * ones. Expired items are purged lazily: GetItem, GetItemByType and GetItemsByType each run
 * UpdateData first. Item keys with no data row are ignored.
 */
using System;
using System.Collections.Generic;

public class fcPlayerInventory
{
	public Dictionary<UInt64 , fcItem> _item_list = new Dictionary<UInt64, fcItem>();

	public fcPlayerInventory()
	{
	}

	public void Init(List<fcNetItemInfo> item_list)
	{
		_item_list.Clear();
		SetItemCount(item_list);
	}

	public void Init()
	{
		_item_list.Clear();
	}


	public void SetItemCount(List<fcNetItemInfo> item_list)
	{
		if(item_list == null)
			return;

		for(int i = 0 ; i < item_list.Count ; i++)
		{
			SetItemCount(item_list[i].no , item_list[i].key , item_list[i].count , item_list[i].expire_time);
		}
	}

	/// <summary>
	/// Returns null when the key has no item data row. Otherwise it returns the updated item (even
	/// if it was just removed) or the new item, or null when a new item did not qualify.
	/// </summary>
	public fcItem SetItemCount(ulong item_no , int item_key , long count , long expire_time)
	{
		fcItem item		= null;
		fcDataInfoItem data_item = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(item_key , fcE_DATAINFO_TYPE.Item);

		if(data_item == null)
		{
			return null;
		}

		// 새로 생성되거나 삭제 가능한 아이템이라면 목록에서 체크 후에 사용
		item = GetItem(item_no);

		// 있으면 세팅
		if(item != null)
		{
			item.p_count		= count;
			item.p_expire_time	= expire_time;

			// For example, a deletable item reaching 0 is removed. An active NotDelete item stays
			// listed with a count of 0, but an inactive one is removed.
			if(count <= 0)
			{
				// 갯수가 0개이고 삭제 가능하거나 비활성화된 아이템은 목록에서 제거한다
				if(data_item.p_count_type != fcE_ITEM_COUNT_TYPE.NotDelete || !data_item.p_is_active)
				{
					RemoveItem(item.p_no);
				}
			}
		}
		// 없으면 새로 등록
		else
		{
			// A new entry needs an active row and either a positive count or the NotDelete count
			// type.
			if(data_item.p_is_active && (count > 0 || data_item.p_count_type == fcE_ITEM_COUNT_TYPE.NotDelete))
			{
				item = new fcItem(item_no , data_item , count , expire_time);
				// GetItem above already purged any expired entry with this number and returned
				// null, so the key is absent and Add does not meet a duplicate.
				_item_list.Add(item_no , item);
			}
		}
		return item;
	}

	/// <summary>
	/// Updates only the first item of that type found; nothing is added when none exists.
	/// </summary>
	public void SetItemCount(fcE_ITEM_TYPE type , long count , long expire_time)
	{
		fcItem item = GetItemByType(type);

		if(item != null)
		{
			item.p_count = count;
			item.p_expire_time = expire_time;
		}
	}

	public fcItem GetItem(UInt64 itemNo)
	{
		UpdateData();

		fcItem result = null;
		_item_list.TryGetValue(itemNo, out result);

		return result;
	}

	public fcItem GetItem(int item_Key)
	{
		UpdateData();

		// Scans in dictionary order and returns the first item whose data key matches.
		foreach(var value in _item_list.Values)
		{
			if(value.p_key == item_Key)
				return value;
		}

		return null;
	}

	public fcItem GetItemByType(fcE_ITEM_TYPE option)
	{
		UpdateData();

		foreach(var value in _item_list.Values)
		{
			if(value.p_data_item.p_item_type == option)
			{
				return value;
			}
		}

		return null;
	}	

	public long GetItemCount(fcE_ITEM_TYPE type)
	{
		fcItem item = GetItemByType(type);

		if(item != null)
		{
			return item.p_count;
		}

		return 0;
	}

	public long GetItemCount(int item_Key)
	{
		fcItem item = GetItem(item_Key);

		if(item != null)
		{
			return item.p_count;
		}

		return 0;
	}

	public List<fcItem> GetItemsByType(fcE_ITEM_TYPE option)
	{
		UpdateData();

		List<fcItem> item_list	= new List<fcItem>();

		foreach(var value in _item_list.Values)
		{
			if(value.p_data_item.p_item_type == option)
			{
				item_list.Add(value);
			}
		}
		return item_list;
	}

	public void RemoveItem(UInt64 itemNo)
	{
		if(_item_list.ContainsKey(itemNo))
		{
			_item_list.Remove(itemNo);
		}

	}

	public void RemoveAllItem(bool is_all = false)
	{
		if(is_all)
		{
			_item_list.Clear();
		}
		else
		{
			// Items are collected first because removing from a Dictionary while enumerating its
			// Values throws.
			List<fcItem> delete_list = new List<fcItem>();

			// 삭제 가능한 아이템만 규합
			foreach(var value in _item_list.Values)
			{
				if(value.p_data_item.p_count_type != fcE_ITEM_COUNT_TYPE.NotDelete)
				{
					delete_list.Add(value);
				}
			}

			// 삭제
			foreach(fcItem item in delete_list)
			{
				_item_list.Remove(item.p_no);
			}
		}
	}

	public bool IsHaveItem(fcE_ITEM_TYPE item_type , int item_key)
	{
		// 기본 아이템인 경우 보유 여부 체크를 하지 않는다.
		if(fcSingleton<fcDataManager>.Instance.IsDefaultItem(item_type , item_key))
			return true;

		// 보유 체크
		if(GetItem(item_key) == null)
			return false;

		return true;
	}

	public void UpdateData()
	{
		List<fcItem> delete_list = new List<fcItem>();

		foreach(var value in _item_list.Values)
		{
			if(IsExpiredItem(value))
			{
				delete_list.Add(value);
			}
		}

		foreach(fcItem item in delete_list)
		{
			RemoveItem(item.p_no);
		}
	}

	/// <summary>
	/// 만료 여부 반환
	/// </summary>
	/// <param name="item"></param>
	/// <returns></returns>
	private bool IsExpiredItem(fcItem item)
	{
		// An expire time of 0 or less means the item never expires. Otherwise it counts as expired
		// once the remaining seconds reach 0, so at the exact expiry moment it is already removed.
		if(item.p_expire_time > 0)
		{
			if((fcSingleton<fcTimer>.Instance.MakeTime(item.p_expire_time , true) - fcSingleton<fcTimer>.Instance.Now()).TotalSeconds <= 0)
			{
				return true;
			}
		}

		return false;
	}

}
