/// <summary>
/// Holds one item's data row, count, expiry and serial number. IsExist stays false after the
/// parameterless constructor, and after the first two constructors return early on a null row or
/// the NULL item key.
/// </summary>
public class fcItem
{
	private ulong _no;
	private long _expire_time;
	private fcDataInfoItem _data_item;

	private bool _is_exist;

	private long _count = 1;

	public fcItem()
	{
	}

	// 로컬 용도
	public fcItem(fcDataInfoItem data_item , long count , long expire_time)
	{
		if(data_item == null)
			return;

		this._data_item = data_item;
		this._count		= count;
		this._expire_time = expire_time;
		this._is_exist	= true;
	}

	public fcItem(int item_key , long count , long expire_time)
	{
		// Returning early leaves the data row null, so p_key, p_max_count and IsMaxCount
		// dereference null and throw on this object.
		if(item_key == (int)fcE_ITEM_KEY.NULL)
			return;

		this._data_item		= fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(item_key , fcE_DATAINFO_TYPE.Item);
		this._count		= count;
		this._expire_time = expire_time;
		this._is_exist	= true;
	}

	public fcItem(ulong no , fcDataInfoItem data_item , long count , long expire_time)
	{
		this._data_item		= data_item;
		this._no		= no;
		this._count			= count;
		this._expire_time	= expire_time;
		this._is_exist		= true;
	}

	public long p_count
	{
		get
		{
			return this._count;
		}
		set
		{
			this._count = value;
		}
	}

	public ulong p_no
	{
		get 
		{
			return this._no;
		}
		set
		{
			this._no = value;
		}
	}

	public long p_expire_time
	{
		get 
		{
			return this._expire_time;
		}
		set
		{
			this._expire_time = value;
		}
	}

	public int p_key
	{
		get 
		{
			return this._data_item.p_key;
		}
	}

	public fcDataInfoItem p_data_item
	{
		get
		{
			return this._data_item;
		}
	}

	public bool IsExist()
	{
		return this._is_exist;
	}

	public long p_max_count
	{
		get
		{
			return this._data_item.p_max_count;
		}
	}

	public bool IsMaxCount()
	{
		// A max count of 0 is treated as no cap; otherwise, for example, a count of 5 against a
		// max of 5 reports full.
		if(p_max_count == 0)
			return false;

		return this._count >= p_max_count;
	}

}
