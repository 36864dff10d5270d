/*
 * Displays one shop product in a grid cell and buys it when the cell's button is clicked.
 * InitComponents caches the child widgets and registers the buy handler. SetData stores the
 * product record, and RenderUI then fills in the name, the product icon and the price area from
 * that record. Update runs every frame and refreshes the remaining repurchase time while the
 * product is outside its buy time and is not a one-time purchase. Price, buy-time availability and
 * one-time status are all read from the fcShopInfo singleton rather than kept in this cell.
 */
using UnityEngine;

public class fcUIGridItem_Shop : fcUISimpleBaseGridItem
{
    private UILabel _name_label = null;
    private fcUITexture _product_texture = null;
    private fcUITexture _price_texture = null;
    private UILabel _price_label = null;
    private UILabel _repurchase_time_label = null;

    /// <summary>
    /// Product record shown by this cell. Only SetData assigns it, and only when the data is an
    /// fcDataInfoShop, so RenderUI, Update and the buy handler all need SetData to have run first.
    /// </summary>
    private fcDataInfoShop _shop_data = null;

    #region Parents Func
    public override void InitComponents()
    {
        base.InitComponents();

        _is_want_show_effect = false;

        _name_label = GetLabel("Lbl_ItemName");
        _product_texture = GetFCTexture("Tex_ItemIcon");
        _price_texture = GetFCTexture("Tex_Price");
        _price_label = GetLabel("Lbl_Price");
        _repurchase_time_label = GetLabel("Lbl_Repurchase");

        // The buy handler is registered on the fcUIButton of this cell's own GameObject, not on a
        // child widget.
        GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_Buy);
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // Data of any other type is ignored, which leaves the previously stored product unchanged.
        if (data is fcDataInfoShop)
            _shop_data = data as fcDataInfoShop;
    }

    public override void RenderUI()
    {
        base.RenderUI();
        _name_label.text = fcShopInfo.Instance.GetItemName(_shop_data, 1);

        // 이모티콘 아이콘.
        if (_product_texture.transform.childCount > 0)
            NGUITools.DestroyChildren(_product_texture.transform);

        // Any emoticon children from an earlier render are destroyed just above, before
        // ShowProductIcon may add a new one, so a re-render does not leave an old emoticon next to
        // the new one.
        ShowProductIcon();
        ShowPriceData();
    }

    protected override void Update()
    {
        base.Update();

        // 일회성 구매가 가능하면서 구매 가능한 상태라면 남은 갱신 시간을 출력할 필요가 없다.
        if (!fcShopInfo.Instance.IsCanBuyForProductBuyTime(_shop_data.p_key) && !fcShopInfo.Instance.IsOnlyOncePurchase(_shop_data))
        {
            // This branch is reached only when the product is outside its buy time and is not
            // one-time only, the same case in which ShowPriceData activates this label. Rewriting
            // the text each frame keeps the countdown current.
            _repurchase_time_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Repurchase_Remain_Time_Short").Replace("{time}", fcShopInfo.Instance.GetNextBuyRemainTimeToString(_shop_data));
        }
        else
        {
            // activeInHierarchy is checked first so that SetActive(false) is not called again on
            // every frame.
            if (_repurchase_time_label.gameObject.activeInHierarchy == true)
                _repurchase_time_label.gameObject.SetActive(false);
        }
    }
    #endregion

    #region private Func
    /// <summary>
    /// Sets scale first, then the enabled state, then either a texture or an emoticon prefab. A
    /// non-empty p_image on the shop record takes priority over the sold item's own icon. Without
    /// p_image, an Emoticon item instantiates its prefab under the icon, and any other item uses
    /// fcUI_Item.GetItemTexture.
    /// </summary>
    private void ShowProductIcon()
    {
        // 아이템 타입에 따라서 크기가 많이 상이할 수 있기 때문에 초기화
        _product_texture.transform.localScale = Vector3.one;
        // For example, PlayerIcon items are drawn at 0.9 x 0.9, CardImage items at 0.55 x 0.8, and
        // every other type at the unit scale set just above.
        if (_shop_data.GetSellItemInfo() != null && _shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.PlayerIcon)
            _product_texture.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        else if (_shop_data.GetSellItemInfo() != null && _shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.CardImage)
            _product_texture.transform.localScale = new Vector3(0.55f, 0.8f, 1.0f);

        // Clearing mainTexture first means that a product with neither an image nor item info
        // shows nothing, instead of the texture from the previous render.
        _product_texture.mainTexture = null;
        // For Emoticon items only the texture component is disabled, not its GameObject, so the
        // children parented under it below stay active.
        if (_shop_data.GetSellItemInfo() != null && _shop_data.GetSellItemInfo().p_item_type == fcE_ITEM_TYPE.Emoticon)
            _product_texture.enabled = false;
        else
            _product_texture.enabled = true;

        // p_image must not be null here. An empty string means the code falls back to the sold
        // item's icon.
        if (!_shop_data.p_image.Equals(string.Empty))
            _product_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.p_image);
        else
        {
            if (_shop_data.GetSellItemInfo() != null)
            {
                fcDataInfoItem data = _shop_data.GetSellItemInfo();
                if (data.p_item_type == fcE_ITEM_TYPE.Emoticon)
                {
                    GameObject load_prefab = fcSingleton<fcResourceManager>.Instance.Load<GameObject>(fcResourceManager.ResourceFolderType.Emoticon, data.p_emoticon_rsc_name);
                    if (load_prefab != null)
                    {
                        // If the prefab has no fcUI_EmotionIcon component, the method ends here.
                        fcUI_EmotionIcon ui = Instantiate<GameObject>(load_prefab).GetComponent<fcUI_EmotionIcon>();
                        if (ui == null)
                            return;
                        ui.InitComponents();
                        // Parenting the emoticon under the icon texture lets RenderUI's
                        // DestroyChildren remove it on the next render. Position, scale and
                        // rotation are reset so it sits exactly on the icon.
                        ui.transform.SetParent(_product_texture.transform);
                        ui.transform.localPosition = Vector3.zero;
                        ui.transform.localScale = Vector3.one;
                        ui.transform.localEulerAngles = Vector3.zero;
                        ui.SetSelfDestruction(false);
                        ui.SetData(null, data);
                        // AddDepth receives the texture depth plus one, so the emoticon sorts
                        // above the icon widget.
                        ui.AddDepth(_product_texture.depth + 1);
                    }
                }
                else
                    _product_texture.mainTexture = fcUI_Item.GetItemTexture(_shop_data.GetSellItemInfo());
            }
        }
    }

    /// <summary>
    /// Starts from a default state (price icon on, repurchase label off, price text set) and then
    /// overrides it by case. If the product is buyable now, buy type Purchase hides the price icon,
    /// and any other buy type shows the icon of the item paid with. If it is not buyable and is
    /// one-time only, sold-out text is shown with no icon. If it is not buyable otherwise, the
    /// repurchase countdown is shown.
    /// </summary>
    private void ShowPriceData()
    {
        _price_texture.gameObject.SetActive(true);
        _repurchase_time_label.gameObject.SetActive(false); // PS : 남은 갱신 시간은 일회여 구매가 아니라 구매 성 구매할 수 없는 상태에서만 출력한다.
        _price_label.text = fcShopInfo.Instance.GetProductPrice(_shop_data);

        if (fcShopInfo.Instance.IsCanBuyForProductBuyTime(_shop_data.p_key))
        {
            if (_shop_data.p_buy_type == fcE_SHOP_BUY_TYPE.Purchase)
                _price_texture.gameObject.SetActive(false);
            else
                _price_texture.mainTexture = fcSingleton<fcResourceManager>.Instance.Load<Texture>(fcResourceManager.ResourceFolderType.ItemIcon, _shop_data.GetBuyItemInfo().p_image);
        }
        else
        {
            // Only Once 상품.
            if (fcShopInfo.Instance.IsOnlyOncePurchase(_shop_data))
            {
                _price_texture.gameObject.SetActive(false);
                _price_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Sold_Out");
            }
            else
            {
                _repurchase_time_label.gameObject.SetActive(true);
                _repurchase_time_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Repurchase_Remain_Time_Short").Replace("{time}", fcShopInfo.Instance.GetNextBuyRemainTimeToString(_shop_data));
            }
        }
    }
    #endregion
    #region EventHandler
    private void Handler_Btn_Buy()
    {
        // The purchase itself is handed to fcShopInfo together with the stored product record.
        fcShopInfo.Instance.BuyShopProduct(_shop_data);
    }
    #endregion
}
