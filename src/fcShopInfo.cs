/*
 * Lazily created single instance that loads shop groups and products from the data manager, orders
 * them by their sort value and answers which groups and products can be shown and bought. Init
 * fills both lists and picks the first group, so most lookups need it to have run;
 * GetPurchaseProductList runs Init itself when the product list is empty. Per-product buy records,
 * the random product list and the recommended shop key come in through setters and drive the
 * cooldown checks, the Profile group contents and the recommend popup. BuyShopProduct combines
 * these checks to show a message, send a store or free-pass request, or open a purchase popup.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

public class fcShopInfo
{
    /// <summary>
    /// Created on first access to Instance, with no locking.
    /// </summary>
    private static fcShopInfo _instance;
    private List<fcDataInfoShopGroup> _all_group_list = new List<fcDataInfoShopGroup> ();
    /// <summary>
    /// Init sets this to the first loaded group, and SetShowingGroupKey changes it.
    /// </summary>
    private fcE_Shop_Identifier _cur_showing_group_identifier;

    private List<fcDataInfoShop> _all_product_list = new List<fcDataInfoShop>();

    /// <summary>
    /// SetProductBuyDataList replaces this list as a whole, and ChangeProductBuyData overwrites
    /// matching entries in place.
    /// </summary>
    private List<fcShopProductBuyTimeData> _product_buy_time_data_list = new List<fcShopProductBuyTimeData> ();
    /// <summary>
    /// Zero means no refresh time is known, and GetRemainTimeOfRandomProductNextRefresh handles
    /// that case separately.
    /// </summary>
    private long _random_product_last_refresh_time;
    /// <summary>
    /// Supplies the contents of the Profile group in place of the regular product list.
    /// </summary>
    private List<fcShopRandomProduct> _random_product_list = new List<fcShopRandomProduct>();

    private int _purchase_product_key;
    private fcBillingInfo _billing_info = new fcBillingInfo ();

    /// <summary>
    /// The public getter also requires IsExistRecommendProduct, so true here alone does not show
    /// the popup.
    /// </summary>
    private bool _need_show_recommend_product_popup = true;
    /// <summary>
    /// Zero means there is no recommended product, and IsExistRecommendProduct returns false.
    /// </summary>
    private int _recommend_shop_key;

    #region Make
    public static fcShopInfo Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new fcShopInfo();
            }
            return _instance;
        }
    }

    public fcShopInfo ()
    {
    }
    #endregion Make

    #region noraml data
    public long p_random_product_last_refresh_time
    {
        get
        {
            return _random_product_last_refresh_time;
        }
        set
        {
            _random_product_last_refresh_time = value;
        }
    }

    /// <summary>
    /// With a known refresh time the next refresh is that time plus ShopRandomProductRenewalTime
    /// seconds, so an interval of 3600 and a refresh ten minutes ago leave fifty minutes, and the
    /// result turns negative once overdue. With zero it measures against MakeTime(0, true) instead
    /// of adding the interval.
    /// </summary>
    public TimeSpan GetRemainTimeOfRandomProductNextRefresh()
    {
        if(_random_product_last_refresh_time == 0)
        {
            return fcSingleton<fcTimer>.Instance.MakeTime(0, true) - fcSingleton<fcTimer>.Instance.GetUTCTime();
        }
        else
        {
            DateTime last_refresh_time = fcSingleton<fcTimer>.Instance.MakeTime(_random_product_last_refresh_time, false);
            DateTime next_refresh_time = last_refresh_time.AddSeconds(fcSingleton<fcDataManager>.Instance.GetDataInt1(fcE_OTHER_DATA_ONE_TYPE.ShopRandomProductRenewalTime));
            return next_refresh_time - fcSingleton<fcTimer>.Instance.GetUTCTime();
        }
    }

    public List<fcShopRandomProduct> p_random_product_list
    {
        get
        {
            return _random_product_list;
        }
        set
        {
            _random_product_list = value;
        }
    }

    public fcBillingInfo p_billing_info
    {
        get
        {
            return _billing_info;
        }
    }

    public int p_purchase_product_key
    {
        get
        {
            return _purchase_product_key;
        }
        set
        {
            _purchase_product_key = value;
        }
    }

    public int p_recommend_shop_key
    {
        get
        {
            return _recommend_shop_key;
        }
        set
        {
            _recommend_shop_key = value;
        }
    }
    #endregion noraml data

    #region Init
    /// <summary>
    /// Groups must load before products, and the first-group pick needs at least one shop group,
    /// because indexing an empty list throws. This also clears the purchase key and recommend key
    /// and raises the popup flag again.
    /// </summary>
    public void Init()
    {
        LoadGetShopGroups();
        LoadShopProducts();
        _cur_showing_group_identifier = _all_group_list[0].p_identifier;
        _purchase_product_key = 0;
        _need_show_recommend_product_popup = true;
        _recommend_shop_key = 0;
    }

    private void LoadGetShopGroups()
    {
        // A new list is made on each call, so running Init again does not duplicate entries.
        _all_group_list = new List<fcDataInfoShopGroup>();
        foreach (fcDataInfoBase group_data in fcSingleton<fcDataManager>.Instance.GetDataInfoList(fcE_DATAINFO_TYPE.ShopGroup).Values)
        {
            _all_group_list.Add(group_data as fcDataInfoShopGroup);
        }
        // The result is ordered by p_sort ascending, and later filtered lists keep that order.
        Sort(ref _all_group_list);
    }

    private void LoadShopProducts()
    {
        _all_product_list = new List<fcDataInfoShop>();
        foreach (fcDataInfoBase data in fcSingleton<fcDataManager>.Instance.GetDataInfoList(fcE_DATAINFO_TYPE.Shop).Values)
        {
            _all_product_list.Add(data as fcDataInfoShop);
        }
        Sort(ref _all_product_list);
    }
    #endregion Init

    #region Product List 
    /// <summary>
    /// 넘어온 group이 active 상태인지 보려면 (현재 구매할 수 있는 shop group인지) 여기에 들어온 product중에 한개라도 is_active을 확인한다.
    /// </summary>
    /// <returns>true : active, false : not active</returns>
    /// <param name="group_key">group identifier</param>
    private bool IsExistActiveProduct(int group_key)
    {
        // A Profile group counts as active when any random entry resolves through GetShopData,
        // which finds only active products. Other groups need one active product in the already
        // filtered list.
        if(GetGroupIdentifier(group_key) == fcE_Shop_Identifier.Profile)
        {
            foreach(fcShopRandomProduct random_product in _random_product_list)
            {
                if(GetShopData(random_product._shop_key) != null)
                {
                    return true;
                }
            }
        }
        else
        {
            List<fcDataInfoShop> product_list = GetShopProductList(group_key);
            if (product_list != null)
            {
                foreach(fcDataInfoShop data in product_list)
                {
                    if(data.p_is_active)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A group is returned only if its own flag is active and IsExistActiveProduct finds something
    /// to sell in it.
    /// </summary>
    public List<fcDataInfoShopGroup> GetActiveShopGroupList()
    {
        List<fcDataInfoShopGroup> group_list = new List<fcDataInfoShopGroup>();
        foreach(fcDataInfoShopGroup data in _all_group_list)
        {
            if(data.p_is_active && IsExistActiveProduct(data.p_key))
            {
                group_list.Add(data);
            }
        }
        return Sort(ref group_list);
    }

    public fcE_Shop_Identifier p_showing_group_idnetifier
    {
        get
        {
            return _cur_showing_group_identifier;
        }
        set
        {
            _cur_showing_group_identifier = value;
        }
    }

    /// <summary>
    /// None, or an identifier that is not among the active groups, falls back to the first active
    /// group. This throws when no group is active. The match compares the two identifiers through
    /// GetHashCode.
    /// </summary>
    public void SetShowingGroupKey(fcE_Shop_Identifier identifier)
    {
        if (identifier == fcE_Shop_Identifier.None)
        {
            _cur_showing_group_identifier = GetActiveShopGroupList()[0].p_identifier;
        }
        else
        {
            List<fcDataInfoShopGroup> active_group_list = GetActiveShopGroupList();
            
            foreach (fcDataInfoShopGroup data in active_group_list)
            {
                if (data.p_identifier.GetHashCode() == identifier.GetHashCode())
                {
                    _cur_showing_group_identifier = identifier;
                    return;
                }
            }
            _cur_showing_group_identifier = active_group_list[0].p_identifier;
        }
    }
        
    /// <summary>
    /// Linear search by key that returns None when no loaded group has the key, which also makes
    /// the Profile test false.
    /// </summary>
    private fcE_Shop_Identifier GetGroupIdentifier(int group_key)
    {
        foreach(fcDataInfoShopGroup data in _all_group_list)
        {
            if(data.p_key == group_key)
            {
                return data.p_identifier;
            }
        }
        return fcE_Shop_Identifier.None;
    }

    /// <summary>
    /// Profile groups list the random entries that still resolve to active products, in p_sort
    /// order after sorting. Other groups list their products only when both the product and its
    /// sold item are active. An empty result comes back as null, not as an empty list, so callers
    /// must check for null.
    /// </summary>
    private List<fcDataInfoShop> GetShopProductList(int group_key)
    {
        List<fcDataInfoShop> product_list = new List<fcDataInfoShop>();
        if (GetGroupIdentifier(group_key) == fcE_Shop_Identifier.Profile)
        {
            foreach(fcShopRandomProduct random_product_data in _random_product_list)
            {
                fcDataInfoShop product_data = GetShopData(random_product_data._shop_key);
                if(product_data != null)
                {
                    product_list.Add(product_data);
                }
            }
        }
        else
        {
            for (int i = 0; i < _all_product_list.Count; ++i)
            {
                if (_all_product_list[i].p_group_key == group_key)
                {
                    if ((true == _all_product_list[i].p_is_active) && (true == fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(_all_product_list[i].p_sell_key, fcE_DATAINFO_TYPE.Item).p_is_active))
                    {
                        product_list.Add(_all_product_list[i]);
                    }
                }
            }
        }

        if(product_list.Count > 0)
        {
            return Sort(ref product_list);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Uses the first group with this identifier, and returns null when no group matches or the
    /// group has nothing to sell.
    /// </summary>
    public List<fcDataInfoShop> GetShopProductList(fcE_Shop_Identifier identifier)
    {
        foreach(fcDataInfoShopGroup data in _all_group_list)
        {
            if(data.p_identifier == identifier)
            {
                return GetShopProductList(data.p_key);
            }
        }
        return null;
    }

    /// <summary>
    /// Lists active real-money products that have both an Android and an iOS product key. The Init
    /// fallback also resets the showing group, purchase key and recommend state.
    /// </summary>
    public List<fcDataInfoShop> GetPurchaseProductList ()
    {
        List<fcDataInfoShop> product_list = new List<fcDataInfoShop> ();
        if(_all_product_list.Count == 0)
        {
            Init();
        }
        foreach(fcDataInfoShop data in _all_product_list)
        {
            if(data.p_buy_type == fcE_SHOP_BUY_TYPE.Purchase && data.p_is_active && !data.p_androId_product_key.Equals(string.Empty) && !data.p_ios_product_key.Equals(string.Empty))
            {
                product_list.Add(data);
            }
        }
        return product_list;
    }
        
    /// <summary>
    /// True only when an active product sells this item and its group is active. The sold item's
    /// own active flag is not checked here.
    /// </summary>
    public bool IsExistSellProduct(int item_key)
    {
        foreach(fcDataInfoShop shopbuydata in _all_product_list)
        {
            if(shopbuydata.p_is_active)
            {
                if(shopbuydata.p_sell_key == item_key)
                {
                    foreach(fcDataInfoShopGroup groupdata in _all_group_list)
                    {
                        if(groupdata.p_is_active)
                        {
                            if(shopbuydata.p_group_key == groupdata.p_key)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sorts in place and returns the same list. Shop and group entries compare by p_sort
    /// ascending, and any other type compares by p_key, so sort values 3, 1, 2 end up as 1, 2, 3.
    /// List.Sort is not stable, so entries with equal sort values may come out in either order.
    /// </summary>
    private List<T> Sort<T>(ref List<T> list) where T : fcDataInfoBase 
    {
        list.Sort(delegate(T x, T y)
            {
                if(x is fcDataInfoShop && y is fcDataInfoShop)
                {
                    if((x as fcDataInfoShop).p_sort < (y as fcDataInfoShop).p_sort)
                    {
                        return -1;
                    }
                    else if ((x as fcDataInfoShop).p_sort > (y as fcDataInfoShop).p_sort)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else if (x is fcDataInfoShopGroup && y is fcDataInfoShopGroup)
                {
                    if((x as fcDataInfoShopGroup).p_sort < (y as fcDataInfoShopGroup).p_sort)
                    {
                        return -1;
                    }
                    else if ((x as fcDataInfoShopGroup).p_sort > (y as fcDataInfoShopGroup).p_sort)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }

                }
                else
                {
                    if (x.p_key < y.p_key)
                    {
                        return -1;
                    }
                    else if (x.p_key > y.p_key)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        );
        return list;
    }
    #endregion Product List 

    #region Shop Product Info
    /// <summary>
    /// Stores the given list reference itself, so later changes by the caller show up here.
    /// </summary>
    public void SetProductBuyDataList(List<fcShopProductBuyTimeData> list)
    {
        _product_buy_time_data_list = list;
    }

    /// <summary>
    /// Each existing entry is replaced by the first incoming entry with the same shop key. Incoming
    /// entries with no existing match are dropped, not added.
    /// </summary>
    public void ChangeProductBuyData(List<fcShopProductBuyTimeData> list)
    {
        for(int i=0; i< _product_buy_time_data_list.Count; ++i)
        {
            for(int j=0; j<list.Count; ++j)
            {
                if(_product_buy_time_data_list[i]._shop_key == list[j]._shop_key)
                {
                    _product_buy_time_data_list[i] = list[j];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the internal list, not a copy.
    /// </summary>
    public List<fcShopProductBuyTimeData> GetProductBuyTimeDatas()
    {
        return _product_buy_time_data_list;
    }

    /// <summary>
    /// Returns the first record for the key, or null when the product has never been bought or has
    /// no record.
    /// </summary>
    public fcShopProductBuyTimeData GetProductBuyTimeData(int shop_key)
    {
        for(int i=0; i<_product_buy_time_data_list.Count; ++i)
        {
            if(_product_buy_time_data_list[i]._shop_key == shop_key)
            {
                return _product_buy_time_data_list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns true in three cases: next-buy time at or above the marker value, a unique permanent
    /// item (p_time 0) that already has a buy record, or a Profile product that is blocked.
    /// BuyShopProduct uses this to choose between the sold-out message and the remaining-time
    /// message.
    /// </summary>
    public bool IsOnlyOncePurchase(fcDataInfoShop shop_data)
    {
        // 다시는 구매 할 수 없는 big number가 next_refresh_time으로 설정된 경우 
        if (shop_data.p_next_buy_time >= 2000000000)
        {
            return true;
        }

        // 유일한 한개만 구매 할 수 있고 이미 구매를 한 아이템인지 아닌지 
        if (shop_data.GetSellItemInfo().p_count_type == fcE_ITEM_COUNT_TYPE.Unique && GetProductBuyTimeData(shop_data.p_key) != null && shop_data.GetSellItemInfo().p_time == 0)
        {
            return true;
        }

        if(IsCanBuyProfileProduct(shop_data) == false)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The Profile restriction is checked first. After that, the cooldown applies only to rank-0
    /// products with a buy record: a last buy at 10:00 with p_next_buy_time 3600 blocks purchase
    /// until 11:00 UTC. Products with a nonzero rank skip the cooldown.
    /// </summary>
    public bool IsCanBuyForProductBuyTime(int shop_key)
    {
        if(IsCanBuyProfileProduct(GetShopData(shop_key)) == false)
        {
            return false;
        }

        // 구매 가능한 시간 제한이 되어있다. 
        fcShopProductBuyTimeData product_buy_time_data = GetProductBuyTimeData(shop_key);
        if(product_buy_time_data != null && GetShopData(shop_key).p_rank == 0)
        {
            if(fcSingleton<fcTimer>.Instance.GetUTCTime() < fcSingleton<fcTimer>.Instance.MakeTime(product_buy_time_data._last_buy_time, true).AddSeconds(GetShopData(shop_key).p_next_buy_time))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Only Profile group products are restricted. They are blocked once their random entry is
    /// marked bought, or when the player already owns the item they sell.
    /// </summary>
    private bool IsCanBuyProfileProduct(fcDataInfoShop shop_data)
    {
        // profile 구매 한개만 가능 하다. 
        if (GetGroupIdentifier(shop_data.p_group_key) == fcE_Shop_Identifier.Profile)
        {
            foreach (fcShopRandomProduct product in _random_product_list)
            {
                if (product._shop_key == shop_data.p_key)
                {
                    if (product._is_buy)
                    {
                        return false;
                    }
                }
            }
            // 보유한 카드 이미지 아이콘은 구매가 불가능 
            if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(shop_data.GetSellItemInfo().p_item_type,shop_data.GetSellItemInfo().p_key))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Does nothing while the refresh timer is still running. Once it is due, it stops if any
    /// random entry's _shop_key is found as a key in the Item table. Otherwise it scans all items
    /// and sends one refresh request as soon as it finds a PlayerIcon, CardImage or Emoticon the
    /// player does not own.
    /// </summary>
    public void CheckExistPurchaseableProductWhenNoRandomItems()
    {
        if (GetRemainTimeOfRandomProductNextRefresh().TotalSeconds > 0)
        {
            return;
        }
        else
        {
            foreach(fcShopRandomProduct random_item in _random_product_list)
            {
                fcDataInfoItem iteminfo = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(random_item._shop_key, fcE_DATAINFO_TYPE.Item);
                if(iteminfo != null)
                {
                    return;
                }
            }

            foreach(fcDataInfoBase item_data in fcSingleton<fcDataManager>.Instance.GetDataList(fcE_DATAINFO_TYPE.Item).Values)
            {
                // The as cast gives null for an entry that is not an item record.
                fcDataInfoItem iteminfo2 = item_data as fcDataInfoItem;
                if (iteminfo2.p_item_type == fcE_ITEM_TYPE.PlayerIcon || iteminfo2.p_item_type == fcE_ITEM_TYPE.CardImage || iteminfo2.p_item_type == fcE_ITEM_TYPE.Emoticon)
                {
                    if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(iteminfo2.p_item_type, iteminfo2.p_key) == false)
                    {
                        // Returns right after the first request, so each call sends at most one
                        // refresh.
                        fcWebPacketHandler_System.WebPacket_ShopRandomRefreshReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs a buy record to exist. BuyShopProduct reaches this only when the cooldown failed,
    /// which requires a record, because a Profile block makes IsOnlyOncePurchase true and takes the
    /// sold-out path instead.
    /// </summary>
    public string GetNextBuyRemainTimeToString(fcDataInfoShop shop_data)
    {
        fcShopProductBuyTimeData product_buy_time_data = GetProductBuyTimeData(shop_data.p_key);
        DateTime last_buy_time = fcSingleton<fcTimer>.Instance.MakeTime(product_buy_time_data._last_buy_time, true);
        DateTime next_time = last_buy_time.AddSeconds(shop_data.p_next_buy_time);
        TimeSpan remain_time = next_time - fcSingleton<fcTimer>.Instance.GetUTCTime();
        return fcSingleton<fcTimer>.Instance.GetTimeString(remain_time, false);
    }
    #endregion Shop Product Info

    #region get shop info
    /// <summary>
    /// Returns the first active product in p_sort order that sells the item, or null.
    /// </summary>
    public fcDataInfoShop GetShopDataBy_Sell_ItemKey(int item_key)
    {
        for(int i=0; i<_all_product_list.Count; ++i)
        {
            if(_all_product_list[i].p_is_active)
            {
                if(_all_product_list[i].p_sell_key == item_key)
                {
                    return _all_product_list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Inactive products are skipped, so for callers an inactive key behaves the same as an unknown
    /// one and gives null.
    /// </summary>
    public fcDataInfoShop GetShopData(int shop_key)
    {
        for(int i=0; i<_all_product_list.Count; ++i)
        {
            if(_all_product_list[i].p_is_active)
            {
                if (_all_product_list[i].p_key == shop_key)
                {
                    return _all_product_list[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// OfferWall products are returned even when inactive, while every other sell type must be
    /// active.
    /// </summary>
    public fcDataInfoShop GetShopData(fcE_SHOP_SELL_TYPE type)
    {
        for(int i=0; i<_all_product_list.Count; ++i)
        {
            if(type == fcE_SHOP_SELL_TYPE.OfferWall)
            {
                if (_all_product_list[i].p_sell_type == type)
                {
                    return _all_product_list[i];
                }
            }
            else
            {
                if(_all_product_list[i].p_is_active)
                {
                    if (_all_product_list[i].p_sell_type == type)
                    {
                        return _all_product_list[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the first active product that sells an item of type Pension, or returns null.
    /// </summary>
    public fcDataInfoShop GetMembershipShopData()
    {
        for(int i=0; i<_all_product_list.Count; ++i)
        {
            if(_all_product_list[i].p_is_active == false)
            {
                continue;
            }
            if(_all_product_list[i].p_sell_type == fcE_SHOP_SELL_TYPE.Item && _all_product_list[i].GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.Pension)
            {
                return _all_product_list[i];
            }
        }
        return null;
    }
    #endregion get shop info
        
    #region product text 
    /// <summary>
    /// 넘어온 시간을 기준으로 구매 가능한 최대시간 1개만 문자로 출력해 준다. 
    /// 구매 가능한 최대시간은 0보다 크면 기간 설정이 되어있는 것. 
    /// </summary>
    /// <returns>상품의 구매 유효 시간</returns>
    /// <param name="item_time">Item time.</param>
    private string GetProductItemTime(int item_time)
    {
        // Only the largest whole unit is shown. For example, 90000 seconds is 1 day 1 hour and
        // shows as 1 day, 5400 seconds shows as 1 hour, and anything under 60 seconds gives an
        // empty string.
        string item_time_string = string.Empty;
        TimeSpan buy_time = new TimeSpan(0, 0, item_time);
        if (buy_time.Days > 0)
        {
            item_time_string = fcSingleton<fcGameText>.Instance.GetText("GT_Time_Days", true).Replace("{time}", buy_time.Days.ToString());
        }
        else if (buy_time.Hours > 0)
        {
            item_time_string = fcSingleton<fcGameText>.Instance.GetText ("GT_Time_Hours", true).Replace ("{time}", buy_time.Hours.ToString ());
        }
        else if(buy_time.Minutes > 0)
        {
            item_time_string = fcSingleton<fcGameText>.Instance.GetText ("GT_Time_Minutes", true).Replace ("{time}", buy_time.Minutes.ToString ());
        }
        return item_time_string;
    }

    /// <summary>
    /// Shop List에 필요한 Item Name
    /// </summary>
    /// <returns>The item name.</returns>
    /// <param name="shop_data">Shop data.</param>
    public string GetItemName(fcDataInfoShop shop_data, int buy_count = 1)
    {
        // Builds the text in the shared fcGameText buffer, so the Reset has to come first, and the
        // result is read from p_temp_text. For item sales this also overwrites shop_data._name
        // with the item name and duration, while other sell types use the name already stored.
        fcGameText.Reset();
        if (shop_data.p_sell_type == fcE_SHOP_SELL_TYPE.Item)
        {
            fcDataInfoItem item_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(shop_data.p_sell_key, fcE_DATAINFO_TYPE.Item);

            shop_data._name = item_data.p_name;
            if(item_data.p_time > 0)
            {
                // The duration scales with buy_count, so a 3600-second item bought 3 times reads
                // as 3 hours.
                shop_data._name = shop_data._name + "(" + GetProductItemTime(item_data.p_time * buy_count) + ")";
            }
            if (shop_data.p_sell_key == fcSingleton<fcDataManager>.Instance.GetItemKeyInfo(fcE_ITEM_TYPE.Gold))
            {
                // Gold shows only the formatted amount with its currency unit. Chip and Carat show
                // the amount followed by the name.
                fcGameText.Append(fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.GetNumberOneDigitToString(shop_data.p_sell_count * buy_count)));
            }
            else if (shop_data.p_sell_key == fcSingleton<fcDataManager>.Instance.GetItemKeyInfo(fcE_ITEM_TYPE.Chip) || shop_data.p_sell_key == fcSingleton<fcDataManager>.Instance.GetItemKeyInfo(fcE_ITEM_TYPE.Carat))
            {
                fcGameText.Append(fcStringFormat.GetNumberOneDigitToString(shop_data.p_sell_count * buy_count), " ", shop_data._name);
            }
            else
            {
                fcGameText.Append(shop_data._name);
                // The suffix depends on the single-unit sell count: a sell count of 3 bought twice
                // gives x6, but a sell count of 1 gets no suffix whatever buy_count is.
                if (shop_data.p_sell_count > 1)
                {
                    fcGameText.Append("x", fcStringFormat.NumberWithComma(shop_data.p_sell_count * buy_count));
                }
            }
        }
        else
        {
            fcGameText.Append(shop_data._name);
        }
        return fcGameText.p_temp_text;
    }

    /// <summary>
    /// A product's own description wins, with {time} filled from the item duration times buy_count
    /// when the item is timed. If it has none, the sold item's description key is localized, and an
    /// empty string is returned when neither exists.
    /// </summary>
    public string GetItemDesc(fcDataInfoShop shop_data, int buy_count = 1)
    {
        if (shop_data.p_desc.Equals(string.Empty) == false)
        {
            fcDataInfoItem item_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(shop_data.p_sell_key, fcE_DATAINFO_TYPE.Item);
            if (item_data.p_time > 0)
            {
                return shop_data.p_desc.Replace("{time}", GetProductItemTime(item_data.p_time * buy_count));
            }
            return shop_data.p_desc;
        }
        else
        {
            if (shop_data.GetSellItemInfo().p_desc.Equals(string.Empty) == false)
            {
                return fcSingleton<fcGameText>.Instance.GetText(shop_data.GetSellItemInfo().p_desc, true);
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Shop List에 필요한 Shop Price, free_purchase 정보 
    /// </summary>
    /// <returns>The shop price.</returns>
    /// <param name="shop_data">Shop data.</param>
    public string GetProductPrice(fcDataInfoShop shop_data)
    {
        // For real-money products, an owned free pass item shows the free-purchase text with its
        // count. If there is no pass, the enabled store product whose id matches either platform
        // key gives the price. A whole price such as 1200 prints as the currency code and 1,200,
        // while 0.99 keeps its decimals.
        if(shop_data.p_buy_type == fcE_SHOP_BUY_TYPE.Purchase)
        {
            fcItem free_ticket_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(shop_data.p_free_pass_item_key);
            if (free_ticket_item == null)
            {
                if (fcUnityIAP.Instance.GetProducts() != null)
                {
                    foreach(UnityEngine.Purchasing.Product product in fcUnityIAP.Instance.GetProducts())
                    {
                        if (product.definition.enabled)
                        {
                            if (product.definition.id.Equals(shop_data.p_androId_product_key) || product.definition.id.Equals(shop_data.p_ios_product_key))
                            {
                                if (product.metadata.localizedPrice == (int)product.metadata.localizedPrice)
                                {
                                    return product.metadata.isoCurrencyCode + " " + fcStringFormat.NumberWithComma((int)product.metadata.localizedPrice);
                                }
                                else
                                {
                                    return product.metadata.isoCurrencyCode + " " + product.metadata.localizedPrice;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                return fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Free_Purchase", true).Replace("{count}", free_ticket_item.p_count.ToString());
            }
        }
        // Reached by non-Purchase products and by Purchase products with no matching store entry.
        // It formats p_buy_count.
        return fcStringFormat.GetNumberOneDigitToString(shop_data.p_buy_count);
    }
    #endregion product text

    #region buy product
    /// <summary>
    /// Buy-time and Profile checks run first and end the call with a message on failure. Real-money
    /// products then return without a new purchase when CheckExistBillingInfo reports true.
    /// Otherwise they start one, and all other products open a bulk or single purchase popup
    /// depending on p_is_bulk_purchase.
    /// </summary>
    public void BuyShopProduct(fcDataInfoShop shop_data)
    {
        if(IsCanBuyForProductBuyTime(shop_data.p_key) == false)
        {
            if(IsOnlyOncePurchase(shop_data))
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Sold_Out_Desc", true));
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Repurchase_Remain_Time", true).Replace("{time}", GetNextBuyRemainTimeToString(shop_data)));
            }
            return;
        }

        if (shop_data.p_buy_type == fcE_SHOP_BUY_TYPE.Purchase)
        {
            if(p_billing_info.CheckExistBillingInfo())
            {
                return;
            }
            else
            {
                BuyPurchaseProduct(shop_data);
            }
        }
        else
        {
            if (shop_data.p_is_bulk_purchase)
            {
                fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Shop_Purchase, null, shop_data, true);
            }
            else
            {
                fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_Shop_Purchase2, null, shop_data, true);
            }
        }
    }

    /// <summary>
    /// An owned free pass sends a free-buy request for quantity 1. Without a pass, the two listed
    /// site codes get a yes/no prompt whose YES opens the Account tab of the options scene, and any
    /// other site sends a purchase create request with store type ST_GOOGLE.
    /// </summary>
    public void BuyPurchaseProduct(fcDataInfoShop shop_data)
    {
        fcItem free_ticket_item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItem(shop_data.p_free_pass_item_key);
        if (free_ticket_item == null)
        {
            // 현재 site가 guest일 경우 구매 할 수 없다는 메세지 출력 

            if (fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_ANDROID || fcSingleton<fcPlayerInfo>.Instance.p_connect_site_code == fcE_Site_code.AP_VALRELIO)
            {
                fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Guest_Can_Not_Purchase_Go_To_Account", true), delegate(fcMsgBox.MBResult result)
                    {
                        if (result == fcMsgBox.MBResult.YES)
                        {
                            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Option, fcUIScene_Option.fcE_Option_Tab.Account);
                        }
                    }
                );
            }
            else
            {
                fcWebPacketHandler_System.WebPacket_ShopPurchaseCreateReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, fcE_Store_Type.ST_GOOGLE, shop_data.p_key);
            }
        }
        else
        {
            fcWebPacketHandler_System.WebPacket_ShopBuyFreeReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, shop_data.p_key, 1);
        }
    }
    #endregion buy product

    #region recommend
    /// <summary>
    /// The stored flag is combined with a live check, so the popup stops showing once the product
    /// is bought or expires, even if the flag is still set.
    /// </summary>
    public bool p_need_show_recommend_product_popup
    {
        get
        {
            return _need_show_recommend_product_popup && IsExistRecommendProduct();
        }
        set
        {
            _need_show_recommend_product_popup = value;
        }
    }

    /// <summary>
    /// True only when a key is set, the product is active with a nonzero rank, a buy record exists
    /// with zero buys, and the buy limit time is still in the future.
    /// </summary>
    public bool IsExistRecommendProduct()
    {
        if(_recommend_shop_key == 0)
        {
            return false;
        }

        if(GetShopData(_recommend_shop_key) == null || GetShopData(_recommend_shop_key).p_rank == 0)
        {
            return false;
        }

        if(GetProductBuyTimeData(_recommend_shop_key) == null || GetProductBuyTimeData(_recommend_shop_key)._buy_count != 0)
        {
            return false;
        }

        if (GetRecommendProductRemainTime().TotalSeconds > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The key is always replaced, but the popup flag is only raised here and never cleared.
    /// </summary>
    public void ExistRecommendProduct(int recommend_shop_key, bool need_show_popup_in_main)
    {
        _recommend_shop_key = recommend_shop_key;
        if(need_show_popup_in_main)
        {
            _need_show_recommend_product_popup = true;
        }
    }

    /// <summary>
    /// Needs a buy record for the recommended key. IsExistRecommendProduct checks for one before
    /// calling this. The result is _buy_limit_time minus fcTimer.Now().
    /// </summary>
    public TimeSpan GetRecommendProductRemainTime()
    {
        return fcSingleton<fcTimer>.Instance.MakeTime(GetProductBuyTimeData(_recommend_shop_key)._buy_limit_time, true) - fcSingleton<fcTimer>.Instance.Now();
    }
    #endregion recommend
}
