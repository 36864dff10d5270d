/*
 * Drives the shop scene: a special-offer scroll view with membership, offerwall and ad-reward
 * panels, above a tab scroll view of the active shop groups. InitComponents caches the child
 * widgets by path and wires the buttons. SetData records the requested fcE_Shop_Identifier and
 * refills the tabs. RenderUI fills each panel and then, unless the identifier is Default, lays the
 * panels out again and scrolls toward the requested section. Update rewrites the membership
 * remaining time and the ad cooldown text every frame, and takes or returns a pooled notification
 * badge as the ad reward becomes available or unavailable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class fcUIScene_Shop : fcUIScene
{
    [SerializeField]
    private fcUIGridItem_ShopTab _shop_tab_prefab;

    private UIScrollView _special_offer_scrollView;
    private fcUIScrollView_NonWrap _shop_tab_scrollView;

    private UITable _special_offer_table;
    /// <summary>
    /// Captured once in InitComponents so that RenderPosition can put the table back where it
    /// started.
    /// </summary>
    private Vector3 _special_offer_table_origin_local_pos;

    private Transform _membership_trans;
    private UILabel _membership_product_name_label;
    private UILabel _membership_product_daily_gold_label;
    private UILabel _membership_product_daily_chip_label;
    private UILabel _membership_product_price_label;
    private UILabel _membership_product_remain_time_label;

    private Transform _offerwall_trans;
    private TweenScale _offerwall_texture_tweenScale;
    private UILabel _offerwall_product_name_label;

    private Transform _ad_reward_trans;
    private UILabel _ad_reward_product_name_label;
    private UILabel _ad_reward_product_desc_label;
    private UILabel _ad_reward_product_time_label;
    private fcUI_Notification _ad_reward_noti;

    /// <summary>
    /// Compared by enum order in RenderUI: values below Membership are treated as shop group keys,
    /// while Membership and the values after it are special-offer entries.
    /// </summary>
    private fcE_Shop_Identifier _set_identifier = fcE_Shop_Identifier.None;

    private void OnEnable()
    {
        _special_offer_scrollView.ResetPosition();
    }

    public override fcUIBase.UIType GetUIType()
    {
        return fcUIBase.UIType.M_Scene_Shop;
    }

    public override void InitComponents()
    {
        base.InitComponents();

        _special_offer_scrollView = transform.Find("SpecialOffer/ScrollView_SpecialOffer").GetComponent<UIScrollView>();
        _shop_tab_scrollView = GetGameObject("ScrollViewTab").GetComponent<fcUIScrollView_NonWrap>();
        // The tab scroll view is initialised here, before SetData hands it any data.
        _shop_tab_scrollView.InitComponent();

        _special_offer_table = _special_offer_scrollView.transform.Find("Table").GetComponent<UITable>();
        // Kept disabled so that the table lays out its rows only through the explicit Reposition
        // call in RenderUI.
        _special_offer_table.enabled = false;
        _special_offer_table_origin_local_pos = _special_offer_table.transform.localPosition;
        _special_offer_table.transform.Find("Tab/Lbl_Tab").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Recommend_Product_Title", true);

        _membership_trans = _special_offer_table.transform.Find("Membership");
        _membership_product_name_label = _membership_trans.Find("Lbl_ItemName").GetComponent<UILabel>();
        _membership_trans.Find("ItemInfo/Lbl_Daily_Reward").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Membership_Daily_Reward", true);
        _membership_product_daily_gold_label = _membership_trans.Find("ItemInfo/Lbl_Gold").GetComponent<UILabel>();
        _membership_product_daily_chip_label = _membership_trans.Find("ItemInfo/Lbl_Chip").GetComponent<UILabel>();
        _membership_trans.Find("ItemInfo/Lbl_Desc").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Membership_Desc", true);
        _membership_product_remain_time_label = _membership_trans.Find("Lbl_RemainedTime").GetComponent<UILabel>();
        _membership_product_price_label = _membership_trans.Find("Btn_Buy/Lbl_Price").GetComponent<UILabel>();
        _membership_trans.GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_Membership);

        _offerwall_trans = _special_offer_table.transform.Find("Offerwall");
        _offerwall_texture_tweenScale = _offerwall_trans.Find("Tex_ItemIcon").GetComponent<TweenScale>();
        _offerwall_product_name_label = _offerwall_trans.Find("ItemInfo/Lbl_ItemName").GetComponent<UILabel>();
        _offerwall_trans.Find("ItemInfo/Lbl_Time").GetComponent<UILabel>().text = fcSingleton<fcGameText>.Instance.GetText("GT_Reward_Get", true);
        _offerwall_trans.GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_OfferWall);

        _ad_reward_trans = _special_offer_table.transform.Find("AdReward");
        _ad_reward_product_name_label = _ad_reward_trans.Find("ItemInfo/Lbl_ItemName").GetComponent<UILabel>();
        _ad_reward_product_desc_label = _ad_reward_trans.Find("ItemInfo/Lbl_Desc").GetComponent<UILabel>();
        _ad_reward_product_time_label = _ad_reward_trans.Find("ItemInfo/Lbl_Time").GetComponent<UILabel>();
        _ad_reward_trans.GetComponent<fcUIButton>().SetEventHandler(Handler_Btn_AdReward);
        // Show clears this reference again, so from then on Update decides whether a badge is
        // shown.
        _ad_reward_noti = GetComponentInChildren<fcUI_Notification>();
    }

    public override void Show(Enum state = null, object set_data = null, bool is_power_show = false)
    {
        base.Show(state, set_data, is_power_show);

        // Switches the shared header into back-button mode, titled with the shop text key.
        fcSingleton<fcUIManager>.Instance.GetUI<new_fcUI_MainStatic>(fcUIBase.UIType.new_M_Scene_Static).ShowUIScene("GT_Shop");

        // With the reference cleared, Update takes a fresh badge from the pool the next frame an
        // ad reward is available.
        _ad_reward_noti = null;

        RenderPosition();
        fcShopInfo.Instance.p_billing_info.CheckExistBillingInfo();
    }

    public override void SetData(Enum state = null, object data = null)
    {
        base.SetData(state, data);

        if (state is fcE_Shop_Identifier)
        {
            _set_identifier = (fcE_Shop_Identifier)state;
        }
        else
        {
            // Any state that is not a shop identifier, including null, falls back to None, which
            // resets both scroll views in RenderUI.
            _set_identifier = fcE_Shop_Identifier.None;
        }

        // The tab list is rebuilt on every SetData from the groups active at that moment.
        _shop_tab_scrollView.SetData<fcDataInfoShopGroup>(fcShopInfo.Instance.GetActiveShopGroupList());
    }

    public override void RenderUI()
    {
        base.RenderUI();

        RenderMembership();
        RenderOfferwall();
        RenderAdReward();
        _shop_tab_scrollView.AllRenderGridItem();

        // Default only refreshes the content; the scroll positions and the showing group key stay
        // as they were.
        if (_set_identifier == fcE_Shop_Identifier.Default)
        {
            return;
        }

        // Samples the offerwall icon tween at its start value, so the table measures the icon at
        // its initial scale.
        _offerwall_texture_tweenScale.Sample(0f, false);
        _special_offer_table.Reposition();

        // Reposition can move the rows, so the table origin and each row's zero x are applied
        // again afterwards.
        RenderPosition();

        // Scroll View
        if (_set_identifier == fcE_Shop_Identifier.None)
        {
            // None shows both lists from their start and marks no group as showing.
            _special_offer_scrollView.ResetPosition();
            _shop_tab_scrollView.ResetPosition();
            fcShopInfo.Instance.SetShowingGroupKey(fcE_Shop_Identifier.None);
        }
        else if (_set_identifier < fcE_Shop_Identifier.Membership)
        {
            // A group identifier becomes the showing group, and the tab loop below scrolls the tab
            // view to it.
            fcShopInfo.Instance.SetShowingGroupKey(_set_identifier);
        }
        else
        {
            // Special-offer entries clear the showing group; Membership itself triggers no scroll.
            fcShopInfo.Instance.SetShowingGroupKey(fcE_Shop_Identifier.None);

            // SpecialOffer
            if (_set_identifier > fcE_Shop_Identifier.Membership)
            {
                // The offset is built from panel heights: Offerwall and every later value scroll
                // past the offerwall panel, and AdReward also adds the ad panel's height.
                Vector3 size = Vector3.zero;

                // by offerwall
                if (_set_identifier >= fcE_Shop_Identifier.Offerwall)
                {
                    size = NGUIMath.CalculateRelativeWidgetBounds(_offerwall_trans).size;
                }
                // by ad reward
                if (_set_identifier == fcE_Shop_Identifier.AdReward)
                {
                    size += NGUIMath.CalculateRelativeWidgetBounds(_ad_reward_trans).size;

                    // Position at the fully scrolled end; if the summed heights reach it, the end
                    // is used instead. For example, heights 200 and 150 give 350, so an end y of
                    // 300 replaces it.
                    Vector3 addSize = GetPosForDragAmountOfSpecialOfferScrollView(1);
                    if (addSize.y <= size.y)
                    {
                        size = addSize;
                    }
                }

                // Only the vertical offset is kept, so the spring moves the view up or down only.
                size.x = 0f;
                SpringPanel springPanel = _special_offer_scrollView.GetComponent<SpringPanel>();
                if (springPanel != null)
                {
                    // The running spring is stopped first; Begin then sets the new target and
                    // re-enables it with strength 8.
                    springPanel.enabled = false;
                }
                SpringPanel.Begin(_special_offer_scrollView.gameObject, size, 8f);
            }
        }

        // ShopTab
        List<fcDataInfoShopGroup> shopTabList = fcShopInfo.Instance.GetActiveShopGroupList();
        // Only the first group matching the showing identifier moves the tab view; if none
        // matches, the tabs stay where they are.
        for (int i = 0; i < shopTabList.Count; i++)
        {
            if (shopTabList[i].p_identifier == fcShopInfo.Instance.p_showing_group_idnetifier)
            {
                _shop_tab_scrollView.MoveToItemPos(i, true);
                break;
            }
        }
    }

    private void RenderPosition()
    {
        // Restores the table to its captured origin and sets each panel's x to zero, keeping the y
        // that the table layout gave it.
        _special_offer_table.transform.localPosition = _special_offer_table_origin_local_pos;
        _membership_trans.localPosition = new Vector3(0f, _membership_trans.localPosition.y, 0f);
        _offerwall_trans.localPosition = new Vector3(0f, _offerwall_trans.localPosition.y, 0f);
        _ad_reward_trans.localPosition = new Vector3(0f, _ad_reward_trans.localPosition.y, 0f);
    }

    private void RenderMembership()
    {
        fcDataInfoShop membershipInfo = fcShopInfo.Instance.GetMembershipShopData();

        // Without membership data the whole panel is hidden and no label is touched.
        if (membershipInfo == null)
        {
            _membership_trans.gameObject.SetActive(false);
            return;
        }

        _membership_trans.gameObject.SetActive(true);

        // An empty product name falls back to the name of the item being sold.
        if (membershipInfo.p_name.Equals(string.Empty))
        {
            _membership_product_name_label.text = membershipInfo.GetSellItemInfo().p_name;
        }
        else
        {
            _membership_product_name_label.text = membershipInfo.p_name;
        }

        // Rewards depend on the player's exp. A label is written only when a reward of its type is
        // present, otherwise it keeps its earlier text; gold uses the one-digit unit format, chips
        // use commas.
        List<fcRewardData> rewardList = fcShopInfo.Instance.GetMembershipShopData().GetSellRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp);
        foreach (fcRewardData data in rewardList)
        {
            if (data._data_item.p_item_type == fcE_ITEM_TYPE.Gold)
            {
                _membership_product_daily_gold_label.text = fcStringFormat.GetGoldUnitForLanguage(fcStringFormat.GetNumberOneDigitToString(data._count));
            }
            else if (data._data_item.p_item_type == fcE_ITEM_TYPE.Chip)
            {
                _membership_product_daily_chip_label.text = fcStringFormat.NumberWithComma(data._count);
            }
        }

        _membership_product_price_label.text = fcShopInfo.Instance.GetProductPrice(membershipInfo);

        // Cleared here because Update rewrites the remaining time every frame.
        _membership_product_remain_time_label.text = string.Empty;
    }

    private void RenderOfferwall()
    {
        // bool.Parse accepts only "true" or "false" (any case, surrounding spaces allowed) and
        // throws FormatException on any other text.
        if (!bool.Parse(fcVersionInfo.s_offerwall_active))
        {
            _offerwall_trans.gameObject.SetActive(false);
            return;
        }

        _offerwall_trans.gameObject.SetActive(true);
        _offerwall_product_name_label.text = fcShopInfo.Instance.GetShopData(fcE_SHOP_SELL_TYPE.OfferWall).p_name;
    }
    /// <summary>
    /// Turns the offerwall icon tween back on; RenderUI only samples the tween at its start.
    /// </summary>
    private void DelayEnableOfferwallTween()
    {
        _offerwall_texture_tweenScale.enabled = true;
    }

    private void RenderAdReward()
    {
        fcDataInfoShop adRewardShopData = fcShopInfo.Instance.GetShopData(fcE_SHOP_SELL_TYPE.Ad);
        // Without ad shop data the ad panel is hidden.
        if (adRewardShopData == null)
        {
            _ad_reward_trans.gameObject.SetActive(false);
            return;
        }

        _ad_reward_trans.gameObject.SetActive(true);
        _ad_reward_product_name_label.text = adRewardShopData.p_name;
        _ad_reward_product_desc_label.text = adRewardShopData.p_desc;
    }

    protected override void Update()
    {
        base.Update();

        fcItem item = fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.GetItemByType(fcE_ITEM_TYPE.Pension);

        // No Pension item in the inventory means no membership, so the time label is left empty.
        if (item == null)
        {
            _membership_product_remain_time_label.text = string.Empty;
        }
        else
        {
            // Remaining time is the item's expiry converted by the timer minus the timer's current
            // time.
            TimeSpan ts = fcSingleton<fcTimer>.Instance.MakeTime(item.p_expire_time) - fcSingleton<fcTimer>.Instance.Now();
            _membership_product_remain_time_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Remain_Time", true).Replace("{time}", fcSingleton<fcTimer>.Instance.GetTimeString(ts, false));
        }

        // 광고 쿨타임중이면 여기서 시간 체크 업데이트
        _ad_reward_product_time_label.text = fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetNextRewardInfo();
        // At most one pooled badge is held: it is taken when a reward becomes available and
        // returned when none is.
        if (fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.IsCanGetReward())
        {
            if (_ad_reward_noti == null)
            {
                _ad_reward_noti = fcUIPool.GetInst().GetUI<fcUI_Notification>(_ad_reward_trans, (int)fcE_UIPoolType.UI_Notification);
                // A fixed offset inside the ad-reward panel, under which the badge is parented.
                _ad_reward_noti.SetLocalPosition(new Vector3(221.5f, 62.5f, 0f));
            }
        }
        else
        {
            if (_ad_reward_noti != null)
            {
                fcUIPool.GetInst().ReturnUI(_ad_reward_noti, (int)fcE_UIPoolType.UI_Notification);
                _ad_reward_noti = null;
            }
        }
    }

    private void Handler_Btn_Membership()
    {
        fcShopInfo.Instance.BuyShopProduct(fcShopInfo.Instance.GetMembershipShopData());
    }

    /// <summary>
    /// When a reward is available this opens the slot machine popup. Otherwise the cooldown type
    /// chooses the reply: RefreshTime shows a message box with the end time, Time_reward queues a
    /// NAK message with the remaining time, and any other type does nothing.
    /// </summary>
    private void Handler_Btn_AdReward()
    {
        // 광고 시간 체크
        if (fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.IsCanGetReward())
        {
            fcSingleton<fcUIManager>.Instance.Show(fcUIBase.UIType.M_Popup_SlotMachine);
        }
        else
        {
            if (fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetType() == fcAdRewardInfo.fcE_Type.RefreshTime)
            {
                string txt = fcSingleton<fcGameText>.Instance.GetText("GT_SlotMachine_Please_Ask_Again_Later", true);
                string endTime = fcSingleton<fcTimer>.Instance.GetTimeString2(fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetEndTimeForRewardAdCooldown());
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, txt.Replace("{time}", endTime));
            }
            else if (fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetType() == fcAdRewardInfo.fcE_Type.Time_reward)
            {
                fcSingleton<fcGameMessageManager>.Instance.AddMessage(new fcGM_Packet_NakAck(fcE_NAK_TYPE.PLAYER_REWARD_TIME_FAIL, fcE_PROCESS_NAK_TYPE.ShowMessageBox, 0, fcSingleton<fcTimer>.Instance.GetTimeString(fcSingleton<fcPlayerInfo>.Instance.p_ad_reward_info.GetRemainTimeToNextReward())));
            }
        }
    }

    private void Handler_Btn_OfferWall()
    {
        fcTapjoy.Instance.Show_Offerwall();
    }

    /// <summary>
    /// Returns the scroll view local position for a vertical drag amount y, where Mathf.Lerp clamps
    /// y to 0..1 and 1 is the far end. For example, a clip height of 400 and bounds from -1000 to 0
    /// give h2 = -800 and h3 = -200; with y = 1 and a clip centre of 0, the position's y rises by
    /// 800.
    /// </summary>
    Vector3 GetPosForDragAmountOfSpecialOfferScrollView(int y)
    {
        Bounds b = _special_offer_scrollView.bounds;
        // Bounds with zero width or height leave nothing to scroll, so zero is returned.
        if (b.min.x == b.max.x || b.min.y == b.max.y)
            return Vector3.zero;

        Vector4 v = _special_offer_scrollView.panel.finalClipRegion;
        float h1 = (v.w * 0.5f);
        float h2 = b.min.y + h1;
        float h3 = b.max.y - h1;

        if (_special_offer_scrollView.panel.clipping == UIDrawCall.Clipping.SoftClip)
        {
            // Soft clipping widens the scrollable range by the clip softness at each end.
            h2 -= _special_offer_scrollView.panel.clipSoftness.y;
            h3 += _special_offer_scrollView.panel.clipSoftness.y;
        }

        Vector3 v2 = _special_offer_scrollView.transform.localPosition;
        v2.y += (v.y - Mathf.Lerp(h3, h2, y));

        return v2;
    }
}
