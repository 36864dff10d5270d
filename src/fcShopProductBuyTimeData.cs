/*
 * Purchase record per shop key: buy count, buy limit time, last buy time.
 */
using UnityEngine;

public class fcShopProductBuyTimeData {
    public int _shop_key;
    public int _buy_count;
    public long _buy_limit_time;
    public long _last_buy_time;

    public fcShopProductBuyTimeData () {
    }
}
