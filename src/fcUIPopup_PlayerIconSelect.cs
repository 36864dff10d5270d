/*
 * Popup for choosing the player's icon, card image, emoticon or country flag. SetData takes the
 * mode from the state enum, clears the shared portrait selection, and fills either the flag scroll
 * or the icon scroll. Grid items then change the shared selection and ask for a refresh, which
 * updates the title, the selected item's description and the select button with its label. The
 * select button applies an owned item, sends the player to the shop or to the season reward popup,
 * or changes the country.
 */
using System.Collections.Generic;
using UnityEngine;

public class fcUIPopup_PlayerIconSelect : fcUIPopup
{
    /// <summary>
    /// PlayerIcon, CardImage and Emoticon share their names with item types, and GetShowItemType
    /// relies on this.
    /// </summary>
    public enum fcE_Icon_Type
    {
        PlayerIcon,
        CardImage,
        Emoticon,
        Country
    };

    UILabel _title_label;
    UILabel _image_info_label;
    fcUISimpleScrollView _scroll_icon;
    fcUISimpleScrollView _scroll_flag;
    fcUIButton _select_button;
    UILabel _select_label;
    fcE_Icon_Type _cur_show_type;

    public override fcUIBase.UIType GetUIType()
        { return fcUIBase.UIType.M_Popup_PlayerInfo_IconSelect; }

    public override void InitComponents()
    {
        base.InitComponents();

        SetButtonEvent("Btn_Close", Handler_Btn_Close);
        _title_label = GetLabel("Lbl_Title");

        _image_info_label = GetLabel("Lbl_ImageInfo");
        _scroll_icon = GetScroll("Scroll_Icon");
        _scroll_flag = GetScroll("Scroll_Flag");

        _select_label = GetLabel("Lbl_BtnYesDesc");
        _select_button = SetButtonEvent("Btn_Select", Handler_Btn_Select);

    } //InitComponents()

    public override void SetData(System.Enum state = null, object data = null)
    {
        // Clearing first means every grid item renders unselected, and the select button stays
        // hidden until a click.
        fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.UnSelectItem();
        _select_button.gameObject.SetActive(false); // default
        
        // A state of any other type keeps the previous mode.
        if(state is fcE_Icon_Type) _cur_show_type = (fcE_Icon_Type)state;
        _scroll_flag.gameObject.SetActive(_cur_show_type == fcE_Icon_Type.Country);
        _scroll_icon.gameObject.SetActive(_cur_show_type != fcE_Icon_Type.Country);

        // For country texture presentation
        if(_cur_show_type == fcE_Icon_Type.Country) 
        {
            // Country mode starts with the player's current nation selected, so the select button
            // stays hidden until a different flag is picked.
            fcSingleton<fcPlayerInfo>.Instance.p_country_info.p_select_key
                = fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key;

            _scroll_flag.SetData(
                fcSingleton<fcPlayerInfo>.Instance.p_country_info.GetCountryList());
        }

        // Portraits & Emoticons
        else
        {
            // Only the icon scroll has its base bounds disabled before being filled.
            _scroll_icon.UnuseBaseBounds();
            if(_cur_show_type == fcE_Icon_Type.CardImage)
            {
                fcRankingSeason season_info = fcRankingInfo.GetCurrentSeasonInfo();
                List<fcDataInfoItem> li = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItemList(GetShowItemType());
                List<fcDataInfoItem> remove_item = new List<fcDataInfoItem>();

                // 가장 최근에 플레이한 데이터의 뒷 번호들을 제거
                foreach (fcDataInfoItem item in li)
                {
                    // Items whose season number in param1 is past the current season's last number
                    // are dropped. With _last_no 5, param1 7 is removed, while param1 0 or 3 is
                    // kept.
                    if(item.p_param1 > season_info._last_no) // param1: Season No.
                    {
                        remove_item.Add(item);
                    }
                } //foreach
                // Removal happens in a second pass because removing from li inside the first
                // foreach would throw.
                foreach (fcDataInfoItem item in remove_item)
                {
                    li.Remove(item);
                }

                _scroll_icon.SetData(li);
            }
            else 
            {
                _scroll_icon.SetData(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItemList(GetShowItemType()));
            } //if
        } //if
    } //SetData()

    public override void RenderUI()
    {
        base.RenderUI();
        _select_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Change");

        // Country mode returns early, so the portrait text and button logic below does not apply
        // to it.
        if(_cur_show_type == fcE_Icon_Type.Country)
        {
            _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Nation_Select");
            _image_info_label.text = string.Empty;
            _scroll_flag.RenderUI_GridItems();
            _select_button.gameObject.SetActive(
                fcSingleton<fcPlayerInfo>.Instance.p_country_info.p_select_key
                    != fcSingleton<fcPlayerInfo>.Instance.p_player.p_nation_key); // 현재 나라 선택 키와 현재 사용중인 나라 키가 틀리면 확인 버튼 활성화

            return;
        }
        else if(_cur_show_type == fcE_Icon_Type.PlayerIcon)
        {
            _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Player_Icon_Select");
            _image_info_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Player_Icon_Select_Help");
        }
        else
        {
            _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Card_Popup_Title");
            _image_info_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Card_Popup_Desc");
        }

        // The help text set above stays unless an item is selected; in that case it is replaced by
        // the item's name and description.
        if(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsExistSelectedItem())
        {
            fcE_ITEM_TYPE item_type = GetShowItemType();
            fcDataInfoItem item = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(item_type, fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key);

            if(item != null)
            {
                if(!item.p_name.Equals(string.Empty))
                {
                    // The name is coloured white and followed by a newline, so the description
                    // appends on the next line.
                    _image_info_label.text = NGUIText.EncodeColor(item.p_name, Color.white) + "\n";
                }
                else
                {
                    _image_info_label.text = string.Empty;
                } //if: else

                if(!item.p_desc.Equals(string.Empty))
                {
                    // _param1에 시즌 번호가 들어있을 경우
                    if(item.p_param1 > 0)
                    {
                        // Seasonal descriptions get {season} replaced with param1. {quest} is
                        // replaced with the name of the season quest whose first reward, computed
                        // for the player's exp, is this item. If no quest matches, {quest} is left
                        // as is.
                        string new_text = fcSingleton<fcGameText>.Instance.GetText(item.p_desc).Replace("{season}", item.p_param1.ToString());

                        foreach(fcQuest quest in fcSingleton<fcPlayerInfo>.Instance.p_quest_info.GetSeasonQuestList(item.p_param1))
                        {
                            if(item.p_key == quest.p_data_quest.GetRewardList(fcSingleton<fcPlayerInfo>.Instance.p_player.p_exp)[0]._data_item.p_key)
                            {
                                new_text = new_text.Replace("{quest}", quest.p_data_quest.p_name);
                                break;
                            } //if
                        } //foreach

                        _image_info_label.text += new_text;
                    }
                    else
                    {
                        _image_info_label.text += fcSingleton<fcGameText>.Instance.GetText(item.p_desc);
                    } //if: else
                } //if

                // Label priority runs from owned (change) to sold in the shop (purchase) to
                // seasonal card (get reward). Otherwise the GT_Change text set at the start stays.
                if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(GetShowItemType(), item.p_key))
                {
                    _select_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Change");
                }
                else if(fcShopInfo.Instance.IsExistSellProduct(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key))
                {
                    _select_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Shop_Purchase");
                }
                else if(item_type == fcE_ITEM_TYPE.CardImage && item.p_param1 > 0)
                {
                    _select_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Reward_Get");
                }
            } //if
        } //if
        
        _scroll_icon.RenderUI_GridItems();

        // Emoticons cannot be applied from here, so the button is always hidden for them.
        if(_cur_show_type == fcE_Icon_Type.Emoticon)
        {
            _select_button.gameObject.SetActive(false);
        }
        else 
        {
            // 현재 선택된 아이콘 있는지 여부 표시
            _select_button.gameObject.SetActive(
                fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsExistSelectedItem());
        } //if: else
    }//RenderUI() 



    /// <summary>
    /// Called when the selected item is not owned. If the shop sells it, the popup closes and the
    /// shop opens on the icon or card section for the current mode; emoticon mode only closes.
    /// Otherwise a seasonal card image opens the ranking scene and the season reward popup for that
    /// card's season. Anything else shows a message naming the missing item.
    /// </summary>
    void CheckExistSellProduct()
    {
        if(fcShopInfo.Instance.IsExistSellProduct(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key))
        {
            // 해당 팝업 종료
            Handler_Btn_Close();

            switch(_cur_show_type)
            {
            case fcE_Icon_Type.PlayerIcon:
                fcUIManager.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcDataManager.Instance.p_other_data.GetShopIdentifierInfo("M_Profile_PlayerIcon"));
                break;

            case fcE_Icon_Type.CardImage:
                fcUIManager.Instance.Show(fcUIBase.UIType.M_Scene_Shop, fcDataManager.Instance.p_other_data.GetShopIdentifierInfo("M_Profile_Card"));
                break;
            }
        }
        else
        {
            fcDataInfoItem item = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(GetShowItemType(), fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key);
            if(item.p_item_type == fcE_ITEM_TYPE.CardImage && item.p_param1 > 0)
            {
                Handler_Btn_Close();

                // 랭킹 씬으로 설정
                fcUIManager.Instance.Show(fcUIBase.UIType.M_Scene_Ranking);

                // 시즌 보상 팝업을 연다
                fcRankingSeason season_info = fcRankingInfo.GetCurrentSeasonInfo();
                // Overwriting _current_no on the season info object points the reward popup at the
                // item's season rather than the current one.
                season_info._current_no = item.p_param1;
                fcUIManager.Instance.Show(fcUIBase.UIType.M_Popup_SeasonReward, null, season_info, true);
            }
            else
            {
                fcMsgBox.Show(fcMsgBox.MBType.OK_ONLY, 
                    fcSingleton<fcGameText>.Instance.GetText("GT_Profile_Have_Not_Icon").Replace("{item}", item.p_name));
            } //if: else
        } //if: else
    } //CheckExistSellProduct()

    fcE_ITEM_TYPE GetShowItemType()
    {
        // Maps the popup mode to an item type by comparing name hash codes for item type values
        // from PlayerIcon up to 10. For example, CardImage matches fcE_ITEM_TYPE.CardImage. It
        // returns None when no name matches.
        for(fcE_ITEM_TYPE item_type = fcE_ITEM_TYPE.PlayerIcon; (int)item_type < 11; item_type++)
        {
            // Change enum into its value in string and compare numeric hash codes
            if(item_type.ToString().GetHashCode() == _cur_show_type.ToString().GetHashCode())
            {
                return item_type;
            } //if
        } //for

        return fcE_ITEM_TYPE.None;
    } //GetShowItemType()

    void Handler_Btn_Select() // 선택하기 버튼 핸들러
    {
        if(_cur_show_type == fcE_Icon_Type.Country)
        {
            Handler_Btn_Close();
            // The country change runs after closing and uses the key chosen in the flag scroll.
            fcSingleton<fcPlayerInfo>.Instance.p_country_info.ChangeCountry();
            return;
        } //if

        // Nothing happens when the selection is already the player's current icon key or card
        // image key.
        if(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsSelectedItem(fcSingleton<fcPlayerInfo>.Instance.p_player.p_icon_key)
            || fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsSelectedItem(fcSingleton<fcPlayerInfo>.Instance.p_player.p_card_image_key))
            return;

        fcE_ITEM_TYPE item_type = GetShowItemType();

        if(fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(
            item_type, fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key))
        {
            // Owned items are applied through the portrait info; otherwise CheckExistSellProduct
            // chooses between the shop, the reward popup and a message.
            fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.ChangeItem(item_type);
        }
        else
        {
            CheckExistSellProduct();
        } //if: else
    } //Handler_Btn_Select()
}
