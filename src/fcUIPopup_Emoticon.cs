/*
 * Popup for managing the player's emoticon deck. InitComponents numbers the drag-drop slots from 1
 * in hierarchy order. SetData puts a new draggable icon, bound to its slot, in each slot whose
 * deck entry resolves to an emoticon item, then loads every emoticon from portrait info into the
 * scroll of grid cells. RenderUI counts owned emoticons for the title, shows the selected item's
 * description or the default text, and redraws the cells. Disabling clears the shared selection
 * and whatever the cursor is carrying.
 */
using UnityEngine;

public class fcUIPopup_Emoticon : fcUIPopup
{
    [SerializeField]
    fcUIGridItem_Emoticon _prefab = null;

    /// <summary>
    /// Indexed by deck position: deck entry i goes to dragDropContainers[i], so the deck must not
    /// be longer than the slot count.
    /// </summary>
    fcUIDragDropContainer[] dragDropContainers;

	UILabel _title_label = null;
    UILabel _image_info_label = null;

    fcUISimpleScrollView _inven_scroll = null;

    private void OnDisable()
    {
        fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.UnSelectItem();
        fcSingleton<fcUIManager>.Instance.GetUI<fcUICursor>(fcUIBase.UIType.M_Cursor).Clear();
    }

    public override fcUIBase.UIType GetUIType()
    {
        return UIType.M_Popup_Emoticon;
    }

	public override void InitComponents()
    {
		base.InitComponents();

        SetLabelText("Lbl_Deck", "GT_Emoticon_Popup_Deck_Title");

        // Passing true includes inactive slots, so the numbering does not depend on which slots
        // are currently shown.
        dragDropContainers = GetComponentsInChildren<fcUIDragDropContainer>(true);
        for(int i = 0; i < dragDropContainers.Length; i++)
        {
            dragDropContainers[i].p_slot_num = i + 1;
            dragDropContainers[i].p_item_type = fcE_ITEM_TYPE.Emoticon;
        }

        _title_label = GetLabel("Lbl_Title");
        _image_info_label = GetLabel("Lbl_ImageInfo");
        _inven_scroll = GetScroll("Scroll_Emoticon");

        SetButtonEvent("Btn_Close", Handler_Btn_Close);
    }

    public override void SetData(System.Enum state = null, object data = null)
    {
        base.SetData(state, data);

        for (int i = 0; i < fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck.Count; i++)
        {
            var item_data = fcSingleton<fcDataManager>.Instance.GetDataInfo<fcDataInfoItem>(fcSingleton<fcPlayerInfo>.Instance.p_player.p_emoticon_deck[i], fcE_DATAINFO_TYPE.Item);
            

            if (item_data != null && item_data.p_item_type == fcE_ITEM_TYPE.Emoticon)
            {
                // A slot is cleared only when a valid emoticon item will fill it; slots for
                // missing or non-emoticon entries keep their previous content.
                dragDropContainers[i].Clear();

                GameObject emoticon_obj = fcSingleton<fcResourceManager>.Instance.Load<GameObject>(fcResourceManager.ResourceFolderType.Emoticon, item_data.p_emoticon_rsc_name);

                if (emoticon_obj != null)
                {
                    fcUI_EmotionIcon emo = Instantiate(emoticon_obj).GetComponent<fcUI_EmotionIcon>();

                    // A prefab without the icon component ends SetData here, so later slots and
                    // the scroll data are not set.
                    if (emo == null)
                        return;

                    emo.InitComponents();
                    // Copies the slot's collider size so the icon receives drags over the whole
                    // slot area.
                    emo.gameObject.AddComponent<BoxCollider>().size = dragDropContainers[i].GetComponent<BoxCollider>().size;
                    emo.OffPlayAuto();
                    emo.SetSelfDestruction(false);
                    emo.SetData(null, item_data);
                    emo.AddDepth(10);

                    var dragDropItem = emo.gameObject.AddComponent<fcUIDragDropItem>();
                    dragDropItem.restriction = UIDragDropItem.Restriction.None;
                    dragDropItem.p_item_type = fcE_ITEM_TYPE.Emoticon;
                    // Deck icons are unrestricted drag items that start attached to their own
                    // slot.
                    dragDropItem.SetContainer(dragDropContainers[i], true);
                    dragDropItem.SetEndAction(emo.Handler_DragDropEnd_Icon);
                }
            }
        }

        _inven_scroll.SetData(fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItemList(fcE_ITEM_TYPE.Emoticon));
    }

    public override void RenderUI()
    {
        base.RenderUI();
        int have_icon_count = 0;

        foreach (var item in fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItemList(fcE_ITEM_TYPE.Emoticon))
        {
            if (fcSingleton<fcPlayerInfo>.Instance.p_player.p_inventory.IsHaveItem(fcE_ITEM_TYPE.Emoticon, item.p_key))
                have_icon_count++;
        }

        // The title shows owned over listed; for example, 3 owned out of 10 listed emoticons gives
        // the title text followed by (3/10).
        _title_label.text = fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Popup_Title") + " (" + have_icon_count + "/" + fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItemList(fcE_ITEM_TYPE.Emoticon).Count + ")";
        _image_info_label.text
            = fcSingleton<fcGameText>.Instance.GetText("GT_Emoticon_Popup_Desc");

        // When an item is selected, the default description is replaced, and an item with an empty
        // p_desc leaves the label blank.
        if (fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.IsExistSelectedItem())
        {
            var item_data = fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.GetItem(fcE_ITEM_TYPE.Emoticon, fcSingleton<fcPlayerInfo>.Instance.p_portrait_info.p_popup_select_key);
            if (item_data != null)
            {
                _image_info_label.text = string.Empty;
                if(item_data.p_desc.Equals(string.Empty) == false)
                {
                    // A positive p_param1 fills {season}; for example, 2 replaces {season} with 2.
                    if(item_data.p_param1 > 0)
                        _image_info_label.text += fcSingleton<fcGameText>.Instance.GetText(item_data.p_desc).Replace("{season}", item_data.p_param1.ToString());
                    else
                        _image_info_label.text += fcSingleton<fcGameText>.Instance.GetText(item_data.p_desc);
                }
            }
        }

        _inven_scroll.RenderUI_GridItems();
    }
}
