/*
 * Describes one shop entry: what is sold and how much, what it costs, purchase limits, sort keys
 * and platform product ids. Load reads the columns in a fixed order and stops with false at the
 * first failure. Load_Trans fills the translated name and description. DoAfterLoad then
 * cross-checks the entry against the shop group and item tables. It turns the entry inactive when
 * its group is inactive and resolves the sell item and, when needed, the buy item. It requires a
 * purchase wait for unique sell items other than Pension, and registers active card-image sales
 * with the data manager. The getters return the resolved items, which stay null until DoAfterLoad
 * has resolved them.
 */
using System.Collections.Generic;

/// <summary>
/// 상점 아이템 정보 클래스.
/// </summary>
public class fcDataInfoShop : fcDataInfoBase
{

	private int						_group_key			= 0;						//	상점 그룹 정보.
	private fcE_SHOP_SELL_TYPE		_sell_type;		//	판매 타입.
	private int						_sell_key				= 0;						//	판매 아이템.
	private long					_sell_count			= 0;						//	판매 개수.
	private fcE_SHOP_BUY_TYPE		_buy_type;		//	구매 타입.
	private int						_buy_key				= 0;						//	구매 아이템.
	private long					_buy_count				= 0;						//	구매 비용.
	private int						_next_buy_time			= 0;						//	구매 제한 시간.
	private fcE_SHOP_RECEIVE_TYPE	_receive_type;	//	획득 타입.
	private int						_sort					= 0;						//	정렬 우선 순위.
	/// <summary>
	/// Read from Active, but DoAfterLoad can force it to false when the entry's group is inactive.
	/// </summary>
	private bool					_is_active				= false;					//	쇼케이스.
	private long					_bonus_gold			= 0;						//	보너스 골드.
	private string					_image				= string.Empty;				//	이미지 이름.
	private string					_desc					= string.Empty;				//	설명 텍스트.
	private string					_desc_key				= string.Empty;				//	설명 텍스트 키.	
	private int						_free_pass_item_key	= 0;						// 무료 패스로 구매 시 대체할 수 있는 아이템 키
	private string					_android_product_key	= string.Empty;
	private string					_ios_product_key		= string.Empty;
	private int						_rank					= 0;						//	판매 순서.
	private int						_number_times			= 0;						//	획득 제한 횟수.
	private bool					_is_bulk_purchase		= false;					//	묶음 구매.


	public int						p_group_key			{ get{ return _group_key; } }
	public fcE_SHOP_SELL_TYPE		p_sell_type			{ get{ return _sell_type; } }
	public int						p_sell_key			{ get{ return _sell_key; } }
	public long						p_sell_count		{ get{ return _sell_count; } }
	public fcE_SHOP_BUY_TYPE		p_buy_type			{ get{ return _buy_type; } }
	public int						p_buy_key			{ get{ return _buy_key; } }
	public long						p_buy_count			{ get{ return _buy_count; } }
	public int						p_next_buy_time	{ get{ return _next_buy_time; } }
	public fcE_SHOP_RECEIVE_TYPE	p_receive_type		{ get{ return _receive_type; } }
	public int						p_sort				{ get{ return _sort; } }
	public bool						p_is_active			{ get{ return _is_active; } }
	public long						p_bonus_gold		{ get{ return _bonus_gold; } }
	public string					p_image				{ get{ return _image; } }
	public string					p_desc				{ get{ return _desc; } }	
	public int						p_free_pass_item_key	{ get { return _free_pass_item_key; } }
	public string					p_androId_product_key	{ get { return _android_product_key; } }
	public string					p_ios_product_key		{ get { return _ios_product_key; } }
	public int						p_rank					{ get { return _rank; } }
	public int						p_number_times			{ get { return _number_times; } }
	public bool						p_is_bulk_purchase		{ get { return _is_bulk_purchase; } }

	/// <summary>
	/// Set by DoAfterLoad. Every entry must resolve one, or the post-load step fails.
	/// </summary>
	private fcDataInfoItem			_sell_data_item = null;
	/// <summary>
	/// Stays null unless the buy type is Item and the sell type is neither Ad nor OfferWall.
	/// </summary>
	private fcDataInfoItem			_buy_data_item = null;


#region Base Method
	/// <summary>
	/// Shop.csv 파일의 데이터를 가져온다.
	/// </summary>
	/// <param name="dataSheet"></param>
	/// <returns></returns>
	public override bool Load( fcDataSheet dataSheet )
	{
		if ( base.Load( dataSheet ) == false )		return	false;

		if ( dataSheet.GetData( "GroupKey", ref _group_key ) == false )			return	false;

		// strDataType is reused for each enum column that follows.
		string strDataType = string.Empty;
		if ( dataSheet.GetData( "SellType", ref strDataType ) == false )		return	false;
		_sell_type = fcDataEnumType<fcE_SHOP_SELL_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "SellKey", ref _sell_key ) == false )			return	false;
		if ( dataSheet.GetData( "SellCount", ref _sell_count ) == false )		return	false;

		if ( dataSheet.GetData( "BuyType", ref strDataType ) == false )		return	false;
		_buy_type = fcDataEnumType<fcE_SHOP_BUY_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "BuyKey", ref _buy_key ) == false )			return	false;
		if ( dataSheet.GetData( "BuyCount", ref _buy_count ) == false )		return	false;
		if ( dataSheet.GetData( "NextBuyTime", ref _next_buy_time ) == false )	return	false;

		if ( dataSheet.GetData( "ReceiveType", ref strDataType ) == false )	return	false;
		_receive_type = fcDataEnumType<fcE_SHOP_RECEIVE_TYPE>.Convert( strDataType );

		if ( dataSheet.GetData( "Sort", ref _sort ) == false )					return	false;
		if ( dataSheet.GetData( "Active", ref _is_active ) == false )			return	false;
		if ( dataSheet.GetData( "BonusGold", ref _bonus_gold ) == false )		return	false;
		if ( dataSheet.GetData( "Image", ref _image ) == false )				return	false;
		// Read as a translation key, which Load_Trans turns into _desc.
		if ( dataSheet.GetData( "Desc", ref _desc_key, true ) == false )		return	false;

		if ( dataSheet.GetData( "FreePassItemKey", ref _free_pass_item_key ) == false)	return	false;

		if ( dataSheet.GetData( "Android", ref _android_product_key ) == false)				return	false;
		if ( dataSheet.GetData( "Ios", ref _ios_product_key ) == false)							return false;

		if ( dataSheet.GetData( "Rank", ref _rank ) == false)													return false;
		if ( dataSheet.GetData( "NumberTimes", ref _number_times ) == false)									return false;
		if ( dataSheet.GetData( "BulkPurchase", ref _is_bulk_purchase ) == false)								return false;

		return true;
	}


	//	로드.
	public override bool Load_Trans( fcDataSheet dataSheet, bool load_text = true )
	{
		Load_Trans_String( dataSheet, "Name", ref _name_key, ref _name, load_text );
		Load_Trans_String( dataSheet, "Desc", ref _desc_key, ref _desc, load_text );

		return true;
	}

	//	로드 후 처리
	public override bool DoAfterLoad()
	{
		// A group key of 0 means the entry has no group. Any other key must resolve to a shop
		// group.
		if ( _group_key != 0 )
		{
			fcDataInfoShopGroup data_group = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoShopGroup>( _group_key, fcE_DATAINFO_TYPE.ShopGroup );
			if ( data_group == null )
			{
				PrintError( "Can not find GroupKey - " +  _group_key );
				return false;
			}

			//	그룹이 비활성화 상태라면 쇼케이스도 비활성화 처리.
			if ( data_group.p_is_active == false )
			{
				// This can only switch an entry off. An active group never turns an inactive entry
				// back on.
				_is_active = false;
			}
		}

		//	아이템 데이터 획득.
		_sell_data_item = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>( _sell_key, fcE_DATAINFO_TYPE.Item );
		// There is no exemption for a zero SellKey, so every entry needs a sell item.
		if ( _sell_data_item == null )
		{
			PrintError( "Can not find Item[SellKey] - " +  _sell_key );
			return false;
		}

		// A unique-count item, unless it is a Pension, needs a nonzero NextBuyTime. For example,
		// such an item with NextBuyTime 0 fails the load.
		if(_sell_data_item.p_count_type == fcE_ITEM_COUNT_TYPE.Unique && _sell_data_item.p_item_type != fcE_ITEM_TYPE.Pension && _next_buy_time == 0)
		{
			PrintError( "For items selling unique items, the value of [NextBuyTime] must be greater than zero. - " +  _sell_key );
			return false;
		}

		//	구매아이템 획득.
		if ( _buy_type == fcE_SHOP_BUY_TYPE.Item && _sell_type != fcE_SHOP_SELL_TYPE.Ad && _sell_type != fcE_SHOP_SELL_TYPE.OfferWall )
		{
			// Ad and OfferWall entries skip this lookup even when their buy type is Item.
			_buy_data_item = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>( _buy_key, fcE_DATAINFO_TYPE.Item );
			if ( _buy_data_item == null )
			{
				PrintError( "Can not find Item[BuyKey] - " +  _buy_key );
				return false;
			}
		}

		//	상점에 판매하는 카드 이미지 카드 바구니에 등록.
		if ( _sell_type == fcE_SHOP_SELL_TYPE.Item && _is_active == true && _sell_key > 0 )
		{
			// Runs after the group check, so entries in an inactive group never add their card
			// image. The item must also be active and of type CardImage.
			fcDataInfoItem data_item = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>( _sell_key, fcE_DATAINFO_TYPE.Item );
			if ( data_item != null && data_item.p_is_active == true && data_item.p_item_type == fcE_ITEM_TYPE.CardImage )
			{
				fcSingleton<fcDataManager>.Instance.AddCardImageKey( _sell_key );
			}
		}
		
		return true;
	}
#endregion


	/// <summary>
	/// 게임 내 아이템 판매 정보 가져오기.
	/// </summary>
	/// <returns></returns>
	public fcDataInfoItem GetSellItemInfo()
	{
		// Returns null before DoAfterLoad has resolved the sell item.
		return _sell_data_item;
	}

	/// <summary>
	/// 리워드 정보 가져오기.
	/// </summary>
	/// <param name="player_exp"></param>
	/// <returns></returns>
	public List<fcRewardData> GetSellRewardList( long player_exp )
	{
		// Only Pension sell items yield a reward list. Every other entry returns null.
		if ( _sell_data_item != null && _sell_data_item.p_item_type == fcE_ITEM_TYPE.Pension )
			return _sell_data_item.GetRewardList( player_exp );

		return null;
	}

	//	게임 내 아이템 구매 정보 가져오기.
	public fcDataInfoItem GetBuyItemInfo()
	{
		// Returns null unless DoAfterLoad resolved a buy item under the conditions above.
		return _buy_data_item;
	}
}
