/*
 * Displays one shop tab: its title, a grid of product cells and, for the Profile shop only, a
 * refresh button with a countdown. SetData takes a shop group, reads its identifier, fetches that
 * shop's product list from fcShopInfo, and calls Update once so the refresh button is correct
 * straight away. RenderUI grows a pool of fcUIGridItem_Shop cells to match the list, shows one
 * cell per product and hides the rest. Update keeps the refresh button's enabled state, colour and
 * label in step with the time left until random products refresh.
 */
using System.Collections.Generic;

using UnityEngine;

public class fcUIGridItem_ShopTab : fcUISimpleBaseGridItem
{
    // 탭 라벨.
    private UILabel _tab_label = null;

    // 상품 반복.
    private UIGrid _grid = null;

    // 새로 고침 버튼
    private fcUIButton _renew_btn = null;
    // 새로 고침 버튼 배경색
    private UISprite _renew_bg_sprite = null;
    // 새로 고침 버튼 남은 시간
    private UILabel _renew_remain_time = null;

    /// <summary>
    /// Prefab cloned under the grid for each product cell.
    /// </summary>
    [SerializeField]
    private fcUIGridItem_Shop _shop_item_prefab = null;

    /// <summary>
    /// Shop identifier taken from the group. Profile is the only value that shows the refresh
    /// button and drives it.
    /// </summary>
    private fcE_Shop_Identifier _identifier;
    // 상점에 대한 데이터
    private fcDataInfoShopGroup _shop_group_data = null;
    /// <summary>
    /// Products of the current shop, replaced as a whole on each SetData with a shop group.
    /// RenderUI sizes the cell pool from this list.
    /// </summary>
    private List<fcDataInfoShop> _shop_data_list = new List<fcDataInfoShop>();

    // 상점 아이템.
    private List<fcUIGridItem_Shop> _shop_item_list = new List<fcUIGridItem_Shop>();

    #region Parent Func
    public override void InitComponents()
    {
        base.InitComponents();

        _tab_label = GetLabel("Lbl_Tab");
        _grid = GetGameObject("Grid_ShopItem").GetComponent<UIGrid>();
        _renew_btn = SetButtonEvent("Renew", Handler_Btn_Renew);
        // Spr_BG is looked up under the renew button itself, and Update switches its colour.
        _renew_bg_sprite = _renew_btn.transform.Find("Spr_BG").GetComponent<UISprite>();
        _renew_remain_time = GetLabel("Lbl_RemailTime");
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        // 상점 구분 이름 및 리스트 가져오기
        if (data is fcDataInfoShopGroup)
        {
            _shop_group_data = data as fcDataInfoShopGroup;

            _identifier = _shop_group_data.p_identifier;
            _shop_data_list = fcShopInfo.Instance.GetShopProductList(_identifier);

            // 매 프레임 호출되는 Update()를 첫 실행에 처리한다.
            Update();
        }
    }

    public override void RenderUI()
    {
        base.RenderUI();
        // _shop_group_data is set only by SetData, so RenderUI needs an earlier SetData call with
        // a shop group.
        _tab_label.text = _shop_group_data._name;

        _renew_btn.gameObject.SetActive(_identifier == fcE_Shop_Identifier.Profile);

        // Cells are only ever created here, never destroyed. For example, going from 5 products to
        // 3 keeps all 5 cells, shows the first 3 and hides the last 2; going back up to 6 creates
        // just one more cell.
        for (int index = 0; index < _shop_data_list.Count; ++index)
        {
            if (index < _shop_item_list.Count)
                continue;

            fcUIGridItem_Shop item = Instantiate(_shop_item_prefab, _grid.transform);
            item.InitComponents();
            _shop_item_list.Add(item);
        }

        for (int index = 0; index < _shop_item_list.Count; ++index)
        {
            if (index < _shop_data_list.Count)
                _shop_item_list[index].Show(null, _shop_data_list[index]);
            else
                _shop_item_list[index].Hide();
        }
        // Reposition runs after every Show and Hide in this pass, so the layout reflects the cells
        // as they now stand.
        _grid.Reposition();
    }

    protected override void Update()
    {
        base.Update();

        // Only the Profile shop has a refresh timer. For any other shop this method does nothing
        // beyond the base update.
        if (_identifier == fcE_Shop_Identifier.Profile)
        {
            double remain_time = fcShopInfo.Instance.GetRemainTimeOfRandomProductNextRefresh().TotalSeconds;
            // While time remains, the button is disabled, given one colour and shows the
            // countdown. At zero or below, it is enabled, given the other colour and shows the
            // renew text.
            if (remain_time > 0)
            {
                _renew_btn.enabled = false;
                _renew_bg_sprite.color = NGUIMath.HexToColor(0x77798BFFu);
                _renew_remain_time.text = fcSingleton<fcTimer>.Instance.GetTimeShortString(remain_time, true, true, true);
            }
            else
            {
                _renew_btn.enabled = true;
                _renew_bg_sprite.color = NGUIMath.HexToColor(0x19BD6CFFu);
                _renew_remain_time.text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Random_Product_Renew");
            }
        }
    }
    #endregion
    #region Event Handler
    private void Handler_Btn_Renew()
    {
        // Sends the refresh request for the current player. The product list shown is not changed
        // here.
        fcWebPacketHandler_System.WebPacket_ShopRandomRefreshReq(fcSingleton<fcPlayerInfo>.Instance.p_player_no);
    }
    #endregion
}
