/*
 * Shop packets: fetching the product list, buying a product or getting it free, creating and
 * checking a store purchase, and reading or refreshing the three-slot random shop. Replies are
 * written into fcShopInfo.Instance, and received item lists are queued as item-list messages on
 * the game message manager. Update then refreshes the running shop or lobby UI and shows
 * confirmation boxes. Closing a purchase confirmation sends a new product-list request, which
 * reloads the shop. The purchase-create reply stores a billing token in fcShopInfo and starts the
 * store purchase through fcUnityIAP.
 */
using UnityEngine;
using System.Collections.Generic;

public class fcWebPacket_BuyTimeShopProductListReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Replaced with a fresh list in each Deserialize; Update uses its count to decide whether to
    /// refresh.
    /// </summary>
    private List<fcShopProductBuyTimeData> _shop_product_list = new List<fcShopProductBuyTimeData>();
    #endregion


    #region Override Function
    public fcWebPacket_BuyTimeShopProductListReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/list"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        this._shop_product_list = new List<fcShopProductBuyTimeData>();
        // Only a successful read is stored in fcShopInfo.
        if (GetDataShopProductList(data_info, ref this._shop_product_list) == true)
        {
            fcShopInfo.Instance.SetProductBuyDataList(this._shop_product_list);
        }
    }

    public override void Update()
    {
        // An empty list, or no running UI scene, ends Update early. The shop scene is refreshed
        // only when it is the running scene.
        if (this._shop_product_list.Count <= 0)
            return;

        if(null == fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene )
            return;

        if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Shop)
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
        }
    }
    #endregion
}

public class fcWebPacket_BuyShopProductReq : fcWebPacket_Game
{
    #region Value
    /// <summary>
    /// Kept for the purchase log event in Update.
    /// </summary>
    private int _product_key = 0;
    /// <summary>
    /// Items the reply says were received; a non-empty list brings up the success box whose OK
    /// reloads the shop list.
    /// </summary>
    private List<fcNetItemInfo> _recieve_item_list = new List<fcNetItemInfo>();
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_BuyShopProductReq(ulong playerNo, int product_key, int buy_count)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/buy"))
    {
        this._product_key = product_key; 
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("shopkey", this._product_key);
        this._parameters.Add("buycount", buy_count);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        //상품 갱신불러오기
        List<fcShopProductBuyTimeData> shop_data_list = new List<fcShopProductBuyTimeData>();
        // Three independent reads: changed product buy data, the player's item list queued as a
        // message, and the received items kept for Update. A missing part does not stop the
        // others.
        if (this.GetDataShopProductList(data_info, ref shop_data_list))
        {
            fcShopInfo.Instance.ChangeProductBuyData(shop_data_list);
        }

        List<fcNetItemInfo> itemList = new List<fcNetItemInfo>();
        if(this.GetDataItemList(data_info, ref itemList))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(itemList));
        }

        this.GetDataReceiveItemList(data_info, ref this._recieve_item_list);
    }

    public override void Update()
    {
        // The sound and the log event happen on every Update, whatever the reply held; only the
        // message box depends on received items.
        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Item_BuySuccess);

        //로그
        fcPluginLogManager.LogEvent("상점", "상품구매", _product_key.ToString());

        if (this._recieve_item_list.Count > 0)
        {
            //확인을 클릭하면 상점 목록 갱신
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Success_For_Item"), (fcMsgBox.MBResult result) =>
            {
                fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
    }

    #endregion
}

public class fcWebPacket_ShopPurchaseCreateReq : fcWebPacket_Game
{
    #region Value
    private int _shop_key = 0;
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_ShopPurchaseCreateReq(ulong playerNo, fcE_Store_Type store_type, int shop_key)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/purchase/create"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("storetype", (int)store_type);
        this._parameters.Add("shopkey", shop_key);

        // Remembered so the reply can record which product is being bought and look up its store
        // product key.
        this._shop_key = shop_key;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string tokenId = string.Empty;
        // Without a billing token nothing happens. With one, the token and shop key are stored in
        // fcShopInfo, the loading indicator is shown, and then the store purchase starts.
        if (this.GetData(data_info, "billingtoken", ref tokenId))
        {
            fcShopInfo.Instance.p_billing_info.p_billing_token = tokenId;
            fcShopInfo.Instance.p_purchase_product_key = this._shop_key;

            fcUI_Loading_Indicator.GetInst().Show(0, false);
            // Requires shop data for this key, since its Android product key is read directly.
            fcUnityIAP.Instance.BuyProduct(fcShopInfo.Instance.GetShopData(this._shop_key).p_androId_product_key);
        }
    }
    #endregion
}

public class fcWebPacket_ShopPurchaseCheckReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_ShopPurchaseCheckReq(ulong playerNo, string billing_token, string transaction_id, string payload)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/purchase/check"))
    {
        // Sends the billing token together with the store's transaction id and payload for the
        // server to check.
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("billingtoken", billing_token);
        this._parameters.Add("TransactionID", transaction_id);
        this._parameters.Add("Payload", payload);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        string responseStr = string.Empty;
        if (GetData(data_info, "result", ref responseStr) && responseStr.Equals("True"))
        {            
        }
    }
    #endregion
}

public class fcWebPacket_ShopBuyFreeReq : fcWebPacket_Game
{
    #region Value
    private int _product_key;
    private List<fcNetItemInfo> _recieve_item_list = new List<fcNetItemInfo>();
    #endregion


    #region Private Function

    #endregion


    #region Override Function
    public fcWebPacket_ShopBuyFreeReq(ulong playerNo, int shop_key, int buy_count)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/buy/free"))
    {
        this._parameters.Add("playerno", playerNo);
        this._parameters.Add("shopkey", shop_key);
        this._parameters.Add("buycount", buy_count);
        // Kept for the log event and for the shop data lookup in Update.
        this._product_key = shop_key;
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        List<fcShopProductBuyTimeData> shop_data_list = new List<fcShopProductBuyTimeData>();
        // Same three independent reads as the paid buy packet.
        if (this.GetDataShopProductList(data_info, ref shop_data_list))
        {
            fcShopInfo.Instance.ChangeProductBuyData(shop_data_list);
        }

        List<fcNetItemInfo> itemList = new List<fcNetItemInfo>();
        if (this.GetDataItemList(data_info, ref itemList))
        {
            fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_ItemListAck(itemList));
        }

        this.GetDataReceiveItemList(data_info, ref this._recieve_item_list);
    }

    public override void Update()
    {
        //로그
        fcPluginLogManager.LogEvent("상점", "상품구매_무료", _product_key.ToString());

        // Requires shop data for _product_key, since its sell type, rank and receive type are read
        // directly below.
        fcDataInfoShop data = fcShopInfo.Instance.GetShopData(_product_key);

        // In the shop scene the shop is refreshed. Elsewhere, a Safe product tells the vault popup
        // about the buy if a received item has key 1, and a product with rank above zero tells the
        // recommend-product popup.
        if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Shop)
        {
            fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
        }
        else
        {
            //금고는 수령하기버튼에 남아있는 카운트를 갱신해준다
            if( data.p_sell_type == fcE_SHOP_SELL_TYPE.Safe )
            {
                // Stops at the first item with key 1, so SuccessBuy runs at most once.
                for (int nIndex = 0; nIndex < this._recieve_item_list.Count; nIndex++)
                {
                    if (this._recieve_item_list[nIndex].key == 1)
                    {
                        fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_Vault>(fcUIBase.UIType.M_Popup_Vault).SuccessBuy();
                        break;
                    }
                }
            }
            else if( data.p_rank > 0 )
            {
                fcSingleton<fcUIManager>.Instance.GetUI<fcUIPopup_RecommendProduct>(fcUIBase.UIType.M_Popup_Recommend_Product).SuccessBuy();
            }
        }

        fcSingleton<fcSoundManager>.Instance.PlaySFX(fcE_SOUND_TYPE.UI_Item_BuySuccess);

        // Mail-delivered products ask whether to open the mailbox: YES shows the mail scene and
        // requests the mailbox list from 0, and NO reloads the shop list. Other products show an
        // OK box whose close reloads the shop list.
        if (data.p_receive_type == fcE_SHOP_RECEIVE_TYPE.Mail)
        {
            //우편함으로 갈 것인지 물어본다
            //확인을 클릭하면 상점 목록 갱신
            fcMsgBox.Show(fcMsgBox.MBType.YES_NO, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Success_For_IAP"), (fcMsgBox.MBResult result) =>
            {
                if ( result == fcMsgBox.MBResult.YES )
                {
                    fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Scene_Mail);
                    fcWebPacketHandler_System.WebPacket_MailBoxListReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no, 0);
                }
                else
                {
                    fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
                }
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
        else
        {
            //확인을 클릭하면 상점 목록 갱신
            fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase_Success_For_Item"), (fcMsgBox.MBResult result) =>
            {
                fcWebPacketHandler_System.WebPacket_BuyTimeShopProductList(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
            }, 0, fcMsgBox.fcE_Close_Type.Auto);
        }
    }

    #endregion
}

public class fcWebPacket_ShopRandomListReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_ShopRandomListReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/random/list"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    /// <summary>
    /// The purchasable-products check at the end runs after every reply, even when "randomshop" is
    /// missing.
    /// </summary>
    public override void Deserialize(Dictionary<string, object> data_info)
    {
        Dictionary<string, object> shop_random = new Dictionary<string, object>();

        if (this.GetData(data_info, "randomshop", ref shop_random))
        {
            List<fcShopRandomProduct> randomProductList = new List<fcShopRandomProduct>();
            // Always builds exactly three products. A key that fails to read leaves that field as
            // the new fcShopRandomProduct set it.
            for (int i = 0; i < 3; ++i)
            {
                fcShopRandomProduct random_shop_product = new fcShopRandomProduct();
                // Both string forms give the same key text; i = 0 reads "shopkey1" and
                // "shopkey1_buy".
                this.GetData(shop_random, "shopkey" + (i + 1), ref random_shop_product._shop_key);
                this.GetData(shop_random, "shopkey" + (i + 1).ToString() + "_buy", ref random_shop_product._is_buy);
                randomProductList.Add(random_shop_product);
            }

            fcShopInfo.Instance.p_random_product_list = randomProductList;

            long refrshTime = 0;
            // The refresh time is updated only when the reply has it; otherwise the old time
            // stays.
            if (this.GetData(shop_random, "refreshtime", ref refrshTime))
            {
                fcShopInfo.Instance.p_random_product_last_refresh_time = refrshTime;
            }
        }

        //구매할 상품이 없으면 다시 구매할 수 있는 상품이 생길때까지 리프레시
        fcShopInfo.Instance.CheckExistPurchaseableProductWhenNoRandomItems();
    }

    public override void Update()
    {
        // The lobby's shop notification is re-rendered only in the main game scene, with the lobby
        // as the running UI.
        if (fcSingleton<fcSceneManager>.Instance.p_current_game_scene == fcE_GAMESCENE_TYPE.MainScene)
        {
            if (fcSingleton<fcUIManager>.Instance.p_current_run_ui_scene.GetUIType() == fcUIBase.UIType.M_Scene_Lobby)
            {
                fcSingleton<fcUIManager>.Instance.GetUI<fcUIScene_Lobby>(fcUIBase.UIType.M_Scene_Lobby).RenderShopNoti();
            }
        }
    }
    #endregion
}

public class fcWebPacket_ShopRandomRefreshReq : fcWebPacket_Game
{
    #region Override Function
    public fcWebPacket_ShopRandomRefreshReq(ulong playerNo)
        : base(fcWebPacket.MethodType.POST, string.Format("/api/v1/player/shop/random/refresh"))
    {
        this._parameters.Add("playerno", playerNo);
    }

    public override void Deserialize(Dictionary<string, object> data_info)
    {
        Dictionary<string, object> shop_random = new Dictionary<string, object>();

        if (this.GetData(data_info, "randomshop", ref shop_random))
        {
            List<fcShopRandomProduct> randomProductList = new List<fcShopRandomProduct>();
            // Reads only the three shop keys, not the _buy flags, so each product keeps the buy
            // flag it was constructed with. Unlike the list packet, the purchasable-products check
            // does not run here.
            for (int i = 0; i < 3; ++i)
            {
                fcShopRandomProduct random_shop_product = new fcShopRandomProduct();
                this.GetData(shop_random, "shopkey" + (i + 1), ref random_shop_product._shop_key);
                randomProductList.Add(random_shop_product);
            }

            fcShopInfo.Instance.p_random_product_list = randomProductList;

            long refrshTime = 0;
            if (this.GetData(shop_random, "refreshtime", ref refrshTime))
            {
                fcShopInfo.Instance.p_random_product_last_refresh_time = refrshTime;
            }
        }
    }

    public override void Update()
    {
        // Refreshes the shop UI without checking which scene is running.
        fcSingleton<fcUIManager>.Instance.RefreshUI(fcUIBase.UIType.M_Scene_Shop, fcE_Shop_Identifier.Default);
    }
    #endregion
}
